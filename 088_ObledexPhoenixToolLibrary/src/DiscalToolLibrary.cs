/*
 * Drives a disc tool magazine: it tracks which tool sits at the change position and moves the disc
 * by absolute, relative or homing requests. Settings are read from persistence when the object is
 * built, and Initialize must then be given the Lua configuration so the device adapter is
 * available for moves on a physical device. Each move turns on a direction output and hands a
 * port-check request to the adapter's DiskTool. It blocks until the checker signals, then updates
 * ToolNo from the counted steps or the origin signal. The M814–M816 setters run these moves one at
 * a time under syncLocker, and their Async twins run them on a background task guarded by
 * IsWorking.
 */
namespace Obledex.Phoenix.ToolLibrary
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using LuaNet;
    using Obledex.Phoenix.DeviceManager;
    using Obledex.Phoenix.Framework;
    using Obledex.Phoenix.Localization;
    using Obledex.Phoenix.LogService;
    using DataManager = Obledex.Phoenix.Framework.DataManager;

    /// <summary>
    /// 圆盘刀库类。
    /// </summary>
    public class DiscalToolLibrary : ISerializableObject
    {
        #region << 私有字段 >>

        // 异步锁
        private readonly object asynclocker = new object();
        // synclocker
        private readonly object syncLocker = new object();
        // 容量
        private int capacity = 8;
        // 反转延时
        private int ccwDelay;
        // 反转端口
        private string ccwPort = String.Empty;
        // 正转延时
        private int cwDelay;
        // 数刀信号超时
        private int countToolOverTime = 5000;
        /// <summary>
        /// Port read for count signals when LogicCountToolPort is empty; it may contain '#', which
        /// is expanded to "Phoenix.G." before use.
        /// </summary>
        private string countToolPort = String.Empty;
        // 正转端口
        private string cwPort = String.Empty;
        // 设备适配器
        private DeviceManager deviceAdapter;
        // 预期的反转端口值
        private bool expectedCCWPortValue = true;
        // 预期的数刀端口值
        private bool expectedCountToolPortValue = true;
        // 预期的正转端口值
        private bool expectedCWPortValue = true;
        // 预期的原点信号端口值
        private bool expectedOriginPortValue = true;
        // 是否已经初始化
        private bool initialized;
        // 是否正在回原点
        private bool isBackingOrigin;
        // 是否正在反转
        private bool isCCWing;
        // 是否正在正转
        private bool isCWing;
        // 是否成功
        private bool isSuccessed;
        // 是否正在工作
        private bool isWorking;
        // 反转延时
        private int originCCWDelay;
        // 正转延时
        private int originCWDelay;
        // 原点信号超时
        private int originOverTime;
        // 原点信号端口
        private string originPort = String.Empty;
        // 起始刀具号
        private int startToolNo = 1;
        // 刀具号
        private int toolNo = 1;

        #endregion

        #region << 构造 | 析构 >>

        /// <summary>
        /// 圆盘刀库类默认构造器。
        /// </summary>
        public DiscalToolLibrary()
        {
            // The default instance takes the bare setting name, loads its persisted parameters,
            // and only then registers itself under that name.
            Name = SETTING_NAME;
            Load = true;
            DataManager.DynManager.RegisteDynInstance(SETTING_NAME, this);
        }

        /// <summary>
        /// 圆盘刀库类构造器。
        /// </summary>
        /// <param name="index">指定实例索引。</param>
        public DiscalToolLibrary(Int32 index)
        {
            // Indexed instances get the index appended to the setting name, e.g. index 2 gives
            // "DiscalToolLibrary2", and register under that composed Name.
            Name = SETTING_NAME + index.ToString();
            Load = true;
            DataManager.DynManager.RegisteDynInstance(Name, this);
        }

        #endregion << 构造 | 析构 >>

        #region << 公开属性 >>

        /// <summary>
        /// 获得或设置刀库容量。
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Param.ToolCapacity, 刀库容量}")]
        [Attr("Desc", "${LS:Param.DescToolCapacity, 刀库容量。}")]
        [Attr("Tag", "Manufacturer")]
        [Attr("Check", "{ LE = 1, GE = 20 }")]
        public Int32 Capacity
        {
            // Capacity is the number of slots on the disc. It is the modulus for the wrap-around
            // arithmetic in RelativeChangeTool and decides which direction is shorter in
            // AbsoluteChangeTool.
            get { return capacity; }
            set
            {
                // Negative values are ignored without logging, so the previous capacity stays in
                // effect.
                if (value < 0)
                    return;
                capacity = value;
            }
        }

        /// <summary>
        /// 获得或设置反转延时。
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Param.CCWDelay, 刀盘反转延时}")]
        [Attr("Desc", "${LS:Param.DescCCWDelay, 刀盘反转延时。}")]
        [Attr("Tag", "Manufacturer")]
        [Attr("Unit", "ms")]
        [Attr("Check", "{ LE = 0, GE = 20000 }")]
        public Int32 CCWDelay
        {
            get { return ccwDelay; }
            set
            {
                // A negative delay is dropped silently and the old value is kept; the same pattern
                // guards every numeric setter below.
                if (value < 0)
                    return;
                ccwDelay = value;
            }
        }

        /// <summary>
        /// 获得或设置反向字逻辑端口名。
        /// </summary>
        public String LogicCCWPort { get; set; }

        /// <summary>
        /// 获得或设置数刀信号发送的字逻辑端口名。
        /// </summary>
        public String LogicCountToolPort { get; set; }

        /// <summary>
        /// 获得或设置数刀信号发送的超时时间。
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Param.CountToolOverTime, 数刀信号超时时间}")]
        [Attr("Desc", "${LS:Param.DescCountToolOverTime, 数刀信号超时时间。}")]
        [Attr("Tag", "Manufacturer")]
        [Attr("Unit", "ms")]
        [Attr("Check", "{ LE = 0, GE = 20000 }")]
        public Int32 CountToolOverTime
        {
            // Passed as the checker's TimeOut for each relative move; the checker reports error -2
            // when it expires.
            get { return countToolOverTime; }
            set
            {
                if (value < 0)
                    return;
                countToolOverTime = value;
            }
        }

        /// <summary>
        /// 获得或设置数刀信号发送的端口值。
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Param.CountToolPort, 数刀信号端口}")]
        [Attr("Desc", "${LS:Param.DescCountToolPort, 数刀信号端口。}")]
        [Attr("Tag", "Manufacturer")]
        public String CountToolPort
        {
            get { return countToolPort; }
            set { countToolPort = value; }
        }

        /// <summary>
        /// 获得或设置正向字逻辑端口名。
        /// </summary>
        public String LogicCWPort { get; set; }

        /// <summary>
        /// 获得或设置正转延时。
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Param.CWDelay, 刀盘正转延时}")]
        [Attr("Desc", "${LS:Param.DescCWDelay, 刀盘正转延时。}")]
        [Attr("Tag", "Manufacturer")]
        [Attr("Unit", "ms")]
        [Attr("Check", "{ LE = 0, GE = 20000 }")]
        public Int32 CWDelay
        {
            // Used as ResetDelay for forward moves, i.e. how long the checker waits before
            // resetting the direction output.
            get { return cwDelay; }
            set
            {
                if (value < 0)
                    return;
                cwDelay = value;
            }
        }

        /// <summary>
        /// 获得或设置反转端口预期值。
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Param.ExpectedCCWPortValue, 刀盘反转端口预期值}")]
        [Attr("Desc", "${LS:Param.DescExpectedCCWPortValue, 刀盘反转端口预期值。}")]
        [Attr("Tag", "Manufacturer")]
        public Boolean ExpectedCCWPortValue
        {
            // This is the value written to the reverse output port while the disc turns
            // counter-clockwise.
            get { return expectedCCWPortValue; }
            set { expectedCCWPortValue = value; }
        }

        /// <summary>
        /// 获得或设置数刀信号预期值。
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Param.ExpectedCountToolPortValue, 数刀信号端口预期值}")]
        [Attr("Desc", "${LS:Param.DescExpectedCountToolPortValue, 数刀信号端口预期值。}")]
        [Attr("Tag", "Manufacturer")]
        public Boolean ExpectedCountToolPortValue
        {
            // The level the checker counts as one tool-count pulse.
            get { return expectedCountToolPortValue; }
            set { expectedCountToolPortValue = value; }
        }

        /// <summary>
        /// 获得或设置正转端口预期值。
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Param.ExpectedCWPortValue, 刀盘正转端口预期值}")]
        [Attr("Desc", "${LS:Param.DescExpectedCWPortValue, 刀盘正转端口预期值。}")]
        [Attr("Tag", "Manufacturer")]
        public Boolean ExpectedCWPortValue
        {
            get { return expectedCWPortValue; }
            set { expectedCWPortValue = value; }
        }

        /// <summary>
        /// 获得或设置原点信号端口预期值。
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Param.ExpectedOriginPortValue, 刀盘原点信号端口预期值}")]
        [Attr("Desc", "${LS:Param.DescExpectedOriginPortValue, 刀盘原点信号端口预期值。}")]
        [Attr("Tag", "Manufacturer")]
        public Boolean ExpectedOriginPortValue
        {
            // The level on OriginPort that Relocate treats as reaching home.
            get { return expectedOriginPortValue; }
            set { expectedOriginPortValue = value; }
        }

        /// <summary>
        /// 获得是否正在回原点(ReLoacte)。
        /// </summary>
        public Boolean IsBackingOrigin
        {
            get { return isBackingOrigin; }
            private set { isBackingOrigin = value; }
        }

        /// <summary>
        /// 获得刀盘是否正在反转。
        /// </summary>
        public Boolean IsCCWing
        {
            get { return isCCWing; }
            private set { isCCWing = value; }
        }

        /// <summary>
        /// 获得刀盘是否正在正转。
        /// </summary>
        public Boolean IsCWing
        {
            get { return isCWing; }
            private set { isCWing = value; }
        }

        /// <summary>
        /// 获得是否上次操作已经成功。
        /// </summary>
        public Boolean IsSuccessed
        {
            get { return isSuccessed; }
            private set { isSuccessed = value; }
        }

        /// <summary>
        /// 获得是否正在工作(异步)。
        /// </summary>
        public Boolean IsWorking
        {
            get { return isWorking; }
            private set { isWorking = value; }
        }

        /// <summary>
        /// 绝对换刀操作(同步)，对应GST8M+中的M814
        /// </summary>
        public Int32 M814
        {
            set
            {
                // A second synchronous caller blocks here until the running move ends. IsSuccessed
                // is cleared first so that any failed path leaves it false. The direction flags
                // set inside the move are cleared afterwards.
                lock (syncLocker)
                {
                    IsSuccessed = false;
                    AbsoluteChangeTool(value);
                    IsCCWing = false;
                    IsCWing = false;
                }
            }
        }

        /// <summary>
        /// 绝对换刀操作(异步)，对应GST8M+中的M814
        /// </summary>
        public Int32 M814Async
        {
            set
            {
                // The setter returns at once; callers learn the outcome only by polling IsWorking
                // and IsSuccessed. LongRunning suits the move because it blocks on a wait handle.
                Task.Factory.StartNew(() =>
                {
                    lock (asynclocker)
                    {
                        // If another async move is already running, this request is dropped
                        // without any message.
                        if (IsWorking)
                            return;
                        // The flag is tested and set under asynclocker, so two tasks cannot both
                        // pass the check.
                        IsWorking = true;
                    }
                    try
                    {
                        M814 = value;
                    }
                    finally
                    {
                        // Cleared in finally so an exception in the move does not leave the
                        // magazine marked busy forever.
                        IsWorking = false;
                    }
                },
                                      TaskCreationOptions.LongRunning);
            }
        }

        /// <summary>
        /// 相对换刀操作(同步)，对应GST8M+中的M815
        /// </summary>
        public int M815
        {
            set
            {
                // The value is a signed step count. Positive values turn the disc forward and
                // negative values turn it in reverse.
                lock (syncLocker)
                {
                    IsSuccessed = false;
                    RelativeChangeTool(value);
                    IsCCWing = false;
                    IsCWing = false;
                }
            }
        }

        /// <summary>
        /// 相对换刀操作(异步)，对应GST8M+中的M815
        /// </summary>
        public int M815Async
        {
            set
            {
                Task.Factory.StartNew(() =>
                {
                    lock (asynclocker)
                    {
                        if (IsWorking)
                            return;
                        IsWorking = true;
                    }
                    try
                    {
                        // Runs the synchronous M815 path, so this task also waits on syncLocker
                        // behind any synchronous caller.
                        M815 = value;
                    }
                    finally
                    {
                        IsWorking = false;
                    }
                },
                                      TaskCreationOptions.LongRunning);
            }
        }

        /// <summary>
        /// 重定位换刀操作(同步)，对应GST8M+中的M816
        /// </summary>
        public Int32 M816
        {
            set
            {
                // The value names the tool that sits at the origin position. Relocate turns
                // forward only, so both IsBackingOrigin and IsCWing are cleared afterwards.
                lock (syncLocker)
                {
                    IsSuccessed = false;
                    Relocate(value);
                    IsBackingOrigin = false;
                    IsCWing = false;
                }
            }
        }

        /// <summary>
        /// 重定位换刀操作(异步)，对应GST8M+中的M816
        /// </summary>
        public Int32 M816Async
        {
            set
            {
                Task.Factory.StartNew(() =>
                {
                    lock (asynclocker)
                    {
                        if (IsWorking)
                            return;
                        IsWorking = true;
                    }
                    try
                    {
                        M816 = value;
                    }
                    finally
                    {
                        IsWorking = false;
                    }
                },
                                      TaskCreationOptions.LongRunning);
            }
        }

        /// <summary>
        /// 获得最大刀具号。
        /// </summary>
        public Int32 MaxToolNo
        {
            // For example, with StartToolNo 1 and Capacity 8 the valid tools are 1 to 8.
            get { return StartToolNo + Capacity - 1; }
        }

        /// <summary>
        /// 获得最小刀具号。
        /// </summary>
        public Int32 MinToolNo
        {
            get { return StartToolNo; }
        }

        /// <summary>
        /// 获得或设置名称。
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 获得或设置原点延时。
        /// </summary>
        public int OriginCCWDelay
        {
            get { return originCCWDelay; }
            set
            {
                // Used as the reset delay of the forward output during Relocate.
                if (value < 0)
                    return;
                originCCWDelay = value;
            }
        }

        /// <summary>
        /// 获得或设置原点延时。
        /// </summary>
        public int OriginCWDelay
        {
            get { return originCWDelay; }
            set
            {
                if (value < 0)
                    return;
                originCWDelay = value;
            }
        }

        /// <summary>
        /// 获得或设置原点信号超时。
        /// </summary>
        public int OriginOverTime
        {
            get { return originOverTime; }
            set
            {
                // Passed as the checker timeout while waiting for the origin signal.
                if (value < 0)
                    return;
                originOverTime = value;
            }
        }

        /// <summary>
        /// 获得或设置圆盘原点信号端口值。
        /// </summary>
        public string OriginPort
        {
            // Used as-is by Relocate, without the '#' expansion applied to the other ports.
            get { return originPort; }
            set { originPort = value; }
        }

        /// <summary>
        /// 获得或设置起始刀具号。
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Param.StartToolNo, 起始刀具号}")]
        [Attr("Desc", "${LS:Param.DescStartToolNo, 起始刀具号。}")]
        [Attr("Tag", "Manufacturer")]
        [Attr("Check", "{ LE = 1, GE = 20 }")]
        public int StartToolNo
        {
            get { return startToolNo; }
            set
            {
                if (value < 0)
                {
                    // Only negative values are rejected here. The value and toolNo both stay
                    // unchanged.
                    Log.Error(Localizer.LS("ToolLibrary.StartNoError", "起始刀具号必须大于零!"));
                    return;
                }
                startToolNo = value;
                // Writing the field directly moves the current tool to the new start. This skips
                // the ToolNo range check and does not raise ToolNoChanged.
                toolNo = value;
            }
        }

        /// <summary>
        /// 获得或设置刀盘刀具号。
        /// </summary>
        [Dyn]
        [Attr("Name", "${LS:Param.DiscalToolNo, 刀盘刀具号}")]
        [Attr("Desc", "${LS:Param.DescDiscalToolNo, 刀盘刀具号。}")]
        [Attr("Tag", "Manufacturer")]
        [Attr("Check", "{ LE = 1, GE = 20 }")]
        public Int32 ToolNo
        {
            get { return toolNo; }
            set
            {
                // Values outside [StartToolNo, MaxToolNo] are logged and discarded. The tracked
                // tool number then keeps its previous value.
                if (value < StartToolNo)
                {
                    Log.Error(Localizer.LS("ToolLibrary.ToolNoErrorSmallerThanStartNo", "刀盘刀具号必须大于等于起始刀具号！"));
                    return;
                }

                if (value > MaxToolNo)
                {
                    Log.Error(Localizer.LS("ToolLibrary.ToolNoErrorBiggerThanMaxNo", "刀盘刀具号必须小于等于最大刀具号！"));
                    return;
                }

                toolNo = value;
                // Subscribers are notified only after a value is accepted, and they receive null
                // event args.
                if (ToolNoChanged != null)
                    ToolNoChanged(this, null);
            }
        }

        /// <summary>
        /// 刀具号改变后触发的事件
        /// </summary>
        public event EventHandler ToolNoChanged;

        #endregion << 公开属性 >>

        #region ISerializableObject 成员

        /// <summary>
        /// 从持久化存储中读取参数。
        /// </summary>
        public bool Load
        {
            set
            {
                // Assigning false does nothing. Assigning true replaces the current parameter
                // values with the ones read back from PresistenceService.
                if (!value)
                    return;

                SerializationContext.GetContext(this).Deserialize(PresistenceService.Load(this));
            }
        }

        /// <summary>
        /// 保存所有参数到持久化存储中。
        /// </summary>
        public bool Save
        {
            set
            {
                if (!value)
                    return;

                // Serializes the current parameter values through the object's
                // SerializationContext and hands the result to PresistenceService.
                SerializationContext context = SerializationContext.GetContext(this);
                PresistenceService.Save(this, context.Serialize());
            }
        }

        #endregion

        /// <summary>
        /// M814圆盘刀盘刀库换刀
        /// </summary>
        /// <param name="targetToolNo">绝对刀具号。</param>
        public Boolean AbsoluteChangeTool(Int32 targetToolNo)
        {
            // The target must be a real slot number. Out-of-range requests are logged and no
            // movement is attempted.
            if (targetToolNo < MinToolNo || targetToolNo > MaxToolNo)
            {
                Log.Error(String.Format(Localizer.LS("ToolLibrary.ChangeToolRangeError", "换刀刀具号范围必须在[{0}, {1}]内！"), MinToolNo, MaxToolNo));
                return false;
            }

            // 计算相对刀具号，正转或反转更近
            Int32 deltaToolNo = targetToolNo - ToolNo;
            // The shorter way round is chosen. With Capacity 8 and ToolNo 2, target 7 gives delta
            // 5, and since 5 > 4 the call becomes 5 - 8 = -3 (three steps reverse). From 7 to 2,
            // delta -5 becomes 3 steps forward. A delta of exactly 4 is kept as forward.
            return RelativeChangeTool(Math.Abs(deltaToolNo) <= Capacity/2 ? deltaToolNo : deltaToolNo - (deltaToolNo > 0 ? 1 : -1)*Capacity);
        }

        /// <summary>
        /// 圆盘刀盘刀库初始化。
        /// </summary>
        public Boolean Initialize(NLua lua)
        {
            // A null interpreter throws, while a second call after success returns false and
            // leaves the existing adapter in place.
            if (lua == null)
                throw new InvalidOperationException(Localizer.LS("ToolLibrary.ToolLibraryParamInvalid", "圆盘刀库初始化参数无效！"));

            if (initialized)
                return false;

            // The configuration must contain a table named DiscalToolLibrary, whose
            // DeviceAdapterPath entry is looked up as "DiscalToolLibrary.DeviceAdapterPath".
            if (!NLua.IsLuaTable(lua[SETTING_NAME]))
                throw new Exception(String.Format(Localizer.LS("ToolLibrary.CanNotGetToolLibraryInfo", "未找到圆盘刀库配置信息！")));

            object devicePath = lua[String.Format("{0}.{1}", SETTING_NAME, DEVICE_ADAPTER_PATH)];

            if (devicePath == null)
                throw new InvalidOperationException(Localizer.LS("ToolLibrary.CanNotFindInitDevicePath", "未找到圆盘刀库初始化设备适配器路径！"));

            // The cast throws InvalidCastException when the configured entry is not a string.
            if (String.IsNullOrEmpty((string) devicePath))
                throw new Exception(Localizer.LS("ToolLibrary.DevicePathInvalid", "圆盘刀库设备适配器路径无效！"));

            // The path is resolved to a DeviceManager through the 'as' cast, which yields null for
            // any other object type. Initialization is still marked complete in that case.
            deviceAdapter = Phoenix.GetObject((string) devicePath) as DeviceManager;

            initialized = true;
            return true;
        }

        /// <summary>
        /// M815圆盘刀盘刀库换刀
        /// </summary>
        /// <param name="rotateTime">相对刀具号。</param>
        /// <returns>如果操作成功则返回True。</returns>
        public bool RelativeChangeTool(int rotateTime)
        {
            // 如果没有实际的进行换刀则直接更改刀具号
            object deviceIsPhysical = Phoenix.GetObject("Phoenix.G.Device0.IsPhysicalDevice");
            // A non-physical device drives no port: ToolNo moves by rotateTime around the disc
            // (e.g. Capacity 8, 2 by -3 gives 7) and success is reported. If the object is
            // missing or not a bool, the device is treated as physical.
            if (deviceIsPhysical is bool && (bool) deviceIsPhysical == false)
            {
                // The sum gets Capacity added before the final modulo because C# % keeps the
                // dividend's sign. Traced: (2 - 1 + (-3 % 8 = -3) + 8) % 8 = 6, plus StartToolNo 1
                // gives 7.
                ToolNo = (ToolNo - StartToolNo + rotateTime%Capacity + Capacity)%Capacity + StartToolNo;
                IsSuccessed = true;
                return true;
            }

            // On a physical device, zero steps succeeds without touching any port.
            if (rotateTime == 0)
            {
                IsSuccessed = true;
                return true;
            }
            // IOMapping translates each logic port name to the configured port string. Both
            // lookups happen before the direction is known.
            string cwPort = Phoenix.G.IOMapping[LogicCWPort];

            string ccwPort = Phoenix.G.IOMapping[LogicCCWPort];

            if (rotateTime > 0)
            {
                // 换刀结果为正转，需要设置正转逻辑端口
                Phoenix.SetObject(LogicCWPort, true);
            }
            else
            {
                // 换刀结果为反转，需要设置反转逻辑端口
                Phoenix.SetObject(LogicCCWPort, true);
            }

            // The direction's logic output is already on at this point, so the empty-port error
            // path switches it back off before returning.
            string portName = rotateTime > 0 ? cwPort.Replace("#", "Phoenix.G.") : ccwPort.Replace("#", "Phoenix.G.");
            if (String.IsNullOrEmpty(portName))
            {
                Log.Error(String.Format(Localizer.LS("ToolLibrary.DirPortValueIsNull", "{0}转端口值为空！"), rotateTime > 0 ? Localizer.LS("ToolLibrary.ForwardDir", "正") : Localizer.LS("ToolLibrary.ReverseDir", "反")));
                Phoenix.SetObject(rotateTime > 0 ? LogicCWPort : LogicCCWPort, false);
                return false;
            }

            // 配置端口检测
            Boolean expectPortValue = rotateTime > 0 ? ExpectedCWPortValue : ExpectedCCWPortValue;
            Int32 delay = rotateTime > 0 ? CWDelay : CCWDelay;
            Int32 rotateTimeAbsolute = Math.Abs(rotateTime);

            // 配置端口检测
            String checkPort;
            // The count signal comes from the logic-mapped port when a logic name is configured.
            // Otherwise the raw CountToolPort setting is used.
            if (String.IsNullOrEmpty(LogicCountToolPort))
            {
                checkPort = CountToolPort;
            }
            else
            {
                checkPort = Phoenix.G.IOMapping[LogicCountToolPort];
            }

            // 设置检测端口参数
            var setPortPara = new CheckPortPara
            {
                CheckPort = checkPort.Replace("#", "Phoenix.G."),
                ExpectTimes = rotateTimeAbsolute,
                CheckValue = ExpectedCountToolPortValue,
                TimeOut = CountToolOverTime,
                SetPort = portName,
                SetValue = expectPortValue,
                ResetDelay = delay
            };

            // 端口检测结果
            CheckResult result;
            using (var finishEvent = new ManualResetEvent(false))
            {
                // InitiatePortChecker fills result and takes finishEvent, which it signals when it
                // stops. This thread then waits with no timeout of its own and relies on the
                // checker's TimeOut for a bound. The IsCWing/IsCCWing flags are raised only once
                // the checker has started.
                if (deviceAdapter.DiskTool.InitiatePortChecker(setPortPara, finishEvent, out result))
                {
                    // 当前正在进行换刀操作中旋转
                    if (rotateTime > 0)
                    {
                        IsCWing = true;
                    }
                    else
                    {
                        IsCCWing = true;
                    }

                    // 等待端口检测完成
                    finishEvent.WaitOne();
                }
                else
                {
                    Log.Error(Localizer.LS("ToolLibrary.ChangingToolInitiateError", "换刀过程初始化信息失败！"));
                    // If the checker cannot be started, only the output for the chosen direction
                    // is cleared. ToolNo stays unchanged.
                    Phoenix.SetObject(rotateTime > 0 ? LogicCWPort : LogicCCWPort, false);
                    return false;
                }
            }

            // 无论检测成功与否都关闭逻辑端口
            try
            {
                // Both logic outputs are cleared whatever the outcome. Any exception here is
                // swallowed so the counted steps are still applied to ToolNo.
                Phoenix.SetObject(LogicCWPort, false);
                Phoenix.SetObject(LogicCCWPort, false);
            }
            catch
            {
            }

            // 改变刀具号
            Int32 actualTimes = result.ActualTimes;
            Int32 errorCode = result.ErrorCode;
            Int32 tempToolNo = ToolNo;
            // ToolNo follows the steps actually counted, even when errorCode reports a failure.
            // With Capacity 8, forward from 7 by 3 gives 10, which wraps to 2. Reverse from 2 by 3
            // gives 2 + 8 - 3 = 7. Reverse with 0 counted gives 10, which wraps back to 2.
            if (rotateTime > 0)
            {
                // 正转
                tempToolNo += actualTimes%Capacity;
            }
            else
            {
                // 反转
                tempToolNo += Capacity - actualTimes%Capacity;
            }

            // One subtraction is enough: the sum is at most ToolNo + Capacity, and the reverse
            // branch always adds at least 1, so it can never fall below MinToolNo.
            if (tempToolNo > MaxToolNo)
            {
                tempToolNo = tempToolNo - Capacity;
            }
            ToolNo = tempToolNo;

            // Only error code 0 sets IsSuccessed. The codes -1, -2 and -3 get specific log
            // messages, and any other code returns false silently.
            if (errorCode == 0)
            {
                IsSuccessed = true;
                return true;
            }
            if (errorCode == -1)
            {
                Log.Error(Localizer.LS("ToolLibrary.ChangeToolException", "换刀过程异常退出！"));
                return false;
            }
            if (errorCode == -2)
            {
                Log.Error(Localizer.LS("ToolLibrary.WaitForPortDelayError", "等待数刀信号超时！"));
                return false;
            }
            if (errorCode == -3)
            {
                Log.Error(Localizer.LS("ToolLibrary.ClosePortError", "延时关闭端口时检测到数刀信号！"));
                return false;
            }
            return false;
        }

        /// <summary>
        /// M816圆盘刀盘刀库换刀
        /// </summary>
        /// <param name="originToolNo">原点刀具号。</param>
        public Boolean Relocate(Int32 originToolNo)
        {
            // The argument names the tool found at the origin, so it must be a valid slot number.
            if (originToolNo < MinToolNo || originToolNo > MaxToolNo)
            {
                Log.Error(String.Format(Localizer.LS("ToolLibrary.ChangeToolRangeError", "换刀刀具号范围必须在[{0}, {1}]内！"), MinToolNo, MaxToolNo));
                return false;
            }

            if (String.IsNullOrEmpty(OriginPort))
            {
                Log.Error(Localizer.LS("ToolLibrary.ToolLibraryHomePortIsNull", "刀盘原点端口值为空！"));
                return false;
            }

            // Homing always turns forward. The checker waits for one origin pulse within
            // OriginOverTime and then resets the forward output after OriginCWDelay.
            string cwPort = Phoenix.G.IOMapping[LogicCWPort];

            // 设置检测端口参数
            var setPortPara = new CheckPortPara
            {
                CheckPort = OriginPort,
                ExpectTimes = 1,
                CheckValue = ExpectedOriginPortValue,
                TimeOut = OriginOverTime,
                SetPort = cwPort.Replace("#", "Phoenix.G."),
                SetValue = ExpectedCWPortValue,
                ResetDelay = OriginCWDelay
            };

            // 端口检测结果
            CheckResult result;
            using (var finishEvent = new ManualResetEvent(false))
            {
                // The forward and homing flags are raised only after the checker starts. On
                // failure nothing was switched on here, so nothing is reset.
                if (deviceAdapter.DiskTool.InitiatePortChecker(setPortPara, finishEvent, out result))
                {
                    // 当前正在进行换刀操作中旋转
                    IsCWing = true;
                    IsBackingOrigin = true;

                    // 等待端口检测完成
                    finishEvent.WaitOne();
                }
                else
                {
                    Log.Error(Localizer.LS("ToolLibrary.ReLocateInitiateFailer", "重定位过程初始化信息失败！"));
                    return false;
                }
            }

            // 无论检测成功与否都关闭逻辑端口
            try
            {
                // Both logic outputs are cleared whatever the homing result, and errors while
                // writing them are ignored.
                Phoenix.SetObject(LogicCWPort, false);
                Phoenix.SetObject(LogicCCWPort, false);
            }
            catch
            {
            }

            Int32 errorCode = result.ErrorCode;

            if (errorCode == 0)
            {
                // Only a successful home makes the given origin tool current. On a failed or
                // timed-out home, ToolNo keeps its previous value.
                ToolNo = originToolNo;
                IsSuccessed = true;
                return true;
            }
            if (errorCode == -1)
            {
                Log.Error(Localizer.LS("ToolLibrary.ReLocateException", "重定位过程异常退出！"));
                return false;
            }
            if (errorCode == -2)
            {
                Log.Error(Localizer.LS("ToolLibrary.WaitForHomePortDelayError", "等待刀盘原点信号超时！"));
                return false;
            }
            if (errorCode == -3)
            {
                Log.Error(Localizer.LS("ToolLibrary.ClosePortError", "延时关闭端口时检测到数刀信号！"));
                return false;
            }
            return false;
        }

        #region 私有方法

        /// <summary>
        /// Joins two parts with a dot, e.g. "A" and "B" give "A.B".
        /// </summary>
        private String CombineString(String s0, String s1)
        {
            return $"{s0}.{s1}";
        }

        #endregion

        #region << Constant >>

        /// <summary>
        /// 设备适配器路径。
        /// </summary>  
        private const string DEVICE_ADAPTER_PATH = "DeviceAdapterPath";   

        /// <summary>
        /// 圆盘刀库类的在LUA中的名字。
        /// </summary>        
        private const string SETTING_NAME = "DiscalToolLibrary";
           
        /// <summary>
        /// 路径最大长度。
        /// </summary>  
        private const int MAX_PATH_LENGTH = 100;   

        #endregion << Constant >>
    }
}
