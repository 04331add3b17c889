// Stand-in for WPF's PresentationCore at test time under Mono: System.Windows.Visibility.
namespace System.Windows
{
    public enum Visibility : byte
    {
        Visible = 0,
        Hidden = 1,
        Collapsed = 2,
    }
}
