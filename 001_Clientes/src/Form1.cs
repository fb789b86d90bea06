/*
 * Builds a customer collection over "clientes.txt" when the form loads and shows each customer's
 * name in its own message box. The Añadir button builds two customers that differ only in NIF,
 * adds the second through the collection's + operator when Contains does not report it, compares
 * the two customers, and then calls EliminarCoincidentes with the second.
 */
using System;
using System.Windows.Forms;

namespace Clientes
{
    public partial class Form1 : Form
    {
        public Form1()
        {
            InitializeComponent();
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            // Each handler builds its own collection from the same file name, so no collection
            // object is shared between them.
            CColeccionClientes Clientes = new CColeccionClientes("clientes.txt");

            foreach (CCliente cliente in Clientes)
            {
                MessageBox.Show(cliente.Nombre);
            }
        }

        private void btnAltas_Click(object sender, EventArgs e)
        {
            CColeccionClientes Clientes = new CColeccionClientes("clientes.txt");
            CCliente ClienteAlta1 = new CCliente();
            CCliente ClienteAlta2 = new CCliente();
            int posicion;

            ClienteAlta1.Nombre = "Mateo";
            ClienteAlta1.NIF = "77.777.777";
            ClienteAlta1.Direccion = "C/ de la Enseñanza, 1";
            ClienteAlta1.CodigoPostal = "77777";
            ClienteAlta1.Poblacion = "Alcalá de Henares";
            ClienteAlta1.Telefono = "+3410000000";
            
            
            ClienteAlta2.Nombre = "Mateo";
            ClienteAlta2.NIF = "77.777.778"; // Cambiado respecto a la anterior
            ClienteAlta2.Direccion = "C/ de la Enseñanza, 1";
            ClienteAlta2.CodigoPostal = "77777";
            ClienteAlta2.Poblacion = "Alcalá de Henares";
            ClienteAlta2.Telefono = "+3410000000";
            
            if (Clientes.Contains(ClienteAlta2) == false)
            {
                Clientes += ClienteAlta2; // Esta instrucción equivale a -> Clientes = Clientes + ClienteAlta2;
                Clientes += ClienteAlta2;
                Clientes += ClienteAlta2;
            }
            // Both NIFs are non-empty and different, so operator== decides on NIF alone and this
            // shows "Diferentes".
            if (ClienteAlta1 == ClienteAlta2)
            {
                MessageBox.Show("Iguales");
            }
            else
            {
                MessageBox.Show("Diferentes");
            }

            posicion = Clientes.EliminarCoincidentes(ClienteAlta2);

        }
    }
}
