/*
 * Two delay options: Default, stored as -1, and Timeout, stored as 0.
 */
namespace Obledex.Laser.NcConfig.Data
{
	public enum DelayMode
	{
		Default = -1,
		Timeout = 0
	}
}
