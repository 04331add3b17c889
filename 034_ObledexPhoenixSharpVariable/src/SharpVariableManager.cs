/*
 * Holds the shared variables #100 to #999 on native path 0. It uses the same one-time load gate
 * and clear-all as the per-channel SharpVariable, but without the #100..#199 reset.
 */
using System;
using System.Collections.Generic;
using Obledex.Phoenix.Framework;

namespace Obledex.Phoenix.SharpVariable
{
    public class SharpVariableManager : SerializableObjectBase
    {
        bool loaded;

        [SerializableCollection]
        public Dictionary<int, IVariable> Vars { get; private set; } = new Dictionary<int, IVariable>();

        public SharpVariableManager(string name) : base(name)
        {
            // Every entry uses path 0, while channel tables start at path 1.
            for (int i = 100; i < 1000; ++i)
            {
                Variable v = new Variable(string.Format("{0}_Variable{1}", name, i), this, 0, i)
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
                    // The loaded flag makes this one-shot. Until the native table answers for
                    // index 100, assignments are ignored.
                    if (!loaded
                    && NativeMethods.GetSharpInfoIndex(0, 100, (IntPtr)(&si)))
                    {
                        base.Load = value;
                        loaded = true;
                    }
                }
            }
        }

        public bool ClearValue
        {
            set
            {
                foreach (var pair in Vars)
                    pair.Value.Value = 0;
                Save = true;
            }
        }
    }

}
