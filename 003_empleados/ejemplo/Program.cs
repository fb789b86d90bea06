using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Xml;
using System.Xml.Xsl;
using empleados;

namespace EjemploEmpleados
	{
	// Ejemplo breve: usa CEmpleado como lo haría un programa y muestra lo que da cada paso
	static class Program
		{
		static void Main()
			{
			// Foto del nuevo empleado
			using( Bitmap imagen = new Bitmap( 16, 16 ) )
				{
				imagen.SetPixel( 8, 8, Color.Red );
				imagen.Save( "foto.png", ImageFormat.Png );
				}

			// Grabar inserta el empleado 10 con la foto leída de PhotoPath
			CEmpleado empleado = new CEmpleado( 10, "García", "Lucía" );
			empleado.Title = "Comercial";
			empleado.BirthDate = new DateTime( 1980, 3, 15 );
			empleado.HireDate = new DateTime( 2005, 9, 1 );
			empleado.City = "Alcalá";
			empleado.ReportsTo = 2;
			empleado.PhotoPath = "foto.png";
			empleado.Grabar();
			Console.WriteLine( "Grabar (alta): empleado {0}, foto de {1} bytes", empleado.EmployeeID, empleado.Photo.Length );

			// Grabar otra vez, tras un cambio, actualiza la fila
			empleado.City = "Madrid";
			empleado.Grabar();
			Console.WriteLine( "Grabar (cambio): ciudad {0}", empleado.City );

			// Leer carga todos los campos y la foto
			CEmpleado leido = new CEmpleado();
			leido.EmployeeID = 10;
			leido.Leer();
			Console.WriteLine( "Leer: {0} {1}, {2}, {3}, nacido el {4:d}, contratado el {5:d}, jefe {6}, foto de {7} bytes",
				leido.FirstName, leido.LastName, leido.Title, leido.City,
				leido.BirthDate, leido.HireDate, leido.ReportsTo, leido.Photo.Length );

			// XmlRawLeer y XmlAutoElementsLeer cargan el empleado del EmployeeID actual
			CEmpleado raw = new CEmpleado();
			raw.EmployeeID = 10;
			raw.XmlRawLeer();
			Console.WriteLine( "XmlRawLeer: {0} {1}, {2}", raw.FirstName, raw.LastName, raw.City );
			CEmpleado auto = new CEmpleado();
			auto.EmployeeID = 10;
			auto.XmlAutoElementsLeer();
			Console.WriteLine( "XmlAutoElementsLeer: {0} {1}, {2}", auto.FirstName, auto.LastName, auto.City );

			// XMLRecuperaFoto devuelve los bytes de la foto guardada
			byte[] abFoto = auto.XMLRecuperaFoto();
			Console.WriteLine( "XMLRecuperaFoto: {0} bytes, iguales al archivo: {1}",
				abFoto.Length, Convert.ToBase64String( abFoto ) == Convert.ToBase64String( File.ReadAllBytes( "foto.png" ) ) );

			// Informe HTML: el registro en XML transformado con la plantilla XSL
			XslCompiledTransform transformacion = new XslCompiledTransform();
			transformacion.Load( XmlReader.Create( new StringReader( auto.ObtenerPlantillaXSL( 1 ) ) ) );
			using( XmlWriter informe = XmlWriter.Create( "informe.html", transformacion.OutputSettings ) )
				{
				transformacion.Transform( XmlReader.Create( new StringReader( auto.ObtenerRegistroXml() ) ), informe );
				}
			Console.WriteLine( "Informe escrito en {0}", Path.GetFullPath( "informe.html" ) );

			// Grabar con un campo obligatorio vacío
			Intentar( "Grabar sin apellido", delegate
				{
				new CEmpleado( 11, null, "Pedro" ).Grabar();
				} );

			// Borrar con integridad referencial (true) y con consultas previas (false)
			Intentar( "Borrar(2, true), jefe de otros", delegate { new CEmpleado().Borrar( 2, true ); } );
			Intentar( "Borrar(2, false), jefe de otros", delegate { new CEmpleado().Borrar( 2, false ); } );
			Intentar( "Borrar(1, false), con pedidos", delegate { new CEmpleado().Borrar( 1, false ); } );
			Intentar( "Borrar(4, false), con territorios", delegate { new CEmpleado().Borrar( 4, false ); } );
			Intentar( "Borrar(10, true)", delegate { new CEmpleado().Borrar( 10, true ); } );
			}

		// Ejecuta un paso y muestra si acabó bien o la CExcepcionEmpleado con la que se negó
		static void Intentar( string strPaso, Action paso )
			{
			try
				{
				paso();
				Console.WriteLine( "{0}: hecho", strPaso );
				}
			catch( CExcepcionEmpleado Ex )
				{
				Console.WriteLine( "{0}: CExcepcionEmpleado {1} (gravedad {2}, {3}): {4}",
					strPaso, Ex.Numero, Ex.Gravedad, Ex.Nivel, Ex.Message );
				}
			}
		}
	}
