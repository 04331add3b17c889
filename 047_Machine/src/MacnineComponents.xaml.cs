using System.Windows.Controls;

namespace Machine
{
    /// <summary>
    /// The machine components page (MachineComponentsView): the magazine, the components and the rotary axis names of
    /// the shared MachineComponentsViewModel.
    /// </summary>
    public partial class MacnineComponents : UserControl
    {
        public MacnineComponents()
        {
            InitializeComponent();
        }
    }
}
