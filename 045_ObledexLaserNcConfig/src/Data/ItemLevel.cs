namespace Obledex.Laser.NcConfig.Data
{
	/// <summary>
	/// Values rise from 0 to 2 in declared order.
	/// </summary>
	public enum ItemLevel
	{
		Default = 0,
		OEM = 1,
		Active = 2
	}
}
