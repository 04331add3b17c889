/*
 * Caches this assembly's manifest module in a static field the first time the type is used.
 */
using System.Reflection;
using System.Runtime.CompilerServices;

namespace PhoenixWood.Runtime
{
	internal class ModuleInfo
	{
		internal static Module ManifestModule;

		[MethodImpl(MethodImplOptions.NoInlining)]
		static ModuleInfo()
		{
			// Calling Initialize runs this static constructor first, so ManifestModule is already
			// set.
			ManifestModule = typeof(ModuleInfo).Assembly.ManifestModule;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void Initialize(int typeToken)
		{
		}
	}
}
