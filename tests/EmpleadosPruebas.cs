/*
 * Tests for CEmpleado. The first class runs against a server process started per test: it saves an
 * employee with a photo read from a file, checks the row by direct queries, reads it back through
 * each Leer overload and both XML readers, renders the HTML report and deletes with and without
 * referential integrity. EmpleadosSinServidorPruebas starts no server, so every error it expects
 * must come from validation before any connection opens.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Xml;
using System.Xml.Xsl;
using empleados;
using Xunit;

namespace Pruebas
{
    public class EmpleadosPruebas : ConServidorSql
    {
        /// <summary>
        /// Written to foto.png and expected back unchanged, byte for byte, from the database.
        /// </summary>
        private static readonly byte[] Foto = { 0x89, 0x50, 0x4E, 0x47, 0, 1, 2, 255 };

        /// <summary>
        /// Saves employee 10 with a photo path relative to the temporary folder; HireDate is never
        /// set, so the read test expects its default back.
        /// </summary>
        private static CEmpleado Grabado()
        {
            File.WriteAllBytes("foto.png", Foto);
            CEmpleado empleado = new CEmpleado(10, "García", "Lucía");
            empleado.Title = "Comercial";
            empleado.BirthDate = new DateTime(1980, 3, 15);
            empleado.City = "Alcalá";
            empleado.ReportsTo = 2;
            empleado.PhotoPath = "foto.png";
            empleado.Grabar();
            return empleado;
        }

        [Fact]
        public void GrabarInsertaConLaFotoYDespuesActualiza()
        {
            CEmpleado empleado = Grabado();
            empleado.City = "Madrid";
            empleado.Grabar();

            // Two saves of one id must leave a single row carrying the later City.
            var fila = Consultar("SELECT LastName, City, ReportsTo, Photo, BirthDate FROM Employees WHERE EmployeeID = 10");
            Assert.Single(fila);
            Assert.Equal(new object[] { "García", "Madrid", 2, Foto, new DateTime(1980, 3, 15) }, fila[0]);
            // After a successful save the object reports no pending changes.
            Assert.False(empleado.SeHaModificado);
        }

        [Fact]
        public void GrabarLeeLaFotoQueOtroProgramaTieneAbierta()
        {
            File.WriteAllBytes("foto.png", Foto);
            CEmpleado empleado = new CEmpleado(10, "García", "Lucía");
            empleado.PhotoPath = "foto.png";
            // This open allows only other readers, so Grabar succeeds only if it opens the photo
            // read-only with sharing that accepts this reader.
            using (new FileStream("foto.png", FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                empleado.Grabar();
            }

            Assert.Equal(Foto, Consultar("SELECT Photo FROM Employees WHERE EmployeeID = 10")[0][0]);
        }

        [Fact]
        public void LeerCargaTodosLosCamposYLaFotoConSuConexionOConLaDadaYSuTransaccion()
        {
            Grabado();
            CEmpleado leido = new CEmpleado();
            leido.EmployeeID = 10;
            // true for an existing id, false for one with no row.
            Assert.True(leido.Leer());
            CEmpleado ninguno = new CEmpleado();
            ninguno.EmployeeID = 99;
            Assert.False(ninguno.Leer());
            CEmpleado conConexion = new CEmpleado();
            conConexion.EmployeeID = 10;
            CEmpleado enTransaccion = new CEmpleado();
            enTransaccion.EmployeeID = 10;
            // The overloads taking a connection, or a connection and transaction, must read
            // through what they are given.
            using (SqlConnection conexion = new SqlConnection("Data Source=(local);Initial Catalog=Northwind;Integrated Security=true"))
            {
                conexion.Open();
                Assert.True(conConexion.Leer(conexion));
                SqlTransaction transaccion = conexion.BeginTransaction();
                Assert.True(enTransaccion.Leer(conexion, transaccion));
                transaccion.Commit();
            }

            foreach (CEmpleado e in new[] { leido, conConexion, enTransaccion })
            {
                // HireDate comes back as the default since it was never set, and an unset Region
                // comes back as empty text.
                Assert.Equal(new object[] { "García", "Lucía", "Comercial", "Alcalá", new DateTime(1980, 3, 15), new DateTime(1900, 1, 1), 2, "foto.png", "" },
                    new object[] { e.LastName, e.FirstName, e.Title, e.City, e.BirthDate, e.HireDate, e.ReportsTo, e.PhotoPath, e.Region });
                Assert.Equal(Foto, e.Photo.Value);
            }
        }

        [Fact]
        public void SiFallaLaFotoLeerNoCierraLaConexionDadaNiSuTransaccion()
        {
            Grabado();
            // El sustituto de SQL Server guarda los procedimientos en __procedimientos
            Consultar("DELETE FROM __procedimientos WHERE nombre = 'get_fotoempleado'");
            CEmpleado empleado = new CEmpleado();
            empleado.EmployeeID = 10;
            using (SqlConnection conexion = new SqlConnection("Data Source=(local);Initial Catalog=Northwind;Integrated Security=true"))
            {
                conexion.Open();
                SqlTransaction transaccion = conexion.BeginTransaction();
                empleado.Leer(conexion, transaccion);
                // The caller's connection must stay open after that failure, and Commit needs the
                // transaction still active.
                Assert.Equal(ConnectionState.Open, conexion.State);
                transaccion.Commit();
            }

            Assert.Equal("García", empleado.LastName);
            // Fields are loaded, the photo stays null, and Leer did not throw.
            Assert.True(empleado.Photo.IsNull);
        }

        [Fact]
        public void LosLectoresXmlCarganElEmpleadoYRecuperanSuFoto()
        {
            Grabado();
            CEmpleado raw = new CEmpleado();
            raw.EmployeeID = 10;
            // Each XML reader fills the fields from the current EmployeeID.
            raw.XmlRawLeer();
            CEmpleado auto = new CEmpleado();
            auto.EmployeeID = 10;
            auto.XmlAutoElementsLeer();

            foreach (CEmpleado e in new[] { raw, auto })
            {
                Assert.Equal(new object[] { "García", "Lucía", "Alcalá", new DateTime(1980, 3, 15), 2 }, new object[] { e.LastName, e.FirstName, e.City, e.BirthDate, e.ReportsTo });
            }
            Assert.Equal(Foto, auto.XMLRecuperaFoto());
        }

        [Fact]
        public void ElInformeHtmlMuestraLosCamposDelEmpleado()
        {
            CEmpleado empleado = Grabado();
            XslCompiledTransform transformacion = new XslCompiledTransform();
            // Template 1 turns the XML record into HTML; each expected field appears in bold in
            // the output.
            transformacion.Load(XmlReader.Create(new StringReader(empleado.ObtenerPlantillaXSL(1))));
            StringWriter html = new StringWriter();
            transformacion.Transform(XmlReader.Create(new StringReader(empleado.ObtenerRegistroXml())), null, html);

            foreach (string campo in new[] { "<B>10</B>", "<B>Lucía</B>", "<B>García</B>", "<B>Comercial</B>", "<B>Alcalá</B>", "<B>foto.png</B>" })
            {
                Assert.Contains(campo, html.ToString());
            }
        }

        [Fact]
        public void BorrarConIntegridadQuitaLosTerritoriosYSiHayReferenciasNoBorraNada()
        {
            // A refused delete with integrity gives 50011, severity 16, C# level, and removes
            // nothing, territories included.
            var numero = Assert.Throws<CExcepcionEmpleado>(() => new CEmpleado().Borrar(1, true));
            Assert.Equal(new object[] { 50011, 16, Nivel.NivelCSharp }, new object[] { numero.Numero, numero.Gravedad, numero.Nivel });
            Assert.Single(Consultar("SELECT TerritoryID FROM EmployeeTerritories WHERE EmployeeID = 1"));
            Assert.Equal(50011, Assert.Throws<CExcepcionEmpleado>(() => new CEmpleado().Borrar(2, true)).Numero);

            // Employee 4 has no blocking references, so its row and its territory rows are both
            // removed.
            Assert.True(new CEmpleado().Borrar(4, true));
            Assert.Empty(Consultar("SELECT EmployeeID FROM Employees WHERE EmployeeID = 4"));
            Assert.Empty(Consultar("SELECT TerritoryID FROM EmployeeTerritories WHERE EmployeeID = 4"));
        }

        [Fact]
        public void BorrarConConsultaRechazaAlJefeYAlDePedidosYBorraAlResto()
        {
            // With prior queries a boss of others gives 50013 and an employee with orders 50012;
            // both rows remain.
            Assert.Equal(50013, Assert.Throws<CExcepcionEmpleado>(() => new CEmpleado().Borrar(2, false)).Numero);
            Assert.Equal(50012, Assert.Throws<CExcepcionEmpleado>(() => new CEmpleado().Borrar(3, false)).Numero);
            Assert.Equal(2, Consultar("SELECT EmployeeID FROM Employees WHERE EmployeeID IN (2, 3)").Count);

            Assert.True(new CEmpleado().Borrar(4, false));
            Assert.Empty(Consultar("SELECT TerritoryID FROM EmployeeTerritories WHERE EmployeeID = 4"));
        }
    }

    /// <summary>
    /// No server runs here: id 0 gives 50001, missing last name 50002, missing first name 50003, a
    /// City over its length limit 50008, and Leer without EmployeeID 50010.
    /// </summary>
    public class EmpleadosSinServidorPruebas
    {
        [Fact]
        public void GrabarYLeerRechazanLosDatosIncompletosAntesDeConectar()
        {
            CEmpleado largo = new CEmpleado(5, "Apellido", "Nombre");
            largo.City = "Una ciudad demasiado larga";
            CEmpleado sinId = new CEmpleado();

            Assert.Equal(50001, Assert.Throws<CExcepcionEmpleado>(() => new CEmpleado(0, "A", "B").Grabar()).Numero);
            Assert.Equal(50002, Assert.Throws<CExcepcionEmpleado>(() => new CEmpleado(5, null, "B").Grabar()).Numero);
            Assert.Equal(50003, Assert.Throws<CExcepcionEmpleado>(() => new CEmpleado(5, "A", null).Grabar()).Numero);
            Assert.Equal(50008, Assert.Throws<CExcepcionEmpleado>(() => largo.Grabar()).Numero);
            Assert.Equal(50010, Assert.Throws<CExcepcionEmpleado>(() => sinId.Leer()).Numero);
        }
    }
}
