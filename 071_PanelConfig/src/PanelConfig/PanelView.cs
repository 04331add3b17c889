/*
 * Hosts the panel key configuration as a workbench view without a file. It picks one of three
 * panel controls from the machine type and the panel link. Saving and dirty state go to the shared
 * PanelViewModel singleton, whose IsModifiedChanged event drives RaiseIsDirtyChanged.
 */
using ICSharpCode.SharpDevelop.Workbench;
using Machine;
using System.Windows;
using System.Windows.Controls;
using ICSharpCode.Core;
using NcConfig;
using NcConfig.Controls;
using GalaSoft.MvvmLight;
using LuaNet;
using MCodeConfig;

namespace PanelConfig
{
    public class PanelView : AbstractViewContentWithoutFile
    {
        private PanelViewModel viewModel;
        private object control;
        public override object Control
        {
            get
            {
                // Each view builds its control once, on first access. The two listed machine types
                // get Panel_NcEditor; other machines get Panel for the standard link and Panel_300
                // for any other link.
                if (control == null)
                {
                    if (CNC.Instance.MachineType == MachineType.激光切割机 ||
                        CNC.Instance.MachineType == MachineType.CCD视觉定位切割机)
                    {
                        control = new Panel_NcEditor();
                    }
                    else
                    {
                        if (PanelLink.Instance.CurrentLink == PanelLinkType.标准面板)
                        {
                            control = new Panel();
                        }
                        else
                        {
                            control = new Panel_300();
                        }
                    }
                }
                return control;
            }
        }

        public PanelView()
            : base()
        {
            this.SetLocalizedTitle("${res:NcConfigAddins.PanelConfig.Set}");
            // Every view shares the singleton's state, and creating the singleton the first time
            // runs a full load.
            viewModel = PanelViewModel.Instance;
            viewModel.IsModifiedChanged += (e, p) =>
            {
                RaiseIsDirtyChanged();
            };
        }
        public override void Load()
        {

        }

        public override void Save()
        {
            viewModel.Save();
        }

        /// <summary>
        /// Reports the shared view model's flag, so every open view of it shows the same dirty
        /// state.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                return viewModel.IsModified;
            }
        }

    }
}
