/*
 * Drives the LoggingInfo form directly, through its public properties and its child controls found
 * by name, and reaches private members by reflection. Select stands in for a user highlighting a
 * sender or phrase in the log text box, and the quick-control buttons act on that highlight. Tests
 * that change stored data first lay out a scratch data folder with Program.LayOut, then check the
 * database through Repo or read back the XML files. Each test closes the form at the end.
 */
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using LumiSoft.Net.POP3.Client;
using MailFilter.Example;
using Xunit;

namespace Tests
{
    public class LoggingInfoTests
    {
        /// <summary>
        /// Find searches the whole control tree, because its second argument is true, and the first
        /// match is taken; a missing name throws on the index and fails the test.
        /// </summary>
        static T Control<T>(LoggingInfo logger, string name) where T : Control
        {
            return (T)logger.Controls.Find(name, true)[0];
        }

        static void Select(LoggingInfo logger, string text)
        {
            TextBox box = Control<TextBox>(logger, "loggingBox");
            // Shaped like a log line, with the text between a status word and a subject, so the
            // selection covers only part of the box.
            box.Text = "Pending      " + text + " Subject = hello";
            // Selects just the given text, from its first occurrence; the buttons clicked next
            // work on this selection.
            box.Select(box.Text.IndexOf(text), text.Length);
        }

        [Fact]
        public void Message_shows_the_window_appends_and_trims_to_the_default_count()
        {
            // A 10-line maximum and a keep count of 4 make trimming happen within the ten messages
            // below.
            var logger = new LoggingInfo { LoggingBoxMaxLines = 10, LoggingBoxDefaultCount = 4 };
            Assert.NotNull(logger.Icon);

            // Setting Message both shows the form and appends the text, as the next two asserts
            // check.
            logger.Message = "Pending      first@example.com";
            Assert.True(logger.Visible);
            Assert.Contains("first@example.com", Control<TextBox>(logger, "loggingBox").Text);

            for (int i = 1; i <= 10; i++)
                logger.Message = "line " + i;
            string[] lines = Control<TextBox>(logger, "loggingBox").Lines;
            // The welcome text and the first messages passed 10 lines at "line 6": the last 4 stayed.
            Assert.Equal(new[] { "line 3", "line 4", "line 5", "line 6" }, new[] { lines[0].Trim(), lines[1].Trim(), lines[2].Trim(), lines[3].Trim() });
            Assert.Equal("line 10", lines[lines.Length - 1].Trim());
            // The first message was among the trimmed lines, so it is gone from the box.
            Assert.DoesNotContain("first@example.com", Control<TextBox>(logger, "loggingBox").Text);
            logger.Close();
        }

        [Fact]
        public void With_auto_hide_disabled_neither_activation_nor_the_pointer_leaving_restarts_the_countdown()
        {
            var logger = new LoggingInfo();
            logger.Show();
            Control<Button>(logger, "hideEnableButton").PerformClick();
            // The countdown timer is a private field, so it is read by reflection; the hide-enable
            // click has already stopped it.
            var timer = (System.Timers.Timer)typeof(LoggingInfo).GetField("timer1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(logger);
            Assert.False(timer.Enabled);

            // Calls the protected handlers that real activation and the pointer leaving would
            // trigger, on both the form and its text box, since either one could restart the
            // countdown.
            typeof(Form).GetMethod("OnActivated", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(logger, new object[] { System.EventArgs.Empty });
            foreach (Control control in new Control[] { logger, Control<TextBox>(logger, "loggingBox") })
                typeof(Control).GetMethod("OnMouseLeave", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { System.EventArgs.Empty });

            Assert.False(timer.Enabled);
            logger.Close();
        }

        [Fact]
        public void Quick_control_changes_the_selected_senders_status()
        {
            // Each test gets its own data folder, so status changes made here stay out of other
            // tests.
            string dataPath = Program.LayOut(Repo.NewFolder());
            var logger = new LoggingInfo { MyDataPath = dataPath };
            logger.Show();

            Select(logger, "spam@junk.example");
            Control<Button>(logger, "acceptButton").PerformClick();
            Assert.Equal(100, Repo.Status(dataPath, "spam@junk.example"));
            Assert.Equal("Address spam@junk.example changed to Accept", Control<Label>(logger, "userInfo").Text);
            // ResetAll reads true once after the Accept change and false on the next read, so
            // reading it clears it.
            Assert.True(logger.ResetAll);
            Assert.False(logger.ResetAll);

            Select(logger, "friend@friends.example");
            Control<Button>(logger, "denyButton").PerformClick();
            Assert.Equal(200, Repo.Status(dataPath, "friend@friends.example"));
            // Deny does not raise ResetAll, unlike Accept above.
            Assert.False(logger.ResetAll);

            Select(logger, "stranger@nowhere.example");
            Control<Button>(logger, "onceButton").PerformClick();
            // The once button stores nothing and only reports on the label.
            Assert.Equal("No action taken for stranger@nowhere.example", Control<Label>(logger, "userInfo").Text);
            logger.Close();
        }

        [Fact]
        public void A_View_menu_click_saves_its_flag_and_the_subject_filter_takes_the_selected_phrase()
        {
            string dataPath = Program.LayOut(Repo.NewFolder());
            var logger = new LoggingInfo { MyDataPath = dataPath };
            logger.Show();

            ((MenuItem)typeof(LoggingInfo).GetField("deniedMI", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(logger)).PerformClick();

            // The schema is read first so the tables get their primary keys, which Rows.Find
            // needs.
            var settings = new DataSet();
            settings.ReadXmlSchema(dataPath + "myXMLSettings.xsd");
            settings.ReadXml(dataPath + "myXMLSettings.xml");
            Assert.Equal("True", settings.Tables["setting"].Rows.Find("displayDenied")["value"]);
            Assert.Equal("False", settings.Tables["setting"].Rows.Find("displayAll")["value"]);
            Assert.True(logger.ResetDisplay);

            // The selected phrase is appended after the phrase the table already holds.
            Select(logger, "cheap pills");
            Control<Button>(logger, "addToSubjectFilterButton").PerformClick();
            var subjects = new DataSet();
            subjects.ReadXmlSchema(dataPath + "Subjects.xsd");
            subjects.ReadXml(dataPath + "Subjects.xml");
            Assert.Equal(new object[] { "cheap watches", "cheap pills" }, new[] { subjects.Tables["Phrases"].Rows[0]["phrase"], subjects.Tables["Phrases"].Rows[1]["phrase"] });
            logger.Close();
        }
    }
}
