/*
 * Code-behind for the board configuration control, which binds to the shared BoardConfigViewModel
 * singleton on construction.
 */
using System.Windows;
using System.Windows.Controls;
using Machine;
using NcConfig.Controls;

using MvvmLight = GalaSoft.MvvmLight;

namespace BoardConfig
{
	/// <summary>
	/// Interaction logic for BoardConfig.xaml
	/// </summary>
	public partial class BoardConfig : UserControl
	{
		public BoardConfig()
		{
			this.InitializeComponent();
			this.DataContext = BoardConfigViewModel.Instance;
		}
	}
}
