/*
 * Tests for the customers program, each in its own temporary folder holding a copy of clientes.txt
 * taken from the output folder. Two tests open Form1 through Formularios and check the message
 * boxes and the file afterwards; the others call CCliente directly to check its setters, its
 * equality rules and how Leer walks records.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Clientes;
using Xunit;

namespace Pruebas
{
    public class ClientesPruebas : DirectorioTemporal
    {
        public ClientesPruebas()
        {
            // Copied after the base constructor made the temporary folder current, so the relative
            // target lands there and the file in the output folder is never changed.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "clientes.txt"), "clientes.txt");
        }

        [Fact]
        public void AlArrancarMuestraElNombreDeCadaCliente()
        {
            // No buttons are pressed, so the messages come only from startup: one name per record,
            // in file order.
            Assert.Equal(new[] { "Lucía Fernández", "Jorge Martín", "Elena Sanz" }, Formularios.Ejecutar(new Form1()));
        }

        [Fact]
        public void AnadirRegistraAMateoUnaSolaVezYElSiguienteArranqueLoLista()
        {
            // After two presses the file holds the new NIF line once and four terminators, one
            // more than the three records at start, so the second press writes nothing; a fresh
            // form then lists the new name last.
            var mensajes = Formularios.Ejecutar(new Form1(), "btnAltas", "btnAltas");

            Assert.Equal(new[] { "Lucía Fernández", "Jorge Martín", "Elena Sanz", "Diferentes", "Diferentes" }, mensajes);
            Assert.Single(File.ReadAllLines("clientes.txt"), "77.777.778");
            Assert.Equal(4, File.ReadAllLines("clientes.txt").Count(l => l == "<*>"));
            Assert.Equal("Mateo", Formularios.Ejecutar(new Form1()).Last());
        }

        [Fact]
        public void UnSetterConValorVacioLanzaSuCodigoYConservaElValor()
        {
            // Order matters: the property at index i must throw code 101 + i, so Nombre gives 101
            // and Telefono 106.
            string[] propiedades = { "Nombre", "NIF", "Direccion", "CodigoPostal", "Poblacion", "Telefono" };
            CCliente cliente = new CCliente();

            for (int i = 0; i < propiedades.Length; i++)
            {
                var propiedad = typeof(CCliente).GetProperty(propiedades[i]);
                propiedad.SetValue(cliente, "antes");
                var error = Assert.Throws<CClienteException>(() =>
                {
                    // SetValue wraps the setter's exception in TargetInvocationException;
                    // rethrowing the inner one lets Assert.Throws see the CClienteException
                    // itself.
                    try { propiedad.SetValue(cliente, ""); }
                    catch (System.Reflection.TargetInvocationException e) { throw e.InnerException; }
                });
                Assert.Equal(101 + i, error.CodigoError);
                Assert.Equal("antes", propiedad.GetValue(cliente));
            }
        }

        /// <summary>
        /// An empty NIF is skipped, not assigned, because the setter rejects empty text; the
        /// customer then has no NIF and equality falls back to the other fields.
        /// </summary>
        private static CCliente Cliente(string strNombre, string strNIF, string strDireccion, string strPoblacion)
        {
            CCliente cliente = new CCliente();
            cliente.Nombre = strNombre;
            if (strNIF.Length > 0)
            {
                cliente.NIF = strNIF;
            }
            cliente.Direccion = strDireccion;
            cliente.Poblacion = strPoblacion;
            return cliente;
        }

        [Fact]
        public void LaIgualdadUsaElNifSiLoTienenAmbosYSiNoNombreDireccionYPoblacion()
        {
            // Equal NIFs ignoring case make two customers equal whatever else differs; different
            // NIFs make them differ; when either lacks a NIF, name, address and town are compared
            // ignoring case.
            Assert.True(Cliente("Ana", "12.345.678a", "C/ Uno", "Soria") == Cliente("Eva", "12.345.678A", "C/ Dos", "Vigo"));
            Assert.True(Cliente("Ana", "1", "C/ Uno", "Soria") != Cliente("Ana", "2", "C/ Uno", "Soria"));
            Assert.True(Cliente("ana", "", "c/ uno", "SORIA").Equals(Cliente("Ana", "3", "C/ Uno", "Soria")));
            Assert.False(Cliente("Ana", "", "C/ Uno", "Soria") == Cliente("Ana", "", "C/ Uno", "Vigo"));
        }

        [Fact]
        public void LeerUnRegistroCortoDevuelveFalseYUnoLargoSaltaLasLineasDeMasHastaElFinDelArchivo()
        {
            // Four records: the first stops after two fields, the second has two extra lines
            // before its terminator, the third is complete, the fourth has an extra line and no
            // terminator. No byte order mark is written, so the first field starts with its
            // letters.
            File.WriteAllText("clientes.txt", "Corto\n1\n<*>\nLargo\n2\nC/\n1\nP\nT\nextra\nextra\n<*>\nSiguiente\n3\nD\nC\nP\nT\n<*>\nSin fin\n4\nD\nC\nP\nT\nextra\n", new UTF8Encoding(false));
            CCliente cliente = new CCliente();

            using (FileStream archivo = new FileStream("clientes.txt", FileMode.Open))
            {
                // One stream serves every call, each given its record index; a short record
                // returns false with unread fields left empty, and the long one returns true with
                // its extra lines skipped, so record 2 still starts in the right place.
                Assert.False(cliente.Leer(archivo, 0));
                Assert.Equal(new[] { "Corto", "1", "" }, new[] { cliente.Nombre, cliente.NIF, cliente.Direccion });
                Assert.True(cliente.Leer(archivo, 1));
                Assert.Equal("T", cliente.Telefono);
                Assert.True(cliente.Leer(archivo, 2));
                Assert.Equal("Siguiente", cliente.Nombre);
                // Record 3 reaches end of file without a terminator and returns false with its
                // fields read; record 4 does not exist, so it returns false and Nombre is empty.
                Assert.False(cliente.Leer(archivo, 3));
                Assert.Equal("T", cliente.Telefono);
                Assert.False(cliente.Leer(archivo, 4));
                Assert.Equal("", cliente.Nombre);
            }
        }
    }
}
