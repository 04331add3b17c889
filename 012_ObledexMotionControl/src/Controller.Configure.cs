using System;
using System.Runtime.InteropServices;

namespace Obledex.MotionControl
{
    public partial class Controller
    {
        /// <summary>
        /// Asks the driver for this controller's blocks: the controller block, the port memory, the command and
        /// information rings and the state flags, with the type name, version and port map ciphers.
        /// </summary>
        private unsafe void Configure()
        {
            FNAP_CONTROLLER_CONFIGURE fnap;
            fnap = default(FNAP_CONTROLLER_CONFIGURE);
            FNAP_HEADER.Initialize(out fnap.Header, sizeof(FNAP_HEADER), sizeof(FNAP_CONTROLLER_CONFIGURE), FnapName, "FnapControllerConfigure");
            Owner.Owner.Owner.DeviceIoControl(&fnap.Header);
            m_pControllerSW = fnap.pController;
            m_pInPortAttributes = fnap.pInPortAttributes;
            m_nInPortAttributesLength = fnap.nInPortAttributesLength;
            BitPortInAttr = fnap.pBitPortInAttr;
            BitPortOutAttr = fnap.pBitPortOutAttr;
            AnalogIn = fnap.pAnalogIn;
            AnalogOut = fnap.pAnalogOut;
            m_pSynOutMap = fnap.pSynOutMap;
            m_pSendPulse = fnap.pSendPulse;
            m_pSkipInfo = fnap.pSkipInfo;
            m_pMotionBuffer = fnap.pMotionBuffer;
            m_pFeedbackBuffer = fnap.pFeedbackBuffer;
            m_pUcmdSysInfoBuffer = fnap.pUcmdSysInfoBuffer;
            m_pDcmdSysInfoBuffer = fnap.pDcmdSysInfoBuffer;
            m_pUcmdAppInfoBuffer = fnap.pUcmdAppInfoBuffer;
            m_pDcmdAppInfoBuffer = fnap.pDcmdAppInfoBuffer;
            m_pnExpectedWaitingNccmdCount = fnap.pnExpectedWaitingNccmdCount;
            m_pnCustomMonData = fnap.pnCustomMonData;
            m_pnLastSendPulseSN = fnap.pnLastSendPulseSN;
            isOnline = fnap.pbOnline;
            isExCtrl = fnap.pbExCtrl;
            hasGotInMap = fnap.pbHasGotInMap;
            feedBackEffictive = fnap.pbFeedBackEffictive;
            enableSendTotal = fnap.pbEnableSendTotal;
            NumofAxis = fnap.nNumofAxis;
            m_pStatus = new IntPtr[NumofAxis];
            m_pEnable = new IntPtr[NumofAxis];
            m_strTypeName = new string(fnap.szTypeName);
            m_strVersionInfo = new string(fnap.szVersionInfo);
            m_strInMapCipher = new string(fnap.szInMapCipher);
            m_strOutMapCipher = new string(fnap.szOutMapCipher);
        }

        /// <summary>
        /// Asks the driver for the monitor up FIFO; it stays null when the driver has none.
        /// </summary>
        private unsafe void ConfigureMonitorUp()
        {
            FNAP_MONITORUP_CONFIGURE fnap;
            fnap = default(FNAP_MONITORUP_CONFIGURE);
            FNAP_HEADER.Initialize(out fnap.Header, sizeof(FNAP_HEADER), sizeof(FNAP_MONITORUP_CONFIGURE), FnapName, "FnapMonitorUpConfigure");
            Owner.Owner.Owner.DeviceIoControl(&fnap.Header);
            m_pMonitorUpFifo = fnap.pMonitorUpFifo;
        }

        /// <summary>
        /// Returns false when the buffer is empty. Fewer than 3 bytes pending is treated as a
        /// corrupt response, as in ReadSysInfo. package must be large enough for the largest package.
        /// </summary>
        internal unsafe bool ReadAppInfo(ref byte[] package)
        {
            var pBuffer = m_pUcmdAppInfoBuffer;
            if (pBuffer->GetCount() <= 0) return false;
            if (pBuffer->GetCount() < 3) throw new Exception("App响应长度不正确");
            fixed (byte* pPackage = package)
                return pBuffer->ReadPackage(pPackage);
        }

        /// <summary>
        /// Removes the apps (disposing those that are disposable) and frees the local block of a Spruce controller.
        /// </summary>
        public unsafe void Dispose()
        {
            Owner.Owner.appThread.appSynchronizationContext.Send(state =>
            {
                foreach (var app in Apps)
                    (app as IDisposable)?.Dispose();
                Apps.Clear();
            }, null);
            if (isSpruceDevice && m_pControllerSW != null)
            {
                Marshal.FreeHGlobal((IntPtr)m_pControllerSW);
                m_pControllerSW = null;
            }
        }
    }
}
