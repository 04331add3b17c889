using System;
using Packup.Library;

namespace Uninstall
{
	/// <summary>
	/// Class LogWriter
	/// Helper class for writing log messages, by updating progress on UI and logging to file at the same time.
	/// </summary>

	static class LogWriter
	{
		static LogWriter()
		{
			// Set in the static constructor so the file name is in place before the first write
			// through this class.
			Log.LogFileName = "Uninstall.log";
		}

		internal delegate void WriteEventHandler (object sender, LogEventArgs e);

		internal static event WriteEventHandler NotifyProgressChanged;

		internal static void UpdatePrompt(string text)
		{
			Log.Write(text);
			NotifyProgressChanged?.Invoke (null, new LogEventArgs {Message = text});
		}

		internal static void Write(string text, bool notifyProgressChanged = false)
		{
			try
			{
				// Null or whitespace messages are dropped; logging or handler failures are
				// swallowed so writing never throws to the caller.
				if (string.IsNullOrWhiteSpace(text))
					return;

				Log.Write (text);

				if (notifyProgressChanged)
					NotifyProgressChanged?.Invoke(null, new LogEventArgs { Message = text});
			}
			catch (Exception)
			{

			}

		}
	}
}
