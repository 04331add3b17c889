/*
 * Validates the program files that are loaded and watches the connected device and axis limits
 * while the application runs. CheckLoadFile runs three file checks in order and returns false on
 * the first failure. CheckProjectCreate attaches handlers to the application's MajorTimer Tick
 * event, so each check repeats on every tick. The device checks detach themselves once the device
 * reports OK, and kill the process on a mismatch. The velocity clamp stays attached, and the
 * stored limit is shared with its handler. The nested CheckDeviceInfo pulls a two-character device
 * code and a controller name out of device strings with regular expressions.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using Obledex.Phoenix.DeviceManager;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.LogService;
using Obledex.Phoenix.Localization;
using Obledex.Phoenix.MotionControl.Channel;
using Obledex.Phoenix.MotionControl.Core;
using Phoenix = Obledex.Phoenix.Framework.Phoenix;

namespace PhoenixWood.Project
{
    using Runtime = Obledex.Phoenix.Framework.Runtime;
    public class Authorize
    {
        #region Field

        /// <summary>
        /// Created lazily on first read of Instance and shared by every caller after that.
        /// </summary>
        private static Authorize instance;

        #endregion

        #region Property

        public static Authorize Instance => instance ?? (instance = new Authorize());

        #endregion

        #region Public Method

        /// <summary>
        /// A path that does not exist passes. Because of the &amp;&amp; chain, only the first
        /// failing check logs its warning and the later checks do not run.
        /// </summary>
        public bool CheckLoadFile(string path)
        {
            if (!File.Exists(path))
            {
                return true;
            }

            return CheckCCD(path) && CheckENGDisabled(path) && CheckFileSize(path);
        }

        /// <summary>
        /// Written by CheckProjectCreate and read by CheckMaxVelocityXYZ on each tick. The clamp is
        /// only attached when this value is positive.
        /// </summary>
        private double maxVelocityXYZ;
        /// <summary>
        /// Subscribes tick handlers, so it must run before any of these checks take effect. The
        /// CheckLD3E and DivideAxis handlers depend on table flags.
        /// </summary>
        public void CheckProjectCreate()
        {
            Runtime.Instance.Application.MajorTimer.Tick += CheckCH;
            if (CNC.GetTableValue<bool>("CNC.IsLD3E"))
            {
                Runtime.Instance.Application.MajorTimer.Tick += CheckLD3E;
            }

            // The table value is divided by 60 before it is stored, so a table value of 6000 gives
            // a limit of 100.
            maxVelocityXYZ = CNC.GetTableValue<double>("CNC.MaxVelocityXYZ") / 60;
            if (maxVelocityXYZ > 0)
            {
                Runtime.Instance.Application.MajorTimer.Tick += CheckMaxVelocityXYZ;
            }

            if (DivideAxis.Instance.HasDivideAxis)
            {
                Runtime.Instance.Application.MajorTimer.Tick += DivideAxis.Instance.CheckDivide;
            }
        }

        #endregion

        #region Private Method

        private bool CheckCCD(string path)
        {
            if (CNC.SysType == CNC.CNCSysType.CCD)
            {
                if (Path.GetExtension(path)?.ToLower() == ".eng")
                {
                    Log.Warning(Localizer.LS("PhoenixWood.CCDisNotSupportENG", "CCD软件不支持ENG，请联系开发商！"));
                    return false;
                }
            }

            return true;
        }
        private bool CheckENGDisabled(string path)
        {
            if (CNC.GetTableValue<bool>("CNC.ENGDisabled"))
            {
                if (Path.GetExtension(path)?.ToLower() == ".eng")
                {
                    Log.Warning(Localizer.LS("PhoenixWood.NotSupportENG", "当前软件不支持ENG刀路！"));
                    return false;
                }
            }

            return true;
        }

        private bool CheckFileSize(string path)
        {
            // A value of zero or less turns the size limit off, and the file is never opened.
            int size = CNC.GetTableValue<int>("CNC.FileSize");
            if (size > 0)
            {
                long length = 0;
                using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
                {
                    length = stream.Length;
                }

                // The limit is counted in mebibytes: a size of 10 allows up to 10485760 bytes.
                if (length > size * 1024 * 1024)
                {
                    Log.Warning(string.Format(Localizer.LS("PhoenixWood.FileSizeTooLarge", "文件过大，不能超过{0}M！"), size));
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Only the two named results end the polling. DEVICE_NULL, DEVICENO_EMPTY and
        /// DEVICE_LAMDA_EMPTY leave the handler attached, so the check runs again on the next tick.
        /// </summary>
        private void CheckCH(object o, EventArgs e)
        {
           var result = CheckDeviceInfo.CheckCH(Phoenix.GetObject("Phoenix.G.DeviceManager") as DeviceManager);
            if (result == CheckDeviceInfo.DeviceResult.DEVICE_CH_LD3SLD3E_UNMATCH)
            {
                MessageBox.Show(string.Format(Localizer.LS("PhoenixWood.OnlySupport", "当前软件仅支持{0}!"), "Lamda3s/Lamda3e"), "NcStudio", MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.OK, MessageBoxOptions.ServiceNotification);
                Process.GetCurrentProcess().Kill();
            }
            else if (result == CheckDeviceInfo.DeviceResult.DEVICE_OK)
            {
                Runtime.Instance.Application.MajorTimer.Tick -= CheckCH;
            }
        }

        /// <summary>
        /// Follows the same pattern as CheckCH, but every device must match, not only those with
        /// the code "CH".
        /// </summary>
        private void CheckLD3E(object o, EventArgs e)
        {
            var result = CheckDeviceInfo.CheckLD3E(Phoenix.GetObject("Phoenix.G.DeviceManager") as DeviceManager);
            if (result == CheckDeviceInfo.DeviceResult.DEVICE_MulitXZ_LD3E_UNMATCH)
            {
                MessageBox.Show(string.Format(Localizer.LS("PhoenixWood.OnlySupport", "当前软件仅支持{0}!"), "Lamda3e/Lamda3d"), "NcStudio", MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.OK, MessageBoxOptions.ServiceNotification);
                Process.GetCurrentProcess().Kill();
            }
            else if (result == CheckDeviceInfo.DeviceResult.DEVICE_OK)
            {
                Runtime.Instance.Application.MajorTimer.Tick -= CheckLD3E;
            }
        }

        /// <summary>
        /// Does nothing unless channel 0 is Ready. Axes whose AxisNameType is 0, 1 or 2 are only
        /// lowered to the limit and never raised.
        /// </summary>
        private void CheckMaxVelocityXYZ(object o, EventArgs e)
        {
            if(Phoenix.G.Ch0.State != ChannelState.Ready) return;
            for (int i = 0; i < Axes.Instance.Length; i++)
            {
                var axis = Axes.Instance[i];
                var axisNameType = CNC.GetTableValue<int>(string.Format("CNC.Axes[{0}].AxisNameType", i));
                if (axisNameType == 0 || axisNameType == 1 || axisNameType == 2)  // X/Y/Z
                {
                    if (axis.MaxVelocity > maxVelocityXYZ)
                    {
                        axis.MaxVelocity = maxVelocityXYZ;
                    }
                }
            }
        }
        #endregion

        #region Inner Class

        /// <summary>
        /// Turns DeviceManager data into a DeviceResult. The enum's nonzero values say which step
        /// failed.
        /// </summary>
        internal class CheckDeviceInfo
        {
            public enum DeviceResult
            {
                DEVICE_OK = 0,
                DEVICE_NULL = 1,
                DEVICENO_EMPTY = 2,
                DEVICE_LAMDA_EMPTY = 3,
                DEVICE_CH_LD3SLD3E_UNMATCH = 4,
                DEVICE_MulitXZ_LD3E_UNMATCH = 5
            }
            private static bool GetDeviceNo(DeviceManager device, out string deviceNo, out DeviceResult deviceResult)
            {
                deviceNo = string.Empty;
                deviceResult = DeviceResult.DEVICE_OK;
                if (device == null)
                {
                    deviceResult = DeviceResult.DEVICE_NULL;
                    return false;
                }
                // The greedy first .* pushes the capture as far right as it can, so the group
                // takes the two characters after the hyphen that still has two hyphens after it.
                // For example "A-B-CHx-D-E" yields "CH".
                var matchs = Regex.Matches(device.Device.RegInfo.DeviceNo, @"^.*-.*-(.{2}).*-.*-.*");
                deviceNo = matchs.Count>0? matchs[0]?.Groups[1]?.Value:null;
                if (string.IsNullOrEmpty(deviceNo))
                {
                    deviceResult = DeviceResult.DEVICENO_EMPTY;
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Does not test device for null. The public checks call GetDeviceNo first, and that
            /// returns early on null.
            /// </summary>
            private static bool GetLamda(DeviceManager device,out string lamda, out DeviceResult deviceResult)
            {
                // Captures the text after "[MC:" up to the last "(" in the string, for example
                // "x[MC:LD3E(1)" gives "LD3E".
                var matchs = Regex.Matches(device.DeviceInfo, @"^.*\[MC:(.*)\(.*");
                lamda = matchs.Count > 0 ? matchs[0]?.Groups[1]?.Value : null;
                deviceResult = DeviceResult.DEVICE_OK;
                if (string.IsNullOrEmpty(lamda))
                {
                    deviceResult = DeviceResult.DEVICE_LAMDA_EMPTY;
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Only a device whose code is exactly "CH" is compared. Its controller name must then
            /// equal "LD3S" or "LD3E" exactly, and any other device code returns DEVICE_OK.
            /// </summary>
            internal static DeviceResult CheckCH(DeviceManager device)
            {
                if(!GetDeviceNo(device, out var deviceNo, out var result)) return result;
                if (deviceNo == "CH")
                {
                    if (!GetLamda(device, out var lamda, out result)) return result;
                    if (lamda != "LD3S" && lamda != "LD3E")
                    {
                        return DeviceResult.DEVICE_CH_LD3SLD3E_UNMATCH;
                    }
                }
                return DeviceResult.DEVICE_OK;
            }

            internal static DeviceResult CheckLD3E(DeviceManager device)
            {
                if (!GetDeviceNo(device, out var deviceNo, out var result)) return result;
                if (!GetLamda(device, out var lamda, out result)) return result;
                // This is a substring test, so any name containing "LD3E" or "LD3D" passes.
                if (!lamda.Contains("LD3E") && !lamda.Contains("LD3D"))
                {
                    return DeviceResult.DEVICE_MulitXZ_LD3E_UNMATCH;
                }
                return DeviceResult.DEVICE_OK;
            }

        }
        #endregion
    }
}
