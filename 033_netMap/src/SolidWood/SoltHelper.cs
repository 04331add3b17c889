using System.Collections.Generic;
using netDxf;
using NceCrcHelper;

namespace netMap.SolidWood
{
	public class SoltHelper
	{
		/// <summary>
		/// The result nests three list levels, and because it is passed by ref the method may
		/// replace the caller's list.
		/// </summary>
		public static void GetmillingMachiningPoints(List<Vector3> millingPointsIn, double toolDiameter, double slotToolSpacing, bool slotWorkingDirection, bool isFirst, ref List<List<List<Vector3>>> machinePositionsList)
		{
		}

		/// <summary>
		/// This overload also takes a NceCrcApi.crc_t value. Otherwise it has the same parameters
		/// as the overload above.
		/// </summary>
		public static void GetmillingMachiningPoints(List<Vector3> millingPointsIn, double toolDiameter, double slotToolSpacing, bool slotWorkingDirection, bool isFirst, NceCrcApi.crc_t cRC, ref List<List<List<Vector3>>> machinePositionsList)
		{
		}

		private static void SoltMachiningPointsAdd(List<Vector3> millingPointsIn, bool slotWorkingDirection, ref List<List<Vector3>> machinePositions)
		{
		}

		public static List<List<Vector3>> FuncIntersectionTriming(List<Vector3> millingPointsIn)
		{
			return null;
		}
	}
}
