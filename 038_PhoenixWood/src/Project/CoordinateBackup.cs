/*
 * Stores coordinate backups as a dynamic, serializable object; each nested Coor item keeps a
 * CoorOffset array as a Control parameter.
 */
using System.Dynamic;
using System.Runtime.CompilerServices;
using Obledex.Phoenix.Framework;

namespace PhoenixWood.Project
{
	public class CoordinateBackup : DynamicObject, ISerializableObject
	{
		public class Coor : SerializableItemBase
		{
			/// <summary>
			/// Only Coor itself can set Length.
			/// </summary>
			public int Length
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get;
				[MethodImpl(MethodImplOptions.NoInlining)]
				private set;
			}

			[Param("Control")]
			public double[] CoorOffset
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get;
				[MethodImpl(MethodImplOptions.NoInlining)]
				set;
			}
		}
	}
}
