using System;
using System.Data;
using System.Windows.Forms;

namespace LumiSoft.Net.POP3.Client
{
	/// <summary>
	/// The subject filter: phrases in table Phrases (column phrase) of Subjects.xml under
	/// MyDataPath, read with Subjects.xsd. POP3_Session.createSubjectList reads the same file.
	/// Set MyDataPath first; setting AddPhrase then adds its phrase to the file.
	/// </summary>
	public class Subjects
	{
		private string myDataPath = "";

		public string MyDataPath { set { myDataPath = value; } }

		public string AddPhrase
		{
			set
			{
				try
				{
					DataSet myDataSet = new DataSet();
					myDataSet.ReadXmlSchema(myDataPath + "Subjects.xsd");
					myDataSet.ReadXml(myDataPath + "Subjects.xml");
					myDataSet.Tables["Phrases"].Rows.Add(new object[] { value });
					myDataSet.WriteXml(myDataPath + "Subjects.xml");
				}
				catch(Exception ex)
				{
					MessageBox.Show("error = " + ex.Message);
				}
			}
		}
	}
}
