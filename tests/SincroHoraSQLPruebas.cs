/*
 * Runs the compiled program under mono through a shell script and checks its console text against
 * what it wrote to standard error. Each test calls Sincronizar, which returns standard output then
 * standard error, and compares the server time printed with the clock call recorded.
 */
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Pruebas
{
    public class SincroHoraSQLPruebas : ConServidorSql
    {
        /// <summary>
        /// Ejecuta el programa como el README y devuelve su salida y lo que el sustituto de
        /// kernel32 escribió en la salida de error.
        /// </summary>
        private static string[] Sincronizar(string strArgumento, string strAntes = "")
        {
            // The optional prefix goes in front of the mono command, so it can wrap the program in
            // another tool.
            ProcessStartInfo inicio = new ProcessStartInfo(Path.Combine(Raiz, "stubs/sqlserver/con-servidor.sh"),
                strAntes + "mono \"" + Path.Combine(Raiz, "005_SincroHoraSQL/bin/Debug/SincroHoraSQL.exe") + "\" " + strArgumento);
            inicio.UseShellExecute = false;
            inicio.RedirectStandardOutput = true;
            inicio.RedirectStandardError = true;
            using (Process proceso = Process.Start(inicio))
            {
                // Standard error is read asynchronously while standard output is drained, so a
                // full error pipe cannot block the child.
                string strError = proceso.StandardError.ReadToEndAsync().Result;
                string strSalida = proceso.StandardOutput.ReadToEnd();
                proceso.WaitForExit();
                return new[] { strSalida, strError };
            }
        }

        [Theory]
        [InlineData("", "SetLocalTime")]
        [InlineData("l", "SetLocalTime")]
        [InlineData("g", "SetSystemTime")]
        public void PideLaHoraAlServidorYPoneElRelojConEsosValores(string strArgumento, string strLlamada)
        {
            string[] resultado = Sincronizar(strArgumento);

            Match hora = Regex.Match(resultado[0], @"^En el servidor hoy es (\S+) a las (\S+)\r?\nSincronizado con el servidor SQL\.");
            Assert.True(hora.Success, resultado[0]);
            // For example, with argument "g" the error text must be exactly "SetSystemTime: " plus
            // the printed date and time.
            Assert.Equal(strLlamada + ": " + hora.Groups[1].Value + " " + hora.Groups[2].Value, resultado[1].Trim());
        }

        [Fact]
        public void SinPrivilegioParaCambiarLaHoraNoDiceQueSincronizo()
        {
            // setpriv removes the sys_time capability, so the program cannot change the clock.
            string[] resultado = Sincronizar("g", "setpriv --inh-caps=-sys_time --bounding-set=-sys_time ");

            Assert.Matches(@"^En el servidor hoy es .*\r?\nNo se pudo cambiar la fecha/hora del equipo\.\r?\n$", resultado[0]);
            // Empty error text shows no clock call was recorded.
            Assert.Equal("", resultado[1]);
        }
    }
}
