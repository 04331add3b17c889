/*
 * Exposes four digital inputs of one port, each read as a single bit of the MonoitorSlot2 word at
 * this port's index in MonitorinDiagnosisAddress, fetched at runtime through a dynamic call on
 * Phoenix.G. Each DIn property returns its DInTest override when one is set, and otherwise falls
 * through to DInTestNull, which reads the live bit on every access. Setting an override back to
 * null returns that input to the live value. The bit positions are fixed when the port is built.
 */
using Obledex.Phoenix.Framework;

namespace SystemFunction
{
    public class UserPort
    {
        /// <summary>
        /// The bit IDs are ints copied by value, so later changes to the settings that supplied
        /// them do not reach an existing port.
        /// </summary>
        public UserPort(int index, int dI1BitID, int dI2BitID, int dI3BitID, int dI4BitID)
        {
            this.index = index;
            this.dI1BitID = dI1BitID;
            this.dI2BitID = dI2BitID;
            this.dI3BitID = dI3BitID;
            this.dI4BitID = dI4BitID;
        }

        /// <summary>
        /// Selects the entry of MonitorinDiagnosisAddress that this port reads; it is public, so
        /// reassigning it redirects every later read of all four inputs.
        /// </summary>
        public int index;
        int dI1BitID;
        int dI2BitID;
        int dI3BitID;
        int dI4BitID;
        public bool DI1 
        {
            get
            {
                if (this.DI1Test.HasValue)
                {
                    return DI1Test.Value;
                }
                else
                {
                    return this.DI1TestNull;
                }                
            }
        }

        /// <summary>
        /// Any non-null value, whether true or false, masks the live bit for DI1 until it is set
        /// back to null; the other three inputs follow the same rule.
        /// </summary>
        public bool? DI1Test { get; set; }
        public bool DI1TestNull
        {
            get
            {
                // The word is fetched again on every get, so two reads in a row can differ; the
                // member names after Phoenix.G are bound only at runtime through dynamic.
                int slotValue = ((dynamic)Phoenix.G).MonitorinDiagnosisAddress[this.index].MonoitorSlot2;
                // Isolates one bit: with slotValue 0x30000 and bit 16, masking gives 0x10000 and
                // shifting gives 1, so the input reads true. For bit 31 the arithmetic shift of a
                // negative int yields -1, which is not 0 either, so that bit reads true as well.
                if (((slotValue & (1 << dI1BitID)) >> dI1BitID) == 0)
                { return false; }
                else
                { return true; }
            }
        }

        public bool DI2 
        {
            get
            {
                if (this.DI2Test.HasValue)
                {
                    return DI2Test.Value;
                }
                else
                {
                    return this.DI2TestNull;
                }                
            }
        }

        public bool? DI2Test { get; set; }
        public bool DI2TestNull
        {
            get
            {
                int slotValue = ((dynamic)Phoenix.G).MonitorinDiagnosisAddress[this.index].MonoitorSlot2;
                // C# masks an int shift count to its low five bits, so a bit ID of 32 reads bit 0
                // and a bit ID of -1 reads bit 31; the same holds for each input.
                if (((slotValue & (1 << dI2BitID)) >> dI2BitID) == 0)
                { return false; }
                else
                { return true; }
            }
        }

        public bool DI3 
        {
            get
            {
                if (this.DI3Test.HasValue)
                {
                    return DI3Test.Value;
                }
                else
                {
                    return this.DI3TestNull;
                }   
            }
        }

        public bool? DI3Test { get; set; }
        public bool DI3TestNull
        {
            get
            {
                int slotValue = ((dynamic)Phoenix.G).MonitorinDiagnosisAddress[this.index].MonoitorSlot2;
                if (((slotValue & (1 << dI3BitID)) >> dI3BitID) == 0)
                { return false; }
                else
                { return true; }
            }
        }

        public bool DI4 
        {
            get
            {
                if (this.DI4Test.HasValue)
                {
                    return DI4Test.Value;
                }
                else
                {
                    return this.DI4TestNull;
                }   
            }
        }

        public bool? DI4Test { get; set; }
        public bool DI4TestNull
        {
            get
            {
                int slotValue = ((dynamic)Phoenix.G).MonitorinDiagnosisAddress[this.index].MonoitorSlot2;
                if (((slotValue & (1 << dI4BitID)) >> dI4BitID) == 0)
                { return false; }
                else
                { return true; }
            }
        }

    }
}
