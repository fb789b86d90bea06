/*
 * Holds one customer's six text fields and stores them in a plain text file as one line per field,
 * followed by a "<*>" terminator line. Setters reject null or empty values: they record a message
 * and a numeric code in the error fields and throw CClienteException, and Escribir and Leer report
 * stream failures the same way. Escribir writes a record at the stream's current position, while
 * Leer rewinds and counts terminators to reach the record with a given zero-based index. Equality
 * compares NIF when both sides have one, and otherwise name, address and town, ignoring case under
 * the current culture; the hash follows the same NIF-or-name choice.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace Clientes
{
    public class CCliente
    {
        private string m_strNombre;
        private string m_strNIF;
        private string m_strDireccion;
        private string m_strCodigoPostal;
        private string m_strPoblacion;
        private string m_strTelefono;
        /// <summary>
        /// Last error message, set by failing setters, Escribir and Leer; it is public while the
        /// code stored beside it is private.
        /// </summary>
        public string m_strError;
        /// <summary>
        /// Codes used: 101 to 106 for the six setters in declaration order, 201 when Leer cannot
        /// create its reader, and 202 when Escribir fails.
        /// </summary>
        private int m_nCodigoError;

        public string Nombre
        {
            get { return m_strNombre; }
            set
            {
                // Null and empty are both rejected, the stored value is left unchanged and the
                // caller receives the exception; every setter below repeats this check with its
                // own code.
                if (value == null || value.Length == 0)
                {
                    m_strError = "Error: variable Nombre no tiene contenido";
                    m_nCodigoError = 101;
                    throw new CClienteException(m_strError, m_nCodigoError);
                }
                else
                {
                    m_strNombre = value;
                }
            }
        }
        public string NIF
        {
            get { return m_strNIF; }
            set
            {
                if (value == null || value.Length == 0)
                {
                    m_strError = "Error: variable NIF no tiene contenido";
                    m_nCodigoError = 102;
                    throw new CClienteException(m_strError, m_nCodigoError);
                }
                else
                {
                    m_strNIF = value;
                }
            }
        }
        public string Direccion
        {
            get { return m_strDireccion; }
            set
            {
                if (value == null || value.Length == 0)
                {
                    m_strError = "Error: variable Dirección no tiene contenido";
                    m_nCodigoError = 103;
                    throw new CClienteException(m_strError, m_nCodigoError);
                }
                else
                {
                    m_strDireccion = value;
                }
            }
        }
        public string CodigoPostal
        {
            get { return m_strCodigoPostal; }
            set
            {
                if (value == null || value.Length == 0)
                {
                    m_strError = "Error: variable Código Postal no tiene contenido";
                    m_nCodigoError = 104;
                    throw new CClienteException(m_strError, m_nCodigoError);
                }
                else
                {
                    m_strCodigoPostal = value;
                }
            }
        }
        public string Poblacion
        {
            get { return m_strPoblacion; }
            set
            {
                if (value == null || value.Length == 0)
                {
                    m_strError = "Error: variable Población no tiene contenido";
                    m_nCodigoError = 105;
                    throw new CClienteException(m_strError, m_nCodigoError);
                }
                else
                {
                    m_strPoblacion = value;
                }
            }
        }
        public string Telefono
        {
            get { return m_strTelefono; }
            set
            {
                if (value == null || value.Length == 0)
                {
                    m_strError = "Error: variable Teléfono no tiene contenido";
                    m_nCodigoError = 106;
                    throw new CClienteException(m_strError, m_nCodigoError);
                }
                else
                {
                    m_strTelefono = value;
                }
            }
        }

        /// <summary>
        /// Fields start as empty strings rather than null, and the setters never accept an empty
        /// value, so an empty field means it was never set or was cleared by Leer; the comparison
        /// operators and GetHashCode read NIF.Length directly.
        /// </summary>
        public CCliente()
        {
            m_strNombre = "";
            m_strNIF  = "";
            m_strDireccion = "";
            m_strCodigoPostal = "";
            m_strPoblacion = "";
            m_strTelefono = "";
            m_strError = "";
            m_nCodigoError = 0;
        }

        ~CCliente()
        {
        }

        /// <summary>
        /// Writes at the stream's current position, so the record lands at the end only if the
        /// caller has placed the stream there. It returns true or throws: any exception becomes a
        /// CClienteException with code 202, so false is never returned.
        /// </summary>
        public bool Escribir(System.IO.FileStream Archivo)
        {
            bool bCorrecto = false;
            System.IO.TextWriter Escritor;

            try
            {
                // The writer is flushed but never closed here, so the FileStream stays open for
                // the caller after the record is written.
                Escritor = new System.IO.StreamWriter(Archivo);
                Escritor.WriteLine(m_strNombre);
                Escritor.WriteLine(m_strNIF);
                Escritor.WriteLine(m_strDireccion);
                Escritor.WriteLine(m_strCodigoPostal);
                Escritor.WriteLine(m_strPoblacion);
                Escritor.WriteLine(m_strTelefono);
                // Terminator line that Leer counts to find record boundaries; the field order
                // above must match the order in which Leer assigns the lines.
                Escritor.WriteLine("<*>");
                Escritor.Flush();

                bCorrecto = true;
            }
            catch (Exception E)
            {
                m_strError = E.Message;
                m_nCodigoError = 202;
                bCorrecto = false;

                throw new CClienteException(m_strError, m_nCodigoError);
            }            

            return bCorrecto;
        }

        /// <summary>
        /// nRegistro is zero-based: 0 reads the first record, and 2 skips two "&lt;*&gt;" lines and
        /// reads the third. It returns false when the file has too few records or the record is cut
        /// short, and it throws CClienteException with code 201 only if the reader cannot be
        /// created.
        /// </summary>
        public bool Leer(System.IO.FileStream Archivo, int nRegistro)
        {
            bool bCorrecto = false;
            string linea;
            System.IO.TextReader Lector;
            int nRegistros = 0;

            // Cleared first so that a failed or partial read never leaves values from an earlier
            // record in this object.
            m_strNombre = "";
            m_strNIF = "";
            m_strDireccion = "";
            m_strCodigoPostal = "";
            m_strPoblacion = "";
            m_strTelefono = "";

            try
            {
                Lector = new System.IO.StreamReader(Archivo);
            }
            catch (IOException E)
            {
                m_strError = E.Message;
                m_nCodigoError = 201;
                throw new CClienteException(m_strError, m_nCodigoError);
            }

            // Colocarse al inicio del archivo 
            Archivo.Seek(0, SeekOrigin.Begin);

            // Buscar registro indicado
            while (nRegistros < nRegistro)
            {
                // Only a line exactly equal to "<*>" advances the count; field lines are read and
                // discarded as they come.
                linea = Lector.ReadLine();
                if (linea == null)
                {
                    // Fin del archivo: no hay registro nRegistro
                    return bCorrecto;
                }
                if (linea == "<*>")
                {
                    nRegistros++;
                }   
            }

            // An early "<*>" or the end of the file (null) stops the read with false, keeping
            // the fields read so far.
            linea = Lector.ReadLine();
            // Each nested level takes one field in the order Escribir wrote them. Example: a
            // record holding only a name and a NIF before its "<*>" fills those two fields, leaves
            // the rest empty and returns false.
            if (linea != "<*>" && linea != null)
            {
                m_strNombre = linea;
                linea = Lector.ReadLine();
                if (linea != "<*>" && linea != null)
                {
                    m_strNIF = linea;
                    linea = Lector.ReadLine();
                    if (linea != "<*>" && linea != null)
                    {
                        m_strDireccion = linea;
                        linea = Lector.ReadLine();
                        if (linea != "<*>" && linea != null)
                        {
                            m_strCodigoPostal = linea;
                            linea = Lector.ReadLine();
                            if (linea != "<*>" && linea != null)
                            {
                                m_strPoblacion = linea;
                                linea = Lector.ReadLine();
                                if (linea != "<*>" && linea != null)
                                {
                                    m_strTelefono = linea;
                                    linea = Lector.ReadLine();
                                    // Lines beyond the sixth field are skipped up to the
                                    // terminator, so a record with extra lines still counts as
                                    // read; one cut by the end of the file does not.
                                    if (linea != "<*>")
                                    {
                                        while (linea != "<*>" && linea != null)
                                        {
                                            linea = Lector.ReadLine();
                                            if (linea == "<*>")
                                            {
                                                bCorrecto = true;
                                            }
                                        }

                                    }
                                    else
                                    {
                                        bCorrecto = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return bCorrecto;
        }

        /// <summary>
        /// Both NIFs must be non-empty for the NIF alone to decide; if either is empty, name,
        /// address and town must all match and NIF is ignored. Example: NIFs "77.777.777" and
        /// "77.777.778" give false even when every other field matches, and with one NIF empty, the
        /// same name, address and town give true. Postal code and phone never take part.
        /// </summary>
        public static bool operator==(CCliente cliente1, CCliente cliente2)
        {
            bool bCorrecto = false;

            if (cliente1.NIF.Length > 0 && cliente2.NIF.Length > 0)
            {
                // NIF diferente de cadena vacía
                bCorrecto = cliente1.NIF.Equals(cliente2.NIF, StringComparison.CurrentCultureIgnoreCase);
            }
            else
            {
                if (cliente1.Nombre.Equals(cliente2.Nombre, StringComparison.CurrentCultureIgnoreCase) && 
                    cliente1.Direccion.Equals(cliente2.Direccion, StringComparison.CurrentCultureIgnoreCase)  &&
                    cliente1.Poblacion.Equals(cliente2.Poblacion, StringComparison.CurrentCultureIgnoreCase))
                {
                    bCorrecto = true;
                }
            }

            return bCorrecto;
        }


        /// <summary>
        /// Repeats the comparison made by operator== and returns its negation.
        /// </summary>
        public static bool operator!=(CCliente cliente1, CCliente cliente2)
        {
            bool bCorrecto = false;
            bool bRetornar = true;

            if (cliente1.NIF.Length > 0 && cliente2.NIF.Length > 0)
            {
                // NIF diferente de cadena vacía
                bCorrecto = cliente1.NIF.Equals(cliente2.NIF, StringComparison.CurrentCultureIgnoreCase);
            }
            else
            {
                if (cliente1.Nombre.Equals(cliente2.Nombre, StringComparison.CurrentCultureIgnoreCase) &&
                    cliente1.Direccion.Equals(cliente2.Direccion, StringComparison.CurrentCultureIgnoreCase) &&
                    cliente1.Poblacion.Equals(cliente2.Poblacion, StringComparison.CurrentCultureIgnoreCase))
                {
                    bCorrecto = true;
                }
            }

            bRetornar = (bCorrecto == false ? true:false);

            return bRetornar;
        }

        /// <summary>
        /// Delegates to operator==, so it follows the same NIF-or-name-address-town rule.
        /// </summary>
        public override bool Equals(object cliente)
        {
            return ((this == (CCliente)cliente) ? true : false);
        }

        /// <summary>
        /// Hashes the NIF when present, otherwise the name, ignoring case as the comparison does.
        /// </summary>
        public override int GetHashCode()
        {
            string cadenaHash = "";

            // Decidir el valor que gobernará el "hash" basado bien en el NIF o bien en el Nombre.
            // Si las circunstancias nos indican que se puede utilizar el "NIF" pues utilizaremos este
            // en caso contrario utilizaremos el Nombre.    
            if (this.NIF.Length > 0) // NIF diferente de cadena vacía
            {
                cadenaHash = this.NIF;
            }
            else
            {
                cadenaHash = this.Nombre;
            }
            // Regresar el algoritmo normalizado para cadena de caracteres
            return StringComparer.CurrentCultureIgnoreCase.GetHashCode(cadenaHash);
        }
    }
}
