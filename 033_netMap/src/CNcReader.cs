using netDxf;
using netMap.Properties;
using System.Runtime.CompilerServices;
using Obledex;
namespace netMap
{
	internal class CNcReader
	{
		/// <summary>
		/// Positioning mode: absolute coordinates (G90) or incremental offsets from the current
		/// point (G91).
		/// </summary>
		private enum G90orG91
		{
			G90,
			G91
		}

		/// <summary>
		/// Motion mode: rapid move (G00) or linear feed move (G01).
		/// </summary>
		private enum G00orG01
		{
			G00,
			G01
		}

		/// <summary>
		/// Rotation sense of an arc, clockwise or anticlockwise.
		/// </summary>
		private enum ArcDirection
		{
			Clockwise,
			Anticlockwise
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void OpenNc(IxneNia map, string fileName)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ReadNc(string fileName, IxneNia map)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private CArc StartEndRadius(Vector3 startPoint, Vector3 endPoint, double radius)
		{
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private CArc CenterStartEnd(Vector3 center, Vector3 startPoint, Vector3 endPoint)
		{
			return null;
		}
	}
}
