/*
 * Plain exception carrying a message and, optionally, the underlying inner exception.
 */
using System;

namespace LumiSoft.Net.SMTP
{
	public class StoreException : Exception
	{
		public StoreException(string sMsg) : base(sMsg)
		{
		}

		public StoreException(string sMsg,Exception exp) : base(sMsg,exp)
		{
		}
	}
}
