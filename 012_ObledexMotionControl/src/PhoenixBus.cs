using Obledex.Phoenix.Framework;

namespace Obledex.MotionControl
{
    /// <summary>
    /// Phoenix domain bus
    /// </summary>    
    public partial class PhoenixBus
    {
        /// <summary>
        /// app name which support the bus
        /// </summary>
        public readonly string FnapName;
        /// <summary>
        /// the adpater which support the bus
        /// </summary>
        public readonly Adapter Owner;

        /// <summary>
        /// Every property below dereferences this pointer without caching, so each read shows the
        /// current shared values.
        /// </summary>
        unsafe PHOENIXBUS* m_pPhoenixBusSW;
        public unsafe PHOENIXBUS* pPHOENIXBUS
        {
            get { return m_pPhoenixBusSW; }
        }

        /// <summary>
        /// the communication cost of the bus
        /// </summary>
        public unsafe uint CommunicationCost
        {
            get { return (uint)(m_pPhoenixBusSW->nUpCost + m_pPhoenixBusSW->nDownCost); }
        }

        /// <summary>
        /// the up cost of the bus
        /// </summary>
        public unsafe uint CommunicationUpCost
        {
            get { return (uint)(m_pPhoenixBusSW->nUpCost); }
        }

        /// <summary>
        /// the down cost of the bus
        /// </summary>
        public unsafe uint CommunicationDownCost
        {
            get { return (uint)(m_pPhoenixBusSW->nDownCost); }
        }

        /// <summary>
        /// The controllers of the bus.
        /// </summary>
        public Controller[] Controllers { get; private set; }
        /// <summary>
        /// The numeric identifier of the bus.
        /// </summary>
        public unsafe byte BusNo
        {
            get { return m_pPhoenixBusSW->nBusNo; }
        }
        /// <summary>
        /// The number of active controllers on the bus 
        /// </summary>
        public unsafe byte NumofActiveController
        {
            get { return m_pPhoenixBusSW->nNumofActiveController; }
        }
        public unsafe ushort ErrorCode
        {
            get
            {
                return m_pPhoenixBusSW->nErrorCode;
            }
        }
        /// <summary>
        /// Configure runs last so that FnapName and Owner are set before it. Controllers stays null
        /// unless Configure fills it.
        /// </summary>
        public PhoenixBus(Adapter adapter, string name)
        {
            FnapName = name;
            Owner = adapter;
            Controllers = null;

            // Do initialize
            Configure();
        }
    }
}
