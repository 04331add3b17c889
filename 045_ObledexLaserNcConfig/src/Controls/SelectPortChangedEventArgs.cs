/*
 * Routed event data for a port selector's selection change; it carries the selector and the old
 * and new selected GPath strings, all set once in the constructor.
 */
using System.Windows;

namespace Obledex.Laser.NcConfig.Controls
{
	public class SelectPortChangedEventArgs : RoutedEventArgs
	{
		public PortSelector Sender
		{
			get; private set;
		}

		public string OldSelectedGPath
		{
			get; private set;
		}

		public string NewSelectedGPath
		{
			get; private set;
		}

		public SelectPortChangedEventArgs(RoutedEvent routedEvent, PortSelector sender, string newSelectedGPath, string oldSelectedGPath)
			: base(routedEvent, sender)
		{
			Sender = sender;
			NewSelectedGPath = newSelectedGPath;
			OldSelectedGPath = oldSelectedGPath;
		}
	}
}
