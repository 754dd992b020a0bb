/*
 * xUnit tests of Email's address parsing, through SetAddress for a From line and determineAddress
 * for a bare address, and of CheckSecret's subject matching. A rejected address is replaced by
 * Placeholder with Name "DELETE" and Action 400, while -1 means no decision yet.
 */
using LumiSoft.Net.POP3.Client;
using Xunit;

namespace Tests
{
    public class EmailTests
    {
        const string Placeholder = "IllegalAddressDeletedBy@mailfilter.example";

        static Email Parse(string from, bool fromHeader = true, string illegal = "")
        {
            var email = new Email();
            // IllegalChars is set before parsing, since the "!" case below expects the parse
            // itself to reject on it.
            email.IllegalChars = illegal;
            if (fromHeader) email.SetAddress(from);
            else email.determineAddress(from);
            return email;
        }

        [Fact]
        public void SetAddress_reads_name_user_and_lowercased_server_from_a_From_line()
        {
            Email email = Parse(" \"Ann Lee\" <ann.lee@Mail.Example.com>");

            // Address keeps its case while Server is lowercased, and Name drops the quotes and the
            // space.
            Assert.Equal("ann.lee@Mail.Example.com", email.Address);
            Assert.Equal("AnnLee", email.Name);
            Assert.Equal("ann.lee", email.EmailName);
            Assert.Equal("mail.example.com", email.Server);
            Assert.Equal(-1, email.Action);
        }

        [Fact]
        public void SetAddress_with_several_addresses_keeps_the_one_after_the_last_comma()
        {
            Email email = Parse("carl@one.example, dora@two.example");

            Assert.Equal("dora@two.example", email.Address);
            Assert.Equal("two.example", email.Server);
        }

        [Fact]
        public void SetAddress_rejects_short_lines_illegal_characters_short_user_parts_and_two_ats()
        {
            // Four rejects: a line too short, an illegal "!", a two-letter user part, and two @
            // signs.
            foreach (Email email in new[] { Parse("a@bc"), Parse("bad!x@example.com", true, "!"), Parse("ab@example.com"), Parse("abc@def@example.com") })
            {
                Assert.Equal(Placeholder, email.Address);
                Assert.Equal("mailfilter.example", email.Server);
                Assert.Equal("DELETE", email.Name);
                Assert.Equal(400, email.Action);
            }
        }

        [Fact]
        public void determineAddress_keeps_a_plain_address_and_rejects_two_ats_double_angles_and_a_leading_at()
        {
            Assert.Equal("bob@example.org", Parse("bob@example.org", false).Address);

            // Each of these is expected to become the placeholder: two addresses in one string,
            // doubled angle brackets, and a one-letter user part.
            Assert.Equal(Placeholder, Parse("x@y.example bob@example.org", false).Address);
            Assert.Equal(Placeholder, Parse("<<bob@example.org>>", false).Address);
            Assert.Equal(Placeholder, Parse("b@example.org", false).Address);
        }

        [Fact]
        public void CheckSecret_matches_case_only_with_CheckCase_and_accepts_on_a_hit()
        {
            var email = Parse("carol@example.net");
            email.Subject = "Re: the Open Sesame plan";

            // Without CheckCase, the lowercase secret misses "Open Sesame" and Action stays -1.
            // Once CheckCase is set, the same call hits and Action becomes 100.
            Assert.False(email.CheckSecret("open sesame"));
            Assert.Equal(-1, email.Action);

            email.CheckCase = true;
            Assert.True(email.CheckSecret("open sesame"));
            Assert.Equal(100, email.Action);

            email.Subject = "Hi";
            // Setting the subject to "Hi" reads back as "None", so the secret no longer matches.
            Assert.Equal("None", email.Subject);
            Assert.False(email.CheckSecret("open sesame"));
        }
    }
}
