/*
 * Reads the current date and time from a SQL Server database by running "fechahora" and sets this
 * machine's clock to it. The first argument chooses the mode. "g", "global", "/g" or "/global" in
 * any case selects UTC. No argument or any other value keeps local time. The connection is opened,
 * the command run, the first row copied into a SYSTEMTIME, and the connection closed before the
 * clock is set. If connecting or executing fails, the SQL message is printed and the clock is left
 * unchanged.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using System.Runtime.InteropServices;

namespace SincroHoraSQL
{
    internal class Program
    {
        //Para establecer la fecha/hora del equipo global
        [DllImport("kernel32.dll")]
        private static extern uint SetSystemTime(ref SYSTEMTIME lpSystemTime);
        //Para establecer la fecha/hora del equipo local
        [DllImport("kernel32.dll")]
        private static extern uint SetLocalTime(ref SYSTEMTIME lpSystemTime);
        static void Main(string[] args)
        {
            /*
             *  O se usa GetLocalTime+SetLocalTime  o se solicita privilegio SE_SYSTEMTIME_NAME con
             *  AdjustTokenPrivileges y se usa GetSystemTime+SetSystemTime
             */
            int numArgs = args.Count();
            int global = 0; //0=local;1=global
            if (numArgs > 0)
            {
                string arg = args[0];
                arg = arg.ToLower();
                if (arg == "g" || arg == "global" || arg == "/g" || arg == "/global")
                {
                    global = 1;
                }
                // The two tests cannot both match, so this branch only restates the default of 0.
                if (arg == "l" || arg == "local" || arg == "/l" || arg == "/local")
                {
                    global = 0;
                }
            }
            // wDayOfWeek and wMilliseconds are never assigned, so they stay 0 and the clock is set
            // to the start of the server's second.
            SYSTEMTIME fechaHora = new SYSTEMTIME();
            string connectionString = "Data Source=(local);Initial catalog=Northwind;Integrated Security = true";
            SqlConnection conexion = new SqlConnection(connectionString);
            try
            {
                conexion.Open();
            }
            catch (SqlException excepcion)
            {
                Console.WriteLine(excepcion.Message);
                return;
            }
            SqlCommand comando = conexion.CreateCommand();
            comando.CommandText = "fechahora";
            SqlDataReader lector;
            try
            {
                lector = comando.ExecuteReader();
            }
            catch (SqlException excepcion)
            {
                Console.WriteLine(excepcion.Message);
                conexion.Close();
                return;
            }
            // Columns 0 to 5 are expected as int values in the order year, month, day, hour,
            // minute, second. GetInt32 throws if a column has another SQL type.
            lector.Read();
            fechaHora.wYear = (ushort)lector.GetInt32(0);
            fechaHora.wMonth = (ushort)lector.GetInt32(1);
            fechaHora.wDay = (ushort)lector.GetInt32(2);
            fechaHora.wHour = (ushort)lector.GetInt32(3);
            fechaHora.wMinute = (ushort)lector.GetInt32(4);
            fechaHora.wSecond = (ushort)lector.GetInt32(5);
            lector.Dispose();
            conexion.Close();
            // The placeholders reverse the order to day/month/year, and nothing is zero-padded, so
            // 09:05:03 prints as 9:5:3.
            string resultado = "En el servidor hoy es {2}/{1}/{0} a las {3}:{4}:{5}";
            resultado = string.Format(resultado, fechaHora.wYear, fechaHora.wMonth, fechaHora.wDay, fechaHora.wHour, fechaHora.wMinute, fechaHora.wSecond);
            Console.WriteLine(resultado);

            uint cambiado = 0;
            switch (global)
            {
                // SetLocalTime treats the fields as local time; SetSystemTime treats them as UTC.
                // Both return 0 when the clock was not changed, for example without the privilege.
                case 0: cambiado = SetLocalTime(ref fechaHora);
                    break;
                case 1: cambiado = SetSystemTime(ref fechaHora);
                    break;
            }
            // A nonzero result means the clock was set.
            if (cambiado == 0)
            {
                Console.WriteLine("No se pudo cambiar la fecha/hora del equipo.");
                return;
            }

            Console.WriteLine("Sincronizado con el servidor SQL.");
        }
    }

    /// <summary>
    /// The sequential layout must keep these eight 16-bit fields in this order to match the Win32
    /// SYSTEMTIME passed by reference to the kernel32 calls.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct SYSTEMTIME
    {
        public ushort wYear;
        public ushort wMonth;
        public ushort wDayOfWeek;
        public ushort wDay;
        public ushort wHour;
        public ushort wMinute;
        public ushort wSecond;
        public ushort wMilliseconds;
    }
}
