namespace Obledex.Laser.NcConfig.Data
{
	/// <summary>
	/// Values rise from 0 to 2 in declared order.
	/// </summary>
	public enum ItemLevel
	{
		Default = 0,
		OEM = 1,
		Active = 2,

		/// <summary>
		/// An item read from a layer above Default (OEM or Active); it is saved into Active again.
		/// </summary>
		Modified = Active,

		/// <summary>
		/// The layer being edited (the name other versions use for Active).
		/// </summary>
		Current = Active
	}
}
