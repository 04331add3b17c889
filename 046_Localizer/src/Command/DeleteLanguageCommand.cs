/*
 * Deletes a language's resource files after the user confirms, but only while the manager still
 * points at its default resource folder. Any exception from the deletion is caught and shown in a
 * message box.
 */
using ICSharpCode.Core;
using Localizer.Model;
using System;
using System.Text;
using System.Windows;
using System.Windows.Input;

namespace Localizer.Command
{
    public class DeleteLanguageCommand: ICommand
    {
        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            try
            {
                // The folder check runs first, so with an external folder the refusal appears even
                // when the parameter is not a string. A non-string parameter or a No answer leaves
                // everything unchanged.
                if(LocalizerManager.Instance.ResourceFolder != LocalizerManager.Instance.DefaultResourceFolder)
                {
                    MessageBox.Show(ResourceService.GetString("NcConfig.Localizer.CannotDeleteExternalResource"), "NcConfig");
                }
                else if (parameter is string language && MessageBox.Show(ResourceService.GetString("NcConfig.Localizer.ConfirmDeleteResource"), ResourceService.GetString("NcConfig.Delete"), MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    LocalizerManager.Instance.DeleteLanguage(language);
                }
            }
            catch(Exception e)
            {
                MessageBox.Show(string.Format(ResourceService.GetString("NcConfig.Localizer.FailedToDeleteResource"), e.Message));
            }
        }
    }
}
