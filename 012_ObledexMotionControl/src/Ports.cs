using System;

namespace Obledex.MotionControl
{
    public enum PortType
    {
        InBit,
        OutBit,
        InAnalog,
        OutAnalog,
    }

    /// <summary>
    /// A digital port of a controller: its value lives in the driver's port memory at the port's index
    /// (BitPortInAttr / BitPortOutAttr). An emulated port reports its emulated value instead.
    /// </summary>
    public abstract class BitPort
    {
        protected BitPort(Controller owner, string name, int channel, int offset, int index, PortType type)
        {
            Owner = owner;
            Name = name;
            Channel = channel;
            Offset = offset;
            Index = index;
            Type = type;
            owner.PortOffset[name] = offset;
        }

        public Controller Owner { get; private set; }
        public string Name { get; private set; }
        public int Channel { get; private set; }
        /// <summary>Position of the bit in the process image.</summary>
        public int Offset { get; private set; }
        /// <summary>Slot of the port in the driver's port memory.</summary>
        public int Index { get; private set; }
        public PortType Type { get; private set; }

        public abstract bool Value { get; set; }

        /// <summary>null: the real value; true/false: the port is forced to that value.</summary>
        public abstract bool? Emulate { get; set; }

        public override string ToString()
        {
            return Name + "=" + Value;
        }
    }

    public unsafe class InBitPort : BitPort
    {
        readonly InPortBit* m_pAttr;
        bool? m_Emulate;

        public InBitPort(Controller owner, string name, int channel, int offset, int index, InPortBit* attr)
            : base(owner, name, channel, offset, index, PortType.InBit)
        {
            m_pAttr = attr;
        }

        public override bool Value
        {
            get
            {
                var emulate = Emulate;
                if (emulate.HasValue) return emulate.Value;
                return Owner.BitPortInAttr[Index].Value;
            }
            set { Owner.BitPortInAttr[Index].Value = value; }
        }

        /// <summary>Kept in the driver's input attributes when the port has them, so the driver sees it too.</summary>
        public override bool? Emulate
        {
            get
            {
                if (m_pAttr == null) return m_Emulate;
                return m_pAttr->bEmulate ? m_pAttr->bEmulateValue : (bool?)null;
            }
            set
            {
                if (m_pAttr == null) { m_Emulate = value; return; }
                m_pAttr->bEmulateValue = value ?? false;
                m_pAttr->bEmulate = value.HasValue;
            }
        }
    }

    public unsafe class OutBitPort : BitPort
    {
        readonly InPortBit* m_pAttr;
        bool? m_Emulate;

        public OutBitPort(Controller owner, string name, int channel, int offset, int index, InPortBit* attr)
            : base(owner, name, channel, offset, index, PortType.OutBit)
        {
            m_pAttr = attr;
        }

        public override bool Value
        {
            get
            {
                var emulate = Emulate;
                if (emulate.HasValue) return emulate.Value;
                return Owner.BitPortOutAttr[Index].Value;
            }
            set { Owner.BitPortOutAttr[Index].Value = value; }
        }

        public override bool? Emulate
        {
            get
            {
                if (m_pAttr == null) return m_Emulate;
                return m_pAttr->bEmulate ? m_pAttr->bEmulateValue : (bool?)null;
            }
            set
            {
                if (m_pAttr == null) { m_Emulate = value; return; }
                m_pAttr->bEmulateValue = value ?? false;
                m_pAttr->bEmulate = value.HasValue;
            }
        }
    }

    /// <summary>
    /// An analog channel of a controller: byteNum little-endian bytes at offset in the analog input or output
    /// image. The arguments after byteNum are: clip; the raw range (rawMin, rawMax) — a negative rawMin makes
    /// the channel signed, and a non-empty raw range with clip set bounds what is written; the scaled range
    /// (min, max) — when it is not empty, DoubleValue maps the raw range (or, when that is empty, the full range
    /// of the width) onto it. RealFloatValue reads a channel whose full width is mapped onto a scaled range (raw
    /// range empty: 073's counters) as that scaled value; otherwise 4-byte channels as IEEE single and 8-byte
    /// channels as IEEE double (037's), narrower channels give their integer value.
    /// </summary>
    public abstract unsafe class AnalogPort
    {
        protected AnalogPort(Controller owner, string name, int channel, int offset, int byteNum, bool clip,
            long rawMin, long rawMax, double min, double max, PortType type)
        {
            if (byteNum < 1 || byteNum > 8) throw new ArgumentOutOfRangeException(nameof(byteNum));
            Owner = owner;
            Name = name;
            Channel = channel;
            Offset = offset;
            ByteNum = byteNum;
            Clip = clip;
            RawMin = rawMin;
            RawMax = rawMax;
            Min = min;
            Max = max;
            Type = type;
            owner.PortOffset[name] = offset;
        }

        public Controller Owner { get; private set; }
        public string Name { get; private set; }
        public int Channel { get; private set; }
        public int Offset { get; private set; }
        public int ByteNum { get; private set; }
        public bool Clip { get; private set; }
        public long RawMin { get; private set; }
        public long RawMax { get; private set; }
        public double Min { get; private set; }
        public double Max { get; private set; }
        public PortType Type { get; private set; }

        protected abstract byte* Image { get; }

        bool Signed { get { return RawMin < 0; } }

        byte* Address { get { return Image + Offset; } }

        public long Int64Value
        {
            get
            {
                var p = Address;
                ulong raw = 0;
                for (var i = ByteNum - 1; i >= 0; --i)
                    raw = (raw << 8) | p[i];
                var bits = ByteNum * 8;
                if (Signed && bits < 64 && (raw & (1UL << (bits - 1))) != 0)
                    raw |= ulong.MaxValue << bits;
                return (long)raw;
            }
            set
            {
                if (Clip && RawMax > RawMin)
                    value = Math.Min(Math.Max(value, RawMin), RawMax);
                var p = Address;
                var raw = (ulong)value;
                for (var i = 0; i < ByteNum; ++i, raw >>= 8)
                    p[i] = (byte)raw;
            }
        }

        public double RealFloatValue
        {
            get
            {
                if (!(RawMax > RawMin) && Max > Min) return DoubleValue;
                if (ByteNum == 4) return *(float*)Address;
                if (ByteNum == 8) return *(double*)Address;
                return Int64Value;
            }
            set
            {
                if (ByteNum == 4) *(float*)Address = (float)value;
                else if (ByteNum == 8) *(double*)Address = value;
                else Int64Value = (long)Math.Round(value);
            }
        }

        /// <summary>The channel scaled onto (min, max); the raw value when no scaled range was given.</summary>
        public double DoubleValue
        {
            get
            {
                if (!(Max > Min)) return Int64Value;
                double lo = RawMin, hi = RawMax;
                if (!(hi > lo))
                {
                    var bits = ByteNum * 8;
                    lo = Signed ? -Math.Pow(2, bits - 1) : 0;
                    hi = Signed ? Math.Pow(2, bits - 1) - 1 : Math.Pow(2, bits) - 1;
                }
                var v = Min + (Int64Value - lo) * (Max - Min) / (hi - lo);
                return Clip ? Math.Min(Math.Max(v, Min), Max) : v;
            }
        }

        public override string ToString()
        {
            return Name + "=" + Int64Value;
        }
    }

    public unsafe class InAnalogPort : AnalogPort
    {
        public InAnalogPort(Controller owner, string name, int channel, int offset, int byteNum)
            : this(owner, name, channel, offset, byteNum, false, 0, 0, 0, 0) { }

        public InAnalogPort(Controller owner, string name, int channel, int offset, int byteNum, bool clip, double min, double max)
            : this(owner, name, channel, offset, byteNum, clip, 0, 0, min, max) { }

        public InAnalogPort(Controller owner, string name, int channel, int offset, int byteNum, bool clip,
            long rawMin, long rawMax, double min, double max)
            : base(owner, name, channel, offset, byteNum, clip, rawMin, rawMax, min, max, PortType.InAnalog) { }

        protected override byte* Image { get { return (byte*)Owner.AnalogIn; } }
    }

    public unsafe class OutAnalogPort : AnalogPort
    {
        public OutAnalogPort(Controller owner, string name, int channel, int offset, int byteNum)
            : this(owner, name, channel, offset, byteNum, false, 0, 0, 0, 0) { }

        public OutAnalogPort(Controller owner, string name, int channel, int offset, int byteNum, bool clip, double min, double max)
            : this(owner, name, channel, offset, byteNum, clip, 0, 0, min, max) { }

        public OutAnalogPort(Controller owner, string name, int channel, int offset, int byteNum, bool clip,
            long rawMin, long rawMax, double min, double max)
            : base(owner, name, channel, offset, byteNum, clip, rawMin, rawMax, min, max, PortType.OutAnalog) { }

        protected override byte* Image { get { return (byte*)Owner.AnalogOut; } }
    }

    /// <summary>Marks a bit port property: (input, emulatable, inverted) and whether it is shown.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class BitPortAttr : Attribute
    {
        public BitPortAttr(bool isInput, bool canEmulate, bool isInverted)
        {
            IsInput = isInput;
            CanEmulate = canEmulate;
            IsInverted = isInverted;
        }

        public bool IsInput { get; private set; }
        public bool CanEmulate { get; private set; }
        public bool IsInverted { get; private set; }
        public bool IsVisibility { get; set; }
    }

    public enum ControllerType
    {
        CtrlUtility,
        Axl,
        Motion,
    }

    /// <summary>
    /// Registers a board class: the type name the driver reports, the assembly file and full class name,
    /// its kind, its Chinese and English descriptions, and whether it is a bus controller.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ControllerSubClassAttribute : Attribute
    {
        public ControllerSubClassAttribute(string typeName, string assemblyFile, string className, ControllerType type,
            string description, string englishDescription, bool isBusController)
        {
            TypeName = typeName;
            AssemblyFile = assemblyFile;
            ClassName = className;
            Type = type;
            Description = description;
            EnglishDescription = englishDescription;
            IsBusController = isBusController;
        }

        public string TypeName { get; private set; }
        public string AssemblyFile { get; private set; }
        public string ClassName { get; private set; }
        public ControllerType Type { get; private set; }
        public string Description { get; private set; }
        public string EnglishDescription { get; private set; }
        public bool IsBusController { get; private set; }
    }
}
