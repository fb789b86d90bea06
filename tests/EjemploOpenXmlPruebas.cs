/*
 * Tests of the OPENXML example form against a database server process started per test. Each test
 * presses Form1's buttons by field name, then checks the message box texts, the XML files written
 * to the temporary folder and the rows left in the tables, read through Consultar.
 */
using System.IO;
using System.Linq;
using Ejemplo_openxml;
using Xunit;

namespace Pruebas
{
    public class EjemploOpenXmlPruebas : ConServidorSql
    {
        [Fact]
        public void CrearInsertarEmpleadoLoInstalaYAlRepetirMuestraElErrorDelServidor()
        {
            // button2 installs the employee procedure; a second press reaches the server's
            // duplicate-object error, which the form shows as a message.
            var mensajes = Formularios.Ejecutar(new Form1(), "button2", "button2");

            Assert.Equal("InsertarEmpleados instalado en la base de datos", mensajes[0]);
            Assert.Contains("There is already an object named 'InsertarEmpleado'", mensajes[1]);
        }

        [Fact]
        public void ProbarEmpleadosSinProcedimientoMuestraElErrorYConElInsertaLosSeis()
        {
            // button1 first fails because the procedure is missing; mensajes[1] is the install
            // message; the second button1 inserts six employees with ids above 4, in insertion
            // order, the last two checking that non-Latin text survives the XML.
            var mensajes = Formularios.Ejecutar(new Form1(), "button1", "button2", "button1");

            Assert.Contains("Could not find stored procedure 'InsertarEmpleado'", mensajes[0]);
            Assert.Equal("Comando ejecutado correctamente", mensajes[2]);
            Assert.True(File.Exists("amigos.xml"));
            var empleados = Consultar("SELECT LastName, FirstName FROM Employees WHERE EmployeeID > 4").Select(f => f[0] + " " + f[1]);
            Assert.Equal(new[] { "Pérez Luis", "Gómez Marta", "Ruiz Ana", "López Carmen", "王 小明", "李 小华" }, empleados);
        }

        [Fact]
        public void InsertarPedidoGrabaCabeceraYLineasYAlRepetirFallaSinDejarNada()
        {
            // button4 installs the order procedure; the second button3 repeats the same order and
            // hits the primary key on Orders.
            var mensajes = Formularios.Ejecutar(new Form1(), "button4", "button3", "button3");

            Assert.Equal(new[] { "InsertarPedido instalado en la base de datos", "Pedido insertado correctamente" }, mensajes.Take(2));
            Assert.Contains("Violation of PRIMARY KEY constraint", mensajes[2]);
            Assert.True(File.Exists("pedido.xml"));
            var pedido = Consultar("SELECT CustomerID, EmployeeID, OrderDate FROM Orders WHERE OrderID = 1001").Single();
            Assert.Equal(new object[] { "ANATR", 1, new System.DateTime(2009, 1, 1) }, pedido);
            var lineas = Consultar("SELECT ProductID, UnitPrice, Quantity FROM [Order Details] WHERE OrderID = 1001").Select(f => f[0] + " " + f[1] + " " + f[2]);
            Assert.Equal(new[] { "11 12.99 1", "12 4.99 2", "59 11.99 6" }, lineas);
        }

        [Fact]
        public void UnaLineaConProductoInexistenteDeshaceTambienLaCabecera()
        {
            Formularios.Ejecutar(new Form1(), "button4");
            // Removing product 59 makes one of the order's lines break its foreign key when
            // button3 runs.
            Consultar("DELETE FROM Products WHERE ProductID = 59");

            var mensajes = Formularios.Ejecutar(new Form1(), "button3");

            Assert.Contains("FOREIGN KEY", mensajes[0]);
            // Both tables empty show that the header insert was undone together with the failed
            // line.
            Assert.Empty(Consultar("SELECT OrderID FROM Orders WHERE OrderID = 1001"));
            Assert.Empty(Consultar("SELECT OrderID FROM [Order Details] WHERE OrderID = 1001"));
        }
    }
}
