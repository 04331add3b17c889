/*
 * Supplies the framework's generic UI extension with WPF message boxes and a modal-state query.
 * Dialog calls go through CustomMessageBox with a question icon, and HasModal inspects the
 * application's open windows on the UI dispatcher.
 */
using System.Windows;
using System.Windows.Interop;
using Obledex.Phoenix.Extensions;

namespace Startup
{
    class GenericUIImpl : IGenericUIExtension
    {
        public bool ShowOKCancel(string messageBoxText, string caption, string okButtonText, string cancelButtonText)
        {
            // Only an OK result maps to true; Cancel or any other result from the box gives false.
            if (CustomMessageBox.ShowOKCancel(messageBoxText, caption, okButtonText, cancelButtonText, MessageBoxImage.Question) == MessageBoxResult.OK)
            {
                return true;
            }
            return false;
        }

        public void ShowOK(string messageBoxText, string caption, string okButtonText)
        {
            CustomMessageBox.ShowOK(messageBoxText, caption, okButtonText, MessageBoxImage.Question);
        }

        public bool HasModal
        {
            get
            {
                bool hasModal = false;


                // The Windows collection is read on the UI dispatcher thread; each window other
                // than the main one then has its own dispatcher report whether its thread is
                // modal, and the loop stops at the first that is.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    foreach ( object window in Application.Current.Windows )
                    {
                        Window w = window as Window;
                        if( window != Application.Current.MainWindow )
                        {
                            w.Dispatcher.Invoke(() => { hasModal = ComponentDispatcher.IsThreadModal; });
                            if( hasModal )
                                break;
                        }
                    }
                });
                return hasModal;
            }
        }

    }
}
