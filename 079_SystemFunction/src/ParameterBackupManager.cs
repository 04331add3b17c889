/*
 * Backs up and restores application parameters through parameter paths registered in the static
 * ParameterBackupContext registry. Initialize fills that registry from view files: XML files
 * supply leaf Path attributes under a ParameterView root, and other files run as Lua and supply
 * the values of the Users.ParameterView table. Writing a file path to Backup saves every
 * registered path and value into a ParameterBackup XML file. Writing one to Recover reads such a
 * file, maps its entries onto registered paths, applies the values and marks the changed
 * serializable objects for saving. Both report through Result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.Localization;
using Obledex.Phoenix.LogService;
using Obledex.Phoenix.UI.Controls;
using PhoenixWood.Project;
using static Obledex.Phoenix.UI.Interactions.Scripts;
using System.IO;


namespace SystemFunction
{
    public class ParameterBackupManager
    {
        /// <summary>
        /// Parameter view files taken from the constructor's semicolon-separated argument, each
        /// loaded in order by Initialize before the extra file.
        /// </summary>
        private readonly string[] paramViewFilePath;
        private readonly string paramViewExtraFilePath;
        /// <summary>
        /// Objects whose Save flag DoSave sets after a recovery; cleared at the start of each
        /// RecoverFunc run and filled by RecoverPath.
        /// </summary>
        private List<ISerializableObject> paramISerializableObjectList = new List<ISerializableObject>();
        /// <summary>
        /// Set by Initialize; the Backup and Recover setters only initialize while this is false,
        /// so later calls reuse the registry built the first time.
        /// </summary>
        private bool isInitialize;
        private const string usersView = "Users.ParameterView";
        private ParameterBackupContext parameterBackupContext;

        /// <summary>
        /// 构造函数，初始化内部变量
        /// </summary>
        /// <param name="paramFile">参数视图文件(可以为xml与lua文件)</param>
        /// <param name="paramExtraFile">参数视图额外文件</param>
        public ParameterBackupManager(string paramFile, string paramExtraFile)
        {
            // Splitting "a.xml;b.lua;" gives "a.xml", "b.lua" and "", and the empty entry reaches
            // SetLuaContext, where File.Exists fails and it is skipped.
            paramViewFilePath = paramFile.Split(';');
            paramViewExtraFilePath = paramExtraFile;
        }

        /// <summary>
        /// 初始化函数，建立备份及参数恢复的路径以及对应的值的读写等
        /// </summary>
        public void Initialize()
        {
            parameterBackupContext = new ParameterBackupContext();
            // The registry is static and is emptied here, so each Initialize rebuilds the path
            // list from scratch instead of adding to earlier results.
            ParameterBackupContext.ClearContexts();
            foreach (var file in paramViewFilePath)
            {
                SetContext(file);
            }
            SetContext(paramViewExtraFilePath);
            isInitialize = true;
        }

        /// <summary>
        /// 保存参数恢复后被修改的对象
        /// </summary>
        private void DoSave()
        {
            foreach (var save in paramISerializableObjectList)
            {
                save.Save = true;
            }
        }

        /// <summary>
        /// 判断数据加载
        /// </summary>
        /// <param name="path"></param>
        private void SetContext(string path)
        {
            // The extension comparison ignores case, so "view.Xml" is read as XML; any other
            // extension, or none, is treated as a Lua script.
            if (Path.GetExtension(path).ToUpper().Equals(".XML"))
            {
                SetXmlContext(path);
            }
            else
            {
                SetLuaContext(path);
            }
        }

        /// <summary>
        /// 设置Lua脚本备份参数
        /// </summary>
        /// <param name="path"></param>
        private void SetLuaContext(string path)
        {
            // A missing Lua file is skipped silently and contributes no paths.
            if (!File.Exists(path))
            {
                return;
            }
            //先加载Lua文件
            Lua.DoFile(path);
            //有备份参数，读取备份项
            var paramDic = Lua.GetTableItemsByPath(usersView);
            // When the script defines no Users.ParameterView table, the file adds no paths.
            if (paramDic == null)
            {
                return;
            }
            foreach (var item in paramDic)
            {
                if (item.Value != null)
                {
                    // Each non-null table value is used as a parameter path by its string form;
                    // the table keys are ignored.
                    ParameterBackupContext.Create(item.Value.ToString());
                }
            }
        }

        /// <summary>
        /// 设置xml脚本备份参数
        /// </summary>
        /// <param name="path"></param>
        private void SetXmlContext(string path)
        {
            var xdoc = System.Xml.Linq.XElement.Load(path);
            // A root element with any name other than ParameterView makes the whole file
            // contribute nothing.
            if (xdoc == null || xdoc.Name != "ParameterView")
            {
                return;
            }
            GetMembers(xdoc);
        }

        /// <summary>
        /// Walks the tree depth first: only elements without children register their Path
        /// attribute, and an element that has children is only descended into, so a Path on it is
        /// ignored.
        /// </summary>
        private void GetMembers(System.Xml.Linq.XElement root)
        {
            foreach (var element in root.Elements())
            {
                if (element.HasElements == false)
                {
                    var p = element.Attribute("Path");
                    if (p != null)
                    {
                        ParameterBackupContext.Create(p.Value.ToString());
                    }
                }
                else
                {
                    GetMembers(element);
                }
            }
        }

        /// <summary>
        /// 备份xml功能
        /// </summary>
        /// <param name="backupFile">备份文件路径</param>
        private void BackupFunc(string backupFile)
        {
            // Reset first so that an empty path, an exception or an early exit leaves Result
            // false.
            Result = false;
            if (string.IsNullOrEmpty(backupFile))
            {
                return;
            }
            var xmlDoc = new XmlDocument();
            try
            {
                var newDec = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", "");
                xmlDoc.AppendChild(newDec);
                var rootEle = xmlDoc.CreateElement("ParameterBackup");
                var s = Phoenix.GetObject("Phoenix.G.AppInfo.SetupName")?.ToString();
                rootEle.SetAttribute("AppName", s);
                // The timestamp uses only digits and dashes, which keeps it usable as plain text
                // in the attribute.
                rootEle.SetAttribute("Time", DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss"));
                xmlDoc.AppendChild(rootEle);
                foreach (var paramBackup in ParameterBackupContext.GetContexts())
                {
                    var element = xmlDoc.CreateElement("Item");
                    element.SetAttribute("Path", paramBackup.Key);

                    // An entry whose value cannot be read is logged and its element is never
                    // appended, so the file simply leaves that path out.
                    if (paramBackup.Value.Value == null)
                    {
                        Log.Information(Localizer.LS("ParameterBackupManager.ReadValueError", "读取值错误:") + paramBackup.Key);
                    }
                    else
                    {
                        element.SetAttribute("Value", paramBackup.Value.Value.ToString());
                        if (paramBackup.Value.IsMachineParam)
                        {
                            // The Param attribute is only informative; ReadRecoverFile ignores it
                            // and recovery decides machine status from the live registry entry.
                            element.SetAttribute("Param", "Machine");
                        }
                        rootEle.AppendChild(element);
                    }
                }
                xmlDoc.Save(backupFile);
                Result = true;
            }
            catch (Exception ex)
            {
                // Any failure while building or saving the document is only logged, leaving Result
                // false.
                Log.Warning(ex.GetTraceMessage());
            }
        }

        /// <summary>
        /// 读取导出xml文件
        /// </summary>
        /// <param name="recoverFile">参数导入文件地址</param>
        /// <param name="recoverParamList">路径，名称</param>
        /// <param name="appName">软件名称</param>
        /// <returns>成功/失败</returns>
        private bool ReadRecoverFile(string recoverFile, ref Dictionary<string, string> recoverParamList, ref string appName)
        {
            if (string.IsNullOrEmpty(recoverFile) || recoverParamList == null)
            {
                return false;
            }

            var xmlDoc = new XmlDocument();
            // With no resolver, external resources referenced by the file, such as DTDs, are not
            // fetched while loading.
            xmlDoc.XmlResolver = null;
            try
            {
                xmlDoc.Load(recoverFile);

                var parameterBackup = xmlDoc["ParameterBackup"];
                if (parameterBackup == null)
                {
                    Log.Warning(Localizer.LS("ParameterBackupManager.ParameterBackupFileReadError", "读取导入参数文件错误!"));
                    return false;
                }
                // Left null when the attribute is absent; RecoverFunc then rejects the file unless
                // the current setup name is null as well.
                appName = parameterBackup.Attributes?["AppName"]?.Value;
                recoverParamList.Clear();
                // Non-element children such as comments have null Attributes, so the
                // null-conditional lookups make them fall through as entries without a path.
                foreach (XmlNode item in parameterBackup)
                {
                    var path = item.Attributes?["Path"]?.Value;
                    if (string.IsNullOrEmpty(path))
                    {
                        continue;
                    }
                    var value = item.Attributes?["Value"]?.Value;
                    if (string.IsNullOrEmpty(value))
                    {
                        continue;
                    }
                    // With duplicate paths in the file, the first occurrence wins.
                    if (!recoverParamList.ContainsKey(path))
                    {
                        recoverParamList.Add(path, value);
                    }
                }
            }
            catch (Exception)
            {
                Log.Warning(Localizer.LS("ParameterBackupManager.ParameterBackupFileReadError", "读取导入参数文件错误!"));
                return false;
            }
            return true;
        }

        /// <summary>
        /// 获取正确路径
        /// </summary>
        /// <param name="path">来自导入参数中路径</param>
        /// <param name="errorMsg">错误信息</param>
        /// <returns>最终路径</returns>
        private string GetValidPath(string path, out string errorMsg)
        {
            errorMsg = string.Empty;
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            var findFallInfo = Localizer.LS("ParameterBackupManager.FindPathError", "没有找到参数：");
            var accessor = Phoenix.GetAccessor(path);
            // The path from the file must resolve to an accessor whose PreAccessor yields a value;
            // that value later selects the matching registered path.
            if (accessor == null || !accessor.PreAccessor.GetMemberValue(out object paramValue))
            {
                errorMsg = findFallInfo + path + ";";
                return null;
            }

            var variable = GetVariableName(path);        //最后参数名称
            // A path with no dot has itself as its last segment and is rejected, because it cannot
            // be matched by name.
            if (variable == path)
            {
                errorMsg = findFallInfo + path + ";";
                return null;
            }
            var allPaths = ParameterBackupContext.GetContexts();
            // Candidates are all registered paths ending in the same last segment, e.g. file path
            // "A.B.Speed" matches registered "X.Y.Speed" and "X.Z.Speed".
            var paths = allPaths.Select(p => p.Key).ToList().FindAll(p => GetVariableName(p) == variable);
            if (!paths.Any())
            {
                errorMsg = findFallInfo + path + ";";
                return null;
            }

            var p2 = string.Empty;
            // The first candidate whose PreAccessor value equals the file path's value is chosen;
            // candidates whose value cannot be read are passed over.
            foreach (var t in paths)
            {
                if (allPaths[t].DataAccessor.PreAccessor.GetMemberValue(out object value))
                {
                    if (!value.Equals(paramValue))
                    {
                        continue;
                    }
                    p2 = t;
                    break;
                }
            }
            if (string.IsNullOrEmpty(p2))    //未找到
            {
                errorMsg = findFallInfo + path + ";";
                return null;
            }

            return p2;
        }

        /// <summary>
        /// 参数导入
        /// </summary>
        /// <param name="path">最终路径</param>
        /// <param name="value">值</param>
        /// <param name="errorMsg">错误信息</param>
        /// <returns>成功/失败</returns>
        private bool RecoverPath(string path, object value, out string errorMsg)
        {
            errorMsg = string.Empty;
            var parameterBackupContext2 = ParameterBackupContext.GetContexts()[path];
            var setErrorInfo = string.Empty;
            // SetValue fills setErrorInfo on failure; the message ends in ";\n" so RecoverFunc can
            // join several of them into one log entry.
            if (!parameterBackupContext2.SetValue(value, ref setErrorInfo))
            {
                errorMsg = path + setErrorInfo + ";\n";
                return false;
            }

            if (parameterBackupContext2.IsModify)
            {
                // Union drops duplicates within the combined list, so an object shared by several
                // parameters is saved once.
                paramISerializableObjectList = paramISerializableObjectList.Union(parameterBackupContext2.ISerializableObjectList).ToList();
                if (parameterBackupContext2.DataAccessor.RefAccessorList != null)
                {
                    foreach (var accessor in parameterBackupContext2.DataAccessor.RefAccessorList)
                    {
                        var serializableObject = SerializationService.GetSerializableObject(accessor);
                        if (serializableObject != null)
                        {
                            paramISerializableObjectList.Add(serializableObject);
                        }
                    }
                }

                // One changed parameter that takes effect on restart is enough to set the flag for
                // the whole recovery; it is only reset at the start of RecoverFunc.
                if (parameterBackupContext2.effecttime == EffectTimes.RestartApp)
                {
                    RestartAftRecover = true;
                }
            }
            // Cleared after every attempt that got this far, so the next recovery reports only its
            // own changes.
            parameterBackupContext2.IsModify = false;
            return true;
        }

        /// <summary>
        /// 参数导入操作，读取导入参数，更新并反馈结果
        /// </summary>
        /// <param name="recoverFile">参数导入xml文件</param>
        private void RecoverFunc(string recoverFile)
        {
            // Both outputs are reset before any check, so an early return reports failure and no
            // restart request.
            RestartAftRecover = false;
            Result = false;
            var paraBackupContext = ParameterBackupContext.GetContexts();
            if (!paraBackupContext.Any())
            {
                return;
            }
            var recoverParamList = new Dictionary<string, string>();
            var appName = string.Empty;
            if (!ReadRecoverFile(recoverFile, ref recoverParamList, ref appName))
            {
                return;
            }
            if (!recoverParamList.Any())
            {
                Log.Warning(Localizer.LS("ParameterBackupManager.RecoverFileEmpty", "参数文件中参数内容为空!"));
                return;
            }
            var s2 = Phoenix.GetObject("Phoenix.G.AppInfo.SetupName")?.ToString();
            // The app name check runs before anything is changed, so a file from another setup
            // leaves every parameter untouched.
            if (appName != s2)
            {
                Log.Warning(Localizer.LS("ParameterBackupManager.AppNameError", "软件名称不匹配!"));
                return;
            }
            paramISerializableObjectList.Clear();
            var result = string.Empty;
            var tempDic = new Dictionary<string, string>();
            foreach (var p in recoverParamList)
            {
                var path = GetValidPath(p.Key, out string errInfo);
                if (string.IsNullOrEmpty(path))
                {
                    // Paths that cannot be resolved are collected into the final warning and make
                    // Result false, but the other entries are still applied.
                    result = result + errInfo + "\n";
                    continue;
                }
                var bContext = paraBackupContext[path];
                if (bContext == null)
                    continue;
                // Machine parameters are skipped unless RecoverMachineParam was set true
                // beforehand; its default is false.
                if (!RecoverMachineParam && bContext.IsMachineParam)       //不导入机械参数
                {
                    continue;
                }
                // Indexing rather than Add means two file paths resolving to the same registered
                // path leave the later value in place.
                tempDic[path] = p.Value;
            }
            var errorDic = new Dictionary<string, string>();
            foreach (var p2 in tempDic)
            {
                if (!RecoverPath(p2.Key, p2.Value, out string errInfo))
                {
                    // Error text from this pass is dropped; only a failure on the second attempt
                    // is reported.
                    errorDic.Add(p2.Key, p2.Value);
                }
            }
            //再次导入失败的参数
            foreach (var p3 in errorDic)
            {
                // Each failed value gets one more attempt after all others have been applied.
                if (!RecoverPath(p3.Key, p3.Value, out string errInfo))
                {
                    result = result + errInfo + "\n";
                }
            }

            // Runs even when some entries failed, so every change that did apply is still marked
            // for saving.
            DoSave();
            if (string.IsNullOrEmpty(result))
            {
                Result = true;
                return;
            }
            // Result stays false; all collected messages go out as one warning without the
            // trailing newline.
            Log.Warning(result.TrimEnd('\n'));
        }

        /// <summary>
        /// 通过路径获取导入参数路径的最后参数名称
        /// </summary>
        /// <param name="path">路径</param>
        /// <returns>路径的最后参数名称</returns>
        private string GetVariableName(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return path;
            }
            // Split always returns at least one element, so the result is the text after the last
            // dot, e.g. "Machine.Axis.X" gives "X", or the whole path when there is no dot.
            var enumerable = path.Split('.');
            if (!enumerable.Any())
            {
                return path;
            }
            return enumerable.Last();
        }

        #region 公共属性(读写寄存器均可由外部访问)

        /// <summary>
        /// 写属性：备份，是备份操作函数执行
        /// </summary>
        public string Backup
        {
            set
            {
                // The first backup or recovery builds the path registry lazily; callers read
                // Result afterwards to learn the outcome.
                if (!isInitialize)
                {
                    Initialize();
                }
                BackupFunc(value);
            }
        }

        /// <summary>
        /// 写属性：恢复操作属性
        /// </summary>
        public string Recover
        {
            set
            {
                if (!isInitialize)
                {
                    // Same lazy setup as Backup, so recovery can run without an explicit
                    // Initialize call.
                    Initialize();
                }
                RecoverFunc(value);
            }
        }

        /// <summary>
        /// 读写属性：是否恢复机械参数
        /// </summary>
        public bool RecoverMachineParam
        {
            // Read by RecoverFunc when filtering entries, so it must be set before writing
            // Recover.
            get;
            set;
        }

        /// <summary>
        /// 只读属性：备份或者恢复操作的结果
        /// </summary>
        public bool Result { get; private set; }

        /// <summary>
        /// 只读属性：恢复参数之后提示重启
        /// </summary>
        public bool RestartAftRecover
        {
            // Set during Recover when an applied parameter takes effect only after restart.
            get; private set;
        }

        #endregion
    }
}
