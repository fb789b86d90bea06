/*
 * Builds small XML packages in memory and sends them to SQL Server stored procedures that read
 * them with OPENXML, behind four buttons. Two handlers install the procedures InsertarEmpleado and
 * InsertarPedido by running CREATE PROCEDURE text. The other two build a package
 * (ObtenerPaqueteXML with InsertarAmigoXML, or ObtenerPaqueteXMLPedido with InsertarLinea), save a
 * copy to disk and pass the XML string as the procedure's single parameter. Every handler opens
 * its own connection with the same integrated-security connection string and shows any
 * SqlException in a message box. The install buttons must be used before the matching insert
 * buttons, because the insert handlers only call the procedure by name.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Data.SqlClient;

namespace Ejemplo_openxml
{
    public partial class Form1 : Form
    {
        public Form1()
        {
            // Creates the buttons and group boxes and subscribes button1 to button4 to the click
            // handlers below.
            InitializeComponent();
        }

        /// <summary>
        /// Appends one Employee element under whatever element is the document root, with LastName
        /// and FirstName child elements holding the given text. Precondition: the document must
        /// already have a root element; otherwise SelectSingleNode returns null and AppendChild
        /// throws a NullReferenceException. The values are child elements, not attributes, which is
        /// what the element-centric OPENXML flag 2 in InsertarEmpleado reads.
        /// </summary>
        private void InsertarAmigoXML(XmlDocument documento, string strApellidos, string strNombre)
        {
            XmlNode Nodo1,Nodo2,Nodo3, Nodo4;
            String XPathString = "/*";

            //Localiza el nodo raiz Employees
            Nodo1 = documento.SelectSingleNode(XPathString);
            //Añade un Employe en el Nodo raiz del arbol
            Nodo4 = documento.CreateElement("Employee");
            Nodo1.AppendChild(Nodo4);

            Nodo2 = documento.CreateNode(XmlNodeType.Element, "LastName", "");
            // InnerText stores the raw string; characters such as & or < are escaped when the
            // document is serialized, so names need no preprocessing.
            Nodo2.InnerText = strApellidos;
            Nodo4.AppendChild(Nodo2);

            Nodo3 = documento.CreateNode(XmlNodeType.Element, "FirstName", "");
            Nodo3.InnerText = strNombre;
            Nodo4.AppendChild(Nodo3);
        }



        /// <summary>
        /// Builds the employee package: a UTF-16 declaration, an Employees root and six Employee
        /// entries. It returns the serialized text and also writes it to amigos.xml. Any failure
        /// here, including the file write, propagates to the caller, which reports it and closes
        /// its connection.
        /// </summary>
        private string ObtenerPaqueteXML()
        {
            XmlDocument documento;
            XmlNode Nodo;
            XmlElement NodoRaiz;
            XmlDeclaration declaracion;

            string paqueteXML = "";
            // Crea un nuevo documento XML.
            documento = new XmlDocument();

            declaracion = documento.CreateXmlDeclaration("1.0", "UTF-16", "yes");
            //XML Declaration nodes: 
            //The version should always be set to “1.0″
            //as that is the only version currently used
            //Encoding – In the Encoding attribute specify 
            //the character encoding used in the XML file. 
            //If not specified, UTF-8 is used by default.
            //standalone – If no external schema is used to validate 
            //the XML file set it as “yes”. Else use “no”.

            NodoRaiz = documento.DocumentElement;

            //Interpose el nodo de declaración XML: 
            documento.InsertBefore(declaracion, NodoRaiz);

            // Crea un nodo de elemento (llamado Employees) y lo añade
            Nodo = documento.CreateElement("Employees");
            // DocumentElement was read while the document was still empty, so it was null, and
            // InsertBefore with a null reference node appends at the end. The declaration is
            // therefore the first child, and Employees, appended now, becomes the root after it,
            // which is the order XML requires.
            documento.AppendChild(Nodo);

            // Each call appends one Employee in call order, so the package holds six employees and
            // the procedure inserts one row per Employee element.
            InsertarAmigoXML(documento, "Pérez", "Luis");
            InsertarAmigoXML(documento, "Gómez", "Marta");
            InsertarAmigoXML(documento, "Ruiz", "Ana");
            InsertarAmigoXML(documento, "López", "Carmen");

            //Añadimos nombres chinos
            //Estos nombres usan codificación Unicode y, por tanto,...
            //...es necesario añadir el atributo encoding="UTF-16" en la etiqueta xml
            InsertarAmigoXML(documento, "王", "小明");
            InsertarAmigoXML(documento, "李", "小华");



            // Obtiene el documento actual XML.
            paqueteXML = documento.OuterXml;

            // OuterXml was captured first, so the returned text is complete before the file is
            // touched. Save writes with the UTF-16 encoding named in the declaration, to the
            // process's current directory, replacing any earlier amigos.xml.
            documento.Save("amigos.xml");
            return paqueteXML;
        }


        /// <summary>
        /// Sends the employee package to InsertarEmpleado. The connection is opened first, so an
        /// unreachable server stops the handler before any XML file is written. Only after that is
        /// the package built, attached as one parameter and executed.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            SqlConnection conexion;
            SqlCommand comandoprocedimiento;
            SqlParameter parametro;

            // Trusted connection to the default instance on the local machine. The same three
            // fragments are repeated in each handler, so changing the server or catalog means
            // editing all four.
            string cadenaconexionSQL = "DATA SOURCE=(local);";
            cadenaconexionSQL += "INITIAL CATALOG=Northwind;";
            cadenaconexionSQL += "INTEGRATED SECURITY=SSPI;";


            conexion = new SqlConnection(cadenaconexionSQL);

            try
            {
                conexion.Open();
            }
            catch (SqlException Error)
            {
                MessageBox.Show(Error.Message);
                // No Close is needed on this path because Open did not succeed.
                return;
            }

            string paqueteXML, nombreProcedimiento;

            try
            {
                // The catch takes any exception, not just SqlException, because building and
                // saving the XML can fail with I/O or XML errors.
                paqueteXML = ObtenerPaqueteXML();
            }
            catch (Exception Error)
            {
                // amigos.xml no se pudo guardar
                MessageBox.Show(Error.Message);
                conexion.Close();
                return;
            }

            nombreProcedimiento = "InsertarEmpleado";
            comandoprocedimiento = new SqlCommand();
            comandoprocedimiento.Connection = conexion;
            comandoprocedimiento.CommandText = nombreProcedimiento;
            // With StoredProcedure, CommandText holds only the procedure name; the arguments come
            // from the Parameters collection.
            comandoprocedimiento.CommandType = CommandType.StoredProcedure;

            //Creamos el parámetro
            parametro = comandoprocedimiento.Parameters.AddWithValue("@xmlempleado", paqueteXML);

            try
            {
                // AddWithValue sends the string as Unicode text. That matches the nvarchar
                // parameter of the procedure and the UTF-16 declaration inside the package. The
                // result of ExecuteNonQuery is ignored; success means no SqlException was thrown.
                comandoprocedimiento.ExecuteNonQuery();
            }
            catch (SqlException Error)
            {
                MessageBox.Show(Error.Message);
                conexion.Close();
                return;
            }

            conexion.Close();
            MessageBox.Show("Comando ejecutado correctamente");
        }

        /// <summary>
        /// Installs InsertarEmpleado by sending its CREATE PROCEDURE text as one batch. A second
        /// click fails because the name already exists, and that SqlException is shown like any
        /// other.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            SqlConnection conexion;
            SqlCommand comandoSQL;

            string cadenaconexionSQL = "DATA SOURCE=(local);";
            cadenaconexionSQL += "INITIAL CATALOG=Northwind;";
            cadenaconexionSQL += "INTEGRATED SECURITY=SSPI;";


            conexion = new SqlConnection(cadenaconexionSQL);

            try
            {
                conexion.Open();
            }
            catch (SqlException Error)
            {
                MessageBox.Show(Error.Message);
                return;
            }



            string strComandoSQL;
            // Each fragment ends with a newline so that the '--' comments inside the SQL stop at
            // the end of their own line; without the line breaks a comment would swallow the rest
            // of the procedure text.
            strComandoSQL = "CREATE procedure InsertarEmpleado @xmlEmpleado nvarchar(2000) " + Environment.NewLine;
            strComandoSQL += "as " + Environment.NewLine;
            strComandoSQL += "declare @PunteroArbol integer " + Environment.NewLine;
            strComandoSQL += "-- Interpretación: " + Environment.NewLine;
            // sp_xml_preparedocument parses the text into an in-memory tree and returns a handle
            // in @PunteroArbol. OpenXML reads through that handle, and sp_xml_removedocument frees
            // it.
            strComandoSQL += "exec sp_xml_preparedocument @PunteroArbol OUTPUT, @xmlEmpleado " + Environment.NewLine;
            strComandoSQL += "INSERT into Employees (LastName, FirstName) " + Environment.NewLine;
            strComandoSQL += "-- Apertura OpenXML: " + Environment.NewLine;
            strComandoSQL += "SELECT * FROM " + Environment.NewLine;
            // Flag 2 is element-centric mapping. Each row is an Employee element under Employees,
            // and LastName and FirstName are read from its child elements, as InsertarAmigoXML
            // builds them.
            strComandoSQL += "OpenXML(@PunteroArbol, 'Employees/Employee', 2) " + Environment.NewLine;
            // The WITH clause fixes the column names, types and order. SELECT * yields them in
            // this order, which lines up with the INSERT column list above.
            strComandoSQL += "with (LastName nvarchar(20), " + Environment.NewLine;
            strComandoSQL += "      FirstName nvarchar(10)) " + Environment.NewLine;
            strComandoSQL += "-- Limpieza de memoria: " + Environment.NewLine;
            strComandoSQL += "exec sp_xml_removedocument @PunteroArbol " + Environment.NewLine;

            comandoSQL = new SqlCommand();
            comandoSQL.Connection = conexion;
            comandoSQL.CommandText = strComandoSQL;
            comandoSQL.CommandType = CommandType.Text;

            try
            {
                comandoSQL.ExecuteNonQuery();
            }
            catch (SqlException Error)
            {
                MessageBox.Show(Error.Message);
                conexion.Close();
                return;
            }

            conexion.Close();
            MessageBox.Show("InsertarEmpleados instalado en la base de datos");
        }

        /// <summary>
        /// Adds one Linea element under the given Lineas node and stores the product id, quantity,
        /// unit price and discount as attributes, which the combined OPENXML flag 3 in
        /// InsertarPedido reads. The caller supplies the collection node, so the Lineas element
        /// must exist first.
        /// </summary>
        private void InsertarLinea(XmlDocument documento, XmlNode NodoColeccionLineas, int IDProducto, int nCantidad, double dPrecioUnitario, double dPorcentajeDescuento)
        {
            XmlNode NodoLin;
            XmlNode nodoatributo;


            NodoLin = documento.CreateElement("Linea");
            NodoColeccionLineas.AppendChild(NodoLin);

            //OJO: los atributos son nulos en caso de no suministrarse
            //Ese caso se tiene que considerar en el procedimiento de inserción de almacén
            nodoatributo = documento.CreateNode(XmlNodeType.Attribute, "IDProducto", "");
            nodoatributo.Value = string.Format("{0}", IDProducto);
            // SetNamedItem adds the attribute, or replaces one with the same name, so each of the
            // four names appears once per line.
            NodoLin.Attributes.SetNamedItem(nodoatributo);

            nodoatributo = documento.CreateNode(XmlNodeType.Attribute, "Cantidad", "");
            nodoatributo.Value = string.Format("{0}", nCantidad);
            NodoLin.Attributes.SetNamedItem(nodoatributo);

            nodoatributo = documento.CreateNode(XmlNodeType.Attribute, "PrecioUnitario", "");
            // string.Format uses the current culture, so under a culture with a comma decimal
            // separator 12.99 becomes "12,99". Replacing the comma gives "12.99", which SQL Server
            // can convert to money. Whole numbers such as 0 have no separator and pass through as
            // "0".
            nodoatributo.Value = string.Format("{0}", dPrecioUnitario).Replace(',', '.');            
            NodoLin.Attributes.SetNamedItem(nodoatributo);

            nodoatributo = documento.CreateNode(XmlNodeType.Attribute, "Descuento", "");
            // Same conversion for the discount, which the procedure reads as real.
            nodoatributo.Value = string.Format("{0}", dPorcentajeDescuento).Replace(',', '.'); ;
            NodoLin.Attributes.SetNamedItem(nodoatributo);
        }
                
        /// <summary>
        /// Builds the order package: a Cabecera root carrying the order id, customer, employee and
        /// order date as attributes, a Lineas child and three Linea entries. It returns the
        /// serialized text and writes the same text to pedido.xml; any exception goes to the
        /// caller.
        /// </summary>
        private string ObtenerPaqueteXMLPedido()
        {
            XmlDocument documento;
            XmlNode Nodo;
            XmlElement NodoRaiz;
            XmlDeclaration declaracion;
            XmlNode NodoColeccionLineas;
            XmlNode nodoatributo;

            string paqueteXML = "";
            // Crea un nuevo documento XML.
            documento = new XmlDocument();

            declaracion = documento.CreateXmlDeclaration("1.0", "UTF-16", "yes");
            //XML Declaration nodes: 
            //The version should always be set to “1.0″
            //as that is the only version currently used
            //Encoding – In the Encoding attribute specify 
            //the character encoding used in the XML file. 
            //If not specified, UTF-8 is used by default.
            //standalone – If no external schema is used to validate 
            //the XML file set it as “yes”. Else use “no”.

            NodoRaiz = documento.DocumentElement;

            //Interpose el nodo de declaración XML: 
            documento.InsertBefore(declaracion, NodoRaiz);

            // Crea un nodo de elemento (llamado Cabecera) y lo añade
            Nodo = documento.CreateElement("Cabecera");
            // Same declaration-then-root order as in ObtenerPaqueteXML. The declaration was
            // appended to the still-empty document, and Cabecera, appended after it, becomes the
            // root.
            documento.AppendChild(Nodo);

            //OJO: los atributos son nulos en caso de no suministrarse
            //Hay que considerarlo en el procedimiento de almcen InsertarPedido
            //En caso de que, por ejemplo, no se suministre la fecha del pedido
            //habrá que usar la fecha de sistema
            nodoatributo = documento.CreateNode(XmlNodeType.Attribute, "IDPedido", "");
            // The order id is sent explicitly. InsertarPedido turns identity_insert on, so this
            // value is stored as OrderID instead of a generated one, and every click sends the
            // same OrderID again.
            nodoatributo.Value = String.Format("{0}", "1001");
            Nodo.Attributes.SetNamedItem(nodoatributo);

            nodoatributo = documento.CreateNode(XmlNodeType.Attribute, "IDCliente", "");
            nodoatributo.Value = String.Format("{0}", "ANATR");            
            Nodo.Attributes.SetNamedItem(nodoatributo);

            nodoatributo = documento.CreateNode(XmlNodeType.Attribute, "IDEmpleado", "");
            nodoatributo.Value = String.Format("{0}", "1");
            Nodo.Attributes.SetNamedItem(nodoatributo);

            nodoatributo = documento.CreateNode(XmlNodeType.Attribute, "FechaPedido", "");
            // The order date travels as text and is converted by the datetime column in the
            // procedure's WITH clause, so how day and month are read depends on the server
            // session's date settings.
            nodoatributo.Value = string.Format("{0}", "01/01/2009");            
            Nodo.Attributes.SetNamedItem(nodoatributo);

            NodoColeccionLineas = documento.CreateElement("Lineas");
            // Lineas is attached under Cabecera before any lines are added. This gives the path
            // Cabecera/Lineas/Linea that the procedure queries.
            Nodo.AppendChild(NodoColeccionLineas);


            // Arguments after the collection node are product id, quantity, unit price and
            // discount, in that order; all three lines carry a zero discount.
            InsertarLinea(documento, NodoColeccionLineas, 11, 1, 12.99, 0);
            InsertarLinea(documento, NodoColeccionLineas, 12, 2, 4.99, 0);
            InsertarLinea(documento, NodoColeccionLineas, 59, 6, 11.99, 0);

            // Obtiene el documento actual XML.
            paqueteXML = documento.OuterXml;
            // As with the employee package, OuterXml is captured before Save, and each click
            // overwrites pedido.xml in the current directory.
            documento.Save("pedido.xml");
            return paqueteXML;
        }

        private void button3_Click(object sender, EventArgs e)
        {
            SqlConnection conexion;
            SqlCommand comandoprocedimiento;
            SqlParameter parametro;

            string cadenaconexionSQL = "DATA SOURCE=(local);";
            cadenaconexionSQL += "INITIAL CATALOG=Northwind;";
            cadenaconexionSQL += "INTEGRATED SECURITY=SSPI;";


            conexion = new SqlConnection(cadenaconexionSQL);

            try
            {
                conexion.Open();
            }
            catch (SqlException Error)
            {
                MessageBox.Show(Error.Message);
                return;
            }

            string paqueteXML, nombreProcedimiento;

            try
            {
                paqueteXML = ObtenerPaqueteXMLPedido();
            }
            catch (Exception Error)
            {
                // pedido.xml no se pudo guardar
                MessageBox.Show(Error.Message);
                conexion.Close();
                return;
            }

            nombreProcedimiento = "InsertarPedido";
            comandoprocedimiento = new SqlCommand();
            comandoprocedimiento.Connection = conexion;
            comandoprocedimiento.CommandText = nombreProcedimiento;
            comandoprocedimiento.CommandType = CommandType.StoredProcedure;

            //Creamos e inicializamos el parámetro
            //(Pasaremos al procedimiento el paquete XML)
            parametro = comandoprocedimiento.Parameters.AddWithValue("@xmlpedido", paqueteXML);

            try
            {
                comandoprocedimiento.ExecuteNonQuery();
            }
            catch (SqlException Error)
            {
                MessageBox.Show(Error.Message);
                conexion.Close();
                return;
            }

            conexion.Close();
            MessageBox.Show("Pedido insertado correctamente");
        }

        private void button4_Click(object sender, EventArgs e)
        {
            SqlConnection conexion;
            SqlCommand comandoSQL;

            string cadenaconexionSQL = "DATA SOURCE=(local);";
            cadenaconexionSQL += "INITIAL CATALOG=Northwind;";
            cadenaconexionSQL += "INTEGRATED SECURITY=SSPI;";


            conexion = new SqlConnection(cadenaconexionSQL);

            try
            {
                conexion.Open();
            }
            catch (SqlException Error)
            {
                MessageBox.Show(Error.Message);
                return;
            }



            string strComandoSQL;
            strComandoSQL = "CREATE procedure InsertarPedido @xmlPedido nvarchar(2000) " + Environment.NewLine;
            strComandoSQL += "as " + Environment.NewLine;
            strComandoSQL += "declare @PunteroArbol integer " + Environment.NewLine;
            strComandoSQL += "-- Interpretación: " + Environment.NewLine;
            strComandoSQL += "exec sp_xml_preparedocument @PunteroArbol OUTPUT, @xmlPedido " + Environment.NewLine;
            strComandoSQL += "-- Permitir inserciones de pedidos con " + Environment.NewLine;
            strComandoSQL += "-- un número de pedido no automático " + Environment.NewLine;
            strComandoSQL += "-- suministrado externamente. " + Environment.NewLine;
            // identity_insert ON lets the INSERT supply OrderID from the package instead of having
            // the identity column generate it. It stays on for the session until it is set off
            // again.
            strComandoSQL += "set identity_insert Orders ON " + Environment.NewLine;
            strComandoSQL += "-- Inicio del bloque de transacciones: " + Environment.NewLine;
            // The header and detail inserts share this transaction, so a rollback on either error
            // path undoes both.
            strComandoSQL += "begin transaction TransacPedido " + Environment.NewLine;
            strComandoSQL += "-- Inserción en cabecera de pedidos " + Environment.NewLine;
            strComandoSQL += "insert into Orders (OrderID, " + Environment.NewLine;
            strComandoSQL += "                    CustomerID, " + Environment.NewLine;
            strComandoSQL += "                    EmployeeID, " + Environment.NewLine;
            strComandoSQL += "                    OrderDate, " + Environment.NewLine;
            strComandoSQL += "                    RequiredDate, " + Environment.NewLine;
            strComandoSQL += "                    ShippedDate, " + Environment.NewLine;
            strComandoSQL += "                    ShipVia, " + Environment.NewLine;
            strComandoSQL += "                    Freight, " + Environment.NewLine;
            strComandoSQL += "                    ShipName, " + Environment.NewLine;
            strComandoSQL += "                    ShipAddress, " + Environment.NewLine;
            strComandoSQL += "                    ShipCity, " + Environment.NewLine;
            strComandoSQL += "                    ShipRegion, " + Environment.NewLine;
            strComandoSQL += "                    ShipPostalCode, " + Environment.NewLine;
            strComandoSQL += "                    ShipCountry) " + Environment.NewLine;
            strComandoSQL += "select IDPedido, " + Environment.NewLine;
            strComandoSQL += "                    IDCliente, " + Environment.NewLine;
            strComandoSQL += "                    IDEmpleado, " + Environment.NewLine;
            strComandoSQL += "                    FechaPedido, " + Environment.NewLine;
            // The remaining ten columns get NULL because the package carries no data for them. The
            // select list must match the fourteen columns named above one for one.
            strComandoSQL += "                    NULL, " + Environment.NewLine;
            strComandoSQL += "                    NULL, " + Environment.NewLine;
            strComandoSQL += "                    NULL, " + Environment.NewLine;
            strComandoSQL += "                    NULL, " + Environment.NewLine;
            strComandoSQL += "                    NULL, " + Environment.NewLine;
            strComandoSQL += "                    NULL, " + Environment.NewLine;
            strComandoSQL += "                    NULL, " + Environment.NewLine;
            strComandoSQL += "                    NULL, " + Environment.NewLine;
            strComandoSQL += "                    NULL, " + Environment.NewLine;
            strComandoSQL += "                    NULL " + Environment.NewLine;
            // Flag 3 combines attribute-centric and element-centric mapping, so IDPedido,
            // IDCliente, IDEmpleado and FechaPedido are read from the Cabecera attributes. With
            // one Cabecera the rowset has one row.
            strComandoSQL += "FROM OpenXML(@PunteroArbol, '/Cabecera', 3) " + Environment.NewLine;
            strComandoSQL += "WITH (IDPedido int, IDCliente nvarchar(10), IDEmpleado int, FechaPedido datetime) " + Environment.NewLine;
            strComandoSQL += "--Control de errores en cabecera de pedido: " + Environment.NewLine;
            // @@error reflects only the statement just run, so it has to be tested right after
            // each INSERT.
            strComandoSQL += "if @@error<>0 " + Environment.NewLine;
            strComandoSQL += "begin " + Environment.NewLine;
            strComandoSQL += "  print 'Error al insertar cabecera de pedido' " + Environment.NewLine;
            strComandoSQL += "  --Dejar las cosas como estaban y liberar memoria: " + Environment.NewLine;
            strComandoSQL += "  set identity_insert Orders off " + Environment.NewLine;
            strComandoSQL += "  rollback transaction TransacPedido " + Environment.NewLine;
            strComandoSQL += "  exec sp_xml_removedocument @PunteroArbol " + Environment.NewLine;
            strComandoSQL += "  return 99 " + Environment.NewLine;
            strComandoSQL += "end " + Environment.NewLine;
            strComandoSQL += "--Inserciones de las líneas de pedido " + Environment.NewLine;
            strComandoSQL += "insert into [Order Details] (OrderID, " + Environment.NewLine;
            strComandoSQL += "                          ProductID, " + Environment.NewLine;
            strComandoSQL += "                          UnitPrice, " + Environment.NewLine;
            strComandoSQL += "                          Quantity, " + Environment.NewLine;
            strComandoSQL += "                          Discount) " + Environment.NewLine;
            strComandoSQL += "select IDPedido, " + Environment.NewLine;
            strComandoSQL += "                          IDProducto, " + Environment.NewLine;
            strComandoSQL += "                          PrecioUnitario, " + Environment.NewLine;
            strComandoSQL += "                          Cantidad, " + Environment.NewLine;
            strComandoSQL += "                          Descuento " + Environment.NewLine;
            // Yields one row per Linea element; with the three lines in the package this inserts
            // three detail rows.
            strComandoSQL += "from OpenXML(@PunteroArbol, 'Cabecera/Lineas/Linea', 3) " + Environment.NewLine;
            // IDPedido is not on Linea, so this column pattern reads the IDPedido attribute of
            // Cabecera. Every detail row therefore gets the same order id as the header.
            strComandoSQL += "with (IDPedido int '/Cabecera/@IDPedido', " + Environment.NewLine;
            strComandoSQL += "      IDProducto int, " + Environment.NewLine;
            strComandoSQL += "      Cantidad int, " + Environment.NewLine;
            // PrecioUnitario is read as money and Descuento as real; these conversions rely on the
            // dot decimal separator that InsertarLinea writes.
            strComandoSQL += "      PrecioUnitario money, " + Environment.NewLine;
            strComandoSQL += "      Descuento real) " + Environment.NewLine;
            strComandoSQL += "--Control de errores de líneas de pedido: " + Environment.NewLine;
            strComandoSQL += "if @@error<>0 " + Environment.NewLine;
            strComandoSQL += "begin " + Environment.NewLine;
            strComandoSQL += "  print 'Error al insertar líneas de pedido' " + Environment.NewLine;
            strComandoSQL += "  --Dejar las cosas como estaban y liberar memoria: " + Environment.NewLine;
            strComandoSQL += "  rollback transaction TransacPedido " + Environment.NewLine;
            strComandoSQL += "  exec sp_xml_removedocument @PunteroArbol " + Environment.NewLine;
            strComandoSQL += "  return 99 " + Environment.NewLine;
            strComandoSQL += "end " + Environment.NewLine;
            strComandoSQL += "--Restaurar inserciones automáticas " + Environment.NewLine;
            strComandoSQL += "set identity_insert Orders off " + Environment.NewLine;
            strComandoSQL += "--Liberar árbol: " + Environment.NewLine;
            // Each exit path of the procedure calls sp_xml_removedocument, so the parsed tree is
            // not left allocated in server memory.
            strComandoSQL += "exec sp_xml_removedocument @PunteroArbol " + Environment.NewLine;
            strComandoSQL += "--Confirmar bloque de transacciones: " + Environment.NewLine;
            strComandoSQL += "commit transaction TransacPedido " + Environment.NewLine;
            strComandoSQL += "print 'Pedido insertado correctamente' " + Environment.NewLine;

            comandoSQL = new SqlCommand();
            comandoSQL.Connection = conexion;
            comandoSQL.CommandText = strComandoSQL;
            comandoSQL.CommandType = CommandType.Text;

            try
            {
                comandoSQL.ExecuteNonQuery();
            }
            catch (SqlException Error)
            {
                MessageBox.Show(Error.Message);
                conexion.Close();
                return;
            }

            conexion.Close();
            MessageBox.Show("InsertarPedido instalado en la base de datos");
        }

    }
}
