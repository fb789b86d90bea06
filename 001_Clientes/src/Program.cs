using System;
using System.Windows.Forms;

namespace Clientes
{
    /// <summary>
    /// Entry point; runs Form1 as the main window until it closes.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
