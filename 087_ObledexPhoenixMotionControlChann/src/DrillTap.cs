/*
 * Drives rigid or follow tapping for one channel: Initialization reads a spindle-to-feed-axis map
 * from a Lua table, validates it against the channel's axes, and hooks the interlock, the major
 * timer, runtime start-up and channel state changes. Setting Enable to true runs Start, which in
 * follow mode computes step ratios and sends a FollowTapParam to the drive's tap application, then
 * switches every mapped spindle to speed mode and marks tapping. Setting Enable to false runs
 * Stop, which reverses these steps and resets the state. While tapping, each timer tick compares
 * feed-axis positions with R to raise a break flag and the OnDrillTap interlock. Dir, S, F, R and
 * IsTapping are saved to a per-name .dtp XML file and restored after the runtime finishes
 * initializing.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using System.Xml;
using System.IO;
using System.Threading;

using Obledex.Phoenix.Framework;
using Obledex.Phoenix.MotionControl.Core;
using Obledex.Phoenix.MotionControl.Channel.Motions;
using Obledex.Phoenix.MotionControl.Core.Spindle;
using ControllerApp;
using Obledex.Phoenix.LogService;

namespace Obledex.Phoenix.MotionControl.Channel
{
    using Auto = Obledex.Phoenix.MotionControl.Channel.Motions.Auto;
    using Axis = Obledex.Phoenix.MotionControl.Core.Axis;

    /// <summary>
    /// 攻丝器
    /// </summary>
    public class DrillTap : IComponent, IDisposable, ISerializableObject
    {
        #region Field
        /// <summary>
        /// Guards Initialization so that concurrent callers run the set-up once; isInitalized is
        /// checked and set inside the lock.
        /// </summary>
        private object initalizationLock = new object();
        /// <summary>
        /// Feed-axis position captured when follow tapping starts.
        /// </summary>
        private double zPosition_Raw;
        private bool isInitalized;
        private Auto auto;
        /// <summary>
        /// Keyed by the spindle object's own Index, read from the channel axis that the map's
        /// spindle key points to.
        /// </summary>
        private Dictionary<int, ServoSpindle> spindles;//主轴集合
        /// <summary>
        /// Keys are spindle indexes and values are feed-axis indexes into OwnerChannel.Axes; follow
        /// tapping reads only the first entry, and Start requires exactly one.
        /// </summary>
        private Dictionary<int, int> s2zMaps;//主轴索引对应进给轴索引
        private ControllerApp.DrillTap drillTapApp;
        /// <summary>
        /// Set true as the last step of Start; cleared by the idle-state handler and by
        /// ResetDrillTapInfo.
        /// </summary>
        private bool enable;//攻牙启用
        /// <summary>
        /// Written by the timer tick and cleared on reset; the idle handler and TapBack/Reset
        /// branch on it.
        /// </summary>
        private bool isBreaked;//攻牙断刀
        private bool disposedValue = false; // 要检测冗余调用
        #endregion
        #region ctor
        /// <summary>
        /// 攻丝器构造器
        /// </summary>
        /// <param name="name">对象名称，须为Channel/Channel_<通道索引>/<名称>的格式。</param>
        public DrillTap(string name)
        {
            // Name also forms the .dtp file name used for persisting tapping state.
            this.Name = name;
            this.s2zMaps = new Dictionary<int, int>();
            this.spindles = new Dictionary<int, ServoSpindle>();
        }
        #endregion
        #region Method
        /// <summary>
        /// Requires Site to be set, because OwnerChannel and the Auto service both come from it;
        /// returns at once once initialization has completed.
        /// </summary>
        public void Initialization(LuaNet.NLua lua, string path)
        {
            lock (this.initalizationLock)
            {
                if (isInitalized)
                    return;


                if (lua == null || path == null)
                    throw new ArgumentNullException("lua, path");
                //1.从Lua脚本中获取主轴相关索引参数
                var map = lua.GetTableItemsByPath(path + ".Map");
                if (map == null)
                    throw new ArgumentNullException("Map");
                // Clearing first lets a retry after a failed attempt (isInitalized still false)
                // refill the maps without duplicate-key errors from Add.
                if (this.s2zMaps.Count > 0)
                    this.s2zMaps.Clear();

                if (this.spindles.Count > 0)
                    this.spindles.Clear();

                foreach (var pair in map)
                {
                    // Keys and values are parsed from their string form, so a non-numeric entry
                    // throws FormatException; for example an entry [3]=2 maps channel axis 3
                    // (spindle) to axis 2 (feed).
                    var sIndex = Int32.Parse(pair.Key.ToString());
                    var zIndex = Int32.Parse(pair.Value.ToString());

                    var spindle = OwnerChannel.Axes[sIndex];

                    // Only servo spindles can be switched between position and speed mode, so any
                    // other axis type stops initialization.
                    if (!(spindle is ServoSpindle))
                        throw new Exception("主轴类型配置错误");

                    // Both indexes are bounded by the core-wide axis array length, not by the
                    // channel's own axis list.
                    if (zIndex >= MotionControlCore.Axes.Length || sIndex >= MotionControlCore.Axes.Length)
                        throw new IndexOutOfRangeException("攻牙轴映射配置索引越界");

                    // Add throws if the same spindle index appears twice.
                    this.s2zMaps.Add(sIndex, zIndex);
                    //将攻牙主轴添加到spindles字典
                    this.spindles.Add(spindle.Index, (ServoSpindle)spindle);
                }
                //2.获取攻牙相关动作实例
                this.drillTapApp = ControllerApp.DrillTap.Instance;
                auto = this.Site.GetService(typeof(Auto)) as Auto;
                if (auto == null)
                    throw new Exception("the Auto of OwnerChannel is null");

                //3.安全锁添加攻牙锁
                OwnerChannel.Interlock.Register("OnDrillTap", "攻牙安全锁", "DrillTap");
                //注册攻牙断刀检测
                Runtime.Instance.Application.MajorTimer.InnerTick += MajorTimer_Tick;
                //4.运行时初始化完成后恢复攻牙信息并加载参数
                Runtime.Instance.Initialized += (s, e) =>
                {
                    // Runs only after the runtime reports initialization: persisted Dir, S, F, R
                    // and IsTapping are restored first, then Load deserializes the stored
                    // parameters.
                    RecoverDrillTapInfo();
                    Load = true;
                };
                //5. 模式切换
                OwnerChannel.StateChanged += (s, e) =>
                {
                    // The handler is attached before isInitalized is set, so state changes raised
                    // during set-up are ignored.
                    if (!this.isInitalized) return;
                    // Acts only when the channel drops to Idle while tapping is enabled: spindles
                    // return to position mode, follow tapping is switched off at the drive, and
                    // enable is cleared after the delay.
                    if (e.NewValue == ChannelState.Idle && enable)
                    {
                        //关闭主轴速度模式
                        foreach (var pair in spindles)
                        {
                            Switch(pair.Value, MotionMode.Position);
                        }

                        //应用器发送数据前都要先将驱动器参数初始化
                        if (IsFollowTap)
                        {
                            // Follow tapping always uses the feed axis of the first map entry, and
                            // the drive is chosen by that axis's ControlIndex.
                            var tapAxis = OwnerChannel.Axes[s2zMaps.First().Value];
                            var followTapParam = new FollowTapParam
                            {
                                OnOffSign = 0,
                                Sign = 0,
                                FollowRatioNum = 1,
                                FollowRatioDen = 1,
                                Index = (byte)tapAxis.TargetIndex,
                                StopMaxSpeed = 0,
                                MaxStopCompansationDiffer = 0
                            };

                            drillTapApp[tapAxis.ControlIndex].Set(followTapParam);
                        }
                        // Blocks the thread raising StateChanged for PositionLoopDelay
                        // milliseconds (100 by default) so the drive can settle into position
                        // mode.
                        Thread.Sleep(PositionLoopDelay);
                        enable = false;
                        //攻牙过程中停止攻牙退出攻牙
                        if (IsTapping && !isBreaked)
                            IsTapping = false;
                    }
                };
                this.isInitalized = true;
            }
        }

        /// <summary>
        /// 获取主轴数组
        /// </summary>
        public Dictionary<int, ServoSpindle> Spindle
        {
            get
            {
                return this.spindles;
            }
        }
        /// <summary>
        /// 获取主轴与进给轴映射表
        /// </summary>
        public Dictionary<int, int> Map
        {
            get
            {
                return this.s2zMaps;
            }
        }
        /// <summary>
        /// 开始攻丝动作，通知应用器为所有主轴切换模式并传递相关信息
        /// </summary>
        /// <param name="s">主轴转速</param>
        /// <param name="f">主轴进给率</param>
        /// <param name="dir">方向</param>
        private void Start(double s, double f, int dir)
        {
            // Returns silently before initialization, leaving enable and IsTapping unchanged.
            if (!this.isInitalized)
            {
                return;
            }

            if (IsFollowTap)
            {
                //主轴与进给轴映射一对一，若有一组以上配置，就退出
                if (this.s2zMaps.Count != 1)
                {
                    // With zero or several map entries Start returns here, so no spindle is
                    // switched and enable stays as it was.
                    return;
                }

                int spindleIndex = this.s2zMaps.First().Key;
                int zAxisIndex = this.s2zMaps.First().Value;

                /* 在虚拟轴，实际轴中找到与驱动器配置对应的轴  主轴对应进给轴 */
                var feedAxis = OwnerChannel.Axes[zAxisIndex];
                var spindle = OwnerChannel.Axes[spindleIndex];

                // A spindle with CommMode 1 is rejected with a warning and nothing else is
                // changed.
                if (spindle.CommMode == 1)
                {
                    Log.Warning("总线主轴不支持追随攻牙！", null);
                    return;
                }
                // The parameter block goes to one drive's tap application, so spindle and feed
                // axis must share a ControlIndex.
                if (feedAxis.ControlIndex != spindle.ControlIndex)
                {
                    Log.Warning(string.Format("攻牙主轴 {0} 与进给轴 {1} 不在同一控制器！", ((ModuleBase)spindle).Name, ((ModuleBase)feedAxis).Name), null);
                    return;
                }

                // f / s is passed as the pitch argument to both ratio helpers below, which differ
                // only in using the spindle's EncoderPPR or CommandPPR.
                this.zPosition_Raw = feedAxis.Position;

                //主轴每转所需迅速倍率
                //该比值为进给轴步进数和主轴步进数之比
                CalcRatio_Follow(feedAxis, spindle, f / s, out int feedForwardNum, out int feedForwardDen);

                //主轴每转所需迅速倍率
                //该比值主轴步进数和进给轴步进数之比
                CalcRatio_Comp(feedAxis, spindle, f / s, out int compRatioNum, out int compRatioDen);

                // Sign is 0 only when dir times the two direction values equals exactly 1; for
                // example dir -1, axis direction 1 and encoder direction -1 give 1, so Sign is 0.
                // StopMaxSpeed converts r/min to pulses per second: 30 r/min with an EncoderPPR of
                // 10000 gives 5000. MaxStopCompansationDiffer converts mm to feed counts: 0.001 mm
                // over a 5 mm ThreadPitch with EncodeDigit 17 gives 0.0002 × 131072 = 26 after
                // truncation.
                var followTapParam = new FollowTapParam
                {
                    OnOffSign = 1,
                    Sign = (byte)((dir * (int)feedAxis.AxisDirection * (int)spindle.EncoderDirection) == 1 ? 0 : 1),
                    FollowRatioNum = feedForwardNum,
                    FollowRatioDen = feedForwardDen,
                    Index = (byte)feedAxis.TargetIndex,
                    StopMaxSpeed = (int)(MaxStopSpeed / 60.0 * spindle.EncoderPPR),
                    CompRatioNum = (compRatioNum * (this.Dir * (int)feedAxis.AxisDirection * (int)spindle.AxisDirection)),
                    CompRatioDen = compRatioDen,
                    MaxStopCompansationDiffer = (int)((MaxStopCompansationDiffer / feedAxis.ThreadPitch) * Math.Pow(2, feedAxis.EncodeDigit))
                };
                //给攻丝主轴所在的驱动器发送追随攻丝信息
                drillTapApp[feedAxis.ControlIndex].Set(followTapParam);

                //补timer时间误差量
                MCC.Instance.SetDrillTap(spindle.Index, feedAxis.Index, dir * f / (s * 360), true);
            }



            //切换主轴模式
            foreach (var pair in spindles)
            {
                // Spindles switch to speed mode in both follow and plain tapping.
                Switch(pair.Value, MotionMode.Speed);
            }
            // The delay gives the drives time to change loop mode before IsTapping turns on and
            // the timer begins break checks.
            Thread.Sleep(PositionLoopDelay);
            IsTapping = true;
            //应用器发送数据之前更新攻丝信息
            UpdateDrillTapInfo();

            // enable is set last, so the idle handler cannot act on a half-started tap.
            enable = true;

        }

        /// <summary>
        /// 结束攻丝动作，通知所有ControlApp停止攻丝动作，并回到之前模式
        /// </summary>
        private void Stop()
        {
            // Returns silently before initialization, without touching spindle modes or saved
            // state.
            if (!this.isInitalized)
            {
                return;
            }

            //1.切换主轴模式
            foreach (var pair in spindles)
            {
                // Spindles return to position mode before follow tapping is switched off at the
                // drive.
                Switch(pair.Value, MotionMode.Position);
            }

            if (IsFollowTap)
            {
                var tapAxis = OwnerChannel.Axes[s2zMaps.First().Value];



                var followTapParam = new FollowTapParam
                {
                    OnOffSign = 0,
                    Sign = 0,
                    FollowRatioNum = 1,
                    FollowRatioDen = 1,
                    Index = (byte)tapAxis.TargetIndex,
                    StopMaxSpeed = 0,
                    MaxStopCompansationDiffer = 0
                };

                drillTapApp[tapAxis.ControlIndex].Set(followTapParam);
                // Waits PositionLoopDelay between sending the off parameters and reading back from
                // the drive.
                Thread.Sleep(PositionLoopDelay);
                drillTapApp[tapAxis.ControlIndex].Get();
            }
            else
            {
                // Plain tapping waits the same delay so that spindles settle in position mode
                // before reset.
                Thread.Sleep(PositionLoopDelay);
            }
            // Clears IsTapping, the break flag and the interlock, persists the state and clears
            // enable.
            ResetDrillTapInfo();

        }
        /// <summary>
        /// 攻牙过程中检测进给轴位置是否低于攻牙点，以判断攻牙断刀
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MajorTimer_Tick(object sender, EventArgs e)
        {
            // When initialization has not run or no tap is active, the break flag and OnDrillTap
            // interlock are forced false on every tick.
            if (!this.isInitalized || !IsTapping)
            {
                this.isBreaked = false;
                OwnerChannel.Interlock["OnDrillTap"] = false;
                return;
            }
            bool breaked = false;
            foreach (var zindex in this.s2zMaps.Values)
            {
                // A break is flagged if any mapped feed axis is below R by more than 1e-6; with R
                // = -10, a position of -10.0000005 is not a break but -10.01 is.
                breaked |= OwnerChannel.Axes[zindex].Position < R - 1e-6;
            }
            this.isBreaked = breaked;
            // The interlock mirrors the break flag on each tick while tapping.
            OwnerChannel.Interlock["OnDrillTap"] = breaked;
        }
        private void UpdateDrillTapInfo()
        {
            if (!isInitalized) return;
            // File work runs as a callback posted to the major thread; the lambda reads Dir, S, F,
            // R and IsTapping when it executes, not when it is posted.
            Runtime.Instance.Application.PostMajor(state =>
            {
                // Same path that RecoverDrillTapInfo reads: the machine directory plus Name and
                // the .dtp extension.
                var xmlPath = Path.Combine(Runtime.Instance.Setting.MachineDir, Name + ".dtp");
                try
                {
                    // The first save creates a DrillTap root holding one Infos element with all
                    // five attributes.
                    if (!File.Exists(xmlPath))
                    {
                        using (MemoryStream stream = new MemoryStream())
                        {
                            var element = new XElement("DrillTap",
                                        new XElement("Infos",
                                            new XAttribute("Dir", Dir),
                                            new XAttribute("S", S),
                                            new XAttribute("F", F),
                                            new XAttribute("R", R),
                                            new XAttribute("IsTapping", IsTapping)));
                            element.Save(stream);
                            AtomicFileService.AtomicWriteEx(xmlPath, stream);
                        }

                        return;
                    }

                    XDocument doc = null;
                    using (Stream fs = AtomicFileService.AtomicReadEx(xmlPath, true))
                    {
                        doc = XDocument.Load(fs);
                    }

                    // Only the first Infos element is updated; if none exists, one is appended
                    // under the DrillTap root.
                    var items = doc.Descendants("Infos").ToList();
                    if (items.Count() > 0)
                    {
                        items[0].SetAttributeValue("Dir", Dir);
                        items[0].SetAttributeValue("S", S);
                        items[0].SetAttributeValue("F", F);
                        items[0].SetAttributeValue("R", R);
                        items[0].SetAttributeValue("IsTapping", IsTapping);
                    }
                    else
                    {
                        var item = new XElement("Infos",
                            new XAttribute("Dir", Dir),
                            new XAttribute("S", S),
                            new XAttribute("F", F),
                            new XAttribute("R", R),
                            new XAttribute("IsTapping", IsTapping));

                        var element = doc.Element("DrillTap");
                        element.Add(item);
                    }

                    using (MemoryStream stream = new MemoryStream())
                    {
                        doc.Save(stream);
                        AtomicFileService.AtomicWriteEx(xmlPath, stream);
                    }
                }
                catch (Exception e)
                {
                    // Exceptions are logged and swallowed because they arise inside the posted
                    // callback.
                    Log.Inner(e.ToString(), null);
                }
            }, this);
        }

        /// <summary>
        /// Restores persisted tapping state; a missing file leaves all properties unchanged.
        /// </summary>
        private void RecoverDrillTapInfo()
        {
            var path = Path.Combine(Runtime.Instance.Setting.MachineDir, Name + ".dtp");

            if (!File.Exists(path))
            {
                return;
            }

            try
            {
                var xmldoc = new XmlDocument();
                // With no resolver, external DTDs and entities in the file are not fetched.
                xmldoc.XmlResolver = null;
                xmldoc.Load(path);

                // A file whose root is not DrillTap is ignored without logging.
                if (xmldoc.DocumentElement.Name != "DrillTap")
                    return;

                // Every Infos child is applied in document order, so a later element overrides
                // values from an earlier one.
                foreach (var node in xmldoc.DocumentElement.ChildNodes)
                {
                    var element = node as XmlElement;
                    if (element != null)
                    {
                        if (element.Name != "Infos")
                            continue;
                        var dir = element.GetAttribute("Dir");
                        var s = element.GetAttribute("S");
                        var f = element.GetAttribute("F");
                        var r = element.GetAttribute("R");
                        var isTapping = element.GetAttribute("IsTapping");

                        // Each attribute is applied only if present and parseable, otherwise the
                        // current value is kept; doubles are parsed with the invariant culture to
                        // match how XAttribute writes them.
                        if (!String.IsNullOrEmpty(dir) && Int32.TryParse(dir, out int dirValue))
                        {
                            Dir = dirValue;
                        }
                        if (!String.IsNullOrEmpty(s) && Double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double sValue))
                        {
                            S = sValue;
                        }
                        if (!String.IsNullOrEmpty(f) && Double.TryParse(f, NumberStyles.Float, CultureInfo.InvariantCulture, out double fValue))
                        {
                            F = fValue;
                        }
                        if (!String.IsNullOrEmpty(r) && Double.TryParse(r, NumberStyles.Float, CultureInfo.InvariantCulture, out double rValue))
                        {
                            R = rValue;
                        }
                        if (!String.IsNullOrEmpty(isTapping) && Boolean.TryParse(isTapping, out bool isTappingValue))
                        {
                            // Restoring IsTapping only sets the flag; spindle modes and enable are
                            // not restored, but the timer resumes break checks against the
                            // restored R.
                            IsTapping = isTappingValue;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Values applied before the failure stay in place.
                Log.Inner("攻牙信息恢复失败！", "Warning");
            }
        }
        /// <summary>
        /// Shared by Stop, TapBack and Reset to return to the not-tapping state.
        /// </summary>
        private void ResetDrillTapInfo()
        {
            IsTapping = false;
            isBreaked = false;
            OwnerChannel.Interlock["OnDrillTap"] = false;
            // In follow mode the ratio passed on the off call is rebuilt from the current Dir, F
            // and S properties, not from Start's arguments.
            if (IsFollowTap)
            {
                var spindleIndex = s2zMaps.First().Key;
                var zAxisIndex = s2zMaps.First().Value;

                var feedAxis = OwnerChannel.Axes[zAxisIndex];
                var spindle = OwnerChannel.Axes[spindleIndex];

                MCC.Instance.SetDrillTap(spindle.Index, feedAxis.Index, this.Dir * this.F / (this.S * 360), false);
            }
            // Persisted before enable is cleared; the write itself runs later on the major thread.
            UpdateDrillTapInfo();
            enable = false;
        }
        /// <summary>
        /// 切换主轴模式
        /// </summary>
        /// <param name="spindle">主轴</param>
        /// <param name="mode">模式</param>
        private void Switch(ServoSpindle spindle, MotionMode mode)
        {
            // Changing a spindle's mode is a single property assignment.
            spindle.MotionMode = mode;
        }

        #endregion

        #region Properties
        public bool Enable
        {
            get
            {
                return this.enable;
            }
            set
            {
                // true calls Start with the current S, F and Dir, false calls Stop; the getter
                // returns enable, which stays unchanged when Start exits early.
                if (value)
                {
                    this.Start(S, F, Dir);
                }
                else
                {
                    this.Stop();
                }
            }
        }
        /// <summary>
        /// 设置/获取方向(-1，1)
        /// </summary>
        public int Dir { get; set; }
        /// <summary>
        /// 设置/获取主轴转速
        /// </summary>
        public double S { get; set; }
        /// <summary>
        /// 设置/获取进给率
        /// </summary>
        public double F { get; set; }
        /// <summary>
        /// 设置/获取攻牙点
        /// </summary>
        public double R { get; set; }
        /// <summary>
        /// 是否启用追随攻丝
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Param.IsFollowTap, 是否启用追随攻牙}")]
        [Attr("Desc", "${LS:Param.DescIsFollowTap, 是否开启追随攻牙，是: 开启；否: 关闭。}")]
        [Attr("Tag", "Manufacturer,CC")]
        public bool IsFollowTap { get; set; }
        [Param("Control")]
        [Attr("Name", "${LS:Param.MaxStopSpeed, 主轴停转最大响应速度}")]
        [Attr("Desc", "${LS:Param.DescMaxStopSpeed, 攻牙结束时固件判断主轴已经停止的最大转速}")]
        [Attr("Unit", "r/min")]
        [Attr("Tag", "Manufacturer, AX")]
        [Attr("Format", "%f3")]
        [Attr("Check", "{ LE = 0, GE = 100000}")]
        public double MaxStopSpeed { get; set; } = 0.001;
        [Param("Control")]
        [Attr("Name", "${LS:Param.MaxStopCompansationDiffer, 进给轴最大允差}")]
        [Attr("Desc", "${LS:Param.DescMaxStopCompansationDiffer, 攻牙结束时固件进行进给轴位置补偿的最大误差}")]
        [Attr("Unit", "mm")]
        [Attr("Tag", "Manufacturer, AX")]
        [Attr("Format", "%f3")]
        [Attr("Check", "{ LE = 0, GE = 100000}")]
        public double MaxStopCompansationDiffer { get; set; } = 0.001;


        [Param("Control")]
        [Attr("Name", "${LS:Param.PositionLoopDelay, 攻牙主轴切换位置环延时时间}")]
        [Attr("Desc", "${LS:Param.DescPositionLoopDelay, 攻牙主轴切换位置环延时时间}")]
        [Attr("Unit", "ms")]
        [Attr("Tag", "Manufacturer, AX")]
        [Attr("Check", "{ LE = 0, GE = 2147483648}")]
        public int PositionLoopDelay { get; set; } = 100;
        /// <summary>
        /// 获取攻牙开启状态
        /// 攻牙完成后，若未复位则除了攻牙关闭命令，其它G指令不允许执行
        /// </summary>
        public bool IsTapping { get; private set; }
        /// <summary>
        /// 获取攻牙断刀状态
        /// </summary>
        public bool IsBreaked
        {
            get
            {
                return isBreaked;
            }
        }
        /// <summary>
        /// 主轴回退动作
        /// </summary>
        public bool TapBack
        {
            set
            {
                // Acts only after a break; the assigned value itself is not checked, so false also
                // triggers the retract.
                if (this.isBreaked == false)
                    return;
                auto.TaskInfo.Code = "%%DrillTap.SpindleDrillBack()";

                // Reset runs before StartCode, so the break flag and interlock are cleared before
                // the retract code is started.
                ResetDrillTapInfo();

                auto.StartCode = true;
            }
        }
        /// <summary>
        /// 攻丝跳刀动作
        /// </summary>
        public bool Reset
        {
            set
            {
                // Requires both a true value and a detected break; otherwise nothing changes.
                if (!value)
                    return;
                if (!this.isBreaked)
                    return;
                this.ResetDrillTapInfo();
            }
        }
        #endregion
        #region IComponent 成员
        /// <summary>
        /// 对象名称，当前定义为 ModuleName/Index。格式
        /// </summary>
        public string Name { get; private set; }
        /// <summary>
        /// 同步参数
        /// </summary>
        public bool Load
        {
            set
            {
                // Only true acts: parameters are deserialized from the persistence store through
                // this object's serialization context.
                if (!value) return;
                var context = SerializationContext.GetContext(this);
                context.Deserialize(PresistenceService.Load(this));
            }
        }
        /// <summary>
        /// 保存参数
        /// </summary>
        public bool Save
        {
            set
            {
                // Only true acts: the current parameters are serialized and handed to the
                // persistence store.
                if (!value) return;
                var context = SerializationContext.GetContext(this);
                PresistenceService.Save(this, context.Serialize());
            }
        }
        /// <summary>
        /// 对象释放事件
        /// </summary>
        public event EventHandler Disposed;
        /// <summary>
        /// 对象上下文
        /// </summary>
        public System.ComponentModel.ISite Site { get; set; }
        /// <summary>
        /// 对象所有者通道
        /// </summary>
        public Channel OwnerChannel
        {
            get
            {
                // Without a Site there is no owner channel; Initialization and every start/stop
                // path dereference it.
                if (Site == null)
                    return null;
                return Site.Container as Channel;
            }
        }
        #endregion

        #region IDisposable 成员
        /// <summary>
        /// 释放类资源，如内存资源等
        /// </summary>
        /// <param name="disposing">是否释放包含的其它对象资源</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposedValue)
            {

                this.disposedValue = true;
            }
        }
        ~DrillTap()
        {
            // 请勿更改此代码。在上面的 Dispose(bool disposing) 中输入清理代码。
            Dispose(false);
        }
        /// <summary>
        /// 释放类资源，如内存资源等
        /// </summary>
        public void Dispose()
        {

            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion


        #region Indi

        /// <summary>
        /// Reduces a fraction by its greatest common divisor using Euclid's remainder loop; for
        /// 12/18 the loop steps (12,18) → (18,12) → (12,6), so d is 6 and the result is 2/3. A zero
        /// denominator throws DivideByZeroException at the first remainder.
        /// </summary>
        private void FractionReduction(ref int numerator, ref int denominator)
        {
            int n = numerator;
            int d = denominator;
            while ((n % d) != 0)
            {
                int t = n;
                n = d;
                d = t % d;
            }
            numerator = numerator / d;
            denominator = denominator / d;
        }

        /// <summary>
        /// 计算进给倍率
        /// 该比值为进给轴步进数和主轴步进数之比
        /// </summary>
        private void CalcRatio_Follow(Axis zAxis, Axis sAxis, double pitch, out int fnum, out int fden)
        {
            // Numerator is pitch × 2^EncodeDigit × feed gear numerator × spindle gear denominator;
            // denominator is ThreadPitch × EncoderPPR × spindle gear numerator × feed gear
            // denominator. For pitch 1.5, EncodeDigit 17, 1:1 gears, ThreadPitch 10 and EncoderPPR
            // 10000 this gives 196608/100000, reduced by 32 to 6144/3125.
            var sdigit = sAxis.EncoderPPR;

            var zdigit = 1 << zAxis.EncodeDigit;

            var rawNumerator = pitch * zdigit * zAxis.GearRatioNum * sAxis.GearRatioDen;

            var rawDenominator = zAxis.ThreadPitch * sdigit * sAxis.GearRatioNum * zAxis.GearRatioDen;

            // Both raw values are truncated to int before reduction, so any fractional part is
            // dropped.
            var numerator = (int)rawNumerator;
            var denominator = (int)rawDenominator;

            FractionReduction(ref numerator, ref denominator);

            fnum = numerator;

            fden = denominator;
        }
        /// <summary>
        /// 计算补偿倍率
        /// 该比值主轴步进数和进给倍率之比
        /// </summary>
        private void CalcRatio_Comp(Axis zAxis, Axis sAxis, double pitch, out int cnum, out int cden)
        {
            // Same formula as CalcRatio_Follow but scaled by the spindle's CommandPPR instead of
            // EncoderPPR.
            var sdigit = sAxis.CommandPPR;

            var zdigit = 1 << zAxis.EncodeDigit;

            var rawNumerator = pitch * zdigit * zAxis.GearRatioNum * sAxis.GearRatioDen;

            var rawDenominator = zAxis.ThreadPitch * sdigit * sAxis.GearRatioNum * zAxis.GearRatioDen;

            // As in CalcRatio_Follow, both terms are truncated to int before reduction.
            var numerator = (int)rawNumerator;
            var denominator = (int)rawDenominator;

            FractionReduction(ref numerator, ref denominator);

            cnum = numerator;

            cden = denominator;
        }
        #endregion
    }
}
