// Stand-in for ICSharpCode.SharpDevelop (SharpDevelop workbench host, not served): OptionPanel (WPF base of option pages) and the build-output pad.
using System.Windows.Controls;
using ICSharpCode.SharpDevelop.Workbench;

namespace ICSharpCode.SharpDevelop.Gui
{
    public interface IOptionPanel
    {
        object Owner { get; set; }
        object Control { get; }
        void LoadOptions();
        bool SaveOptions();
    }

    /// <summary>A page of the options dialog: LoadOptions fills it, SaveOptions stores it.</summary>
    public class OptionPanel : UserControl, IOptionPanel
    {
        public virtual object Owner { get; set; }

        public virtual object Control
        {
            get { return this; }
        }

        public virtual void LoadOptions()
        {
        }

        public virtual bool SaveOptions()
        {
            return true;
        }
    }

    /// <summary>The pad showing TaskService.BuildMessageViewCategory's text.</summary>
    public class CompilerMessageView : AbstractPadContent
    {
        TextBox textBox;

        public override object Control
        {
            get
            {
                if (textBox == null)
                {
                    textBox = new TextBox { IsReadOnly = true, AcceptsReturn = true, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
                    var category = TaskService.BuildMessageViewCategory;
                    textBox.Text = category.Text;
                    category.TextChanged += (s, e) => textBox.Dispatcher.BeginInvoke(new System.Action(() => textBox.Text = category.Text));
                }
                return textBox;
            }
        }
    }
}
