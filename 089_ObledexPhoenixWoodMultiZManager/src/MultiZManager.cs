/*
 * Keeps software travel limits for axes that share a beam, so that neighbouring X or Y heads on
 * one beam cannot be driven into each other. The constructor turns a Lua map table into
 * MultiAxes/ZAxes entries keyed by channel axis index and grouped by AxisGroupType. Initialization
 * must then be called with the channel; it hooks the channel, automatic-task, jog, increment and
 * handwheel events. On channel Ready, on any parameter change and through the UpdataLimit setters,
 * UpdataActiveLimit writes each channel axis's ActiveLowerLimit/ActiveUpperLimit from current
 * positions, home offsets and safe spacing. When a program starts or resumes, ResetLimit puts the
 * configured limits back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.DeviceManager;
using Obledex.Phoenix.MotionControl.Channel.Motions;
using Obledex.Phoenix.MotionControl.Channel;
using Obledex.Phoenix.LogService;
using Obledex.Phoenix.MotionControl.Core;

namespace Obledex.PhoenixWood.MultiZManager
{
    public class MultiZManager : SerializableObjectBase
    {
        /// <summary>
        /// Minimum distance kept between neighbouring X axes on a shared beam, in mm;
        /// GetGroupAxisLimit adds or subtracts it when bounding a neighbour.
        /// </summary>
        private double xSafeSpace;
        private double ySafeSpace;
        private bool isXUseCommonBeam;
        private bool isYUseCommonBeam;
        /// <summary>
        /// Expected to be 0 or 1 per its Check attribute; GetGroupAxisLimit sets no neighbour bound
        /// for any other value.
        /// </summary>
        private int useCommonDeamDirX;
        private int useCommonDeamDirY;

        /// <summary>
        /// Set only by Initialization; while it is null, OnUpdataActiveLimit returns without doing
        /// anything.
        /// </summary>
        private Obledex.Phoenix.MotionControl.Channel.Channel OwnerChannel;
        private DeviceManager device;
        /// <summary>
        /// One position per channel axis, sampled in Initialization and refreshed after each limit
        /// update, indexed in step with OwnerChannel.Axes.
        /// </summary>
        private List<double> LastPostions;
        private bool IsStoping;
        public event EventHandler AntiParaChanged;

        /// <summary>
        /// Raises AntiParaChanged with a fresh EventArgs and ignores the argument. The constructor
        /// subscribes ParaChangedUpdateLimit, so each parameter setter below leads to a full
        /// recomputation.
        /// </summary>
        public void OnAntiParaChanged(EventArgs e)
        {
            if (AntiParaChanged != null)
            {
                AntiParaChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// X轴安全间距
        /// </summary>
        [Param("Control")]
        [Attr("ROR", "False")]
        [Attr("Name", "${LS:Param.MultiAxes.XSafeSpace, X轴安全间距}")]
        [Attr("Desc", "${LS:Param.MultiAxes.XSafeSpace.Desc, X轴共用横梁时，轴心间最小安全距离。}")]
        [Attr("Tag", "Operator,Manufacturer,AX")]
        [Attr("Unit", "mm")]
        [Attr("Format", "%f3")]
        [Attr("Check", "{ LE = 0, GE = 99999 }")]
        public double XSafeSpace
        {
            get
            {
                return xSafeSpace;
            }
            set
            {
                xSafeSpace = value;
                // Fires even when the value is unchanged, so every write recomputes active limits
                // once Initialization has run.
                OnAntiParaChanged(new EventArgs());
            }
        }

        /// <summary>
        /// Y轴安全间距
        /// </summary>
        [Param("Control")]
        [Attr("ROR", "False")]
        [Attr("Name", "${LS:Param.MultiAxes.YSafeSpace, Y轴安全间距}")]
        [Attr("Desc", "${LS:Param.MultiAxes.YSafeSpace.Desc, Y轴共用横梁时，轴心间最小安全距离。}")]
        [Attr("Tag", "Operator,Manufacturer,AX")]
        [Attr("Unit", "mm")]
        [Attr("Format", "%f3")]
        [Attr("Check", "{ LE = 0, GE = 99999 }")]
        public double YSafeSpace
        {
            get
            {
                return ySafeSpace;
            }
            set
            {
                ySafeSpace = value;
                OnAntiParaChanged(new EventArgs());
            }
        }

        /// <summary>
        /// X轴是否公用横梁
        /// </summary>
        [Param("Control")]
        [Attr("ROR", "False")]
        [Attr("Name", "${LS:Param.MultiAxesManager.IsXUseCommonBeam, X轴共用横梁}")]
        [Attr("Desc", "${LS:Param.MultiAxesManager.IsXUseCommonBeam.Desc, X轴是否共用横梁。是：共用，需要考虑X轴间碰撞情况。 否：不共用。}")]
        [Attr("Tag", "Operator,Manufacturer,AX")]
        public bool IsXUseCommonBeam
        {
            get
            {
                return isXUseCommonBeam;
            }
            set
            {
                isXUseCommonBeam = value;
                OnAntiParaChanged(new EventArgs());
            }
        }

        /// <summary>
        /// Y轴是否公用横梁
        /// </summary>
        [Param("Control")]
        [Attr("ROR", "False")]
        [Attr("Name", "${LS:Param.MultiAxesManager.IsYUseCommonBeam, Y轴共用横梁}")]
        [Attr("Desc", "${LS:Param.MultiAxesManager.IsYUseCommonBeam.Desc, Y轴是否共用横梁。是：共用，需要考虑Y轴间碰撞情况。 否：不共用。}")]
        [Attr("Tag", "Operator,Manufacturer,AX")]
        public bool IsYUseCommonBeam
        {
            get
            {
                return isYUseCommonBeam;
            }
            set
            {
                isYUseCommonBeam = value;
                OnAntiParaChanged(new EventArgs());
            }
        }


        /// <summary>
        /// X轴公用横梁方向，如果方向选择不正确，会导致机床X轴坐标计算不正确。
        /// </summary>
        [Param("Control")]
        [Attr("ROR", "False")]
        [Attr("Name", "${LS:Param.MultiAxes.UseCommonDeamDirX, X轴共用横梁方向}")]
        [Attr("Desc", "${LS:Param.MultiAxes.UseCommonDeamDirX.Desc, X轴共用横梁方向，0：X1轴在负方向一侧；1：X2轴在负方向一侧。}")]
        [Attr("Tag", "Operator,Manufacturer,AX")]
        [Attr("Check", "{ 0, 1 }")]
        public int UseCommonDeamDirX
        {
            get
            {
                return useCommonDeamDirX;
            }
            set
            {
                useCommonDeamDirX = value;
                OnAntiParaChanged(new EventArgs());
            }
        }
        /// <summary>
        /// Y轴公用横梁方向，如果方向选择不正确，会导致机床Y轴坐标计算不正确。
        /// </summary>
        [Param("Control")]
        [Attr("ROR", "False")]
        [Attr("Name", "${LS:Param.MultiAxes.UseCommonDeamDirY, Y轴共用横梁方向}")]
        [Attr("Desc", "${LS:Param.MultiAxes.UseCommonDeamDirY.Desc, Y轴共用横梁方向，0：Y1轴在负方向一侧；1：Y2轴在负方向一侧。}")]
        [Attr("Tag", "Operator,Manufacturer,AX")]
        [Attr("Check", "{ 0, 1 }")]
        public int UseCommonDeamDirY
        {
            get
            {
                return useCommonDeamDirY;
            }
            set
            {
                useCommonDeamDirY = value;
                OnAntiParaChanged(new EventArgs());
            }
        }

        /// <summary>
        /// 是否更新的为激活限位（激活限位为映射轴的限位去掉(原点偏置，X轴安全间距)，防撞效果更好）
        /// </summary>
        public bool IsUpdateActiveLimit { get; set; }

        /// <summary>
        /// Keyed by the channel axis index from the map table; a repeated index replaces the
        /// earlier entry.
        /// </summary>
        [SerializableCollection()]
        public Dictionary<int, MultiAxes> Axes { get; set; }
        /// <summary>
        /// Keyed by AxisGroupType value, or -1 for map entries without an AxesGroup field. List
        /// order is the order the entries were read, and GetGroupAxisLimit treats adjacent entries
        /// as neighbours on the beam.
        /// </summary>
        public Dictionary<int, List<MultiAxes>> AxesGroup { get; set; }
        /// <summary>
        /// Only the GroupZ entries, in read order; ToolIndex walks this list.
        /// </summary>
        public List<ZAxes> ZMap { get; set; }

        /// <summary>
        /// 获取当前正在用的（T27）工具号
        /// </summary>
        public string ToolIndex
        {
            get
            {
                // Example: Z axes named Z1 and Z2 holding tools 3 and 5 give "Z1:3 Z2:5", or "Z2:5
                // Z1:3" when a shared beam uses direction 1. Each pair is followed by a space that
                // TrimEnd removes.
                int count = ZMap.Count;
                string tool = "";
                if (count > 0)
                {
                    // 对公用横梁且公用横梁方向为（1,1）时，先显示下轴T再显示上轴T,其他情况先显示上轴T，再显示下轴T
                    if ((IsXUseCommonBeam && UseCommonDeamDirX == 1) || (IsYUseCommonBeam && UseCommonDeamDirY == 1))
                    {
                        // 公用横梁且公用横梁方向是（1,1）时
                        for (int i = count - 1; i >= 0; i--)
                        {
                            tool += (string.Format("{0}:{1} ", ZMap[i].Axis.Name, ZMap[i].ToolIndex));
                        }
                    }
                    else
                    {
                        // 其他情况用先显示上轴T,再显示下轴T
                        for (int i = 0; i < count; i++)
                        {
                            tool += (string.Format("{0}:{1} ", ZMap[i].Axis.Name, ZMap[i].ToolIndex));
                        }
                    }
                    tool = tool.TrimEnd();
                }
                else
                {
                    tool = "";
                }
                return tool;
            }
            // Empty setter: writes are ignored.
            private set
            {
            }
        }

        /// <summary>
        /// Write-only trigger: assigning true recomputes active limits outside group control mode;
        /// assigning false does nothing.
        /// </summary>
        public bool UpdataLimit
        {
            set
            {
                if (value)
                {
                    OnUpdataActiveLimit(false);
                }
			}
		}

        /// <summary>
        /// Same trigger, but passes group control mode, so the 2X2Z reset and the jog/increment
        /// control-mode checks apply.
        /// </summary>
        public bool UpdataLimitByGroup
        {
            set
            {
                if (value)
                {
                    OnUpdataActiveLimit(true);
                }
			}
		}

        //设置激活限位时组的类型
        public enum AxisGroupType
        {
            GroupX = 0,
            GroupY,
            GroupZ,
            GroupA,
            GroupB,
            GroupC,
	
            GroupAll = 9
        }

        /// <summary>
        /// With a null device it shows a message and returns before reading the map, leaving Axes,
        /// AxesGroup and ZMap null and Load unset. The parameter-change handler is attached last,
        /// after the map has been read.
        /// </summary>
        public MultiZManager(string name, object map, DeviceManager device)
            : base(name)
        {
            if (device == null)
            {
                ShowDeviceManagerIsNull();
                return;
            }
            this.device = device;
            // The Lua helper is used only to read the map table's items.
            LuaNet.NLua nLua = new LuaNet.NLua();
            if (nLua == null)
            {
                return;
            }
            MapRead(map, nLua);

            Load = true;
            AntiParaChanged += new EventHandler(ParaChangedUpdateLimit);
        }

        // The WPF message box is in a method of its own, so the constructor runs where WPF is absent (Mono).
        private static void ShowDeviceManagerIsNull()
        {
                System.Windows.MessageBox.Show(Obledex.Phoenix.Localization.Localizer.LS("MultiAxesManager.DeviceManagerIsNull", "MultiAxesManager初始化失败!"),
                    "NcStudio", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.None,
                    System.Windows.MessageBoxResult.OK, System.Windows.MessageBoxOptions.ServiceNotification);
        }

        /// <summary>
        /// A null channel leaves the manager inert. The automatic task is read by reflection from a
        /// non-public MainTask property. The jog, handwheel and increment objects are looked up by
        /// the channel index and hooked only if they are found.
        /// </summary>
        public void Initialization(Channel ch)
        {
            if (ch != null)
            {
                OwnerChannel = ch;
                // Sized to the channel's axis count; OnUpdataActiveLimit later writes into it by
                // the same index.
                LastPostions = new List<double>();
                for (int i = 0; i < OwnerChannel.Axes.Length; i++)
                {
                    LastPostions.Add(OwnerChannel.Axes[i].Position);
                }
                OwnerChannel.StateChanged += new EventHandler<Obledex.Phoenix.MotionControl.Channel.ChannelStateChangedEventArgs>(OnStateChanged);
                //得到 EngineTask
                var auto = Obledex.Phoenix.Framework.Phoenix.GetObject($"#Ch{OwnerChannel.Index}.Auto");
                var AutoEngine = auto.GetType().GetProperty("MainTask", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(auto) as EngineTask;
                if (AutoEngine != null)
                {
                    // Starting or resuming a program puts back the configured limits. They stay in
                    // force until the channel returns to Ready, when OnStateChanged recomputes
                    // them.
                    AutoEngine.CodeTaskStarting += new Action(ResetLimit);
                    AutoEngine.TaskResuming += new Action(ResetLimit);
                    AutoEngine.TaskStarting += new Action<bool>(StartResetLimit);//加工开始，恢复轴的原始软件限位  
                }

                var jog = Obledex.Phoenix.Framework.Phoenix.GetObject($"#Ch{ OwnerChannel.Index}.Jog") as Jog;
                if (jog != null)
                {
                    jog.StateChanged += OnJogStateChanged;
                }

                var handwheel = Obledex.Phoenix.Framework.Phoenix.GetObject($"#Ch{ OwnerChannel.Index}.Handwheel") as Handwheel;
                if (handwheel != null)
                {
                    handwheel.StateChanged += OnHandwheelStateChanged;
                }

                var increase = Obledex.Phoenix.Framework.Phoenix.GetObject($"#Ch{ OwnerChannel.Index}.Increase") as Increase;
                if (increase != null)
                {
                    increase.StateChanged += OnIncreaseStateChanged;
                }
            }
        }


        /// <summary>
        /// Each table entry is keyed by channel axis index and holds a sub-table with AxesGroup
        /// (integer) and Axes (an Axis). GroupZ entries become ZAxes and are also added to ZMap;
        /// all other entries become MultiAxes. If the table yields null, the collections stay null.
        /// </summary>
        private void MapRead(object map, LuaNet.NLua nLua)
        {

            Dictionary<object, object> DictionaryMap = nLua.GetTableItems(map);
            if (DictionaryMap != null)
            {
                AxesGroup = new Dictionary<int, List<MultiAxes>>();
                Axes = new Dictionary<int, MultiAxes>();
                ZMap = new List<ZAxes>();
                foreach (KeyValuePair<object, object> v in DictionaryMap)
                {
                    //映射轴表明细
                    Dictionary<object, object> detailList = nLua.GetTableItems(v.Value);

                    int AxesIndex = Convert.ToInt32(v.Key);
                    // This local hides the AxesGroup property, so the dictionary is reached
                    // through this.AxesGroup below; -1 remains when the entry has no AxesGroup
                    // field.
                    int AxesGroup = -1;
                    Axis axes = null;
                    foreach (KeyValuePair<object, object> b in detailList)
                    {
                        string key = b.Key.ToString();
                        switch (key)
                        {
                            case "AxesGroup":
                                AxesGroup = Convert.ToInt32(b.Value);
                                break;
                            case "Axes":
                                // Direct cast: a value that is not an Axis throws
                                // InvalidCastException.
                                axes = (Axis)b.Value;
                                break;
                            default:
                                break;
                        }
                    }
                    MultiAxes multiAxes = null;
                    if (AxesGroup == (int)AxisGroupType.GroupZ)
                    {
                        // Named from the index, e.g. "Map_4" for channel axis 4.
                        multiAxes = new ZAxes("Map_" + AxesIndex.ToString(), this);
                        ZMap.Add(multiAxes as ZAxes);
                    }
                    else
                    {
                        multiAxes = new MultiAxes("Map_" + AxesIndex.ToString(), this);
                    }
                    if (this.AxesGroup.ContainsKey(AxesGroup))
                    {
                        this.AxesGroup[AxesGroup].Add(multiAxes);
                    }
                    else
                    {
                        List<MultiAxes> newlist = new List<MultiAxes>();
                        newlist.Add(multiAxes);
                        this.AxesGroup[AxesGroup] = newlist;
                    }
                    multiAxes.ChAxisIndex = AxesIndex;
                    multiAxes.Axis = axes as Axis;

                    Axes[AxesIndex] = multiAxes;
                }
            }
        }

        /// <summary>
        /// The simulation flag is ignored, so simulated and real starts both reset limits.
        /// </summary>
        private void StartResetLimit(bool isSimulation)
        {
            ResetLimit();
        }

        private void CodeStartResetLimit()
        {
            ResetLimit();
        }

        /// <summary>
        /// Copies each channel axis's configured UpperLimit/LowerLimit into its active limits,
        /// undoing every neighbour restriction.
        /// </summary>
        private void ResetLimit()
        {
            for (int i = 0; i < OwnerChannel.Axes.Length; i++)
            {
                OwnerChannel.Axes[i].ActiveUpperLimit = OwnerChannel.Axes[i].UpperLimit;
                OwnerChannel.Axes[i].ActiveLowerLimit = OwnerChannel.Axes[i].LowerLimit;
            }
        }

        /// <summary>
        /// Computes the first active limits; it needs Initialization first, otherwise
        /// OnUpdataActiveLimit returns at once.
        /// </summary>
        public void Launch()
        {
            UpdataLimit = true;
        }

        #region 状态变化更新软限位
        /// <summary>
        /// Only the transition into Ready triggers a recomputation.
        /// </summary>
        private void OnStateChanged(object sender, ChannelStateChangedEventArgs e)
        {
            //Ready
            if (e.NewValue == ChannelState.Ready)
            {
                UpdataLimit = true;
            }
        }

        private void OnJogStateChanged(object sender, TaskStateChangedArgs e)
        {
            // Restores configured limits when jogging ends, but only for a 2X2Z layout with jog
            // control mode 2 while the channel mode is "Jog". The mode is read from the Ch0
            // settings whatever this channel's index.
            if (e.NewValue == TaskState.Idle && Is2X2Z && this.phoenixGetObject<int>("Phoenix.G.Ch0.MultiZManagers.JogControlMode") == 2 && OwnerChannel.Mode == "Jog")
            {
                Log.Inner($"Jog状态改变为{e.NewValue}, 恢复限位");
                ResetLimit();
            }
        }

        private void OnIncreaseStateChanged(object sender, TaskStateChangedArgs e)
        {
            if (e.NewValue == TaskState.Idle && Is2X2Z && this.phoenixGetObject<int>("Phoenix.G.Ch0.MultiZManagers.IncreaseControlMode") == 2 && OwnerChannel.Mode == "Inc")
            {
                Log.Inner($"Increase状态改变为{e.NewValue}, 恢复限位");
                ResetLimit();
            }
        }

        private void OnHandwheelStateChanged(object sender, TaskStateChangedArgs e)
        {
            if (e.NewValue == TaskState.Idle && Is2X2Z && this.phoenixGetObject<int>("Phoenix.G.Ch0.MultiZManagers.HWControlMode") == 2 && OwnerChannel.Mode == "HW")
            {
                Log.Inner($"Handwheel状态改变为{e.NewValue}, 恢复限位");
                ResetLimit();
            }
        }

        /// <summary>
        /// True when there are at least two groups, GroupZ has exactly two entries and both are
        /// Activated, and GroupX, or failing that GroupY, also has exactly two entries and both are
        /// Activated. Example: two active Z axes and three X axes fail the X check and fall through
        /// to Y.
        /// </summary>
        private bool Is2X2Z
        {
            get
            {
                List<MultiAxes> groupZ, groupX, groupY;
                if (AxesGroup.Count < 2 || !AxesGroup.TryGetValue((int)AxisGroupType.GroupZ, out groupZ) || groupZ.Count != 2)
                {
                    return false;
                }

                if (groupZ.Where(x => x.Activated).Count() != 2)
                {
                    return false;
                }

                if (AxesGroup.TryGetValue((int)AxisGroupType.GroupX, out groupX) && groupX.Count == 2 && groupX.Where(x=>x.Activated).Count() == 2)
                {
                    return true;
                }

                return AxesGroup.TryGetValue((int)AxisGroupType.GroupY, out groupY) && groupY.Count == 2 && groupY.Where(x => x.Activated).Count() == 2;
            }
        }

        #endregion

        /// <summary>
        /// Handler for AntiParaChanged; it always uses the non-group path.
        /// </summary>
        private void ParaChangedUpdateLimit(object o, EventArgs e)
        {
            OnUpdataActiveLimit(false);
        }

        /// <summary>
        /// Shared entry point for every recomputation. After writing limits it clears IsStoping and
        /// snapshots every channel axis position into LastPostions, whose length must match the
        /// axis count seen in Initialization.
        /// </summary>
        public void OnUpdataActiveLimit(bool isGroupContolMod)
        {
            if (OwnerChannel == null)
            {
                return;
            }

            /////////////参数发生改变，通道状态改变时触发更新激活限位
            UpdataActiveLimit(isGroupContolMod);
            IsStoping = false;
            for (int i = 0; i < OwnerChannel.Axes.Length; i++)
            {
                LastPostions[i] = OwnerChannel.Axes[i].Position;
            }
        }

        /// <summary>
        /// 更新轴激活限位,isGroupContolMod:是否为组轴控模式
        /// </summary>
        /// <param name="isGroupContolMod"></param>
        public void UpdataActiveLimit(bool isGroupContolMod)
        {
            // In group mode on a 2X2Z machine with both jog and increment control modes at 2, all
            // neighbour restrictions are dropped and the configured limits restored.
            if (isGroupContolMod && Is2X2Z && this.phoenixGetObject<int>("Phoenix.G.Ch0.MultiZManagers.JogControlMode") == 2 && this.phoenixGetObject<int>("Phoenix.G.Ch0.MultiZManagers.IncreaseControlMode") == 2)
            {
                ResetLimit();
                return;
            }

            // Baseline for every channel axis: its current active limits when IsUpdateActiveLimit
            // is set, otherwise its configured limits. Axes outside a shared-beam group, and sides
            // a group pass does not touch, keep this baseline.
            List<double> lowerLimits = new List<double>();
            List<double> upperLimits = new List<double>();

            for (int i = 0; i < OwnerChannel.Axes.Length; i++)
            {
                if (IsUpdateActiveLimit == true)
                {
                    /////更新为激活限位
                    lowerLimits.Add(OwnerChannel.Axes[i].ActiveLowerLimit);
                    upperLimits.Add(OwnerChannel.Axes[i].ActiveUpperLimit);
                }
                else
                {
                    ///激活轴的轴限位
                    lowerLimits.Add(OwnerChannel.Axes[i].LowerLimit);
                    upperLimits.Add(OwnerChannel.Axes[i].UpperLimit);
                }
            }

            //X轴公用横梁时
            if (IsXUseCommonBeam)
            {
                GetGroupAxisLimit(AxisGroupType.GroupX, XSafeSpace, ref lowerLimits, ref upperLimits, UseCommonDeamDirX, isGroupContolMod);
            }

            //Y轴公用横梁时
            if (IsYUseCommonBeam)
            {
                GetGroupAxisLimit(AxisGroupType.GroupY, YSafeSpace, ref lowerLimits, ref upperLimits, UseCommonDeamDirY, isGroupContolMod);
            }

            // Every channel axis is written back, including axes in no group, and only after both
            // the X and Y passes have run.
            for (int i = 0; i < OwnerChannel.Axes.Length; i++)
            {
                OwnerChannel.Axes[i].ActiveUpperLimit = upperLimits[i];
                OwnerChannel.Axes[i].ActiveLowerLimit = lowerLimits[i];
            }
        }

        /// <summary>
        /// For each adjacent pair in the group, bounds one axis by the other's current position,
        /// but never beyond that axis's configured limit. Direction 0 gives the later axis lower =
        /// pos(earlier) − HomeOffset(later) + safeSpace and the earlier axis upper = pos(later) +
        /// HomeOffset(later) − safeSpace. Example: earlier at 100, later at 200, HomeOffset 500,
        /// safeSpace 50 give later lower = max(−350, LowerLimit) and earlier upper = min(650,
        /// UpperLimit). Direction 1 swaps which bound each axis receives.
        /// </summary>
        private void GetGroupAxisLimit(AxisGroupType groupIndex, double safeSpace, ref List<double> lowerLimits, ref List<double> upperLimits, int useCommonDeamDir, bool isGroupContolMod)
        {
            // Returns when the group is absent, so a machine without a Y group skips the Y pass.
            if (!AxesGroup.ContainsKey((int)groupIndex))
            {
                return;
            }
            List<MultiAxes> axisGroup = AxesGroup[(int)groupIndex];
            int count = axisGroup.Count;
            // A single-axis group has no neighbour, so there is nothing to bound.
            if (count <= 1)
            {
                return;
            }
            //激活轴限位：活动轴位置 +/- 非活动轴原点偏置 +/- 安全间距
            for (int i = 0; i < count; i++)
            {
                int activeAxisIndex = axisGroup[i].ChAxisIndex;
                if (i + 1 < count)
                {
                    int inactibeAxisIndexAfter = axisGroup[i + 1].ChAxisIndex;
                    if (useCommonDeamDir == 0)
                    {
                        lowerLimits[inactibeAxisIndexAfter] = Math.Max(OwnerChannel.Axes[activeAxisIndex].Position - axisGroup[i + 1].HomeOffset + safeSpace, OwnerChannel.Axes[axisGroup[i + 1].ChAxisIndex].LowerLimit);
                    }
                    else if (useCommonDeamDir == 1)
                    {
                        upperLimits[inactibeAxisIndexAfter] = Math.Min(-axisGroup[i + 1].HomeOffset + OwnerChannel.Axes[activeAxisIndex].Position - safeSpace, OwnerChannel.Axes[axisGroup[i + 1].ChAxisIndex].UpperLimit);
                    }
                }
                if (i - 1 >= 0)
                {
                    int inactibeAxisIndexBefore = axisGroup[i - 1].ChAxisIndex;
                    if (useCommonDeamDir == 0)
                    {
                        upperLimits[inactibeAxisIndexBefore] = Math.Min(OwnerChannel.Axes[activeAxisIndex].Position + axisGroup[i].HomeOffset - safeSpace, OwnerChannel.Axes[axisGroup[i - 1].ChAxisIndex].UpperLimit);
                    }
                    else if (useCommonDeamDir == 1)
                    {
                        lowerLimits[inactibeAxisIndexBefore] = Math.Max(OwnerChannel.Axes[activeAxisIndex].Position + axisGroup[i].HomeOffset + safeSpace, OwnerChannel.Axes[axisGroup[i - 1].ChAxisIndex].LowerLimit);
                    }
                }
            }

            // Group control mode may then release the bounds between axes of a jointly activated
            // run.
            getGroupContolModAxisLimit(groupIndex, ref lowerLimits, ref upperLimits, useCommonDeamDir, isGroupContolMod);

            for (int i = 0; i < count; i++)
            {
                //上下限保护
                int activeAxisIndex = axisGroup[i].ChAxisIndex;
                // Keeps upper ≥ lower for group members: if a neighbour pushed upper to 80 while
                // lower is 120, upper becomes 120. The axis then has no room to move instead of an
                // inverted range.
                upperLimits[activeAxisIndex] = Math.Max(upperLimits[activeAxisIndex], lowerLimits[activeAxisIndex]);
            }
        }

        /// <summary>
        /// Acts only when the global multi-axis multi-Z flag is true and the relevant control mode
        /// is 2: jog or increment in group mode, handwheel otherwise. It scans the group for runs
        /// of consecutive Activated entries; flags [T,T,F,T,T,T] give runs 0–1 and 3–5. Each run of
        /// two or more entries goes to updateAxisLimitByGroupContol.
        /// </summary>
        private void getGroupContolModAxisLimit(AxisGroupType groupIndex, ref List<double> lowerLimits, ref List<double> upperLimits, int useCommonDeamDir, bool isGroupContolMod)
        {
            List<MultiAxes> axisGroup = AxesGroup[(int)groupIndex];
            int count = axisGroup.Count;

            if (!this.phoenixGetObject<bool>("Phoenix.G.Ch0.MultiZManagers.IsMulitAxisMulitZ"))
            {
                return;
            }

            if (isGroupContolMod)
            {
                if (this.phoenixGetObject<int>("Phoenix.G.Ch0.MultiZManagers.JogControlMode") != 2 && this.phoenixGetObject<int>("Phoenix.G.Ch0.MultiZManagers.IncreaseControlMode") != 2)
                {
                    return;
                }
            }
            else
            {
                if (this.phoenixGetObject<int>("Phoenix.G.Ch0.MultiZManagers.HWControlMode") != 2)
                {
                    return;
                }
            }

            //取当前轴组合模式轴首和轴尾
            int first = -1;
            int last = -1;
            for (int i = 0; i < count; i++)
            {
                if (axisGroup[i].Activated)
                {
                    if (first == -1)
                    {
                        first = i;
                    }
                    last = i;
                }
                else
                {
                    // A run of one activated axis (last equals first) is not passed on; its
                    // neighbour bounds stay.
                    if (first > -1 && last > -1 && last > first)
                    {
                        updateAxisLimitByGroupContol(first, last, axisGroup, ref lowerLimits, ref upperLimits);
                    }
                    first = -1;
                    last = -1;
                }
            }
            // Closes a run that reaches the end of the list.
            if (first > -1 && last > -1 && last > first)
            {
                updateAxisLimitByGroupContol(first, last, axisGroup, ref lowerLimits, ref upperLimits);
            }
        }

        /// <summary>
        /// Restores the configured upper limit of every run member but the last and the configured
        /// lower limit of every member but the first. This removes the bounds between members,
        /// while the run's outer ends keep their neighbour bounds. For run 3–5: upper is reset on 3
        /// and 4, lower on 5 and 4.
        /// </summary>
        private void updateAxisLimitByGroupContol(int first, int last, List<MultiAxes> axisGroup, ref List<double> lowerLimits, ref List<double> upperLimits)
        {
            for (int i = first; i < last; i++)
            {
                int activeAxisIndex = axisGroup[i].ChAxisIndex;
                // When IsMoveDisableX is true the reset happens without the activation check;
                // within a run found by the caller every entry is activated anyway.
                if (this.phoenixGetObject<bool>("Phoenix.G.Ch0.MultiZManagers.IsMoveDisableX"))
                {
                    upperLimits[activeAxisIndex] = OwnerChannel.Axes[activeAxisIndex].UpperLimit;
                }
                else if (axisGroup[i].Activated && axisGroup[i + 1].Activated)
                {
                    upperLimits[activeAxisIndex] = OwnerChannel.Axes[activeAxisIndex].UpperLimit;
                }
            }
            for (int i = last; i > first; i--)
            {
                int activeAxisIndex = axisGroup[i].ChAxisIndex;
                if (this.phoenixGetObject<bool>("Phoenix.G.Ch0.MultiZManagers.IsMoveDisableX"))
                {
                    lowerLimits[activeAxisIndex] = OwnerChannel.Axes[activeAxisIndex].LowerLimit;
                }
                else if (axisGroup[i].Activated && axisGroup[i - 1].Activated)
                {
                    lowerLimits[activeAxisIndex] = OwnerChannel.Axes[activeAxisIndex].LowerLimit;
                }
            }
        }

        #region 通用

        /// <summary>
        /// Reads a value from the Phoenix object tree. A missing path or a value of another type
        /// yields default(T), so absent mode settings read as 0 and absent flags as false, failing
        /// every "== 2" or flag check.
        /// </summary>
        private T phoenixGetObject<T>(string path)
        {
            object obj;
            if (Obledex.Phoenix.Framework.Phoenix.TryGetObject(path, out obj) && obj is T) return (T)obj;
            return default(T);
        }

        #endregion
    }
}
