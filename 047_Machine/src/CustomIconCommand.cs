/*
 * Lets the user pick an .ico file and copies it over the fixed icon file in the configuration base
 * directory. It asks for confirmation only when that file already exists, and cancelling either
 * dialog leaves the current icon as it is.
 */
using System.Windows;
using System.Windows.Forms;
using System.IO;
using ICSharpCode.Core;

namespace Machine
{
	public class CustomIconCommand : AbstractMenuCommand
	{
		public override void Run()
		{
			FileDialog dig	 = new OpenFileDialog();
			dig.RestoreDirectory = true;
			dig.Title = ResourceService.GetString("NcConfigAddins.Machine.CustomIcon");
			dig.Filter = "*.ico | *.ico";

			if (dig.ShowDialog() != DialogResult.OK)
			{
				return;
			}
			DirectoryInfo DI	= new DirectoryInfo(dig.FileName);
			string icopath	= Path.Combine(NcConfig.ConfigManager.BaseDirectory,"Ncstudio.ico");
			if (File.Exists(icopath))
			{
				if (System.Windows.MessageBox.Show(ResourceService.GetString("NcConfigAddins.Machine.IcoConfirm"),ResourceService.GetString("NcConfigAddins.Machine.CustomIcon"),MessageBoxButton.OKCancel) != MessageBoxResult.OK)
				{
					return;
				}
			}
			// Overwrite is true because replacing an existing file was already confirmed above.
			File.Copy(DI.FullName, icopath, true);
			System.Windows.MessageBox.Show(ResourceService.GetString("NcConfigAddins.Machine.CustomIconSuccess"), ResourceService.GetString("NcConfigAddins.Machine.CustomIcon"), MessageBoxButton.OK);
		}
	}
}
