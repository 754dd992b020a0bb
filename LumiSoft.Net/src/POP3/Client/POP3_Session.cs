/*
 * Sorts the messages waiting in a POP3 mailbox by sender, using a local Jet database of known
 * addresses, server rules and secret phrases. CreateTranslatedMessageList drives each run: it
 * reads the top of every message through myClient, builds an Email per message in newEmails, has
 * processStatus decide and store each sender's action, then parseEmailActions splits the mail into
 * accept, deny, delete and pending tables. Accepted messages are added to the caller's event list.
 * A notice file listing first-time pending senders can also be added, notifications are handed to
 * a background responder, and denied or deleted messages are removed from the server. The setters
 * (MyClient, MessageList, MyDataPath, flags) must be assigned before a run, and the hashtables and
 * counters carry state between these steps.
 */
using System;
using System.IO;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Net.Mail;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Data.OleDb;
using System.Windows.Forms;
using Microsoft.Win32;

using LumiSoft.Net.POP3.Client;
using LumiSoft.Net.POP3.Server;


namespace LumiSoft.Net.POP3.Client
{
	/// <summary>
	/// Summary description for POP3_Session.
	/// </summary>

	public class POP3_Session
	{



		// POP3 Session Class implements all the logic for handling an incoming POP3
		// session.  The class receives all incoming client requests from the POP3 Server
		// and responds appropriately, making use of data stored in its local data files
		// to store local, new, and pending addresses and their appropriate actions.

		// Declare constants here:
		const int ADD = 1;
		const int REPLACE = 0;
		/// <summary>
		/// Action codes held by each Email and stored as integers in the status column of
		/// addressStatus; statusString and getDisplayStatus map them back to text and display
		/// choices.
		/// </summary>
		const int ACCEPT = 100;
		const int DENY = 200;
		const int PENDING = 300;
		const int DELETE = 400;
		const int LISTSERV = 500;
		const int ACCEPTONCE = 600;
		/// <summary>
		/// Upper bound for the registry counter read by createListServList; once the counter
		/// reaches it, no more list-server scans are started.
		/// </summary>
		const int CREATE_LISTCOUNT_MAX = 10;

		/// <summary>
		/// Action of an Email that no rule has decided yet; processStatus only evaluates mail whose
		/// action is still NONE.
		/// </summary>
		const int NONE = -1;
		const int ERROR = -100;
		/// <summary>
		/// Subject header lines are cut to this many characters, including the "Subject:" prefix,
		/// before they are stored.
		/// </summary>
		const int MAX_SUBJECT_LENGTH = 200;

		const string CRLF = "\r\n";
		/// <summary>
		/// Column width for the sender address in the status log lines.
		/// </summary>
		const int ADDRESSPAD = 30;




		/// <summary>
		/// When true, pending mail is scored by spamKiller, which must be assigned through
		/// SpamKiller before a run with this flag on.
		/// </summary>
		private bool useSpamKillerFlag = true;
		// Declare objects and variables:

		// Create connections and adapters for manipulating local data stores
		private System.Data.OleDb.OleDbConnection mySessionConnection;
		/// <summary>
		/// Paired with an OleDbCommandBuilder in processStatus, which derives the update commands
		/// from this select so updateAddressTable can write edited rows back.
		/// </summary>
		private System.Data.OleDb.OleDbDataAdapter mySessionAddressAdapter;

		// Declare objects here:
		private POP3_MessagesInfo messageList = new POP3_MessagesInfo();
		/// <summary>
		/// Every parsed message of the run, keyed by message number; adding the same number twice
		/// throws, so the table must be emptied (ReleaseAll) between runs over the same mailbox.
		/// </summary>
		public Hashtable newEmails = new Hashtable();
		/// <summary>
		/// The next four tables are filled by parseEmailActions from the action of each Email in
		/// newEmails, keyed the same way.
		/// </summary>
		private Hashtable denyEmails = new Hashtable();
		private Hashtable acceptEmails = new Hashtable();
		private Hashtable pendingEmails = new Hashtable();
		private Hashtable deleteEmails = new Hashtable();
		/// <summary>
		/// Secret phrases from secretTable keyed by id; a subject containing any of them turns a
		/// pending sender into an accepted one.
		/// </summary>
		private Hashtable secrets = new Hashtable();
		/// <summary>
		/// Mail-server and list-server names mapped to their status text; checkServersHashAction
		/// reads "accept" as ACCEPT and any other stored text as DENY.
		/// </summary>
		private Hashtable servers = new Hashtable();
		private Hashtable listServs = new Hashtable();
		/// <summary>
		/// Address mapped to subject for each first-time pending sender; it feeds the notice file
		/// and the notification thread.
		/// </summary>
		private Hashtable newSenders = new Hashtable();
		private Hashtable displayOptions = new Hashtable();
		private string illegalString = "";
		private bool registered = false;
		private bool validTrial = true;
		private bool stealthMode = false;
		private bool invisibleMode = false;
		private string myDataPath = "";
		/// <summary>
		/// Stamped into each new address row and into the notice subject; processStatus regenerates
		/// it once per run, so all rows added in one run share one code.
		/// </summary>
		private string knockDeleteCode = "";
		/// <summary>
		/// Character count of the last notice written by sendUserMessage, reported to the caller as
		/// the size of the "message1" entry.
		/// </summary>
		private int localFileSize = 1458;
		private POP3_Client myClient;
		private StatusForm myStatus = new StatusForm();
		private DataSet myDataSet;
		private int totalEmailCount = 0;
		private int totalAcceptedCount = 0;
		private int totalDeniedCount = 0;
		private int totalPendingCount = 0;
		/// <summary>
		/// Message number the next run starts from; the LastEmailCount getter clamps it, but
		/// CreateTranslatedMessageList reads the field directly.
		/// </summary>
		private int lastEmailCount = 0;
		private int deleteWordCount = 1;
		private int subjectDeleteMatchCount = 1;
		/// <summary>
		/// Turned off by createListServList once the registry counter reaches CREATE_LISTCOUNT_MAX,
		/// so this instance stops starting new scans.
		/// </summary>
		private bool createListServerListFlag = true;
		private bool notifyFlag = true;
		private bool notifyKnockFlag = true;
		private string mySecret = "";
		private bool requireSecret = false;
		private string userName = "promo";
		private string emailAddress = "";
		private string senderSubject = "";
		private string[] dnsServers = new string[] {"203.0.113.2"};
		/// <summary>
		/// Passed unchanged to AutoResponse for its notification batching.
		/// </summary>
		private int groupSize = 1;
		private string smartHost = "";
		private bool useSmartHost = false;
		private bool phraseFilterFlag = false;
		/// <summary>
		/// Spam probability at or above which a pending sender becomes DELETE; with 0.99, a score
		/// of 0.995 deletes and 0.98 leaves the mail pending.
		/// </summary>
		private double spamThreshold = 0.99;
		private bool popLoggingFlag = false;
		private LoggingInfo myLogger;
		private bool dbErrorFlag = false;
		/// <summary>
		/// Display switches consulted by getDisplayStatus to decide which outcomes reach the log.
		/// </summary>
		private bool displayAll = true;
		private bool displayAccept = true;
		private bool displayPending = true;
		private bool displayDenied = true;
		private bool displayNewPending = true;
		private bool displayAllNew = true;
		/// <summary>
		/// Upper-case phrases loaded from Subjects.xml; it is only built when phraseFilterFlag is
		/// on.
		/// </summary>
		private ArrayList subjectList;
		private Regex myExpression;
		private Match myMatches;
		private AutoSpamKiller spamKiller;
		/// <summary>
		/// Matches a dotted IPv4 address with each part limited to 0–255; only the first match of
		/// each header line is collected.
		/// </summary>
		private string ipPattern = @"([01]?\d\d?|2[0-4]\d|25[0-5])\.([01]?\d\d?|2[0-4]\d|25[0-5])\.([01]?\d\d?|2[0-4]\d|25[0-5])\.([01]?\d\d?|2[0-4]\d|25[0-5])";

		public bool DisplayAll   { set { displayAll   = value; } }
		public bool DisplayAccept { set { displayAccept = value; } }
		public bool DisplayPending { set { displayPending = value; } }
		public bool DisplayDenied { set { displayDenied = value; } }
		public bool DisplayNewPending { set { displayNewPending = value; } }
		public bool DisplayAllNew { set { displayAllNew = value; } }
		public bool DbErrorFlag { get { return dbErrorFlag; } }

		/// <summary>
		/// Any assigned value clears the per-run tables; servers is left alone, and it is rebuilt
		/// by loadServersHashtable on the next run.
		/// </summary>
		public bool ReleaseAll 
		{
			set
			{
				newEmails.Clear();
				denyEmails.Clear();
				acceptEmails.Clear();
				deleteEmails.Clear();
				pendingEmails.Clear();
				secrets.Clear();
				listServs.Clear();
				newSenders.Clear();
			}
		}

		public LoggingInfo MyLogger { set { myLogger = value; } }
		public bool PopLoggingFlag	{ set { popLoggingFlag = value; } }
		public double SpamThreshold { set { spamThreshold = value; } }
		public AutoSpamKiller SpamKiller { set { spamKiller = value; } }
		public bool UseSpamKillerFlag { set { useSpamKillerFlag = value; } }
		public bool PhraseFilterFlag { set { phraseFilterFlag = value; } }
		public string SmartHost { set { smartHost = value; } }
		public bool UseSmartHost { set { useSmartHost = value; } }
		public int GroupSize { set { groupSize = value; } }
		public string[] DnsServers { set { dnsServers = value; } }
		// public properties (SET)
		public bool RequireSecret
		{
			// Switching the requirement off also clears the secret, so the notice subject then
			// carries no secret text.
			set
			{
				requireSecret = value;
				if(!requireSecret)
					mySecret = "";
			}
		}
		public string Secret { set { mySecret    = value; } }
		public string SenderSubject { set { senderSubject  = value; } }
		public string EmailAddress { set { emailAddress = value; } }
		public string UserName { set { userName = value; } }
		public bool NotifyKnockFlag { set { notifyKnockFlag = value; } }
		public bool NotifyFlag { set { notifyFlag = value; } }
		public int DeleteWordCount { set { deleteWordCount = value; } }
		public int SubjectDeleteMatchCount { set { subjectDeleteMatchCount = value; } }
		public string KnockDeleteCode
		{
			get { return knockDeleteCode; }
			set
			{
				// The assigned value is not used: each assignment builds a new code from a fixed
				// prefix and the current local time, formatted per the current culture, with '/',
				// ':' and spaces removed.
				knockDeleteCode = "KnockDeleteCode" + DateTime.Now.ToString();
				knockDeleteCode = knockDeleteCode.Replace("/","");
				knockDeleteCode = knockDeleteCode.Replace(":","");
				knockDeleteCode = knockDeleteCode.Replace(" ","");
			}
		}
		public int LastEmailCount 
		{ 
			get 
			{ 
				// Returns the stored count only while it lies between 1 and the number of messages
				// seen in the last run, and 0 otherwise.
				if(lastEmailCount > 0 && lastEmailCount <= totalEmailCount)
					return lastEmailCount;
				else
					return 0;
			}
			set { lastEmailCount = value; } 
		}
		public bool UpdateLastEmailCounter
		{ 
			set 
			{
				// Any assigned value stores the count of mail neither accepted nor denied, e.g. 10
				// messages with 3 accepted and 2 denied gives 5; delete-marked mail is not
				// subtracted.
				lastEmailCount = totalEmailCount - acceptEmails.Count - denyEmails.Count;
			}
		}
		public string MyDataPath { set { myDataPath = value; } }
		public bool Registered { set { registered = value; } }
		public bool ValidTrial { set { validTrial = value; } }
		public bool StealthMode { set { stealthMode = value; } }
		public bool InvisibleMode { set { invisibleMode  = value; } }
		public string IllegalString 
		{
			set 
			{
				// A null assignment is ignored, so the previous set of illegal characters stays.
				if(value != null)
					illegalString = value;
			}
		}


		// public properties (GET)
		public POP3_Client MyClient 
		{ 
			get{ return myClient; }
			set { myClient = value; }
		}

		public POP3_MessagesInfo MessageList 
		{ 
			get { return messageList; } 
			set { messageList = value; }
		}

		public string Result
		{
			get 
			{ 
				// Summary text built from the counters set by parseEmailActions and processStatus
				// during the last run.
				return "Total = " + totalEmailCount.ToString() + "    Accepted = " + totalAcceptedCount.ToString() +
					   "\r\nDenied = " + totalDeniedCount.ToString() + "    Pending = " + totalPendingCount.ToString();
			}
		}



		// Class constructor
		public POP3_Session()
		{
			
		}

		/// <summary>
		/// Main entry point for a run; myClient must be connected, messageList filled and
		/// myDataPath set first. It parses every message from the start position, then calls
		/// processStatus, parseEmailActions, the accept listing, notice and notification steps, and
		/// finally deletes bad mail, and that order matters because each step reads tables the
		/// previous one filled.
		/// </summary>
		public void CreateTranslatedMessageList(GetMessagesInfo_EventArgs e)
		{
			ASCIIEncoding asciiEncoding = new ASCIIEncoding();
			myStatus = new StatusForm();
			myStatus.ProgressMaxValue = messageList.Count;
			myStatus.ProgressMinValue = 1;
			myStatus.TotalMessages = messageList.Count;
			myStatus.Show();

			totalEmailCount = messageList.Count;
			// Messages below lastEmailCount are skipped; a start below 1 becomes 1, and a start
			// beyond the message count leaves the loop empty.
			int start = lastEmailCount;
			if(start < 1)
				start = 1;

			// Walks messages from start up to the server's count; message j is list slot j - 1.
			for(int i = messageList.Count,j = start; j <= i; j++)
			{
				// Update Status window
				myStatus.ProgressCurrentValue = j;
				myStatus.CurrentNumber = j;
				myStatus.Refresh();

				// Set-up a new email for each message, and process the message
				Email myEmail = new Email();
				myEmail.IllegalChars = illegalString;
				// Parse and populate each email addresses structured data information
				myEmail.MessageNumber = messageList.Messages[j - 1].MessageNr;
				myEmail.MessageSize = (int)messageList.Messages[j - 1].MessageSize;
				myExpression = new Regex(ipPattern);

				// The returned bytes are decoded as ASCII, so any non-ASCII header byte turns into
				// '?'.
				byte[] messageWithHeader = myClient.GetTopOfMessage(myEmail.MessageNumber,1);
				string allIpAddresses = "";
				string lineInHeader = asciiEncoding.GetString(messageWithHeader);
				int lastPoint = 0;
				// Splits the text on CRLF; a blank line makes IndexOf return lastPoint itself,
				// which ends the loop at the header/body boundary, and a missing CRLF (-1) ends it
				// too.
				int nextPoint = lineInHeader.IndexOf(CRLF);
				string lineData = "";
				while((nextPoint > lastPoint) && (nextPoint <= lineInHeader.Length))
				{
					lineData = lineInHeader.Substring(lastPoint,nextPoint - lastPoint);
					// Only the first address on each line is kept; the list is attached to the
					// Email when the Subject line is reached, so addresses on later header lines
					// are not stored.
					myMatches = Regex.Match(lineData, ipPattern);
					if (myMatches.Success)
						allIpAddresses += " " + myMatches.Value;

					// Continuation lines of folded headers start with other text and so fall
					// through the switch unchanged.
					string[] line = lineData.Trim().Split(' ');
					switch(line[0].ToUpper())
					{
						case "TO:":
							break;
						case "RETURN-PATH:":
							// Fills the return path only while the Email still holds "None", so
							// the first usable Return-Path line wins.
							if(line.Length > 1 && myEmail.ReturnPath == "None")
							{
								myEmail.ReturnPath = line[1].ToLower().Trim();
							}
							break;
						case "RECEIVED:":
							// Takes the host after "from" in the first matching Received line
							// that holds one.
							if(line.Length > 2 && line[1].ToUpper() == "FROM" && myEmail.ListServer == "None")
							{
								myEmail.ListServer = line[2];
							}
							break;
						case "FROM:":
							// Passes everything after "From:" to SetAddress, which fills the
							// address and name fields of the Email.
							myEmail.SetAddress(lineData.Substring(line[0].Length,lineData.Length - line[0].Length));
							break;
						case "SUBJECT:":
							// Subject lines are cut to MAX_SUBJECT_LENGTH characters, prefix included,
							// before the prefix is removed.
							if(lineData.Length > MAX_SUBJECT_LENGTH)
								lineData = lineData.Substring(0,MAX_SUBJECT_LENGTH);
							// Keeps the text after the prefix with its leading space, e.g.
							// "Subject: Hello" stores " Hello".
							myEmail.Subject = lineData.Substring(line[0].Length,lineData.Length - line[0].Length);
							myEmail.IpAddresses = checkIpAddresses(allIpAddresses);
							break;
					}
					lastPoint = nextPoint + 2;
					nextPoint = lineInHeader.IndexOf(CRLF,lastPoint);
				}

				// Put the default Email structure in to the "new Emails" Hashtable object
				newEmails.Add(myEmail.MessageNumber,myEmail);
			}
			// close Message Status Display-
			myStatus.Close();

			// Examine the local databases for each email address
			processStatus();

			// Create the Deny, Accept, Pending and Listserv Hashtables
			parseEmailActions();

			// Call the user action methods for appropriate actions
			// ACCEPT processing, fill in the POP Data Structure

			IDictionaryEnumerator emailEnum = acceptEmails.GetEnumerator();
			while(emailEnum.MoveNext())
			{
				e.Messages.AddMessage( ((Email)emailEnum.Value).MessageNumber.ToString(),((Email)emailEnum.Value).MessageSize);
			}


			// Create list of New Senders not received for notifications
			newSenders = createEmailList();
			// send pending Message to User
			if(sendUserMessage(newSenders))
				e.Messages.AddMessage("message1",localFileSize,myDataPath.Replace("Data","Messages"));
			if(notifyFlag || notifyKnockFlag)
				sendNotifications(newSenders, groupSize);
			// Runs last, after the accepted list has been handed to the caller.
			deleteBadEmails();
		}

		private string checkIpAddresses(string myIpString)
		{
			string returnValue = "";
			if(myIpString != null && myIpString.Length > 0)
			{
				// Only one pass of double-space replacement is made; empty pieces left by longer
				// runs are skipped by the length test below.
				myIpString = myIpString.Replace("  "," ").Trim();
				Hashtable justIps = new Hashtable();
				foreach(string ip in myIpString.Split(' '))
				{
					if(ip.Trim().Length > 0 && ip.ToLower() != "none")
					{
						if(!justIps.Contains(ip.Trim()))
							justIps.Add(ip.Trim(),1);
					}
				}
				foreach (DictionaryEntry item in justIps)
				{
					returnValue += item.Key.ToString() + ' ';
				}
			}
			if(returnValue.Trim().Length == 0)
				returnValue = "none";
			while(returnValue.Length > 98)
			{
				// Each pass drops everything up to the first space, i.e. one whole address, until
				// the text fits.
				returnValue = returnValue.Substring(returnValue.IndexOf(" ")).Trim();
			}
			return(returnValue.Trim());
		}

		/// <summary>
		/// Collects address and subject of pending mail flagged FirstTime. A second pending message
		/// from the same new sender throws on Add, and the catch ends the walk with only the
		/// senders gathered so far.
		/// </summary>
		private Hashtable createEmailList()
		{
			Hashtable newSenders = new Hashtable();
			if(pendingEmails != null && pendingEmails.Count > 0)
			{
				try
				{
					IDictionaryEnumerator pEnum = pendingEmails.GetEnumerator();
					while(pEnum.MoveNext())
					{
						if(((Email)pEnum.Value).FirstTime)
							newSenders.Add(((Email)pEnum.Value).Address, ((Email)pEnum.Value).Subject);
					}
				}
				catch (Exception)
				{
				}
			}
			return newSenders;
		}

		/// <summary>
		/// Reads the schema file first and then the data file into a DataSet and returns the
		/// upper-cased "phrase" column of the Phrases table. On any failure a message box is shown
		/// and the phrases read so far, usually none, are returned.
		/// </summary>
		private ArrayList createSubjectList()
		{
			ArrayList returnValue = new ArrayList();
			DataSet myDataSet =  new DataSet();
			FileStream fs = null;
			try
			{
				fs = new FileStream(myDataPath + "Subjects.xsd", FileMode.Open,
					FileAccess.Read, FileShare.Read);
				myDataSet.ReadXmlSchema(fs);
				fs.Close();
				fs = new FileStream(myDataPath + @"Subjects.xml", FileMode.Open,
					FileAccess.Read, FileShare.ReadWrite);
				myDataSet.ReadXml(fs);
				fs.Close();
                
				if(myDataSet != null)
				{
					foreach(DataRow row in myDataSet.Tables["Phrases"].Rows)
					{
						returnValue.Add(((string)row["phrase"]).ToUpper());
					}
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show("error = " + ex.Message);
			}
			finally
			{
				if(fs != null)
					fs.Close();
			}

			return returnValue;
		}


		/// <summary>
		/// Writes a plain-text notice listing each new sender, padded to 35 characters, next to its
		/// subject, and returns true only when the list is not empty and the file was written. The
		/// subject line carries the secret (empty unless a secret is required) and the current
		/// knockDeleteCode.
		/// </summary>
		private bool sendUserMessage(Hashtable myEmailList)
		{
			bool returnValue = false;
			try
			{
				string headerString = "";
				if(!requireSecret)
					mySecret = "";

				if(myEmailList != null && myEmailList.Count > 0)
				{
					string line1 = "Return-Path: <notify@mailbox.example>";
					string line2 = "From: \"KnockKnock\"  <notify@mailbox.example>";
					string line3 = "To: \"" + userName + "\" <" + emailAddress + ">";
					string line4 = "Subject: New senders are Knocking on " + userName + "'s Mailbox" + " " + mySecret + "  " + knockDeleteCode;
					// RFC 1123 date in UTC with invariant formatting, as mail headers expect.
					string line5 = "Date: " + DateTime.Now.ToUniversalTime().ToString("r", DateTimeFormatInfo.InvariantInfo);
					string line6 = "Content-Type: text/plain";
					string line7 = "Content-Transfer-Encoding: 7bit";
					string line8 = "MIME-Version: 1.0";
					string line9 = "MailBox " + userName +  "\r\nThe following email addresses are new, and have been placed in your pending\r\n" +
						"database awaiting your approval. KnockKnock instructions follow your message. " +
						"\r\n-----------------------------------------------------------------------------\r\n";
					string message = "";
					message = "\r\nKnockKnock Instructions" +
						"\r\n------------------------------------------------------------------------"+
						"\r\nTo enable any address you can use Manage addresses, Quick Control" +
						"\r\nor send any user an email and they will automatically be enabled" +
						"\r\n" +
						"\r\nTo use the auto delete feature, accept all desired addresses by " +
						"\r\nany of the above methods, then" +
						"\r\n" +
						"\r\nReply to this message To DELETE all other senders in this list, " +
						"\r\n------------------------------------------------------------------------";

					ICollection keyCol = myEmailList.Keys;

					// Iterate through the keys
					foreach (object key in keyCol)
					{
						line9 += CRLF + key.ToString().PadRight(35) + " " + (string)myEmailList[key];
					}
					message = line9 + "\r\n\r\n" + message;
					// Headers are joined in the order Return-Path, From, To, Subject, Date,
					// MIME-Version, Content-Type, Content-Transfer-Encoding, followed by a blank
					// line and the body.
					headerString = line1 + CRLF + line2 + CRLF + line3 + CRLF + line4 + CRLF + line5 + CRLF + line8 + CRLF + line6 + CRLF + line7 + CRLF;
					message = headerString + CRLF + message + CRLF;
					try
					{
						// The file goes to the data path with "Data" replaced by "Messages", the
						// folder that the client is given.
						string messageFilePath = myDataPath.Replace("Data","Messages") + "message1";
						StreamWriter sw = new StreamWriter(messageFilePath, false);
						sw.Write(message);
						sw.Close();
						// Records the character count, which is what the caller is told the
						// message size is.
						localFileSize = message.Length;
						returnValue = true;
					}
					catch (Exception)
					{
					}
				}
				else
					returnValue = false;
			}
			catch (Exception)
			{
				returnValue = false;
			}
			return returnValue;
		}

		/// <summary>
		/// Copies the session settings into an AutoResponse and starts its thread; the sender table
		/// is passed by reference, not copied.
		/// </summary>
		private void sendNotifications(Hashtable myEmailList, int groupSize)
		{
			AutoResponse newResponse = new AutoResponse();
			newResponse.MyEmailList = myEmailList;
			newResponse.GroupSize = groupSize;
			newResponse.DnsServers = dnsServers;
			newResponse.MyDataPath = myDataPath;
			newResponse.SenderSubject = senderSubject;
			newResponse.EmailAddress = emailAddress;
			newResponse.NotifyFlag = notifyFlag;
			newResponse.NotifyKnockFlag = notifyKnockFlag;
			newResponse.SmartHost = smartHost;
			newResponse.UseSmartHost = useSmartHost;
			newResponse.StartThread();
		}

		/// <summary>
		/// Joins the entries with commas, e.g. {"a","b","c"} gives "a,b,c"; while the result is
		/// still empty, the next entry replaces it, so an empty first entry leaves no leading
		/// comma.
		/// </summary>
		private string getSenderString(string[] senders)
		{
			string returnValue = "";
			for(int i = 0; i < senders.Length; i++)
			{
				if(returnValue=="")
					returnValue = senders[i];
				else
					returnValue = returnValue + "," + senders[i];
			}
			return returnValue;
		}

		/// <summary>
		/// Returns the same array when no entry is empty, otherwise a new shorter array without the
		/// empty strings, e.g. {"a","","b"} becomes {"a","b"}; null entries are not equal to "" and
		/// are kept.
		/// </summary>
		private string[] checkValidSendTo(string[] sendTo)
		{
			int count = 0;
			for (int i = 0; i < sendTo.Length; i++)
			{
				if(sendTo[i] != "")
					count++;	
			}
			if(count != sendTo.Length)
			{
				string[] returnValue = new string[count];
				int j = 0;
				for(int i = 0; i < sendTo.Length; i++)
				{
					if(sendTo[i] != "")
						returnValue[j++] = sendTo[i];
				}
				return returnValue;
			}
			else
				return sendTo;
		}

		/// <summary>
		/// Builds an in-memory addressStatus table and fills it from the database knockitV2.mdb
		/// under myDataPath. It then decides every new Email's action from stored status, server
		/// rules, secrets, phrase filter and spam score, updates or adds the sender's row, and
		/// writes the changes back through updateAddressTable.
		/// </summary>
		private void processStatus()
		{
			try
			{
				// Jet 4.0 OLE DB connection to the Access database in the data folder; Mode=Share
				// Deny None lets other processes open it at the same time.
				mySessionConnection = new System.Data.OleDb.OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Password=\"\";User ID=Admin;Data Source=" + myDataPath + "knockitV2.mdb;Mode=Share Deny None;Extended Properties=\"\";Jet OLEDB:System database=\"\";Jet OLEDB:Registry Path=\"\";Jet OLEDB:Database Password=\"\";Jet OLEDB:Engine Type=5;Jet OLEDB:Database Locking Mode=1;Jet OLEDB:Global Partial Bulk Ops=2;Jet OLEDB:Global Bulk Transactions=1;Jet OLEDB:New Database Password=\"\";Jet OLEDB:Create System Database=False;Jet OLEDB:Encrypt Database=False;Jet OLEDB:Don't Copy Locale on Compact=False;Jet OLEDB:Compact Without Replica Repair=False;Jet OLEDB:SFP=False");
				mySessionAddressAdapter = new System.Data.OleDb.OleDbDataAdapter("SELECT emailAddress, emailName, firstReceivedDate,knockDelete, lastReceivedDate, name, numMessagesReceived, server, status, lastServer, returnPath, subject, ipAddresses FROM addressStatus", mySessionConnection);
				System.Data.OleDb.OleDbCommandBuilder cb = new System.Data.OleDb.OleDbCommandBuilder(mySessionAddressAdapter);
				myDataSet =  new DataSet();
				DataTable table = new DataTable("addressStatus");
				DataColumn column;

				column = new DataColumn("emailAddress");
				column.DataType = System.Type.GetType("System.String");
				table.Columns.Add(column);

				column = new DataColumn("emailName");
				column.DataType = System.Type.GetType("System.String");
				table.Columns.Add(column);

				column = new DataColumn("firstReceivedDate");
				column.DataType = System.Type.GetType("System.DateTime");
				table.Columns.Add(column);

				column = new DataColumn("knockDelete");
				column.DataType = System.Type.GetType("System.String");
				table.Columns.Add(column);

				column = new DataColumn("lastReceivedDate");
				column.DataType = System.Type.GetType("System.DateTime");
				table.Columns.Add(column);

				column = new DataColumn("name");
				column.DataType = System.Type.GetType("System.String");
				table.Columns.Add(column);

				column = new DataColumn("numMessagesReceived");
				column.DataType = System.Type.GetType("System.Int32");
				table.Columns.Add(column);

				column = new DataColumn("server");
				column.DataType = System.Type.GetType("System.String");
				table.Columns.Add(column);

				column = new DataColumn("status");
				column.DataType = System.Type.GetType("System.Int32");
				table.Columns.Add(column);

				column = new DataColumn("subject");
				column.DataType = System.Type.GetType("System.String");
				table.Columns.Add(column);

				column = new DataColumn("lastServer");
				column.DataType = System.Type.GetType("System.String");
				table.Columns.Add(column);

				column = new DataColumn("returnPath");
				column.DataType = System.Type.GetType("System.String");
				table.Columns.Add(column);

				column = new DataColumn("ipAddresses");
				column.DataType = System.Type.GetType("System.String");
				table.Columns.Add(column);

				// The primary key on emailAddress is what makes Rows.Find work below; without it
				// Find throws.
				DataColumn[] myPKCol = new DataColumn[1];
				myPKCol[0] = table.Columns["emailAddress"];
				table.PrimaryKey = myPKCol;

				myDataSet.Tables.Add(table);


				// Skip this entirely if there are no new emails
				if(newEmails.Count > 0)
				{

                    // load secrets
					loadSecretHashtable();
					// load servers
					loadServersHashtable();
					// load subject array
					if(phraseFilterFlag)
					{
						subjectList = createSubjectList();
					}
					// With no phrases loaded the filter is switched off, and it stays off for
					// later runs of this instance.
					if(subjectList == null || subjectList.Count == 0)
						phraseFilterFlag = false;
					// Create enumerator for looping through address lists:
					IDictionaryEnumerator emailEnum = newEmails.GetEnumerator();

					try
					{
						if(createListServerListFlag)
							createListServList();

						// Clears rows from an earlier run before reloading the table, so Find sees
						// only the current database contents.
						myDataSet.Clear();
						mySessionConnection.Open();
						mySessionAddressAdapter.Fill(myDataSet,"addressStatus");
						mySessionConnection.Close();

						// Any assignment generates a fresh code for this run.
						KnockDeleteCode = "newCode";
						// Process all the emails we received from the POP3 server
						while(emailEnum.MoveNext())
						{

							// Get next email and see if it's already in our known Databases
							Email tempEmail = (Email)emailEnum.Value;
							// If we are in RequireSecret mode, check to see if mail came from a
							// Subscriber, and if so, check to see if it's from the administrator
							// if not, set the tempEmail status to Deny.
							if(requireSecret && emailAddress == tempEmail.Address && tempEmail.Subject.ToLower().IndexOf(mySecret.ToLower()) < 0)
							{
								tempEmail.Action = DENY;

							}
							// The email status is NONE by default, so check all others
							if(NONE == tempEmail.Action)
							{
								// Now set the default Action to PENDING
								tempEmail.FirstTime = true;
								tempEmail.Action = PENDING;
								// Get the instance of the datatable row in mySessionDataSet related to the email
								DataRow addressRow = myDataSet.Tables["addressStatus"].Rows.Find(tempEmail.Address);
								// It's new, add the email to your database
								if(addressRow == null)
								{
									tempEmail = checkDefaultServerStatus(tempEmail);
									if(tempEmail.Action == PENDING && checkAllSecrets(tempEmail.Subject))
										tempEmail.Action = ACCEPT;
									if(invisibleMode && tempEmail.Action == PENDING )
										tempEmail.Action = DELETE;
									// Only new senders still PENDING or DENY get a row; new
									// senders accepted by a server rule or secret, or deleted in
									// invisible mode, are not recorded.
									if(tempEmail.Action == PENDING || tempEmail.Action == DENY)
									{
										DataRow newSessionRow = myDataSet.Tables["addressStatus"].NewRow();
										newSessionRow["emailAddress"] = tempEmail.Address;
										newSessionRow["emailName"] = tempEmail.EmailName;
										newSessionRow["name"] = tempEmail.Name;
										newSessionRow["server"] = tempEmail.Server;
										newSessionRow["firstReceivedDate"] = System.DateTime.Today;
										newSessionRow["lastReceivedDate"] = System.DateTime.Today;
										newSessionRow["numMessagesReceived"] = 1;
										newSessionRow["subject"] = tempEmail.Subject;
										newSessionRow["knockDelete"] = knockDeleteCode;
										newSessionRow["lastServer"] = tempEmail.ListServer;
										newSessionRow["returnPath"] = tempEmail.ReturnPath;
										if(tempEmail.IpAddresses.Length > 0)
											newSessionRow["ipAddresses"] = checkIpAddresses(tempEmail.IpAddresses);
										else
											newSessionRow["ipAddresses"] = "none";

										tempEmail.FirstTime = true;

										// A new sender whose subject holds a filtered phrase is
										// deleted outright and left out of the notice.
										if(phraseFilterFlag && tempEmail.Action == PENDING && checkSubjectList(tempEmail.Subject))
										{
											tempEmail.Action = DELETE;
											newSessionRow["status"] = DELETE;
											tempEmail.FirstTime = false;
										}

										if(useSpamKillerFlag && tempEmail.Action == PENDING)
										{
										try
										{
											double spamProbability;
											spamProbability = spamKiller.CheckEmail(tempEmail);
											if(spamProbability >= spamThreshold) tempEmail.Action = DELETE;
											// This log line is written whenever a logger is set,
											// independent of popLoggingFlag.
											if(myLogger != null)
											{
												string message = "";
												// Formats the score to nine characters, e.g. 0.5
												// gives "p = 0.500" and 0.123456 gives "p = 0.123";
												// tiny scores show as "p = 0.001".
												if(spamProbability <= 0.001)
												{
													message = "p = 0.001";
												}
												else if(spamProbability >= spamThreshold)
												{
													message = "p = Spam";
												}
												else
												{
													message = "p = " + spamProbability.ToString();
													if(message.Length < 9)
													{
														message = message.PadRight(9,'0');
													}
													else
													{
														message = message.Substring(0,9);
													}
												}
												if(getDisplayStatus(tempEmail.Action,true) || tempEmail.Action == ACCEPTONCE)
													myLogger.Message = message.PadRight(14) +  tempEmail.Address;
											}
										}
										catch (Exception)
										{
											MessageBox.Show("Database Error, please use Knock Utilites to check for errors");
										}
										}

										
										// The status is written after the phrase and spam checks,
										// so a row can be stored with DELETE.
										newSessionRow["status"] = tempEmail.Action;
										
										// add the row and reference the status code
										myDataSet.Tables["addressStatus"].Rows.Add(newSessionRow);
									}
								}
								// Known Email, so update the status in your POP Component
								else
								{
									// Update your known incoming email address information
									tempEmail.FirstTime = false;
										
									// See if we need to update the latest info
									// Update the number received:
									addressRow["lastReceivedDate"] = System.DateTime.Today;
									// Known sender: the counters are updated whatever the stored
									// status is, and empty ("none") fields are filled from the new
									// mail.
									addressRow["numMessagesReceived"] = (int)addressRow["numMessagesReceived"] + 1;
									// Update the parameter data if we can:
									if(tempEmail.ReturnPath.ToLower() != "none")
									{
										addressRow["returnPath"] = tempEmail.ReturnPath;
									}
									if(((string)addressRow["lastServer"]).ToLower() == "none" && tempEmail.ListServer.Length > 0)
									{
										addressRow["lastServer"] = tempEmail.ListServer;
									}
									if(((string)addressRow["subject"]).ToLower() == "none" && tempEmail.Subject.Length > 0)
									{
										addressRow["subject"] = tempEmail.Subject;
									}
									if(((string)addressRow["name"]).ToLower() == "none" && tempEmail.Name.Length > 0)
									{
										addressRow["name"] = tempEmail.Name;
									}
									if(addressRow["ipAddresses"] == DBNull.Value)
									{
										addressRow["ipAddresses"] = checkIpAddresses(tempEmail.IpAddresses);
									}
									else
									{
										// New addresses are merged with the stored ones and capped
										// to 98 characters by checkIpAddresses.
										addressRow["ipAddresses"] = checkIpAddresses((string)addressRow["ipAddresses"] + " " + tempEmail.IpAddresses);
									}
									// Act on the previously processed data, if it's pending...
									if((int)addressRow["status"] == PENDING)
									{
										// Only senders still pending are re-evaluated; unlike a
										// new sender, a phrase match here gives DENY rather than
										// DELETE.
										tempEmail = checkDefaultServerStatus(tempEmail);
										if(tempEmail.Action == PENDING && checkAllSecrets(tempEmail.Subject))
											tempEmail.Action = ACCEPT;
										if(invisibleMode && tempEmail.Action == PENDING )
											tempEmail.Action = DELETE;
										if(tempEmail.Action == PENDING && phraseFilterFlag && checkSubjectList(tempEmail.Subject))
											tempEmail.Action = DENY;
										if(useSpamKillerFlag && tempEmail.Action == PENDING)
										{
											try
											{
												double spamProbability;
												spamProbability = spamKiller.CheckEmail(tempEmail);
												if(spamProbability >= spamThreshold) tempEmail.Action = DELETE;
												if(popLoggingFlag && myLogger != null)
												{
													double tempProb = spamProbability;
													if(tempProb < 0.001) tempProb = 0.001;
													string message = tempProb.ToString();
													if(message.Length > 1)
													{
														// Fixes the score to 5 characters, for example
														// 0.123456 becomes "0.123" and 0.5 becomes "0.500".
														message = message.PadRight(5,'0').Substring(0,5);
													}
													else
														message = message + ".000";
													if(tempProb >= spamThreshold)
													{
														message = "p = Spam";
													}
													else
													{
														message = "p = " + message;
													}
													if(getDisplayStatus(tempEmail.Action,false) || tempEmail.Action == ACCEPTONCE)
														myLogger.Message = message.PadRight(12) +  tempEmail.Address;
												}
											}
											catch (Exception)
											{
												MessageBox.Show("Database Error, please use Knock Utilites to check for errors");
											}
										}
											
										// The row keeps PENDING unless one of the checks decided
										// otherwise.
										if(tempEmail.Action != PENDING)
											addressRow["status"] = tempEmail.Action;
									}
									else
									{
										// Now set the email action to the known action status
										// for the email, since we are not processing it.
										tempEmail.Action = (int)addressRow["status"];
										if(tempEmail.Action == ACCEPTONCE)
										{
											addressRow["status"] = PENDING;
											addressRow["firstReceivedDate"] = System.DateTime.Today;
										}
									}
								}
							}

							if(popLoggingFlag && myLogger != null)
							{
								// First-time and accept-once mail is treated as new for the
								// display filter.
								if(getDisplayStatus(tempEmail.Action,((tempEmail.FirstTime || tempEmail.Action == ACCEPTONCE))))
								{
									myLogger.Message = statusString(tempEmail.Action).Trim().PadRight(13) + tempEmail.Address.Trim().PadRight(ADDRESSPAD) + " Subject = " + tempEmail.Subject.Trim() + CRLF;
								}
							}
							// Turned into ACCEPT so parseEmailActions, which has no ACCEPTONCE
							// case, puts the mail in the accept table.
							if(tempEmail.Action == ACCEPTONCE)tempEmail.Action = ACCEPT;
						}
					}
					catch (Exception)
					{
						// A failure stops the loop; emails not reached keep NONE and end up in no
						// table in parseEmailActions.
						myStatus.Close();
						dbErrorFlag = true;
					}
					finally
					{
						mySessionConnection.Close();
					}
				}
				// Interim value; parseEmailActions recomputes all three totals after this method
				// returns.
				totalPendingCount = totalEmailCount - totalAcceptedCount - totalDeniedCount;
				// Runs even when there was no new mail; with no changed rows nothing is written.
				updateAddressTable(mySessionConnection,mySessionAddressAdapter,myDataSet);
			}
			catch(Exception e)
			{
							MessageBox.Show("554 Session Error = " + e.Message);
			}
			finally
			{
				mySessionConnection.Close();
			}
		}

		private void displayInfo(string message,Email myEmail)
		{
		}

		/// <summary>
		/// Log label for an action code; codes outside the five known ones, such as NONE, give
		/// "unKnown".
		/// </summary>
		private string statusString(int status)
		{
			string returnValue = "";
			switch(status)
			{
				case ACCEPT:
					returnValue = "Accept";
					break;
				case DENY:
					returnValue = "Deny";
					break;
				case DELETE:
					returnValue = "Delete";
					break;
				case PENDING:
					returnValue = "Pending";
					break;
				case ACCEPTONCE:
					returnValue = "Once";
					break;
				default:
					returnValue = "unKnown";
					break;
			}
			return returnValue;
		}

		/// <summary>
		/// Case-insensitive substring test of the subject against each stored phrase, ignoring
		/// empty phrases and stopping at the first hit; subjectList must be loaded, which the
		/// phraseFilterFlag checks ensure.
		/// </summary>
		private bool checkSubjectList(string subject)
		{
			bool returnValue = false;
			IEnumerator myEnum = subjectList.GetEnumerator();
			string phrase = "";
			while(myEnum.MoveNext() && !returnValue)
			{
				phrase = ((string)myEnum.Current).Trim().ToLower();
				if (subject.ToLower().IndexOf(phrase.ToLower()) >= 0 && phrase.Trim().Length > 0 )
				{
					returnValue = true;
				}
			}
			return returnValue;
		}
		/// <summary>
		/// Loads id and secret pairs from secretTable. A read failure or a duplicate id ends the
		/// load with the secrets read so far and sets dbErrorFlag.
		/// </summary>
		private void loadSecretHashtable()
		{
			try
			{
				string selectCmd = "SELECT [count], Id, created, secret, days FROM secretTable";
				mySessionConnection.Open();
				OleDbCommand myCommand = new OleDbCommand(selectCmd,mySessionConnection);
				OleDbDataReader myReader = myCommand.ExecuteReader();
				secrets.Clear();
				while (myReader.Read()) 
				{
					secrets.Add((int)myReader["id"],(string)myReader["secret"]);
				}
				myReader.Close();
				mySessionConnection.Close();
			}
			catch (Exception)
			{
				mySessionConnection.Close();
				dbErrorFlag = true;
			}

		}

		/// <summary>
		/// Splits ServersTable rows by their ListServ flag into listServs and servers, both keyed
		/// by server name with the status text as value; a duplicate name stops the load and sets
		/// dbErrorFlag.
		/// </summary>
		private void loadServersHashtable()
		{
			try
			{
				string selectCmd = "SELECT Server, Status, ListServ FROM ServersTable ORDER BY Server";
				mySessionConnection.Open();
				OleDbCommand myCommand = new OleDbCommand(selectCmd,mySessionConnection);
				OleDbDataReader myReader = myCommand.ExecuteReader();
				servers.Clear();
				listServs.Clear();
				bool isListServ = false;
				while (myReader.Read()) 
				{
					isListServ = (bool)myReader["listServ"];
					if(isListServ)
						listServs.Add((string)myReader["server"],(string)myReader["status"]);
					else
						servers.Add((string)myReader["server"],(string)myReader["status"]);
				}
				myReader.Close();
				mySessionConnection.Close();
			}
			catch (Exception)
			{
				mySessionConnection.Close();
				dbErrorFlag = true;
			}

		}

		/// <summary>
		/// Subjects of five characters or fewer never match, e.g. "Hello" is false; otherwise any
		/// secret found inside the lower-cased subject returns true.
		/// </summary>
		private bool checkAllSecrets(string subject)
		{
			bool returnValue = false;
			if(subject != null && subject.Length > 5)
			{
				IDictionaryEnumerator myEnum = secrets.GetEnumerator();

				while (myEnum.MoveNext() && !returnValue)
				{
					string tempSub = subject.ToLower();
					if(tempSub.IndexOf(((string)myEnum.Value).ToLower()) >= 0)
						returnValue = true;
				}
			}
			return returnValue;
		}
		
		/// <summary>
		/// Exact, case-sensitive key lookup: a missing server gives PENDING, a value of "accept" in
		/// any case gives ACCEPT, and any other value gives DENY.
		/// </summary>
		private int checkServersHashAction(Hashtable myHash, string server)
		{
			int myAction = PENDING;
			if(myHash.Contains(server))
			{
				string tempString = ((string)myHash[server]).ToLower();
				if(tempString == "accept")
					myAction = ACCEPT;
				else
					myAction = DENY;
			}
			return myAction;
		}

		/// <summary>
		/// Looks up the list server, then the mail server, by growing domain suffixes and stops at
		/// the first rule found. For "mail.lists.example.com" there are 3 dots, so it tries
		/// "example.com", then "lists.example.com", then the full name; a name with one dot or none
		/// is looked up whole. A decided result clears FirstTime, and any error shows a message box
		/// and returns the Email with whatever action it has.
		/// </summary>
		private Email checkDefaultServerStatus(Email myEmail)
		{
			try
			{
				bool isClosed = false;
				string processServerString;
				string[] processServers;
				string comboName;
				string dotRemoved;
				int numPeriods;
				int ii;
				// First get the server values
				processServerString = myEmail.ListServer.ToLower();
				processServers = processServerString.Split('.');
				comboName = "";
				dotRemoved = processServerString.Replace(".","");
				numPeriods = processServerString.Length - dotRemoved.Length;
				myEmail.Action = PENDING;
				if(numPeriods <= 1)
					myEmail.Action = checkServersHashAction(listServs,processServerString);
				else
				{
					int curPos = numPeriods;
					for(ii = 0; ii < numPeriods && !isClosed; ii++)
					{
						if(comboName.Length == 0)
						{
							comboName = processServers[curPos - 1] + "." + processServers[curPos];
							curPos -= 2;
						}
						else
						{
							comboName = processServers[curPos] + "." + comboName;
							curPos--;
						}
						myEmail.ListServerAction = checkServersHashAction(listServs,comboName);
						if(myEmail.ListServerAction != PENDING)
						{
							myEmail.Action = myEmail.ListServerAction;
							isClosed = true;
						}
					}
				}
				// The mail-server check runs only if the list-server check left the mail pending.
				if(!isClosed && myEmail.Action == PENDING)
				{
					processServerString = myEmail.Server.ToLower();
					processServers = processServerString.Split('.');
					comboName = "";
					dotRemoved = processServerString.Replace(".","");
					numPeriods = processServerString.Length - dotRemoved.Length;
					if(numPeriods <= 1)
						myEmail.Action = checkServersHashAction(servers,processServerString);
					else
					{
						int curPos = numPeriods;
						for(ii = 0; ii < numPeriods && !isClosed; ii++)
						{
							if(comboName.Length == 0)
							{
								comboName = processServers[curPos - 1] + "." + processServers[curPos];
								curPos -= 2;
							}
							else
							{
								comboName = processServers[curPos] + "." + comboName;
								curPos--;
							}
							myEmail.MailServerAction = checkServersHashAction(servers,comboName);
							if(myEmail.MailServerAction != PENDING)
							{
								isClosed = true;
								myEmail.Action = myEmail.MailServerAction;
							}
						}
					}
				}
				// Decided mail is not treated as a new sender, so it is left out of the notice
				// list.
				if(myEmail.Action != PENDING)
					myEmail.FirstTime = false;
				return myEmail;
			}
			catch (Exception e)
			{
				MessageBox.Show("Error getting Mail and List Information" + e.Message);
				return myEmail;
			}
		}


		/// <summary>
		/// Builds a query for addresses with the given subject whose status is DENY (200) or DELETE
		/// (400); the parameter is bound to the original value of the subject column.
		/// </summary>
		private System.Data.OleDb.OleDbCommand CreateSubjectSelectCommand()
		{
			string selectCmd = "SELECT emailAddress FROM addressStatus where (subject = ?) AND (status = 200 or status = 400)";
			System.Data.OleDb.OleDbCommand myCommand = new System.Data.OleDb.OleDbCommand(selectCmd, mySessionConnection);
			System.Data.OleDb.OleDbParameter parameter;
			System.Data.OleDb.OleDbParameterCollection pCollection  = myCommand.Parameters;
			parameter = pCollection.Add("subject", System.Data.OleDb.OleDbType.Char,  0, "subject");
			parameter.SourceVersion = System.Data.DataRowVersion.Original;
			return myCommand;
		}

		/// <summary>
		/// Sorts each Email into a table by its action and sets the totals; mail with any other
		/// action, e.g. NONE after a database failure, lands in no table. Deleted mail counts as
		/// denied, so 10 messages with 3 accepted, 1 denied and 2 deleted gives 3, 3 and 4 pending.
		/// </summary>
		private void parseEmailActions()
		{
			IDictionaryEnumerator enumList = newEmails.GetEnumerator();
			while (enumList.MoveNext()) 
			{
				myStatus.CurrentNumberString = "Accept = " + acceptEmails.Count + " Denied = " + denyEmails.Count +
					" Pending = " + pendingEmails.Count;
				switch(((Email)enumList.Value).Action)
				{
					case ACCEPT:
						acceptEmails.Add(((Email)enumList.Value).MessageNumber, (Email)enumList.Value);
						break;
					case DENY:
						denyEmails.Add(((Email)enumList.Value).MessageNumber, (Email)enumList.Value);
						break;
					case DELETE:
						deleteEmails.Add(((Email)enumList.Value).MessageNumber, (Email)enumList.Value);
						break;
					case PENDING:
						pendingEmails.Add(((Email)enumList.Value).MessageNumber, (Email)enumList.Value);
						break;
				}
			}
			totalAcceptedCount = acceptEmails.Count;
			totalDeniedCount = denyEmails.Count + deleteEmails.Count;
			totalPendingCount = totalEmailCount - totalAcceptedCount -totalDeniedCount;
		}


		/// <summary>
		/// Reads a run counter from the local-machine registry and, while it is below
		/// CREATE_LISTCOUNT_MAX, writes it back incremented and starts a ServerListCreator thread
		/// over the shared newEmails. For example a stored 9 is written as 10 and starts a scan,
		/// and the next call reads 10 and turns the flag off.
		/// </summary>
		private void createListServList()
		{
			RegistryKey key = Registry.LocalMachine.OpenSubKey(@"Software\Caldenor Networks\myDataPath",true);
			int myReadCount  = (int)key.GetValue("createListCount");
			if(myReadCount++ < CREATE_LISTCOUNT_MAX)
			{
				createListServerListFlag = true;
				key.SetValue("createListCount",myReadCount);
				key.Close();
				ServerListCreator myListCreator = new ServerListCreator();
				myListCreator.MyDataPath = myDataPath;
				myListCreator.NewEmails = newEmails;
				myListCreator.startThread();
			}
			else
			{
				createListServerListFlag = false;
				key.Close();
			}
			
		}

		/// <summary>
		/// Writes only changed rows. Changes are accepted into the DataSet when at least one row
		/// was affected; zero affected rows or an exception sets dbErrorFlag instead.
		/// </summary>
		private void updateAddressTable(System.Data.OleDb.OleDbConnection myConnection, System.Data.OleDb.OleDbDataAdapter myAdapter,System.Data.DataSet myDataSet )
		{
			try
			{
				DataSet myDataSetChanges = myDataSet.GetChanges();
				if(myDataSetChanges != null)
				{
					myConnection.Open();
					int rowsAffected = myAdapter.Update(myDataSetChanges, "addressStatus");
					myConnection.Close();
					if (rowsAffected > 0 )
						myDataSet.AcceptChanges();
					else
						dbErrorFlag = true;
				}
			}
			catch(Exception e)
			{
				MessageBox.Show("1716 Session error = " + e.Message);
				dbErrorFlag = true;
			}
		}

		/// <summary>
		/// Asks the server to delete each delete-marked message and then each denied one, each pass
		/// with its own progress window; it returns true in every case.
		/// </summary>
		private bool deleteBadEmails()
		{
			if(deleteEmails.Count > 0)
			{
				myStatus = new StatusForm();
				myStatus.ProgressMinValue = 1;
				myStatus.Message = "Deleting Bad Emails";
				myStatus.Show();
				IDictionaryEnumerator deleteEnum = deleteEmails.GetEnumerator();
				myStatus.ProgressMaxValue = deleteEmails.Count;
				int curStatus = 0;
				while(deleteEnum.MoveNext())
				{
					myStatus.ProgressCurrentValue = curStatus++ + 1;
					myStatus.CurrentNumberString = "Deleting Email Number " + ((Email)deleteEnum.Value).MessageNumber.ToString();
					myStatus.Refresh();
					myClient.DeleteMessage(((Email)deleteEnum.Value).MessageNumber);
				}
				myStatus.Close();
			}
			if(denyEmails.Count > 0)
			{
				myStatus = new StatusForm();
				myStatus.ProgressMinValue = 1;
				myStatus.Message = "Deleting Denied Messages";
				myStatus.Show();
				IDictionaryEnumerator denyEnum = denyEmails.GetEnumerator();
				myStatus.ProgressMaxValue = denyEmails.Count;
				int curStatus = 0;
				while(denyEnum.MoveNext())
				{
					myStatus.ProgressCurrentValue = curStatus++ + 1;
					myStatus.CurrentNumberString = "Deleting Denied Email # " + ((Email)denyEnum.Value).MessageNumber.ToString();
					myStatus.Refresh();
					myClient.DeleteMessage(((Email)denyEnum.Value).MessageNumber);
				}
				myStatus.Close();
			}
			return true;
		}

		/// <summary>
		/// Decides whether an outcome is logged. Display-all, display-all-new for first-time mail,
		/// display-new-pending for first-time pending mail, and ACCEPTONCE pass at once; otherwise
		/// the per-action switch applies, with DELETE following the denied setting. For example,
		/// with displayAll off and displayAccept on, ACCEPT is shown.
		/// </summary>
		private bool getDisplayStatus(int status,bool firstTime)
		{
			bool returnValue = false;
			if(displayAll ||
				(displayAllNew && firstTime) ||
				(displayNewPending && status == PENDING && firstTime) ||
				(status == ACCEPTONCE))
				returnValue = true;
			if(!returnValue)
			{
				switch(status)
				{
					case ACCEPT:
						if(displayAccept)
							returnValue = true;
						break;
					case DENY:
						if(displayDenied)
							returnValue = true;
						break;
					case PENDING:
						if(displayPending)
							returnValue = true;
						break;
					case DELETE:
						if(displayDenied)
							returnValue = true;
						break;
				}
			}
			return returnValue;
		}
	}
}
