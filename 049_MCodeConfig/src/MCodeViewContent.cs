/*
 * AvalonEdit text view whose IsDirty getter returns false in every case, so the workbench never
 * reports its edits as unsaved.
 */
namespace MCodeConfig
{
    using ICSharpCode.AvalonEdit.AddIn;
    using ICSharpCode.SharpDevelop;
    using ICSharpCode.SharpDevelop.Workbench;
    using System.Text;

    public class MCodeViewContent : AvalonEditViewContent
    {
        public MCodeViewContent(OpenedFile file, Encoding fixedEncodingForLoading = null)
            : base(file, fixedEncodingForLoading)
        {
        }

		public override bool IsDirty
		{
			get
			{
				return false;
			}
		}
    }
}
