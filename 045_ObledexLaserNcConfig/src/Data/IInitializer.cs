/*
 * An object with an Initialize step that returns success, plus an IsInitialized flag.
 */
namespace Obledex.Laser.NcConfig.Data
{
	public interface IInitializer
	{
		bool IsInitialized { get; }
		bool Initialize();
	}
}
