/*
 * Keeps sixteen boolean I/O signals and packs them into the 16-bit Status word, one bit per
 * signal. Each property setter compares the new value with its backing field and returns early
 * when nothing changes. Otherwise it stores the value and calls SetStatus with that signal's fixed
 * bit index. Status has a private setter and is written only by SetStatus, so reading it always
 * reflects the current property values. The properties can be set in any order.
 */
namespace Simulator
{
    public class MIIIOMonitor
    {
        /// <summary>
        /// Each backing field mirrors one bit of Status; all start false and Status starts at 0, so
        /// the two agree from construction onward.
        /// </summary>
        private bool pot;
        private bool not;
        private bool dec;
        private bool pa;
        private bool pb;
        private bool pc;
        private bool ext1;
        private bool ext2;
        private bool ext3;
        private bool brk;
        private bool hbb;
        private bool res;
        private bool io12;
        private bool io13;
        private bool io14;
        private bool io15;

        /// <summary>
        /// Bits follow declaration order, from POT in bit 0 to IO15 in bit 15; for example, with
        /// only PA (bit 3) and EXT1 (bit 6) true, Status is 8 + 64 = 72 (0x0048).
        /// </summary>
        public ushort Status { get; private set; }

        public bool POT
        {
            get { return this.pot; }
            set
            {
                // Writing the value the property already holds returns here and leaves Status
                // untouched; every setter below repeats this guard with its own field.
                if (value == this.pot)
                {
                    return;
                }

                this.pot = value;
                // The field is stored first, then SetStatus sets or clears bit 0 so the packed
                // word matches the new value.
                this.SetStatus(0, value);
            }
        }

        public bool NOT
        {
            get { return this.not; }
            set
            {
                if (value == this.not)
                {
                    return;
                }

                this.not = value;
                this.SetStatus(1, value);
            }
        }

        public bool DEC
        {
            get { return this.dec; }
            set
            {
                if (value == this.dec)
                {
                    return;
                }

                this.dec = value;
                this.SetStatus(2, value);
            }
        }

        public bool PA
        {
            get { return this.pa; }
            set
            {
                if (value == this.pa)
                {
                    return;
                }

                this.pa = value;
                this.SetStatus(3, value);
            }
        }

        public bool PB
        {
            get { return this.pb; }
            set
            {
                if (value == this.pb)
                {
                    return;
                }

                this.pb = value;
                this.SetStatus(4, value);
            }
        }

        public bool PC
        {
            get { return this.pc; }
            set
            {
                if (value == this.pc)
                {
                    return;
                }

                this.pc = value;
                this.SetStatus(5, value);
            }
        }

        public bool EXT1
        {
            get { return this.ext1; }
            set
            {
                if (value == this.ext1)
                {
                    return;
                }

                this.ext1 = value;
                this.SetStatus(6, value);
            }
        }

        public bool EXT2
        {
            get { return this.ext2; }
            set
            {
                if (value == this.ext2)
                {
                    return;
                }

                this.ext2 = value;
                this.SetStatus(7, value);
            }
        }

        public bool EXT3
        {
            get { return this.ext3; }
            set
            {
                if (value == this.ext3)
                {
                    return;
                }

                this.ext3 = value;
                this.SetStatus(8, value);
            }
        }

        public bool BRK
        {
            get { return this.brk; }
            set
            {
                if (value == this.brk)
                {
                    return;
                }

                this.brk = value;
                this.SetStatus(9, value);
            }
        }

        public bool HBB
        {
            get { return this.hbb; }
            set
            {
                if (value == this.hbb)
                {
                    return;
                }

                this.hbb = value;
                this.SetStatus(10, value);
            }
        }

        /// <summary>
        /// The field is named res, and the value goes to bit 11 like any other signal.
        /// </summary>
        public bool Reserve
        {
            get { return this.res; }
            set
            {
                if (value == this.res)
                {
                    return;
                }

                this.res = value;
                this.SetStatus(11, value);
            }
        }

        public bool IO12
        {
            get { return this.io12; }
            set
            {
                if (value == this.io12)
                {
                    return;
                }

                this.io12 = value;
                this.SetStatus(12, value);
            }
        }

        public bool IO13
        {
            get { return this.io13; }
            set
            {
                if (value == this.io13)
                {
                    return;
                }

                this.io13 = value;
                this.SetStatus(13, value);
            }
        }

        public bool IO14
        {
            get { return this.io14; }
            set
            {
                if (value == this.io14)
                {
                    return;
                }

                this.io14 = value;
                this.SetStatus(14, value);
            }
        }

        public bool IO15
        {
            get { return this.io15; }
            set
            {
                if (value == this.io15)
                {
                    return;
                }

                this.io15 = value;
                // Bit 15 is the top bit of the ushort, so setting IO15 alone gives Status 1 << 15
                // = 32768 (0x8000).
                this.SetStatus(15, value);
            }
        }

        /// <summary>
        /// The p argument is the bit index 0 to 15 passed by the setters; a true value ORs in the
        /// one-bit mask and a false value ANDs with its complement, so no other bit changes.
        /// </summary>
        private void SetStatus(int p, bool value)
        {
            if (value)
            {
                this.Status |= (ushort)(1 << p);
                return;
            }

            // The ~ works on an int and yields a negative number; the ushort cast keeps the low 16
            // bits, so for p = 3, ~8 = -9 becomes 0xFFF7, and clearing bit 3 of 72 leaves 64.
            this.Status &= (ushort)~(1 << p);
        }
    }
}
