using System.Data;

namespace LumiSoft.Net.POP3.Client
{
	/// <summary>
	/// Data set that AutoSpamKiller's adapter fills; its columns come from the adapter's query.
	/// </summary>
	public class myBeyDataSet : DataSet
	{
		public myBeyDataSet()
		{
			this.Tables.Add("addressStatus");
		}
	}
}
