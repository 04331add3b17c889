/*
 * Keeps one lazily created instance whose WriteError prints a failed packaging step's time-stamped
 * message, with the exception's text, to standard error.
 */
using System;

namespace Package
{
	public class ProgressInfo
	{
		private static ProgressInfo instance = null;
		private ProgressInfo()
		{ }
		public static ProgressInfo Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new ProgressInfo();
				}
				return instance;
			}
		}

		/// <summary>
		/// Reports a failed packaging step with the reason.
		/// </summary>
		public void WriteError(string message, Exception ex)
		{
			// Only ex.Message is written, not the stack trace; a null ex throws here.
			Console.Error.WriteLine("{0:yyyy-MM-dd HH:mm:ss} {1}: {2}", DateTime.Now, message, ex.Message);
		}
	}
}
