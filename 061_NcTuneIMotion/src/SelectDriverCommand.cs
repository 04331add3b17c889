/*
 * Always enabled and never checked, this command shows a single reused driver selection view in a
 * window titled from resources, then asks that view for device information.
 */
using ICSharpCode.Core;
using NcTune.DialogBox;
using System.Text;

namespace NcTune.IMotion
{
    public class SelectDriverCommand : AbstractCheckableMenuCommand
    {
        SelectDriverView view;

        public override bool IsEnabled
        {
            get
            {
                return true;
            }
        }

        public override bool IsChecked
        {
            get
            {
                return false;
            }
        }

        public override void Run()
        {
            // The view is created on the first run and kept for every later run.
            if (view == null)
                view = new SelectDriverView();
            Input.ShowWindow(ResourceService.GetString("NcTune.IMotion.ChooseDriver"), view, null);
            view.GetDeviceInfo();
        }
    }
}
