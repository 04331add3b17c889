/*
 * Lists the user-defined M codes from MCodeManager.MCodeAdds, with the MCodeViewModel singleton as
 * data context. Double-clicking an entry opens the MCodeAdd dialog for it, and the delete command
 * removes its script file, function descriptions, binding and list entry. Edits to the name column
 * are checked against existing names, using the name recorded when editing began. Each change
 * saves the list and marks the view model modified.
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ICSharpCode.Core;
using System.Collections.Generic;

namespace MCodeConfig
{
    /// <summary>
    /// MCodeConfigControl.xaml 的交互逻辑
    /// </summary>
    public partial class MCodeConfigControl : UserControl
    {
        private MCodeViewModel vieModel;
        private string oldValue = string.Empty;
        public MCodeConfigControl()
        {
            this.InitializeComponent();
            UseTheScrollViewerScrolling(this.grid);
            vieModel = MCodeViewModel.Instance;
            this.DataContext = vieModel;

            this.dgUserDefineMCode.ItemsSource = MCodeManager.Instance.MCodeAdds;

        }

        private void OnRecoverToFactorySetting(object sender, RoutedEventArgs e)
        {
            // Factory settings are restored only after the user confirms.
            if (MessageBox.Show(ResourceService.GetString("NcConfigAddins.MCodeConfig.RestoreFactory")
                    , "NcStudio", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                vieModel.RecoverToFactorySetting();
            }

        }

        private void OnAdd(object sender, RoutedEventArgs e)
        {
            vieModel.Add();
        }

        /// <summary>
        /// Used to connect the ScrollViewer scorlling to the DataGrid, which contained it.
        /// </summary>
        /// <param name="fElement">FrameworkElement to be scrolled</param>
        private void UseTheScrollViewerScrolling(FrameworkElement fElement)
        {
            fElement.PreviewMouseWheel += (sender, e) =>
            {
                // The preview event is raised again as a bubbling MouseWheelEvent from the
                // element, so a parent scroll viewer also receives the wheel input.
                var eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
                eventArg.RoutedEvent = MouseWheelEvent;
                eventArg.Source = sender;
                //raise the MouseWheelEvent to the UI hierarchy
                fElement.RaiseEvent(eventArg);
            };
        }

        private void dgUserDefineMCode_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (dgUserDefineMCode.SelectedIndex>=0)
            {
                var selected = dgUserDefineMCode.SelectedItem as MCodeAddViewModel;
                var path = selected.MCodePath;
                // Setting the name triggers the dialog's TextChanged handler, which loads the
                // script and a default description. The description set on the next line then
                // replaces that default.
                MCodeAdd modView = new MCodeAdd(MCodeManager.Instance.UsersDefineMCodeDefaultFile);
                modView.tbMCodeName.Text = selected.MCodeName.ToString();
                modView.tbMCodeDescribe.Text = selected.MCodeDescribe;
                modView.tbMCodeDescribe.Focus();
                modView.ShowDialog();
            }
        }

        private void miUserDefineMCodeDelete_Click(object sender, RoutedEventArgs e)
        {

            if (dgUserDefineMCode.SelectedIndex>=0)
            {
               
                var selected = dgUserDefineMCode.SelectedItem as MCodeAddViewModel;
                // Removal order: the script file, then the function descriptions keyed by
                // MCodeValue, then the NcStudio binding for a numeric name (a name that does not
                // parse gives 0 and skips this step), then the list entry, before saving.
                File.Delete(selected.MCodePath);
                MCodeManager.Instance.DeleteMFunctionDescriptions(selected.MCodeValue);

                int mCodeNumber = 0;
                int.TryParse(selected.MCodeName, out mCodeNumber);
                if (mCodeNumber!=0)
                {
                    MCodeViewModel.Instance.NcStudioBindings.Remove(mCodeNumber);
                }
                

                MCodeManager.Instance.MCodeAdds.Remove(selected);
                MCodeManager.Instance.SaveMCodeFile();
                MCodeViewModel.Instance.IsModified = true;
            }
        }

        private void dgUserDefineMCode_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            string newAddress = (e.EditingElement as TextBox).Text;//编辑选中的项
            // Text equal to the name recorded at BeginningEdit ends the edit without any checks or
            // saving.
            if (newAddress == oldValue)
            {
                return;
            }

            if (e.EditAction == DataGridEditAction.Commit)
            {

                var boundColumn = e.Column as DataGridBoundColumn;

                // Only committed edits in the MCodeName column are checked and saved. Other
                // columns and cancelled edits pass through.
                if (boundColumn != null && (boundColumn.Binding as System.Windows.Data.Binding).Path.Path == "MCodeName")
                {
                    int index = e.Row.GetIndex();
                    TextBox textbox = e.EditingElement as TextBox;
                    // Uses exact string comparison: a new name already used by any entry restores
                    // the old text and shows a warning.
                    for (int i = 0; i < MCodeManager.Instance.MCodeAdds.Count; i++)
                    {
                        if (MCodeManager.Instance.MCodeAdds[i].MCodeName.ToString() == textbox.Text)
                        {
                            textbox.Text = oldValue;
                            MessageBox.Show(ResourceService.GetString("NcConfigAddins.MCodeConfig.MCodeExist"), "NcConfig", MessageBoxButton.OK, MessageBoxImage.Warning);
                            return;
                        }
                    }
                    // The first entry still holding the old name is renamed to the new text.
                    for (int i = 0; i < MCodeManager.Instance.MCodeAdds.Count; i++)
                    {
                        if (MCodeManager.Instance.MCodeAdds[i].MCodeName.ToString() == oldValue)
                        {
                            int newMCodeNumber = 0;
                            int.TryParse(newAddress, out newMCodeNumber);

                            MCodeManager.Instance.MCodeAdds[i].MCodeName = newAddress;

                            break;
                        }
                    }

                    MCodeManager.Instance.SaveMCodeFile();
                    MCodeViewModel.Instance.IsModified = true;
                }

            }
        }

        private void dgUserDefineMCode_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            var item= this.dgUserDefineMCode.SelectedItem as MCodeAddViewModel;
            // Records the selected entry's name so CellEditEnding can detect unchanged text and
            // find the entry to rename.
            oldValue = item.MCodeName.ToString();//保存原寻址
        }


    }
}
