/*
 * Tests spam scoring. MyProb turns token counts into one probability. AutoSpamKiller learns from
 * addressStatus rows in a fresh database when Start runs, and CheckEmail scores an Email against
 * what it learnt. Mail builds an Email whose return path is the address that SetAddress parsed.
 */
using System.Linq;
using LumiSoft.Net.POP3.Client;
using MailFilter.Example;
using Mono.Data.Sqlite;
using Xunit;

namespace Tests
{
    public class SpamTests
    {
        /// <summary>
        /// Builds a MyProb from a token's count in good and in spam mail, each kind's mail total
        /// and an optional non-spam bias.
        /// </summary>
        static double P(int good, int goodTotal, int spam, int spamTotal, double bias = 0)
        {
            var prob = new MyProb { NonSpamBias = bias, GoodCount = good, GoodEmailCount = goodTotal, SpamCount = spam, SpamEmailCount = spamTotal };
            return prob.GetP;
        }

        [Fact]
        public void MyProb_weighs_a_token_by_its_share_of_each_kind_of_mail()
        {
            // 1 in 10 good against 3 in 10 spam gives 0.3/(0.1+0.3) = 0.75. One-sided counts clamp
            // to 0.01 or 0.99, no counts or empty totals give 0.5, and a 0.2 bias lowers both 0.5
            // and 0.75 by 0.2.
            Assert.Equal(0.75, P(1, 10, 3, 10), 6);
            Assert.Equal(0.01, P(4, 10, 0, 10), 6);
            Assert.Equal(0.99, P(0, 10, 4, 10), 6);
            Assert.Equal(0.5, P(0, 10, 0, 10), 6);
            Assert.Equal(0.5, P(0, 0, 0, 0), 6);
            Assert.Equal(0.3, P(0, 10, 0, 10, 0.2), 6);
            Assert.Equal(0.55, P(1, 10, 3, 10, 0.2), 6);
        }

        static Email Mail(string from, string subject, string listServer, string ip)
        {
            var email = new Email();
            email.SetAddress(from);
            email.Subject = subject;
            email.ListServer = listServer;
            email.ReturnPath = email.Address;
            email.IpAddresses = ip;
            return email;
        }

        [Fact]
        public void AutoSpamKiller_scores_a_sender_like_the_denied_rows_as_spam_and_one_like_the_accepted_rows_not()
        {
            string dataPath = Program.LayOut(Repo.NewFolder());
            using (var connection = new SqliteConnection("Data Source=" + dataPath + "knockitV2.mdb"))
            {
                connection.Open();
                // Three pairs of rows, one accepted and one denied, with disjoint names, subjects,
                // servers and IPs, give each kind of token counts only on its own side.
                for (int i = 0; i < 3; i++)
                    new SqliteCommand("INSERT INTO addressStatus (emailAddress, emailName, name, server, status, subject, lastServer, returnPath, ipAddresses) VALUES " +
                        "('pal" + i + "@friends.example', 'pal', 'Pal', 'friends.example', 100, 'lunch on friday with the team at noon', 'mx.friends.example', 'pal@friends.example', '192.0.2.10'), " +
                        "('win" + i + "@junk.example', 'win', 'Winner', 'junk.example', 400, 'win cash prize now free money offer today', 'relay.junk.example', 'win@junk.example', '198.51.100.7')", connection).ExecuteNonQuery();
            }
            var killer = new AutoSpamKiller { MyDataPath = dataPath };
            // Start runs before the CheckEmail calls, so they score against the rows inserted
            // above.
            killer.Start();

            double spam = killer.CheckEmail(Mail("\"Winner\" <win@junk.example>", "win cash prize now free money offer today", "relay.junk.example", "198.51.100.7"));
            double good = killer.CheckEmail(Mail("\"Pal\" <pal@friends.example>", "lunch on friday with the team at noon", "mx.friends.example", "192.0.2.10"));

            Assert.True(spam >= 0.99, "spam scored " + spam);
            Assert.True(good < 0.01, "good scored " + good);
            // The flag stays false when the rows were read without a database error.
            Assert.False(killer.DbErrorFlag);
        }

        [Fact]
        public void CheckEmail_weighs_the_sender_name_learnt_past_a_broken_denied_row_and_keeps_many_neutral_tokens_neutral()
        {
            string dataPath = Program.LayOut(Repo.NewFolder());
            // The NULL name in this earlier denied row must not stop learning from the row after
            // it.
            Repo.Scalar(dataPath, "INSERT INTO addressStatus (emailAddress, name, status) VALUES ('broken@junk.example', NULL, 200)");
            Repo.Scalar(dataPath, "INSERT INTO addressStatus (emailAddress, emailName, name, server, status, subject) VALUES ('pest@pests.example', 'pest', 'Pest', 'pests.example', 200, 'buy')");
            var killer = new AutoSpamKiller { MyDataPath = dataPath, PTokenLimit = 1 };
            killer.Start();

            // Only the name is known, from the denied row after the broken one; every other token is neutral.
            Assert.Equal(0.99, killer.CheckEmail(Mail("\"Pest\" <nobody@nowhere.test>", "hello there", "None", "none")), 6);
            // Thirty unknown words each score 0.5, and the combined score stays 0.5.
            Assert.Equal(0.5, killer.CheckEmail(Mail("<nobody@nowhere.test>", string.Join(" ", Enumerable.Range(1, 30).Select(i => "word" + i)), "None", "none")), 6);
        }
    }
}
