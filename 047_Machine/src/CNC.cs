using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NcConfig;

namespace Machine
{
    /// <summary>
    /// The CNC configuration as NcConfig sees it: CNC.lua (Default folder) run after CNC_Append.lua (OEM copy,
    /// else the Default one) in NcConfig's Lua state. The members below join the channel/axis model of CNCChannels.cs.
    /// </summary>
    public partial class CNC
    {
        public const string CNCFile = "CNC.lua";
        public const string CNC_AppendFile = "CNC_Append.lua";

        static CNC instance;

        public static CNC Instance
        {
            get
            {
                if (instance == null)
                {
                    RunScripts(Phoenix.Instance);
                    instance = new CNC(Phoenix.Instance);
                    instance.LoadData();
                }
                return instance;
            }
        }

        static void RunScripts(Phoenix lua)
        {
            var appendFile = Path.Combine(lua.OEMConfigDir, CNC_AppendFile);
            if (!File.Exists(appendFile))
                appendFile = Path.Combine(lua.DefaultConfigDir, CNC_AppendFile);
            if (File.Exists(appendFile))
                lua.DoFile(appendFile);
            lua.DoFile(Path.Combine(lua.DefaultConfigDir, CNCFile));
        }

        /// <summary>
        /// Runs the CNC scripts again (they may have been edited, e.g. CNC_Append.lua by ModifyCNC_AppendFile) and
        /// reloads the axes, the servo spindles and the divide axes from them.
        /// </summary>
        public void LoadData()
        {
            nLuaCNC = Phoenix.Instance;
            RunScripts(Phoenix.Instance);
            LoadData(nLuaCNC);

            ServoSpindleIndexList.Clear();
            var index = nLuaCNC["CNC.ServoSpindle.Index"];
            if (LuaNet.NLua.IsLuaTable(index))
                ServoSpindleIndexList.AddRange(nLuaCNC.GetTableItems(index).OrderBy(p => Convert.ToDouble(p.Key)).Select(p => Convert.ToInt32(p.Value)));
            else if (index != null)
                ServoSpindleIndexList.Add(Convert.ToInt32(index));
            IsEnableServoSpindle = Convert.ToBoolean(nLuaCNC["CNC.ServoSpindle.IsServoSpindle"] ?? false);

            DivideAxis = new DivideAxis(nLuaCNC);
        }

        /// <summary>伺服主轴的轴号 (CNC.ServoSpindle.Index: one axis ID or a list).</summary>
        public List<int> ServoSpindleIndexList { get; } = new List<int>();

        /// <summary>是否使能伺服主轴 (CNC.ServoSpindle.IsServoSpindle; the ServoSpindle page saves it to CNC_Append.lua).</summary>
        public bool IsEnableServoSpindle { get; set; }

        /// <summary>分流轴 (CNC.DivideAxis); empty when the table is absent.</summary>
        public DivideAxis DivideAxis { get; private set; } = new DivideAxis();

        /// <summary>机床类型, from the system flags of CNC.lua: IsNcEditor before IsCCD.</summary>
        public MachineType MachineType
        {
            get
            {
                if (Convert.ToBoolean(nLuaCNC.FindTable(nLuaCNC["CNC"], "IsNcEditor") ?? false))
                    return MachineType.激光切割机;
                if (Convert.ToBoolean(nLuaCNC.FindTable(nLuaCNC["CNC"], "IsCCD") ?? false))
                    return MachineType.CCD视觉定位切割机;
                return MachineType.Normal;
            }
        }

        /// <summary>Raised when a rotary axis is renamed, so texts that show axis names are refreshed.</summary>
        public event EventHandler RotaryAxisNameChanged;

        public void RaiseRotaryAxisNameChanged()
        {
            RotaryAxisNameChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
