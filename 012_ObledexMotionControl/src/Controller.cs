/*
 * Builds request structures with an FNAP header and passes them to DeviceIoControl to configure
 * the spruce adapter, the bus servo FIFOs and per-axis position-error detection. Pointers the
 * driver returns are stored for the other Controller members. Also moves length-prefixed packages
 * into and out of the native app-info and system-info ring buffers used by Update.
 */
using System;
using System.IO;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Device;
using Device.Applications;
using Obledex.Phoenix;
using Obledex.Phoenix.LogService;

namespace Obledex.MotionControl
{
    public partial class Controller : IDisposable
    {
        #region ======================= 以下代码是解密后的代码和封装 ========================
        internal unsafe bool WriteAppInfo(byte[] package, byte nPnnId = 6)
        {
            // package[0] is the package length including itself, and it must be 3 to 253. The copy
            // puts nPnnId in front; for example {5,a,b,c,d} becomes {6,5,a,b,c,d} and 6 bytes are
            // written.
            var length = package[0];
            if (length < 3 || length > 253) throw new Exception("App命令长度不正确");
            var pBuffer = m_pDcmdAppInfoBuffer;
            var newPackage = new byte[1 + package[0]];
            newPackage[0] = nPnnId;
            Array.Copy(package, 0, newPackage, 1, package[0]);
            fixed (byte* pPackage = newPackage)
                return pBuffer->Write(pPackage, package[0] + 1);
        }

        internal unsafe bool ReadSysInfo(ref byte[] package)
        {
            var pBuffer = m_pUcmdSysInfoBuffer;
            // An empty buffer returns false, which ends Update's drain loop; a count of 1 or 2
            // throws. The caller's array must be large enough for a package.
            if (pBuffer->GetCount() <= 0) return false;
            if (pBuffer->GetCount() < 3) throw new Exception("Sys响应长度不正确");
            fixed (byte* pPackage = package)
                return pBuffer->ReadPackage(pPackage);
        }

        internal unsafe bool WriteSysInfo(byte[] package)
        {
            var length = package[0];
            // Unlike WriteAppInfo, a bad length returns false instead of throwing, and the package
            // is written as is, with no id prefix.
            if (length < 3 || length > 253) return false;
            var pBuffer = m_pDcmdSysInfoBuffer;
            fixed (byte* pPackage = package)
                return pBuffer->Write(pPackage, package[0]);
        }
        #endregion

        /// <summary>
        /// 配置顶层 adapter-controller
        /// </summary>
        public unsafe byte* ConfigureSpruce()
        {
            // Targets the fixed node "AdapterBus.Controller0" and returns the spruce map pointer
            // filled in by the driver.
            FNAP_SPRUCE_DEVICE fnap;
            fnap = default(FNAP_SPRUCE_DEVICE);
            FNAP_HEADER.Initialize(out fnap.Header, sizeof(FNAP_HEADER), sizeof(FNAP_SPRUCE_DEVICE),
                   "AdapterBus.Controller0", "FnapSpruceConfigure");
            Owner.Owner.Owner.DeviceIoControl(&fnap.Header);
            return fnap.SpruceMap;
        }

        /// <summary>
        /// 配置底层adapter-bus-servo
        /// </summary>
        /// <param name="nSizeofNccmdFifo"></param>
        /// <param name="isReconnect"></param>
        public unsafe void ConfigureBusServo(byte nSizeofNccmdFifo, bool isReconnect = false)
        {
            // FIFO sizes below 10 are rejected. After the call, a null FIFO pointer is accepted
            // only when the driver reports a size of zero for it; otherwise an IOException is
            // thrown.
            if (nSizeofNccmdFifo < 10) throw new ArgumentOutOfRangeException("控制器脉冲缓冲区大小设置值过小");
            FNAP_BUSSERVO_CONFIGURE fnap;
            fnap = default(FNAP_BUSSERVO_CONFIGURE);
            FNAP_HEADER.Initialize(out fnap.Header, sizeof(FNAP_BUSSERVO_CONFIGURE), sizeof(FNAP_BUSSERVO_CONFIGURE), FnapName, "FnapBusServoConfigure");
            fnap.nSizeofNccmdFifo = nSizeofNccmdFifo;
            fnap.IsReconnect = isReconnect;
            Owner.Owner.Owner.DeviceIoControl(&fnap.Header);
            m_pBusDownFifo = fnap.pBusDownFifo;
            if (m_pBusDownFifo == IntPtr.Zero && fnap.nSizeofBusDownFifo != 0) throw new IOException();
            m_pBusUpFifo = fnap.pBusUpFifo;
            if (m_pBusUpFifo == IntPtr.Zero && fnap.nSizeofBusUpFifo != 0) throw new IOException();
        }

        public unsafe void ConfigureErrorDetect(ErrorDetect ed, int axisIndex)
        {
            // On non-physical devices nothing is configured and the per-axis pointers stay unset.
            if (!Owner.Owner.Owner.IsPhysicalDevice)
                return;
            FNAP_POSITION_ERROR_CONFIGURE fnap;
            fnap = default(FNAP_POSITION_ERROR_CONFIGURE);
            FNAP_HEADER.Initialize(out fnap.Header, sizeof(FNAP_POSITION_ERROR_CONFIGURE),
                sizeof(FNAP_POSITION_ERROR_CONFIGURE), FnapName, "FnapPositionErrorConfigure");
            fnap.nAxisIndex = axisIndex;
            fnap.errDetect.KpNumerator = ed.KpNumerator;
            fnap.errDetect.KpDenominator = ed.KpDenominator;
            fnap.errDetect.IdleCycles = ed.IdleCycles;
            fnap.errDetect.Numerator = ed.Numerator;
            fnap.errDetect.Denominator = ed.Denominator;
            fnap.errDetect.SteadyError = ed.SteadyError;
            fnap.errDetect.DynError = ed.DynError;
            fnap.errDetect.LostError = ed.LostError;
            Owner.Owner.Owner.DeviceIoControl(&fnap.Header);
            // These pointers are what GetPErrStatus and SetPErrEnable dereference for this axis,
            // so the arrays must already have an entry at axisIndex.
            m_pStatus[axisIndex] = (IntPtr)fnap.pnStatus;
            m_pEnable[axisIndex] = (IntPtr)fnap.pbEnable;
        }
    }
}
