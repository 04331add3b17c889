using System;
using System.Collections.Generic;

namespace Machine
{
    /// <summary>
    /// 分流轴 (CNC.DivideAxis of CNC.lua): Count entries DivideAxis[i] with Master, SlaveCount and Slaves[j];
    /// SlaveCount/InitSlaveCount on the table itself. The last SlaveCount axes of CNC.Axes are the slaves.
    /// </summary>
    public class DivideAxis
    {
        public class DivideAxisItem
        {
            public List<int> Slaves { get; internal set; } = new List<int>();
            public int Master { get; set; }
            public int SlaveCount { get; set; }
        }

        public List<DivideAxisItem> DivideAxisItems { get; private set; } = new List<DivideAxisItem>();

        public bool HasDivideAxis { get; private set; }

        public int Count { get; private set; }

        public int InitSlaveCount { get; private set; }

        public int SlaveCount { get; private set; }

        public DivideAxis()
        {
        }

        public DivideAxis(LuaNet.NLua lua)
        {
            // Without the table, every count stays 0 and DivideAxisItems stays empty.
            HasDivideAxis = LuaNet.NLua.IsLuaTable(lua["CNC.DivideAxis"]);
            if (!HasDivideAxis)
            {
                return;
            }
            Count = Value(lua, "CNC.DivideAxis.Count");
            InitSlaveCount = Value(lua, "CNC.DivideAxis.InitSlaveCount");
            SlaveCount = Value(lua, "CNC.DivideAxis.SlaveCount");
            // Entries are read from index 0, as DivideAxis[0] to DivideAxis[Count-1].
            for (int i = 0; i < Count; i++)
            {
                var item = new DivideAxisItem();
                item.Master = Value(lua, $"CNC.DivideAxis[{i}].Master");
                item.SlaveCount = Value(lua, $"CNC.DivideAxis[{i}].SlaveCount");
                // The number of slaves read follows each entry's SlaveCount: 2 reads Slaves[0] and
                // Slaves[1].
                for (int j = 0; j < item.SlaveCount; j++)
                {
                    item.Slaves.Add(Value(lua, $"CNC.DivideAxis[{i}].Slaves[{j}]"));
                }
                DivideAxisItems.Add(item);
            }
        }

        static int Value(LuaNet.NLua lua, string path)
        {
            // A missing value reads as 0. A double is rounded half to even, so 2.5 gives 2. A
            // non-numeric string throws.
            return Convert.ToInt32(lua[path] ?? 0);
        }
    }
}
