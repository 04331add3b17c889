/*
 * Holds one channel's numbered variables #100 to #999 and loads them once the native table is
 * ready. Every Variable is created with path channel + 1, so its key name and attribute address
 * that channel's native entries, while its value is serialized through Vars.
 */
using System;
using System.Collections.Generic;
using Obledex.Phoenix.Framework;

namespace Obledex.Phoenix.SharpVariable
{
    public class SharpVariable : SerializableObjectBase
    {
        int path;
        bool loaded;

        [SerializableCollection]
        public Dictionary<int, IVariable> Vars { get; private set; } = new Dictionary<int, IVariable>();

        [Param]
        [Attr("Tag", "Manufacturer,SharpVariable")]
        [Attr("Name", "${LS:SharpVariable.100To199IsSave,#100~#199变量是否保存}")]
        [Attr("Desc", "${LS:SharpVariable.100To199IsSave_Desc,#100~#199变量是否保存}")]
        public bool SaveSharp100To199 { get; set; } = true;

        /// <summary>
        /// Channel 0 maps to native path 1. The keys run from 100 to 999, which makes 900 entries,
        /// each described by its own number.
        /// </summary>
        public SharpVariable(string name, int channel) : base(name)
        {
            path = channel + 1;
            for (int i = 100; i < 1000; ++i)
            {
                Variable v = new Variable(string.Format("{0}_Variable{1}", name, i), this, path, i)
                {
                    Desc = i.ToString()
                };
                Vars.Add(i, v);
            }
        }

        public override bool Load
        {
            set
            {
                unsafe
                {
                    var si = new SharpInfo();
                    // Loads only once, and only after the native table answers for path 0, index
                    // 100. Before that, assignments are ignored and can be repeated.
                    if (!loaded
                    && NativeMethods.GetSharpInfoIndex(0, 100, (IntPtr)(&si)))
                    {
                        base.Load = value;
                        loaded = true;
                        // Runs after base.Load, so when saving them is off, the loaded values of
                        // #100..#199 are overwritten with 0.
                        if (!SaveSharp100To199)
                            Clear100To199();
                    }
                }
            }
        }

        public bool ClearValue
        {
            set
            {
                // Each assignment goes through Variable.Value, so only variables with the WRITE
                // bit actually become 0.
                foreach (var pair in Vars)
                    pair.Value.Value = 0;
                Save = true;
            }
        }

        internal void Clear100To199()
        {
            // The resets go through Value, so read-only entries keep their value.
            for (int i = 100; i < 200; ++i)
            {
                Vars[i].ResetValue = true;
            }
        }
    }

}
