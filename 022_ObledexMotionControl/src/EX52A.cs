/*
 * Models an IO board with 28 digital inputs (X00–X27), 6 digital outputs (Y00–Y05) and 8 analog
 * inputs (AIn0–AIn7). Each is held as a port object (the "_Obj" property) plus a plain value
 * property that forwards to it. The constructor binds each port object to a number from the
 * InPortOffset or OutPortOffset enum and to an index starting at 16, then creates and registers a
 * PortConfig. Name-based lookups use reflection on this class's public properties. GetPortOffset
 * and GetBitPort take the value property name and add "_Obj" themselves, while SetPortEmulate
 * expects the port object's own property name.
 */
namespace Obledex.MotionControl
{

	using System;
	using System.Collections.Generic;
	using System.Reflection;

	
	[ControllerSubClass("EX52A", "EX52A.dll", "Obledex.MotionControl.EX52A", ControllerType.CtrlUtility, "标准IO板", "Standard IO", false)]
    public class EX52A : Controller
	{

        private const string INMAP_CIPHER = "..2#2#2#2#2#2#2#2#....";

        private const string OUTMAP_CIPHER = "...";

        /// <summary>
        /// Backing store for PortPrefixBases. It stays null until that getter first runs and is
        /// shared by every instance because it is static.
        /// </summary>
        private static Dictionary<string, int> portPrefixBases;
        /// <summary>
        /// Every input port object carries BitPortAttr(true, true, false), while the output port
        /// objects below carry (false, false, false). The analog port objects carry no attribute.
        /// </summary>
        [BitPortAttr(true, true, false, IsVisibility = true)]
        public InBitPort X00_Obj { get;private set; }

        /// <summary>
        /// The getter returns X00_Obj.Value, and the empty private setter throws away anything
        /// assigned to it, so the input state comes only from the port object. X01 through X27
        /// follow the same pattern.
        /// </summary>
        public bool X00
        {
            get { return X00_Obj.Value; }
            private set { }
        }
        [BitPortAttr(true, true, false, IsVisibility = true)]
        public InBitPort X01_Obj { get; private set; }

        public bool X01
        {
            get { return X01_Obj.Value; }
            private set { }
        }
        [BitPortAttr(true, true, false, IsVisibility = true)]
        public InBitPort X02_Obj { get; private set; }

        public bool X02
        {
            get { return X02_Obj.Value; }
            private set { }
        }
        [BitPortAttr(true, true, false, IsVisibility = true)]
        public InBitPort X03_Obj { get; private set; }

        public bool X03
        {
            get { return X03_Obj.Value; }
            private set { }
        }
        [BitPortAttr(true, true, false, IsVisibility = true)]
        public InBitPort X04_Obj { get; private set; }

        public bool X04
        {
            get { return X04_Obj.Value; }
            private set { }
        }
        [BitPortAttr(true, true, false, IsVisibility = true)]
        public InBitPort X05_Obj { get; private set; }

        public bool X05
        {
            get { return X05_Obj.Value; }
            private set { }
        }
        [BitPortAttr(true, true, false, IsVisibility = true)]
        public InBitPort X06_Obj { get; private set; }

        public bool X06
        {
            get { return X06_Obj.Value; }
            private set { }
        }
        [BitPortAttr(true, true, false, IsVisibility = true)]
        public InBitPort X07_Obj { get; private set; }

        public bool X07
        {
            get { return X07_Obj.Value; }
            private set { }
        }
        [BitPortAttr(true, true, false, IsVisibility = true)]
        public InBitPort X08_Obj { get; private set; }

        public bool X08
        {
            get { return X08_Obj.Value; }
            private set { }
        }
        [BitPortAttr(true, true, false, IsVisibility = true)]
        public InBitPort X09_Obj { get; private set; }

        public bool X09
        {
            get { return X09_Obj.Value; }
            private set { }
        }
        [BitPortAttr(true, true, false, IsVisibility = true)]
        public InBitPort X10_Obj { get; private set; }

        public bool X10
        {
            get { return X10_Obj.Value; }
            private set { }
        }
        [BitPortAttr(true, true, false, IsVisibility = true)]
        public InBitPort X11_Obj { get; private set; }

        public bool X11
        {
            get { return X11_Obj.Value; }
            private set { }
        }
        [BitPortAttr(true, true, false, IsVisibility = true)]
        public InBitPort X12_Obj { get; private set; }

        public bool X12
        {
            get { return X12_Obj.Value; }
            private set { }
        }
        [BitPortAttr(true, true, false, IsVisibility = true)]
        public InBitPort X13_Obj { get; private set; }

        public bool X13
        {
            get { return X13_Obj.Value; }
            private set { }
        }
        [BitPortAttr(true, true, false, IsVisibility = true)]
        public InBitPort X14_Obj { get; private set; }

        public bool X14
        {
            get { return X14_Obj.Value; }
            private set { }
        }
        [BitPortAttr(true, true, false, IsVisibility = true)]
        public InBitPort X15_Obj { get; private set; }

        public bool X15
        {
            get { return X15_Obj.Value; }
            private set { }
        }
        [BitPortAttr(true, true, false, IsVisibility = true)]
        public InBitPort X16_Obj { get; private set; }

        public bool X16
        {
            get { return X16_Obj.Value; }
            private set { }
        }
        [BitPortAttr(true, true, false, IsVisibility = true)]
        public InBitPort X17_Obj { get; private set; }

        public bool X17
        {
            get { return X17_Obj.Value; }
            private set { }
        }
        [BitPortAttr(true, true, false, IsVisibility = true)]
        public InBitPort X18_Obj { get; private set; }

        public bool X18
        {
            get { return X18_Obj.Value; }
            private set { }
        }
        [BitPortAttr(true, true, false, IsVisibility = true)]
        public InBitPort X19_Obj { get; private set; }

        public bool X19
        {
            get { return X19_Obj.Value; }
            private set { }
        }
        [BitPortAttr(true, true, false, IsVisibility = true)]
        public InBitPort X20_Obj { get; private set; }

        public bool X20
        {
            get { return X20_Obj.Value; }
            private set { }
        }
        [BitPortAttr(true, true, false, IsVisibility = true)]
        public InBitPort X21_Obj { get; private set; }

        public bool X21
        {
            get { return X21_Obj.Value; }
            private set { }
        }
        [BitPortAttr(true, true, false, IsVisibility = true)]
        public InBitPort X22_Obj { get; private set; }

        public bool X22
        {
            get { return X22_Obj.Value; }
            private set { }
        }
        [BitPortAttr(true, true, false, IsVisibility = true)]
        public InBitPort X23_Obj { get; private set; }

        public bool X23
        {
            get { return X23_Obj.Value; }
            private set { }
        }
        [BitPortAttr(true, true, false, IsVisibility = true)]
        public InBitPort X24_Obj { get; private set; }

        public bool X24
        {
            get { return X24_Obj.Value; }
            private set { }
        }
        [BitPortAttr(true, true, false, IsVisibility = true)]
        public InBitPort X25_Obj { get; private set; }

        public bool X25
        {
            get { return X25_Obj.Value; }
            private set { }
        }
        [BitPortAttr(true, true, false, IsVisibility = true)]
        public InBitPort X26_Obj { get; private set; }

        public bool X26
        {
            get { return X26_Obj.Value; }
            private set { }
        }
        [BitPortAttr(true, true, false, IsVisibility = true)]
        public InBitPort X27_Obj { get; private set; }

        public bool X27
        {
            get { return X27_Obj.Value; }
            private set { }
        }
        /// <summary>
        /// Unlike the inputs, this port object has a public setter, so outside code can replace it.
        /// Y00 then reads and writes whatever object is assigned here.
        /// </summary>
        [BitPortAttr(false, false, false, IsVisibility = true)]
        public OutBitPort Y00_Obj { get; set; }

        /// <summary>
        /// Both directions forward to Y00_Obj.Value, so assigning true stores true in the port
        /// object. Y01 through Y05 behave the same way.
        /// </summary>
        public bool Y00
        {
            get { return Y00_Obj.Value; }
            set { Y00_Obj.Value = value; }
        }
        [BitPortAttr(false, false, false, IsVisibility = true)]
        public OutBitPort Y01_Obj { get; set; }

        public bool Y01
        {
            get { return Y01_Obj.Value; }
            set { Y01_Obj.Value = value; }
        }
        [BitPortAttr(false, false, false, IsVisibility = true)]
        public OutBitPort Y02_Obj { get; set; }

        public bool Y02
        {
            get { return Y02_Obj.Value; }
            set { Y02_Obj.Value = value; }
        }
        [BitPortAttr(false, false, false, IsVisibility = true)]
        public OutBitPort Y03_Obj { get; set; }

        public bool Y03
        {
            get { return Y03_Obj.Value; }
            set { Y03_Obj.Value = value; }
        }
        [BitPortAttr(false, false, false, IsVisibility = true)]
        public OutBitPort Y04_Obj { get; set; }

        public bool Y04
        {
            get { return Y04_Obj.Value; }
            set { Y04_Obj.Value = value; }
        }
        [BitPortAttr(false, false, false, IsVisibility = true)]
        public OutBitPort Y05_Obj { get; set; }

        public bool Y05
        {
            get { return Y05_Obj.Value; }
            set { Y05_Obj.Value = value; }
        }
        /// <summary>
        /// There is no setter on the value side, so analog inputs can be read but not written
        /// through this class.
        /// </summary>
        public InAnalogPort AIn0_Obj { get;private set; }

        /// <summary>
        /// Returns the port object's DoubleValue, which means any scaling happens inside
        /// InAnalogPort. AIn1 through AIn7 are identical apart from the object they read.
        /// </summary>
        public double AIn0
        {
            get { return AIn0_Obj.DoubleValue; }
        }
        public InAnalogPort AIn1_Obj { get;private set; }

        public double AIn1
        {
            get { return AIn1_Obj.DoubleValue; }
        }
        public InAnalogPort AIn2_Obj { get;private set; }

        public double AIn2
        {
            get { return AIn2_Obj.DoubleValue; }
        }
        public InAnalogPort AIn3_Obj { get;private set; }

        public double AIn3
        {
            get { return AIn3_Obj.DoubleValue; }
        }
        public InAnalogPort AIn4_Obj { get;private set; }

        public double AIn4
        {
            get { return AIn4_Obj.DoubleValue; }
        }
        public InAnalogPort AIn5_Obj { get;private set; }

        public double AIn5
        {
            get { return AIn5_Obj.DoubleValue; }
        }
        public InAnalogPort AIn6_Obj { get;private set; }

        public double AIn6
        {
            get { return AIn6_Obj.DoubleValue; }
        }
        public InAnalogPort AIn7_Obj { get;private set; }

        public double AIn7
        {
            get { return AIn7_Obj.DoubleValue; }
        }

		/// <summary>
		/// Public field assigned once, as the last step of the constructor, and also handed to the
		/// base class's Add.
		/// </summary>
		public PortConfig PortConfig;

        /// <summary>
        /// The unsafe modifier is needed because the input ports are given pointer arithmetic on
        /// m_pInPortAttributes.
        /// </summary>
        public unsafe EX52A(PhoenixBus bus, String name, int CtrlNum)
            : base(bus, name, CtrlNum, false)
		{

            #region 数字输入
            // Arguments after the name are -1, the enum value (36 for X00), an index (16) and the
            // attribute pointer advanced by that same index. For every input the index equals the
            // enum value minus 20 (36 − 20 = 16). Keep the index and the pointer offset equal when
            // adding or moving a port.
            X00_Obj = new InBitPort(this, "X00_Obj", -1, (int)InPortOffset.X00, 16, this.m_pInPortAttributes + 16);
            X01_Obj = new InBitPort(this, "X01_Obj", -1, (int)InPortOffset.X01, 17, this.m_pInPortAttributes + 17);
            X02_Obj = new InBitPort(this, "X02_Obj", -1, (int)InPortOffset.X02, 18, this.m_pInPortAttributes + 18);
            X03_Obj = new InBitPort(this, "X03_Obj", -1, (int)InPortOffset.X03, 19, this.m_pInPortAttributes + 19);
            X04_Obj = new InBitPort(this, "X04_Obj", -1, (int)InPortOffset.X04, 20, this.m_pInPortAttributes + 20);
            X05_Obj = new InBitPort(this, "X05_Obj", -1, (int)InPortOffset.X05, 21, this.m_pInPortAttributes + 21);
            X06_Obj = new InBitPort(this, "X06_Obj", -1, (int)InPortOffset.X06, 22, this.m_pInPortAttributes + 22);
            X07_Obj = new InBitPort(this, "X07_Obj", -1, (int)InPortOffset.X07, 23, this.m_pInPortAttributes + 23);
            X08_Obj = new InBitPort(this, "X08_Obj", -1, (int)InPortOffset.X08, 24, this.m_pInPortAttributes + 24);
            X09_Obj = new InBitPort(this, "X09_Obj", -1, (int)InPortOffset.X09, 25, this.m_pInPortAttributes + 25);
            X10_Obj = new InBitPort(this, "X10_Obj", -1, (int)InPortOffset.X10, 26, this.m_pInPortAttributes + 26);
            X11_Obj = new InBitPort(this, "X11_Obj", -1, (int)InPortOffset.X11, 27, this.m_pInPortAttributes + 27);
            X12_Obj = new InBitPort(this, "X12_Obj", -1, (int)InPortOffset.X12, 28, this.m_pInPortAttributes + 28);
            X13_Obj = new InBitPort(this, "X13_Obj", -1, (int)InPortOffset.X13, 29, this.m_pInPortAttributes + 29);
            X14_Obj = new InBitPort(this, "X14_Obj", -1, (int)InPortOffset.X14, 30, this.m_pInPortAttributes + 30);
            X15_Obj = new InBitPort(this, "X15_Obj", -1, (int)InPortOffset.X15, 31, this.m_pInPortAttributes + 31);
            X16_Obj = new InBitPort(this, "X16_Obj", -1, (int)InPortOffset.X16, 32, this.m_pInPortAttributes + 32);
            X17_Obj = new InBitPort(this, "X17_Obj", -1, (int)InPortOffset.X17, 33, this.m_pInPortAttributes + 33);
            X18_Obj = new InBitPort(this, "X18_Obj", -1, (int)InPortOffset.X18, 34, this.m_pInPortAttributes + 34);
            X19_Obj = new InBitPort(this, "X19_Obj", -1, (int)InPortOffset.X19, 35, this.m_pInPortAttributes + 35);
            X20_Obj = new InBitPort(this, "X20_Obj", -1, (int)InPortOffset.X20, 36, this.m_pInPortAttributes + 36);
            X21_Obj = new InBitPort(this, "X21_Obj", -1, (int)InPortOffset.X21, 37, this.m_pInPortAttributes + 37);
            X22_Obj = new InBitPort(this, "X22_Obj", -1, (int)InPortOffset.X22, 38, this.m_pInPortAttributes + 38);
            X23_Obj = new InBitPort(this, "X23_Obj", -1, (int)InPortOffset.X23, 39, this.m_pInPortAttributes + 39);
            X24_Obj = new InBitPort(this, "X24_Obj", -1, (int)InPortOffset.X24, 40, this.m_pInPortAttributes + 40);
            X25_Obj = new InBitPort(this, "X25_Obj", -1, (int)InPortOffset.X25, 41, this.m_pInPortAttributes + 41);
            X26_Obj = new InBitPort(this, "X26_Obj", -1, (int)InPortOffset.X26, 42, this.m_pInPortAttributes + 42);
            // This is the last input: enum value 63 and index 43, giving 28 inputs at indices
            // 16–43.
            X27_Obj = new InBitPort(this, "X27_Obj", -1, (int)InPortOffset.X27, 43, this.m_pInPortAttributes + 43);
            #endregion

            #region 数字输出
            // The outputs use OutPortOffset values 20–25 and indices 16–21. They pass null where
            // the inputs pass an attribute pointer.
            Y00_Obj = new OutBitPort(this, "Y00_Obj", -1, (int)OutPortOffset.Y00, 16, null);
            Y01_Obj = new OutBitPort(this, "Y01_Obj", -1, (int)OutPortOffset.Y01, 17, null);
            Y02_Obj = new OutBitPort(this, "Y02_Obj", -1, (int)OutPortOffset.Y02, 18, null);
            Y03_Obj = new OutBitPort(this, "Y03_Obj", -1, (int)OutPortOffset.Y03, 19, null);
            Y04_Obj = new OutBitPort(this, "Y04_Obj", -1, (int)OutPortOffset.Y04, 20, null);
            Y05_Obj = new OutBitPort(this, "Y05_Obj", -1, (int)OutPortOffset.Y05, 21, null);
            #endregion

            #region 模拟输入
            // The enum value is cast to byte, which is enough for the highest analog value, 16.
            // Each channel reads 2 bytes, so consecutive channels are spaced 2 apart in the enum.
            AIn0_Obj = new InAnalogPort(this, "AIn0_Obj",
                0,                              //channel
                (byte)InPortOffset.AI0Value,       //offset
                2,                                //byteNum
                false,                             //clip
                0, 9.92);

            AIn1_Obj = new InAnalogPort(this, "AIn1_Obj",
                1,                              //channel
                (byte)InPortOffset.AI1Value,       //offset
                2,                                //byteNum
                false,                             //clip
                0, 9.92);

            AIn2_Obj = new InAnalogPort(this, "AIn2_Obj",
                2,                              //channel
                (byte)InPortOffset.AI2Value,       //offset
                2,                                //byteNum
                false,                             //clip
                0, 9.92);

            AIn3_Obj = new InAnalogPort(this, "AIn3_Obj",
                3,                              //channel
                (byte)InPortOffset.AI3Value,       //offset
                2,                                //byteNum
                false,                             //clip
                0, 9.92);

            // Channels 4–7 pass 10.416 as the last argument where channels 0–3 pass 9.92. All
            // other arguments follow the same channel and offset pattern.
            AIn4_Obj = new InAnalogPort(this, "AIn4_Obj",
                4,                              //channel
                (byte)InPortOffset.AI4Value,       //offset
                2,                                //byteNum
                false,                             //clip
                0, 10.416);

            AIn5_Obj = new InAnalogPort(this, "AIn5_Obj",
                5,                              //channel
                (byte)InPortOffset.AI5Value,       //offset
                2,                                //byteNum
                false,                             //clip
                0, 10.416);

            AIn6_Obj = new InAnalogPort(this, "AIn6_Obj",
                6,                              //channel
                (byte)InPortOffset.AI6Value,       //offset
                2,                                //byteNum
                false,                             //clip
                0, 10.416);

            AIn7_Obj = new InAnalogPort(this, "AIn7_Obj",
                7,                              //channel
                (byte)InPortOffset.AI7Value,       //offset
                2,                                //byteNum
                false,                             //clip
                0, 10.416);
            #endregion

            #region 配置端口
            // PortConfig is built only after every port property has been assigned, so it sees a
            // fully populated controller. It is then registered through the base class's Add.
            PortConfig = new PortConfig(this, 100);
            Add(PortConfig);	//	添加端口配置功能	//
            #endregion
		}

        #region 端口配置功能

        /* 端口偏移量 */
        private enum InPortOffset
        {
            /// <summary>
            /// Only X00 has an explicit value; each later member is one higher. X01 is therefore 37
            /// and X27 is 63, the values the constructor casts to int.
            /// </summary>
            X00 = 36 ,
            X01 ,
            X02 ,
            X03 ,
            X04 ,
            X05 ,
            X06 ,
            X07 ,
            X08 ,
            X09 ,
            X10 ,
            X11 ,
            X12 ,
            X13 ,
            X14 ,
            X15 ,
            X16 ,
            X17 ,
            X18 ,
            X19 ,
            X20 ,
            X21 ,
            X22 ,
            X23 ,
            X24 ,
            X25 ,
            X26 ,
            X27 ,
            /// <summary>
            /// The analog values are explicit and step by 2 to match the 2-byte width: AI0 covers
            /// 2–3 and AI7 covers 16–17. Because of these explicit values, none of them coincides
            /// with the 36–63 range of X00–X27.
            /// </summary>
            AI0Value = 2,
            AI1Value = 4,
            AI2Value = 6,
            AI3Value = 8,
            AI4Value = 10,
            AI5Value = 12,
            AI6Value = 14,
            AI7Value = 16

        } ;

        /// <summary>
        /// A separate enum, so these values (Y00 = 20 up to Y05 = 25) are numbered independently of
        /// the input enum.
        /// </summary>
        private enum OutPortOffset
        {
            Y00 = 20 ,
            Y01 ,
            Y02 ,
            Y03 ,
            Y04 ,
            Y05
        } ;

		/// <summary>
		/// Maps a value property name such as "X00" to an entry in the base class's PortOffset
		/// table, returning -1 when no mapping applies. Example: "AIn0" is a real property but
		/// fails the prefix test, so the result is -1.
		/// </summary>
		public override int GetPortOffset( string portName )
		{

			// The lookup matches public instance property names exactly as given. An unknown name
			// returns null here, which gives -1 without touching PortOffset.
			PropertyInfo property = GetType().GetProperty(portName);
			if (property == null)
			{
				return -1;
			}

            // Only digital port names go on to the table lookup. Analog names fall through to -1.
            if (portName.StartsWith("X") || portName.StartsWith("Y"))
            {
                string properyName = portName + "_Obj";
                // PortOffset is keyed by the port object's property name, hence the "_Obj" suffix.
                // Passing "X00_Obj" itself would look up "X00_Obj_Obj" and, unless that key
                // exists, return -1.
                if (PortOffset.ContainsKey(properyName))
                {
                    return PortOffset[properyName];
                }
            }
			return -1;
		}

        #endregion

        /// <summary>
        /// Builds the prefix table on first access and then reuses it. Both "X" and "Y" map to 16,
        /// the same number the constructor uses as the index of X00 and Y00.
        /// </summary>
        private static Dictionary<string, int> PortPrefixBases
        {
            get
            {
                if (portPrefixBases == null)
                {
                    portPrefixBases = new Dictionary<string, int>();
                    portPrefixBases.Add("X", 16);
                    portPrefixBases.Add("Y", 16);
                }
                return portPrefixBases;
            }
        }


        /// <summary>
        /// Unlike GetBitPort, port must name the port object's own property, for example "X00_Obj".
        /// Passing "X00" resolves to the bool value property, so the cast fails.
        /// </summary>
        public override void SetPortEmulate( string port , EMULATE_STATE emulate )
        {

            try
            {

                // A missing property gives a null PropertyInfo and a non-BitPort value fails the
                // cast. Both exceptions land in the catch below.
                BitPort portBit = (BitPort)GetType().GetProperty(port).GetValue(this, null);

                //	切  换  为  真  实  状  态  //
                if (EMULATE_STATE.INVALID == emulate)
                {

                    // INVALID clears emulation by storing null, returning the port to its real
                    // state.
                    portBit.Emulate = null;

                }

                //	切  换  为  模  拟  状  态  //
                else
                {

                    // Only FALSE gives false; every other state except INVALID gives true. For
                    // example, any state other than FALSE or INVALID sets Emulate to true.
                    portBit.Emulate = ( EMULATE_STATE.FALSE == emulate ) ? false : true ;

                }

            }
            catch( Exception e )
            {
                // The original exception is not kept as the inner exception. Only its Message is
                // appended after the port name, so the stack trace of the original failure is
                // lost.
                throw new Exception( "设置" + port + "失败，" + e.Message ) ;
            }

        }

        /// <summary>
        /// Takes the value property name, such as "Y03", and adds "_Obj" to reach the port object.
        /// An analog name like "AIn0" resolves to an InAnalogPort, which fails the BitPort cast
        /// unless that type derives from it.
        /// </summary>
        public override BitPort GetBitPort(string port)
        {
            try
            {
                return (BitPort)GetType().GetProperty(port + "_Obj").GetValue(this, null);
            }
            catch (Exception e)
            {
                // Uses the same message format as SetPortEmulate, so callers see the port name
                // followed by the caught exception's message.
                throw new Exception("设置" + port + "失败，" + e.Message);
            }
        }
	}

}
