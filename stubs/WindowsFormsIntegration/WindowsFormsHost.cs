// Stand-in for WPF's WindowsFormsIntegration at test time under Mono: the element that hosts a WinForms control in a WPF tree (no screen: it only holds the control).
namespace System.Windows.Forms.Integration
{
    public class WindowsFormsHost : FrameworkElement
    {
        public Control Child { get; set; }
    }
}
