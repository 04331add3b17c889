/*
 * Keeps three boolean sub-status flags packed into the low three bits of a byte Status, using the
 * same compare, store and update-bit pattern as the other status classes. Status therefore ranges
 * from 0 to 7, and bits 3 to 7 stay zero.
 */
namespace Simulator
{
    public class MIISubStatus
    {
        private bool subAlarm;
        private bool subWarng;
        private bool subCmdRdy;

        public byte Status { get; private set; }

        public bool SubAlarm
        {
            get { return this.subAlarm;}
            set
            {
                if (value == this.subAlarm)
                {
                    return;
                }

                this.subAlarm = value;
                this.SetStatus(0, value);
            }
        }

        public bool SubWarng
        {
            get { return this.subWarng; }
            set
            {
                if (value == this.subWarng)
                {
                    return;
                }

                this.subWarng = value;
                this.SetStatus(1, value);
            }
        }

        public bool SubCmdRdy
        {
            get { return this.subCmdRdy; }
            set
            {
                if (value == this.subCmdRdy)
                {
                    return;
                }

                this.subCmdRdy = value;
                this.SetStatus(2, value);
            }
        }

        /// <summary>
        /// For example, SubAlarm and SubCmdRdy true give 1 + 4 = 5; clearing bit 2 uses the byte
        /// mask 0xFB and leaves 1.
        /// </summary>
        private void SetStatus(int p, bool value)
        {
            if (value)
            {
                this.Status |= (byte)(1 << p);
                return;
            }

            this.Status &= (byte)~(1 << p);
        }
    }
}
