/*
 * Exception that carries an SMTP_ErrorType with its message; the constructor replaces the default
 * Unkown with the caller's error type.
 */
using System;

namespace LumiSoft.Net.SMTP.Client
{
	/// <summary>
	/// Summary description for SendException.
	/// </summary>
	internal class SendException : System.Exception
	{
		private SMTP_ErrorType m_err = SMTP_ErrorType.Unkown;

		internal SendException(SMTP_ErrorType error,string sMessage) : base(sMessage)
		{
			m_err = error;
		}

		internal SMTP_ErrorType Error
		{
			get{ return m_err; }
		}
	}
}
