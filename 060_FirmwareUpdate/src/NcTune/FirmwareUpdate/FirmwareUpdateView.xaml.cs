/*
 * Hooks the firmware update screen into the workbench. The view builds its view model from the
 * ManualFirmwareUpdate singleton, the channels and an error code map. The menu item is enabled
 * only when every channel is in AxsBrkChn or EmgcStopped, and Run brings the pad with the matching
 * class name to the front. The pad builds the view once, on first access to Control, after filling
 * the error code map from the add-in's "ErrorCode." entries, and returns the cached view after
 * that.
 */
using GalaSoft.MvvmLight;
using Obledex.MotionControl;

namespace NcTune.FirmwareUpdate
{
    /// <summary>
    /// FirmwareUpdateView.xaml 的交互逻辑
    /// </summary>
    public partial class FirmwareUpdateView : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FirmwareUpdateView"/> class.
        /// </summary>
        /// <param name="chs">The CHS.</param>
        /// <param name="errorList">The error list.</param>
        public FirmwareUpdateView(Channels chs, System.Collections.Generic.Dictionary<string, string> errorList)
        {
            // The same singleton update list is used by every view built here.
            ControllerApp.ManualFirmwareUpdate firmwareUpdate = ControllerApp.ManualFirmwareUpdate.Instance;
            var vm = new FirmwareUpdateViewModel(chs, firmwareUpdate, errorList);
            // The view model is set before InitializeComponent so bindings from the XAML find it
            // as soon as they load.
            DataContext = vm;
            InitializeComponent();
        }
    }

    /// <summary>
    /// FirmwareUpdate菜单类
    /// </summary>
    public class FirmwareUpdateMenuItem : ICSharpCode.Core.AbstractCheckableMenuCommand
    {
        /// <summary>
        /// Read once when the menu item is created; a null value keeps the menu disabled.
        /// </summary>
        private readonly Channels channels = NcTune.Delegate.ChannelManager.Channels;

        /// <summary>
        /// Gets a value indicating whether菜单是否可以被点击.
        /// 所有通道都处于准备状态，菜单才能点击
        /// </summary>
        public override bool IsEnabled
        {
            get
            {
                if (channels == null)
                {
                    return false;
                }

                // Any channel in another state disables the menu; with zero channels the loop does
                // not run and the menu is enabled.
                for (int i = 0; i < channels.Count; i++)
                {
                    if (channels[i].State != ChannelState.AxsBrkChn && channels[i].State != ChannelState.EmgcStopped)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        /// <inheritdoc />
        /// <summary>
        /// 菜单点击事件
        /// </summary>
        public override void Run()
        {
            foreach (ICSharpCode.SharpDevelop.PadDescriptor pad in ICSharpCode.SharpDevelop.SD.Workbench.PadContentCollection)
            {
                // Class 与 pad 的名称空间加名字
                if (pad.Class == "NcTune.FirmwareUpdate.FirmwareUpdatePad")
                {
                    pad.BringPadToFront();
                }
            }
        }
    }

    /// <summary>
    /// 固件升级 Pad
    /// </summary>
    public class FirmwareUpdatePad : ICSharpCode.SharpDevelop.Workbench.AbstractPadContent
    {
        private readonly Channels channels = NcTune.Delegate.ChannelManager.Channels;

        /// <summary>
        /// Filled once from add-in data; its keys are error names and its values are resource keys.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<string, string> errorList =
            new System.Collections.Generic.Dictionary<string, string>();

        private FirmwareUpdateView view;

        /// <inheritdoc />
        /// <summary>
        /// Gets the control.每次打开菜单时调用，重载前需要缓存
        /// </summary>
        /// <value>The control.</value>
        public override object Control
        {
            get
            {
                // The view is created on the first call only, so later openings reuse the same
                // view and view model.
                if (view == null)
                {
                    // 从 addin 里获取错误码配置
                    if (errorList.Count == 0)
                    {
                        System.Collections.Generic.Dictionary<string, string> addInData = PadDescriptor.Codon.AddIn.DataContext;
                        string errorCodeStart = "ErrorCode.";
                        if (System.Linq.Enumerable.Any(addInData, o => o.Key.StartsWith(errorCodeStart)))
                        {
                            foreach (System.Collections.Generic.KeyValuePair<string, string> item in addInData)
                            {
                                if (item.Key.StartsWith(errorCodeStart) && !errorList.ContainsKey(item.Key))
                                {
                                    // The "ErrorCode." prefix is removed, so an entry
                                    // "ErrorCode.OverTime" is stored under "OverTime", matching
                                    // the enum name the entity looks up.
                                    errorList.Add(item.Key.Remove(0, errorCodeStart.Length), item.Value);
                                }
                            }
                        }
                    }
                    view = new FirmwareUpdateView(channels, errorList);
                }

                return view;
            }
        }
    }
}
