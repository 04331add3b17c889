/*
 * Represents one numbered variable. Its value is kept in managed memory and serialized, while its
 * key name and read/write attribute are read from and written to the native table at (path, index)
 * on each access. Whether Value accepts a write depends on that native attribute.
 */
using System;
using Obledex.Phoenix.Framework;
using System.Runtime.InteropServices;

namespace Obledex.Phoenix.SharpVariable
{
    public class Variable : SerializableItemBase, IVariable
    {
        int path;
        int index;
        /// <summary>
        /// Internal, so code in this assembly can set the value without the WRITE check that the
        /// Value setter applies.
        /// </summary>
        internal double val;

        [Param]
        [Attr("Name", "#${PROP:Desc}")]
        [Attr("Desc", "#${PROP:Desc}")]
        [Attr("Tag", "Operator,SharpVariable")]
        [Attr("Format", "%f3")]
        public double Value
        {
            get
            {
                return val;
            }
            // Silently ignores the assignment unless the native attribute has bit 2 set. WRITE (2)
            // and READWRITE (3) allow it; READ (1) and a missing entry (0) do not.
            set
            {
                if ((AttrTypeNo & (int)AttrType.WRITE) != 0)
                {
                    val = value;
                }
            }
        }

        [Param]
        [Attr("Tag", "Manufacturer,SharpVariable")]
        public string Desc
        {
            get; set;
        }

        [Param]
        [Attr("Tag", "Manufacturer,SharpVariable")]
        public string KeyName
        {
            // The key lives in the native table, where the setter writes it; null when the variable has none.
            get
            {
                unsafe
                {
                    var si = new SharpInfo();
                    return NativeMethods.GetSharpInfoIndex(path, index, (IntPtr)(&si)) ? Marshal.PtrToStringAnsi((IntPtr)si.pszKey) : null;
                }
            }
            set
            {
                // The ANSI copy is freed both on the reject path and after SetCommonKey; a null
                // value becomes a zero pointer.
                var changeNamePtr = Marshal.StringToHGlobalAnsi(value);

                if (!NativeMethods.CheckCommonKey(changeNamePtr))
                {
                    Marshal.FreeHGlobal(changeNamePtr);
                    throw new ArgumentException("Invalid key name");
                }             
             

                NativeMethods.SetCommonKey(path, index, changeNamePtr);

                Marshal.FreeHGlobal(changeNamePtr);
            }
            
        }

        [Param]
        [Attr("Tag", "Manufacturer,SharpVariable")]
        public int AttrTypeNo
        {
            // The attribute lives in the native table, where the setter writes it; 0 when the table has no entry.
            get
            {
                unsafe
                {
                    var si = new SharpInfo();
                    return NativeMethods.GetSharpInfoIndex(path, index, (IntPtr)(&si)) ? (int)si.nAttribute : 0;
                }
            }
            set
            {
                // Only 1 to 3, the AttrType values, are accepted. A native refusal throws instead
                // of returning false.
                if (value < 1 || value > 3)
                {
                    throw new ArgumentOutOfRangeException("AttrTypeNo is out of range");
                }

                if (!NativeMethods.SetCommonAttr(path, index, (AttrType)value))
                {
                    throw new ArgumentException("Fail to SetCommonAttr");
                }
            }
        }

        /// <summary>
        /// Because the reset goes through Value, it has no effect on variables without WRITE.
        /// </summary>
        public bool ResetValue
        {
            set
            {
                Value = 0;
            }
        }
       

        /// <summary>
        /// p is the native path (0 for the shared manager, channel + 1 for a channel) and i is the
        /// variable number.
        /// </summary>
        internal Variable(string name, SerializableObjectBase owner, int p, int i)
            : base(name, owner)
        {
            path = p;
            index = i;
        }
    }

}
