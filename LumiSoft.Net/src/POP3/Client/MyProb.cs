namespace LumiSoft.Net.POP3.Client
{
	/// <summary>
	/// Spam probability of one token, from how often it was seen in accepted (GoodCount of
	/// GoodEmailCount messages) and in denied mail (SpamCount of SpamEmailCount messages).
	/// </summary>
	public class MyProb
	{
		private double nonSpamBias = 0;
		private int goodEmailCount = 0;
		private int spamEmailCount = 0;
		private int goodCount = 0;
		private int spamCount = 0;

		/// <summary>
		/// Value of a token seen in neither kind of mail, before the bias.
		/// </summary>
		private const double UNKNOWN = 0.5;
		/// <summary>
		/// Bounds of the result, so that no single token decides a message alone when
		/// AutoSpamKiller multiplies the values together.
		/// </summary>
		private const double MIN = 0.01;
		private const double MAX = 0.99;

		public double NonSpamBias { set { nonSpamBias = value; } }
		public int GoodEmailCount { set { goodEmailCount = value; } }
		public int SpamEmailCount { set { spamEmailCount = value; } }
		public int GoodCount { set { goodCount = value; } }
		public int SpamCount { set { spamCount = value; } }

		/// <summary>
		/// The token's share of denied mail against its share of accepted mail, each taken against
		/// its total: spam / (good + spam), UNKNOWN when it was seen in neither. NonSpamBias is
		/// then taken off, and the result is kept between MIN and MAX. Example: seen in 1 of 10
		/// accepted and 3 of 10 denied messages gives 0.3 / (0.1 + 0.3) = 0.75.
		/// </summary>
		public double GetP
		{
			get
			{
				double good = goodEmailCount > 0 ? (double)goodCount / goodEmailCount : 0;
				double spam = spamEmailCount > 0 ? (double)spamCount / spamEmailCount : 0;
				double p = (good + spam) > 0 ? spam / (good + spam) : UNKNOWN;
				p -= nonSpamBias;
				if(p < MIN) p = MIN;
				if(p > MAX) p = MAX;
				return p;
			}
		}
	}
}
