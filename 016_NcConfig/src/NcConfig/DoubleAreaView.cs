/*
 * Presents the DoubleArea settings as a workbench document with no file behind it, passing dirty
 * state and saving to the shared DoubleAreaViewModel singleton.
 */
using ICSharpCode.SharpDevelop.Workbench;
using System.Windows;

namespace NcConfig
{
	/// <summary>
    /// 显示 DoubleArea 设置的IViewContent
    /// </summary>
	public class DoubleAreaView : AbstractViewContentWithoutFile
	{
		private DoubleAreaViewModel viewModel;
		public override object Control {
			get {
				// Each read of Control builds a new DoubleArea control rather than returning a
				// stored one.
				return new DoubleArea();
			}
		}
		public DoubleAreaView()
		{
			SetLocalizedTitle("${res:NcConfigAddins.DoubleArea.Set}");

			viewModel = DoubleAreaViewModel.Instance;

			//IsModified发生变化则调用IsDirtyChanged事件
			viewModel.IsModifiedChanged+= (b, c) => RaiseIsDirtyChanged();
		}
		
		public override void Load()
		{
		}
		
        public override void Save()
        {
            viewModel.Save();
        }
		
		public override bool IsDirty {
			get {
				return viewModel.IsModified;
			}
		}
	}
}
