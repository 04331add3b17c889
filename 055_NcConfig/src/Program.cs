using System;
using System.Configuration;
using System.Threading;
using System.Windows;
using ICSharpCode.SharpDevelop.Startup;


namespace NcConfig
{
    static class Program
    {
        static Mutex ncConfigMutex;
        [STAThread]
        static void Main(string[] args)
        {
            bool bCreatedNew;
            ncConfigMutex = new Mutex(true, "SingletonPhoenixNcConfigMutex", out bCreatedNew);
            if (!bCreatedNew)
            {
                MessageBox.Show("检测到 NcConfig 已打开！" + "\r\nNcConfig is open!", "NcConfig", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            bool bMutex = true;
            if (!bool.TryParse(ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).AppSettings.Settings["PhoenixMutex"]?.Value, out bMutex))
                bMutex = true;
            if (bMutex)
            {
                using (Mutex phoenixMutex = new Mutex(true, "SingletonPhoenixAppMutex", out bCreatedNew))
                {
                    if (!bCreatedNew)
                    {
                        MessageBox.Show("检测到机床软件正在运行，请关闭后重新打开 NcConfig！" + "\r\nMachine software is running. Please close it before opening NcConfig!", "NcConfig", MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }
                }
            }
            SDBootstrapper.Boot(args);
        }
    }
}
