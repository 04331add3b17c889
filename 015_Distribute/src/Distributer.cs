/*
 * Reads axis redistribution settings from the global Lua table "Distribute" into managed lists and
 * hands the Lua state and the motion controller's native handle to the DistributeImp library,
 * which then supplies the adjustment pointer. Initialization must run first: it creates both lists
 * and reads up to 16 destination axes for each source index 0–31 that has a subtable. It then
 * calls Initiate and pushes each entry's initial switch state. After that, switch and reverse
 * changes reach native code through the wrapper classes, keyed by list position.
 */
using Obledex.Phoenix.MotionControl.Core;
using System.Runtime.InteropServices;
using System;
using System.Reflection;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.Localization;
using LuaNet;
using System.Collections.Generic;
using Obledex.Phoenix.MotionControl.Channel;
namespace Distribute
{
    public class Distribute: ICmdAdjustEx
    {     
        /// <summary>
        /// Native controller handle, read by reflection in Initialization and passed to Initiate.
        /// </summary>
        private IntPtr mcc ;
        public List<AxesRedist> DistributeMap { get; set; }
        public List<AxesReverseDir> ReverseDirList { get; set; }
        /// <summary>
        /// 所有轴总开关
        /// </summary>
        public bool Switch
        {
            // Write-only. Each entry's own setter calls native code only when its value actually
            // changes. DistributeMap is null until Initialization runs, so setting this earlier
            // throws.
            set
            {
                foreach (var t in DistributeMap)
                {
                    t.Switch = value;
                }
            }
        }
        public void Initialization(CLua lua, string path)
        {            
            DistributeMap = new List<AxesRedist>();
            ReverseDirList = new List<AxesReverseDir>();
        
            // Pushes the global table onto the Lua stack; the Pop(1) at the end of this method
            // removes it again.
            CLuaDLL.GetGlobal(lua.LuaState, "Distribute");
            // Maximum number of destination axes read from each subtable.
            int count = 16;
            var mccobj = Phoenix.G.Mcc as MCC;
            // Reads the controller's non-public instance field "handle". If G.Mcc is not an MCC,
            // mccobj is null and the GetType call throws.
            FieldInfo fGalvo = mccobj.GetType().GetField("handle", BindingFlags.NonPublic | BindingFlags.Instance);
            mcc = (IntPtr)fGalvo.GetValue(mccobj);
            // All 32 reverse entries are always created, so a ReverseDirList position equals its
            // axis index. DistributeMap gets entries only for indices that have a table, so its
            // positions can differ from SrcIndex; for example, tables at 3 and 7 give
            // [0].SrcIndex=3 and [1].SrcIndex=7.
            for (int i = 0; i < 32; ++i)
            {
                AxesReverseDir rev = new AxesReverseDir(this);
                ReverseDirList.Add(rev);
                if (lua.FindTable(i))
                {
                    AxesRedist ar = new AxesRedist(i, this);
                    DistributeMap.Add(ar);
                    lua.Enter(i);
                    int tmpitem = 0;
                    // Stops at the first failed read, so only the leading run of readable integers
                    // is kept; a table {5, 6} yields DestAxes [5, 6].
                    for (int j = 0; j < count; j++) // 每个表的16个整数
                    {
                        if (!lua.Read(ref tmpitem, j))
                        {
                            break;
                        }
                        ar.DestAxes.Add(tmpitem);
                    }
                    lua.Leave();
                }
            }
            // The bool result of Initiate is not checked.
            NativeMethods.Initiate(lua.LuaState, mcc);
            foreach (var t in DistributeMap)
            {
                // Sends the list position, not SrcIndex, as the group number; every entry starts
                // with Switch true here.
                NativeMethods.SetSwitchSingle(t.Switch, DistributeMap.IndexOf(t));
            }
            CLuaDLL.Pop(lua.LuaState, 1);
        }
        /// <summary>
        /// Explicit interface member; each read asks the native library for the current pointer.
        /// </summary>
        IntPtr ICmdAdjustEx.Adjust
        {
            get{ return NativeMethods.GetAdjust();   }
        }       
    }
    /// <summary>
    /// Cdecl imports from the native DistributeImp library; bool parameters and returns use default
    /// marshalling.
    /// </summary>
    static class NativeMethods
    {
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="lua">CLua对象的l</param>
        /// <param name="pMcc_">pMcc_.GetType().GetField("handle", BindingFlags.NonPublic | BindingFlags.Instance);</param>
        /// <returns>true成功</returns>
        [DllImport("DistributeImp", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, BestFitMapping = false)]
        internal static extern bool Initiate(IntPtr lua,IntPtr pMcc_);
        [DllImport("DistributeImp", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, BestFitMapping = false)]
        internal static extern IntPtr GetAdjust();
        [DllImport("DistributeImp", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, BestFitMapping = false)]
        internal static extern void SetSwitchSingle(bool enable, int group);
        [DllImport("DistributeImp", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, BestFitMapping = false)]
        internal static extern void SetSwitchAll(bool enable);
        /// <summary>
        /// 设置轴反向
        /// </summary>
        /// <param name="reverse">反向开关</param>
        /// <param name="index">哪个轴反向</param>
        [DllImport("DistributeImp", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, BestFitMapping = false)]
        internal static extern void SetReverseDir(bool reverse, int index);
        [DllImport("DistributeImp", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, BestFitMapping = false)]
        internal static extern void SpeedAdjust_ReadSetting(IntPtr pLua_);

        /**
    * @brief 初始化调速加工函数。
    * @param[in] pLua_ lua指针
    @param[in] pPath_ 工程文件路径
    * @return void
    */
        [DllImport("DistributeImp", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, BestFitMapping = false)]
        internal static extern void SpeedAdjust_Initialize(IntPtr pLua_, string pPath_);


        /**
        * @brief 响应PowerProcess改变加工功率参数。
        * @param[in] pLua_ lua指针
        @param[in] nType 参考SpeedPowerParaType
        * @return void
        */
        [DllImport("DistributeImp", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, BestFitMapping = false)]
        internal static extern void SpeedAdjust_SetParam(IntPtr pLua_, SpeedPowerParaType nType);
    }

    /// <summary>
    /// Values passed as nType to SpeedAdjust_SetParam; numbering starts at 1.
    /// </summary>
    public enum SpeedPowerParaType
    {
        /**<fp映射功率*/
        FPMapStrParam = 1,
        /**<ff映射功率*/
        FFMapStrParam = 2,
        /**<激光*/
        LaserStrParam = 3,
    }
}
