/*
 * Scores an incoming email as spam by comparing its sender name, address parts, subject words,
 * server names and IP addresses with counts built from past mail stored in a Jet database. Start
 * loads the fixed skip words and then fills two parallel sets of Hashtables: the g-prefixed tables
 * count tokens from accepted rows (status 100), and the unprefixed ones count tokens from denied
 * rows (status 200 or 400). CheckEmail splits each field of the email in the same way, asks MyProb
 * for a probability per token and collects them in myProbList. computeEmailP then combines these
 * into one score between 0 and 1. All of this state lives in the instance, and CheckEmail reads
 * tables that Start or a reload must fill first.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;

namespace LumiSoft.Net.POP3.Client
{
	/// <summary>
	/// Set MyDataPath before calling Start, because loadAllTables builds the database path from it.
	/// Start must run before the first CheckEmail, or every table and total is empty.
	/// </summary>
	public class AutoSpamKiller
	{

		/// <summary>
		/// The connection string set in InitializeComponents is replaced in loadAllTables before
		/// any open. The connection is opened only around each Fill and closed right after it.
		/// </summary>
		private OleDbConnection myConnection;
		private OleDbDataAdapter myBeyAdapter;
		/// <summary>
		/// One dataset serves both queries. loadAllTables clears it before each Fill, so each
		/// enumeration sees the rows of one status only.
		/// </summary>
		private myBeyDataSet myBeyDataSet1;
		private OleDbCommand oleDbSelectCommand1;
		private OleDbCommand oleDbInsertCommand1;
		private OleDbCommand oleDbUpdateCommand1;
		private OleDbCommand oleDbDeleteCommand1;



		/// <summary>
		/// Tables for the list-server field. Each address is split into its last label (root), the
		/// label before it (first), and all earlier labels joined (the "1" tables). The g prefix
		/// marks counts from accepted rows, and no prefix marks counts from denied rows. Every
		/// value is an int count of rows in which the key appeared.
		/// </summary>
		private Hashtable gRootLastServers = new Hashtable();
		private Hashtable gLastServers = new Hashtable();
		private Hashtable gLastServers1 = new Hashtable();
		private Hashtable rootLastServers = new Hashtable();
		private Hashtable lastServers = new Hashtable();
		private Hashtable lastServers1 = new Hashtable();


		/// <summary>
		/// Same three-way split, for the server field of stored rows and of the checked email.
		/// </summary>
		private Hashtable gRootServers = new Hashtable();
		private Hashtable gServers = new Hashtable();
		private Hashtable gServers1 = new Hashtable();
		private Hashtable rootServers = new Hashtable();
		private Hashtable servers1 = new Hashtable();
		private Hashtable servers = new Hashtable();


		/// <summary>
		/// Same three-way split, for the domain of the return path.
		/// </summary>
		private Hashtable gRootReturnServers = new Hashtable();
		private Hashtable gReturnServers = new Hashtable();
		private Hashtable gReturnServers1 = new Hashtable();
		private Hashtable rootReturnServers = new Hashtable();
		private Hashtable returnServers = new Hashtable();
		private Hashtable returnServers1 = new Hashtable();

		
		/// <summary>
		/// Good-side tables for the local part of return-path addresses, names, email names and
		/// subject words.
		/// </summary>
		private Hashtable gReturnSenders = new Hashtable();
		private Hashtable gNames = new Hashtable();
		private Hashtable gEmailNames = new Hashtable();
		private Hashtable gSubjects = new Hashtable();
		private Hashtable gLastSenders = new Hashtable();
		
		/// <summary>
		/// Spam-side counterparts of the tables above. Keys from denied rows are stored without
		/// lowercasing.
		/// </summary>
		private Hashtable returnSenders = new Hashtable();
		private Hashtable names = new Hashtable();
		private Hashtable emailNames = new Hashtable();
		private Hashtable subjects = new Hashtable();

		/// <summary>
		/// IP address counts, one entry per space-separated address in a row's ipAddresses column.
		/// </summary>
		private Hashtable gIpAddresses = new Hashtable();
		private Hashtable ipAddresses = new Hashtable();

		/// <summary>
		/// Subject words skipped when counting stored subjects. checkSubject does not consult this
		/// list, so a skipped word simply has no counts when an email is scored.
		/// </summary>
		private Hashtable skipList = new Hashtable();
		/// <summary>
		/// These match the status values in the SELECT statements. addToSubjects, addToServers and
		/// addIpsToTables also use them to choose the good or the spam side.
		/// </summary>
		private const int DENY = 200;
		private const int ACCEPT = 100;
		/// <summary>
		/// Selectors passed to addToGoodTables, addToSpamTables and checkTables to pick one
		/// Hashtable. A value matching no case is ignored by all three.
		/// </summary>
		private const int ROOTSERVERS = 1;
		private const int SERVERS = 2;
		private const int SERVERS1 = 3;
		private const int ROOTLASTSERVERS = 4;
		private const int LASTSERVERS = 5;
		private const int LASTSERVERS1 = 6;
		private const int ROOTRETURNSERVERS = 7;
		private const int RETURNSERVERS = 8;
		private const int RETURNSERVERS1 = 9;
		private const int NAMES = 10;
		private const int EMAILNAMES=11;
		private const int RETURNSENDERS = 12;
		private const int IPADDRESSES=13;

		/// <summary>
		/// Row counts from the two Fill calls. They are handed to every MyProb as the good and spam
		/// email totals.
		/// </summary>
		private int totalAcceptEmails = 0;
		private int totalDenyEmails = 0;
		private int totalEmails = 0;
		/// <summary>
		/// Concatenated directly in front of the database file name, so the value must end with a
		/// path separator (for example a path ending in a backslash).
		/// </summary>
		private string myDataPath="";
		private double spamThreshold = .999;
		private double nonSpamBias = 0.00;
		/// <summary>
		/// Set when reading a database row throws. No code in this class resets it to false.
		/// </summary>
		private bool dbErrorFlag = false;
		/// <summary>
		/// When true, CheckEmail clears and rebuilds all tables before scoring. Processing a denied
		/// row sets it back to false.
		/// </summary>
		private bool reloadTables = false;
		/// <summary>
		/// The minimum number of token probabilities an email needs. computeEmailP returns 0 when
		/// fewer were collected.
		/// </summary>
		private int pTokenLimit=15;
		/// <summary>
		/// The per-token probabilities (boxed doubles) for the email being scored. It is cleared at
		/// the start of CheckEmail and again at the end of computeEmailP.
		/// </summary>
		private ArrayList myProbList = new ArrayList();
		
		private Email currentEmail;

		public int PTokenLimit 
		{
			set { pTokenLimit = value;}
		}

		public bool ReloadTables
		{
			
			set {reloadTables = value;}
		}

		public double NonSpamBias
		{
			set {
				// Clamped into the range 0 to 0.5. For example, -0.1 becomes 0, 0.7 becomes 0.5,
				// and 0.2 is kept.
				if(value < 0) nonSpamBias = 0;
				else if(value > 0.5) nonSpamBias = .5;
				else nonSpamBias = value;
			}
		}

		public double SpamThreshold
		{
			set {spamThreshold = value;}
		}

		public Email CurrentEmail
		{
			set {currentEmail = value;}
		}

		public string MyDataPath
		{
			set {myDataPath = value;}
		}

		public AutoSpamKiller() {
			InitializeComponents();
		}
		/// <summary>
		/// Order matters: the skip list must exist before loadAllTables counts subject words, since
		/// addToSubjects consults it. Counts are added on top of whatever the tables already hold.
		/// Only the reload path in CheckEmail clears them first, so a second Start doubles every
		/// count.
		/// </summary>
		public void Start() {
			loadSkipList();
			loadAllTables();

		}
		/// <summary>
		/// Increments the count for key in the spam-side table chosen by table, starting new keys
		/// at 1. The key is trimmed here and ignored if nothing is left.
		/// </summary>
		private void addToSpamTables(string key, int table) 
		{
			key = key.Trim();
			if(key.Length > 0) 
			{
				switch(table) 
				{
					case IPADDRESSES:
						if(ipAddresses.Contains(key)) ipAddresses[key] = ((int)ipAddresses[key] + 1);
						else ipAddresses.Add(key, 1);
						break;
					case ROOTSERVERS:
						if(rootServers.Contains(key)) rootServers[key] = ((int)rootServers[key] + 1);
						else rootServers.Add(key, 1);
						break;
					case SERVERS:
						if(servers.Contains(key)) servers[key] = ((int)servers[key] + 1);
						else servers.Add(key, 1);
						break;
					case SERVERS1:
						if(servers1.Contains(key)) servers1[key] = ((int)servers1[key] + 1);
						else servers1.Add(key, 1);
						break;
					case ROOTLASTSERVERS:
						if(rootLastServers.Contains(key)) rootLastServers[key] = ((int)rootLastServers[key] + 1);
						else rootLastServers.Add(key, 1);
						break;
					case LASTSERVERS:
						if(lastServers.Contains(key)) lastServers[key] = ((int)lastServers[key] + 1);
						else lastServers.Add(key, 1);
						break;
					case LASTSERVERS1:
						if(lastServers1.Contains(key)) lastServers1[key] = ((int)lastServers1[key] + 1);
						else lastServers1.Add(key, 1);
						break;
					case ROOTRETURNSERVERS:
						if(rootReturnServers.Contains(key)) rootReturnServers[key] = ((int)rootReturnServers[key] + 1);
						else rootReturnServers.Add(key, 1);
						break;
					case RETURNSERVERS:
						if(returnServers.Contains(key)) returnServers[key] = ((int)returnServers[key] + 1);
						else returnServers.Add(key, 1);
						break;
					case RETURNSERVERS1:
						if(returnServers1.Contains(key)) returnServers1[key] = ((int)returnServers1[key] + 1);
						else returnServers1.Add(key,1);
						break;
					case NAMES:
						if(names.Contains(key)) names[key] = ((int)names[key] + 1);
						else names.Add(key, 1);
						break;
					case EMAILNAMES:
						if(emailNames.Contains(key)) emailNames[key] = ((int)emailNames[key]+1);
						else emailNames.Add(key, 1);
						break;
					case RETURNSENDERS:
						if(returnSenders.Contains(key))returnSenders[key] = ((int)returnSenders[key] +1);
						else returnSenders.Add(key,1);
						break;
					}
				}
		}
		/// <summary>
		/// Good-side twin of addToSpamTables. It does not trim, so callers pass keys that are
		/// already trimmed (the accept path lowercases and trims them). Empty keys are ignored.
		/// </summary>
		private void addToGoodTables(string key, int table) 
		{
			if(key.Length > 0) 
			{
				switch(table) 
				{
					case IPADDRESSES:
						if(gIpAddresses.Contains(key)) gIpAddresses[key] = ((int)gIpAddresses[key] + 1);
						else gIpAddresses.Add(key, 1);
						break;
					case ROOTSERVERS:
						if(gRootServers.Contains(key)) gRootServers[key] = ((int)gRootServers[key] + 1);
						else gRootServers.Add(key, 1);
						break;
					case SERVERS:
						if(gServers.Contains(key)) gServers[key] = ((int)gServers[key] + 1);
						else gServers.Add(key, 1);
						break;
					case SERVERS1:
						if(gServers1.Contains(key)) gServers1[key] = ((int)gServers1[key] + 1);
						else gServers1.Add(key, 1);
						break;
					case ROOTLASTSERVERS:
						if(gRootLastServers.Contains(key)) gRootLastServers[key] = ((int)gRootLastServers[key] + 1);
						else gRootLastServers.Add(key, 1);
						break;
					case LASTSERVERS:
						if(gLastServers.Contains(key)) gLastServers[key] = ((int)gLastServers[key] + 1);
						else gLastServers.Add(key, 1);
						break;
					case LASTSERVERS1:
						if(gLastServers1.Contains(key)) gLastServers1[key] = ((int)gLastServers1[key] + 1);
						else gLastServers1.Add(key, 1);
						break;
					case ROOTRETURNSERVERS:
						if(gRootReturnServers.Contains(key)) gRootReturnServers[key] = ((int)gRootReturnServers[key] + 1);
						else gRootReturnServers.Add(key, 1);
						break;
					case RETURNSERVERS:
						if(gReturnServers.Contains(key)) gReturnServers[key] = ((int)gReturnServers[key] + 1);
						else gReturnServers.Add(key, 1);
						break;
					case RETURNSERVERS1:
						if(gReturnServers1.Contains(key)) gReturnServers1[key] = ((int)gReturnServers1[key] + 1);
						else gReturnServers1.Add(key,1);
						break;
					case NAMES:
						if(gNames.Contains(key)) gNames[key] = ((int)gNames[key] + 1);
						else gNames.Add(key, 1);
						break;
					case EMAILNAMES:
						if(gEmailNames.Contains(key)) gEmailNames[key] = ((int)gEmailNames[key]+1);
						else gEmailNames.Add(key, 1);
						break;
					case RETURNSENDERS:
						if(gReturnSenders.Contains(key))gReturnSenders[key] = ((int)gReturnSenders[key] +1);
						else gReturnSenders.Add(key,1);
						break;
					}
				}
		}
		/// <summary>
		/// Rebuilds the counts in two passes: accepted rows feed the good tables with lowercased
		/// text, and denied rows feed the spam tables with text as stored. Each pass sets its total
		/// from the number of rows Fill returned. A row that throws while being read sets
		/// dbErrorFlag and loses only its remaining fields. Adds already made for that row stay,
		/// and later rows are still read.
		/// </summary>
		private void loadAllTables() 
		{
			string denySelectCmd="SELECT emailAddress, emailName, name, server, status, subject, lastServer, returnPath, ipAddresses "+
				"FROM addressStatus WHERE (status = 200) OR (status = 400)";
			string acceptSelectCmd="SELECT emailAddress, emailName, name, server, status, subject, lastServer, returnPath, ipAddresses "+
				"FROM addressStatus WHERE (status = 100)";

			// Points the connection at knockitV2.mdb under myDataPath through the Jet OLE DB
			// provider. Mode=Share Deny None lets other processes keep the file open at the same
			// time.
			myConnection.ConnectionString="Provider=Microsoft.Jet.OLEDB.4.0;Password=\"\";User ID=Admin;Data Source="+
				myDataPath+"knockitV2.mdb;Mode=Share Deny None;"+ 
				"Extended Properties=\"\";Jet OLEDB:System database=\"\";Jet OLEDB:Registry Path=\"\";" + 
				"Jet OLEDB:Database Password=\"\";Jet OLEDB:Engine Type=5;Jet OLEDB:Database Locking Mode=0;" + 
				"Jet OLEDB:Global Partial Bulk Ops=2;Jet OLEDB:Global Bulk Transactions=1;" + 
				"Jet OLEDB:New Database Password=\"\";Jet OLEDB:Create System Database=False;" + 
				"Jet OLEDB:Encrypt Database=False;Jet OLEDB:Don't Copy Locale on Compact=False;" + 
				"Jet OLEDB:Compact Without Replica Repair=False;Jet OLEDB:SFP=False";

			// Clears any rows left from an earlier load, so the accepted pass reads only status
			// 100 rows.
			myBeyDataSet1.Clear();
			myBeyAdapter.SelectCommand.CommandText=acceptSelectCmd;
			myConnection.Open();
			// Fill returns the number of rows added. That number becomes the good-email total
			// given to MyProb.
			totalAcceptEmails = myBeyAdapter.Fill(myBeyDataSet1);
			myConnection.Close();
			IEnumerator rows = myBeyDataSet1.Tables["addressStatus"].Rows.GetEnumerator();
			
			while (rows.MoveNext())
			{
				// The try sits inside the loop, so one bad row does not stop the accepted pass.
				try
				{
					DataRow row = (System.Data.DataRow)rows.Current;
					// name, emailName, subject and server are cast to string without a DBNull
					// check. A null in any of them throws, lands in the catch and skips the rest
					// of that row. Lowercasing here is why checkTables looks up the good tables
					// with the lowercased key.
					this.addToGoodTables(((string)row["name"]).ToLower().Trim(),NAMES);
					this.addToGoodTables(((string)row["emailName"]).ToLower().Trim(),EMAILNAMES);
					this.addToSubjects(((string)row["subject"]).ToLower(),ACCEPT);
					this.addToServers(((string)row["server"]).ToLower(),ACCEPT,SERVERS);
					// lastServer, returnPath and ipAddresses may be DBNull and are only read when
					// present.
					if(row["lastServer"] != System.DBNull.Value)
					{
						this.addToServers(((string)row["lastServer"]).ToLower(),ACCEPT,LASTSERVERS);
					}
				
					if(row["returnPath"] != System.DBNull.Value)
					{
						this.addToServers(((string)row["returnPath"]).ToLower(),ACCEPT,RETURNSERVERS);
					}
					if(row["ipAddresses"] != System.DBNull.Value) 
					{
						this.addIpsToTables(((string)row["ipAddresses"]).Trim(),ACCEPT);
					}

				}
				catch
				{
					// The row is skipped with only this flag as a trace. Callers can read it
					// through DbErrorFlag.
					dbErrorFlag= true;
				}

			}
			// Clears the accepted rows, so the enumeration below sees only denied rows.
			myBeyDataSet1.Clear();
			 

			// Get Deny emails
			myBeyAdapter.SelectCommand.CommandText=denySelectCmd;
			myConnection.Open();
			totalDenyEmails = myBeyAdapter.Fill(myBeyDataSet1);
			myConnection.Close();
			// totalEmails is the sum of both passes, for example 120 accepted plus 80 denied gives
			// 200.
			totalEmails = totalAcceptEmails + totalDenyEmails;
			rows = myBeyDataSet1.Tables["addressStatus"].Rows.GetEnumerator();

			// The try is inside the loop, as for the accepted rows. A failing denied row sets the
			// flag and is skipped, and the later denied rows are still read.
			while (rows.MoveNext())
			{
				try 
				{
					DataRow row = (System.Data.DataRow)rows.Current;
					// Denied text is not lowercased; names and emailNames are only trimmed.
					// checkTables therefore looks up the spam side with the key exactly as the
					// email gives it.
					this.addToSpamTables(((string)row["name"]).Trim(),NAMES);
					this.addToSpamTables(((string)row["emailName"]).Trim(),EMAILNAMES);
					this.addToSubjects((string)row["subject"],DENY);
					this.addToServers((string)row["server"],DENY,SERVERS);
					if(row["lastServer"] != System.DBNull.Value)
					{
						this.addToServers((string)row["lastServer"],DENY,LASTSERVERS);
					}
				
					if(row["returnPath"] != System.DBNull.Value)
					{
						this.addToServers((string)row["returnPath"],DENY,RETURNSERVERS);
					}
					if(row["ipAddresses"] != System.DBNull.Value) 
					{
						this.addIpsToTables(((string)row["ipAddresses"]).Trim(),DENY);
					}
			
					// Cleared after each denied row that is read without error. If there are no
					// denied rows, or every one fails, a true flag stays true and the next
					// CheckEmail reloads again.
					reloadTables = false;
				}
				catch
				{
					dbErrorFlag = true;
				}
			}
		}
		/// <summary>
		/// Splits a space-separated list of addresses and counts each on the side chosen by table
		/// (ACCEPT or DENY). Entries equal to "none" are skipped. Empty pieces from repeated spaces
		/// come out empty after trimming and are dropped by the length checks in the table methods.
		/// </summary>
		private void addIpsToTables(string key, int table) 
		{
			if(key.Length > 0)
			{
				string [] stringArray = key.Split(' ');
				for(int i=0;i<stringArray.Length;i++) 
				{
					// The comparison is exact and case-sensitive, so only lowercase "none" is
					// skipped.
					if(stringArray[i] != "none") 
					{
						switch(table) 
						{
							case ACCEPT:
								this.addToGoodTables(stringArray[i].Trim(),IPADDRESSES);
								break;
							case DENY:
								this.addToSpamTables(stringArray[i].Trim(),IPADDRESSES);
								break;
						}
					}
				}
			}
		}
		/// <summary>
		/// Counts each space-separated word of a stored subject, on the good side for ACCEPT and
		/// the spam side for DENY, leaving out skip-list words. The whole subject is ignored when
		/// it is blank.
		/// </summary>
		private void addToSubjects(string key, int command)  
		{
			if(key.Trim().Length > 0) 
			{
				string [] words = key.Split(' ');
				for(int i=0;i<words.Length;i++)
				{
					// Trimming each piece leaves an empty string where two spaces were adjacent.
					words[i] = words[i].Trim();
				}
				switch(command) 
				{
					case ACCEPT:
						for(int i=0;i<words.Length;i++)
						{
							// This branch has no length check, so empty words from repeated spaces
							// are counted under the empty key in gSubjects. Callers pass
							// lowercased subjects here, so "The" is skipped as "the".
							if(!skipList.Contains(words[i]))
							{
								if(gSubjects.Contains(words[i])) 
								{
									gSubjects[words[i]] = (int)gSubjects[words[i]] +1;
								}
								else 
								{
									gSubjects.Add(words[i], 1);
								}
							}
						}
						break;
					case DENY:
						for(int i=0;i<words.Length;i++)
						{
							// Denied subjects are not lowercased, so only exact lowercase forms
							// match the skip list. Empty words are left out on this side.
							if(!skipList.Contains(words[i]) && words[i].Length > 0)
							{
								if(subjects.Contains(words[i])) 
								{
									subjects[words[i]] = (int)subjects[words[i]] +1;
								}
								else 
								{
									subjects.Add(words[i], 1);
								}
							}
						}
						break;
					
				}

			}
		}
		private void addToServers(string server, int command, int table) 
		{
			string root="";
			string first="";
			string next="";
			string retSender="";

			// Empty values and the literal "none" add nothing.
			if(server.Length > 0 && server != "none") 
			{
				// Only an '@' after the first character triggers the split. With several '@'
				// signs, the text between the first and second becomes the host.
				if(server.IndexOf("@") > 0) 
				{
					
					string [] addressParts = server.Split('@');
					server = addressParts[1].Trim();
					retSender = addressParts[0];
				}
				// For example, "a.b.c.d" splits into ["a","b","c","d"]. Root is "d" and first is
				// "c".
				string [] tokens = server.Split('.');
				if(tokens.Length-1 >= 0)
				{
					root = tokens[tokens.Length-1].Trim();
				}
				if(tokens.Length-2 >=0)
				{
					first = tokens[tokens.Length-2].Trim();
				}
				if(tokens.Length-3 >= 0) 
				{
					// Builds next from the labels before first, walking backwards. For "a.b.c.d"
					// it goes "b." then "a.b.", so next always keeps a trailing dot. checkServers
					// builds keys the same way, so lookups still match.
					for(int i=tokens.Length-3;i >= 0;i--)
					{
						next = tokens[i].Trim() + "." + next;
					}
				}
				if(command == ACCEPT) 
				{
					switch(table) 
					{
						case SERVERS:
							if(root.Length > 0) this.addToGoodTables(root,ROOTSERVERS);
							if(first.Length > 0) this.addToGoodTables(first,SERVERS);
							if(next.Length > 0) this.addToGoodTables(next,SERVERS1);
							break;
						case LASTSERVERS:
							if(root.Length > 0) this.addToGoodTables(root,ROOTLASTSERVERS);
							if(first.Length > 0) this.addToGoodTables(first,LASTSERVERS);
							if(next.Length > 0) this.addToGoodTables(next,LASTSERVERS1);
							break;
						case RETURNSERVERS:
							if(root.Length > 0) this.addToGoodTables(root,ROOTRETURNSERVERS);
							if(first.Length > 0) this.addToGoodTables(first,RETURNSERVERS);
							if(next.Length > 0) this.addToGoodTables(next,RETURNSERVERS1);
							// The local part is counted only for return paths; server and
							// list-server addresses drop it.
							if(retSender.Length > 0) this.addToGoodTables(retSender,RETURNSENDERS);
							break;
					}
				}	
				else 
				{
					switch(table) 
					{
						case SERVERS:
							if(root.Length > 0) this.addToSpamTables(root,ROOTSERVERS);
							if(first.Length > 0) this.addToSpamTables(first,SERVERS);
							if(next.Length > 0) this.addToSpamTables(next,SERVERS1);
							break;
						case LASTSERVERS:
							if(root.Length > 0) this.addToSpamTables(root,ROOTLASTSERVERS);
							if(first.Length > 0) this.addToSpamTables(first,LASTSERVERS);
							if(next.Length > 0) this.addToSpamTables(next,LASTSERVERS1);
							break;
						case RETURNSERVERS:
							if(root.Length > 0) this.addToSpamTables(root,ROOTRETURNSERVERS);
							if(first.Length > 0) this.addToSpamTables(first,RETURNSERVERS);
							if(next.Length > 0) this.addToSpamTables(next,RETURNSERVERS1);
							if(retSender.Length > 0) this.addToSpamTables(retSender,RETURNSENDERS);


							break;
					}
				}
			}
		}

		/// <summary>
		/// Empties every count table before a reload, so loadAllTables does not add on top of old
		/// counts. The skip list, the totals and dbErrorFlag are not touched here. The totals are
		/// overwritten by the next load.
		/// </summary>
		private void clearAllLists() 
		{
			gIpAddresses.Clear();
			ipAddresses.Clear();
			gRootServers.Clear();
			gServers.Clear();
			gServers1.Clear();
			rootServers.Clear();
			servers1.Clear();
			servers.Clear();
			gRootLastServers.Clear();
			gLastServers.Clear();
			gLastServers1.Clear();
			rootLastServers.Clear();
			lastServers.Clear();
			lastServers1.Clear();
			gRootReturnServers.Clear();
			gReturnServers.Clear();
			gReturnServers1.Clear();
			rootReturnServers.Clear();
			returnServers.Clear();
			returnServers1.Clear();
			gReturnSenders.Clear();
			gNames.Clear();
			gEmailNames.Clear();
			gSubjects.Clear();
			gLastSenders.Clear();
			returnSenders.Clear();
			names.Clear();
			emailNames.Clear();
			subjects.Clear();
		}
		/// <summary>
		/// Fills the skip list only while it is empty, so repeated Start calls do not hit
		/// duplicate-key exceptions from Hashtable.Add.
		/// </summary>
		private void loadSkipList() 
		{
			if(skipList.Count == 0) 
			{
				skipList.Clear();
				skipList.Add("the",1);
				skipList.Add("a",1);
				skipList.Add("in",1);
				skipList.Add("of",1);
			}
		}
		/// <summary>
		/// Scores one email. Each non-empty field is split the same way the stored rows were, and
		/// each token adds a probability to myProbList. The list is then combined by computeEmailP.
		/// Every field is read through Trim, so none of them may be null. The currentEmail field is
		/// not used here; the parameter is.
		/// </summary>
		public double CheckEmail(Email currentEmail) 
		{	
			// A reload clears all counts first, then reloads, so the counts reflect the database
			// as it is now.
			if(reloadTables) 
			{
				clearAllLists();
				loadAllTables();
			}
			// Clears the list so no probabilities from an earlier email leak into this score.
			myProbList.Clear();
			// A name of "none" in any case, ignoring surrounding spaces, adds no token.
			if(currentEmail.Name.Trim().Length > 0 && currentEmail.Name.ToLower().Trim() != "none") this.checkTables(currentEmail.Name.Trim(),NAMES);
			if(currentEmail.Subject.Trim().Length > 0) this.checkSubject(currentEmail.Subject.Trim());
			if(currentEmail.EmailName.Trim().Length > 0) this.checkTables(currentEmail.EmailName.Trim(),EMAILNAMES);
			// ListServer is scored against the last-server tables that loadAllTables built from
			// the lastServer column.
			if(currentEmail.ListServer.Trim().Length > 0) this.checkServers(currentEmail.ListServer.Trim(),LASTSERVERS);
			if(currentEmail.ReturnPath.Trim().Length > 0) this.checkServers(currentEmail.ReturnPath.Trim(),RETURNSERVERS);
			if(currentEmail.Server.Trim().Length > 0) this.checkServers(currentEmail.Server.Trim(),SERVERS);
			// IpAddresses is not trimmed first. checkIpAddresses skips the whole string only when
			// it equals "none" ignoring case.
			if(currentEmail.IpAddresses.Length > 0) this.checkIpAddresses(currentEmail.IpAddresses);
			return this.computeEmailP();
		}
		/// <summary>
		/// Scores each space-separated address. Empty pieces from repeated spaces reach checkTables
		/// and are ignored there, since it adds nothing for empty keys.
		/// </summary>
		private void checkIpAddresses(string ipString) 
		{
			if(ipString.ToLower() != "none") 
			{
				string [] ipAry = ipString.Split(' ');
				for(int i=0;i<ipAry.Length;i++) 
				{
					checkTables(ipAry[i],IPADDRESSES);
				}
			}
 			
		}
		/// <summary>
		/// Combines the token probabilities as P = Πp / (Πp + Π(1-p)). For example, with the limit
		/// at 2 and probabilities 0.9 and 0.8: spamProduct = 0.72, notSpamProduct = 0.1 × 0.2 =
		/// 0.02, so P = 0.72 / 0.74 ≈ 0.973. With fewer tokens than pTokenLimit the result is 0.
		/// </summary>
		private double computeEmailP() 
		{	
			double spamProduct;
			double notSpamProduct;
			double probX = 0;
			double verySmallNumber = .0000001;
			int nTokens = myProbList.Count;
			
			if(nTokens >= pTokenLimit) 
			{
				spamProduct = 1;
				notSpamProduct = 1;
				// Sorting then reversing orders the probabilities from highest to lowest. Every
				// token is still multiplied in, so the order does not change which values count.
				myProbList.Sort();
				myProbList.Reverse();
				
				for(int i=0;i<nTokens;i++) 
				{
					spamProduct = spamProduct * (double)myProbList[i];
					notSpamProduct = notSpamProduct * (1-(double)myProbList[i]);
					// Both products are scaled by the same factor before they fall to 1e-7, so
					// their ratio, and the result, stays as it is however many tokens there are.
					if((spamProduct+notSpamProduct) <= verySmallNumber)
					{
						double scale = spamProduct+notSpamProduct;
						spamProduct = spamProduct/scale;
						notSpamProduct = notSpamProduct/scale;
					}
				}
				
				// If both products end as zero (for example a token with p exactly 1 and another
				// with p exactly 0), the sum is not above 1e-7 and the score is set to 1.
				if((spamProduct+notSpamProduct) > verySmallNumber) probX = spamProduct/(spamProduct+notSpamProduct);
				else probX = 1;
			}
			// Guards the returned value against exceeding 1.
			if(probX > 1) probX = 1;
			
			// Clears the list here as well, so the list is empty whether or not the limit was
			// reached.
			myProbList.Clear();
			return probX;
		}
		/// <summary>
		/// Adds one probability per non-empty word of the subject. Words whose MyProb result is
		/// exactly 0 are not added, which also keeps them from counting toward pTokenLimit.
		/// </summary>
		private void checkSubject(string subject) 
		{
			string token="";
			if(subject.Length > 0) 
			{
				string [] subList = subject.Split(' ');
				foreach(string word in subList) 
				{
					token = word.Trim();
					string lowerToken = token.ToLower();
					if(token.Length > 0) {
						MyProb myp = new MyProb();
						myp.NonSpamBias = nonSpamBias;
						myp.GoodEmailCount = totalAcceptEmails;
						myp.SpamEmailCount = totalDenyEmails;
						// The good count is looked up by the lowercased word, matching the
						// lowercased accepted subjects. The spam count is looked up by the word as
						// written, matching the unlowered denied subjects. A word absent from a
						// table keeps MyProb's default count for that side.
						if(gSubjects.Contains(lowerToken)) myp.GoodCount = (int)gSubjects[lowerToken];
						if(subjects.Contains(token))myp.SpamCount = (int)subjects[token];
						double prob = myp.GetP;
						if(prob != 0) myProbList.Add(prob);
					}
				}
			}
		}
		/// <summary>
		/// Builds a MyProb from the good and spam counts of one key in the table pair chosen by
		/// table, together with the two email totals and the bias. Its GetP value is appended to
		/// myProbList. Nothing is added for an empty key.
		/// </summary>
		private void checkTables(string key, int table) 
		{
			if(key.Length > 0) 
			{
				MyProb myp = new MyProb();
				myp.NonSpamBias = nonSpamBias;
				myp.GoodEmailCount = totalAcceptEmails;
				myp.SpamEmailCount = totalDenyEmails;
				// Good tables hold lowercased keys from accepted rows, so they are searched with
				// lowerToken. Spam tables hold keys as stored, so they are searched with key
				// unchanged.
				string lowerToken = key.ToLower();
				
				switch(table) 
				{
					case IPADDRESSES:
						if(gIpAddresses.Contains(lowerToken))myp.GoodCount = (int)gIpAddresses[key];
						if(ipAddresses.Contains(key))myp.SpamCount = (int)ipAddresses[key];
						break;
					case ROOTSERVERS:
						if(gRootServers.Contains(lowerToken))myp.GoodCount = (int)gRootServers[lowerToken];
						if(rootServers.Contains(key))myp.SpamCount = (int)rootServers[key];
						break;
					case SERVERS:
						if(gServers.Contains(lowerToken))myp.GoodCount = (int)gServers[lowerToken];
						if(servers.Contains(key))myp.SpamCount = (int)servers[key];
						break;
					case SERVERS1:
						if(gServers1.Contains(lowerToken))myp.GoodCount = (int)gServers1[lowerToken];
						if(servers1.Contains(key))myp.SpamCount = (int)servers1[key];
						break;
					case ROOTLASTSERVERS:
						if(gRootLastServers.Contains(lowerToken))myp.GoodCount = (int)gRootLastServers[lowerToken];
						if(rootLastServers.Contains(key))myp.SpamCount = (int)rootLastServers[key];
						break;
					case LASTSERVERS:
						if(gLastServers.Contains(lowerToken))myp.GoodCount = (int)gLastServers[lowerToken];
						if(lastServers.Contains(key))myp.SpamCount = (int)lastServers[key];
						break;
					case LASTSERVERS1:
						if(gLastServers1.Contains(lowerToken))myp.GoodCount = (int)gLastServers1[lowerToken];
						if(lastServers1.Contains(key))myp.SpamCount = (int)lastServers1[key];
						break;
					case ROOTRETURNSERVERS:
						if(gRootReturnServers.Contains(lowerToken))myp.GoodCount = (int)gRootReturnServers[lowerToken];
						if(rootReturnServers.Contains(key))myp.SpamCount = (int)rootReturnServers[key];
						break;
					case RETURNSERVERS:
						if(gReturnServers.Contains(lowerToken))myp.GoodCount = (int)gReturnServers[lowerToken];
						if(returnServers.Contains(key))myp.SpamCount = (int)returnServers[key];
						break;
					case RETURNSERVERS1:
						if(gReturnServers1.Contains(lowerToken))myp.GoodCount = (int)gReturnServers1[lowerToken];
						if(returnServers1.Contains(key))myp.SpamCount = (int)returnServers1[key];
						break;
					case NAMES:
						if(gNames.Contains(lowerToken)) myp.GoodCount = (int)gNames[lowerToken];
						if(names.Contains(key)) myp.SpamCount = (int)names[key];
						break;
					case EMAILNAMES:
						if(gEmailNames.Contains(lowerToken)) myp.GoodCount = (int)gEmailNames[lowerToken];
						if(emailNames.Contains(key)) myp.SpamCount = (int)emailNames[key];
						break;
					case RETURNSENDERS:
						if(gReturnSenders.Contains(lowerToken)) myp.GoodCount = (int)gReturnSenders[lowerToken];
						if(returnSenders.Contains(key)) myp.SpamCount = (int)returnSenders[key];
						break;
					}
				// Unlike checkSubject, the probability is added even when it is 0, and a table
				// value matching no case still adds MyProb's result with default counts.
				myProbList.Add(myp.GetP);
				}
				
		}
		/// <summary>
		/// Splits a host or address exactly as addToServers does, so the keys line up with the
		/// stored ones, then scores each part with checkTables. Unlike addToServers, a value of
		/// "none" is not filtered out here.
		/// </summary>
		private void checkServers(string server, int table) 
		{
			string root="";
			string first="";
			string next="";
			string retSender="";

			if(server.Length > 0)
			{
				// The local part before the first '@' is kept as retSender, but only the
				// RETURNSERVERS case scores it.
				if(server.IndexOf("@") > 0) 
				{
					
					string [] addressParts = server.Split('@');
					server = addressParts[1].Trim();
					retSender = addressParts[0];
				}
				string [] tokens = server.Split('.');
				if(tokens.Length-1 >=0) root = tokens[tokens.Length-1].Trim();
				if(tokens.Length-2 >=0) first = tokens[tokens.Length-2].Trim();
				if(tokens.Length-3 >= 0) 
				{
					for(int i=tokens.Length-3;i >= 0;i--)
					{
						next = tokens[i].Trim() + "." + next;
					}
				}
				// Cases other than these three add no tokens.
				switch(table) 
				{
					case SERVERS:
						if(root.Length > 0) this.checkTables(root,ROOTSERVERS);
						if(first.Length > 0) this.checkTables(first,SERVERS);
						if(next.Length > 0) this.checkTables(next,SERVERS1);
						break;
					case LASTSERVERS:
						if(root.Length > 0) this.checkTables(root,ROOTLASTSERVERS);
						if(first.Length > 0) this.checkTables(first,LASTSERVERS);
						if(next.Length > 0) this.checkTables(next,LASTSERVERS1);
						break;
					case RETURNSERVERS:
						if(root.Length > 0) this.checkTables(root,ROOTRETURNSERVERS);
						if(first.Length > 0) this.checkTables(first,RETURNSERVERS);
						if(next.Length > 0) this.checkTables(next,RETURNSERVERS1);
						if(retSender.Length > 0) this.checkTables(retSender,RETURNSENDERS);
						break;
				}

			}
		}
		/// <summary>
		/// Creates the connection, the adapter with its four commands, and the typed dataset. The
		/// connection string assigned here is replaced by loadAllTables before any query runs.
		/// </summary>
		private void InitializeComponents()
		{
			this.myConnection = new System.Data.OleDb.OleDbConnection();
			myBeyAdapter = new System.Data.OleDb.OleDbDataAdapter();
			oleDbDeleteCommand1 = new System.Data.OleDb.OleDbCommand();
			oleDbInsertCommand1 = new System.Data.OleDb.OleDbCommand();
			oleDbSelectCommand1 = new System.Data.OleDb.OleDbCommand();
			oleDbUpdateCommand1 = new System.Data.OleDb.OleDbCommand();
			myBeyDataSet1 = new myBeyDataSet();
			// 
			// myConnection
			// 
			this.myConnection.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Password=\"\";User ID=Admin;Data Source=C:\\Progra" +
				"m Files\\Example Vendor\\Data\\knockitV2.mdb;Mode=Share Deny None;Extended Propertie" +
				"s=\"\";Jet OLEDB:System database=\"\";Jet OLEDB:Registry Path=\"\";Jet OLEDB:Database Pas" +
				"sword=\"\";Jet OLEDB:Engine Type=5;Jet OLEDB:Database Locking Mode=0;Jet OLEDB:Global" +
				" Partial Bulk Ops=2;Jet OLEDB:Global Bulk Transactions=1;Jet OLEDB:New Database Pas" +
				"sword=\"\";Jet OLEDB:Create System Database=False;Jet OLEDB:Encrypt Database=False;J" +
				"et OLEDB:Don\'t Copy Locale on Compact=False;Jet OLEDB:Compact Without Replica Repair" +
				"=False;Jet OLEDB:SFP=False";
			// 
			// myBeyAdapter
			// 
			this.myBeyAdapter.DeleteCommand = this.oleDbDeleteCommand1;
			this.myBeyAdapter.InsertCommand = this.oleDbInsertCommand1;
			this.myBeyAdapter.SelectCommand = this.oleDbSelectCommand1;
			// Maps the adapter's default source table name "Table" to "addressStatus". This is why
			// loadAllTables can read the filled rows through Tables["addressStatus"].
			this.myBeyAdapter.TableMappings.AddRange(new System.Data.Common.DataTableMapping[] {
																									new System.Data.Common.DataTableMapping("Table", "addressStatus", new System.Data.Common.DataColumnMapping[] {
																																																						new System.Data.Common.DataColumnMapping("emailAddress", "emailAddress"),
																																																						new System.Data.Common.DataColumnMapping("emailName", "emailName"),
																																																						new System.Data.Common.DataColumnMapping("name", "name"),
																																																						new System.Data.Common.DataColumnMapping("server", "server"),
																																																						new System.Data.Common.DataColumnMapping("status", "status"),
																																																						new System.Data.Common.DataColumnMapping("subject", "subject"),
																																																						new System.Data.Common.DataColumnMapping("lastServer", "lastServer"),
																																																						new System.Data.Common.DataColumnMapping("returnPath", "returnPath")})});
			this.myBeyAdapter.UpdateCommand = this.oleDbUpdateCommand1;
			// 
			// oleDbDeleteCommand1
			// 
			this.oleDbDeleteCommand1.CommandText = @"DELETE FROM addressStatus WHERE (emailAddress = ?) AND (emailName = ? OR ? IS NULL AND emailName IS NULL) AND (lastServer = ? OR ? IS NULL AND lastServer IS NULL) AND (name = ? OR ? IS NULL AND name IS NULL) AND (returnPath = ? OR ? IS NULL AND returnPath IS NULL) AND (server = ? OR ? IS NULL AND server IS NULL) AND (subject = ? OR ? IS NULL AND subject IS NULL)";
			// Each nullable column in the WHERE clause is matched either by equal value or by both
			// sides being NULL. That takes two parameters per column, both bound to the Original
			// row version and added in the same order as the ? marks.
			this.oleDbDeleteCommand1.Connection = this.myConnection;
			this.oleDbDeleteCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_emailAddress", System.Data.OleDb.OleDbType.VarWChar, 150, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "emailAddress", System.Data.DataRowVersion.Original, null));
			this.oleDbDeleteCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_emailName", System.Data.OleDb.OleDbType.VarWChar, 64, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "emailName", System.Data.DataRowVersion.Original, null));
			this.oleDbDeleteCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_emailName1", System.Data.OleDb.OleDbType.VarWChar, 64, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "emailName", System.Data.DataRowVersion.Original, null));
			this.oleDbDeleteCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_lastServer", System.Data.OleDb.OleDbType.VarWChar, 64, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "lastServer", System.Data.DataRowVersion.Original, null));
			this.oleDbDeleteCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_lastServer1", System.Data.OleDb.OleDbType.VarWChar, 64, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "lastServer", System.Data.DataRowVersion.Original, null));
			this.oleDbDeleteCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_name", System.Data.OleDb.OleDbType.VarWChar, 50, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "name", System.Data.DataRowVersion.Original, null));
			this.oleDbDeleteCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_name1", System.Data.OleDb.OleDbType.VarWChar, 50, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "name", System.Data.DataRowVersion.Original, null));
			this.oleDbDeleteCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_returnPath", System.Data.OleDb.OleDbType.VarWChar, 100, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "returnPath", System.Data.DataRowVersion.Original, null));
			this.oleDbDeleteCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_returnPath1", System.Data.OleDb.OleDbType.VarWChar, 100, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "returnPath", System.Data.DataRowVersion.Original, null));
			this.oleDbDeleteCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_server", System.Data.OleDb.OleDbType.VarWChar, 64, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "server", System.Data.DataRowVersion.Original, null));
			this.oleDbDeleteCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_server1", System.Data.OleDb.OleDbType.VarWChar, 64, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "server", System.Data.DataRowVersion.Original, null));
			this.oleDbDeleteCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_subject", System.Data.OleDb.OleDbType.VarWChar, 250, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "subject", System.Data.DataRowVersion.Original, null));
			this.oleDbDeleteCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_subject1", System.Data.OleDb.OleDbType.VarWChar, 250, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "subject", System.Data.DataRowVersion.Original, null));
			// 
			// oleDbInsertCommand1
			// 
			this.oleDbInsertCommand1.CommandText = "INSERT INTO addressStatus(emailAddress, emailName, name, server, status, subject, " +
				"lastServer, returnPath) VALUES (?, ?, ?, ?, ?, ?, ?, ?)";
			// Positional parameters, added in the same order as the column list in the INSERT
			// text.
			this.oleDbInsertCommand1.Connection = this.myConnection;
			this.oleDbInsertCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("emailAddress", System.Data.OleDb.OleDbType.VarWChar, 150, "emailAddress"));
			this.oleDbInsertCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("emailName", System.Data.OleDb.OleDbType.VarWChar, 64, "emailName"));
			this.oleDbInsertCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("name", System.Data.OleDb.OleDbType.VarWChar, 50, "name"));
			this.oleDbInsertCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("server", System.Data.OleDb.OleDbType.VarWChar, 64, "server"));
			this.oleDbInsertCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("status", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(10)), ((System.Byte)(0)), "status", System.Data.DataRowVersion.Current, null));
			this.oleDbInsertCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("subject", System.Data.OleDb.OleDbType.VarWChar, 250, "subject"));
			this.oleDbInsertCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("lastServer", System.Data.OleDb.OleDbType.VarWChar, 64, "lastServer"));
			this.oleDbInsertCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("returnPath", System.Data.OleDb.OleDbType.VarWChar, 100, "returnPath"));
			// 
			// oleDbSelectCommand1
			// 
			this.oleDbSelectCommand1.CommandText = "SELECT emailAddress, emailName, name, server, status, subject, lastServer, return" +
				"Path FROM addressStatus WHERE (status = ?)";
			// This text and its status parameter are the initial select. loadAllTables overwrites
			// CommandText with its own queries before each Fill.
			this.oleDbSelectCommand1.Connection = this.myConnection;
			this.oleDbSelectCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("status", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(10)), ((System.Byte)(0)), "status", System.Data.DataRowVersion.Current, null));
			// 
			// oleDbUpdateCommand1
			// 
			this.oleDbUpdateCommand1.CommandText = @"UPDATE addressStatus SET emailAddress = ?, emailName = ?, name = ?, server = ?, status = ?, subject = ?, lastServer = ?, returnPath = ? WHERE (emailAddress = ?) AND (emailName = ? OR ? IS NULL AND emailName IS NULL) AND (lastServer = ? OR ? IS NULL AND lastServer IS NULL) AND (name = ? OR ? IS NULL AND name IS NULL) AND (returnPath = ? OR ? IS NULL AND returnPath IS NULL) AND (server = ? OR ? IS NULL AND server IS NULL) AND (subject = ? OR ? IS NULL AND subject IS NULL)";
			this.oleDbUpdateCommand1.Connection = this.myConnection;
			this.oleDbUpdateCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("emailAddress", System.Data.OleDb.OleDbType.VarWChar, 150, "emailAddress"));
			this.oleDbUpdateCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("emailName", System.Data.OleDb.OleDbType.VarWChar, 64, "emailName"));
			this.oleDbUpdateCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("name", System.Data.OleDb.OleDbType.VarWChar, 50, "name"));
			this.oleDbUpdateCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("server", System.Data.OleDb.OleDbType.VarWChar, 64, "server"));
			this.oleDbUpdateCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("status", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(10)), ((System.Byte)(0)), "status", System.Data.DataRowVersion.Current, null));
			this.oleDbUpdateCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("subject", System.Data.OleDb.OleDbType.VarWChar, 250, "subject"));
			this.oleDbUpdateCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("lastServer", System.Data.OleDb.OleDbType.VarWChar, 64, "lastServer"));
			this.oleDbUpdateCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("returnPath", System.Data.OleDb.OleDbType.VarWChar, 100, "returnPath"));
			// The first eight parameters carry the new values from the Current row version. These
			// Original ones fill the WHERE clause, paired for the nullable columns as in the
			// delete command.
			this.oleDbUpdateCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_emailAddress", System.Data.OleDb.OleDbType.VarWChar, 150, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "emailAddress", System.Data.DataRowVersion.Original, null));
			this.oleDbUpdateCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_emailName", System.Data.OleDb.OleDbType.VarWChar, 64, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "emailName", System.Data.DataRowVersion.Original, null));
			this.oleDbUpdateCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_emailName1", System.Data.OleDb.OleDbType.VarWChar, 64, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "emailName", System.Data.DataRowVersion.Original, null));
			this.oleDbUpdateCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_lastServer", System.Data.OleDb.OleDbType.VarWChar, 64, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "lastServer", System.Data.DataRowVersion.Original, null));
			this.oleDbUpdateCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_lastServer1", System.Data.OleDb.OleDbType.VarWChar, 64, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "lastServer", System.Data.DataRowVersion.Original, null));
			this.oleDbUpdateCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_name", System.Data.OleDb.OleDbType.VarWChar, 50, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "name", System.Data.DataRowVersion.Original, null));
			this.oleDbUpdateCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_name1", System.Data.OleDb.OleDbType.VarWChar, 50, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "name", System.Data.DataRowVersion.Original, null));
			this.oleDbUpdateCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_returnPath", System.Data.OleDb.OleDbType.VarWChar, 100, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "returnPath", System.Data.DataRowVersion.Original, null));
			this.oleDbUpdateCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_returnPath1", System.Data.OleDb.OleDbType.VarWChar, 100, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "returnPath", System.Data.DataRowVersion.Original, null));
			this.oleDbUpdateCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_server", System.Data.OleDb.OleDbType.VarWChar, 64, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "server", System.Data.DataRowVersion.Original, null));
			this.oleDbUpdateCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_server1", System.Data.OleDb.OleDbType.VarWChar, 64, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "server", System.Data.DataRowVersion.Original, null));
			this.oleDbUpdateCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_subject", System.Data.OleDb.OleDbType.VarWChar, 250, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "subject", System.Data.DataRowVersion.Original, null));
			this.oleDbUpdateCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_subject1", System.Data.OleDb.OleDbType.VarWChar, 250, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "subject", System.Data.DataRowVersion.Original, null));
			// 
			// myBeyDataSet1
			// 
			this.myBeyDataSet1.DataSetName = "myBeyDataSet";
			// Fixes the dataset locale to en-US, so culture-dependent comparisons in the dataset
			// do not follow the machine's settings.
			this.myBeyDataSet1.Locale = new System.Globalization.CultureInfo("en-US");
			this.myBeyDataSet1.Namespace = "http://www.tempuri.org/myBeyDataSet.xsd";
		}
		/// <summary>
		/// True once any row failed to load in loadAllTables, and it stays true for the life of the
		/// instance.
		/// </summary>
		public bool DbErrorFlag
		{
			get { return dbErrorFlag;} 
		}
	}
}
