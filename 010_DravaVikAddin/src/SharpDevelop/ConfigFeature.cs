using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ICSharpCode.SharpDevelop;
using ICSharpCode.SharpDevelop.Workbench;
using Obledex.Laser.NcConfig.Data;
using Obledex.Laser.NcConfig.Services;

namespace Obledex.Laser.NcConfig.SharpDevelop
{
    /// <summary>
    /// A configuration page that a menu item or a config tree node opens (the codon's class): running
    /// it, or navigating to it, asks OnNavigating first (the page may prepare its files or refuse),
    /// then brings the open page to the front or shows a new one titled FeatureName.
    /// </summary>
    public abstract class ConfigFeature : ICommand, INavigationTarget
    {
        /// <summary>The page's title.</summary>
        protected abstract string FeatureName { get; }

        /// <summary>
        /// Called before the page is shown: targetIsOpened tells whether it is open already. Returning
        /// false cancels the navigation.
        /// </summary>
        protected virtual bool OnNavigating(bool targetIsOpened, string anchor, Dictionary<string, object> args)
        {
            return true;
        }

        /// <summary>Whether a view content is this feature's page.</summary>
        protected abstract bool IsFeatureContent(IViewContent viewContent);

        /// <summary>A new page for this feature.</summary>
        protected abstract IViewContent CreateViewContent();

        protected IViewContent FindOpenedContent()
        {
            return SD.Workbench.ViewContentCollection.ToArray().FirstOrDefault(IsFeatureContent);
        }

        public bool IsOpened => FindOpenedContent() != null;

        public void OnNavigate(string anchor, Dictionary<string, object> args)
        {
            var opened = FindOpenedContent();
            if (!OnNavigating(opened != null, anchor, args))
            {
                return;
            }
            if (opened != null)
            {
                opened.WorkbenchWindow.SelectWindow();
                return;
            }
            SD.Workbench.ShowView(CreateViewContent());
        }

        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            OnNavigate(null, null);
        }
    }

    /// <summary>A feature whose page is a view content of its own (one page of that type is kept open).</summary>
    public abstract class ConfigFeature<TViewContent> : ConfigFeature where TViewContent : AbstractViewContent, new()
    {
        protected override bool IsFeatureContent(IViewContent viewContent)
        {
            return viewContent is TViewContent;
        }

        protected override IViewContent CreateViewContent()
        {
            return new TViewContent { TitleName = FeatureName };
        }
    }

    /// <summary>
    /// A feature whose page is a view and its ConfigViewModel, shown in a UniversalViewContent: the
    /// page is dirty while the view model is modified and saves through it. A view that sets its own
    /// view model as DataContext keeps it.
    /// </summary>
    public abstract class ConfigFeature<TView, TViewModel> : ConfigFeature
        where TView : FrameworkElement, new()
        where TViewModel : ConfigViewModel, new()
    {
        protected override bool IsFeatureContent(IViewContent viewContent)
        {
            return viewContent is UniversalViewContent content && content.Control is TView;
        }

        protected override IViewContent CreateViewContent()
        {
            var view = new TView();
            var viewModel = view.DataContext as TViewModel ?? new TViewModel();
            viewModel.TitleName = FeatureName;
            view.DataContext = viewModel;
            return new UniversalViewContent(view, viewModel, FeatureName);
        }
    }
}
