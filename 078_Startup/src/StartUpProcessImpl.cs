/*
 * Forwards startup progress, status text and state changes from the framework to the splash screen
 * handler.
 */
using System.Windows;
using System.Windows.Controls;
using System.CodeDom;
using Startup.SplashScreen;
using Obledex.Phoenix.Extensions;
using Obledex.Phoenix.Log;

namespace Startup
{
    class StartUpProcessImpl : IStartupProcessExtension
    {
        public StartUpProcessImpl()
        {
        }

        public void ChangeProgress(uint percent)
        {
            SplashScreenHandler.ChangeProgress((int)percent);
        }

        public void SetProcessInfo(string info)
        {
            SplashScreenHandler.ChangeSplashText(info);
        }

        public void ChangeStartupState(StartupState state)
        {
            // Inited shows the splash screen; both Started and StartFailed close it, so it
            // disappears whether startup succeeds or fails. Other states change nothing.
            switch (state)
            {
                case StartupState.Inited:
                    SplashScreenHandler.Start();
                    break;
                case StartupState.Started:
                case StartupState.StartFailed:
                    SplashScreenHandler.Stop();
                    break;
            }
        }
    }
}
