using System;                       // Para la clase Exception

namespace empleados
	{
	// Nivel en el que se detectó el error: en el código C# o en Transact-SQL
	public enum Nivel
		{
		NivelCSharp,
		NivelTransactSQL
		}

	// Excepción que lanza CEmpleado con el mensaje, el número, la gravedad y el nivel del error
	public class CExcepcionEmpleado : Exception
		{
		private int m_Numero;
		private int m_Gravedad;
		private Nivel m_Nivel;

		public CExcepcionEmpleado( string mensaje, int numero, int gravedad, Nivel nivel )
			: base( mensaje )
			{
			m_Numero = numero;
			m_Gravedad = gravedad;
			m_Nivel = nivel;
			}

		public int Numero
			{
			get { return m_Numero; }
			}

		public int Gravedad
			{
			get { return m_Gravedad; }
			}

		public Nivel Nivel
			{
			get { return m_Nivel; }
			}
		}
	}
