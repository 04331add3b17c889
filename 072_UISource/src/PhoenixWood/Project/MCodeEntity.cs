/*
 * Entity for entries listed in a comma-separated MCode.list file under the OEM config directory.
 * The static constructor fills mCodeList from that file once. A constructor call whose name
 * matches an entry's MCodeValue binds the shared MCodeCommands.MCode Lua table, so every
 * recognised entry uses the same Lua functions and is told apart through Name. Text adds a
 * fallback to the entry's description from the list.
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
    public class MCodeEntity : EntityBase
    {        
        public static string UsersDefineDestPath = string.Empty;
        public static string UsersDefineMCodeListFile = string.Empty;

        /// <summary>
        /// Filled only by the static constructor. Entries keep file order and duplicates are kept,
        /// so Find returns the first match.
        /// </summary>
        public static readonly List<UISource.MCode> mCodeList = new List<UISource.MCode>();
        private string text;

        public MCodeEntity(string fname, string inport = "", string outportled = "") : base(fname, inport, outportled)
        {
            // A name with no matching entry leaves cmdTable null, so the entity is empty and its
            // Text is empty.
            if (mCodeList.Find(p => p.MCodeValue == fname) != null)
            {
                cmdTable = Lua["MCodeCommands.MCode"];
            }
        }

        static MCodeEntity()
        {
            UsersDefineDestPath = Path.Combine(Runtime.Instance.Setting.OEMConfigDir, @"Tocs\User\");
            UsersDefineMCodeListFile = Path.Combine(UsersDefineDestPath, "MCode.list");
            // A read error stops loading silently and keeps whatever entries were added before it.
            try
            {
                if (File.Exists(UsersDefineMCodeListFile))
                {
                    foreach (var line in File.ReadAllLines(UsersDefineMCodeListFile))
                    {
                        var lineSplit = line.Split(',');
                        // A line needs at least four comma-separated fields, taken in order as
                        // name, description, value and path. Extra fields are ignored and shorter
                        // lines are skipped; a line A,B,C,D gives MCodeValue C.
                        if (lineSplit.Length > 3)
                        {
                            UISource.MCode mCode = new UISource.MCode
                            {
                                MCodeName = lineSplit[0],
                                MCodeDescribe = lineSplit[1],
                                MCodeValue = lineSplit[2],
                                MCodePath = lineSplit[3]
                            };
                            mCodeList.Add(mCode);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
        public override string Text
        {
            get
            {
                if (this.cmdTable == null)
                    return "";
                try
                {
                    if (this.text == null)
                    {
                        object obj = Lua.FindTable(this.cmdTable, (object)"Text");
                        if (obj != null)
                        {
                            // A string Text entry is used as it is. A Lua function is called with
                            // Name, so the one shared table can give each entry its own label. Any
                            // other type gives empty text.
                            var type1 = obj.GetType();
                            if (type1.Name == "String")
                                this.text = (string)obj;
                            else if(type1.Name == "LuaFunction")
                            {
                                object[] objArray = Lua.CallFunction(obj, (object)this.Name);
                                // If the function returns nil, text stays null and the call is
                                // repeated on the next get.
                                if (objArray[0] != null) this.text = (string)objArray[0];
                            }
                            else
                            this.text = "";
                        }
                        else
                        {
                            // With no Text entry, the description of the matching mCodeList entry
                            // is used, and the name itself when there is none.
                            this.text = this.Name;
                            if (mCodeList.Count > 0)
                            {
                                var endle = mCodeList.Find(c => c.MCodeValue == this.Name);
                                this.text = endle != null ? endle.MCodeDescribe : this.Name;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Unlike the base class, the cached text is not reset here. The value returned
                    // is whatever was set before the exception, possibly null.
                    Log.Inner(this.Name + ": Text cause an exception", "MCodeEntity");
                }
                return this.text;
            }
        }
    }
}
