/*
 * Code-behind for a WPF user control that exposes a PortMappings dependency property, so a
 * containing view can bind a collection of mapping ports into it. The property is null until it is
 * bound or set.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using NcConfig;
namespace Machine
{
	/// <summary>
	/// PortConfigControl.xaml 的交互逻辑
	/// </summary>
	public partial class PortConfigControl : UserControl
	{
		public PortConfigControl()
		{
			this.InitializeComponent();
		}
		public static readonly DependencyProperty PortMappingsProperty =
			DependencyProperty.Register(
			"PortMappings", typeof(ObservableCollection<NcConfig.MappingPort>),
			typeof(PortConfigControl),
			new UIPropertyMetadata(null));
		public ObservableCollection<NcConfig.MappingPort> PortMappings
		{
			get { return (ObservableCollection<NcConfig.MappingPort>)GetValue(PortMappingsProperty); }
			set { SetValue(PortMappingsProperty, value); }
		}
	}
}
