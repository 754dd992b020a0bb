using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Threading;
using DnsClient;

namespace LumiSoft.Net.POP3.Client
{
	/// <summary>
	/// Challenge replies to new senders. On its own thread it mails the senders in MyEmailList
	/// (address -> subject), GroupSize of them to a message (as Bcc, so none sees the others), from
	/// EmailAddress under SenderSubject: through SmartHost when UseSmartHost, else to the MX hosts
	/// of each recipient domain, asked of DnsServers. NotifyFlag puts the owner's own reply, the
	/// file AutoResponse.txt under MyDataPath, into the message; NotifyKnockFlag the standard
	/// KnockKnock text. A message that can't be sent is dropped.
	/// </summary>
	public class AutoResponse
	{
		private Hashtable myEmailList = new Hashtable();
		private int groupSize = 1;
		private string[] dnsServers = new string[0];
		private string myDataPath = "";
		private string senderSubject = "";
		private string emailAddress = "";
		private bool notifyFlag = true;
		private bool notifyKnockFlag = true;
		private string smartHost = "";
		private bool useSmartHost = false;

		public Hashtable MyEmailList { set { myEmailList = value; } }
		public int GroupSize { set { groupSize = value; } }
		public string[] DnsServers { set { dnsServers = value; } }
		public string MyDataPath { set { myDataPath = value; } }
		public string SenderSubject { set { senderSubject = value; } }
		public string EmailAddress { set { emailAddress = value; } }
		public bool NotifyFlag { set { notifyFlag = value; } }
		public bool NotifyKnockFlag { set { notifyKnockFlag = value; } }
		public string SmartHost { set { smartHost = value; } }
		public bool UseSmartHost { set { useSmartHost = value; } }

		public void StartThread()
		{
			Thread myThread = new Thread(new ThreadStart(sendAll));
			myThread.Start();
		}

		private void sendAll()
		{
			string body = "";
			if(notifyFlag && File.Exists(myDataPath + "AutoResponse.txt"))
				body = File.ReadAllText(myDataPath + "AutoResponse.txt") + "\r\n";
			if(notifyKnockFlag)
				body += "Your message has not been delivered yet: " + emailAddress + " is protected by KnockKnock, " +
					"and accepts mail only from senders it knows.\r\nYour address is waiting for the owner's approval; " +
					"once approved, your messages are delivered.\r\n";
			if(body.Length == 0 || myEmailList == null)
				return;
			string[] senders = new string[myEmailList.Count];
			myEmailList.Keys.CopyTo(senders, 0);
			if(useSmartHost)
				sendGroups(senders, body, new string[] { smartHost });
			else
				foreach(IGrouping<string, string> domain in senders.GroupBy(s => s.Substring(s.IndexOf('@') + 1).ToLower()))
					sendGroups(domain.ToArray(), body, mxHosts(domain.Key));
		}

		/// <summary>
		/// Sends one message per GroupSize recipients, each through the first host that takes it.
		/// </summary>
		private void sendGroups(string[] recipients, string body, string[] hosts)
		{
			int size = Math.Max(1, groupSize);
			for(int i = 0; i < recipients.Length; i += size)
			{
				MailMessage message = new MailMessage();
				message.From = new MailAddress(emailAddress);
				message.Subject = senderSubject;
				message.Body = body;
				foreach(string recipient in recipients.Skip(i).Take(size))
					message.Bcc.Add(recipient);
				foreach(string host in hosts)
				{
					try
					{
						new SmtpClient(host).Send(message);
						break;
					}
					catch(Exception)
					{
					}
				}
			}
		}

		/// <summary>
		/// The domain's MX hosts, most preferred first; none when DNS has no answer.
		/// </summary>
		private string[] mxHosts(string domain)
		{
			try
			{
				LookupClient lookup = new LookupClient(dnsServers.Select(s => IPAddress.Parse(s)).ToArray());
				return lookup.Query(domain, QueryType.MX).Answers.MxRecords()
					.OrderBy(mx => mx.Preference).Select(mx => mx.Exchange.Value.TrimEnd('.')).ToArray();
			}
			catch(Exception)
			{
				return new string[0];
			}
		}
	}
}
