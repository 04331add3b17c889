/*
 * Workbench tab for the DravaVik IO map. It first makes sure the default DravaVik files are in the
 * OEM folder. It then passes saving and dirty state to the shared DravaVikIOMapViewModel, raising
 * IsDirtyChanged whenever the model reports a change in its modified state. DravaVikIOMapViewItem
 * focuses an IO map tab that is already open, or opens a new one if none is found.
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
using System.Windows;

namespace NcConfig
{
    public class DravaVikIOMapViewCtrl : AbstractViewContentWithoutFile
    {
        private DravaVik.Addin.ViewModel.DravaVikIOMapViewModel viewModel;
        public override object Control
        {
            get
            {
                // Every read of Control builds a new view object, so any state that must last
                // between reads has to live in the view model.
                return new DravaVik.Addin.View.DravaVikIOMapView();
            }
        }

        public DravaVikIOMapViewCtrl()
        {
            // Default files are copied before the title is set and before the view model is taken.
            Init();

            SetLocalizedTitle(LaserNc.ResourceService.GetString("DravaVik.Addin.DravaVikIOMap"));
            viewModel = DravaVik.Addin.ViewModel.DravaVikIOMapViewModel.Instance;
            // The handler is added to a singleton and never removed, so every tab that is created
            // keeps a subscription.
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
            // The writing is done entirely by the shared view model.
            viewModel.Save();
        }

        public override bool IsDirty
        {
            get
            {
                // Dirty state comes from the singleton, so it reflects the model and not this
                // particular tab instance.
                return viewModel.IsModified;
            }
        }
        private void Init()
        {
            // Only DravaVik.toc is probed; if it exists, no other default file is copied even
            // when missing.
            string tocDCFoldPath = Path.Combine(Phoenix.Instance.OEMConfigDir, $"Tocs\\DravaVik\\DravaVik.toc");
            try
            {
                if (!File.Exists(tocDCFoldPath))
                {
                    DravaVik.Addin.ExeHelper.CopyDravaVikFileToOEMDir();
                }
            }
            catch (UnauthorizedAccessException)
            {
                // The message shows the permission text followed by the OEM folder; the tab still
                // opens.
                MessageBox.Show(ICSharpCode.Core.ResourceService.GetString("DravaVik.Addin.Authority") + string.Format(" {0}", Phoenix.Instance.OEMConfigDir));
            }
        }
    }

    internal class DravaVikIOMapViewItem : ICSharpCode.SharpDevelop.SimpleCommand
    {
        public override void Execute(object parameter)
        {
            // ToArray takes a snapshot so the collection can be walked while windows change.
            foreach (IViewContent content in SD.Workbench.ViewContentCollection.ToArray())
            {
                if (content is DravaVikIOMapViewCtrl)
                {
                    content.WorkbenchWindow.SelectWindow();
                    return;
                }
            }
            // Reached only when no IO map tab is open.
            SD.Workbench.ShowView(new DravaVikIOMapViewCtrl());

        }

        public override bool CanExecute(object parameter)
        {
            return base.CanExecute(parameter);
        }


    }

    public class DravaVikIOMapViewCommand : ICSharpCode.Core.AbstractMenuCommand
    {
        public override void Run()
        {
            // Only calls DoNothing on the IO map view model; no view is opened.
            DravaVik.Addin.ViewModel.DravaVikIOMapViewModel.Instance.DoNothing();
        }
    }
}
