/*
 * Holds one employee row in memory and moves it to and from a SQL Server database through ADO.NET.
 * Grabar validates the fields, may load the photo from PhotoPath and calls one stored procedure;
 * the Leer overloads read the row through output parameters of another and fetch the photo with a
 * third. Borrar picks between a plain transactional delete and one guarded by two count queries.
 * The XML methods read the row, or only its photo, with FOR XML queries into the fields or as
 * text, and ObtenerPlantillaXSL supplies a stylesheet that renders that text as HTML. Every
 * property setter raises a modified flag that only a successful Grabar clears.
 */
using System;                       // Para la clase Exception
using System.Text;                  // Para la clase StringBuilder
using System.Collections;           // Para la clase ArrayList
using System.ComponentModel;        // Para la clase Component y otras
using System.Data;				    // Para la clase DataSet
using System.Drawing;
using System.Data.SqlClient;        // Para la clase SqlCommand, SqlConnection, SqlParameter
using System.Data.SqlTypes;         // Para la clase SqlBinary
using System.Xml;                   // Para la clase XmlReader
using System.IO;                    // Para recuperar la foto de un archivo
using System.Windows.Forms;
using System.Globalization;         // Para la clase DateTimeFormatInfo y otras

namespace empleados
	{
	/// <summary>
	/// Each instance is keyed by m_EmployeeID: the read, XML and photo methods all look the row up
	/// with that value, so it must be set before they are called, and Leer refuses zero. The delete
	/// methods take the ID as an argument instead and copy it into EmployeeID first.
	/// </summary>
	public class CEmpleado
		{
		// Campos internos o variables de instancia
		private int m_EmployeeID;
		/// <summary>
		/// Text fields start as null in the constructors, except notes and photo path, which start
		/// empty; Grabar sends any null one as an empty string, except that a null last or first
		/// name stops it.
		/// </summary>
		private string m_LastName;
		private string m_FirstName;
		private string m_Title;
		private string m_TitleOfCourtesy;
		/// <summary>
		/// Both dates start at a fixed default date parsed from text; Grabar swaps a DateTime left
		/// at year 1 for that same date and rejects any value outside the range SqlDateTime can
		/// hold.
		/// </summary>
		private DateTime m_BirthDate;
		private DateTime m_HireDate;
		private string m_Address;
		private string m_City;
		private string m_Region;
		private string m_PostalCode;
		private string m_Country;
		private string m_HomePhone;
		private string m_Extension;
		/// <summary>
		/// Left unset by the constructors, so it keeps the SqlBinary default, whose IsNull is true;
		/// Grabar reads the PhotoPath file only while it is still null, and the Leer overloads
		/// overwrite it from the database.
		/// </summary>
		private SqlBinary m_Photo;
		private string m_Notes;
		private int m_ReportsTo;
		/// <summary>
		/// Serves both as the stored path text and, in Grabar, as the file the photo bytes are read
		/// from while m_Photo is still null.
		/// </summary>
		private string m_PhotoPath;

        /// <summary>
        /// Raised by every property setter and by the three-argument constructor, cleared by the
        /// parameterless constructor and after Grabar's stored procedure succeeds; read from
        /// outside through SeHaModificado.
        /// </summary>
        private bool m_bModificado;              // Indicador de modificación
		
		// Constructores
		public CEmpleado( )
			{
			// A blank employee starts unmodified, with ID 0, which Grabar and Leer refuse until
			// EmployeeID is set.
			m_EmployeeID = 0;
			m_LastName = null;
			m_FirstName = null;
			m_Title = null;
			m_TitleOfCourtesy = null;
			// The same fixed default date appears in Grabar, both Leer overloads and the XML
			// loaders, so changing it here means changing it in all of them to keep the defaults
			// consistent.
			m_BirthDate = System.DateTime.Parse( "1900/01/01",  null );
			m_HireDate = System.DateTime.Parse( "1900/01/01",  null );
			m_Address = null;
			m_City = null;
			m_Region = null;
			m_PostalCode = null;
			m_Country = null;
			m_HomePhone = null;
			m_Extension = null;
			m_Notes = "";
			m_ReportsTo = 0;
			m_PhotoPath = "";

            m_bModificado = false;                // Indicador de modificación
			}
		
		public CEmpleado( int nEmployeeID,
						  string strLastName,
						  string strFirstName )
			{
			// This constructor already supplies the three values Grabar insists on, ID and both
			// names, and marks the object modified at once; the dates get the same default as the
			// parameterless constructor, which lies inside Grabar's range check.
			m_EmployeeID = nEmployeeID;
			m_LastName = strLastName;
			m_FirstName = strFirstName;
			m_Title = null;
			m_TitleOfCourtesy = null;
			m_BirthDate = System.DateTime.Parse( "1900/01/01",  null );
			m_HireDate = System.DateTime.Parse( "1900/01/01",  null );
			m_Address = null;
			m_City = null;
			m_Region = null;
			m_PostalCode = null;
			m_Country = null;
			m_HomePhone = null;
			m_Extension = null;
			m_Notes = "";
			m_ReportsTo = 0;
			m_PhotoPath = "";

            m_bModificado = true;                 // Indicador de modificación
            }
		
		// Propiedades
		public int EmployeeID
			{
			// Each setter stores the value and raises m_bModificado without comparing it with the
			// old value, so assigning the same value again, or loading through Leer or the XML
			// readers, also marks the object modified.
			get{ return(m_EmployeeID); }
			set{ m_EmployeeID = value; m_bModificado = true; }
			}

		public string LastName
			{
			get{ return(m_LastName); }
			set{ m_LastName = value; m_bModificado = true; }
			}

		public string FirstName
			{
			get{ return(m_FirstName); }
			set{ m_FirstName = value; m_bModificado = true; }
			}

		public string Title
			{
			get{ return(m_Title); }
			set{ m_Title = value; m_bModificado = true; }
			}

		public string TitleOfCourtesy
			{
			get{ return(m_TitleOfCourtesy); }
			set{ m_TitleOfCourtesy = value; m_bModificado = true; }
			}

		public DateTime BirthDate
			{
			get{ return(m_BirthDate); }
			set{ m_BirthDate = value; m_bModificado = true; }
			}

		public DateTime HireDate
			{
			get{ return(m_HireDate); }
			set{ m_HireDate = value; m_bModificado = true; }
			}

		public string Address
			{
			get{ return(m_Address); }
			set{ m_Address = value; m_bModificado = true; }
			}

		public string City
			{
			get{ return(m_City); }
			set{ m_City = value; m_bModificado = true; }
			}

		public string Region
			{
			get{ return(m_Region); }
			set{ m_Region = value; m_bModificado = true; }
			}

		public string PostalCode
			{
			get{ return(m_PostalCode); }
			set{ m_PostalCode = value; m_bModificado = true; }
			}

		public string Country
			{
			get{ return(m_Country); }
			set{ m_Country = value; m_bModificado = true; }
			}

		public string HomePhone
			{
			get{ return(m_HomePhone); }
			set{ m_HomePhone = value; m_bModificado = true; }
			}

		public string Extension
			{
			get{ return(m_Extension); }
			set{ m_Extension = value; m_bModificado = true; }
			}

		/// <summary>
		/// Setting SqlBinary.Null here lets the next Grabar load the photo from PhotoPath again;
		/// any non-null value is sent as is and the file is then ignored.
		/// </summary>
		public SqlBinary Photo
			{
			get{ return(m_Photo); }
			set{ m_Photo = value; m_bModificado = true; }
			}

		public string Notes
			{
			get{ return(m_Notes); }
			set{ m_Notes = value; m_bModificado = true; }
			}

		public int ReportsTo
			{
			get{ return(m_ReportsTo); }
			set{ m_ReportsTo = value; m_bModificado = true; }
			}

		public string PhotoPath
			{
			get{ return(m_PhotoPath); }
			set{ m_PhotoPath = value; m_bModificado = true; }
			}
			
		/// <summary>
		/// Read-only view of m_bModificado: true after any property assignment or the
		/// three-argument constructor, until Grabar succeeds.
		/// </summary>
		public bool SeHaModificado
		    {
		    get{ return(m_bModificado); }
		    }

		/// <summary>
		/// Checks one text field against its column width. A null value passes, since Grabar sends
		/// null as an empty string. A value longer than nMaximo throws CExcepcionEmpleado 50008;
		/// for example a City of 18 characters checked against 15 reports 18 and 15 in the message.
		/// A too-long value throws instead of returning, so the result is true whenever the method
		/// returns and callers ignore it.
		/// </summary>
		private bool EvaluarLongitud( string strCampo,
									  string strVariable,
									  int nMaximo )
			{
			string strMensaje;
			int nLongitud;
			bool bLongitudCorrecta = true;

			// strCampo = LastName
			// strVariable = m_LastName
			// nMaximo = 20
			if( strVariable != null )
				{
				nLongitud = strVariable.Length;
				if( nLongitud > nMaximo )
					{
					// Preparar variable strMensaje
					strMensaje = "El campo {0} es demasiado largo.";
					strMensaje += "Contiene {1} caracteres y ";
					strMensaje += "su máximo es {2} caracteres de longitud";
					// String.Format fills {0}, {1} and {2} in order with the field name, the
					// actual length and the limit, so the placeholders must keep these numbers if
					// the wording changes.
					strMensaje = String.Format( 
								strMensaje, 
								strCampo,
								nLongitud,
								nMaximo );

					// Lanzar un error o excepción
					throw new CExcepcionEmpleado( strMensaje, 50008, 16, Nivel.NivelCSharp );

					}
				}

			return (bLongitudCorrecta);
			}
		
		/// <summary>
		/// Saves the fields through procGrabarEmpleado. Required fields and dates are checked
		/// first, then text lengths, all before any connection exists, so a validation error leaves
		/// nothing to close; only then is the connection opened, the photo file possibly read, the
		/// parameters built and the procedure run. This side makes no insert-or-update choice and
		/// always calls the same procedure. Every failure surfaces as CExcepcionEmpleado, carrying
		/// the server's number for database errors.
		/// </summary>
		public void Grabar()
			{
			SqlConnection Conn;
			SqlCommand Comm;
			string compint;
			string strMensaje;

            // Evaluar que todos los campos no pueden estar vacíos
            // EmployeeID
			// LastName
			// FirstName
			// BirthDate
			// HireDate
			if( m_EmployeeID == 0 )
                {
                // Zero is the value both constructors give when no ID is known, so a blank
                // employee must get EmployeeID before saving; it is rejected with 50001.
                strMensaje = 
                  "El campo EmployeeID (código de cliente) " +
                  "no puede estar vacío";
                throw new CExcepcionEmpleado( strMensaje, 50001, 16, Nivel.NivelCSharp );
                }
			// Only null counts as empty for the names, so an empty string passes here and is
			// saved. After Leer or the XML loaders the names are never null, because those paths
			// turn a missing value into an empty string.
			if( m_LastName == null )
                {
                strMensaje = 
                  "El campo LastName (apellido) " +
                  "no puede estar vacío";
                throw new CExcepcionEmpleado( strMensaje, 50002, 16, Nivel.NivelCSharp );
                }
			if( m_FirstName == null )
                {
                strMensaje = 
                  "El campo FirstName (nombre) " +
                  "no puede estar vacío";
                throw new CExcepcionEmpleado( strMensaje, 50003, 16, Nivel.NivelCSharp );
                }
			// DateTime's default value has year 1, below SqlDateTime's range; such a date is
			// treated as not set and replaced by the class's default date instead of being
			// rejected. A date in year 1600 is not replaced and fails the range check below with
			// 50004.
			if( m_BirthDate.Year == 1 )
                {
				m_BirthDate = System.DateTime.Parse( "1900/1/1",  null );
                }
			// MinValue.Value and MaxValue.Value turn the SQL date limits into DateTime values so
			// they compare directly with the field.
			if( ( SqlDateTime.MinValue.Value > m_BirthDate ) ||
                ( SqlDateTime.MaxValue.Value < m_BirthDate ) )
                {
                strMensaje = "El campo BirthDate no contiene " +
                             "una fecha válida";
                throw new CExcepcionEmpleado( strMensaje, 50004, 16, Nivel.NivelCSharp );
                }
			// Same default-then-range handling as BirthDate, with error 50005.
			if( m_HireDate.Year == 1 )
                {
				m_HireDate = System.DateTime.Parse( "1900/1/1",  null );
                }
			if( ( SqlDateTime.MinValue.Value > m_HireDate ) ||
                ( SqlDateTime.MaxValue.Value < m_HireDate ) )
                {
                strMensaje = "El campo HireDate no contiene " +
                             "una fecha válida";
                throw new CExcepcionEmpleado( strMensaje, 50005, 16, Nivel.NivelCSharp );
                }

			// Evaluar que no superan su longitud esperada los campos de caracteres
			EvaluarLongitud( "LastName", m_LastName, 20 );
			// In this run of checks each limit equals the size given to the matching NVarChar
			// parameter below, for example 10 for FirstName and 4 for Extension, so a value that
			// passes is not cut by the parameter; the first too-long field in this order throws
			// and the rest are not checked.
			EvaluarLongitud( "FirstName", m_FirstName, 10 );
			EvaluarLongitud( "Title", m_Title, 30 );
			EvaluarLongitud( "TitleOfCourtesy", m_TitleOfCourtesy, 25 );
			EvaluarLongitud( "Address", m_Address, 60 );
			EvaluarLongitud( "City", m_City, 15 );
			EvaluarLongitud( "Region", m_Region, 15 );
			EvaluarLongitud( "PostalCode", m_PostalCode, 10 );
			EvaluarLongitud( "Country", m_Country, 15 );
			EvaluarLongitud( "HomePhone", m_HomePhone, 24 );
			EvaluarLongitud( "Extension", m_Extension, 4 );
			EvaluarLongitud( "PhotoPath", m_PhotoPath, 255 );

			// Ahora se trata de actualizar una fila en la tabla
			Conn = new SqlConnection( GetConnectString() );
			// A SqlException while opening is rethrown as CExcepcionEmpleado with the server's
			// error number and the C# level; no connection stays open in that case.
			try
				{
				Conn.Open();
				}
			catch( SqlException Ex )
				{
				strMensaje = Ex.Message;
				throw new CExcepcionEmpleado( strMensaje, Ex.Number, 16, Nivel.NivelCSharp );
				} 


			// Buscar Photo
			if( m_Photo.IsNull == true )
				{
				// The file is read only when no photo is held yet, so a photo already loaded, for
				// example by Leer, wins over PhotoPath. A path that is empty or names no existing
				// file is skipped without error, and @Foto then goes as NULL. The file is opened
				// only for reading, so a read-only file or one another program reads will do.
				if( m_PhotoPath != null )
					{
					if( m_PhotoPath.Length > 0 )
						{
						if( System.IO.File.Exists( m_PhotoPath ) )
							{
							// Lectura del archivo
							FileStream fs;
							try
								{
								fs = System.IO.File.Open( m_PhotoPath, FileMode.Open, FileAccess.Read, FileShare.Read );
								}
							catch( Exception )
								{
								// Cerrar la conexión ya abierta antes de avisar del error
								Conn.Close();
								throw;
								}
							BinaryReader br = new BinaryReader( fs );
							// ReadBytes takes an int count, hence the cast; the whole file is read
							// in one call and its bytes become m_Photo, so a later Grabar on this
							// object sends them again without rereading the file.
							long byteTam = fs.Length;
							m_Photo = new SqlBinary( br.ReadBytes( (int)byteTam ) );
							br.Close();
							fs.Close();
							}
						}
					}
				}


			// Almacenar en variable compint el nombre del procedimiento
			// almacenado que se ejecutará en la base de datos
			Comm = new SqlCommand();
			// The command runs as a stored procedure and SqlClient binds its parameters by name,
			// so the names must match those declared by procGrabarEmpleado; the order they are
			// added in does not matter here, unlike in Leer.
			Comm.Connection = Conn;
			compint = "procGrabarEmpleado";
			
			// Crear los parámetros
			Comm.Parameters.Add( "@IDEmpleado", SqlDbType.Int );
			Comm.Parameters.Add( "@Apellido", SqlDbType.NVarChar, 20 );
			Comm.Parameters.Add( "@Nombre", SqlDbType.NVarChar, 10 );

			// Dar valor a los parámetros obligatorios
			Comm.Parameters[ "@IDEmpleado" ].Value = m_EmployeeID;
			Comm.Parameters[ "@Apellido" ].Value = m_LastName;
			Comm.Parameters[ "@Nombre" ].Value = m_FirstName;

			// Añadir el resto de los parámetros
			Comm.Parameters.Add( "@Cargo", SqlDbType.NVarChar, 30 );
			// A null optional text field is sent as an empty string, so the procedure receives
			// empty text rather than a database NULL for it.
			Comm.Parameters[ "@Cargo" ].Value = 
					( m_Title != null ) ? m_Title : string.Empty;
			Comm.Parameters.Add( "@TratoCortesia", SqlDbType.NVarChar, 25 );
			Comm.Parameters[ "@TratoCortesia" ].Value = 
					( m_TitleOfCourtesy != null ) ? m_TitleOfCourtesy : string.Empty;
			// The dates were defaulted and range-checked above, so they are sent without further
			// conversion.
			Comm.Parameters.Add( "@FechaNacim", SqlDbType.DateTime );
			Comm.Parameters[ "@FechaNacim" ].Value = m_BirthDate;
			Comm.Parameters.Add( "@FechaContrato", SqlDbType.DateTime );
			Comm.Parameters[ "@FechaContrato" ].Value = m_HireDate;
			Comm.Parameters.Add( "@Direccion", SqlDbType.NVarChar, 60 );
			Comm.Parameters[ "@Direccion" ].Value =
					( m_Address != null ) ? m_Address : string.Empty;
			Comm.Parameters.Add( "@Poblacion", SqlDbType.NVarChar, 15 );
			Comm.Parameters[ "@Poblacion" ].Value =
					( m_City != null ) ? m_City : string.Empty;
			Comm.Parameters.Add( "@Provincia", SqlDbType.NVarChar, 15 );
			Comm.Parameters[ "@Provincia" ].Value =
					( m_Region != null ) ? m_Region : string.Empty;
			Comm.Parameters.Add( "@CodigoPost", SqlDbType.NVarChar, 10 );
			Comm.Parameters[ "@CodigoPost" ].Value =
					( m_PostalCode != null ) ? m_PostalCode : string.Empty;
			Comm.Parameters.Add( "@Pais", SqlDbType.NVarChar, 15 );
			Comm.Parameters[ "@Pais" ].Value =
					( m_Country != null ) ? m_Country : string.Empty;
			Comm.Parameters.Add( "@TelFijo", SqlDbType.NVarChar, 24 );
			Comm.Parameters[ "@TelFijo" ].Value =
					( m_HomePhone != null ) ? m_HomePhone : string.Empty;
			Comm.Parameters.Add( "@Extension", SqlDbType.NVarChar, 4 );
			Comm.Parameters[ "@Extension" ].Value = 
					( m_Extension != null ) ? m_Extension : string.Empty;
			// SqlDbType.Image carries the raw bytes; when no photo was held and none came from the
			// file, SqlBinary.Null sends a database NULL.
			Comm.Parameters.Add( "@Foto", SqlDbType.Image );
			Comm.Parameters[ "@Foto" ].Value = ( m_Photo.IsNull == false ) ? 
					m_Photo : SqlBinary.Null;
			// Notes goes as Text with no size given, so notes of any length are passed to the
			// procedure.
			Comm.Parameters.Add( "@Comentarios", SqlDbType.Text );
			Comm.Parameters[ "@Comentarios" ].Value = 
					( m_Notes != null ) ? m_Notes : string.Empty;
			// @IDJefe gets m_ReportsTo exactly; zero is not turned into NULL here.
			Comm.Parameters.Add( "@IDJefe", SqlDbType.Int );
			Comm.Parameters[ "@IDJefe" ].Value = m_ReportsTo;
			Comm.Parameters.Add( "@ArchivoImagen", SqlDbType.NVarChar, 255 );
			Comm.Parameters[ "@ArchivoImagen" ].Value = 
					( m_PhotoPath != null ) ? m_PhotoPath : string.Empty;


			// Llenar las propiedades de la instancia del comando almacenado
			Comm.CommandText = compint;
			Comm.CommandType = CommandType.StoredProcedure;

			// Ejecutar el comando
			try
				{
				// An error inside the procedure arrives as SqlException; the connection is closed
				// and the error rethrown with the server's number and the Transact-SQL level,
				// while a failure to open uses the C# level.
				Comm.ExecuteNonQuery();
				}
			catch( SqlException Ex )
				{
				Conn.Close();
				strMensaje = Ex.Message;
				throw new CExcepcionEmpleado( strMensaje, Ex.Number, 16, Nivel.NivelTransactSQL );
				}

            // Se ha grabado en base de datos
            m_bModificado = false;

            // Liberar recursos
            Comm.Dispose();             
                      
			// Cerrar la conexión
			Conn.Close();
			}

		// Leer la fila almacenada en la base de datos que tiene un identificador
		// El identificador se almacena en la variable de clase
		// Escribir el contenido de esa fila en las variables de la clase
		public bool Leer()
			{
			// Loads the row for m_EmployeeID on a connection opened and closed here.
			// procLeerEmpleado returns each column through an output parameter; the photo is then
			// fetched by LeerFoto on the same connection, and only after that are the outputs
			// copied into the properties. The return value tells whether a row was found; when
			// none is, the method still returns normally and fields whose outputs come back NULL
			// become empty strings, the default date or 0, with the photo null.
			SqlConnection Conn;
			SqlCommand Comm;
			string compint, strMensaje;
			bool bSeLeeFilaTabla = false;


			// Evaluar si m_EmployeeID está vacío
			if( m_EmployeeID == 0 )
				{
				strMensaje = 
					"Hace falta un identificador " +
					"de empleado para buscar";
				throw new CExcepcionEmpleado( strMensaje, 50010, 16, Nivel.NivelCSharp );
				}


			// Abrir la conexión
			Conn = new SqlConnection( GetConnectString() );
			try
				{
				Conn.Open();
				}
			catch( SqlException Ex )
				{
				strMensaje = Ex.Message;
				throw new CExcepcionEmpleado( strMensaje, Ex.Number, 16, Nivel.NivelCSharp );
				} 


			// Almacenar en variable compint el nombre del procedimiento
			// almacenado que se ejecutará en la base de datos
			Comm = new SqlCommand();
			Comm.Connection = Conn;
			// The parameters are added in a fixed order, the input first and then fifteen outputs;
			// the copy-back below reads them by position 1 to 15, so inserting, removing or
			// reordering any Add here shifts every index after it.
			compint = "procLeerEmpleado ";
			
			// Entradas
			Comm.Parameters.Add( new SqlParameter( 
					"@IDEmpleado", 
					SqlDbType.Int,4,
					ParameterDirection.Input, false,
					(byte)10, (byte)0,
					"EmployeeID",
					DataRowVersion.Default,m_EmployeeID ));

			// Salidas
			Comm.Parameters.Add( new SqlParameter( 
					"@Apellido", 
					SqlDbType.NVarChar, 20,
					ParameterDirection.Output, false,
					(byte)0, (byte)0,
					"LastName",
					DataRowVersion.Default, m_LastName ));

			// The source column and row version given to each SqlParameter are used by data
			// adapters; this method reads the values back by position instead.
			Comm.Parameters.Add( new SqlParameter( 
					"@Nombre", 
					SqlDbType.NVarChar, 10,
					ParameterDirection.Output, false,
					(byte)0, (byte)0,
					"FirstName",
					DataRowVersion.Default,m_FirstName ));

			Comm.Parameters.Add( new SqlParameter( 
					"@Cargo", 
					SqlDbType.NVarChar, 30,
					ParameterDirection.Output, false,
					(byte)0, (byte)0,
					"Title",
					DataRowVersion.Default,m_Title ) );

			Comm.Parameters.Add( new SqlParameter( 
					"@TratoCortesia", 
					SqlDbType.NVarChar, 25,
					ParameterDirection.Output, false,
					(byte)0, (byte)0,
					"TitleOfCourtesy",
					DataRowVersion.Default,m_TitleOfCourtesy ));

			Comm.Parameters.Add( new SqlParameter( 
					"@FechaNacim", 
					SqlDbType.DateTime, 10,
					ParameterDirection.Output, false,
					(byte)0, (byte)0,
					"BirthDate",
					DataRowVersion.Default, m_BirthDate ));

			Comm.Parameters.Add( new SqlParameter( 
					"@FechaContrato", SqlDbType.DateTime, 10,
					ParameterDirection.Output, false,
					(byte)0, (byte)0,
					"HireDate",
					DataRowVersion.Default, m_HireDate ));

			Comm.Parameters.Add( new SqlParameter( 
					"@Direccion", 
					SqlDbType.NVarChar, 60,
					ParameterDirection.Output, false,
					(byte)0, (byte)0,
					"Address",
					DataRowVersion.Default, m_Address ));

			Comm.Parameters.Add( new SqlParameter( 
					"@Poblacion", 
					SqlDbType.NVarChar, 15,
					ParameterDirection.Output, false,
					(byte)0, (byte)0,
					"City",
					DataRowVersion.Default, m_City ) );

			Comm.Parameters.Add( new SqlParameter( 
					"@Provincia", 
					SqlDbType.NVarChar, 15,
					ParameterDirection.Output, false,
					(byte)0, (byte)0,
					"Region",
					DataRowVersion.Default, m_Region ));

			Comm.Parameters.Add( new SqlParameter( 
					"@CodigoPost", 
					SqlDbType.NVarChar, 10,
					ParameterDirection.Output, false,
					(byte)0, (byte)0,
					"PostalCode",
					DataRowVersion.Default, m_PostalCode ) );

			Comm.Parameters.Add( new SqlParameter( 
					"@Pais", 
					SqlDbType.NVarChar, 15,
					ParameterDirection.Output, false,
					(byte)0, (byte)0,
					"Country",
					DataRowVersion.Default, m_Country ) );

			Comm.Parameters.Add( new SqlParameter( 
					"@TelFijo", 
					SqlDbType.NVarChar, 24,
					ParameterDirection.Output, false,
					(byte)0, (byte)0,
					"HomePhone",
					DataRowVersion.Default, m_HomePhone ));

			Comm.Parameters.Add( new SqlParameter( 
					"@Extension", 
					SqlDbType.NVarChar, 24,
					ParameterDirection.Output, false,
					(byte)0, (byte)0,
					"Extension",
					DataRowVersion.Default, m_Extension ) );

			Comm.Parameters.Add( new SqlParameter( 
					"@IDJefe", 
					SqlDbType.Int, 4,
					ParameterDirection.Output, false,
					(byte)0, (byte)0,
					"ReportsTo",
					DataRowVersion.Default, m_ReportsTo ) );

			Comm.Parameters.Add( new SqlParameter( 
					"@ArchivoImagen", 
					SqlDbType.NVarChar, 255,
					ParameterDirection.Output, false,
					(byte)0, (byte)0,
					"PhotoPath",
					DataRowVersion.Default, m_PhotoPath ) );


			// Llenar las propiedades de la instancia del comando almacenado
			Comm.CommandText = compint;
			Comm.CommandType = CommandType.StoredProcedure;

			// Ejecutar el comando
			try
				{
				Comm.ExecuteNonQuery();
				// Sin fila con ese identificador @Apellido vuelve NULL (LastName no admite NULL)
				bSeLeeFilaTabla = ( Comm.Parameters[ 1 ].Value != DBNull.Value );
				}
			catch( SqlException Ex )
				{
				Conn.Close();
				strMensaje = Ex.Message;
				throw new CExcepcionEmpleado( strMensaje, Ex.Number, 16, Nivel.NivelTransactSQL );
				}


			// Recuperar Photo mediante consulta
			SqlBinary binFoto;
			// The output command ran with ExecuteNonQuery and holds no open reader, so the same
			// connection can run LeerFoto's reader now. LeerFoto turns its own SQL errors into a
			// null photo, so a photo failure does not stop the load.
			binFoto = LeerFoto( m_EmployeeID, Conn, null );
			m_Photo = binFoto;			


			// Guardar en variable los valores de retorno de los campos
			// LastName, FirstName, Title, TitleOfCourtesy,
			// BirthDate, HireDate,
			// Address, City, Region, PostalCode, Country,
			// HomePhone, Extension, ReportsTo, PhotoPath
			LastName = string.Format( "{0}",
						Comm.Parameters[ 1 ].Value );
			// string.Format with "{0}" turns DBNull into an empty string and any other value into
			// its text, so no text field is null after loading; since these go through the
			// setters, a completed Leer leaves SeHaModificado true.
			FirstName = string.Format( "{0}",
						Comm.Parameters[ 2 ].Value );
			Title = string.Format( "{0}",
						Comm.Parameters[ 3 ].Value );
			TitleOfCourtesy = string.Format( "{0}",
						Comm.Parameters[ 4 ].Value );
			// Dates and the manager ID are tested for DBNull first because Convert.ToDateTime and
			// Convert.ToInt32 cannot convert it; a NULL date falls back to the class's default
			// date.
			BirthDate = ( Comm.Parameters[ 5 ].Value != DBNull.Value ) ?
						Convert.ToDateTime( Comm.Parameters[ 5 ].Value ) :
						System.DateTime.Parse( "1900/01/01",  null );
			HireDate = ( Comm.Parameters[ 6 ].Value != DBNull.Value ) ?
						Convert.ToDateTime( Comm.Parameters[ 6 ].Value ) :
						System.DateTime.Parse( "1900/01/01",  null );
			Address = string.Format( "{0}",
						Comm.Parameters[ 7 ].Value );
			City = string.Format( "{0}",
						Comm.Parameters[ 8 ].Value );
			Region = string.Format( "{0}",
						Comm.Parameters[ 9 ].Value );
			PostalCode = string.Format( "{0}",
						Comm.Parameters[ 10 ].Value );
			Country = string.Format( "{0}",
						Comm.Parameters[ 11 ].Value );
			HomePhone = string.Format( "{0}",
						Comm.Parameters[ 12 ].Value );
			Extension = string.Format( "{0}",
						Comm.Parameters[ 13 ].Value );
			// A NULL @IDJefe becomes 0, the same value the constructors use.
			ReportsTo = ( Comm.Parameters[ 14 ].Value != DBNull.Value ) ?
						Convert.ToInt32( Comm.Parameters[ 14 ].Value ) :
						0;
			PhotoPath = string.Format( "{0}",
						Comm.Parameters[ 15 ].Value );
			

			// Cerrar la conexión
			Conn.Close();

			// The fields are filled whether or not a row was found, so callers check this result
			// before relying on them.
			return( bSeLeeFilaTabla );
			}
			
		/*======================================================
		=		UTILIZAR CON TRANSACCION		=
		/*=====================================================*/
		public bool Leer( SqlConnection Conn, SqlTransaction trans = null )
			{
			// Same lookup as Leer(), but on a connection the caller has already opened, which is
			// left open. When a transaction is pending on Conn, trans must be that transaction,
			// because SqlClient refuses a command without it on such a connection. On a
			// SqlException the connection is not closed here; the error is only wrapped, and
			// rolling back and closing stay with the caller.
			SqlCommand Comm;
			string compint, strMensaje;
			bool bSeLeeFilaTabla = false;


			// Evaluar si m_EmployeeID está vacío
			if( m_EmployeeID == 0 )
				{
				strMensaje = 
					"Hace falta un identificador " +
					"de empleado para buscar";
				throw new CExcepcionEmpleado( strMensaje, 50010, 16, Nivel.NivelCSharp );
				}


			// Almacenar en variable compint el nombre del procedimiento
			// almacenado que se ejecutará en la base de datos
			Comm = new SqlCommand();
			Comm.Connection = Conn;
			// Las órdenes dentro de la transacción del que llama han de ir en ella
			Comm.Transaction = trans;
			compint = "procLeerEmpleado ";
			
			// Entradas
			Comm.Parameters.Add( new SqlParameter( 
					"@IDEmpleado", 
					SqlDbType.Int,4,
					ParameterDirection.Input, false,
					(byte)10, (byte)0,
					"EmployeeID",
					DataRowVersion.Default,m_EmployeeID ));

			// Salidas
			Comm.Parameters.Add( new SqlParameter( 
					"@Apellido", 
					SqlDbType.NVarChar, 20,
					ParameterDirection.Output, false,
					(byte)0, (byte)0,
					"LastName",
					DataRowVersion.Default, m_LastName ));

			Comm.Parameters.Add( new SqlParameter( 
					"@Nombre", 
					SqlDbType.NVarChar, 10,
					ParameterDirection.Output, false,
					(byte)0, (byte)0,
					"FirstName",
					DataRowVersion.Default,m_FirstName ));

			Comm.Parameters.Add( new SqlParameter( 
					"@Cargo", 
					SqlDbType.NVarChar, 30,
					ParameterDirection.Output, false,
					(byte)0, (byte)0,
					"Title",
					DataRowVersion.Default,m_Title ) );

			Comm.Parameters.Add( new SqlParameter( 
					"@TratoCortesia", 
					SqlDbType.NVarChar, 25,
					ParameterDirection.Output, false,
					(byte)0, (byte)0,
					"TitleOfCourtesy",
					DataRowVersion.Default,m_TitleOfCourtesy ));

			Comm.Parameters.Add( new SqlParameter( 
					"@FechaNacim", 
					SqlDbType.DateTime, 10,
					ParameterDirection.Output, false,
					(byte)0, (byte)0,
					"BirthDate",
					DataRowVersion.Default, m_BirthDate ));

			Comm.Parameters.Add( new SqlParameter( 
					"@FechaContrato", SqlDbType.DateTime, 10,
					ParameterDirection.Output, false,
					(byte)0, (byte)0,
					"HireDate",
					DataRowVersion.Default, m_HireDate ));

			Comm.Parameters.Add( new SqlParameter( 
					"@Direccion", 
					SqlDbType.NVarChar, 60,
					ParameterDirection.Output, false,
					(byte)0, (byte)0,
					"Address",
					DataRowVersion.Default, m_Address ));

			Comm.Parameters.Add( new SqlParameter( 
					"@Poblacion", 
					SqlDbType.NVarChar, 15,
					ParameterDirection.Output, false,
					(byte)0, (byte)0,
					"City",
					DataRowVersion.Default, m_City ) );

			Comm.Parameters.Add( new SqlParameter( 
					"@Provincia", 
					SqlDbType.NVarChar, 15,
					ParameterDirection.Output, false,
					(byte)0, (byte)0,
					"Region",
					DataRowVersion.Default, m_Region ));

			Comm.Parameters.Add( new SqlParameter( 
					"@CodigoPost", 
					SqlDbType.NVarChar, 10,
					ParameterDirection.Output, false,
					(byte)0, (byte)0,
					"PostalCode",
					DataRowVersion.Default, m_PostalCode ) );

			Comm.Parameters.Add( new SqlParameter( 
					"@Pais", 
					SqlDbType.NVarChar, 15,
					ParameterDirection.Output, false,
					(byte)0, (byte)0,
					"Country",
					DataRowVersion.Default, m_Country ) );

			Comm.Parameters.Add( new SqlParameter( 
					"@TelFijo", 
					SqlDbType.NVarChar, 24,
					ParameterDirection.Output, false,
					(byte)0, (byte)0,
					"HomePhone",
					DataRowVersion.Default, m_HomePhone ));

			Comm.Parameters.Add( new SqlParameter( 
					"@Extension", 
					SqlDbType.NVarChar, 24,
					ParameterDirection.Output, false,
					(byte)0, (byte)0,
					"Extension",
					DataRowVersion.Default, m_Extension ) );

			Comm.Parameters.Add( new SqlParameter( 
					"@IDJefe", 
					SqlDbType.Int, 4,
					ParameterDirection.Output, false,
					(byte)0, (byte)0,
					"ReportsTo",
					DataRowVersion.Default, m_ReportsTo ) );

			Comm.Parameters.Add( new SqlParameter( 
					"@ArchivoImagen", 
					SqlDbType.NVarChar, 255,
					ParameterDirection.Output, false,
					(byte)0, (byte)0,
					"PhotoPath",
					DataRowVersion.Default, m_PhotoPath ) );


			// Llenar las propiedades de la instancia del comando almacenado
			Comm.CommandText = compint;
			Comm.CommandType = CommandType.StoredProcedure;

			// Ejecutar el comando
			try
				{
				Comm.ExecuteNonQuery();
				// Sin fila con ese identificador @Apellido vuelve NULL (LastName no admite NULL)
				bSeLeeFilaTabla = ( Comm.Parameters[ 1 ].Value != DBNull.Value );
				}
			catch( SqlException Ex )
				{
				strMensaje = Ex.Message;
				throw new CExcepcionEmpleado( strMensaje, Ex.Number, 16, Nivel.NivelTransactSQL );
				}


			// Recuperar Photo mediante consulta
			SqlBinary binFoto;
			// trans is passed on so the photo query runs in the same transaction as the row read.
			binFoto = LeerFoto( m_EmployeeID, Conn, trans );
			m_Photo = binFoto;			


			// Guardar en variable los valores de retorno de los campos
			// LastName, FirstName, Title, TitleOfCourtesy,
			// BirthDate, HireDate,
			// Address, City, Region, PostalCode, Country,
			// HomePhone, Extension, ReportsTo, PhotoPath
			LastName = string.Format( "{0}",
						Comm.Parameters[ 1 ].Value );
			FirstName = string.Format( "{0}",
						Comm.Parameters[ 2 ].Value );
			Title = string.Format( "{0}",
						Comm.Parameters[ 3 ].Value );
			TitleOfCourtesy = string.Format( "{0}",
						Comm.Parameters[ 4 ].Value );
			BirthDate = ( Comm.Parameters[ 5 ].Value != DBNull.Value ) ?
						Convert.ToDateTime( Comm.Parameters[ 5 ].Value ) :
						System.DateTime.Parse( "1900/01/01",  null );
			HireDate = ( Comm.Parameters[ 6 ].Value != DBNull.Value ) ?
						Convert.ToDateTime( Comm.Parameters[ 6 ].Value ) :
						System.DateTime.Parse( "1900/01/01",  null );
			Address = string.Format( "{0}",
						Comm.Parameters[ 7 ].Value );
			City = string.Format( "{0}",
						Comm.Parameters[ 8 ].Value );
			Region = string.Format( "{0}",
						Comm.Parameters[ 9 ].Value );
			PostalCode = string.Format( "{0}",
						Comm.Parameters[ 10 ].Value );
			Country = string.Format( "{0}",
						Comm.Parameters[ 11 ].Value );
			HomePhone = string.Format( "{0}",
						Comm.Parameters[ 12 ].Value );
			Extension = string.Format( "{0}",
						Comm.Parameters[ 13 ].Value );
			ReportsTo = ( Comm.Parameters[ 14 ].Value != DBNull.Value ) ?
						Convert.ToInt32( Comm.Parameters[ 14 ].Value ) :
						0;
			PhotoPath = string.Format( "{0}",
						Comm.Parameters[ 15 ].Value );
			

			// Liberar recursos
			Comm.Dispose();

			// Unlike Leer(), this overload disposes its command and never closes Conn.
			return( bSeLeeFilaTabla );
			}

		// Función que recupera la columna PHOTO de un empleado
		// El código de empleado es <nIDEmpleado>
		// Si no puede recuperar Photo, devuelve NULL
		/*====================================================================*/
		/*					LeerFoto()					    */
		/*====================================================================*/
		private SqlBinary
		LeerFoto( int nIDEmpleado, SqlConnection conn, SqlTransaction trans )
			{
			// Runs get_fotoempleado with @id on the caller's connection and transaction and
			// returns the first column of the first row as SqlBinary. No row, a NULL column or a
			// SqlException all give SqlBinary.Null. The reader is closed before a normal return,
			// which frees the connection for the caller's next command; the connection itself is
			// never closed here.
			SqlCommand cmd;
			SqlDataReader dr;
			SqlParameter prm;


		        SqlBinary binFoto = SqlBinary.Null;


			// Crear el objeto comando
			cmd = new SqlCommand();

			// Llenar sus propiedades con los valores necesarios
			cmd.Connection = conn;
			// A null trans is accepted when no transaction is pending on the connection.
			cmd.Transaction = trans;
			cmd.CommandText = "get_fotoempleado";
			cmd.CommandType = CommandType.StoredProcedure;

			// Añadir el parámetro de entrada
			prm = cmd.Parameters.Add( "@id", SqlDbType.Int, 4 );
			// Index 0 is the only parameter added, @id.
			cmd.Parameters[ 0 ].Value = nIDEmpleado;

			// Ejecutar el comando
			try{ dr = cmd.ExecuteReader(); }
			catch( SqlException e )
				{
				// La conexión es del que llama, que la cierra: se deja abierta
				string strMensaje = e.Message;
				return( binFoto );
				}

			// Recuperar fila si existe
			if( dr.Read() == true )
				{
				// Descargar Photo
				binFoto = dr.GetSqlBinary( 0 );
				}

			// Liberar el objeto DataReader
			dr.Close();

			// Devolver binFoto
			return( binFoto );
			}
		
		/*======================================================
		=							TRY-CATCH		=
		/*=====================================================*/
		public bool BorrarConTryCatch( int nIDEmpleado )
		{
		// Runs both deletes in one ReadCommitted transaction and leaves any refusal to the
		// database: a SqlException from either statement rolls back both, closes the connection
		// and throws 50011 with the server's message. It returns true after the commit and
		// otherwise throws, so false never comes back. Assigning EmployeeID first marks the object
		// modified.
		bool bBorrado = false;

		// Asignaciones
		this.EmployeeID = nIDEmpleado;

		// Leer variable strConnect
		string strConnect = this.GetConnectString();

		// Crear variable Conn con clase SqlConnection
        SqlConnection Conn = new SqlConnection( strConnect );


		// Abrir la conexión
		try{ Conn.Open(); }
		catch( SqlException Ex )
			{
			string strMensaje = Ex.Message;
			throw new CExcepcionEmpleado( strMensaje, Ex.Number, 16, Nivel.NivelCSharp );
			} 

		// Iniciar una transacción
		SqlTransaction trans = Conn.BeginTransaction( 
			System.Data.IsolationLevel.ReadCommitted );


		// Primero eliminar las líneas de la tabla de detalle
		string strSql = "Delete from EmployeeTerritories " +
			"WHERE EmployeeID = @IDEmpleado";

		// Both commands are given trans; on a connection with a pending transaction SqlClient
		// refuses a command that lacks it.
		SqlCommand comando1 = new SqlCommand( strSql, Conn );
		comando1.Parameters.Add( "@IDEmpleado", SqlDbType.Int );
		// Dar valor a cada parámetro creado
		comando1.Parameters[ 0 ].Value = nIDEmpleado;

		// Definir propiedades del objeto COMANDO
		comando1.CommandType = CommandType.Text;
		comando1.Transaction = trans;

		// Ejecutar la consulta
		try{ comando1.ExecuteNonQuery(); }
		catch( SqlException Ex )
			{
			// Deshacer la transacción
			trans.Rollback();

			// Cerrar la conexión
			Conn.Close();
		
			// Informar del error
			string strMensaje = Ex.Message;
			// Both delete failures report 50011 rather than the server's number; the server's text
			// is kept as the message.
			throw new CExcepcionEmpleado( strMensaje, 50011, 16, Nivel.NivelCSharp );
			}


		// Segundo eliminar la línea en cabecera
		strSql = "Delete from Employees " +
			"WHERE EmployeeID = @IDEmpleado";

		// A second command is built rather than reusing comando1, so it has its own @IDEmpleado
		// parameter; both run in trans, so the commit applies the two deletes together, and a
		// rollback undoes the first one.
		SqlCommand comando2 = new SqlCommand( strSql, Conn );
		comando2.Parameters.Add( "@IDEmpleado", SqlDbType.Int );
		// Dar valor a cada parámetro creado
		comando2.Parameters[ 0 ].Value = nIDEmpleado;

		// Definir propiedades del objeto COMANDO
		comando2.CommandType = CommandType.Text;
		comando2.Transaction = trans;

		// Ejecutar la consulta
		try{ comando2.ExecuteNonQuery(); }
		catch( SqlException Ex )
			{
			// Deshacer la transacción
			trans.Rollback();

			// Cerrar la conexión
			Conn.Close();
		
			// Informar del error
			string strMensaje = Ex.Message;
			throw new CExcepcionEmpleado( strMensaje, 50011, 16, Nivel.NivelCSharp );
			}
				

			// Transacción realizada
			trans.Commit();
			bBorrado = true;
		
			// Cerrar la conexión
			Conn.Close();


		// Entregar resultado del borrado devolucion
		return( bBorrado );
		}
		
		
		/*======================================================
		=                          			ConsultaPreviaBD	=
		/*=====================================================*/

		public bool EsJefe( int nIDEmpleado, SqlConnection Conn )
			{
			// Devolver true si este empleado es jefe de algún otro
                        bool bEsJefe = false;
                        // Counts employees whose ReportsTo equals nIDEmpleado and returns true
                        // when the count is above zero. COUNT(*) yields one row even when nothing
                        // matches, so Read succeeds and GetInt32 reads 0 for an ID nobody reports
                        // to. The command gets no transaction, so it must run, as in
                        // BorrarConConsulta, before any transaction is begun on Conn. The
                        // connection stays open; a SqlException disposes the command and is
                        // rethrown as CExcepcionEmpleado.
                        string strSql;
                        SqlCommand cmd;
                        SqlDataReader dr;
                        int nNumLineas = 0;
                        
                        // Construir query select
                        strSql = "SELECT COUNT(*) FROM Employees " +
                        	"WHERE ReportsTo = @IDEmpleado";

                        // Insertar los parámetros necesarios
                        cmd = new SqlCommand( strSql, Conn );
			cmd.Parameters.Add( "@IDEmpleado", SqlDbType.Int );
			cmd.Parameters[ 0 ].Value = nIDEmpleado;


			// Ejecutar la consulta
			try{ dr = cmd.ExecuteReader(); }
			catch( SqlException Ex )
				{
				cmd.Dispose();
				string strMensaje = Ex.Message;
				throw new CExcepcionEmpleado( strMensaje, Ex.Number, 16, Nivel.NivelCSharp );
				}

			if( dr.Read() == true )
			{
				nNumLineas = dr.GetInt32(0);
			}
		
                        // Si el número de empleados que tiene como jefe es mayor
                        // que cero, devolver verdadero
                        // Si no devolver falso
                        bEsJefe = ( nNumLineas > 0 ) ? true : false;

                        // Liberar recursos
                        dr.Close();
                        dr.Dispose();
                        cmd.Dispose();

                                      
                        return( bEsJefe );
                        }

		public bool HaRealizadoPedidos( int nIDEmpleado, SqlConnection Conn )
			{
			// Devolver true si responsable de algún pedido
                        bool bHaPedidos = false;
                        // Same pattern as EsJefe, counting rows in Orders whose EmployeeID equals
                        // nIDEmpleado; any order at all makes the result true, since the query has
                        // no other filter.
                        string strSql;
                        SqlCommand cmd;
                        SqlDataReader dr;
                        int nNumLineas = 0;
                        
                        // Construir query select
                        strSql = "SELECT COUNT(*) FROM Orders " +
                        	"WHERE EmployeeID = @IDEmpleado";

                        // Insertar los parámetros necesarios
                        cmd = new SqlCommand( strSql, Conn );
			cmd.Parameters.Add( "@IDEmpleado", SqlDbType.Int );
			cmd.Parameters[ 0 ].Value = nIDEmpleado;


			// Ejecutar la consulta
			try{ dr = cmd.ExecuteReader(); }
			catch( SqlException Ex )
				{
				cmd.Dispose();
				string strMensaje = Ex.Message;
				throw new CExcepcionEmpleado( strMensaje, Ex.Number, 16, Nivel.NivelCSharp );
				}

			if( dr.Read() == true )
			{
				nNumLineas = dr.GetInt32(0);
			}
		
                        // Si el número de pedidos del empleado es mayor
                        // que cero, devolver verdadero
                        // Si no devolver falso
                        bHaPedidos = ( nNumLineas > 0 ) ? true : false;

                        // Liberar recursos
                        dr.Close();
                        dr.Dispose();
                        cmd.Dispose();

                                      
                        return( bHaPedidos );
			}

		/*======================================================
		=                          			BORRAR			=
		/*=====================================================*/
		public bool BorrarConConsulta( int nIDEmpleado )
		{
		// Checks before deleting instead of relying on the database: if the employee manages
		// anyone it throws 50013, else if the employee has any orders it throws 50012, and only
		// then runs the same two deletes in a transaction as BorrarConTryCatch. The manager check
		// comes first, so an employee who both manages others and has orders gets 50013. Returns
		// true after the commit.
		bool bBorrado = false;
		bool bEsJefe = false;
		bool bHaPedidos = false;
		
		
		// Asignaciones
		this.EmployeeID = nIDEmpleado;
		

		// Crear variable Conn con clase SqlConnection
		string strConnect = this.GetConnectString();
        SqlConnection Conn = new SqlConnection( strConnect );


		// Abrir la conexión
		try{ Conn.Open(); }
		catch( SqlException Ex )
			{
			string strMensaje = Ex.Message;
			throw new CExcepcionEmpleado( strMensaje, Ex.Number, 16, Nivel.NivelCSharp );
			} 


		// Verificar que no es jefe de ningún empleado
		bEsJefe = this.EsJefe( nIDEmpleado, Conn );
		// HaRealizadoPedidos is reached only when EsJefe found no subordinates.
		if( bEsJefe == false )
			{
			// Verificar que no ha realizado ningún pedido
			bHaPedidos = this.HaRealizadoPedidos( nIDEmpleado, Conn );
			if( bHaPedidos == false )
				{
				// Iniciar una transacción
				SqlTransaction trans = Conn.BeginTransaction( 
					System.Data.IsolationLevel.ReadCommitted );
		
		
				// Primero eliminar las líneas de la tabla de detalle
				string strSql = "Delete from EmployeeTerritories " +
					"WHERE EmployeeID = @IDEmpleado";
		
				SqlCommand comando1 = new SqlCommand( strSql, Conn );
				comando1.Parameters.Add( "@IDEmpleado", SqlDbType.Int );
				// Dar valor a cada parámetro creado
				comando1.Parameters[ 0 ].Value = nIDEmpleado;
		
				// Definir propiedades del objeto COMANDO
				comando1.CommandType = CommandType.Text;
				comando1.Transaction = trans;
		
				// Ejecutar la consulta
				try{ comando1.ExecuteNonQuery(); }
				catch( SqlException Ex )
					{
					// Deshacer la transacción
					trans.Rollback();
		
					// Cerrar la conexión
					Conn.Close();
				
					// Informar del error
					string strMensaje = Ex.Message;
					throw new CExcepcionEmpleado( strMensaje, 50011, 16, Nivel.NivelCSharp );
					}
		
		
				// Segundo eliminar la línea en cabecera
				strSql = "Delete from Employees " +
					"WHERE EmployeeID = @IDEmpleado";
		
				SqlCommand comando2 = new SqlCommand( strSql, Conn );
				comando2.Parameters.Add( "@IDEmpleado", SqlDbType.Int );
				// Dar valor a cada parámetro creado
				comando2.Parameters[ 0 ].Value = nIDEmpleado;
		
				// Definir propiedades del objeto COMANDO
				comando2.CommandType = CommandType.Text;
				comando2.Transaction = trans;
		
				// Ejecutar la consulta
				try{ comando2.ExecuteNonQuery(); }
				catch( SqlException Ex )
					{
					// Deshacer la transacción
					trans.Rollback();
		
					// Cerrar la conexión
					Conn.Close();

					// Informar del error
					string strMensaje = Ex.Message;
					throw new CExcepcionEmpleado( strMensaje, 50011, 16, Nivel.NivelCSharp );
					}
				

				// Transacción realizada
				trans.Commit();
				bBorrado = true;
				}
			else
				{
				// Cerrar la conexión
				Conn.Close();

				// Lanzar una excepción
				string strMensaje = "No se puede borrar porque " +
					"tiene pedidos pendientes";
					// Both refusals close the connection before throwing, and nothing has been
					// deleted at that point.
					throw new CExcepcionEmpleado( strMensaje, 50012, 16, Nivel.NivelCSharp );
				}
			}
		else
			{
			// Cerrar la conexión
			Conn.Close();

			// Lanzar una excepción
			string strMensaje = "No se puede borrar porque " +
				"es jefe de otros empleados";
				throw new CExcepcionEmpleado( strMensaje, 50013, 16, Nivel.NivelCSharp );
			}

		// Cerrar la conexión
		Conn.Close();


		// Entregar resultado del borrado devolucion
		return( bBorrado );
		}
		
		
		
		/*======================================================
		=                          			BORRAR			=
		/*=====================================================*/
		public bool Borrar( int nIDEmpleado, bool bEmplearIntegridadRefer )
			{
			// bEmplearIntegridadRefer true selects BorrarConTryCatch, which leaves refusal to the
			// database; false selects BorrarConConsulta, which counts dependent rows first. Both
			// return true or throw, so the result is true whenever no exception escapes.
			bool bBorrado = false;

			// Comprobar el valor del parámetro bEmplearIntegridadRefer
			if( bEmplearIntegridadRefer == true )
				{
				bBorrado = BorrarConTryCatch( nIDEmpleado );
				}
			else
				{
				bBorrado = BorrarConConsulta( nIDEmpleado );
				}
		
		
			// Entregar resultado del borrado
			return( bBorrado );
			}
		
			
		
        /// <summary>
        /// Builds the string every method here opens its own connection with: the local default
        /// server, the catalog named below and Windows integrated security, so the account running
        /// the program needs access to that database.
        /// </summary>
        private string GetConnectString()
        	{
        	// Crear la cadena de conexión ADO.NET
        	string strCon = "Data Source=(local);";
      		strCon += "Initial catalog=Northwind; ";
       		strCon += "Integrated security=true";

       		// Devolver el parámetro de conexión
       		return strCon;
       		}
		
		/// <summary>
		/// Returns the attribute's text from the reader's current element, or strValorPorDefecto
		/// when the attribute is absent; an attribute present with an empty value returns the empty
		/// string, not the default.
		/// </summary>
		private string ObtenerAtributoString( string strNombreAtributo,
						      string strValorPorDefecto,
						      XmlReader lectorXML )
			{
			string strValor = strValorPorDefecto;
			if( lectorXML.GetAttribute( strNombreAtributo ) != null )
				{
				strValor = lectorXML.GetAttribute(
							strNombreAtributo );
				}

			return( strValor );
			}
			
		/// <summary>
		/// Same lookup for a number; Convert.ToInt32 parses the text with the current culture, so a
		/// non-numeric value throws FormatException to the caller rather than CExcepcionEmpleado.
		/// </summary>
		private int ObtenerAtributoInt( string strNombreAtributo,
						      int nValorPorDefecto,
						      XmlReader lectorXML )
			{
			int nValor = nValorPorDefecto;
			if( lectorXML.GetAttribute( strNombreAtributo ) != null )
				{
				string strValor = lectorXML.GetAttribute(
							strNombreAtributo );
				nValor = Convert.ToInt32( strValor );
				}

			return( nValor );
			}
			
		/// <summary>
		/// Parses the attribute with a null provider, which means the current culture, and wraps
		/// any failure as 50015 with the parser's message; an absent attribute returns the default
		/// untouched.
		/// </summary>
		private DateTime ObtenerAtributoFecha( string strNombreAtributo,
						      DateTime dtValorPorDefecto,
						      XmlReader lectorXML )
			{
			DateTime dtValor = dtValorPorDefecto;
			if( lectorXML.GetAttribute( strNombreAtributo ) != null )
				{
				string strValor = lectorXML.GetAttribute(
							strNombreAtributo );
				try{
				   dtValor = System.DateTime.Parse( strValor,  null );
				   }
				catch( Exception Ex )
				   {
					string strMensaje = Ex.Message;
					throw new CExcepcionEmpleado( strMensaje, 50015, 16, Nivel.NivelCSharp );
				   }
				}

			return( dtValor );
			}
			
		/*======================================================
		=	Sobrecarga de Parse()				=
		=	1er parámetro => valor a transformar		=
		=	2º parámetro => proveedor cultural,		=
		=		objeto que proporciona los nombres	=
		= 		en cada idioma a usar y el formato en	=
		=		que debe aparecer un número u		=
		=		otro elemento en pantalla		=
		=	3er parámetro => estilo cultural		=
		/*=====================================================*/
		private DateTime ObtenerAtributoFecha( string strNombreAtributo,
						      DateTime dtValorPorDefecto,
						      System.IFormatProvider ctpProveedorCultural,
						      DateTimeStyles ecEstiloCultural,
						      XmlReader lectorXML )
			{
			// Lets the caller choose the culture and DateTimeStyles; with AssumeLocal, as
			// CargarCamposXmlRaw passes, a text without a time zone is read as local time.
			DateTime dtValor = dtValorPorDefecto;
			if( lectorXML.GetAttribute( strNombreAtributo ) != null )
				{
				string strValor = lectorXML.GetAttribute(
							strNombreAtributo );
				// The catch clauses run from specific to general because C# rejects a catch placed
				// after one for a base type; all four produce the same 50015 error with the
				// original message.
				try
				   {
				   dtValor = System.DateTime.Parse( strValor,
								    ctpProveedorCultural,
								    ecEstiloCultural);
				   }
				catch( ArgumentNullException ane )
				   {
					string strMensaje = ane.Message;
					throw new CExcepcionEmpleado( strMensaje, 50015, 16, Nivel.NivelCSharp );
				   }
				catch( ArgumentException ae )
				   {
					string strMensaje = ae.Message;
					throw new CExcepcionEmpleado( strMensaje, 50015, 16, Nivel.NivelCSharp );
				   }
				catch( FormatException fe )
				   {
					string strMensaje = fe.Message;
					throw new CExcepcionEmpleado( strMensaje, 50015, 16, Nivel.NivelCSharp );
				   }
				catch( Exception Ex )
				   {
					string strMensaje = Ex.Message;
					throw new CExcepcionEmpleado( strMensaje, 50015, 16, Nivel.NivelCSharp );
				   }
				}

			return( dtValor );
			}

		/*======================================================
		=	CargarCamposXmlRaw				=
		/*=====================================================*/
		private void CargarCamposXmlRaw( XmlReader lectorXML )
			{
			// Copies the attributes of one FOR XML RAW row element into the properties. That
			// format leaves out the attribute of a NULL column, so such fields get the defaults
			// given here: 0 for numbers, empty text and the class's default date. Photo is not in
			// the query and keeps its value. Every assignment passes through a setter, so the
			// object ends up marked modified.
			EmployeeID = ObtenerAtributoInt( "EmployeeID",
							  0, lectorXML );
			
			LastName = ObtenerAtributoString( "LastName",
							   "",
							   lectorXML );

			FirstName = ObtenerAtributoString( "FirstName",
							    "",
							    lectorXML );

			Title = ObtenerAtributoString( "Title",
							"",
							lectorXML );

			TitleOfCourtesy = ObtenerAtributoString( "TitleOfCourtesy",
								  "",
								  lectorXML );

			// The dates arrive from the server as text; AssumeLocal reads one without an offset as
			// local time.
			BirthDate = ObtenerAtributoFecha( "BirthDate",
							   new System.DateTime( 1900, 1, 1  ),
							   DateTimeFormatInfo.CurrentInfo,
							   DateTimeStyles.AssumeLocal,
							   lectorXML );

			HireDate = ObtenerAtributoFecha( "HireDate",
							  new System.DateTime( 1900, 1, 1  ),
							  DateTimeFormatInfo.CurrentInfo,
							  DateTimeStyles.AssumeLocal,
							  lectorXML );

			Address = ObtenerAtributoString( "Address",
							  "",
							  lectorXML );

			City = ObtenerAtributoString( "City",
						       "",
						       lectorXML );

			Region = ObtenerAtributoString( "Region",
							 "",
							 lectorXML );

			PostalCode = ObtenerAtributoString( "PostalCode",
							     "",
							     lectorXML );

			Country = ObtenerAtributoString( "Country",
						          "",
						          lectorXML );

			HomePhone = ObtenerAtributoString( "HomePhone",
							    "",
							    lectorXML );
			
			Extension = ObtenerAtributoString( "Extension",
							    "",
							    lectorXML );

			Notes = ObtenerAtributoString( "Notes",
							"",
							lectorXML );

			ReportsTo = ObtenerAtributoInt( "ReportsTo",
							  0, lectorXML );

			PhotoPath = ObtenerAtributoString( "PhotoPath",
							     "",
							     lectorXML );
			}
		
		/*======================================================
		=	XmlRawLeer					=
		/*=====================================================*/
		public void XmlRawLeer()
			{
			// Reads the row for m_EmployeeID with a FOR XML RAW query, walks the XML with an
			// XmlReader and loads every element named row that has attributes. With no matching
			// row the loop meets no such element and every field keeps its previous value; the
			// method gives no sign of this. Were several rows returned, each would overwrite the
			// fields and the last would win.
			SqlConnection Conn;
			SqlCommand Comm;
			XmlReader r;
			string strSql;
			string strNombreNodo;


			// Abrir la conexión
			Conn = new SqlConnection( GetConnectString() );
			try
				{
				Conn.Open();
				}
			catch( SqlException Ex )
				{
				string strMensaje = Ex.Message;
				throw new CExcepcionEmpleado( strMensaje, Ex.Number, 16, Nivel.NivelCSharp );
				} 


			// Construir la consulta
			strSql = "SELECT ";
			strSql += "EmployeeID, LastName, FirstName, Title, ";
			strSql += "TitleOfCourtesy, BirthDate, HireDate, ";
			strSql += "Address, City, Region, PostalCode, ";
			strSql += "Country, HomePhone, Extension, ";
			strSql += "Notes, ReportsTo, PhotoPath ";
			strSql += "FROM Employees ";
			strSql += "where EmployeeID = @IDEmpleado ";
			// FOR XML RAW turns each result row into an element named row with one attribute per
			// non-NULL column.
			strSql += "FOR XML RAW";
			Comm = new SqlCommand( strSql, Conn );
			// AddWithValue infers Int from m_EmployeeID; the ID is bound as a parameter, not
			// spliced into the SQL text.
			Comm.Parameters.AddWithValue( "@IDEmpleado", m_EmployeeID );

			try
				{
				// ExecuteXmlReader requires a query that returns XML, which the FOR XML clause
				// provides.
				r = Comm.ExecuteXmlReader();
				}
			catch( SqlException Ex )
				{
				string strMensaje = Ex.Message;
				throw new CExcepcionEmpleado( strMensaje, Ex.Number, 16, Nivel.NivelCSharp );
				}

			// Cargar los campos desde los atributos de cada fila
			while( r.Read() == true )
				{
				if( r.NodeType == XmlNodeType.Element )
					{
					strNombreNodo = r.Name;
					if( strNombreNodo == "row" )
						{
						if( r.HasAttributes )
							{
							CargarCamposXmlRaw( r );
							}
						} // fin del if del nombre del nodo
					} // fin del if de tipo de nodo
				} // fin del while

			r.Close();
			Comm.Dispose();
			Conn.Close();
			Conn.Dispose();
			}

              
		/*======================================================
		=	EstablecerValoresPorDefecto			=
		/*=====================================================*/
		private void EstablecerValoresPorDefecto()
			{
			// Resets every field except EmployeeID to empty text, the class's default date, a null
			// photo and manager 0, through the setters, so the object is marked modified.
			// XmlAutoElementsLeer calls it before reading because FOR XML AUTO, ELEMENTS writes no
			// element for a NULL column; without the reset such a field would keep its value from
			// before.
			LastName = "";
			FirstName = "";
			Title = "";
			TitleOfCourtesy = "";
			BirthDate = new System.DateTime( 1900, 1, 1  );
			HireDate = new System.DateTime( 1900, 1, 1 );
			Address = "";
			City = "";
			Region = "";
			PostalCode = "";
			Country = "";
			HomePhone = "";
			Extension = "";
			Notes = "";
			Photo = SqlBinary.Null;
			ReportsTo = 0;
			PhotoPath = "";
			}

		private void InformarCampo( string strNombreCampo,
						  string strValorCampo )
			{
			// Maps one element name to the matching property and converts the text: integers with
			// Convert.ToInt32 and dates with DateTime.Parse under the current culture, whose
			// failures reach the caller unwrapped. Names that match no field are ignored, and
			// since the names differ at most one assignment runs per call.
			if( strNombreCampo == "EmployeeID" )
				    EmployeeID = Convert.ToInt32( strValorCampo );
			if( strNombreCampo == "LastName" )
				    LastName = strValorCampo;
			if( strNombreCampo == "FirstName" )
				    FirstName = strValorCampo;
			if( strNombreCampo == "Title" )
				    Title = strValorCampo;
			if( strNombreCampo == "TitleOfCourtesy" )
				    TitleOfCourtesy = strValorCampo;
			if( strNombreCampo == "BirthDate" )
				    BirthDate = System.DateTime.Parse( strValorCampo, null );
			if( strNombreCampo == "HireDate" )
				    HireDate = System.DateTime.Parse( strValorCampo, null );
			if( strNombreCampo == "Address" )
				    Address = strValorCampo;
			if( strNombreCampo == "City" )
				    City = strValorCampo;
			if( strNombreCampo == "Region" )
				    Region = strValorCampo;
			if( strNombreCampo == "PostalCode" )
				    PostalCode = strValorCampo;
			if( strNombreCampo == "Country" )
				    Country = strValorCampo;
			if( strNombreCampo == "HomePhone" )
				    HomePhone = strValorCampo;
			if( strNombreCampo == "Extension" )
				    Extension = strValorCampo;
			if( strNombreCampo == "Notes" )
				    Notes = strValorCampo;
			if( strNombreCampo == "ReportsTo" )
				    ReportsTo = Convert.ToInt32( strValorCampo );
			if( strNombreCampo == "PhotoPath" )
				    PhotoPath = strValorCampo;
			}
		

		public void XmlAutoElementsLeer()
			{
			// Reads the same columns with FOR XML AUTO, ELEMENTS, which nests one child element
			// per non-NULL column inside an element named after the table, and loads them through
			// a small state machine. nEstado is 0 when idle, 1 right after a start tag and 2 once
			// that element's text has been used; only text met in state 1 reaches InformarCampo.
			// The fields are reset first, so with no matching row the object holds the defaults
			// plus its old EmployeeID.
			SqlConnection Conn;
			SqlCommand Comm;
			XmlReader r;
			string strSql;
			string strNombreNodo = "", strValorNodo = "";
			int nEstado = 0;


			// Abrir la conexión
			Conn = new SqlConnection( GetConnectString() );
			try
				{
				Conn.Open();
				}
			catch( SqlException Ex )
				{
				string strMensaje = Ex.Message;
				throw new CExcepcionEmpleado( strMensaje, Ex.Number, 16, Nivel.NivelCSharp );
				} 


			// Construir la consulta
			strSql = "SELECT ";
			strSql += "EmployeeID, LastName, FirstName, Title, ";
			strSql += "TitleOfCourtesy, BirthDate, HireDate, ";
			strSql += "Address, City, Region, PostalCode, ";
			strSql += "Country, HomePhone, Extension, ";
			strSql += "Notes, ReportsTo, PhotoPath ";
			strSql += "FROM Employees ";
			strSql += "where EmployeeID = @IDEmpleado ";
			strSql += "FOR XML AUTO, ELEMENTS";
			Comm = new SqlCommand( strSql, Conn );
			Comm.Parameters.AddWithValue( "@IDEmpleado", m_EmployeeID );

			try
				{
				r = Comm.ExecuteXmlReader();
				}
			catch( SqlException Ex )
				{
				string strMensaje = Ex.Message;
				throw new CExcepcionEmpleado( strMensaje, Ex.Number, 16, Nivel.NivelCSharp );
				}

			// Dejar los campos con sus valores por defecto
			EstablecerValoresPorDefecto();

			// Cada elemento con texto informa el campo del mismo nombre
			while( r.Read() == true )
				{
				// Trace for an EmployeeID element holding 5: the Element node stores the name and
				// sets state 1, the Text node sets state 2 and calls InformarCampo with EmployeeID
				// and 5, and the EndElement clears name and value and returns to state 0. A text
				// node that does not directly follow a start tag finds state 0 or 2 and is
				// skipped.
				switch( r.NodeType )
					{
					case XmlNodeType.Element:
						strNombreNodo = r.Name;
						if( strNombreNodo.Length > 0 )
							{
							nEstado = 1;
							}
						else
							{
							nEstado = 0;
							}
						break;

					case XmlNodeType.Text:
						if( nEstado == 1 )
							{
							nEstado = 2;
							strValorNodo = r.Value;
							InformarCampo( strNombreNodo, strValorNodo );
							}
						else
							{
							nEstado = 0;
							}
						break;

					case XmlNodeType.EndElement:
						strNombreNodo = "";
						strValorNodo = "";
						nEstado = 0;
						break;
					}
				} // fin del while

			r.Close();
			Comm.Dispose();
			Conn.Close();
			Conn.Dispose();
			}

		public byte[] XMLRecuperaFoto()
			{
			// Fetches only the Photo column for m_EmployeeID with FOR XML RAW, BINARY BASE64,
			// which puts the image bytes as base64 text in the row element's Photo attribute, and
			// decodes them back to bytes. Base64 maps every 4 characters to 3 bytes, so 8
			// characters give 6 bytes, fewer when the text ends in padding. The result starts as a
			// one-byte array holding 0 and stays that way when there is no row or the attribute is
			// absent.
			SqlConnection Conn;
			SqlCommand Comm;
			string strSql;
			XmlReader r;
			byte[] abFoto;



			// Abrir la conexión
			Conn = new SqlConnection( GetConnectString() );
			try
				{
				Conn.Open();
				}
			catch( SqlException Ex )
				{
				string strMensaje = Ex.Message;
				throw new CExcepcionEmpleado( strMensaje, Ex.Number, 16, Nivel.NivelCSharp );
				} 


			// Construir la consulta
			strSql = "SELECT Photo FROM Employees " +
			         "where EmployeeID = @IDEmpleado ";
			strSql += "FOR XML RAW, BINARY BASE64";
			Comm = new SqlCommand( strSql, Conn );
			Comm.Parameters.AddWithValue( "@IDEmpleado", m_EmployeeID );

			try
				{
				r = Comm.ExecuteXmlReader();
				}
			catch( SqlException Ex )
				{
				string strMensaje = Ex.Message;
				throw new CExcepcionEmpleado( strMensaje, Ex.Number, 16, Nivel.NivelCSharp );
				}

			abFoto = new byte[ 1 ];
			// Leer en un bucle cada minodo del objeto XML
			while( r.Read() == true )
				{
				if( r.NodeType == XmlNodeType.Element )
					{
					string strNombreNodo;
					string strPhotoDatos;
					strNombreNodo = r.Name;
					if( strNombreNodo == "row" )
						{
						strPhotoDatos = r.GetAttribute( "Photo" );

						if( strPhotoDatos != null )
							{
							// The attribute text is copied into a char array because
							// FromBase64CharArray takes one; i1 starts at -1 and is raised before
							// each use, so it runs from 0 to Length-1.
							char[] acstrPhotoDatos = new Char[strPhotoDatos.Length];
							int i1 = -1;

							foreach( char c in strPhotoDatos )
								{
								i1 += 1;
								acstrPhotoDatos[ i1 ] = strPhotoDatos[ i1 ];
								}

							// Text that is not valid base64 makes Convert throw FormatException,
							// which is not caught here.
							abFoto = Convert.FromBase64CharArray( acstrPhotoDatos, 0, strPhotoDatos.Length );
							}
						} // fin del if del nombre del nodo
					} // fin del if de tipo de nodo
				} // fin del while

			Comm.Dispose();
			
			Conn.Close();
			Conn.Dispose();


			return( abFoto );
			}

		/// <summary>
		/// Returns Environment.NewLine, used to put each piece of the stylesheet on its own line.
		/// </summary>
		string nl()
			{
			return(Environment.NewLine );
			}
			
		public string ObtenerPlantillaXSL( int nTipoPlantilla )
			{
			// Builds, as one string, an XSLT 1.0 stylesheet whose only template matches the
			// document root and writes an HTML page with a bordered table. The for-each selects
			// the Employees element at the top of the input, the element FOR XML AUTO, ELEMENTS
			// produces in ObtenerRegistroXml, and each row of cells pairs a Spanish label with the
			// value of the child element of the same name; an absent child, as for a NULL column,
			// gives an empty cell. The stylesheet is only returned, not applied.
			string strXSL = "<?xml version='1.0'?>" + nl();
			// The namespace URI must be exactly the XSLT one written here, or an XSLT processor
			// will not treat the xsl elements as instructions.
			strXSL += "<xsl:stylesheet xmlns:xsl=" + "\"" + "http://www.w3.org/1999/XSL/Transform" + "\"" + " version=" +"\"" + "1.0" +"\""+">" + nl();

			strXSL += "<xsl:template match=" +"\""+ "/" +"\""+ ">" + nl();
			strXSL += "<HTML>" + nl();
			strXSL += "<TITLE>Informe transformado HTML=XML+XSL</TITLE>" + nl();
			strXSL += "<BODY>" + nl();
			strXSL += "<FONT face=" + "\"" + "Arial" + "\"" + ">" + nl();
			strXSL += "<TABLE border=" + "\"" + "1" + "\"" + ">" + nl();
			// xsl:attribute adds a style attribute to the TABLE element just opened; it has to
			// come before that element gets any child content, which is why it sits ahead of the
			// for-each.
			strXSL += "  <xsl:attribute name=" + "\"" + "style" + "\"" + ">" + nl();
			strXSL += "    <xsl:text>color:black</xsl:text>" + nl();
			strXSL += "  </xsl:attribute>" + nl();
			strXSL += "  <xsl:for-each select=" + "\"" + "Employees" + "\"" + ">" + nl();

			strXSL += "  <TR>" + nl();
			strXSL += "    <TD>" + nl();
			strXSL += "      Código: " + nl();
			strXSL += "    </TD>" + nl();
			strXSL += "    <TD>" + nl();
			// value-of writes the text of the EmployeeID child of the current Employees element;
			// the field rows below repeat this pattern, and each column name must match the
			// element name in the XML exactly, case included.
			strXSL += "      <B><xsl:value-of select=" + "\"" + "EmployeeID" + "\"" + "/></B><BR></BR>" + nl();
			strXSL += "    </TD>" + nl();
			strXSL += "  </TR>" + nl();

			strXSL += "  <TR>" + nl();
			strXSL += "    <TD>" + nl();
			strXSL += "      Nombre: " + nl();
			strXSL += "    </TD>" + nl();
			strXSL += "    <TD>" + nl();
			strXSL += "      <B><xsl:value-of select=" + "\"" + "FirstName" + "\"" + "/></B><BR></BR>" + nl();
			strXSL += "    </TD>" + nl();
			strXSL += "  </TR>" + nl();

			strXSL += "  <TR>" + nl();
			strXSL += "    <TD>" + nl();
			strXSL += "      Apellido: " + nl();
			strXSL += "    </TD>" + nl();
			strXSL += "    <TD>" + nl();
			strXSL += "      <B><xsl:value-of select=" + "\"" + "LastName" + "\"" + "/></B><BR></BR>" + nl();
			strXSL += "    </TD>" + nl();
			strXSL += "  </TR>" + nl();

			strXSL += "  <TR>" + nl();
			strXSL += "    <TD>" + nl();
			strXSL += "      Cargo: " + nl();
			strXSL += "    </TD>" + nl();
			strXSL += "    <TD>" + nl();
			strXSL += "      <B><xsl:value-of select=" + "\"" + "Title" + "\"" + "/></B><BR></BR>" + nl();
			strXSL += "    </TD>" + nl();
			strXSL += "  </TR>" + nl();

			strXSL += "  <TR>" + nl();
			strXSL += "    <TD>" + nl();
			strXSL += "      Tratamiento: ";
			strXSL += "    </TD>" + nl();
			strXSL += "    <TD>" + nl();
			strXSL += "      <B><xsl:value-of select=" + "\"" + "TitleOfCourtesy" + "\"" + "/></B><BR></BR>" + nl();
			strXSL += "    </TD>" + nl();
			strXSL += "  </TR>" + nl();

			strXSL += "  <TR>" + nl();
			strXSL += "    <TD>" + nl();
			strXSL += "      Fecha nacimiento: ";
			strXSL += "    </TD>" + nl();
			strXSL += "    <TD>" + nl();
			strXSL += "      <B><xsl:value-of select=" + "\"" + "BirthDate" + "\"" + "/></B><BR></BR>" + nl();
			strXSL += "    </TD>" + nl();
			strXSL += "  </TR>" + nl();

			strXSL += "  <TR>" + nl();
			strXSL += "    <TD>" + nl();
			strXSL += "      Fecha contrato: ";
			strXSL += "    </TD>" + nl();
			strXSL += "    <TD>" + nl();
			strXSL += "      <B><xsl:value-of select=" + "\"" + "HireDate" + "\"" + "/></B><BR></BR>" + nl();
			strXSL += "    </TD>" + nl();
			strXSL += "  </TR>" + nl();

			strXSL += "  <TR>" + nl();
			strXSL += "    <TD>" + nl();
			strXSL += "      Dirección: " + nl();
			strXSL += "    </TD>" + nl();
			strXSL += "    <TD>" + nl();
			strXSL += "      <B><xsl:value-of select=" + "\"" + "Address" + "\"" + "/></B><BR></BR>" + nl();
			strXSL += "    </TD>" + nl();
			strXSL += "  </TR>" + nl();

			strXSL += "  <TR>" + nl();
			strXSL += "    <TD>" + nl();
			strXSL += "      Población: " + nl();
			strXSL += "    </TD>" + nl();
			strXSL += "    <TD>" + nl();
			strXSL += "      <B><xsl:value-of select=" + "\"" + "City" + "\"" + "/></B><BR></BR>" + nl();
			strXSL += "    </TD>" + nl();
			strXSL += "  </TR>" + nl();

			strXSL += "  <TR>" + nl();
			strXSL += "    <TD>" + nl();
			strXSL += "      Provincia: " + nl();
			strXSL += "    </TD>" + nl();
			strXSL += "    <TD>" + nl();
			strXSL += "      <B><xsl:value-of select=" + "\"" + "Region" + "\"" + "/></B><BR></BR>" + nl();
			strXSL += "    </TD>" + nl();
			strXSL += "  </TR>" + nl();

			strXSL += "  <TR>" + nl();
			strXSL += "    <TD>" + nl();
			strXSL += "      Código postal: " + nl();
			strXSL += "    </TD>" + nl();
			strXSL += "    <TD>" + nl();
			strXSL += "      <B><xsl:value-of select=" + "\"" + "PostalCode" + "\"" + "/></B><BR></BR>" + nl();
			strXSL += "    </TD>" + nl();
			strXSL += "  </TR>" + nl();

			strXSL += "  <TR>" + nl();
			strXSL += "    <TD>" + nl();
			strXSL += "      País: " + nl();
			strXSL += "    </TD>" + nl();
			strXSL += "    <TD>" + nl();
			strXSL += "      <B><xsl:value-of select=" + "\"" + "Country" + "\"" + "/></B><BR></BR>" + nl();
			strXSL += "    </TD>" + nl();
			strXSL += "  </TR>" + nl();

			strXSL += "  <TR>" + nl();
			strXSL += "    <TD>" + nl();
			strXSL += "      Teléfono fijo: " + nl();
			strXSL += "    </TD>" + nl();
			strXSL += "    <TD>" + nl();
			strXSL += "      <B><xsl:value-of select=" + "\"" + "HomePhone" + "\"" + "/></B><BR></BR>" + nl();
			strXSL += "    </TD>" + nl();
			strXSL += "  </TR>" + nl();

			strXSL += "  <TR>" + nl();
			strXSL += "    <TD>" + nl();
			strXSL += "      Extensión: " + nl();
			strXSL += "    </TD>" + nl();
			strXSL += "    <TD>" + nl();
			strXSL += "      <B><xsl:value-of select=" + "\"" + "Extension" + "\"" + "/></B><BR></BR>" + nl();
			strXSL += "    </TD>" + nl();
			strXSL += "  </TR>" + nl();

			strXSL += "  <TR>" + nl();
			strXSL += "    <TD>" + nl();
			strXSL += "      Comentarios: " + nl();
			strXSL += "    </TD>" + nl();
			strXSL += "    <TD>" + nl();
			strXSL += "      <B><xsl:value-of select=" + "\"" + "Notes" + "\"" + "/></B><BR></BR>" + nl();
			strXSL += "    </TD>" + nl();
			strXSL += "  </TR>" + nl();

			strXSL += "  <TR>" + nl();
			strXSL += "    <TD>" + nl();
			strXSL += "      Código de jefe: " + nl();
			strXSL += "    </TD>" + nl();
			strXSL += "    <TD>" + nl();
			strXSL += "      <B><xsl:value-of select=" + "\"" + "ReportsTo" + "\"" + "/></B><BR></BR>" + nl();
			strXSL += "    </TD>" + nl();
			strXSL += "  </TR>" + nl();

			strXSL += "  <TR>" + nl();
			strXSL += "    <TD>" + nl();
			strXSL += "      Archivo de imagen: " + nl();
			strXSL += "    </TD>" + nl();
			strXSL += "    <TD>" + nl();
			strXSL += "      <B><xsl:value-of select=" + "\"" + "PhotoPath" + "\"" + "/></B><BR></BR>" + nl();
			strXSL += "    </TD>" + nl();
			strXSL += "  </TR>" + nl();

			strXSL += "  </xsl:for-each>" + nl();
			strXSL += "</TABLE>" + nl();
			strXSL += "</FONT>" + nl();
			strXSL += "</BODY>" + nl();
			strXSL += "</HTML>" + nl();

			strXSL += "</xsl:template>" + nl();
			strXSL += "</xsl:stylesheet>";

			return( strXSL );
			}

		public string ObtenerRegistroXml()
			{
			// Leer la fila con código m_EmployeeID
			// devolver el valor del objeto XML
			// formado por esa fila solamente
			SqlConnection Conn;
			// Produces the same FOR XML AUTO, ELEMENTS shape as XmlAutoElementsLeer, an Employees
			// element with one child per non-NULL column, which is the shape ObtenerPlantillaXSL
			// expects; the reader is loaded into an XmlDocument whose markup is returned as a
			// string.
			SqlCommand Comm;
			XmlReader r;
			XmlDocument xdocumento;
			string strSql, strDato = "";



			// Abrir la conexión
			Conn = new SqlConnection( GetConnectString() );
			try
				{
				Conn.Open();
				}
			catch( SqlException Ex )
				{
				string strMensaje = Ex.Message;
				throw new CExcepcionEmpleado( strMensaje, Ex.Number, 16, Nivel.NivelCSharp );
				} 


			// Construir la consulta
			strSql = "SELECT ";
			strSql += "EmployeeID, LastName, FirstName, Title, ";
			strSql += "TitleOfCourtesy, BirthDate, HireDate, ";
			strSql += "Address, City, Region, PostalCode, ";
			strSql += "Country, HomePhone, Extension, ";
			strSql += "Notes, ReportsTo, PhotoPath ";
			strSql += "FROM Employees ";
			strSql += "where EmployeeID = @IDEmpleado ";
			strSql += "FOR XML AUTO, ELEMENTS";
			Comm = new SqlCommand( strSql, Conn );
			Comm.Parameters.AddWithValue( "@IDEmpleado", m_EmployeeID );

			try
				{
				r = Comm.ExecuteXmlReader();
				}
			catch( SqlException Ex )
				{
				string strMensaje = Ex.Message;
				throw new CExcepcionEmpleado( strMensaje, Ex.Number, 16, Nivel.NivelCSharp );
				}


			// Cargar el objeto XML completo
			xdocumento = new XmlDocument();
			// XmlDocument.Load needs a single root element, which one matching row supplies.
			try
				{
				xdocumento.Load( r );
				}
			catch( XmlException )
				{
				// Sin fila no hay elemento raíz: cerrar antes de avisar del error
				r.Close();
				Conn.Close();
				throw;
				}
			// The reader is closed once the document holds its own copy of the XML; InnerXml then
			// writes that element tree back out as one string.
			r.Close();
			
			// Rescatar el contenido como cadena de texto
			strDato = xdocumento.InnerXml;
			
			// Liberar el objeto comando
			Comm.Dispose();
			
			// Cerrar la conexión
			Conn.Close();
			
			// Devolver valor strDato
			return( strDato );
			}
		    }
		}
