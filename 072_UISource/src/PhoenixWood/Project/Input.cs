/*
 * Lets a script open XAML pages as dialogs or windows over the application's main window, by
 * setting write-only string properties. A script first stages Title and Para, then sets a Show
 * property to a page path. Each Show setter reads those staged values and clears them, so they
 * apply to one show only. ShowSingleDialog, ShowDialog and ShowDialogAsync choose between two
 * library dialog calls based on Project.Instance.IsNK300. ShowWindow and ShowLockWindow queue
 * window creation on the dispatcher. ShowModalDialog blocks the caller and stores the dialog's
 * result in CloseDialogResult.
 */
using System;
using System.Windows;
using System.IO;

using Obledex.Phoenix.UI.Interactions;
using Obledex.Phoenix.LogService;
using Obledex.Phoenix.UI.Interactions.Controls;
using System.Windows.Threading;
using Obledex.Phoenix.UI.Controls;
using Obledex.Phoenix.Framework;

namespace PhoenixWood.Project
{
    /*
     * customer menu with LUA
     * Local Input
     * Title                -last window object
     * CloseDialogResult    -last window object
     * Show
     * Set 
    */
    public class Input
    {
        /// <summary>
        /// Set Dialog Title
        /// </summary>
        public string Title { get; set; } = string.Empty;
        /// <summary>
        /// last ShowModalDialog object Result
        /// </summary>
        public string CloseDialogResult { get; set; } = CDialogResult.Close.ToString();

        #region Show Window

        /// <summary>
        /// Show Modal Dialog, ""customer\*.xaml" only one exist
        /// </summary>
        public string ShowSingleDialog
        {
            set
            {
                // A null or empty path returns at once, and a staged Title is then kept for the
                // next call.
                if (string.IsNullOrEmpty(value))
                { return; }


                // Falls back to a fixed default title when no Title was staged.
                var dialogTitle = string.IsNullOrEmpty(this.Title) ? "NcStudio" : this.Title;
                // Clearing Title right after reading it makes each staged title apply to one
                // dialog only.
                this.Title = string.Empty;

                // The IsNK300 branch uses the F-form of the library call, which also takes a
                // parameter file name.
                if (Project.Instance.IsNK300)
                {
                    // The parameter file name is the page's file name without folder or extension,
                    // prefixed with "Menu_"; for example "customer\Tool.xaml" gives "Menu_Tool".
                    var parameterfile = "Menu_" + Path.GetFileNameWithoutExtension(value);
                    Obledex.Phoenix.UI.Interactions.Controls.Input.Lua_ShowSingleFDialog(dialogTitle, value, parameterfile);
                }
                else
                {
                    Obledex.Phoenix.UI.Interactions.Controls.Input.Lua_ShowSingleDialog(dialogTitle, value);
                }
            }
        }

        /// <summary>
        /// Show Modal Dialog
        /// </summary>
        public string ShowDialog
        {
            set
            {
                if (string.IsNullOrEmpty(value))
                { return; }

                var dialogTitle = string.IsNullOrEmpty(this.Title) ? "NcStudio" : this.Title;
                this.Title = string.Empty;

                // Uses the same title handling and IsNK300 branch as ShowSingleDialog, but goes
                // through the library's non-single dialog calls.
                if (Project.Instance.IsNK300)
                {
                    var parameterfile = "Menu_" + Path.GetFileNameWithoutExtension(value);
                    Obledex.Phoenix.UI.Interactions.Controls.Input.Lua_ShowFDialog(dialogTitle, value, parameterfile);
                }
                else
                {
                    Obledex.Phoenix.UI.Interactions.Controls.Input.Lua_ShowDialog(dialogTitle, value);
                }
            }
        }

        /// <summary>
        /// Show Modal Dialog
        /// </summary>
        public string ShowDialogAsync
        {
            set
            {
                if (string.IsNullOrEmpty(value))
                { return; }

                string dialogTitle = string.IsNullOrEmpty(this.Title) ? "NcStudio" : this.Title;
                this.Title = string.Empty;
                // Title is read and cleared on the caller's thread before the work is queued, and
                // the path is copied into a local captured by the closure.
                var arg = value;
                // BeginInvoke only queues the work, so this setter returns before the dialog
                // opens, and exceptions from the dialog code are not raised here.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                   {
                       if (Project.Instance.IsNK300)
                       {
                           var parameterfile = "Menu_" + Path.GetFileNameWithoutExtension(arg);
                           Obledex.Phoenix.UI.Interactions.Controls.Input.Lua_ShowFDialog(dialogTitle, arg, parameterfile);
                       }
                       else
                       {
                           Obledex.Phoenix.UI.Interactions.Controls.Input.Lua_ShowDialog(dialogTitle, arg);
                       }

                   }));
            }
        }

        /// <summary>
        /// Register UISource.CustomMessageBoxEx.
        /// </summary>
        public bool Register
        {
            set
            {
                // Setting false does nothing, and each assignment of true calls the registration
                // again.
                if (!value)
                    return;
                UISource.CustomMessageBoxEx.SetCustomMessageBoxEx();
            }
        }

        public string ShowLockWindow
        {
            set
            {
                try
                {
                    string page = value;
                    Window owner = Application.Current.MainWindow;
                    // Only null is rejected here, not an empty string; Title and Para are neither
                    // read nor cleared by this setter.
                    if (owner == null || page == null)
                        return;

                    // DispatcherPriority.Send runs this ahead of other queued dispatcher work; the
                    // surrounding try/catch covers only the queuing, not the code inside the
                    // lambda.
                    owner.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // The borderless, transparent window copies the owner's current position
                        // and size, so it covers the main window exactly; ShowDialog then blocks
                        // input to the owner until it closes.
                        var wd = new Window()
                        {
                            WindowStyle = WindowStyle.None,
                            AllowsTransparency = true,
                            Background = System.Windows.Media.Brushes.Transparent,
                            ShowInTaskbar = false,
                            Owner = owner,
                            WindowStartupLocation = WindowStartupLocation.Manual,
                            Width = owner.ActualWidth,
                            Height = owner.ActualHeight,
                            Top = owner.Top,
                            Left = owner.Left
                        };

                        // The host window is placed in the page's Tag.
                        var cd = new XPage
                         {
                             Path = page,
                             Tag = wd
                         };

                        wd.Content = cd;

                        wd.ShowDialog();
                    }), DispatcherPriority.Send, null);
                }
                catch (Exception e)
                {
                    Log.Warning("ShowLockWindow:" + e.Message);
                }
            }
        }

        /// <summary>
        /// Staged argument handed to the next ShowWindow or ShowModalDialog as the dialog's
        /// Parameter, then reset to null.
        /// </summary>
        public object Para { get; set; }

        public string ShowWindow
        {
            set
            {
                try
                {
                    if (string.IsNullOrEmpty(value))
                        return;

                    Window owner = Application.Current.MainWindow;
                    if (owner == null)
                        return;

                    string page = value;
                    // Title and Para are captured and cleared before queuing, so later staging by
                    // the script does not affect this window.
                    string tempcause = string.IsNullOrEmpty(this.Title) ? "NcStudio" : this.Title;
                    this.Title = string.Empty;
                    object para = this.Para;
                    this.Para = null;

                    owner.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        Log.Inner("Lua Show Window: " + Path.GetFileName(page));

                        var cdh = new CommonDialog();
                        cdh.UserTitle = tempcause;

                        cdh.Page = new XPage
                        {
                            Path = page,
                        };

                        cdh.Owner = owner;
                        cdh.ShowInTaskbar = false;
                        cdh.ResizeMode = ResizeMode.NoResize;
                        cdh.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                        cdh.Parameter = para;
                        // Show returns at once without a result; the Closed handler hands focus
                        // back to the owner.
                        cdh.Closed += Cdh_Closed;
                        cdh.Show();
                    }), DispatcherPriority.Send, null);
                }
                catch (Exception e)
                {
                    Log.Warning("ShowWindow:" + e.Message);
                }
            }
        }

        /// <summary>
        /// Unhooks itself first so the handler runs once per window, then activates the owner and
        /// only afterwards clears Owner, since Activate needs the reference.
        /// </summary>
        private static void Cdh_Closed(object sender, EventArgs e)
        {
            (sender as Window).Closed -= Cdh_Closed;
            var win = sender as Window;
            win.Owner.Activate();
            win.Owner = null;
        }

        /// <summary>
        /// Show Modal Dialog
        /// </summary>
        public string ShowModalDialog
        {
            set
            {
                try
                {
                    // Reset first, so an empty path, a missing main window or an exception leaves
                    // Close as the result instead of an earlier dialog's result.
                    this.CloseDialogResult = CDialogResult.Close.ToString();

                    if (string.IsNullOrEmpty(value))
                        return;

                    Window owner = Application.Current.MainWindow;
                    if (owner == null)
                        return;

                    string page = value;
                    string dialogname = string.IsNullOrEmpty(this.Title) ? "NcStudio" : this.Title;
                    this.Title = string.Empty;
                    object para = this.Para;
                    this.Para = null;

                    // Unlike ShowWindow, this runs on the calling thread without the dispatcher,
                    // and ShowDialog blocks until the dialog closes.
                    Log.Inner("Lua Show Window: " + Path.GetFileName(page));

                    var cdh = new CommonDialog();
                    cdh.UserTitle = dialogname;

                    cdh.Page = new XPage
                    {
                        Path = page,
                    };

                    cdh.Owner = owner;
                    cdh.ShowInTaskbar = false;
                    cdh.ResizeMode = ResizeMode.NoResize;
                    cdh.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    cdh.Parameter = para;
                    cdh.ShowDialog();
                    // The dialog's own result is copied only after a normal close; the catch path
                    // keeps the reset value.
                    this.CloseDialogResult = cdh.CloseDialogResult;
                }
                catch (Exception e)
                {
                    Log.Warning("ShowModalDialog:" + e.Message);
                }
            }
        }

        private readonly static Input inputInstance;

        #endregion
    }
}
