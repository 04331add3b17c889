/*
 * Entity whose command table comes from the ScriptCommands Lua table, loaded from
 * ScriptCommands.lua in the UI directory. The static constructor runs that script once and records
 * the table's keys. The Name setter then resolves cmdTable only for names found in that list.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using Obledex.Phoenix.DeviceManager;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.LogService;
using static Obledex.Phoenix.UI.Interactions.Scripts;
using Obledex.Phoenix.Wood.UI;

namespace PhoenixWood.Project
{
    using Runtime = Obledex.Phoenix.Framework.Runtime;
    /// <summary>
    /// 用于Entity
    /// </summary>
    public class KeyEntity : EntityBase
    {
        /// <summary>
        /// Keys of the ScriptCommands table. It stays empty when the script file does not exist,
        /// which leaves every instance with a null cmdTable.
        /// </summary>
        private static readonly List<string> fnames;
        private string name = string.Empty;

        public KeyEntity(string fname, string inport = "", string outportled = "") : base(fname, inport, outportled)
        {
        }

        static KeyEntity()
        {
            fnames = new List<string>();
            string fileFPath = Runtime.Instance.Setting.UIDir + "ScriptCommands.lua";
            if (File.Exists(fileFPath))
            {
                Lua.DoFile(fileFPath);
                foreach (object key in ((Dictionary<object, object>)Lua.GetTableItemsByPath("ScriptCommands")).Keys)
                    KeyEntity.fnames.Add((string)key);
            }
        }

        public override string Name
        {
            set
            {
                name = value;
                // An empty name, or one not in the list, clears cmdTable so IsEmpty becomes true;
                // the name itself is still stored.
                if (fnames.Count <= 0 || string.IsNullOrEmpty(value))
                {
                    cmdTable = null;
                }
                else
                {
                    if (fnames.Find((string p) => p == value) == null)
                    {
                        cmdTable = null;
                    }
                    else
                    {
                        // For example, a Name of pump that appears in the list binds to the Lua
                        // value at ScriptCommands.pump.
                        cmdTable = Lua["ScriptCommands." + name];
                    }
                }
            }
            get
            {
                return this.name;
            }
        }
    }
}
