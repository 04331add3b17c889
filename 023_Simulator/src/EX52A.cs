/*
 * Simulates a controller with 28 digital inputs, 6 digital outputs and two banks of four 16-bit
 * analog inputs, exchanging packages over an upstream port. Each control period it builds an INMAP
 * package from the current state and writes it upstream while the write pipe is connected.
 * Received OUTMAP packages set the outputs and are kept. While the up port is disconnected, port
 * protection is applied to the outputs, and the kept OUTMAP bitmap is rebuilt from them.
 */
using Simulator.Common;
using System;
using System.Collections.Generic;
using System.IO.Ports;

namespace Simulator
{
    public class EX52A : ControllerSimulator
    {
        public bool[] InPorts = new bool[28];
        public bool[] OutPorts = new bool[6];
        public UInt16[] AIns1 = new UInt16[4];
        public UInt16[] AIns2 = new UInt16[4];
        uint m_PeriodCount = 0;

        // Byte 4 holds the output bitmap, so the stored OUTMAP starts as a 5-byte package.
        byte[] lastOutMapPackage = new byte[] { 0x53, 0x05, 0x0A, 0x00, 0x00 };
        List<UInt32> m_nListSN = new List<uint>();

        public EX52A()
        {
            // 22 in-map bytes: state 2, analog 2x8, inputs 4. Transmit_UCMD_INMAP writes them
            // after the 2-byte header.
            m_strInMap = ".....................\0";
        }

        protected override unsafe void FillDynInfo(CONTROLLER_DYN_INFO_V1* p1)
        {
            // The product of interval and count is scaled by 1000; for example, interval 10 and
            // count 5 give 50000.
            p1->nTotalTime = m_nTimerInterval * m_nTimerCount * 1000L;
            p1->nErrorCode = 0;
            p1->nRemainedNccmdCount = 0;

            int n = UpPort.m_nNumofError;
            // Clamps the error count to the UInt16 range, so 70000 becomes 65535.
            p1->nErrorCount = (n > UInt16.MaxValue) ? UInt16.MaxValue : (UInt16)n;
        }

        protected override unsafe bool OnReceive_DCMD_OUTMAP(byte[] package)
        {
            base.OnReceive_DCMD_OUTMAP(package);
            // Keeps the array reference itself, so ProcessUpdateLastOutmap later edits byte 4 of
            // this same array.
            lastOutMapPackage = package;

            fixed (byte* p = package)
            {
                // Only bits 0..5 of byte 4 are read, so 0x05 switches outputs 0 and 2 on.
                byte value = *(p + 2 + 2);

                for (int i = 0; i < 6; i++)
                {
                    OutPorts[i] = ((value >> i) & 1) != 0;
                }
            }

            return true;
        }

        protected override unsafe bool OnReceive_DCMD_APPINFO(byte[] package)
        {
            base.OnReceive_DCMD_APPINFO(package);

            fixed (byte* p = package)
            {
                // The short-circuit means the config is only processed when byte 2 is 19.
                return (p[2] == 19) && ProcessConfigPortProtect(package, ref Config);
            }
        }

        private unsafe byte[] Transmit_UCMD_INMAP()
        {
            // The 22-character in-map gives a 24-byte package, and that length is stored in byte
            // 1.
            byte[] package = new byte[m_strInMap.Length + 2];
            // In the status byte, bit 0 is set when the down port is connected and bit 1 when
            // there is no error.
            fixed (byte* p = package)
            {
                *(p + 0) = 0x21;
                *(p + 1) = (byte)package.Length;

                *(p + 2) |= (byte)((DownPort.IsConnected) ? 1 : 0);
                *(p + 2) |= (byte)((IsError) ? 0 : 2);

                UInt16* pa1 = (UInt16*)(p + 2 + 2);
                for (int i = 0; i < AIns1.Length; i++)
                {
                    pa1[i] = AIns1[i];
                }

                // The second analog bank fills bytes 12..19, leaving bytes 20..23 for the input
                // word.
                UInt16* pa2 = (UInt16*)(p + 2 + 2 + 8);
                for (int i = 0; i < AIns2.Length; i++)
                {
                    pa2[i] = AIns2[i];
                }

                // The 28 input bits (X00..X27) go into the low bits of the 32-bit word after the two
                // analog banks. This relies on the freshly allocated array being zero, so only set bits
                // need OR-ing.
                UInt32* ppin = (UInt32*)(p + 2 + 2 + 8 + 8);
                for (int i = 0; i < InPorts.Length; i++)
                {
                    if (InPorts[i])
                        *ppin |= 1u << i;
                }
            }
            return package;
        }


        protected override void OnControlPeriod()
        {
            m_PeriodCount++;

            if (UpPort.m_WritePipe != null && UpPort.m_WritePipe.IsConnected)
            {
                byte[] package = Transmit_UCMD_INMAP();
                UpPort.Write(package);
            }

            // Output protection only runs while the upstream link is down.
            if (!UpPort.IsConnected)
            {
                ProcessDoPortProtect(ref OutPorts, InPorts, Config);
                ProcessUpdateLastOutmap();
            }
        }

        private bool ProcessUpdateLastOutmap()
        {
            // Starting from the previous byte keeps bits 6 and 7, so 0xC1 with only output 1 on
            // becomes 0xC2.
            int value = lastOutMapPackage[4];

            for (int i = 0; i < 6; i++)
            {
                if (OutPorts[i] )
                    value |= (byte)(1 << i);
                else
                    value &= ~(1 << i);
            }

            lastOutMapPackage[4] = (byte)value;
            // Calls the base handler directly, so this class's override does not re-parse
            // OutPorts.
            base.OnReceive_DCMD_OUTMAP(lastOutMapPackage);

            return true;
        }


    }
}
