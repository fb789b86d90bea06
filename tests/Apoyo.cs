/*
 * Shared test support: Formularios drives a Windows Forms form through a real message loop,
 * DirectorioTemporal gives each test a fresh working folder, and ConServidorSql adds a database
 * server process per test plus a query helper. Parallel runs are turned off for the assembly
 * because the current directory, an environment variable, the server's fixed port and the message
 * loop are all process-wide. Test classes inherit one base class, so xUnit's per-test construction
 * and Dispose set up and remove these resources around every test.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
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
        /// <summary>
        /// Returns the text of every message box opened while the buttons run, in the order they
        /// appeared.
        /// </summary>
        public static List<string> Ejecutar(Form formulario, params string[] botones)
        {
            List<string> mensajes = new List<string>();
            HashSet<Form> vistos = new HashSet<Form>();
            // The text is read from a non-public field of the library's internal MessageBoxForm
            // type, because a message box exposes no public way to read it.
            FieldInfo campoTexto = typeof(MessageBox).GetNestedType("MessageBoxForm", BindingFlags.NonPublic)
                .GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            // A Windows Forms timer ticks on the UI thread, so it keeps firing while a modal
            // message box runs its own loop inside a button handler; that is what lets the handler
            // return.
            Timer temporizador = new Timer();

            temporizador.Interval = 20;
            temporizador.Tick += delegate
            {
                foreach (Form f in Application.OpenForms)
                {
                    // vistos.Add rejects a box already handled that is still listed after Close,
                    // so no text is recorded twice; one box is handled per tick.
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
                // BeginInvoke queues the clicks to run after Shown returns, so the form is fully
                // displayed before any handler starts.
                formulario.BeginInvoke((MethodInvoker)delegate
                {
                    foreach (string boton in botones)
                    {
                        // Buttons are found by their private field name, so every name passed must
                        // match a Button field of the form's class exactly.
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

    /// <summary>
    /// Cada prueba corre en una carpeta temporal propia, que es la carpeta actual del proceso.
    /// </summary>
    public class DirectorioTemporal : IDisposable
    {
        protected static readonly string Raiz = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../.."));
        /// <summary>
        /// Field initializers run before the constructor body, so this holds the directory that was
        /// current before the constructor changes it, for Dispose to restore.
        /// </summary>
        private string m_strDirectorioAnterior = Environment.CurrentDirectory;
        /// <summary>
        /// A new GUID per instance keeps the folders of different tests apart.
        /// </summary>
        protected string m_strDirectorio = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public DirectorioTemporal()
        {
            Directory.CreateDirectory(m_strDirectorio);
            Environment.CurrentDirectory = m_strDirectorio;
        }

        public virtual void Dispose()
        {
            Environment.CurrentDirectory = m_strDirectorioAnterior;
            // The old directory is restored first so the process no longer works inside the folder
            // being deleted recursively.
            Directory.Delete(m_strDirectorio, true);
        }
    }

    /// <summary>
    /// Arranca el sustituto de SQL Server con una base nueva en la carpeta temporal de la prueba.
    /// </summary>
    public class ConServidorSql : DirectorioTemporal
    {
        private Process m_Servidor;

        public ConServidorSql()
        {
            // Set in this process before the start so the child process inherits it.
            Environment.SetEnvironmentVariable("NTLM_USER_FILE", Path.Combine(Raiz, "stubs/sqlserver/ntlm_usuarios"));
            // The relative Northwind.db path resolves in the child's working directory, which is
            // the test's new temporary folder because the base constructor already made it
            // current.
            ProcessStartInfo inicio = new ProcessStartInfo("python3", "\"" + Path.Combine(Raiz, "stubs/sqlserver/servidor.py") + "\" --base Northwind.db");
            inicio.UseShellExecute = false;
            inicio.RedirectStandardOutput = true;
            m_Servidor = Process.Start(inicio);
            // Blocks until the server writes its first line; null means its output closed first,
            // treated as a failed start.
            if (m_Servidor.StandardOutput.ReadLine() == null)
            {
                throw new InvalidOperationException("El sustituto de SQL Server no arrancó: ¿hay otro escuchando en el puerto 1433?");
            }
        }

        public override void Dispose()
        {
            // Pooled connections are closed before the process is killed so a later test does not
            // reuse a connection to a server that has gone.
            SqlConnection.ClearAllPools();
            m_Servidor.Kill();
            m_Servidor.WaitForExit();
            base.Dispose();
        }

        /// <summary>
        /// Opens a new connection per call and returns every row as an object array in read order;
        /// statements without rows, such as a DELETE, return an empty list.
        /// </summary>
        protected static List<object[]> Consultar(string strSql)
        {
            List<object[]> filas = new List<object[]>();
            using (SqlConnection conexion = new SqlConnection("Data Source=(local);Initial Catalog=Northwind;Integrated Security=true"))
            {
                conexion.Open();
                SqlDataReader lector = new SqlCommand(strSql, conexion).ExecuteReader();
                while (lector.Read())
                {
                    object[] fila = new object[lector.FieldCount];
                    lector.GetValues(fila);
                    filas.Add(fila);
                }
            }
            return filas;
        }
    }
}
