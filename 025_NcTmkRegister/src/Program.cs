/*
 * Runs the tool from the command line. Flags are parsed into a dictionary and a config file is
 * loaded from the -c path. The -b and -p values are then assigned, and work runs only if the data
 * check passes. With no arguments an error box is shown, and without -c nothing happens.
 */
using System;
using System.Collections.Generic;

namespace NcTmkRegister
{
    public class Program
    {
        internal static Mode EnterMode { get; set; }

        private const string CONFIG = "Config";
        private const string BINDIR = "BinDir";
        private const string PACKUP = "PackUp";
        [STAThread]
        private static void Main(string[] args)
        {
            GeneralTrademark generalFile = new GeneralTrademark();
            if (args.Length == 0)
            {
                Helper.MessageBoxShow("找不到传入参数，请参照文档传入相应参数", System.Windows.MessageBoxImage.Error);
                return;
            }
            EnterMode = Mode.Console;
            Dictionary<string, string> argList = new Dictionary<string, string>();
            ParseArgument(args, ref argList);
            //开始处理逻辑
            if (argList.ContainsKey(CONFIG))
            {
                if (generalFile.ParseConfigFromXml(argList[CONFIG]))
                {
                    // These are set after the config is parsed, so they replace whatever the load
                    // left in these properties.
                    if (argList.ContainsKey(BINDIR))
                        generalFile.BinDir = argList[BINDIR];
                    if (argList.ContainsKey(PACKUP))
                        generalFile.PackUpFilePath = argList[PACKUP];
                    if (generalFile.CheckData())
                        generalFile.DoWork(null,null);
                }
                else
                {
                    // Any false parse result is reported as a missing file, whatever the cause.
                    Helper.MessageBoxShow($"找不到文件 {argList[CONFIG]}", System.Windows.MessageBoxImage.Error);
                }
            }
        }

        /// <summary>
        /// Scans args so that a known flag takes the next element as its value and unknown tokens
        /// are skipped. For example, "-c a.xml -b bin" gives Config=a.xml and BinDir=bin. A
        /// trailing flag with no value, or a repeated flag, throws inside the loop. The catch turns
        /// that into one generic exception.
        /// </summary>
        private static void ParseArgument(string[] args, ref Dictionary<string, string> argList)
        {
            try
            {
                for (int i = 0; i < args.Length; i++)
                {
                    string item = args[i];
                    switch (item)
                    {
                        case "-c":
                            argList.Add(CONFIG, args[++i]);
                            break;
                        case "-b":
                            argList.Add(BINDIR, args[++i]);
                            break;
                        case "-p":
                            argList.Add(PACKUP, args[++i]);
                            break;
                    }
                }
            }
            catch
            {
                throw new Exception("参数输入错误！");
            }
        }

        public enum Mode
        {
            Console,
            UI
        }
    }
}
