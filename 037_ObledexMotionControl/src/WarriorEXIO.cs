/*
 * Wraps one I/O unit on a PhoenixBus as a Controller that exposes 23 input channels and 2 output
 * channels as typed properties. The constructor builds one port object per channel and stores it
 * in a field, and each property reads or writes through that port. Inputs 00 to 16 and output 00
 * use the port's real value cast to float, while inputs 17 to 22 and output 01 use its integer
 * value cast to uint. Output getters report 0 whenever the controller is not online.
 */
namespace Obledex.MotionControl
{
	[ControllerSubClass("WarriorEXIO", "WarriorEXIO.dll", "Obledex.MotionControl.WarriorEXIO", ControllerType.CtrlUtility, "WarriorEXIO", "WarriorEXIO", false)]
	public class WarriorEXIO: Controller
	{
		public WarriorEXIO(PhoenixBus bus,string name,int CtrlNum):
			base(bus,name,CtrlNum)
		{
			// Each port's fourth argument is its third times 4, with a width of 4, so channels sit
			// back to back without overlap: In05 covers 20 to 23, and In22 ends at 91.
			In00_Obj = new InAnalogPort(this,"In00_Obj",0,0,4);
			In01_Obj = new InAnalogPort(this,"In01_Obj",1,4,4);
			In02_Obj = new InAnalogPort(this,"In02_Obj",2,8,4);
			In03_Obj = new InAnalogPort(this,"In03_Obj",3,12,4);
			In04_Obj = new InAnalogPort(this,"In04_Obj",4,16,4);
			In05_Obj = new InAnalogPort(this,"In05_Obj",5,20,4);
			In06_Obj = new InAnalogPort(this,"In06_Obj",6,24,4);
			In07_Obj = new InAnalogPort(this,"In07_Obj",7,28,4);
			In08_Obj = new InAnalogPort(this,"In08_Obj",8,32,4);
			In09_Obj = new InAnalogPort(this,"In09_Obj",9,36,4);
			In10_Obj = new InAnalogPort(this,"In10_Obj",10,40,4);
			In11_Obj = new InAnalogPort(this,"In11_Obj",11,44,4);
			In12_Obj = new InAnalogPort(this,"In12_Obj",12,48,4);
			In13_Obj = new InAnalogPort(this,"In13_Obj",13,52,4);
			In14_Obj = new InAnalogPort(this,"In14_Obj",14,56,4);
			In15_Obj = new InAnalogPort(this,"In15_Obj",15,60,4);
			In16_Obj = new InAnalogPort(this,"In16_Obj",16,64,4);
			In17_Obj = new InAnalogPort(this,"In17_Obj",17,68,4);
			In18_Obj = new InAnalogPort(this,"In18_Obj",18,72,4);
			In19_Obj = new InAnalogPort(this,"In19_Obj",19,76,4);
			In20_Obj = new InAnalogPort(this,"In20_Obj",20,80,4);
			In21_Obj = new InAnalogPort(this,"In21_Obj",21,84,4);
			In22_Obj = new InAnalogPort(this,"In22_Obj",22,88,4);

			Out00_Obj = new OutAnalogPort(this,"Out00_Obj",0,0,4);
			// Out01 follows the same spacing and also passes bounds 0 and 4294967295, the full
			// range of a 32-bit unsigned value, which matches the uint type of the Out01 property.
			Out01_Obj = new OutAnalogPort(this,"Out01_Obj",1,4,4,false,0L,4294967295L);
		}

		public float In00
		{
			// Inputs 00 to 16 read the port's real-valued reading, while inputs 17 to 22 further
			// down read its integer reading instead.
			get { return (float)In00_Obj.RealFloatValue; }
		}

		public float In01
		{
			get { return (float)In01_Obj.RealFloatValue; }
		}

		public float In02
		{
			get { return (float)In02_Obj.RealFloatValue; }
		}

		public float In03
		{
			get { return (float)In03_Obj.RealFloatValue; }
		}

		public float In04
		{
			get { return (float)In04_Obj.RealFloatValue; }
		}

		public float In05
		{
			get { return (float)In05_Obj.RealFloatValue; }
		}

		public float In06
		{
			get { return (float)In06_Obj.RealFloatValue; }
		}

		public float In07
		{
			get { return (float)In07_Obj.RealFloatValue; }
		}

		public float In08
		{
			get { return (float)In08_Obj.RealFloatValue; }
		}

		public float In09
		{
			get { return (float)In09_Obj.RealFloatValue; }
		}

		public float In10
		{
			get { return (float)In10_Obj.RealFloatValue; }
		}

		public float In11
		{
			get { return (float)In11_Obj.RealFloatValue; }
		}

		public float In12
		{
			get { return (float)In12_Obj.RealFloatValue; }
		}

		public float In13
		{
			get { return (float)In13_Obj.RealFloatValue; }
		}

		public float In14
		{
			get { return (float)In14_Obj.RealFloatValue; }
		}

		public float In15
		{
			get { return (float)In15_Obj.RealFloatValue; }
		}

		public float In16
		{
			get { return (float)In16_Obj.RealFloatValue; }
		}

		public uint In17
		{
			// In the default unchecked context this cast keeps only the low 32 bits of the 64-bit
			// value, so 4294967296 becomes 0 and -1 becomes 4294967295.
			get { return (uint)In17_Obj.Int64Value; }
		}

		public uint In18
		{
			get { return (uint)In18_Obj.Int64Value; }
		}

		public uint In19
		{
			get { return (uint)In19_Obj.Int64Value; }
		}

		public uint In20
		{
			get { return (uint)In20_Obj.Int64Value; }
		}

		public uint In21
		{
			get { return (uint)In21_Obj.Int64Value; }
		}

		public uint In22
		{
			get { return (uint)In22_Obj.Int64Value; }
		}

		public float Out00
		{
			get 
			{
				// While offline the getter returns 0 instead of the port's value, so a caller
				// cannot tell a real 0 output from a unit that is offline.
				if (!Online) 
				{
					return 0;
				}
				return (float)Out00_Obj.RealFloatValue; 
			}
			set 
			{ 
				// The setter has no Online check and always hands the value to the port, so
				// reading Out00 back while offline still gives 0.
				Out00_Obj.RealFloatValue = value;
			}
		}

		public uint Out01
		{
			get 
			{
				if (!Online) 
				{
					return 0;
				}
				return (uint)Out01_Obj.Int64Value;
			}
			set 
			{ 
				// Any uint lies within the 0 to 4294967295 bounds given when Out01_Obj was built.
				Out01_Obj.Int64Value = value;
			}
		}
	}
}
