/*
 * Central project object for the woodworking UI: it exposes properties and methods that the UI and
 * Lua scripts read or set. When the runtime reports launch, it registers project Lua functions
 * once. The IsPC, IsNK300 and IsTouchScreen setters wire the input-window factories, keyboard
 * popups and touch behaviour for the hardware in use, so the order in which they are set decides
 * which factory wins. Other members read the channel and auto objects looked up in the
 * constructor, write a registry policy value, queue a dialog call on the UI thread, and raise
 * HoldEscKey3s when Esc is held for three seconds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Reflection;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Input;
using System.Windows.Shell;
using ToolLifeManagement;
using UISource;
using Obledex.Phoenix.LogService;
using Obledex.Phoenix.Log;
using Obledex.Phoenix.MotionControl.Channel.Motions;
using static Obledex.Phoenix.UI.Interactions.Scripts;
using Obledex.Phoenix.Wood.UI.Controls;

namespace PhoenixWood.Project
{
    /// <summary>
    /// 主项目
    /// </summary>
    [Export]
    public class Project
    {
        private static Project instance;

        private readonly Obledex.Phoenix.MotionControl.Channel.Channel ch0;
        private readonly Auto auto;

        /// <summary>
        /// 单例模式 获得项目实例
        /// <value>
        /// 项目实例
        /// </value>
        /// </summary>
        public static Project Instance
        {
            get
            {
                // The instance is created on first access; the constructor is public, so the
                // exported instance and this one need not be the same object.
                return instance ?? (instance = new Project());
            }
        }

        /// <summary>
        /// 语言选择的ViewModel
        /// </summary>
        public LanguageChoiseViewModel LanguageList { get; private set; } = new LanguageChoiseViewModel();

        /// <summary>
        /// 构造函数
        /// </summary>
        public Project()
        {
            // Both lookups use "as", so a missing or differently typed object leaves the field
            // null; State checks for that, while LoadFile uses auto directly.
            ch0 = Obledex.Phoenix.Framework.Phoenix.GetObject("Phoenix.G.Ch0") as Obledex.Phoenix.MotionControl.Channel.Channel;
            auto = Obledex.Phoenix.Framework.Phoenix.GetObject("Phoenix.G.Ch0.Auto") as Auto;

            //启动完成 lua函数添加
            Obledex.Phoenix.Framework.Runtime.Instance.Launched += (s, e) =>
            {
                // Registration waits for Launched; the isRegisterFunction guard makes later calls
                // do nothing.
                RegisterFunction();
            };

            //软件加密 新建工程校验
            Authorize.Instance.CheckProjectCreate();
        }

        #region 交互接口

        /// <summary>
        /// 加载Nc文件 并执行取指令动作
        /// </summary>
        /// <value>
        /// 加载文件路径
        /// </value>
        public string LoadFile
        {
            set
            {
                // If the authorization check rejects the path, the value is ignored and auto is
                // not touched.
                if(!Authorize.Instance.CheckLoadFile(value))
                {
                    return;
                }
                auto.LoadFile = value;
            }
        }

        #endregion

        #region Lua函数定义

        /// <summary>
        /// 是否已注册项目的Lua函数
        /// </summary>
        private bool isRegisterFunction;

        /// <summary>
        /// 注册项目Lua函数
        /// </summary>
        public void RegisterFunction()
        {
            if (isRegisterFunction)
            {
                return;
            }

            // The method is looked up by its name string, so renaming CreateEllipseDXF breaks this
            // registration without a compile error.
            Lua.RegisterFunction("CLR.CreateEllipseDXF", null, typeof(Project).GetMethod("CreateEllipseDXF"));
            // the array/mirror generator's and the lead-line presets' Lua functions (AdvProcessGenerator.Generate, LeadLine.GetLeadLineString)
            AdvProcessGenerator.Instance.Initialize();
            LeadLineViewModel.Instance.Initialize();

            // The flag is set only after all three steps finish; if one throws, the next call runs
            // every step again.
            isRegisterFunction = true;
        }

        #endregion //Lua函数定义

        // 硬件类型
        private bool isPC;
        private bool isNK300;
        private bool isTouchScreen;

        /// <summary>
        /// 是否pc硬件平台
        /// </summary>
        public bool IsPC
        {
            get { return isPC; }
            set
            {
                isPC = value;
                // Removing before adding keeps a single subscription if the property is set true
                // more than once; setting it false removes nothing.
                if (true == value)
                {
                    // The two ControlsInput types use different context types, and the method
                    // group picks the GetWindowSetting overload that fits each delegate.
                    ControlsInput.WindowSetting -= GetWindowSetting;
                    ControlsInput.WindowSetting += GetWindowSetting;

                    Obledex.Phoenix.UI.Controls.ControlsInput.WindowSetting -= GetWindowSetting;
                    Obledex.Phoenix.UI.Controls.ControlsInput.WindowSetting += GetWindowSetting;
                    ToolLifeStatistics.ShowSoftKeyBoradPopup -= ShowSoftKeyBoradPopup;
                    ToolLifeStatistics.ShowSoftKeyBoradPopup += ShowSoftKeyBoradPopup;
                }
            }
        }
        /// <summary>
        /// 是否300智能电主轴
        /// </summary>
        public bool IsNK300
        {
            get { return isNK300; }
            set
            {
                isNK300 = value;
                if (true == value)
                {
                    // Assigning null drops every earlier factory, including one IsPC added. A
                    // multicast delegate that returns a value runs every handler and yields the
                    // last one's result, so a factory added later by IsPC or IsTouchScreen would
                    // still run and its window would be the one returned.
                    ControlsInput.WindowSetting = null;
                    ControlsInput.WindowSetting += (c) =>
                    {
                        return new LuaInputMain_300(c);
                    };

                    Obledex.Phoenix.UI.Controls.ControlsInput.WindowSetting = null;
                    Obledex.Phoenix.UI.Controls.ControlsInput.WindowSetting += (c) =>
                    {
                        return new LuaInputMain_ui300(c);
                    };


                    // Each true assignment adds another Activated handler, but
                    // MainWindow_Activated rewires its own handlers with remove-then-add, so
                    // repeats do not stack key handlers.
                    System.Windows.Application.Current.Activated += CurrentWindow_Activated;
                    FDialogNoEsc.SetFDialogNoEsc();
                }

            }
        }
        /// <summary>  
        /// 是否触屏
        /// </summary>
        public bool IsTouchScreen
        {
            get { return isTouchScreen; }
            set
            {
                isTouchScreen = value;
                if (true == value)
                {
                    ControlsInput.WindowSetting -= GetWindowSetting;
                    ControlsInput.WindowSetting += GetWindowSetting;

                    Obledex.Phoenix.UI.Controls.ControlsInput.WindowSetting -= GetWindowSetting;
                    Obledex.Phoenix.UI.Controls.ControlsInput.WindowSetting += GetWindowSetting;
                    ToolLifeStatistics.ShowSoftKeyBoradPopup -= ShowSoftKeyBoradPopup;
                    ToolLifeStatistics.ShowSoftKeyBoradPopup += ShowSoftKeyBoradPopup;

                    // MonitorView uses the third GetWindowSetting overload, which ignores the
                    // soft-keyboard setting.
                    MonitorView.WindowSetting -= GetWindowSetting;
                    MonitorView.WindowSetting += GetWindowSetting;

                    //解决上下feedback会进入OnManipulationBoundaryFeedback弹性效果 禁止滑动时到达边界时会回弹
                    EventManager.RegisterClassHandler(typeof(System.Windows.Controls.ScrollViewer), System.Windows.Controls.ScrollViewer.ManipulationBoundaryFeedbackEvent,
                        new EventHandler<ManipulationBoundaryFeedbackEventArgs>((sender, e) => { e.Handled = true; }));
                }
            }
        }


        /// <summary>
        /// 获取输入窗口
        /// </summary>
        private static Window GetWindowSetting(InputDataContext c)
        {
            // With soft-keyboard input on, the custom input window is used; otherwise the standard
            // Lua input window for this context type is used.
            if (SoftKeyBoradManager.Instance.UseSoftKeyBoradInput)
            {
                return new CustomizeInputWindow(c);
            }

            return new Obledex.Phoenix.Wood.UI.Controls.LuaInputMain(c);
        }

        private static Window GetWindowSetting(Obledex.Phoenix.UI.Controls.InputDataContext c)
        {
            if (SoftKeyBoradManager.Instance.UseSoftKeyBoradInput)
            {
                return new CustomizeInputWindow(c);
            }
            return new Obledex.Phoenix.UI.Controls.LuaInputMain(c);
        }

        private static MonitorOptionSelectDlgBase GetWindowSetting(List<UISource.SelectOption> options, int currentOption)
        {
            return new MonitorOptionSelectDlg_Common(options, currentOption);
        }

        /// <summary>
        /// 显示关闭键盘的弹框
        /// </summary>
        /// <param name="sender">按钮</param>
        private static void ShowSoftKeyBoradPopup(bool isOpen, FrameworkElement sender)
        {
            if (isOpen)
            {
                // The popup always opens with the numeric layout, anchored to the sender.
                SoftKeyBoradPopup.Open(sender, KeyBoardType.NUM);
            }
            else
            {
                SoftKeyBoradPopup.Close();
            }
        }


        #region 设置界面

        /// <summary>
        /// 升级软件
        /// </summary>
        /// <value>升级zip包</value>
        public string UpdateSoftware { set { UpdateProcess.Update = value; } }

        /// <summary>
        /// 计算机信息
        /// </summary>
        /// <value>计算机信息</value>
        public ComputerInfo ComputerInfo { get { return ComputerInfo.Instance; } }

        #endregion

        #region 事件处理Lua函数接口

        /// <summary>
        /// 机床状态信息
        /// <value>机床状态信息</value>
        /// </summary>
        public int State
        {
            get
            {
                // A missing channel or auto object reports 0 instead of throwing.
                if (null == ch0 || null == auto)
                {
                    return 0;
                }

                int channelState = (int)ch0.State;

                if (auto.IsSimulation == false)
                {
                    return channelState;
                }

                // In simulation the channel state is offset by 20, so a channel state of 3 reads
                // as 23 and Lua can tell simulation from real running.
                return simulationBasicState + channelState;
            }
        }

        private const int simulationBasicState = 20;


        /// <summary>
        /// 设置选择加工弹框
        /// </summary>
        public int ChoseMachiningDialog
        {
            set
            {
                // -1 means no dialog; any other value is passed unchanged to the Lua function.
                if (value != -1)
                {
                    Task.Delay(200).ContinueWith((_) =>
                    {
                        // The continuation runs on a thread-pool thread after the 200 ms delay, so
                        // the Lua call is sent back to the UI dispatcher.
                        System.Windows.Application.Current.Dispatcher.Invoke(() => Lua.CallFunction("Panel.ChoseMachiningDialog", value));
                    });
                }

            }
        }

        /// <summary>
        /// 是否清除启动菜单
        /// </summary>
        /// <value>设置是否清除启动菜单</value>
        public bool ClearStartMachineStart
        {
            set
            {
                if (true == value)
                {
                    //清空rum设置
                    WriteRegistryKey(Microsoft.Win32.Registry.CurrentUser, "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Policies\\System", "Shell", "", false, Microsoft.Win32.RegistryValueKind.Unknown);
                }
            }
        }

        /// <summary>
        /// 往注册表某个地址写入值 请放到新线程调用
        /// </summary>
        /// <param name="node">根基点</param>
        /// <param name="address">基于node的地址</param>
        /// <param name="key">写入的键</param>
        /// <param name="value">写入的值</param>
        /// <param name="isFlush">是否刷盘</param>
        /// <param name="valueKind">值类型</param>
        private static void WriteRegistryKey(Microsoft.Win32.RegistryKey node, string address, string key, string value, bool isFlush = false, Microsoft.Win32.RegistryValueKind valueKind = Microsoft.Win32.RegistryValueKind.Unknown)
        {
            var cuNode = node;
            // CreateSubKey opens the key, creating it if needed, with write access.
            var cuUSelfTestNode = cuNode.CreateSubKey(address);
            // With RegistryValueKind.Unknown the registry type is inferred from the value, which
            // is a string type for these string arguments.
            cuUSelfTestNode.SetValue(key, value, valueKind);
            if (isFlush)
            {
                cuUSelfTestNode.Flush();
                cuNode.Flush();
            }

            cuUSelfTestNode.Close();
            // This also closes the root key passed in as node.
            cuNode.Close();
        }

        #endregion /// 事件处理Lua函数接口

        #region 中断3s判断
        /// <summary>
        /// Raised once for each Esc press held for three seconds.
        /// </summary>
        public event EventHandler HoldEscKey3s;

        private bool isEnableEsc3sTimer = false; //当前是否激活计时器
        /// <summary>
        /// A System.Timers.Timer raises Elapsed on a thread-pool thread, so HoldEscKey3s handlers
        /// do not run on the UI thread.
        /// </summary>
        private Timer esc3sTimer = new Timer(3000);

        private void CurrentWindow_Activated(object sender, EventArgs e)
        {
            MainWindow_Activated(sender, e);
        }

        private void MainWindow_Activated(object sender, EventArgs e)
        {
            try
            {
                // Activation resets the flag so a press that started before focus was lost can
                // start the timer again.
                isEnableEsc3sTimer = false;
                esc3sTimer.Elapsed -= Esc3sTimer_Elapsed;
                esc3sTimer.Elapsed += Esc3sTimer_Elapsed;


                // Remove-then-add keeps one handler each, however often the window is activated.
                Application.Current.MainWindow.PreviewKeyDown -= MainWindow_PreviewKeyDown;
                Application.Current.MainWindow.PreviewKeyDown += MainWindow_PreviewKeyDown;

                Application.Current.MainWindow.PreviewKeyUp -= MainWindow_PreviewKeyUp;
                Application.Current.MainWindow.PreviewKeyUp += MainWindow_PreviewKeyUp;
                Application.Current.MainWindow.ShowActivated = true;
            }
            catch (Exception)
            {

            }
        }

        private void MainWindow_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Releasing Esc before three seconds stops the timer, so the event does not fire.
            if ((e.Key == Key.Escape) && e.IsUp)
            {
                esc3sTimer.Stop();
                isEnableEsc3sTimer = false;
            }
        }

        private void MainWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Auto-repeat key-downs are ignored, and the flag keeps a running timer from being
            // restarted, so the three seconds count from the first press.
            if ((e.Key == Key.Escape) && e.IsDown && (!e.IsRepeat))
            {
                if (isEnableEsc3sTimer == false)
                {
                    // AutoReset false makes the timer fire once per start.
                    esc3sTimer.AutoReset = false;
                    isEnableEsc3sTimer = true;
                    esc3sTimer.Start();
                }
            }
        }

        private void Esc3sTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Subscribers get null EventArgs; the timer is then stopped and the flag cleared so
            // the next press can start it again.
            HoldEscKey3s?.Invoke(this, null);
            esc3sTimer.Stop();
            isEnableEsc3sTimer = false;
        }
        #endregion


        /// <summary>
        /// Registered for Lua as CLR.CreateEllipseDXF; any exception is logged as a warning with a
        /// localized prefix and returned as false instead of reaching the script.
        /// </summary>
        public static bool CreateEllipseDXF(string dxfPath, double centerX, double centerY, double major, double minor)
        {
            try
            {
                return DxfFileService.CreateEllipse(dxfPath, centerX, centerY, major, minor);
            }
            catch (Exception e)
            {
                Obledex.Phoenix.LogService.Log.Warning(Obledex.Phoenix.Localization.Localizer.LS("PhoenixWood.CreateDxfFileFailed", "生成dxf文件失败:") + e.Message);
                return false;
            }
        }


        /// <summary>
        /// 激活主窗口
        /// </summary>
        public bool MainWindowActive
        {
            set
            {
                if (true == value)
                {
                    // Without an application or main window, the request is ignored.
                    if (null != Application.Current && null != Application.Current.MainWindow)
                    {
                        Application.Current.MainWindow.Activate();
                    }
                }
            }
        }
    }
}
