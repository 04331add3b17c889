/*
 * Packages configurations by running an external PackUp executable, found under a boot directory
 * that is read from the add-in tree. The first command renames Config.cfg in every DefaultConfig_
 * subfolder to Config.cfg.org before it starts PackUp. A worker thread then polls the process list
 * until no PackUp process remains and renames the files back. The second command needs at least
 * one DefaultConfig_ subfolder, merges the OEM and active configuration folders into a
 * DefaultConfig folder, and then starts PackUp with a publish switch. Both commands rebuild their
 * argument string when the UI language changes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Xml.Linq;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop;
using Microsoft.VisualBasic.Devices;

namespace NcConfig
{
    /// <summary>
    /// Keeps each DefaultConfig_ folder's Config.cfg under another name while PackUp runs, and
    /// restores it afterwards.
    /// </summary>
    public class PublishCommand : AbstractMenuCommand
    {
        /// <summary>
        /// Stays empty if the add-in tree has no BootDirPath entry; otherwise the constructor sets
        /// it relative to the application base directory.
        /// </summary>
        private string BootDirPath = "";
        private string PackUpPath = "";
        private string PackUpArgs = "";
        /// <summary>
        /// Written only when the boot directory entry is missing; an environment variable can
        /// override the default location.
        /// </summary>
        private readonly string LogFilePath = Environment.GetEnvironmentVariable("NCSTUDIO_PACKUP_LOG") ?? "D:\\Obledex\\NcStudio\\ActiveConfig\\packup.log";

        public PublishCommand()
        {
            // Only the first BootDirPath item under this add-in node is used.
            List<string> dirPaths = AddInTree.BuildItems<string>("/NcConfig/MainMenu/System/PackUpPublish", "BootDirPath", false);
            if (dirPaths == null || dirPaths.Count <= 0)
            {
                // FileMode.Create truncates the file, so the log holds only the most recent
                // failure message.
                using (StreamWriter streamWriter = new StreamWriter(new FileStream(LogFilePath, FileMode.Create)))
                {
                    streamWriter.WriteLine(DateTime.Now.ToString() + "   未能从配置文件中读取PackUp.exe的相对路径。");
                }
                // Returning here leaves both paths empty and skips the LanguageChanged
                // subscription.
                return;
            }
            // Path.Combine does not normalise; an entry such as "..\Boot" stays as a relative
            // segment until Run passes it through DirectoryInfo.FullName.
            BootDirPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dirPaths[0]);

            PackUpPath = Path.Combine(BootDirPath, "Bin/PackUp.exe");

            List<string> args = AddInTree.BuildItems<string>("/NcConfig/MainMenu/System/PackUpPublish", "PackUpArgs", false);
            if (args != null && args.Count > 0)
            {
                // For an entry "Data\pack.xml" with language "en", this gives
                // "<BootDirPath>\Data\pack.xml -l en-US"; any other language gets no switch.
                PackUpArgs = Path.Combine(BootDirPath, args[0]) + (SD.ResourceService.Language == "en" ? " -l en-US" : "");
            }
            // The handler recomputes PackUpArgs, so the language switch follows later UI language
            // changes.
            SD.ResourceService.LanguageChanged += OnLanguageChanged;
        }
        ~PublishCommand()
        {
            SD.ResourceService.LanguageChanged -= OnLanguageChanged;
        }

        private void OnLanguageChanged(object sender, EventArgs e)
        {
            // Repeats the constructor's argument build and reuses the BootDirPath resolved there.
            List<string> args = AddInTree.BuildItems<string>("/NcConfig/MainMenu/System/PackUpPublish", "PackUpArgs", false);
            if (args != null && args.Count > 0)
            {
                PackUpArgs = Path.Combine(BootDirPath, args[0]) + (SD.ResourceService.Language == "en" ? " -l en-US" : "");
            }
        }

        public override void Run()
        {
            // FullName resolves relative segments so that the folder scans below work on an
            // absolute path.
            string sPath = new DirectoryInfo(BootDirPath).FullName;
            bool hasDefaultConfig = false;
            // Contains is tested against the full path, not only the folder name; one match is
            // enough to set the flag.
            foreach (string directorie in Directory.GetDirectories(sPath))
            {
                if (directorie.Contains("DefaultConfig_"))
                {
                    hasDefaultConfig = true;
                    break;
                }
            }

            // Checked before any rename, so a missing PackUp.exe leaves every Config.cfg in place.
            if ((PackUpPath == null || !File.Exists(PackUpPath)))
            {
                MessageBox.Show(ResourceService.GetString("NcConfigAddins.PackUpPublish.NoPackUp"));
                return;
            }
            if (hasDefaultConfig == true)
            {
                // If the user declines, nothing is renamed and PackUp is not started.
                if (MessageBox.Show(ResourceService.GetString("NcConfigAddins.PackUpPublish.CustomerPackUp"), "NcConfig",
                    MessageBoxButton.YesNo) != MessageBoxResult.Yes) return;
                foreach (string directorie in Directory.GetDirectories(sPath))
                {
                    if (!directorie.Contains("DefaultConfig_")) continue;
                    string path = Path.Combine(directorie, "Config.cfg");
                    Computer computer = new Computer();
                    // RenameFile takes a bare new name, so the file stays in the same
                    // DefaultConfig_ folder.
                    computer.FileSystem.RenameFile(path, "Config.cfg.org");
                }
            }
            Process packUpProcess = new Process();
            packUpProcess.StartInfo = new ProcessStartInfo(PackUpPath, PackUpArgs);
            // Started without waiting; restoring the renamed files is left to the thread below.
            packUpProcess.Start();

            Thread thread = new Thread(() =>
            {
            
                // Each non-matching process sets the flag to false, and a PackUp match sets it
                // back to true and stops the scan. For example, the list [Explorer, PackUp] ends
                // with true, so the loop runs again. Only a scan with no match ends false, and the
                // comparison ignores case.
                bool packUpRunning = true;
                do
                {
                    foreach (Process process in Process.GetProcesses())
                    {
                        if (process.ProcessName.ToUpper() == "PackUp".ToUpper())
                        {
                            packUpRunning = true;
                            break;
                        }
                        packUpRunning = false;
                    }
                } while (packUpRunning);
                // The folders are rescanned, so Config.cfg.org is renamed back in every
                // DefaultConfig_ folder that exists once PackUp has gone.
                foreach (string directorie in Directory.GetDirectories(sPath))
                {
                    if (!directorie.Contains("DefaultConfig_")) continue;
                    string path = Path.Combine(directorie, "Config.cfg.org");
                    Computer computer = new Computer();
                    computer.FileSystem.RenameFile(path, "Config.cfg");
                }
            });
            // A new Thread is a foreground thread by default, so it keeps the application alive
            // until the restore finishes.
            thread.Start();
        }
    }

    /// <summary>
    /// Merges OEM and active configuration into the boot directory's DefaultConfig folder, then
    /// runs PackUp in publish mode.
    /// </summary>
    public class MultiConfigPackUpCommand : AbstractMenuCommand
    {
        /// <summary>
        /// Both folders can be overridden by environment variables; CopyDirectory appends a
        /// backslash when a path does not already end in one.
        /// </summary>
        private readonly string OEMPath = Environment.GetEnvironmentVariable("NCSTUDIO_OEMCONFIG_DIR") ?? "D:/Obledex/NcStudio/OemConfig/";
        private readonly string ActivePath = Environment.GetEnvironmentVariable("NCSTUDIO_ACTIVECONFIG_DIR") ?? "D:/Obledex/NcStudio/ActiveConfig/";
        private string PackUpPath = "";
        private string PackUpArgs = "";
        private string BootDirPath = "";
        /// <summary>
        /// Unlike PublishCommand, a missing boot directory entry is not logged.
        /// </summary>
        public MultiConfigPackUpCommand() {
            List<string> dirPaths = AddInTree.BuildItems<string>("/NcConfig/MainMenu/System/PackUpPublish", "BootDirPath", false);
            if (dirPaths == null || dirPaths.Count <= 0)
            {
                return;
            }

            BootDirPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dirPaths[0]);
            PackUpPath = Path.Combine(BootDirPath, "Bin/PackUp.exe");

            List<string> args = AddInTree.BuildItems<string>("/NcConfig/MainMenu/System/PackUpPublish", "MultiConfigPackUpArgs", false);
            if (args != null && args.Count > 0)
            {
                // Uses the MultiConfigPackUpArgs key and always inserts " --publish" before any
                // language switch, for example "<path> --publish -l en-US".
                PackUpArgs = Path.Combine(BootDirPath, args[0]) + " --publish" + (SD.ResourceService.Language == "en" ? " -l en-US" : "");
            }
            SD.ResourceService.LanguageChanged += OnLanguageChanged;
        }

        ~MultiConfigPackUpCommand()
        {
            SD.ResourceService.LanguageChanged -= OnLanguageChanged;
        }

        private void OnLanguageChanged(object sender, EventArgs e)
        {
            List<string> args = AddInTree.BuildItems<string>("/NcConfig/MainMenu/System/PackUpPublish", "MultiConfigPackUpArgs", false);
            if (args != null && args.Count > 0)
            {
                PackUpArgs = Path.Combine(BootDirPath, args[0]) + " --publish" + (SD.ResourceService.Language == "en" ? " -l en-US" : "");
            }
        }

        public override void Run()
        {
            string sPath = new DirectoryInfo(BootDirPath).FullName;
            bool hasDefaultConfig = false;
            foreach (string directorie in Directory.GetDirectories(sPath))
            {
                if (directorie.Contains("DefaultConfig_"))
                {
                    hasDefaultConfig = true;
                    break;
                }
            }

            // Requires a DefaultConfig_ subfolder, while the merge below targets the plain
            // DefaultConfig folder and creates it if needed.
            if (hasDefaultConfig == false) {
                MessageBox.Show(ResourceService.GetString("NcConfigAddins.PackUpPublish.MultiConfigPackUpTips"),
                    "NcConfig",MessageBoxButton.OK);
                return; 
            }

            if ((PackUpPath == null || !File.Exists(PackUpPath)))
            {
                MessageBox.Show(ResourceService.GetString("NcConfigAddins.PackUpPublish.NoPackUp"));
                return;
            }

            //其他能够覆盖无选装配置的配置，
            if (!CopyDirectory(OEMPath, Path.Combine(BootDirPath, "DefaultConfig"))) {
                // Reached when the OEM merge fails. Because it runs before the active merge,
                // active values win wherever both folders set the same file or key.
                MessageBox.Show(ResourceService.GetString("NcConfigAddins.Machine.ConfigSaveFailed"),
                    "NcConfig",MessageBoxButton.OK);
                return;
            }
            //当前配置，
            if (!CopyDirectory(ActivePath, Path.Combine(BootDirPath, "DefaultConfig"))) {
                // Files already merged from the OEM folder stay in DefaultConfig when this second
                // merge fails.
                MessageBox.Show(ResourceService.GetString("NcConfigAddins.Machine.ConfigSaveFailed"),
                    "NcConfig",MessageBoxButton.OK);
                return;
            }

            Process packUpProcess = new Process();
            packUpProcess.StartInfo = new ProcessStartInfo(PackUpPath,PackUpArgs);
            // PackUp is started and not waited on; this command renames no files.
            packUpProcess.Start();
        }

        /// <summary>
        /// 覆盖文件
        /// </summary>
        public bool CopyDirectory(string sourceDirName, string destDirName)
        {
            // Any exception, including one from a nested call, returns false. Files written before
            // the failure stay written.
            try
            {
                // The trailing backslash lets later plain concatenation build child paths. An
                // empty path makes Substring throw, and that is caught as false.
                if (sourceDirName.Substring(sourceDirName.Length - 1) != "\\")
                    sourceDirName = sourceDirName + "\\";
                if (destDirName.Substring(destDirName.Length - 1) != "\\")
                    destDirName = destDirName + "\\";
                // A missing source folder copies nothing and still returns true.
                if (Directory.Exists(sourceDirName))
                {
                    if (!Directory.Exists(destDirName))
                    {
                        Directory.CreateDirectory(destDirName);
                    }
                    //拷贝文件
                    foreach (string fileName in Directory.GetFiles(sourceDirName))
                    {
                        DirectoryInfo dirInfo = new DirectoryInfo(fileName);
                        // Substring matching also skips names such as MainConfig.cfg or
                        // Config.cfg.org.
                        if (dirInfo.Name.Contains("ncstudio.dyn") || dirInfo.Name.Contains("Config.cfg")) continue;
                        
                        string destPath = destDirName + Path.GetFileName(fileName);    //目标文件地址
                        bool bResult = true;
                        //如果是IOMap.cfg、Bitport.cfg，进行特殊的合并。
                        //如果是用户选装，而且在DefaultConfif里面并同名文件存在的话，进行特定的复制
                        if (File.Exists(destPath) && destPath.Contains("IOMap.cfg")) {
                            bResult = MargeIOMapCfg(fileName, destPath);
                        }
                        else if (File.Exists(destPath) && destPath.Contains("BitPort.cfg")){
                            bResult = MargeBitPortCfg(fileName, destPath);
                        }
                        else if (File.Exists(destPath) && IsNcConfigFiles(destPath)) {
                            bResult = MargeNcConfigFiles(fileName, destPath);
                        }
                        else {
                            File.Copy(fileName, destPath, true);
                        }

                        // The first failed merge stops the whole copy, and the remaining files and
                        // folders are left untouched.
                        if (!bResult) return false;
                    }
                
                    //拷贝文件夹
                    string[] directories = Directory.GetDirectories(sourceDirName);
                    foreach (string directorie in directories)
                    {
                        DirectoryInfo dirInfo = new DirectoryInfo(directorie);
                        // Skips any subfolder whose name contains _DAC, _Diagnostics or Machine,
                        // along with its whole subtree.
                        if (dirInfo.Name.Contains("_DAC") || dirInfo.Name.Contains("_Diagnostics") ||
                            dirInfo.Name.Contains("Machine")) continue;
                        string destPath = destDirName;
                        // Reassigning the parameter is harmless here because the folder list was
                        // captured above.
                        sourceDirName = directorie;
                        // Appends the last path segment, for example "...\Src\Sub" becomes
                        // destDirName + "Sub".
                        destPath = destPath + directorie.Substring(directorie.LastIndexOf("\\") + 1);
                        //递归调用本方法
                        if (!CopyDirectory(sourceDirName, destPath)) return false;
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 根据LogicName来合并IOMap
        /// </summary>
        private bool MargeIOMapCfg(string sourceFileName,string targetFileName)
        {
            // Matches each source child to a target child by its L attribute. For source L="In1"
            // P="5" against target L="In1" P="2", the target becomes P="5" and keeps its other
            // attributes. Only the first match is updated. Unmatched children are appended, and a
            // child with no L attribute throws, which returns false.
            try
            {
                //解除文件的只读属性
                if ( (File.GetAttributes(sourceFileName).ToString().IndexOf("ReadOnly")!=-1)
                    ||(File.GetAttributes(targetFileName).ToString().IndexOf("ReadOnly")!=-1)  )
                {
                    // Setting Normal clears every attribute of both files, not just ReadOnly.
                    File.SetAttributes(sourceFileName, FileAttributes.Normal);
                    File.SetAttributes(targetFileName, FileAttributes.Normal);
                
                }
                XElement _source = XElement.Load(sourceFileName);
                XElement _target = XElement.Load(targetFileName);
                foreach (var item in _source.Elements())
                {
                    var p = _target.Elements().Where(i => i.Attribute("L").Value == item.Attribute("L").Value).ToList();
                    if (p.Count() > 0)
                    {
                        p[0].Attribute("P").Value = item.Attribute("P").Value;
                    }
                    else
                    {
                        _target.Add(item);
                    }
                }
                // The target file is rewritten even when nothing changed.
                _target.Save(targetFileName);
                return true;
            }
            catch  (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 根据Controller和Port两层关系合并Bitport.cfg。
        /// 将Bottom_BitPort.cfg中多出的Controller或Port内容合并到Bitport.cfg。
        /// </summary>
        private bool MargeBitPortCfg(string sourceFileName, string targetFileName)
        {
            // Merges at two levels. A source Controller missing by Name from the target is
            // appended whole. For a Controller that exists, only Ports whose Name is absent are
            // added, and ports already in the target keep their content.
            try {
                //解除文件的只读属性
                if ( (File.GetAttributes(sourceFileName).ToString().IndexOf("ReadOnly")!=-1)
                    ||(File.GetAttributes(targetFileName).ToString().IndexOf("ReadOnly")!=-1)  )
                {
                    File.SetAttributes(sourceFileName, FileAttributes.Normal);
                    File.SetAttributes(targetFileName, FileAttributes.Normal);
                }

                XElement _source = XElement.Load(sourceFileName);
                XElement _target = XElement.Load(targetFileName);
                foreach (var item in _source.Elements("Controller"))
                {
                    var p = _target.Elements("Controller").Where(i => i.Attribute("Name").Value == item.Attribute("Name").Value ).ToList();
                    if(p.Count() <= 0){
                        _target.Add(item);
                    }
                    else {
                        foreach (var port in item.Elements()){
                            // Checked against the target controller's current children, so a port
                            // added earlier in this loop also counts as present.
                            if (p[0].Elements().Where(i => i.Attribute("Name").Value == port.Attribute("Name").Value).ToList().Count() <= 0) {
                                p[0].Add(port);
                            }
                        }
                    }
                }
                _target.Save(targetFileName);
                return true;
            }
            catch  (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// PLCOpen相关的配置文件，根据字符串等号(=)前内容来合并sourceFileName中(Bottom.**)目标文件targetFileName(MainConfig.**)
        /// </summary>
        private bool MargeNcConfigFiles(string sourceFileName, string targetFileName) {
            // Treats text before the first '=' as the key. Source "Speed=10" replaces every target
            // line keyed "Speed", but "Speed =10" has the key "Speed " and does not match it.
            // Source lines without '=' are dropped, and new keys are appended at the end.
            try {
                List<string> strTarget = File.ReadAllLines(targetFileName).ToList<string>();
                string[] strSource = File.ReadAllLines(sourceFileName);
                foreach (string content in strSource) {
                    // The lookahead leaves '=' out of the match; a line starting with '=' yields
                    // an empty key.
                    var match = System.Text.RegularExpressions.Regex.Match(content, @"^[^=]*(?==)");
                    if (match.Success) {
                        bool keyFound = false;
                        string left = match.Value;
                        for(int p=0;p < strTarget.Count; p++)
                        {
                            var matchTarget = System.Text.RegularExpressions.Regex.Match(strTarget[p], @"^[^=]*(?==)");
                            if (matchTarget.Success && matchTarget.Value.Equals(left)) {
                                strTarget[p] = content;
                                keyFound = true;
                            }
                        }
                        if (!keyFound){
                            strTarget.Add(content); 
                        }
                    }
                }
                File.WriteAllLines(targetFileName, strTarget);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// 判断是否为PLCOpen相关的文件
        /// </summary>
        private bool IsNcConfigFiles(string fileName) {
            // Substring tests on the full path, so for example "MyStub.ncprog" also counts.
            if (fileName.Contains("MCodeBindings.ncprog") 
                || fileName.Contains("Stub.ncprog")
                || fileName.Contains("Stub.target")
                || fileName.Contains("StubCommands.zua"))
            {
                return true;            
            }
            return false;
        }
    }
}
