/*
 * Holds fixed defaults shared by simulation code: speed 1000, maximum acceleration 2, start point
 * (0, 0, 270).
 */
using netDxf;

namespace netMap
{
	public class CSimuVar
	{
		public const float DefaultSpeed = 1000f;

		public const float DefaultMaxAccelerate = 2f;

		public static Vector3 DefaultSimuStartPoint;

		public CSimuVar()
		{
		}

		static CSimuVar()
		{
			DefaultSimuStartPoint = new Vector3(0.0, 0.0, 270.0);
		}
	}
}
