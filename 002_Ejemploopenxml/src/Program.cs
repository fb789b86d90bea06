using System;
using System.Windows.Forms;

namespace Ejemplo_openxml
{
    static class Program
    {
        /// <summary>
        /// El punto de entrada principal de la aplicación.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Both settings must run before any window is created, because
            // SetCompatibleTextRenderingDefault throws once a control exists.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
