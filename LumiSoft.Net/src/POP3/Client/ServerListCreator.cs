using System;
using System.Collections;
using System.Data.OleDb;
using System.Threading;

namespace LumiSoft.Net.POP3.Client
{
	/// <summary>
	/// Learns list servers: on its own thread it records the list server (Email.ListServer) of
	/// each of NewEmails in ServersTable with ListServ set, where POP3_Session.loadServersHashtable
	/// reads them on its next session. A server is stored with status "accept", since
	/// checkServersHashAction denies every listed server with any other status; a server already
	/// in the table is left as it is.
	/// </summary>
	public class ServerListCreator
	{
		private string myDataPath = "";
		private Hashtable newEmails = new Hashtable();

		public string MyDataPath { set { myDataPath = value; } }
		public Hashtable NewEmails { set { newEmails = value; } }

		public void startThread()
		{
			Thread myThread = new Thread(new ThreadStart(createList));
			myThread.Start();
		}

		private void createList()
		{
			OleDbConnection myConnection = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + myDataPath + "knockitV2.mdb");
			try
			{
				myConnection.Open();
				Hashtable known = new Hashtable();
				OleDbDataReader myReader = new OleDbCommand("SELECT Server FROM ServersTable", myConnection).ExecuteReader();
				while(myReader.Read())
					known[((string)myReader["Server"]).ToLower()] = true;
				myReader.Close();
				foreach(Email myEmail in newEmails.Values)
				{
					string server = myEmail.ListServer.ToLower();
					if(server == "none" || known.Contains(server))
						continue;
					OleDbCommand myCommand = new OleDbCommand("INSERT INTO ServersTable (Server, Status, ListServ) VALUES (?, ?, ?)", myConnection);
					myCommand.Parameters.AddWithValue("Server", server);
					myCommand.Parameters.AddWithValue("Status", "accept");
					myCommand.Parameters.AddWithValue("ListServ", true);
					myCommand.ExecuteNonQuery();
					known[server] = true;
				}
			}
			catch(Exception)
			{
			}
			finally
			{
				myConnection.Close();
			}
		}
	}
}
