using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using LumiSoft.Net.POP3.Client;
using LumiSoft.Net.POP3.Server;
using Microsoft.Win32;
using Mono.Data.Sqlite;

namespace MailFilter.Example
{
	/// <summary>
	/// Does the mail filter host's part, and no more: lays out an install folder, connects to the
	/// POP3 server (stubs/mail/start.sh), runs one filtering session over the mailbox, quits the
	/// POP3 connection (committing the deletions), prints what the session handed back, and ends
	/// when the log window hides itself or is closed.
	/// </summary>
	public class Program
	{
		public const string Host = "127.0.0.1";
		public const int Port = 11110;
		public const string User = "knock";
		public const string Password = "knock";
		public const string Owner = "knock@mailbox.example";

		static void Main(string[] args)
		{
			string install = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "mailfilter-example");
			LoggingInfo logger = new LoggingInfo();
			logger.DefaultInterval = 10;
			GetMessagesInfo_EventArgs e = new GetMessagesInfo_EventArgs();
			POP3_Session session = Filter(LayOut(install), logger, e);
			for(int i = 0; i < e.Messages.Count; i++)
			{
				POP3_Message message = e.Messages[i];
				Console.WriteLine("handed back: {0}, {1} bytes{2}", message.ID, message.Size, message.Path == null ? "" : ", in " + message.Path);
			}
			Console.WriteLine(session.Result);
			while(logger.Visible)
			{
				Application.DoEvents();
				Thread.Sleep(50);
			}
		}

		/// <summary>
		/// Runs one session over the mailbox, its log in logger, and hands back into e.
		/// </summary>
		public static POP3_Session Filter(string dataPath, LoggingInfo logger, GetMessagesInfo_EventArgs e)
		{
			POP3_Client client = new POP3_Client();
			client.Connect(Host, Port);
			client.Authenticate(User, Password);
			AutoSpamKiller spamKiller = new AutoSpamKiller();
			spamKiller.MyDataPath = dataPath;
			spamKiller.Start();
			logger.MyDataPath = dataPath;

			POP3_Session session = new POP3_Session();
			session.MyClient = client;
			session.MessageList = client.GetMessagesInfo();
			session.MyDataPath = dataPath;
			session.UserName = User;
			session.EmailAddress = Owner;
			session.SenderSubject = "Your message to " + Owner;
			session.DnsServers = new string[] { "127.0.0.1" };
			session.PhraseFilterFlag = true;
			session.PopLoggingFlag = true;
			session.MyLogger = logger;
			session.SpamKiller = spamKiller;
			session.CreateTranslatedMessageList(e);
			client.Disconnect();
			return session;
		}

		/// <summary>
		/// Lays out the install folder when it is new: Data/ (knockitV2.mdb made from the shipped
		/// schema, the XML files), Messages/, and the stand-ins for KnockUtilities.exe and
		/// HelpFiles.chm. Its own demo data: friend@friends.example accepted, spam@junk.example
		/// denied, and the phrase "cheap watches" in the subject filter. Then does the installer's
		/// part: createListCount 0 where it is missing. Returns the data path.
		/// </summary>
		public static string LayOut(string install)
		{
			string dataPath = Path.Combine(install, "Data") + "/";
			string here = AppDomain.CurrentDomain.BaseDirectory;
			if(!Directory.Exists(dataPath))
			{
				Directory.CreateDirectory(dataPath);
				Directory.CreateDirectory(Path.Combine(install, "Messages"));
				foreach(string file in Directory.GetFiles(Path.Combine(here, "data")))
					File.Copy(file, dataPath + Path.GetFileName(file));
				File.Copy(Path.Combine(here, "KnockUtilities.exe"), Path.Combine(install, "KnockUtilities.exe"));
				File.Copy(Path.Combine(here, "HelpFiles.chm"), Path.Combine(install, "HelpFiles.chm"));
				using(SqliteConnection connection = new SqliteConnection("Data Source=" + dataPath + "knockitV2.mdb"))
				{
					connection.Open();
					new SqliteCommand(File.ReadAllText(dataPath + "knockitV2.sql"), connection).ExecuteNonQuery();
					new SqliteCommand("INSERT INTO addressStatus (emailAddress, emailName, name, server, status, subject, lastServer, returnPath, ipAddresses, numMessagesReceived) VALUES " +
						"('friend@friends.example', 'friend', 'AFriend', 'friends.example', 100, 'Lunch', 'mx.friends.example', 'friend@friends.example', '192.0.2.10', 1), " +
						"('spam@junk.example', 'spam', 'Junk', 'junk.example', 200, 'You won', 'relay.junk.example', 'spam@junk.example', '198.51.100.7', 1)", connection).ExecuteNonQuery();
				}
				Subjects subjects = new Subjects();
				subjects.MyDataPath = dataPath;
				subjects.AddPhrase = "cheap watches";
			}
			RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\Caldenor Networks\myDataPath");
			if(key.GetValue("createListCount") == null)
				key.SetValue("createListCount", 0);
			key.Close();
			return dataPath;
		}
	}
}
