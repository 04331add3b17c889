namespace Package
{
	public class DiagnosisPackViewModel
	{
		/// <summary>
		/// Set when the user cancels packaging; the packaging steps then stop writing.
		/// </summary>
		public static bool IsCancel { get; set; }
	}
}
