/*
 * Waits for any running MULTICONFIGINSTALL process to end, then hands configuration files to
 * upgrade objects and logs each action to log.txt in a temp folder. Main takes the configuration
 * root and the install root, fills the shared static paths, then runs three steps in fixed order:
 * Tocs, Stub and MCodeBindings files, then ParamView.xml, then moving two Home parameters into
 * machine files. The first two steps apply one fixed pair of old and new default files to
 * ActiveConfig, OEMConfig and each subfolder of Assets\OEMConfigs. All steps write through the
 * static LogWriter, which Main opens first and DestoryWriter closes last.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Xml;

namespace CompatibleInstall
{
    class Program
    {
        //错误日志
        static FileStream LogStream = null;
        /// <summary>
        /// Main opens LogStream with FileMode.Create, so each run truncates the previous log.txt;
        /// only DestoryWriter closes the pair.
        /// </summary>
        static StreamWriter LogWriter = null;
        //NCConfig安装路径
        private static string NcConfigPath = "";
        //标准资源路径
        private static string AssetsPath = "";
        //ObledexPlatform安装路径
        private static string ObledexPath = "";

        //只读的全路基临时目录
        private static readonly string TempDirectory = Path.GetTempPath() + "/Obledex/CompatibleInstall/";

        // 参数个数必须为2个
        // 参数1：NCConfig安装路径
        // 参数2：Obledex安装路径
        static void Main(string[] args)
        {
            // Any argument count other than two exits before the temp folder or log exists, so
            // nothing is logged.
            if (args.Length != 2)
                return;
            // 创建临时目录用于操作NCConfig和保存日志
            if (!Directory.Exists(TempDirectory))
                Directory.CreateDirectory(TempDirectory);
            // 创建日志备份
            LogStream = new FileStream(TempDirectory + "log.txt", FileMode.Create, FileAccess.ReadWrite);
            LogWriter = new StreamWriter(LogStream);

            // Polls without sleeping; the loop breaks as soon as no such process is found, or
            // stops once more than 30 seconds have passed while one still runs.
            bool processRunning = false;
            bool processTimeOut = false;
            DateTime start = DateTime.Now;
            do
            {
                if(Process.GetProcessesByName("MULTICONFIGINSTALL").Length != 0)
                {
                    processRunning = true;
                }
                else
                {
                    processRunning = false;
                    break;
                }
                processTimeOut = DateTime.Now - start > TimeSpan.FromSeconds(30);
            } while (processRunning && !processTimeOut);
            // If the process was never running, processTimeOut stays false and the upgrade starts
            // at once.
            if(processTimeOut)
            {
                LogWriter.WriteLine(string.Format("{0}\t MultiConfigInstall.exe执行超时未正常结束，CompatibleInstall已退出！",DateTime.Now.ToString()));
                DestoryWriter();
                return;
            }
            
            // 开始进行兼容性升级处理
            LogWriter.WriteLine(string.Format("{0}\t 开始兼容性安装处理！", DateTime.Now.ToString()));
            // args[0] holds DefaultConfig and Data/Parameter, args[1] holds ActiveConfig,
            // OEMConfig and Assets\OEMConfigs; every step reads these statics, so they must be set
            // before the try block.
            NcConfigPath = args[0];
            ObledexPath = args[1];
            AssetsPath = Path.Combine(ObledexPath, @"Assets\OEMConfigs\");
            // An exception in one step skips the later steps; it is logged with its stack trace
            // and the finally block still closes the log.
            try
            {
                // 处理Tocs兼容性（刀具补偿编号）
                TocsCompatibilityHandling();
                // 处理参数兼容性（标准机床配置参数）
                ParamViewCompatibilityHandling();
                // 转移部分参数（受本次兼容性影响转移了一部分参数到新位置）
                ParamTransformToMachine();
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(string.Format("{0}\t 兼容性处理失败。失败原因：{1}\n{2}", DateTime.Now.ToString(), e.Message, e.StackTrace));
            }
            finally
            {
                // 处理兼容性完成
                DestoryWriter();
            }
        }

        /// <summary>
        /// Tool的兼容性处理：刀具补偿编号的调整
        /// </summary>
        private static void TocsCompatibilityHandling()
        {
            // 输出日志头
            LogWriter.WriteLine(string.Format("{0}\t ————开始Toc的兼容性安装处理，涉及到的文件包括Tocs.lua、Stub.ncprog、Stub.target、MCodeBindings.ncprog————", DateTime.Now.ToString()));
            // 管理无需手动配置参数的机床的原始参数目录
            if (!Directory.Exists(NcConfigPath))
            {
                LogWriter.WriteLine(string.Format("{0}\t {1}路径不存在，退出Tocs兼容性处理！", DateTime.Now.ToString(), NcConfigPath));
                return;
            }
            // 不同安装模式的原始参数备份目录
            if (!Directory.Exists(AssetsPath))
            {
                LogWriter.WriteLine(string.Format("{0}\t {1}路径不存在，退出Tocs兼容性处理！", DateTime.Now.ToString(), AssetsPath));
                return;
            }
            // 兼容性需要处理的文件
            UpgradedFileInformation TocsInfo      = new TocsUpgrade      (Path.Combine(TempDirectory, "Tocs.lua"),          Path.Combine(NcConfigPath, "DefaultConfig/Tocs.lua"));
            UpgradedFileInformation StubNcInfo    = new StubUpgrade      (Path.Combine(TempDirectory, "Stub.ncprog"),       Path.Combine(NcConfigPath, "DefaultConfig/Stub.ncprog"));
            UpgradedFileInformation StubTargetInfo= new StubUpgrade      (Path.Combine(TempDirectory, "Stub.target"),       Path.Combine(NcConfigPath, "DefaultConfig/Stub.target"));
            UpgradedFileInformation McodeInfo     = new MCodeBindingsUpgrade((Path.Combine(TempDirectory, "MCodeBindings.ncprog")), Path.Combine(NcConfigPath, "DefaultConfig/MCodeBindings.ncprog"));
            // Old-side files are read from TempDirectory and new-side files from DefaultConfig;
            // these paths stay fixed for the rest of the method, so a loaded old or new dictionary
            // is reused for every target folder.
            List<UpgradedFileInformation> SrcList = new List<UpgradedFileInformation>() { TocsInfo, StubNcInfo, StubTargetInfo, McodeInfo };
            foreach (var srcItem in SrcList)
            {
                // Reading these properties triggers the lazy GetDictionary load; a file that
                // exists but yields no dictionary aborts the whole Tocs step before any folder is
                // touched, while a missing file passes the check.
                if (srcItem.OldDefaultFilePath != "" && File.Exists(srcItem.OldDefaultFilePath) && srcItem.OldDefaultConfigDic == null)
                {
                    LogWriter.WriteLine(string.Format("{0}\t {1}目录不存在，退出Tocs兼容性处理", DateTime.Now.ToString(), srcItem.OldDefaultFilePath));
                    return;
                }
                if (srcItem.NewDefaultFilePath != "" && File.Exists(srcItem.NewDefaultFilePath) && srcItem.NewDefaultConfigDic == null)
                {
                    LogWriter.WriteLine(string.Format("{0}\t {1}，退出Tocs兼容性处理", DateTime.Now.ToString(), srcItem.NewDefaultFilePath));
                    return;
                }
            }
            // 拼接ActiveConfig路径和OEMConfig路径
            string OEMConfigPath = Path.Combine(ObledexPath, "OEMConfig/");
            string ActiveConfigPath = Path.Combine(ObledexPath, "ActiveConfig/");
            // 拼接所有的OEM安装路径和标准安装路径
            List<string> Paths = new List<string> { ActiveConfigPath, OEMConfigPath };
            // Only direct subfolders are added, and after ActiveConfig and OEMConfig, so those two
            // are handled first.
            string[] OEMassets = Directory.GetDirectories(AssetsPath);
            foreach(string name in OEMassets)
            {
                Paths.Add(name);
                LogWriter.WriteLine(string.Format("{0}\t 待处理文件夹：{1}", DateTime.Now.ToString(), name));
            }
            // 逐一处理所有目标文件
            foreach (string path in Paths)
            {
                // Each IndexOf lookup returns the same object as its local variable; setting the
                // new folder's path drops that item's cached target dictionary.
                SrcList[SrcList.IndexOf(TocsInfo)].OEMConfigFilePath = Path.Combine(path, "Tocs.lua");
                SrcList[SrcList.IndexOf(StubNcInfo)].OEMConfigFilePath = Path.Combine(path, "Stub.ncprog");
                SrcList[SrcList.IndexOf(StubTargetInfo)].OEMConfigFilePath = Path.Combine(path, "Stub.target");
                SrcList[SrcList.IndexOf(McodeInfo)].OEMConfigFilePath = Path.Combine(path, "MCodeBindings.ncprog");
                foreach (var item in SrcList)
                {
                    // All four items run, in list order, for one folder before the next folder
                    // starts.
                    item.UpgradeHandling(LogWriter);
                }
            }
            LogWriter.WriteLine(string.Format("{0}\t ——Tocs兼容性处理完成！——", DateTime.Now.ToString()));
        }

        /// <summary>
        /// ParamView的兼容性处理：参数显示的新增和删除
        /// </summary>
        private static void ParamViewCompatibilityHandling()
        {
            // 输出日志头
            LogWriter.WriteLine(string.Format("{0}\t ————开始ParamView.xml的兼容性安装处理————", DateTime.Now.ToString()));
            // 管理无需手动配置参数的机床的原始参数目录
            if (!Directory.Exists(NcConfigPath))
            {
                LogWriter.WriteLine(string.Format("{0}\t {1}路径不存在，退出ParamView.xml兼容性处理！", DateTime.Now.ToString(), NcConfigPath));
                return;
            }
            // 不同安装模式的原始参数备份目录
            if (!Directory.Exists(AssetsPath))
            {
                LogWriter.WriteLine(string.Format("{0}\t {1}路径不存在，退出ParamView.xml兼容性处理！", DateTime.Now.ToString(), AssetsPath));
                return;
            }
            // 兼容性需要处理的文件在临时目录中
            string tempPath = Path.Combine(TempDirectory, "ParamView.xml");
            // Unlike the Tocs step, a missing old-side ParamView.xml in TempDirectory ends this
            // step.
            if (!File.Exists(tempPath))
            {
                LogWriter.WriteLine(string.Format("{0}\t {1}路径不存在，退出ParamView.xml兼容性处理！", DateTime.Now.ToString(), tempPath));
                return;
            }
            // Typed as PatamViewUpgrade: its OldDefaultConfigDic and OEMConfigFilePath hide the base ones.
            PatamViewUpgrade ParamViewInfo = new PatamViewUpgrade(tempPath, Path.Combine(NcConfigPath, @"Data/Parameter/ParamView.xml"));
            // A null OldDefaultConfigDic ends the step without a log line; NewDefaultConfigDic is
            // not checked before handling.
            if( ParamViewInfo.OldDefaultConfigDic == null)
            {
                return;
            }
            // 拼接ActiveConfig路径和OEMConfig路径
            string OEMConfigPath = Path.Combine(ObledexPath, "OEMConfig/");
            string ActiveConfigPath = Path.Combine(ObledexPath, "ActiveConfig/");
            // 拼接所有的OEM安装路径和标准安装路径
            List<string> Paths = new List<string> { ActiveConfigPath, OEMConfigPath };
            string[] OEMassets = Directory.GetDirectories(AssetsPath);
            foreach (string item in OEMassets)
            {
                Paths.Add(item);
            }
            // 逐一处理所有目标文件
            foreach(var mode in Paths)
            {
                // One object serves every folder; only the target path changes between
                // UpgradeHandling calls.
                ParamViewInfo.OEMConfigFilePath = Path.Combine(mode , "ParamView.xml");
                ParamViewInfo.UpgradeHandling(LogWriter);
            }
            LogWriter.WriteLine(string.Format("{0}\t ——ParamView.xml兼容性处理正常结束！——", DateTime.Now.ToString()));
        }

        /// <summary>
        /// 用于处理第8版到第9版过渡时，从定制文件参数转移到standard文件中引起的参数删除，生成新参数时没有配置到临时值是导致报警的问题。
        /// </summary>
        private static void ParamTransformToMachine()
        {
            LogWriter.WriteLine(string.Format("{0}\t ------转移部分参数到机床特定参数------", DateTime.Now.ToString()));
            // 只需要更新ActiveConfig文件
            string destinationPath = Path.Combine(ObledexPath, @"ActiveConfig\Pmts\");
            string activeConfigPath = Path.Combine(ObledexPath, @"OEMConfig\Pmts\");
            // 需要重新写入机床特定参数的项目和参数名<文件名：参数名>
            Dictionary<string, List<string>> rewriteParams = new Dictionary<string, List<string>>();
            // The key is a file-name prefix: with "Home", files such as Home.pmtx or HomeAxis.pmtx
            // are searched for OriginOffsetPos and IsInitFinished.
            rewriteParams.Add(@"Home", new List<string> { "OriginOffsetPos", "IsInitFinished" });
            WriteParamsByPath(destinationPath, rewriteParams);
            LogWriter.WriteLine(string.Format("{0}\t ——转移参数处理正常结束！——", DateTime.Now.ToString()));
        }

        /// <summary>
        /// Moves each listed parameter out of matching .pmtx files directly under path into
        /// ActiveConfig/Machine; a missing folder is a silent no-op and subfolders are not
        /// searched.
        /// </summary>
        private static void WriteParamsByPath(string path, Dictionary<string, List<string>> rewriteParams)
        {
            if (!Directory.Exists(path))
                return;
            foreach (var file in Directory.GetFiles(path))
            {
                foreach(var projName in rewriteParams.Keys)
                {
                    string currentFileName = Path.GetFileName(file);
                    if(currentFileName.StartsWith(projName) && currentFileName.EndsWith(".pmtx"))
                    {
                        foreach(var paramName in rewriteParams[projName])
                        {
                            // The file is reloaded for each parameter, so each pass sees the
                            // removal saved by the one before; a load failure skips only that
                            // parameter, so a broken file is logged once per listed name.
                            XmlDocument xDoc = new XmlDocument();
                            // A null XmlResolver keeps Load from fetching external DTDs or
                            // entities the file refers to.
                            xDoc.XmlResolver = null;
                            try
                            {
                                xDoc.Load(file);
                            }
                            catch (XmlException)
                            {
                                LogWriter.WriteLine(string.Format("{0}\t {1}加载失败", DateTime.Now.ToString(), file));
                                continue;
                            }
                            // Only a direct child of a root named Pmt matches; a missing node
                            // leaves the file untouched.
                            XmlNode nodeParam = xDoc.SelectSingleNode(@"/Pmt/" + paramName);
                            // 如果待转移参数存在并且写入机床配置参数成功
                            if (nodeParam != null && WriteMachineParam(Path.GetFileNameWithoutExtension(file), paramName, nodeParam.InnerText))
                            {
                                // Example: HomeAxis.pmtx holding
                                // <Pmt><OriginOffsetPos>5</OriginOffsetPos></Pmt> first yields
                                // ActiveConfig/Machine/HomeAxis.pmtx with OriginOffsetPos 5, then
                                // loses the node here; had that write returned false, the source
                                // would keep it.
                                xDoc[@"Pmt"].RemoveChild(nodeParam);
                                xDoc.Save(file);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets element paramName under the Pmt root of ActiveConfig/Machine/modName.pmtx to value,
        /// creating folder and file as needed. Returns true only after the save; a load error or
        /// any other exception is logged and gives false, which makes WriteParamsByPath keep the
        /// source node.
        /// </summary>
        private static bool WriteMachineParam(string modName, string paramName, object value)
        {
            // 只需要更新ActiveConfig文件夹：因为从80版本升级到90版本时ActiveConfig是由80版本的OEMConfig复制而来，最终兼容性升级过程结束将转为90的OEMConfig，而无需转移临时参数
            string machinePath = Path.Combine(ObledexPath, "ActiveConfig/Machine");
            //创建父级文件夹
            if (!Directory.Exists(machinePath))
                Directory.CreateDirectory(machinePath);
            // 临时声明XmlDocument
            XmlDocument xDoc = new XmlDocument();
            xDoc.XmlResolver = null;
            // 处理路径待写入文件
            string modPmtx = Path.Combine(machinePath, modName + ".pmtx");
            try
            {
                //如果modName.pmtx文件存在并且可加载，则转移参数；如果modName.pmtx文件存在但无法加载，会抛出异常；如果不存在则新建文件节点
                if (File.Exists(modPmtx))
                    xDoc.Load(modPmtx);
                else
                {
                    // 创建文件节点
                    XmlElement nodePmt = xDoc.CreateElement(@"Pmt");
                    nodePmt.SetAttribute("Name", modName);
                    xDoc.AppendChild(nodePmt);
                    // A new file gets a version 1.0 declaration before its <Pmt Name="modName">
                    // root.
                    XmlDeclaration xDoc_Dec = xDoc.CreateXmlDeclaration("1.0", null, null);
                    xDoc.InsertBefore(xDoc_Dec, xDoc.DocumentElement);
                }
                // 文件根节点
                XmlNode xDoc_Root = xDoc.SelectSingleNode(@"Pmt");
                // 如果待写入参数节点不存在时，创建参数节点；如果存在则直接覆盖
                if (xDoc_Root[paramName] == null)
                    xDoc_Root.AppendChild(xDoc.CreateElement(paramName));
                // An existing element is overwritten. A loaded file whose root is not Pmt leaves
                // the root lookup null, and the resulting exception reaches the general catch and
                // returns false.
                xDoc_Root[paramName].InnerText = value.ToString();
                // 保存文件
                xDoc.Save(modPmtx);
                LogWriter.WriteLine(string.Format("{0}\t 转移成功！新的参数路径：{1}.pmtx/{2} = {3}", DateTime.Now.ToString(), modName, paramName, value.ToString()));
                return true;
            }
            // 加载文件出现异常
            catch (XmlException)
            {
                LogWriter.WriteLine(string.Format("{0}\t 转移失败，{1}文件加载错误。", DateTime.Now.ToString(), modPmtx));
                return false;
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(string.Format("{0}\t 转移失败，参数名：{1} 错误日志：{2}", DateTime.Now.ToString(), paramName, e.Message));
                return false;
            }
        }

        /// <summary>
        /// 释放错误日志资源
        /// </summary>
        private static void DestoryWriter()
        {
            // 释放流文件
            if (LogWriter != null)
            {
                // Main calls this on the timeout path and in its finally block, so the exit line
                // ends the log whether the steps succeed or fail.
                LogWriter.WriteLine(string.Format("{0}\t 退出", DateTime.Now.ToString()));
                LogWriter.Flush();
                LogWriter.Close();
            }
            if (LogStream != null)
            {
                LogStream.Close();
            }
        }
    }
}
