namespace LumiSoft.Net.SMTP.Client
{
	/// <summary>
	/// Represents SMTP Send Job.
	/// </summary>
	public class SendJobEvent
	{
		private string   m_JobID = "";
		private string[] m_To    = null;
		private object   m_UserData = null;

		/// <summary>
		/// The job must not be null. To is the same array reference as the job's, not a copy.
		/// </summary>
		public SendJobEvent(string jobID,SendJob job)
		{
			m_JobID  = jobID;
			m_To     = job.To;
			m_UserData = job.UserData;
		}

		/// <summary>
		/// Job ID.
		/// </summary>
		public string JobID
		{
			get{ return m_JobID; }
		}

		/// <summary>
		/// Job Recipioents.
		/// </summary>
		public string[] To
		{
			get{ return m_To; }
		}

		/// <summary>
		/// User data tag.
		/// </summary>
		public object UserData
		{
			get{ return m_UserData; }
		}
	}
}
