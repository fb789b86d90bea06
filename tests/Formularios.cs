using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Pruebas
{
    /// <summary>
    /// Muestra un formulario como lo hace el programa (Application.Run), pulsa sus botones y
    /// anota y cierra cada MessageBox según se abre.
    /// </summary>
    public static class Formularios
    {
        public static List<string> Ejecutar(Form formulario, params string[] botones)
        {
            List<string> mensajes = new List<string>();
            HashSet<Form> vistos = new HashSet<Form>();
            FieldInfo campoTexto = typeof(MessageBox).GetNestedType("MessageBoxForm", BindingFlags.NonPublic)
                .GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            Timer temporizador = new Timer();

            temporizador.Interval = 20;
            temporizador.Tick += delegate
            {
                foreach (Form f in Application.OpenForms)
                {
                    if (f.GetType().Name == "MessageBoxForm" && f.Visible && vistos.Add(f))
                    {
                        mensajes.Add((string)campoTexto.GetValue(f));
                        f.Close();
                        break;
                    }
                }
            };
            formulario.Shown += delegate
            {
                formulario.BeginInvoke((MethodInvoker)delegate
                {
                    foreach (string boton in botones)
                    {
                        FieldInfo campo = formulario.GetType().GetField(boton, BindingFlags.NonPublic | BindingFlags.Instance);
                        ((Button)campo.GetValue(formulario)).PerformClick();
                    }
                    formulario.Close();
                });
            };
            temporizador.Start();
            Application.Run(formulario);
            temporizador.Stop();
            return mensajes;
        }
    }
}
