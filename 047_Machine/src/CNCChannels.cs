/*
 * Part of CNC that reads axis configuration from Lua tables, groups axes into servo and rotary
 * sets, and writes rotary axis names back to a Lua append file. The private constructor reads axis
 * counts and flags from the CNC table. LoadData builds AxisList alongside an independent
 * PreAxisList snapshot, collects servo indices, and then fills ServoAxisDic and the rotary
 * collections. SaveRotaryAxisName stores each rotary name under its ID through
 * ModifyCNC_AppendFile and passes old-to-new name pairs to AxesManagerEx so the axis parameter
 * files follow. SavePreAxisList then brings the snapshot in line with AxisList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using NcConfig.ConfigHelper;
using System.Windows;
using NLua;
using NLua.Exceptions;
using LuaNet;
using NcConfig;
using ICSharpCode.Core;
using System.Resources;
using System.Text;
using ICSharpCode.SharpDevelop;

namespace Machine
{
    /// <summary>
    /// NC配置
    /// </summary>
    public partial class CNC
    {
        /// <summary>
        /// Replaced by the instance passed to the constructor; every Lua lookup in this part reads
        /// from it.
        /// </summary>
        private LuaNet.NLua nLuaCNC = new LuaNet.NLua();
        /// <summary>
        /// 初始化CNC.Axes的轴数
        /// </summary>
        public int DefaultAxesCount { get; private set; } = 3;

        /// <summary>
        /// CNC.Axes的轴数
        /// </summary>
        public int AxesCount { get;private set; } = 3;

        /// <summary>
        /// 实际配置轴数
        /// </summary>
        public int ActualAxesCount { get; private set; } = 3;

        /// <summary>
        /// Z的数量
        /// </summary>        
        public int ZNum { get; } = 1;

        /// <summary>
        /// Holds axis IDs, which IsEnableServo also uses as positions in AxisList.
        /// </summary>
        public List<int> ServoIndexList { get; set; } = new List<int>();

        /// <summary>
        /// The initial value of -1 lies outside any axis range, so IsEnableDbl reports false until
        /// LoadData reads SlaveIndex.
        /// </summary>
        public int DblSlaveIndex { get; private set; } = -1;
       
        /// <summary>
        /// 从轴的主轴ID
        /// </summary>
        public int DblMasterIndex { get; private set; } = 1;

        /// <summary>
        /// 轴
        /// </summary>
        public List<Axis> AxisList { get; set; } = new List<Axis>();

        /// <summary>
        /// 上一次的轴数据
        /// </summary>
        public List<Axis> PreAxisList { get; set; } = new List<Axis>();

        /// <summary>
        /// 旋转轴集合
        /// </summary>
        public List<Axis> RotaryAxisList { get; set; } = new List<Axis>();

        /// <summary>
        /// 旋转轴字典，key为"Rotary*"，value为轴
        /// </summary>
        public Dictionary<string, Axis> RotaryAxisDic { get; set; } = new Dictionary<string, Axis>();

        /// <summary>
        /// 伺服旋转轴字典，Key："ServoRotary*"，Value为轴
        /// </summary>
        public Dictionary<string, Axis> ServoAxisDic { get; set; } = new Dictionary<string, Axis>();


        /// <summary>
        /// 旋转轴名称集合
        /// </summary>
        public List<string> RotaryAxisNameList = new List<string> { "A", "B", "C" };
        /// <summary>
        /// 伺服轴名称集合
        /// </summary>
        public List<string> ServoAxisNameList = new List<string> { "A", "B", "C", "U", "V", "W" };

        #region 初始化
        private CNC(LuaNet.NLua nLua)
        {
            nLuaCNC = nLua;
            // Counts come from the CNC table in the Lua state. DefaultAxesCount and AxesCount
            // later bound the indices that the servo and slave properties may touch.
            DefaultAxesCount = Convert.ToInt32(nLuaCNC.FindTable(nLuaCNC["CNC"], "InitAxesCount"));
            AxesCount = Convert.ToInt32(nLuaCNC.FindTable(nLuaCNC["CNC"], "AxesCount"));
            ActualAxesCount = Convert.ToInt32(nLuaCNC.FindTable(nLuaCNC["CNC"], "ActualAxesCount"));
            IsMulitZ= Convert.ToBoolean(nLuaCNC.FindTable(nLuaCNC["CNC"], "IsMulitZ"));
            ZNum = Convert.ToInt32(nLuaCNC.FindTable(nLuaCNC["CNC"], "NumZ"));
            IsLD3S = Convert.ToBoolean(nLuaCNC.FindTable(nLuaCNC["CNC"], "IsLD3S"));
        }

        /// <summary>
        /// 读取NC配置
        /// </summary>
        public void LoadData(LuaNet.NLua nLua)
        {
            // Both lists are cleared so that a reload does not duplicate axes.
            AxisList.Clear();
            PreAxisList.Clear();
            ServoIndexList.Clear();

            for (int i = 0; i < AxesCount; i++)
            {
                var axis = new Axis
                {
                    Name = Convert.ToString(nLuaCNC.FindTable(nLuaCNC["CNC.Axes[" + i + "]"], "Name")),
                    ID = Convert.ToInt32(nLuaCNC.FindTable(nLuaCNC["CNC.Axes[" + i + "]"], "Id")),
                    AxisType = (AxisType)Convert.ToInt32(nLuaCNC.FindTable(nLuaCNC["CNC.Axes[" + i + "]"], "Type")),
                    AxisNameType = (AxisNameType)Convert.ToInt32(nLuaCNC.FindTable(nLuaCNC["CNC.Axes[" + i + "]"], "AxisNameType")),
                    IsAxisEnable = Convert.ToBoolean(nLuaCNC.FindTable(nLuaCNC["CNC.Axes[" + i + "]"], "IsAxisEnable")),
                    IsParallel = Convert.ToBoolean(nLuaCNC.FindTable(nLuaCNC["CNC.Axes[" + i + "]"], "IsParallel"))
                };

                AxisList.Add(axis);
                // The snapshot holds separate copies, so edits to AxisList leave it unchanged;
                // comparing the two is how renames are detected.
                PreAxisList.Add(new Axis(axis));
            }

            // With multiple Z axes and a Lua table present, every entry is taken; otherwise the
            // single ServoIndex value is used.
            if (IsMulitZ && LuaNet.NLua.IsLuaTable(nLuaCNC["CNC.ServoAxis.ServoIndex"]))
            {
                foreach (var value in nLuaCNC.GetTableItems(nLuaCNC["CNC.ServoAxis.ServoIndex"]).Values)
                {
                    ServoIndexList.Add(Convert.ToInt32(value));
                }
            }
            else
            {
                ServoIndexList.Add(Convert.ToInt32(nLuaCNC.FindTable(nLuaCNC["CNC.ServoAxis"], "ServoIndex")));
            }
            // This must run after AxisList and ServoIndexList are filled. The setter overwrites
            // IsAxisEnable on in-range servo axes, taking precedence over the per-axis values read
            // above.
            IsEnableServo = (bool)nLuaCNC.FindTable(nLuaCNC["CNC.ServoAxis"], "IsEnableServo");
            DblMasterIndex = Convert.ToInt32(nLuaCNC.FindTable(nLuaCNC["CNC.DblAxis"], "Master"));

            // SlaveIndex has to be read before IsEnableDbl is assigned, because that setter uses
            // it to pick the axis.
            DblSlaveIndex = Convert.ToInt32(nLuaCNC.FindTable(nLuaCNC["CNC"], "SlaveIndex"));

            IsEnableDbl = (bool)nLuaCNC.FindTable(nLuaCNC["CNC.DblAxis"], "IsEnableDbl");
            InitServoAxisList();
            InitRotaryAxisList();
        }

        /// <summary>
        /// 初始化旋转轴集合
        /// </summary>
        private void InitRotaryAxisList()
        {
            RotaryAxisList.Clear();
            RotaryAxisDic.Clear();

            // Rotary axes are those of type Rotary, not parallel, and whose ID is not a servo
            // index. Keys are numbered from 1 in AxisList order, so three matches give Rotary1,
            // Rotary2 and Rotary3.
            var axisList = AxisList.Where(p => p.AxisType == AxisType.Rotary && p.IsParallel == false && !ServoIndexList.Exists(x => x == p.ID)).ToList();
            RotaryAxisList = axisList;

            int index2 = 0;
            for (int i = 0; i < axisList.Count; i++)
            {
                string nameKey = string.Format("Rotary{0}", ++index2);
                RotaryAxisDic.Add(nameKey, axisList[i]);
            }
        }

        private void InitServoAxisList()
        {
            ServoAxisDic.Clear();

            int index2 = 0;
            // Keys follow AxisList order, not ServoIndexList order. The break stops an ID listed
            // twice in ServoIndexList from being added twice.
            for (int i = 0; i < AxisList.Count; i++)
            {
                Axis axis = AxisList[i];
                for (int j = 0; j < ServoIndexList.Count; j++)
                {
                    if (axis.ID == ServoIndexList[j])
                    {
                        string name = string.Format("ServoRotary{0}", ++index2);
                        ServoAxisDic.Add(name, axis);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the servo axis's name unless a rotary axis already uses it; then it picks the
        /// first of A, B, C, U, V, W that no rotary axis uses. For example, rotary names A and B
        /// with servo name A give C. If all six are taken, the original name is kept.
        /// </summary>
        private string GetServoAxisNewName(Axis servoAxis)
        {
            string newName = servoAxis.Name;

            //如果伺服旋转轴名称和旋转轴名称重复，规则如下，按顺序判断，选取第一个不与旋转轴重复的名称
            bool servoNameUsedByRotary = false;
            foreach (var item in RotaryAxisDic)
            {
                if (servoAxis.Name == item.Value.Name)
                {
                    servoNameUsedByRotary = true;
                    break;
                }
            }
            if (servoNameUsedByRotary)   //新伺服旋转轴 与 旋转轴重复，则修改伺服旋转轴
            {
                foreach (string name in ServoAxisNameList)
                {
                    bool nameUsedByRotary = false;
                    foreach (var item in RotaryAxisDic)
                    {
                        if (name == item.Value.Name)
                        {
                            nameUsedByRotary = true;
                            break;
                        }
                    }
                    if (!nameUsedByRotary)
                    {
                        newName = name;
                        break;
                    }

                }
            }
            return newName;
        }

        /// <summary>
        /// 保存旋转轴名称
        /// </summary>
        public void SaveRotaryAxisName()
        {
           

            #region 保存旋转轴名称(修改CNC_Append.lua)
            //保存旋转轴名称（轴ID-轴名称）,如果伺服配置重复，进行以下优先修改
            //修改顺序：伺服轴名称 > 旋转轴名称
            Dictionary<string, string> changeAxisPmtxFileName = new Dictionary<string, string>();
            foreach (var item in RotaryAxisList)
            {
                // Only a disabled rotary axis whose ID matches a servo axis is renamed, and its
                // name is taken from that servo axis.
                if (!item.IsAxisEnable)//伺服旋转轴，旋转轴被覆盖修改了
                {
                    //找到对应的伺服旋转轴，重新更新名称（规则:ServoAxisNameList中添加名称，如果与轴名称重复，则往后添加）
                    foreach (var servo in ServoAxisDic)
                    {

                        if (item.ID == servo.Value.ID)
                        {
                            item.Name = GetServoAxisNewName(servo.Value);
                        }
                    }

                }
                // Writes CNC_User.RotaryAxisName[ID] = name, reloading and rewriting the file for
                // each axis. The success flag is not checked.
                ModifyCNC_AppendFile("RotaryAxisName", item.ID, item.Name);


                //旋转轴名称发生改变时，修改轴PMTX文件到ActiveConfig文件
                var preAxis = PreAxisList.Find(p => p.ID == item.ID);
                // A pair is recorded only when the snapshot has the axis and its name differs,
                // with the old name as key. A second pair with the same old name would make Add
                // throw.
                if (preAxis != null && preAxis.Name != item.Name)
                {
                    changeAxisPmtxFileName.Add(preAxis.Name, item.Name);
                }
            }
            #endregion



            #region 更新轴PMTX文件名称
            // File renames happen only after every name has been written to the Lua file.
            AxesManagerEx.Instance.ChangeAxisPmtxFileName(changeAxisPmtxFileName);
            #endregion
        }

        /// <summary>
        /// Matches axes by ID and copies the enable flag and name into the snapshot; axes without a
        /// snapshot entry are ignored.
        /// </summary>
        public void SavePreAxisList(){
            foreach (var axis in AxisList)
            {
                var axis2 = PreAxisList.Find(p => p.ID == axis.ID);
                if (axis2 != null)
                {
                    //IsAxisEnable
                    if (axis.IsAxisEnable != axis2.IsAxisEnable)
                    {
                        axis2.IsAxisEnable = axis.IsAxisEnable;
                    }

                    //Name
                    if (axis.Name != axis2.Name)
                    {
                        axis2.Name = axis.Name;
                    }
                }
            }
        }

        public bool IsMulitZ { get; }

        public bool IsLD3S { get; }


        /// <summary>
        /// 是否使能伺服
        /// </summary>
        public bool IsEnableServo
        {
            get
            {
                // True only if every servo index lies in [DefaultAxesCount, AxesCount) and that
                // axis is enabled; an empty list gives true. For example, with 3 and 6 as the
                // bounds, index 2 makes it false.
                for (int i = 0; i < ServoIndexList.Count; i++)
                {
                    var index = ServoIndexList[i];
                    if (index < DefaultAxesCount || index >= AxesCount)
                        return false;
                    if (!AxisList[index].IsAxisEnable)
                        return false;
                }

                return true;
            }

            set
            {
                for (int i = 0; i < ServoIndexList.Count; i++)
                {
                    var index = ServoIndexList[i];
                    // Out-of-range indices are skipped without error.
                    if (index >= DefaultAxesCount && index < AxesCount) AxisList[index].IsAxisEnable = value;
                }
            }
        }

        /// <summary>
        /// 是否使能从轴
        /// </summary>
        public bool IsEnableDbl
        {
            get
            {
                // Uses the same range rule as the servo check, so the initial -1 yields false.
                if (DblSlaveIndex < DefaultAxesCount || DblSlaveIndex >= AxesCount)
                    return false;
                return AxisList[DblSlaveIndex].IsAxisEnable;
            }

            set
            {
                if (DblSlaveIndex >= DefaultAxesCount && DblSlaveIndex < AxesCount)
                    AxisList[DblSlaveIndex].IsAxisEnable = value;
            }
        }
        #endregion

        #region 修改

        /// <summary>
        /// Makes sure an OEM copy exists by copying the Default file, which happens outside the
        /// try, so a missing Default file throws to the caller. It then runs the file, sets
        /// CNC_User[table][key] = value and writes CNC_User back atomically.
        /// </summary>
        public static bool ModifyCNC_AppendFile<K,V>(string table, K key, V value)
        {
            string configFilePath = Path.Combine(Phoenix.Instance.DefaultConfigDir, "CNC_Append.lua");
            string fileName = Path.Combine(Phoenix.Instance.OEMConfigDir, "CNC_Append.lua");

            if (!File.Exists(fileName))
            {
                string configDir = Path.GetDirectoryName(fileName);
                if (!Directory.Exists(configDir))
                {
                    Directory.CreateDirectory(configDir);
                }
                File.Copy(configFilePath, fileName);
            }

            try
            {
                // Running the file loads the current CNC_User contents; a sub-table named by table
                // is created when absent.
                Phoenix.Instance.DoFile(fileName);
                var tables = Phoenix.Instance.GetTableItemsByPath("CNC_User");
                if (!tables.ContainsKey(table))
                {
                    Phoenix.Instance.DoString("CNC_User." + table + "={};");
                    tables = Phoenix.Instance.GetTableItemsByPath("CNC_User");
                }

                var ncLuaTable = tables[table] as LuaTable;
                ncLuaTable[key] = value;
                // Only the serialized CNC_User table is written, so the file afterwards consists
                // of that single assignment.
                string txt = "CNC_User =" + LuaLibrary.LuaTableToString(tables);
                using (var ms = new MemoryStream(Encoding.Default.GetBytes(txt)))
                {
                    NcConfig.ConfigHelper.AtomicFileService.AtomicWriteEx(fileName, ms);
                }
                return true;
            }
            catch (LuaException)
            {
                // Lua errors show a warning dialog and return false; other failures are logged and
                // also return false.
                MessageBox.Show(string.Format(ResourceService.GetString("NcConfigAddins.Distribute.FileLoadFailed"), fileName), "NcConfig", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            catch (Exception ex)
            {
                TaskService.BuildMessageViewCategory.AppendLine(ex.Message);
                return false;
            }
        }
        #endregion
    }
}
