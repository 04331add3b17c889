using System.Windows.Forms;

namespace netMap
{
	/// <summary>
	/// 地图编辑器
	/// </summary>
	public partial class IxneNia : UserControl
	{
	}
}
