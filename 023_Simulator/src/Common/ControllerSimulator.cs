using System;
using System.Threading;

namespace Simulator.Common
{
    /// <summary>
    /// Base of a simulated controller: the up-link to the driver (two named pipes on this
    /// machine), the control period that handles what came down and sends what goes up, and
    /// the port protection used while the up-link is down.
    /// </summary>
    public abstract class ControllerSimulator
    {
        /// <summary>
        /// Down commands (first byte of a package from the driver). The up replies share the
        /// codes of the UCMD list (UCMD_DYN_INFO = 1, UCMD_APPINFO = 6).
        /// </summary>
        public const byte DCMD_DYN_INFO = 1;
        public const byte DCMD_APPINFO = 6;
        public const byte DCMD_OUTMAP = 0x53;
        public const byte UCMD_DYN_INFO = 1;

        /// <summary>
        /// APPINFO type that carries the port protection configuration.
        /// </summary>
        public const int APPINFO_PORT_PROTECT = 19;

        /// <summary>
        /// Control period in milliseconds, and the number of periods run so far.
        /// </summary>
        protected int m_nTimerInterval = 10;
        protected long m_nTimerCount;

        protected string m_strInMap = "..\0";
        protected string m_strOutMap = "..\0";

        /// <summary>
        /// Set when the last package from the driver could not be handled.
        /// </summary>
        public bool IsError;

        public PortProtectConfig Config;

        /// <summary>
        /// The last OUTMAP package in force.
        /// </summary>
        protected byte[] m_OutMapPackage = new byte[0];

        public PipePort UpPort = new PipePort();

        /// <summary>
        /// Link to a next controller on the bus. None is simulated, so it is never connected.
        /// </summary>
        public PipePort DownPort = new PipePort();

        private Timer m_Timer;
        private int m_nInPeriod;

        /// <summary>
        /// Opens the up-link pipes "Simulator.{name}.Down" / "Simulator.{name}.Up" and starts
        /// the control period.
        /// </summary>
        public void Start(string name)
        {
            UpPort.Open("Simulator." + name);
            m_Timer = new Timer(OnTimer, null, m_nTimerInterval, m_nTimerInterval);
        }

        public void Stop()
        {
            if (m_Timer != null) m_Timer.Dispose();
            UpPort.Close();
        }

        private void OnTimer(object state)
        {
            // A period that is still running when the next one is due lets that one pass.
            if (Interlocked.Exchange(ref m_nInPeriod, 1) != 0)
            {
                return;
            }
            try
            {
                ControlPeriod();
            }
            finally
            {
                Interlocked.Exchange(ref m_nInPeriod, 0);
            }
        }

        /// <summary>
        /// One control period: handle every package the driver sent, then the controller's own
        /// period work.
        /// </summary>
        public void ControlPeriod()
        {
            m_nTimerCount++;
            byte[] package;
            while (UpPort.TryRead(out package))
            {
                bool ok;
                try
                {
                    ok = OnReceive(package);
                }
                catch (Exception)
                {
                    ok = false;
                }
                IsError = !ok;
                if (!ok)
                {
                    Interlocked.Increment(ref UpPort.m_nNumofError);
                }
            }
            OnControlPeriod();
        }

        /// <summary>
        /// Dispatches one package from the driver by its command byte.
        /// </summary>
        protected virtual bool OnReceive(byte[] package)
        {
            switch (package[0])
            {
                case DCMD_OUTMAP:
                    return OnReceive_DCMD_OUTMAP(package);
                case DCMD_APPINFO:
                    return OnReceive_DCMD_APPINFO(package);
                case DCMD_DYN_INFO:
                    return UpPort.Write(Transmit_UCMD_DYN_INFO());
                default:
                    return false;
            }
        }

        protected virtual bool OnReceive_DCMD_OUTMAP(byte[] package)
        {
            m_OutMapPackage = package;
            return true;
        }

        protected virtual bool OnReceive_DCMD_APPINFO(byte[] package)
        {
            return package.Length >= 4;
        }

        protected abstract void OnControlPeriod();

        protected virtual unsafe void FillDynInfo(CONTROLLER_DYN_INFO_V1* p1)
        {
            p1->nTotalTime = m_nTimerInterval * m_nTimerCount * 1000L;
        }

        /// <summary>
        /// [UCMD_DYN_INFO][length][CONTROLLER_DYN_INFO_V1].
        /// </summary>
        protected unsafe byte[] Transmit_UCMD_DYN_INFO()
        {
            byte[] package = new byte[2 + sizeof(CONTROLLER_DYN_INFO_V1)];
            fixed (byte* p = package)
            {
                p[0] = UCMD_DYN_INFO;
                p[1] = (byte)package.Length;
                FillDynInfo((CONTROLLER_DYN_INFO_V1*)(p + 2));
            }
            return package;
        }

        /// <summary>
        /// Reads the port protection from an APPINFO package of type 19:
        /// [6][length][19][0][n], then n pairs (protection type, input followed), one per output.
        /// </summary>
        protected bool ProcessConfigPortProtect(byte[] package, ref PortProtectConfig config)
        {
            if (package.Length < 5)
            {
                return false;
            }
            int n = package[4];
            if (package.Length < 5 + 2 * n)
            {
                return false;
            }
            config.Types = new PortProtectType[n];
            config.FollowInputs = new byte[n];
            for (int i = 0; i < n; i++)
            {
                config.Types[i] = (PortProtectType)package[5 + 2 * i];
                config.FollowInputs[i] = package[6 + 2 * i];
            }
            config.IsValid = true;
            return true;
        }

        /// <summary>
        /// Applies the port protection to the outputs: Hold keeps an output, Open turns it on,
        /// Close turns it off, Follow copies its input and RFollow copies the inverted input.
        /// </summary>
        protected void ProcessDoPortProtect(ref bool[] outPorts, bool[] inPorts, PortProtectConfig config)
        {
            if (!config.IsValid)
            {
                return;
            }
            for (int i = 0; i < config.Types.Length && i < outPorts.Length; i++)
            {
                int input = config.FollowInputs[i];
                switch (config.Types[i])
                {
                    case PortProtectType.Open:
                        outPorts[i] = true;
                        break;
                    case PortProtectType.Close:
                        outPorts[i] = false;
                        break;
                    case PortProtectType.Follow:
                        if (input < inPorts.Length) outPorts[i] = inPorts[input];
                        break;
                    case PortProtectType.RFollow:
                        if (input < inPorts.Length) outPorts[i] = !inPorts[input];
                        break;
                }
            }
        }
    }
}
