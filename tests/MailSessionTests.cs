/*
 * Runs the mail filter end to end against local servers that a shell script starts in a scratch
 * folder. MailServers is a class fixture: one instance, with one set of servers, serves every test
 * here, starts them in its constructor and stops them on Dispose. Each session test refills the
 * Maildir, filters it through Program.Filter with a throwaway LoggingInfo, and then checks the
 * mail left on the server, the statuses in the database and the server logs. The AutoResponse
 * tests look for their challenge replies in the SMTP log. The ServerListCreator test runs its
 * background thread twice and polls the database.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using LumiSoft.Net.POP3.Client;
using LumiSoft.Net.POP3.Server;
using MailFilter.Example;
using Xunit;

namespace Tests
{
    /// <summary>The mail filter's servers (stubs/mail/start.sh) in a folder of their own.</summary>
    public class MailServers : IDisposable
    {
        /// <summary>
        /// NewFolder ends in a slash, so paths below are built by plain concatenation; the scripts
        /// get this folder as their argument.
        /// </summary>
        public readonly string Folder = Repo.NewFolder();

        public MailServers()
        {
            // WaitForExit makes the constructor wait until the start script has finished.
            Run("start.sh");
        }

        public void Dispose()
        {
            Run("stop.sh");
        }

        void Run(string script)
        {
            // bash is launched directly, with the script path and the fixture's folder as its
            // arguments.
            Process.Start(new ProcessStartInfo("bash", Repo.At("stubs", "mail", script) + " " + Folder) { UseShellExecute = false }).WaitForExit();
        }

        /// <summary>Empties the mailbox and puts the messages (name -> text) in it.</summary>
        public void Mailbox(IDictionary<string, string> messages)
        {
            // Both Maildir subfolders are emptied, because a server may move messages it has seen
            // from new to cur.
            foreach (string sub in new[] { "new", "cur" })
                foreach (string file in Directory.GetFiles(Folder + "home/knock/Maildir/" + sub))
                    File.Delete(file);
            foreach (var message in messages)
                File.WriteAllText(Folder + "home/knock/Maildir/new/" + message.Key, message.Value.Replace("\n", "\r\n"));
        }

        /// <summary>A client logged in to the mailbox.</summary>
        public static POP3_Client Connect()
        {
            var client = new POP3_Client();
            client.Connect(Program.Host, Program.Port);
            client.Authenticate(Program.User, Program.Password);
            return client;
        }

        /// <summary>The headers of the messages on the server, by number.</summary>
        public Dictionary<int, string> Headers()
        {
            var client = Connect();
            // Asking for the top with zero body lines returns only the header block; keying it by
            // message number lets tests map a returned numeric ID back to its headers.
            var headers = client.GetMessagesInfo().Messages.ToDictionary(m => m.MessageNr, m => System.Text.Encoding.ASCII.GetString(client.GetTopOfMessage(m.MessageNr, 0)));
            client.Disconnect();
            return headers;
        }

        /// <summary>Waits up to 20 seconds for the log file to hold text.</summary>
        public bool Logged(string log, string text)
        {
            // 100 checks 200 ms apart give the 20 seconds; the sleep is the loop's step, so it
            // runs only after a failed check.
            for (int i = 0; i < 100; i++, Thread.Sleep(200))
                if (File.ReadAllText(Folder + log).Contains(text))
                    return true;
            return false;
        }
    }

    /// <summary>
    /// IClassFixture gives every test in this class the same MailServers instance.
    /// </summary>
    public class MailSessionTests : IClassFixture<MailServers>
    {
        readonly MailServers servers;

        public MailSessionTests(MailServers servers)
        {
            this.servers = servers;
        }

        static string Mail(string from, string subject, string relay)
        {
            // LF line ends are fine here because Mailbox converts them to CRLF when it writes the
            // file.
            return "Return-Path: <" + from + ">\nReceived: from " + relay + " (" + relay + " [192.0.2.44])\nFrom: <" + from + ">\n" +
                "To: <" + Program.Owner + ">\nSubject: " + subject + "\n\nBody of " + subject + "\n";
        }

        POP3_Session Filter(string dataPath, GetMessagesInfo_EventArgs e)
        {
            // The form serves only as the session's logger and is closed as soon as the session
            // returns.
            var logger = new LoggingInfo();
            POP3_Session session = Program.Filter(dataPath, logger, e);
            logger.Close();
            return session;
        }

        [Fact]
        public void A_session_hands_back_accepted_mail_keeps_new_senders_pending_and_deletes_denied_and_filtered_mail()
        {
            // The sample messages go in under their own file names.
            servers.Mailbox(Directory.GetFiles(Repo.At("stubs", "mail", "sample")).ToDictionary(Path.GetFileName, File.ReadAllText));
            // Headers read before filtering let the returned numeric ID be matched to its sender
            // later, after deletions.
            Dictionary<int, string> before = servers.Headers();
            string dataPath = Program.LayOut(Repo.NewFolder());
            var e = new GetMessagesInfo_EventArgs();

            POP3_Session session = Filter(dataPath, e);

            // Two entries come back: the accepted mail, identified by its server number, and a
            // generated notice with ID message1 that lists the pending sender.
            Assert.Equal(2, e.Messages.Count);
            Assert.Contains("From: \"A Friend\" <friend@friends.example>", before[int.Parse(e.Messages[0].ID)]);
            Assert.Equal("message1", e.Messages[1].ID);
            // The notice text is a file named after its ID, inside the entry's Path.
            string notice = File.ReadAllText(e.Messages[1].Path + "message1");
            Assert.Contains("someone@new.example                 Hello from a new sender", notice);
            Assert.DoesNotContain("offers@deals.example", notice);
            Assert.Equal(300, Repo.Status(dataPath, "someone@new.example"));
            // TRIM compares only the address text, without any padding stored with it.
            Assert.Equal("203.0.113.25", Repo.Scalar(dataPath, "SELECT TRIM(ipAddresses) FROM addressStatus WHERE emailAddress = 'someone@new.example'"));
            Assert.Equal(400, Repo.Status(dataPath, "offers@deals.example"));
            Assert.Equal(200, Repo.Status(dataPath, "spam@junk.example"));
            // Only accepted and pending mail stays on the server; denied and filtered mail was
            // deleted.
            string left = string.Join("\n", servers.Headers().Values);
            Assert.Contains("friend@friends.example", left);
            Assert.Contains("someone@new.example", left);
            Assert.DoesNotContain("spam@junk.example", left);
            Assert.DoesNotContain("offers@deals.example", left);
            // Total 4 = 1 accepted + 2 denied + 1 pending, with CRLF between the two summary
            // lines.
            Assert.Equal("Total = 4    Accepted = 1\r\nDenied = 2    Pending = 1", session.Result);
            // The pending sender's challenge went out through the local SMTP server.
            Assert.True(servers.Logged("smtp.log", "RCPT TO:<someone@new.example>"));
        }

        [Fact]
        public void A_session_run_again_from_a_stored_count_reads_from_that_message_on_and_logs_each_known_senders_score()
        {
            // Each Received line is folded right after "from"; the subjects give these senders enough tokens to be scored.
            string[] names = { "ann", "ben", "cid" };
            servers.Mailbox(names.ToDictionary(n => n, n => "Return-Path: <" + n + "@" + n + ".example>\nReceived: from\n smtp." + n +
                ".example ([192.0.2.44])\nFrom: <" + n + "@" + n + ".example>\nTo: <" + Program.Owner + ">\nSubject: Hello from " + n + " with some news today\n\nHi\n"));
            Dictionary<int, string> headers = servers.Headers();
            // Maps a server message number to its sender, since the server's numbering need not
            // follow the order of the dictionary.
            Func<int, string> sender = number => names.Select(n => n + "@" + n + ".example").Single(a => headers[number].Contains("From: <" + a));
            string dataPath = Program.LayOut(Repo.NewFolder());
            POP3_Session session = Filter(dataPath, new GetMessagesInfo_EventArgs());
            Assert.Equal(300, Repo.Status(dataPath, sender(1)));

            // The finished session is reused with a new client, message list and logger, as a
            // rerun would set them.
            POP3_Client client = MailServers.Connect();
            var logger = new LoggingInfo();
            session.MyClient = client;
            session.MessageList = client.GetMessagesInfo();
            session.MyLogger = logger;
            session.ReleaseAll = true;
            // With a stored count of 2, the rerun covers messages from the second on: the asserts
            // expect the second and third senders in the log and not the first.
            session.LastEmailCount = 2;
            // Closes any message box that the session shows, so that one fails the test instead of waiting for a click.
            var dialogs = new List<string>();
            // A Windows Forms timer ticks through the message loop that a modal dialog runs, so it
            // can close dialogs while the call below is still blocked.
            var closer = new System.Windows.Forms.Timer { Interval = 500 };
            closer.Tick += (s, a) => { foreach (var dialog in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().Where(f => f.Modal).ToList()) { dialogs.Add(dialog.Text); dialog.Close(); } };
            closer.Start();
            session.CreateTranslatedMessageList(new GetMessagesInfo_EventArgs());
            closer.Stop();
            client.Disconnect();
            string log = logger.Controls.Find("loggingBox", true)[0].Text;
            logger.Close();

            Assert.Empty(dialogs);
            // The third sender's score is logged as 0.500.
            Assert.Contains("p = 0.500   " + sender(3), log);
            Assert.Contains(sender(2), log);
            Assert.DoesNotContain(sender(1), log);
        }

        [Fact]
        public void Secrets_and_ServersTable_entries_decide_for_new_senders()
        {
            servers.Mailbox(new Dictionary<string, string> {
                { "a", Mail("stranger@other.example", "Open Sesame please", "smtp.other.example") },
                { "b", Mail("boss@trusted.example", "Status report", "smtp.trusted.example") },
                { "c", Mail("pest@bad.example", "Hello there", "smtp.bad.example") } });
            string dataPath = Program.LayOut(Repo.NewFolder());
            // The subject carries the secret in different letter case, and that sender is still
            // accepted.
            Repo.Scalar(dataPath, "INSERT INTO secretTable ([count], Id, created, secret, days) VALUES (0, 1, @p0, 'open sesame', 30)", DateTime.Today);
            // Domain entries decide for the two other new senders: one is accepted, the other
            // denied.
            Repo.Scalar(dataPath, "INSERT INTO ServersTable (Server, Status, ListServ) VALUES ('trusted.example', 'accept', 0), ('bad.example', 'deny', 0)");
            var e = new GetMessagesInfo_EventArgs();

            POP3_Session session = Filter(dataPath, e);

            // 3 = 2 accepted, by secret and by trusted server, + 1 denied; nothing stays pending.
            Assert.Equal("Total = 3    Accepted = 2\r\nDenied = 1    Pending = 0", session.Result);
            Assert.Equal(2, e.Messages.Count);
            // Accepting by secret stores no status row for the sender.
            Assert.Null(Repo.Status(dataPath, "stranger@other.example"));
            Assert.Equal(200, Repo.Status(dataPath, "pest@bad.example"));
            string left = string.Join("\n", servers.Headers().Values);
            Assert.Contains("stranger@other.example", left);
            Assert.Contains("boss@trusted.example", left);
            Assert.DoesNotContain("pest@bad.example", left);
        }

        static AutoResponse Challenge(string sender)
        {
            // One sender with its subject, a fresh data folder and both notify flags set.
            var response = new AutoResponse { MyEmailList = new Hashtable { { sender, "Hello" } }, MyDataPath = Program.LayOut(Repo.NewFolder()),
                EmailAddress = Program.Owner, SenderSubject = "Your message", NotifyFlag = true, NotifyKnockFlag = true };
            return response;
        }

        [Fact]
        public void The_challenge_reply_goes_through_the_smart_host()
        {
            AutoResponse response = Challenge("alice@nowhere.example");
            response.UseSmartHost = true;
            // The smart host is the local SMTP server, so the reply shows up in its log.
            response.SmartHost = "127.0.0.1";

            // Logged polls for up to 20 seconds, so the send may finish after StartThread returns.
            response.StartThread();

            Assert.True(servers.Logged("smtp.log", "RCPT TO:<alice@nowhere.example>"));
        }

        [Fact]
        public void The_challenge_reply_goes_to_the_MX_host_that_DnsServers_give()
        {
            AutoResponse response = Challenge("bob@new.example");
            // The local DNS server answers the MX lookup for the recipient's domain, which its log
            // records.
            response.DnsServers = new[] { "127.0.0.1" };

            response.StartThread();

            Assert.True(servers.Logged("smtp.log", "RCPT TO:<bob@new.example>"));
            Assert.True(servers.Logged("dns.log", "query[MX] new.example"));
        }

        [Fact]
        public void ServerListCreator_records_a_list_server_once_and_leaves_known_servers_alone()
        {
            string dataPath = Program.LayOut(Repo.NewFolder());
            Repo.Scalar(dataPath, "INSERT INTO ServersTable (Server, Status, ListServ) VALUES ('known.example', 'deny', 1)");
            // Two entries differ only in letter case, one is already known and one has no list
            // server: the expected result is a single new row, stored in lower case with accept
            // and ListServ 1.
            var emails = new Hashtable { { 1, new Email { ListServer = "Lists.Example.org" } }, { 2, new Email { ListServer = "lists.example.org" } },
                { 3, new Email { ListServer = "known.example" } }, { 4, new Email() } };

            // A second run must add no duplicate of the row the first run stored.
            for (int run = 0; run < 2; run++)
            {
                new ServerListCreator { MyDataPath = dataPath, NewEmails = emails }.startThread();
                // Polls up to 5 seconds for the second row, then waits half a second more so that
                // any further write can land.
                for (int i = 0; i < 50 && Convert.ToInt32(Repo.Scalar(dataPath, "SELECT COUNT(*) FROM ServersTable")) < 2; i++)
                    Thread.Sleep(100);
                Thread.Sleep(500);
            }

            // SQLite returns COUNT as a 64-bit integer, hence 2L.
            Assert.Equal(2L, Repo.Scalar(dataPath, "SELECT COUNT(*) FROM ServersTable"));
            Assert.Equal("accept", Repo.Scalar(dataPath, "SELECT Status FROM ServersTable WHERE Server = 'lists.example.org' AND ListServ = 1"));
            Assert.Equal("deny", Repo.Scalar(dataPath, "SELECT Status FROM ServersTable WHERE Server = 'known.example'"));
        }
    }
}
