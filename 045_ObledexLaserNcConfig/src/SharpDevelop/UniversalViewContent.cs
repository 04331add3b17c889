using ICSharpCode.SharpDevelop.Workbench;
using Obledex.Laser.NcConfig.Data;

namespace Obledex.Laser.NcConfig.SharpDevelop
{
    /// <summary>
    /// A workbench page made of a control and the ConfigViewModel behind it: the page is dirty while
    /// the view model is modified, Load and Save go to the view model, and closing it disposes both.
    /// </summary>
    public class UniversalViewContent : AbstractViewContentWithoutFile
    {
        private readonly object _control;

        public UniversalViewContent(object control, ConfigViewModel viewModel, string title = null)
        {
            _control = control;
            ViewModel = viewModel;
            if (!string.IsNullOrEmpty(title))
            {
                TitleName = title;
            }
            if (ViewModel != null)
            {
                ViewModel.IsModifiedChangedEvent += RaiseIsDirtyChanged;
            }
        }

        public override object Control => _control;

        public ConfigViewModel ViewModel { get; }

        public override bool IsDirty => ViewModel != null && ViewModel.IsModified;

        public override void Load()
        {
            ViewModel?.Load();
        }

        public override void Save()
        {
            ViewModel?.Save();
        }

        public override void Dispose()
        {
            if (ViewModel != null)
            {
                ViewModel.IsModifiedChangedEvent -= RaiseIsDirtyChanged;
                ViewModel.Dispose();
            }
            base.Dispose();
        }
    }
}
