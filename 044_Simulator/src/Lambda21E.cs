using System;
using System.Collections.Generic;
using Simulator.Common;

namespace Simulator
{
    /// <summary>
    /// The simulated LD21E controller: its EXIO boards answer the driver through the up-link.
    /// EXIO packages are [0xC0][length][16-bit command][address]...
    /// </summary>
    public class Lambda21E : ControllerSimulator
    {
        public const byte EXIO_PACKAGE = 0xC0;
        public const short DCMD_EXIO_CONFIG = 257;
        /// <summary>
        /// The down twin of UCMD_EXIO_INMAP (258).
        /// </summary>
        public const short DCMD_EXIO_OUTMAP = 258;

        public List<ETH> EXIOs = new List<ETH>();
        public ControllerInfo cinfo;

        /// <summary>
        /// One ETH per EXIO of the controller, at the module's slave address.
        /// </summary>
        public Lambda21E(ControllerInfo info)
        {
            cinfo = info;
            foreach (var exio in info.ExioCtrl)
            {
                var eth = new ETH();
                eth.m_EXIOBaseInfo.nAddr = (byte)exio.SlaveAddr;
                eth.m_EXIOInMap.nAddr = (byte)exio.SlaveAddr;
                eth.m_EXIOOutMap.nAddr = (byte)exio.SlaveAddr;
                EXIOs.Add(eth);
            }
            cinfo.NumOfExio = EXIOs.Count;
        }

        protected override bool OnReceive(byte[] package)
        {
            if (package[0] != EXIO_PACKAGE)
            {
                return base.OnReceive(package);
            }
            if (package.Length < 4)
            {
                return false;
            }
            switch (BitConverter.ToInt16(package, 2))
            {
                case DCMD_EXIO_CONFIG:
                    foreach (var eth in EXIOs)
                    {
                        UpPort.Write(eth.OnReceive_DCMD_EXIO_CONFIG());
                    }
                    return true;
                case DCMD_EXIO_OUTMAP:
                    // Each board takes only the package that carries its address.
                    bool taken = false;
                    foreach (var eth in EXIOs)
                    {
                        taken |= eth.OnReceive_DCMD_EXIO_OUTMAP(package);
                    }
                    return taken;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Sends each board's input package when its inputs changed.
        /// </summary>
        protected override void OnControlPeriod()
        {
            if (UpPort.m_WritePipe == null || !UpPort.m_WritePipe.IsConnected)
            {
                return;
            }
            foreach (var eth in EXIOs)
            {
                byte[] package = eth.Transmit_UCMD_EXIO_INMAP();
                if (package.Length != 0)
                {
                    UpPort.Write(package);
                }
            }
        }
    }
}
