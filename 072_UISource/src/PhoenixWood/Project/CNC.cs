/*
 * Runs two Lua scripts in one private interpreter the first time any member of the class is used:
 * the extension script first, then the main one. It then exposes values read from the global table
 * CNC. SysType, IsParallel, Slaveindex and GetTableValue all read through that interpreter and
 * keep what they read in static fields or a dictionary, so edits to the scripts after the first
 * read are not seen until the process restarts. GetLuaTable is the only reader here that asks the
 * interpreter again on every call.
 */
#region Using Directives


using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Obledex.Phoenix.Framework;
using System.Resources;

#endregion // Using Directives

namespace PhoenixWood.Project
{
    /// <summary>
    /// CNC 操作类
    /// </summary>
    public static class CNC
    {
        /// <summary>
        /// 新增扩展脚本文件名
        /// </summary>
        public const string CNC_AppendFile = "CNC_Append.lua";

        /// <summary>
        /// CNC脚本文件名
        /// </summary>
        private const string CNCFile = "CNC.lua";

        /// <summary>
        /// CNC.lua文件路径
        /// </summary>
        public static string CNCFilePath
        {
            get
            {
                // Setting is reached through dynamic, so a missing member fails only at run time,
                // when this getter runs.
                return global::System.IO.Path.Combine(((dynamic)Phoenix.G).Setting.DefaultConfigDir, CNCFile);
            }
        }

        public static string CNC_AppendFilePath
        {
            get
            {
                string path = Path.Combine(((dynamic)Phoenix.G).Setting.OEMConfigDir, CNC_AppendFile);
                // The copy in the OEM directory wins when it exists; otherwise the path in the
                // default directory is returned without checking that this file exists.
                if (!File.Exists(path))
                {
                    path = Path.Combine(((dynamic)Phoenix.G).Setting.DefaultConfigDir, CNC_AppendFile);
                }
                return path;
            }
        }

        #region 构造析构

        /// <summary>
        /// Shared by every member of the class and created once, in the static constructor.
        /// </summary>
        private static readonly LuaNet.NLua nLua;

        /// <summary>
        /// 构造析构
        /// </summary>
        static CNC()
        {
            nLua = new LuaNet.NLua();

            // The extension script runs before the main one, so any global that both scripts
            // assign ends with the main script's value.
            nLua.DoFile(CNC_AppendFilePath);
            nLua.DoFile(CNCFilePath);
        }

        #endregion

        #region 属性

        /// <summary>
        /// CNC 系统类型
        /// </summary>
        public enum CNCSysType
        {
            /// <summary>
            /// 无效
            /// </summary>
            Invalid = -1,

            /// <summary>
            /// 普通
            /// </summary>
            Normal = 0,

            /// <summary>
            /// NK300 数控系统
            /// </summary>
            NK300 = 1,

            /// <summary>
            /// Touch 触摸屏数控系统
            /// </summary>
            Touch = 2,

            /// <summary>
            /// 视觉开料系统
            /// </summary>
            CCD = 3,

            /// <summary>
            /// Nc编辑系统
            /// </summary>
            NcEditor = 4,

            /// <summary>
            /// 实木铣
            /// </summary>
            SolidWood = 5
        }

        /// <summary>
        /// CNC.lua系统类型
        /// </summary>
        private static CNCSysType sysType = CNCSysType.Invalid;
        public static CNCSysType SysType
        {
            get
            {
                // Once computed, the result is never Invalid again, so the script is read only on
                // the first call.
                if (sysType != CNCSysType.Invalid)
                {
                    return sysType;
                }

                // All five flags are read before any is tested, and the first true flag in this
                // order decides.
                var isNK300Val = nLua.FindTable(nLua["CNC"], "IsNK300");
                var isTouchVal = nLua.FindTable(nLua["CNC"], "IsTouch");
                var isNcEditorVal = nLua.FindTable(nLua["CNC"], "IsNcEditor");
                var isCCDVal = nLua.FindTable(nLua["CNC"], "IsCCD");
                var isSolidWoodVal = nLua.FindTable(nLua["CNC"], "IsSolidWood");
                // Priority is NK300, Touch, NcEditor, CCD, SolidWood; for example, IsTouch and
                // IsCCD both true gives Touch, and none true or none present gives Normal.
                if (isNK300Val != null && Convert.ToBoolean(isNK300Val))
                {
                    sysType = CNCSysType.NK300;
                }
                else if (isTouchVal != null && Convert.ToBoolean(isTouchVal))
                {
                    sysType = CNCSysType.Touch;
                }
                else if (isNcEditorVal != null && Convert.ToBoolean(isNcEditorVal))
                {
                    sysType = CNCSysType.NcEditor;
                }
                else if (isCCDVal != null && Convert.ToBoolean(isCCDVal))
                {
                    sysType = CNCSysType.CCD;
                }
                else if (isSolidWoodVal != null && Convert.ToBoolean(isSolidWoodVal))
                {
                    sysType = CNCSysType.SolidWood;
                }
                else
                {
                    sysType = CNCSysType.Normal;
                }
                return sysType;
            }
        }

        /// <summary>
        /// 轴是否关联，如燕尾刀
        /// </summary>
        private static bool[] isParallel = null;
        public static bool[] IsParallel
        {
            get
            {
                if (isParallel == null)
                {
                    // The array is sized by the axis map and built once; later changes to the map
                    // do not resize it.
                    var axiscount = AxisValueMap.MapIndex.Length;
                    isParallel = new bool[axiscount];
                    for (var i = 0; i < axiscount; i++)
                    {
                        // Paths are built as "CNC.Axes[0].IsParallel", counting from 0; an entry
                        // that cannot be found yields false through GetTableValue.
                        isParallel[i] = GetTableValue<bool>(String.Format("CNC.Axes[{0}].IsParallel", i));
                    }
                }
                return isParallel;
            }
        }

        /// <summary>
        /// 副轴
        /// </summary>
        private static int slaveindex = -1;
        public static int Slaveindex
        {
            get
            {
                // The enable flag and the slave index are each cached by GetTableValue, so this
                // re-reads only the dictionary.
                var isEnableDbl = GetTableValue<bool>("CNC.DblAxis.IsEnableDbl");
                if (isEnableDbl)
                {
                    // The field stays -1 unless the double-axis flag is true; it is never reset
                    // afterwards.
                    slaveindex = GetTableValue<int>("CNC.DblAxis.Slave");
                }
                return slaveindex;
            }
        }

        #endregion

        #region 方法

        /// <summary>
        /// 缓存脚本里面经常访问的表信息
        /// </summary>
        private static Dictionary<string, object> tableValueDic = new Dictionary<string, object>();

        /// <summary>
        /// 获取表中的某些数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="path"></param>
        /// <returns></returns>
        public static T GetTableValue<T>(string path)
        {
            //如果缓存中不存在
            if (!tableValueDic.ContainsKey(path))
            {
                // For example, "CNC.Axes[2].IsParallel" splits into "CNC", "Axes", "2", "",
                // "IsParallel", and the empty piece left between "]" and "." is then removed.
                var paths = path.Split(new char[] { '.', '[', ']' });
                paths = paths.Where(x => x != "").ToArray();
                object res = null;
                for (var i = 0; i < paths.Length; i++)
                {
                    var tempPath = paths[i];
                    if (i == 0)
                    {
                        // The root name, like the deeper keys, is resolved through this class's
                        // own interpreter.
                        res = nLua[tempPath];
                    }
                    else
                    {
                        // Each later segment is first tried as a string key, then as an integer
                        // key if it parses, so "2" can reach either t["2"] or t[2].
                        var child = nLua.FindTable(res, tempPath);
                        int index;
                        if (child == null && int.TryParse(tempPath, out index))
                        {
                            child = nLua.FindTable(res, index);
                        }
                        res = child;
                        if (res == null)
                        {
                            // A missing step ends the walk, and the whole path resolves to
                            // default(T).
                            break;
                        }
                    }
                }
                // Convert.ChangeType converts the Lua value to T, so a number can come back as int
                // when T is int.
                var result = res == null ? default(T) : (T)Convert.ChangeType(res, typeof(T));
                // Defaults are cached too, so a path that was missing on its first lookup keeps
                // returning default(T).
                tableValueDic.Add(path, result);
            }
            return (T)tableValueDic[path];
        }

        /// <summary>
        /// 获取脚本表配置
        /// 系统配置对象封装只有固定的属性，不具备扩展性，因此直接增加一个访问脚本配置对象的方法
        /// </summary>
        /// <param name="luaTable"></param>
        /// <returns></returns>
        public static object GetLuaTable(object luaTable, object key)
        {
            // The ToString of the first argument names a global table, and key is looked up in it
            // directly, with no path splitting and no caching.
            return nLua.FindTable(nLua[luaTable.ToString()], key);
        }
        #endregion
    }
}
