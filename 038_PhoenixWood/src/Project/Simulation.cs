/*
 * Keeps the simulation's SimuFrp value as a dynamic double property of a serializable object.
 */
using System.Runtime.CompilerServices;
using Obledex.Phoenix.Framework;

namespace PhoenixWood.Project
{
	public class Simulation : SerializableObjectBase
	{
		[Dyn]
		public double SimuFrp
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return 0;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
			}
		}
	}
}
