using System.IO;
using NcConfig;

namespace BoardConfig
{
	public partial class BoardConfigViewModel
	{
		/// <summary>
		/// The board panel component ("Panel" Toc): its port mappings are written to the active IOMap.cfg and to the
		/// OEM copy of its Toc (Tocs\Panel\Panel.toc / Panel.nccfg, copied from the Tocs folder when first shown).
		/// The panel is shown when Tocs.lua lists the Toc; its ports are loaded then.
		/// </summary>
		private BoardConfigViewModel(string name) : base(name)
		{
			_activeIOMapPath = Path.Combine(Phoenix.Instance.ActiveConfigDir, "IOMap.cfg");
			_oemConnectMapPath = Path.Combine(Phoenix.Instance.OEMConfigDir, "Connection.cfg");
			_oemTocPath = Path.Combine(Phoenix.Instance.OEMConfigDir, "Tocs\\" + name + "\\" + name + ".toc");
			_oemNccfgPath = Path.Combine(Phoenix.Instance.OEMConfigDir, "Tocs\\" + name + "\\" + name + ".nccfg");
			_isPanelShow = IsEnabled;
			OnLoadData();
		}
	}
}
