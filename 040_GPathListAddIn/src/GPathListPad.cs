using ICSharpCode.SharpDevelop.Workbench;
using NcConfig.ConfigHelper.Toc;

namespace GPathList.AddIn
{
    /// <summary>The pad that shows the G-path list; the list is read when the pad is first shown.</summary>
    public class GPathListPad : AbstractPadContent
    {
        GPathListView view;

        public override object Control
        {
            get
            {
                if (view == null)
                {
                    GPathListViewModel.Instance.Init();
                    if (TocService.Instance.TocNames.Count == 0)
                        TocService.Instance.RefreshTocsLuaFile();
                    view = new GPathListView { DataContext = GPathListViewModel.Instance };
                }
                return view;
            }
        }
    }
}
