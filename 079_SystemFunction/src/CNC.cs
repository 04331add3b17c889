/*
 * Holds one shared Lua state loaded with CNC.lua (the OEM copy is preferred over the default one)
 * and its CNC_Append.lua overlay, and exposes a single instance through Instance. LoadData reads
 * up to three DblAxis tables into Distributes. Setting ChangeXYMasterByChIndex refuses while the
 * CheckCloseExe process runs; otherwise it reloads that data and calls SaveRotaryAxisName. That
 * method writes a new Master index into the overlay through ModifyCNC_AppendFile and, when the
 * channel has a slave axis, renames the matching axis parameter (.pmtx) files. Each renamed file
 * is built by layering the default, OEM and active copies, then written under the new name in the
 * active directory in three passes.
 */
using LuaNet;
using NLua;
using NLua.Exceptions;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.LogService;
using Obledex.Phoenix.Localization;

namespace SystemFunction
{
    /// <summary>
    /// 从CNC.lua中获取XY轴合成的主副轴
    /// </summary>
    public class CNC
    {
        /// <summary>
        /// 工控参数
        /// </summary>
        public const string CNCFile = "CNC.lua";

        /// <summary>
        /// 工控参数备份文件,显示旋转轴名称恢复写到这里
        /// </summary>
        public const string CNC_User = "CNC_Append.lua";

        /// <summary>
        /// 关闭的进程名称，防止保存参数后，回写被覆盖
        /// </summary>
        public string CheckCloseExe { get; set; } = "NcConfig";

        /// <summary>
        /// 保存旋转轴名称
        /// </summary>
        public void SaveRotaryAxisName(int chIndex)
        {
            // Maps the old paired-axis parameter file name to the new one. It stays empty when no
            // entry matches chIndex or the entry has no slave, and ChangeAxisPmtxFileName then
            // returns at once.
            Dictionary<string, string> changeAxisPmtxFileName = new Dictionary<string, string>();
            foreach (Distribute distribute in Instance.Distributes)
            {
                // Only the first Distribute whose ChIndex equals chIndex is handled, because every
                // path inside ends the loop with break.
                if (distribute.ChIndex == chIndex)
                {
                    //主轴关系
                    Instance.ModifyCNC_AppendFile<string, int>(distribute.Name, "Master", 1 - distribute.ChMaster + distribute.ChStartIndex, -1);

                    // A Slave of -1 comes from LoadData when the table has no Slave field, and
                    // then only the Master index is saved.
                    if (distribute.Slave < 0)
                    {
                        break;
                    }

                    string slaveName = Phoenix.G.Axes[distribute.Slave].Name;//Z轴
                    string oldMasterName = Phoenix.G.Axes[distribute.Master].Name;//Y 轴
                    string newMasterName = Phoenix.G.Axes[1 - distribute.ChMaster + distribute.ChStartIndex].Name;//X轴
                    // Each file name keeps the slave axis name after its first character and
                    // replaces that first character with the master's. With old master Y, new
                    // master X and slave A1, the pair is Y1 to X1. Every name used must have at
                    // least one character, or Substring throws.
                    changeAxisPmtxFileName.Add(oldMasterName.Substring(0, 1) + slaveName.Substring(1, slaveName.Length - 1),
                                               newMasterName.Substring(0, 1) + slaveName.Substring(1, slaveName.Length - 1));
                    break;
                }
            }

            ChangeAxisPmtxFileName(changeAxisPmtxFileName);
        }
        /// <summary>
        /// 保存工控参数为*_Append.lua文件
        /// </summary>
        /// <param name="table"></param>
        /// <param name="key"></param>
        /// <param name="axexIndex"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool ModifyCNC_AppendFile<K, V>(string table, K key, V value, int axexIndex = -1)
        {
            string cncFilePath = GetCNCFile(CNCFile);

            // The overlay is always written to the OEM directory, even when only the default copy
            // exists.
            string cnc_UserPath = Path.Combine(Phoenix.G.Setting.OEMConfigDir, CNC_User);
            // First-time setup seeds the OEM overlay from the default copy, or else creates an
            // empty file, so the write below has an existing target and directory.
            if (!File.Exists(cnc_UserPath))
            {
                string cnc_UserDir = Path.GetDirectoryName(cnc_UserPath);
                if (!Directory.Exists(cnc_UserDir))
                {
                    Directory.CreateDirectory(cnc_UserDir);
                }

                string defaultUserPath = Path.Combine(Phoenix.G.Setting.DefaultConfigDir, CNC_User);
                if (File.Exists(defaultUserPath))
                {
                    File.Copy(defaultUserPath, cnc_UserPath);
                }
                else
                {
                    // Close releases the FileStream that File.Create opens, so the file is not
                    // held open for the later write.
                    File.Create(cnc_UserPath).Close();
                }
            }

            try
            {
                // The CNC.lua from the OEM directory, or else the default one, is run into the shared Lua state.
                // CNC_User is present only if LoadData already loaded the overlay into this state.
                // Otherwise the CNC table is edited and then saved under the CNC_User name.
                nLuaCNC.DoFile(cncFilePath);
                Dictionary<object, object> cncTable = nLuaCNC.GetTableItemsByPath("CNC_User");
                if (cncTable == null)
                {
                    cncTable = nLuaCNC.GetTableItemsByPath("CNC");
                    // A missing sub-table is created in Lua, and the dictionary is fetched again
                    // so that it includes the new entry.
                    if (!cncTable.ContainsKey(table))
                    {
                        nLuaCNC.DoString($"CNC.{table}={{}};");
                        cncTable = nLuaCNC.GetTableItemsByPath("CNC");
                    }
                }
                else
                {
                    if (!cncTable.ContainsKey(table))
                    {
                        nLuaCNC.DoString($"CNC_User.{table}={{}};");
                        cncTable = nLuaCNC.GetTableItemsByPath("CNC_User");
                    }
                }

                // If the entry exists but is not a Lua table, accessType is null and the next
                // assignment throws. The generic catch then logs the error and returns false.
                LuaTable accessType = cncTable[table] as LuaTable;

                // With an index, key is set inside the element at that position of the sub-table,
                // and that element must itself be a table. With -1, key is set directly on the
                // sub-table.
                if (axexIndex != -1)
                {
                    ((LuaTable)accessType[axexIndex])[key] = value;
                }
                else
                {
                    accessType[key] = value;
                }

                // The whole chosen table is serialized as a Lua assignment, so running the overlay
                // file later recreates the CNC_User global.
                var str = "CNC_User =" + LuaLibrary.LuaTableToString(cncTable);

                using (MemoryStream ms = new MemoryStream(Encoding.Default.GetBytes(str)))
                {
                    AtomicFileService.AtomicWriteEx(cnc_UserPath, ms);
                }

                return true;
            }
            catch (LuaException ex)
            {
                Log.Error(ex.Message);
                return false;
            }
            catch (Exception e)
            {
                // Every failure, from Lua or otherwise, is only logged, and callers see false.
                Log.Error(e.Message);
                return false;
            }
        }

        /// <summary>
        /// Renames axis parameter files in the Pmts and Machine folders under ActiveConfigDir for
        /// each key/value pair that differs. It works in three full passes: all backups first, then
        /// the deletions, then the renames. Making every backup before any deletion lets a set such
        /// as Y1 to X1 plus X1 to Y1 still read each old active file before it is removed.
        /// </summary>
        public void ChangeAxisPmtxFileName(Dictionary<string, string> changeAxisPmtxFileName)
        {
            //1、先把要更改的轴文件更改为xmtx.bak，保存原来的参数，方便后续更改为原来的参数
            void _createPmtxBak(string pathPmtsOrMachine, string oldAxisName, string newAxisName)
            {
                // Errors are logged per file and do not stop the other pairs or passes.
                try
                {
                    //加载轴参数文件 
                    XmlDocument xmlDocPmt = LoadAxisPmtxFile(pathPmtsOrMachine, oldAxisName);
                    //更改轴参数文件的轴名称
                    XmlElement pmtData = xmlDocPmt["Pmt"];
                    // A null root means no layer had the old file, because LoadAxisPmtxFile then
                    // returns an empty document. No .bak is written, so the delete pass keeps the
                    // old file.
                    if (pmtData != null)
                    {
                        pmtData.SetAttribute("Name", newAxisName);
                        // The merged content, with Name now set to the new axis, is saved as the
                        // new name plus .pmtx.bak in the active directory only.
                        string bakPath = Phoenix.G.Setting.ActiveConfigDir + "\\" + pathPmtsOrMachine + "\\" + newAxisName + ".pmtx.bak";
                        xmlDocPmt.Save(bakPath);
                    }
                }
                catch (Exception e)
                {
                    Log.Error(e.Message);
                }
            }

            //2、把原来的xmtx文件删除
            void _deletePmtxBak(string pathPmtsOrMachine, string oldAxisName, string newAxisName)
            {
                string path = Phoenix.G.Setting.ActiveConfigDir + "\\" + pathPmtsOrMachine + "\\";
                string pmtxPath = path + oldAxisName + ".pmtx";
                try
                {
                    // The old file is deleted only once its replacement .bak exists. Only the
                    // active directory copy is touched, so default or OEM files of the old name
                    // remain.
                    if (File.Exists(pmtxPath) && File.Exists(path + newAxisName + ".pmtx.bak")) File.Delete(pmtxPath);
                }
                catch (Exception e)
                {
                    Log.Error(e.Message);
                }
            }

            //3、把保存的bak文件名称更改为原来的名称
            void _renamePmtxBak(string pathPmtsOrMachine, string oldAxisName, string newAxisName)
            {
                string path = Phoenix.G.Setting.ActiveConfigDir + "\\" + (pathPmtsOrMachine) + "\\";
                string bakPath = path + newAxisName + ".pmtx.bak";
                string pmtxPath = path + newAxisName + ".pmtx";
                try
                {
                    // File.Move throws if the target exists, so a current file under the new name
                    // is deleted first.
                    if (File.Exists(pmtxPath)) File.Delete(pmtxPath);
                    if (File.Exists(bakPath)) File.Move(bakPath, pmtxPath);
                }
                catch (Exception e)
                {
                    Log.Error(e.Message);
                }
            }


            // Null or empty input does nothing.
            if (changeAxisPmtxFileName == null || !changeAxisPmtxFileName.Any())
            {
                return;
            }

            //1、创建轴参数文件的bak
            foreach (var item in changeAxisPmtxFileName)
            {
                // Pairs that map a name to itself are skipped in each of the three passes.
                if (item.Key != item.Value)
                {
                    _createPmtxBak("Pmts", item.Key, item.Value);    //在Pmts轴参数文件中保存一份相同参数到bak文件
                    _createPmtxBak("Machine", item.Key, item.Value); //在Machine轴参数文件中保存一份相同参数到bak文件
                }
            }

            //2、删除原来的文件
            foreach (var item in changeAxisPmtxFileName)
            {
                if (item.Key != item.Value)
                {
                    _deletePmtxBak("Pmts", item.Key, item.Value);
                    _deletePmtxBak("Machine", item.Key, item.Value);
                }
            }

            //3、把bak文件名更改为原来的文件名
            foreach (var item in changeAxisPmtxFileName)
            {
                if (item.Key != item.Value)
                {
                    _renamePmtxBak("Pmts", item.Key, item.Value);
                    _renamePmtxBak("Machine", item.Key, item.Value);
                }
            }
        }

        //加载轴的参数文件，依次读取默认、OEM和当前配置目录中的参数文件
        private XmlDocument LoadAxisPmtxFile(string pathPmtsOrMachine, string AxisName)
        {
            // This document is returned with no root when no layer exists or when loading a layer
            // throws.
            XmlDocument xmlDoc = new XmlDocument();
            try
            {
                XmlDocument xmlDocDefault = new XmlDocument();
                bool issucDefault = false;
                string path = Phoenix.G.Setting.DefaultConfigDir + "\\" + pathPmtsOrMachine + "\\" + AxisName + ".pmtx";
                if (File.Exists(path))
                {
                    xmlDocDefault.Load(path);
                    issucDefault = true;
                }

                XmlDocument xmlDocOEM = new XmlDocument();
                bool issucOEM = false;
                path = Phoenix.G.Setting.OEMConfigDir + "\\" + (pathPmtsOrMachine) + "\\" + AxisName + ".pmtx";
                if (File.Exists(path))
                {
                    xmlDocOEM.Load(path);
                    issucOEM = true;
                }

                XmlDocument xmlDocActive = new XmlDocument();
                bool issucActive = false;
                path = Phoenix.G.Setting.ActiveConfigDir + "\\" + (pathPmtsOrMachine) + "\\" + AxisName + ".pmtx";
                if (File.Exists(path))
                {
                    xmlDocActive.Load(path);
                    issucActive = true;
                }

                //合并3个文件
                if (issucDefault)
                {
                    // The first existing layer among default, OEM and active becomes the base, and
                    // each later layer overrides it, so active values win. For example, with only
                    // OEM and active present, OEM is the base and active is merged into it.
                    xmlDoc = xmlDocDefault;
                    if (issucOEM)
                    {
                        CombinePmtxFile(xmlDoc, xmlDocOEM);
                    }
                    if (issucActive)
                    {
                        CombinePmtxFile(xmlDoc, xmlDocActive);
                    }
                }
                else if (issucOEM)
                {
                    xmlDoc = xmlDocOEM;
                    if (issucActive)
                    {
                        CombinePmtxFile(xmlDoc, xmlDocActive);
                    }
                }
                else if (issucActive)
                {
                    xmlDoc = xmlDocActive;
                }
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
            }

            return xmlDoc;
        }

        /// <summary>
        /// 将extXml和target合并在一起
        /// </summary>
        /// <param name="targetXml"></param>
        /// <param name="extXml"></param>
        private void CombinePmtxFile(XmlDocument targetXml, XmlDocument extXml)
        {
            // Each child of ext's Pmt root overwrites the text of the first same-named child under
            // target's Pmt, or is appended as a new element when absent. Only inner text is
            // copied, not attributes. Both documents need a Pmt root.
            foreach (XmlNode node in extXml["Pmt"].ChildNodes)
            {
                XmlNode ExtElement = node;
                XmlNode pmtData = targetXml.SelectSingleNode("Pmt");
                if (pmtData[ExtElement.Name] != null)
                {
                    pmtData[ExtElement.Name].InnerText = ExtElement.InnerText;
                }
                else
                {
                    pmtData.AppendChild(targetXml.CreateElement(ExtElement.Name));
                    pmtData[ExtElement.Name].InnerText = ExtElement.InnerText;
                }
            }
        }

        /// <summary>
        /// Lua state shared by the constructor, LoadData and ModifyCNC_AppendFile. Each DoFile runs
        /// into it, so globals from earlier runs, such as CNC_User, persist between calls.
        /// </summary>
        public LuaNet.NLua nLuaCNC = new LuaNet.NLua();

        /// <summary>
        /// 工控参数文件
        /// </summary>
        /// <param name="fileName">"CNC.lua" 或者"CNC_Append.lua"</param>
        /// <returns></returns>
        private string GetCNCFile(string fileName = "CNC.lua")
        {
            // The OEM path is checked before the default one. An empty string means neither file
            // exists, which the constructor and LoadData treat as nothing to load.
            string path1 = Path.Combine(Phoenix.G.Setting.DefaultConfigDir, fileName);
            string path2 = Path.Combine(Phoenix.G.Setting.OEMConfigDir, fileName);
            if (File.Exists(path2))
            {
                return path2;
            }

            if (File.Exists(path1))
            {
                return path1;
            }

            return "";
        }

        /// <summary>
        /// 轴个数
        /// </summary>
        public int AxesCount { get; private set; } = -1;

        /// <summary>
        /// 分布方式
        /// 主副轴轴
        /// </summary>
        public List<Distribute> Distributes { get; set; } = new List<Distribute>();

        /// <summary>
        /// 修改XY主副轴，以某通道为主  默认CH1为主
        /// </summary>
        public int ChangeXYMasterByChIndex
        {
            set
            {
                // value is a channel index, and out-of-range values are ignored without any log.
                if (value < 0 || value >= Phoenix.G.Channels.Count)
                {
                    return;
                }

                // Nothing is loaded or written while that process runs; only a warning is logged.
                if (IsProcessRunning(CheckCloseExe))
                {
                    Log.Warning(Localizer.LS("SystemFunction.CheckCloseExeFail", "无法执行该操作，请先关闭：") + CheckCloseExe);
                    return;
                }

                // Reloading first makes Distributes reflect the files on disk before the master is
                // changed.
                Instance.LoadData();
                Instance.SaveRotaryAxisName(value);
            }
        }


        /// <summary>
        /// 检查进程是否开启
        /// </summary>
        public bool CheckIsProcessRunning
        {
            get
            {
                return IsProcessRunning(CheckCloseExe);
            }
        }

        /// <summary>
        /// 检查进程是否开启
        /// </summary>
        /// <param name="processName"></param>
        /// <returns></returns>
        public bool IsProcessRunning(string processName)
        {
            // Matches by process name without extension, and is true if at least one such process
            // exists.
            return Process.GetProcessesByName(processName).Length > 0;
        }

        private CNC()
        {
            // Without a CNC.lua in either directory, nothing is loaded and AxesCount keeps -1.
            if (string.IsNullOrEmpty(GetCNCFile(CNCFile)))
            {
                return;
            }

            // The overlay runs before CNC.lua here, which is the reverse of the order in LoadData.
            nLuaCNC.DoFile(GetCNCFile(CNC_User));
            nLuaCNC.DoFile(GetCNCFile(CNCFile));

            // AxesCount is read from the CNC table once, at construction; LoadData does not
            // refresh it.
            AxesCount = Convert.ToInt32(nLuaCNC.FindTable(nLuaCNC["CNC"], "AxesCount"));
        }

        public void LoadData()
        {
            if (string.IsNullOrEmpty(GetCNCFile(CNCFile)))
            {
                return;
            }

            // CNC.lua runs first and the overlay after it, so the overlay's globals, including
            // CNC_User, which ModifyCNC_AppendFile looks up, sit on top of a freshly loaded CNC
            // table.
            nLuaCNC.DoFile(GetCNCFile(CNCFile));
            nLuaCNC.DoFile(GetCNCFile(CNC_User));
            Distributes.Clear();
            // There are three fixed slots: i = 0 reads CNC.DblAxis, 1 reads CNC.DblAxis_Ch1 and 2
            // reads CNC.DblAxis_Ch2. Missing tables are skipped, so Distributes can hold fewer
            // than three entries while ChIndex keeps the slot number.
            for (int i = 0; i < 3; i++)
            {
                var luaName = "CNC.DblAxis" + (i == 0 ? "" : "_Ch" + i);
                if (nLuaCNC[luaName] == null) continue;
                Distribute distribute = new Distribute();

                distribute.IsEnableDbl = Convert.ToBoolean(nLuaCNC.FindTable(nLuaCNC[luaName], "IsEnableDbl"));
                distribute.Master = Convert.ToInt32(nLuaCNC.FindTable(nLuaCNC[luaName], "Master"));
                var slave = nLuaCNC.FindTable(nLuaCNC[luaName], "Slave");
                // An absent Slave becomes -1, which SaveRotaryAxisName reads as no slave axis.
                distribute.Slave = slave == null ? -1 : Convert.ToInt32(slave.ToString());
                // Name drops the CNC. prefix because SaveRotaryAxisName passes it as the table key
                // inside CNC or CNC_User.
                distribute.Name = "DblAxis" + (i == 0 ? "" : "_Ch" + i);
                distribute.ChIndex = i;
                distribute.ChStartIndex = Convert.ToInt32(nLuaCNC.FindTable(nLuaCNC[luaName], "ChStartIndex"));
                Distributes.Add(distribute);
            }
        }

        /// <summary>
        /// Created once on first use of the class, which runs the constructor's Lua loading. The
        /// constructor is private, so this is the only instance.
        /// </summary>
        public static CNC Instance { get; } = new CNC();
    }

}
