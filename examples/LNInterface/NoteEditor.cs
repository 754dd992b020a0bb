/*
 * Example editor module that backs both its viewer and its editor with one multiline TextBox. It
 * offers one function, Publish, which shows the given text and passes it to the host through the
 * LCommon event.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using LNInterface;

namespace LNInterface.Example
{
    /// <summary>
    /// An editor module: exported by MEF under IEditor with the module name "NoteEditor".
    /// Execuate("Publish", text) hands the text to the host through LCommon.
    /// </summary>
    [LNEditor("NoteEditor")]
    public class NoteEditor : IEditor
    {
        public string AuthorName { get { return "Example Author"; } }
        public string Email { get { return "author@example.com"; } }
        public Dictionary<string, string> OtherAuthorMsg { get; } = new Dictionary<string, string>();

        public string Name { get { return "Plain note editor"; } }
        /// <summary>
        /// Matches the name given in the LNEditor attribute above.
        /// </summary>
        public string ExportName { get { return "NoteEditor"; } }
        public string Suffix { get { return ".note"; } }
        public string Version { get { return "1.0"; } }
        public string Version_LN_Lowest { get { return "1.0"; } }
        public bool IsOffical { get { return false; } }
        public string OfficalCode { get { return ""; } }
        public string Description { get { return "Shows and edits plain text notes."; } }
        public Dictionary<string, string> OtherMsg { get; } = new Dictionary<string, string>();
        public Image Logo { get { return null; } }

        /// <summary>
        /// Shared by Viewer and Editor, so BodyText, IsView and Clear act on both.
        /// </summary>
        private readonly TextBox box = new TextBox { Multiline = true };
        public Control Viewer { get { return box; } }
        public Control Editor { get { return box; } }
        public string BodyText { get { return box.Text; } set { box.Text = value; } }
        public string BodyPath { get; set; }
        public bool IsView { get { return box.ReadOnly; } set { box.ReadOnly = value; } }
        public LNContext LNContext { get; set; }
        public Dictionary<string, object> OtherProperties { get; set; } = new Dictionary<string, object>();
        public List<string> Functions { get; } = new List<string> { "Publish" };
        public List<string> Permissions { get; } = new List<string>();
        public object Argument { get; set; }

        public event LCommonEventHandler LCommon;

        public void Clear()
        {
            BodyText = "";
        }

        public string Save(string filePath)
        {
            // Writes nothing: it returns null only for a null path, and otherwise the text "saving
            // is not supported".
            return filePath == null ? null : "saving is not supported";
        }

        public object Execuate(string funcName, object argu, out string error)
        {
            error = null;
            // Any name other than the one in Functions returns null and puts the reason in error.
            if (funcName != "Publish")
            {
                error = "unknown function " + funcName;
                return null;
            }
            // The cast throws InvalidCastException when argu is not a string.
            BodyText = (string)argu;
            // With no subscriber the result is null. Otherwise it is the handler's return value,
            // taken from the last handler when several are attached.
            return LCommon == null ? null : LCommon(this, "Publish", new LEventArgs(argu));
        }
    }
}
