using System.Windows.Controls;

namespace Machine
{
    /// <summary>
    /// The machine components page of MachineComponentsContent: the registered components by category and group, and the rotary axis names of
    /// the shared MachineComponentsViewModel.
    /// </summary>
    public partial class MacnineComponents_New : UserControl
    {
        public MacnineComponents_New()
        {
            InitializeComponent();
        }
    }
}
