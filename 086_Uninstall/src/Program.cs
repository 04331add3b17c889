/*
 * Main finds Bootstrapper.cfg, deserializes it into a Bootstrapper, makes the config file's folder
 * the current directory, collects the folders that config names and deletes each one recursively.
 * Messages go out through LogWriter, and the handler set up first echoes them to the console. The
 * current directory has to be set before the loop, because the loop resolves each folder with
 * Path.GetFullPath. The exit code is 0 only when no deletion threw.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Packup.Library;

namespace Uninstall
{
	/// <summary>
	/// Uninstall.exe [install dir]: reads Bootstrapper.cfg (in the install dir or its Bin folder;
	/// with no argument, the program's own folder) and removes the folders it names. Relative
	/// folders are taken from the folder that holds Bootstrapper.cfg.
	/// </summary>
	static class Program
	{
		static int Main(string[] args)
		{
			string installDir = args.Length > 0 ? args[0] : AppDomain.CurrentDomain.BaseDirectory;
			LogWriter.NotifyProgressChanged += (sender, e) => Console.WriteLine(e.Message);

			string cfgFile = Path.Combine(installDir, EnvName.BOOTSTRAPPER_CONFIG_NAME);
			// The config is looked for in the install dir first, then in its Bin subfolder. The
			// second check covers both misses.
			if (!File.Exists(cfgFile))
			{
				cfgFile = Path.Combine(installDir, "Bin", EnvName.BOOTSTRAPPER_CONFIG_NAME);
			}
			if (!File.Exists(cfgFile))
			{
				LogWriter.UpdatePrompt(string.Format(ResourceService.GetString("Uninstall.ConfigNotFound"), cfgFile));
				Console.WriteLine(ResourceService.GetString("Uninstall.Usage"));
				return 1;
			}

			Bootstrapper bootstrapper;
			XmlReaderSettings settings = new XmlReaderSettings { IgnoreWhitespace = true, IgnoreComments = true };
			using (XmlReader reader = XmlReader.Create(cfgFile, settings))
			{
				bootstrapper = (Bootstrapper)new XmlSerializer(typeof(Bootstrapper)).Deserialize(reader);
			}
			// Relative folders, AssetsDir's parent lookup included, resolve against the Bin folder.
			Environment.CurrentDirectory = Path.GetDirectoryName(Path.GetFullPath(cfgFile));
			LogWriter.UpdatePrompt(string.Format(ResourceService.GetString("Uninstall.Start"), cfgFile));

			List<string> dirs = new List<string> { bootstrapper.DefaultConfigDir, bootstrapper.ActiveConfigDir, bootstrapper.TocsDir, bootstrapper.UIDir };
			// AssetsDir is added only together with OEMConfigDir. If AssetsDir itself is blank,
			// the whitespace check below skips it.
			if (!string.IsNullOrEmpty(bootstrapper.OEMConfigDir))
			{
				dirs.Add(bootstrapper.OEMConfigDir);
				dirs.Add(bootstrapper.AssetsDir);
			}
			int failed = 0;
			foreach (string dir in dirs)
			{
				if (string.IsNullOrWhiteSpace(dir))
				{
					continue;
				}
				string fullPath = Path.GetFullPath(dir);
				// A folder that is already gone is logged but is not counted as a failure.
				if (!Directory.Exists(fullPath))
				{
					LogWriter.Write(string.Format(ResourceService.GetString("Uninstall.NotFound"), fullPath), true);
					continue;
				}
				LogWriter.UpdatePrompt(string.Format(ResourceService.GetString("Uninstall.Removing"), fullPath));
				try
				{
					Directory.Delete(fullPath, true);
				}
				catch (Exception ex)
				{
					// Each failed delete is logged and the loop goes on. For example, one failure
					// out of five folders still returns 1.
					failed++;
					LogWriter.Write(string.Format(ResourceService.GetString("Uninstall.RemoveFailed"), fullPath, ex.Message), true);
				}
			}
			LogWriter.UpdatePrompt(ResourceService.GetString("Uninstall.Finished"));
			return failed == 0 ? 0 : 1;
		}
	}
}
