using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Threading;
using Obledex.Phoenix.Framework;

namespace Startup.SplashScreen
{
    /// <summary>
    /// The splash window shown while the runtime starts: background image, version, copyright, progress and
    /// step text from a SplashScreenContext. It runs on its own STA thread, so it stays live while the main
    /// thread is busy starting the runtime.
    /// </summary>
    public static class SplashScreenHandler
    {
        private static readonly object lockObj = new object();
        private static Window window;
        private static SplashScreenContext context;

        /// <summary>
        /// Version shown on the splash (set from ApplicationInfo before Start).
        /// </summary>
        public static string Version { get; set; }

        public static SplashScreenContext Context
        {
            get { return context; }
        }

        public static void Start()
        {
            lock (lockObj)
            {
                if (window != null)
                {
                    return;
                }
                var isShell = AppDomain.CurrentDomain.GetData("IsSystemShell") as bool? ?? false;
                context = new SplashScreenContext(Runtime.Instance.Setting.UIDir, Version, isShell);
                var ready = new ManualResetEvent(false);
                var t = new Thread(() =>
                {
                    window = CreateWindow(context);
                    window.Closed += (s, e) => Dispatcher.CurrentDispatcher.BeginInvokeShutdown(DispatcherPriority.Background);
                    window.Show();
                    ready.Set();
                    Dispatcher.Run();
                });
                t.SetApartmentState(ApartmentState.STA);
                t.IsBackground = true;
                t.Start();
                ready.WaitOne();
            }
        }

        public static void Stop()
        {
            lock (lockObj)
            {
                if (window == null)
                {
                    return;
                }
                var w = window;
                window = null;
                w.Dispatcher.Invoke(new Action(() => w.Close()));
            }
        }

        public static void ChangeProgress(int percent)
        {
            var c = context;
            if (c != null)
            {
                c.Progress = percent;
            }
        }

        public static void ChangeSplashText(string text)
        {
            var c = context;
            if (c != null)
            {
                c.SplashText = text;
            }
        }

        private static Window CreateWindow(SplashScreenContext ctx)
        {
            var w = new Window
            {
                WindowStyle = WindowStyle.None,
                ResizeMode = ResizeMode.NoResize,
                ShowInTaskbar = false,
                Topmost = true,
                SizeToContent = SizeToContent.WidthAndHeight,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                DataContext = ctx,
            };
            var grid = new Grid { MinWidth = 480, MinHeight = 300 };
            var image = new Image { Stretch = Stretch.None };
            image.SetBinding(Image.SourceProperty, new Binding("ImageSource") { Mode = BindingMode.OneTime });
            grid.Children.Add(image);

            var bottom = new StackPanel { VerticalAlignment = VerticalAlignment.Bottom, Margin = new Thickness(12) };
            var text = new TextBlock();
            text.SetBinding(TextBlock.TextProperty, new Binding("SplashText"));
            bottom.Children.Add(text);
            var progress = new ProgressBar { Height = 6, Minimum = 0, Maximum = 100, Margin = new Thickness(0, 4, 0, 4) };
            progress.SetBinding(System.Windows.Controls.Primitives.RangeBase.ValueProperty, new Binding("Progress"));
            bottom.Children.Add(progress);
            var version = new TextBlock();
            version.SetBinding(TextBlock.TextProperty, new Binding("Version") { Mode = BindingMode.OneTime });
            bottom.Children.Add(version);
            var copyright = new TextBlock();
            copyright.SetBinding(TextBlock.TextProperty, new Binding("Copyright") { Mode = BindingMode.OneTime });
            bottom.Children.Add(copyright);
            grid.Children.Add(bottom);
            w.Content = grid;
            return w;
        }
    }
}
