using System;
using System.Collections;
using System.IO;

namespace Clientes
{
    /// <summary>
    /// Los clientes guardados en un archivo de texto, en el formato que escribe CCliente.Escribir.
    /// </summary>
    public class CColeccionClientes : IEnumerable
    {
        private ArrayList m_Clientes;
        private string m_strArchivo;

        /// <summary>
        /// Carga todos los registros del archivo. Antes se cuentan los terminadores "&lt;*&gt;"
        /// para saber cuántos registros hay.
        /// </summary>
        public CColeccionClientes(string strArchivo)
        {
            int nRegistros = 0;

            m_strArchivo = strArchivo;
            m_Clientes = new ArrayList();

            if (File.Exists(m_strArchivo) == false)
            {
                return;
            }

            foreach (string linea in File.ReadAllLines(m_strArchivo))
            {
                if (linea == "<*>")
                {
                    nRegistros++;
                }
            }

            using (FileStream Archivo = new FileStream(m_strArchivo, FileMode.Open, FileAccess.Read))
            {
                for (int nRegistro = 0; nRegistro < nRegistros; nRegistro++)
                {
                    CCliente cliente = new CCliente();
                    cliente.Leer(Archivo, nRegistro);
                    m_Clientes.Add(cliente);
                }
            }
        }

        public IEnumerator GetEnumerator()
        {
            return m_Clientes.GetEnumerator();
        }

        /// <summary>
        /// Usa la igualdad de CCliente (NIF, o nombre, dirección y población).
        /// </summary>
        public bool Contains(CCliente cliente)
        {
            foreach (CCliente c in m_Clientes)
            {
                if (c == cliente)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Añade el cliente a la colección y su registro al final del archivo.
        /// </summary>
        public static CColeccionClientes operator +(CColeccionClientes coleccion, CCliente cliente)
        {
            using (FileStream Archivo = new FileStream(coleccion.m_strArchivo, FileMode.Append, FileAccess.Write))
            {
                cliente.Escribir(Archivo);
            }
            coleccion.m_Clientes.Add(cliente);
            return coleccion;
        }

        /// <summary>
        /// Conserva el primer cliente igual a cliente, quita los siguientes, vuelve a escribir el
        /// archivo y devuelve la posición del conservado (-1 si no hay ninguno).
        /// </summary>
        public int EliminarCoincidentes(CCliente cliente)
        {
            int posicion = -1;

            for (int i = 0; i < m_Clientes.Count; i++)
            {
                if ((CCliente)m_Clientes[i] == cliente)
                {
                    if (posicion == -1)
                    {
                        posicion = i;
                    }
                    else
                    {
                        m_Clientes.RemoveAt(i);
                        i--;
                    }
                }
            }

            if (posicion != -1)
            {
                using (FileStream Archivo = new FileStream(m_strArchivo, FileMode.Create, FileAccess.Write))
                {
                    foreach (CCliente c in m_Clientes)
                    {
                        c.Escribir(Archivo);
                    }
                }
            }

            return posicion;
        }
    }
}
