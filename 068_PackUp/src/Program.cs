using Packup.Library;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;

namespace PackUp
{
    /// <summary>
    /// PackUp.exe [config] [--publish] [-l culture], as NcConfig and PhoenixWood start it.
    /// With no config the PackUp.cfg beside the program is read. The config lists the folders to merge:
    /// &lt;PackUp&gt;&lt;Merge Source="..." Target="..."&gt;&lt;Ignore&gt;name.ext or sub\folder&lt;/Ignore&gt;&lt;/Merge&gt;&lt;/PackUp&gt;;
    /// relative paths are taken from the config's folder.
    /// </summary>
    static class Program
    {
        const string PUBLISH = "--publish";
        const string LANGUAGE = "-l";

        static int Main(string[] args)
        {
            string configPath = null;
            bool publish = false;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == PUBLISH)
                {
                    publish = true;
                }
                else if (args[i] == LANGUAGE && i + 1 < args.Length)
                {
                    CultureInfo culture = new CultureInfo(args[++i]);
                    // ResourceService looks strings up in CurrentCulture, so this must run before
                    // the first message.
                    Thread.CurrentThread.CurrentCulture = culture;
                    Thread.CurrentThread.CurrentUICulture = culture;
                }
                else if (configPath == null)
                {
                    configPath = args[i];
                }
            }
            if (configPath == null)
            {
                configPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, EnvName.PACKUP_CONFIG_NAME);
            }

            // Set before the first Report, which also writes to the log.
            Log.LogFileName = "PackUp.log";
            if (!File.Exists(configPath))
            {
                Report(string.Format(ResourceService.GetString("PackUp.ConfigNotFound"), configPath));
                Console.WriteLine(ResourceService.GetString("PackUp.Usage"));
                return 1;
            }

            Report(string.Format(ResourceService.GetString("PackUp.Start"), configPath) + (publish ? " " + PUBLISH : string.Empty));
            // Relative Source and Target resolve against this folder; absolute ones are used as
            // given.
            string configDir = Path.GetDirectoryName(Path.GetFullPath(configPath));
            try
            {
                foreach (XElement merge in XElement.Load(configPath).Elements("Merge"))
                {
                    // A missing attribute makes Path.Combine throw, caught below.
                    string source = Path.Combine(configDir, (string)merge.Attribute("Source"));
                    string target = Path.Combine(configDir, (string)merge.Attribute("Target"));
                    List<string> ignored = merge.Elements("Ignore").Select(e => e.Value).ToList();
                    Report(string.Format(ResourceService.GetString("PackUp.Merge"), source, target));
                    PathHelper.MergeDirectory(source, target, ignored);
                }
            }
            catch (Exception ex)
            {
                // The first failing merge ends the run with code 1; earlier merges are not undone.
                Report(string.Format(ResourceService.GetString("PackUp.MergeFailed"), ex.Message));
                return 1;
            }
            Report(ResourceService.GetString("PackUp.Finished"));
            return 0;
        }

        static void Report(string text)
        {
            Console.WriteLine(text);
            Log.Write(text);
        }
    }
}
