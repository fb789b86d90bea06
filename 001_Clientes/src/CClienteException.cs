using System;

namespace Clientes
{
    /// <summary>
    /// Excepción que lanza CCliente con su mensaje y su código de error
    /// (101 a 106 campo vacío, 201 lectura, 202 escritura).
    /// </summary>
    public class CClienteException : Exception
    {
        private int m_nCodigoError;

        public int CodigoError
        {
            get { return m_nCodigoError; }
        }

        public CClienteException(string strMensaje, int nCodigoError)
            : base(strMensaje)
        {
            m_nCodigoError = nCodigoError;
        }
    }
}
