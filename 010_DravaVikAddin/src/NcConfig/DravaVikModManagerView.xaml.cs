/*
 * Workbench tab for the DravaVik module manager, built like the IO map tab. It makes sure the
 * default DravaVik Toc files and ParamView.xml are in the OEM folder, then passes saving and dirty
 * state to the DravaVikModManagerViewModel singleton. DravaVikModViewItem focuses a module tab
 * that is already open, or opens a new one if none is found.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using ICSharpCode.SharpDevelop;
using ICSharpCode.SharpDevelop.Workbench;
using Obledex.Laser.NcConfig.Data;
using DravaVik.Addin.ViewModel;
using WBench = ICSharpCode.SharpDevelop.Workbench;
using System.Windows.Interop;
using System.Windows;

namespace NcConfig
{
    public class DravaVikModView : AbstractViewContentWithoutFile
    {
        private DravaVik.Addin.ViewModel.DravaVikModManagerViewModel viewModel;
        public override object Control
        {
            get
            {
                // Every read of Control creates a new DravaVikModManagerView.
                return new DravaVik.Addin.View.DravaVikModManagerView();
            }
        }

        public DravaVikModView()
        {
            Init();

            SetLocalizedTitle(LaserNc.ResourceService.GetString("DravaVik.Addin.DravaVikMod"));
            viewModel = DravaVik.Addin.ViewModel.DravaVikModManagerViewModel.Instance;
            // Registered on the singleton and never removed, so each tab that is created keeps its
            // own handler.
            viewModel.IsModifiedChangedEvent += () =>
            {
                RaiseIsDirtyChanged();
            };
        }

        public override void Load()
        {
        }

        public override void Save()
        {
            // Saving is left entirely to the shared module view model.
            viewModel.Save();
        }

        public override bool IsDirty
        {
            get
            {
                return viewModel.IsModified;
            }
        }

        private void Init()
        {
            string tocDCFoldPath = Path.Combine(Phoenix.Instance.OEMConfigDir, $"Tocs\\DravaVik\\DravaVik.toc");
            string parmViewPath = Path.Combine(Phoenix.Instance.OEMConfigDir, $"ParamView.xml");
            try
            {
                // The two checks are independent, but if the Toc copy throws
                // UnauthorizedAccessException, the ParamView.xml check is skipped.
                if (!File.Exists(tocDCFoldPath))
                {
                    DravaVik.Addin.ExeHelper.CopyDravaVikFileToOEMDir();
                }
                if (!File.Exists(parmViewPath))
                {
                    DravaVik.Addin.ExeHelper.CopyParmFileToOEMDir();
                }
            }
            catch (UnauthorizedAccessException)
            {
                // Permission errors only show a message naming the OEM folder; the tab is still
                // created.
                MessageBox.Show(ICSharpCode.Core.ResourceService.GetString("DravaVik.Addin.Authority") + string.Format(" {0}", Phoenix.Instance.OEMConfigDir));
            }
        }
    }

    internal class DravaVikModViewItem : ICSharpCode.SharpDevelop.SimpleCommand
    {
        public override void Execute(object parameter)
        {
            // Open tabs are scanned first, so a repeated command focuses the existing module tab
            // instead of adding a second one.
            foreach (IViewContent content in SD.Workbench.ViewContentCollection.ToArray())
            {
                if (content is DravaVikModView)
                {
                    content.WorkbenchWindow.SelectWindow();
                    return;
                }
            }
            // Reached only when no module tab is open.
            SD.Workbench.ShowView(new DravaVikModView());
        }
    }

    public class DravaVikModViewCommand : ICSharpCode.Core.AbstractMenuCommand
    {
        public override void Run()
        {
            // Only calls DoNothing on DravaVikIOMapViewModel.Instance; no view is opened.
            DravaVik.Addin.ViewModel.DravaVikIOMapViewModel.Instance.DoNothing();
        }
    }
}
