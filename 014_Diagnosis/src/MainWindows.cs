using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.UI.Interactions;

namespace Diagnosis
{
    /// <summary>
    /// The diagnosis window: one tab per tool (console, static and dynamic scan, the G tree, Lua memory, the
    /// major timer's overflow monitor, FIFO analysis, hodograph). Disposing it disposes the tools.
    /// </summary>
    public class MainWindows : Window, IDisposable
    {
        /// <summary>The major timer's Tick period in ms that the overflow monitor measures against.</summary>
        public const double MajorTickPeriod = 150;

        private readonly List<CustomControl> pages = new List<CustomControl>();
        private readonly TickDiagnosticsTimer majorTimer;
        private bool isDisposed;

        public MainWindows()
        {
            Title = "Diagnosis";
            Width = 1000;
            Height = 700;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;

            var tabs = new TabControl();
            Add(tabs, "寻址", new DConsole());
            Add(tabs, "静态扫描", new StaticScan());
            Add(tabs, "动态扫描", new DynamicScan());
            Add(tabs, "寻址树", new GAccessor());
            Add(tabs, "Lua", new LuaDiagnosis(Scripts.Lua, "Lua"));
            majorTimer = new TickDiagnosticsTimer("MajorTimer", Runtime.Instance.Application.MajorTimer, MajorTickPeriod);
            Add(tabs, "定时器", new TimerView("MajorTimer", majorTimer));
            Add(tabs, "数据饥饿", new DataHungryView());
            Add(tabs, "速度图", new HodographView());
            Content = tabs;
        }

        private void Add(TabControl tabs, string header, CustomControl page)
        {
            pages.Add(page);
            tabs.Items.Add(new TabItem { Header = header, Content = page });
        }

        public void Dispose()
        {
            if (isDisposed)
            {
                return;
            }
            foreach (CustomControl page in pages)
            {
                page.Dispose();
            }
            pages.Clear();
            majorTimer.IsDiagnostic = false;
            majorTimer.Dispose();
            isDisposed = true;
        }
    }
}
