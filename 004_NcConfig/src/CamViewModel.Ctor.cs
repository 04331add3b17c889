using Machine;

namespace NcConfig
{
	public partial class CamViewModel
	{
		/// <summary>
		/// Registers the CamConnect component with the machine components page (BasicAddin); its enabled state is
		/// whether Tocs.lua lists CamConnect, as the page's IsCamEnable. It saves with the page (SaveEvent).
		/// </summary>
		private CamViewModel(string name) : base(name)
		{
			MachineComponentsViewModel.Instance.SaveEvent += Save;
		}
	}
}
