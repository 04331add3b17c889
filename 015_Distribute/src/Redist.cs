/*
 * Managed wrappers for one redistribution entry and one reverse-direction axis. Each keeps its
 * flag locally and forwards only actual changes to native code. The native index sent is the
 * wrapper's position in its owner's list, found by a linear IndexOf search.
 */
using System;

using System.Collections.Generic;
namespace Distribute
{
    /// <summary>
    /// 源索引
    /// </summary>
    public class AxesRedist
    {
        /// <summary>
        /// Starts true, which matches the initial state Initialization pushes to native code.
        /// </summary>
        private bool _switch = true;
        private Distribute Owner;
        /// <summary>
        /// 跟随功能启用开关
        /// </summary>
        public bool Switch
        {
            get
            {
                return _switch;
            }
            set
            {
                if (_switch != value)
                {
                    _switch = value;                   
                    // The group number is the position in DistributeMap, not SrcIndex.
                    NativeMethods.SetSwitchSingle(value, Owner.DistributeMap.IndexOf(this));
                }
            }
        }
        /// <summary>
        /// 本索引
        /// </summary>
        public int SrcIndex { get; private set; }
        /// <summary>
        /// 其他多个轴索引
        /// </summary>
        public List<int> DestAxes { get; private set; }
        /// <summary>
        /// srcindex is the Lua subtable index, 0–31; DestAxes starts empty and is filled by
        /// Initialization.
        /// </summary>
        public AxesRedist(int srcindex, Distribute owner)
        {
            SrcIndex = srcindex;
            DestAxes = new List<int>();
            Owner = owner;
        }
    }
    /// <summary>
    /// 反向轴
    /// </summary>
    public class AxesReverseDir
    {
        /// <summary>
        /// Starts false. Initialization sends no reverse state, so native code receives only later
        /// changes.
        /// </summary>
        private bool reverse=false;
        private Distribute Owner;
        /// <summary>
        /// 反向开关
        /// </summary>
        public bool Reverse
        {
            get
            {
                return reverse;
            }
            set
            {
                if (reverse != value)
                {
                    reverse = value;
                    // Because ReverseDirList holds one entry per axis index 0–31, the position
                    // sent equals the axis index.
                    NativeMethods.SetReverseDir(value, Owner.ReverseDirList.IndexOf(this));
                }
            }
        }
        public AxesReverseDir(Distribute owner)
        {
            Owner = owner;
        }
    }
}
