/*
 * Holds sixteen boolean main-status flags and packs them into the 16-bit Status word, with each
 * flag at a fixed bit index. Every property setter skips the work when the value is unchanged.
 * Otherwise it saves the value in its backing field and calls SetStatus to set or clear the
 * matching bit. Because only SetStatus writes Status, the packed word and the individual
 * properties stay consistent. Callers can read either form.
 */
namespace Simulator
{
    public class MIIMainStatus
    {
        /// <summary>
        /// All sixteen flags start false and Status starts at 0, which keeps each field equal to
        /// its bit from the moment the object is created.
        /// </summary>
        private bool alm;
        private bool warng;
        private bool cmdrdy;
        private bool svon;
        private bool pon;
        private bool rev;
        private bool zpoint;
        private bool pset;
        private bool den;
        private bool tlim;
        private bool lcmp;
        private bool near;
        private bool psot;
        private bool nsot;
        private bool rev1;
        private bool rev2;

        /// <summary>
        /// ALM is bit 0 and REV2 is bit 15, in declaration order; for example, CMDRDY (bit 2) plus
        /// SVON (bit 3) true gives 4 + 8 = 12 (0x000C).
        /// </summary>
        public ushort Status { get; private set; }

        public bool ALM
        {
            get { return this.alm; }
            set
            {
                // An unchanged value returns before any write, so Status is only recomputed on a
                // real transition; the setters below use the same pattern.
                if (value == this.alm)
                {
                    return;
                }

                this.alm = value;
                // The order of field update then SetStatus does not affect the result, since
                // SetStatus uses only its arguments and the current Status.
                this.SetStatus(0, value);
            }
        }

        public bool WARNG
        {
            get { return this.warng; }
            set
            {
                if (value == this.warng)
                {
                    return;
                }

                this.warng = value;
                this.SetStatus(1, value);
            }
        }

        public bool CMDRDY
        {
            get { return this.cmdrdy; }
            set
            {
                if (value == this.cmdrdy)
                {
                    return;
                }

                this.cmdrdy = value;
                this.SetStatus(2, value);
            }
        }

        public bool SVON
        {
            get { return this.svon; }
            set
            {
                if (value == this.svon)
                {
                    return;
                }

                this.svon = value;
                this.SetStatus(3, value);
            }
        }

        public bool PON
        {
            get { return this.pon; }
            set
            {
                if (value == this.pon)
                {
                    return;
                }

                this.pon = value;
                this.SetStatus(4, value);
            }
        }

        public bool REV
        {
            get { return this.rev; }
            set
            {
                if (value == this.rev)
                {
                    return;
                }

                this.rev = value;
                this.SetStatus(5, value);
            }
        }

        public bool ZPOINT
        {
            get { return this.zpoint; }
            set
            {
                if (value == this.zpoint)
                {
                    return;
                }

                this.zpoint = value;
                this.SetStatus(6, value);
            }
        }

        public bool PSET
        {
            get { return this.pset; }
            set
            {
                if (value == this.pset)
                {
                    return;
                }

                this.pset = value;
                this.SetStatus(7, value);
            }
        }

        /// <summary>
        /// DEN occupies bit 8, the low bit of the upper byte, so DEN alone gives Status 256
        /// (0x0100).
        /// </summary>
        public bool DEN
        {
            get { return this.den; }
            set
            {
                if (value == this.den)
                {
                    return;
                }

                this.den = value;
                this.SetStatus(8, value);
            }
        }

        public bool TLIM
        {
            get { return this.tlim; }
            set
            {
                if (value == this.tlim)
                {
                    return;
                }

                this.tlim = value;
                this.SetStatus(9, value);
            }
        }

        public bool LCMP
        {
            get { return this.lcmp; }
            set
            {
                if (value == this.lcmp)
                {
                    return;
                }

                this.lcmp = value;
                this.SetStatus(10, value);
            }
        }

        public bool NEAR
        {
            get { return this.near; }
            set
            {
                if (value == this.near)
                {
                    return;
                }

                this.near = value;
                this.SetStatus(11, value);
            }
        }

        public bool PSOT
        {
            get { return this.psot; }
            set
            {
                if (value == this.psot)
                {
                    return;
                }

                this.psot = value;
                this.SetStatus(12, value);
            }
        }

        public bool NSOT
        {
            get { return this.nsot; }
            set
            {
                if (value == this.nsot)
                {
                    return;
                }

                this.nsot = value;
                this.SetStatus(13, value);
            }
        }

        public bool REV1
        {
            get { return this.rev1; }
            set
            {
                if (value == this.rev1)
                {
                    return;
                }

                this.rev1 = value;
                this.SetStatus(14, value);
            }
        }

        public bool REV2
        {
            get { return this.rev2; }
            set
            {
                if (value == this.rev2)
                {
                    return;
                }

                this.rev2 = value;
                // REV2 maps to bit 15, so REV2 alone gives Status 32768 (0x8000).
                this.SetStatus(15, value);
            }
        }

        /// <summary>
        /// The p argument is a bit index from 0 to 15 as supplied by the setters; true ORs 1
        /// &lt;&lt; p into Status and false masks that bit out, and all other bits stay as they
        /// were.
        /// </summary>
        private void SetStatus(int p, bool value)
        {
            if (value)
            {
                this.Status |= (ushort)(1 << p);
                return;
            }

            // Complementing the int mask gives a negative value, and casting to ushort keeps its
            // low 16 bits; for p = 9 the mask 512 becomes 0xFDFF, which clears only the TLIM bit.
            this.Status &= (ushort)~(1 << p);
        }
    }
}
