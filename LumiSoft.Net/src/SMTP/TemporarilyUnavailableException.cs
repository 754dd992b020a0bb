/*
 * Plain exception with a message; the two-argument constructor also keeps the causing exception as
 * InnerException.
 */
using System;

namespace LumiSoft.Net.SMTP
{
	public class TemporarilyUnavailableException : Exception
	{
		public TemporarilyUnavailableException(string sMsg) : base(sMsg)
		{
		}

		public TemporarilyUnavailableException(string sMsg,Exception exp) : base(sMsg,exp)
		{
		}
	}
}
