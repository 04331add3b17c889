/*
 * Operating-system helpers: software rendering on weak graphics hardware, keeping the machine
 * awake through SetThreadExecutionState, ending the application and revealing the Windows desktop.
 * Actions touching WPF objects are marshalled onto the application dispatcher with a synchronous
 * Invoke.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using Obledex.Phoenix.Extensions;

namespace Startup
{
    class SystemOperImpl
    {
        public void SetRenderCapability()
        {
            // RenderCapability.Tier keeps the rendering tier in its high word, so shifting right
            // by 16 yields 0, 1 or 2; anything below tier 2 forces software-only rendering for the
            // whole process.
            if (( RenderCapability.Tier >> 16 ) < 2)
            {
                RenderOptions.ProcessRenderMode = RenderMode.SoftwareOnly;
            }
        }

        /// <param name="includeDisplay">是否同时阻止关闭显示屏 默认允许关闭</param>
        public void PreventSleep( bool includeDisplay = false )
        {
            // Continus is combined with the other flags so the request stays in force after this
            // call; without includeDisplay only System is kept, so the display may turn off while
            // the system stays awake.
            NativeMethods.ExecutionFlag preventFlag = NativeMethods.ExecutionFlag.System | NativeMethods.ExecutionFlag.Display | NativeMethods.ExecutionFlag.Continus;
            if (!includeDisplay)
            {
                preventFlag = NativeMethods.ExecutionFlag.System | NativeMethods.ExecutionFlag.Continus;
            }
            NativeMethods.SetThreadExecutionState(preventFlag);
        }

        public void ResotreSleep()
        {
            // Passing Continus alone replaces the lasting request made by PreventSleep, releasing
            // it.
            NativeMethods.ExecutionFlag preventFlag = NativeMethods.ExecutionFlag.Continus;
            NativeMethods.SetThreadExecutionState(preventFlag);
        }

        public void ResetSleepTimer( bool includeDisplay = false )
        {
            // No Continus flag here, so this only resets the idle countdown once rather than
            // holding a lasting request.
            NativeMethods.ExecutionFlag preventFlag = NativeMethods.ExecutionFlag.System | NativeMethods.ExecutionFlag.Display;
            if( !includeDisplay )
            {
                preventFlag = NativeMethods.ExecutionFlag.System;
            }
            NativeMethods.SetThreadExecutionState( preventFlag );
        }

        public void DirectReboot()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                DoDirectReboot();
            });
        }

        public void DirectShutdown()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                DoDirectShutdown();
            });
        }

        private void DoDirectReboot()
        {
            Application.Current.Shutdown();
        }

        private void DoDirectShutdown()
        {
            Application.Current.Shutdown();
        }

        public void ShowDeskTop()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                DoShowDeskTop();
            });
        }

        private void DoShowDeskTop()
        {
            // Explorer is started from the windir directory only when no explorer process is
            // running, with a short pause before the desktop toggle.
            if( Process.GetProcessesByName( "explorer" ).Length == 0 )
            {
                ProcessStartInfo info = new ProcessStartInfo();
                var systemPath = Environment.GetEnvironmentVariable( "windir" );
                if( String.IsNullOrEmpty( systemPath ) )
                    systemPath = @"c:\windows\";
                info.WorkingDirectory = systemPath;
                info.FileName = "explorer.exe";
                Process.Start( info );
                Thread.Sleep( 100 );
            }

            // The main window is minimized first, then the Shell.Application COM object is created
            // by its ProgID and ToggleDesktop is invoked through late binding.
            Application.Current.MainWindow.WindowState = WindowState.Minimized;
            Thread.Sleep( 100 );
            var t = Type.GetTypeFromProgID( "Shell.Application" );
            var o = Activator.CreateInstance( t );
            t.InvokeMember( "ToggleDesktop", BindingFlags.InvokeMethod, null, o, null );
        }
    }
}
