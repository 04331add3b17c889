/*
 * Workbench page for the servo-spindle settings with no backing file; its dirty state and its save
 * both go through the items of the shared view model.
 */
using ICSharpCode.SharpDevelop;
using ICSharpCode.SharpDevelop.Workbench;
using NcConfig;

namespace NcConfig
{
    public class ServoSpindleViewContent : AbstractViewContentWithoutFile
    {
        public override object Control {
            get {
                // A new view is built every time Control is read.
                return new ServoSpindleView();
            }
        }

        public ServoSpindleViewContent()
        {
            this.SetLocalizedTitle("${res:NcConfigAddins.ServoSpindle.Title}");
            // Each item's modified-change event raises the workbench dirty notification. Only
            // items that exist when this content is created get hooked.
            foreach (var t in ServoSpindleViewModel.Instance.ServoSpindleItems) {
                t.IsModifiedChanged += (s, e) => RaiseIsDirtyChanged();
            }
        }

        public override void Load()
        {
           
        }

        public override void Save()
        {
            foreach (var tem in ServoSpindleViewModel.Instance.ServoSpindleItems) {
                // inner save dataset
                tem.Save();
            }
        }

        /// <summary>
        /// The page counts as dirty as soon as any item reports IsModified.
        /// </summary>
        public override bool IsDirty { 
            get { 
                foreach (var tem in ServoSpindleViewModel.Instance.ServoSpindleItems) {
                    if (tem.IsModified) {
                        return true;
                    }
                }
                return false;
            }
        }
    }
}
