using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.LogService;
using Obledex.Phoenix.UI.Interactions;
using WpfTestSupport;
using Xunit;

namespace DrillShowBoard.Tests
{
    /// <summary>The board's views on the WPF stand-in and the runtime stand-in. The loader builds each view as its
    /// XAML says (no XAML reader here): the root's handlers through the view's connector, VerticalDrill's ToggleButton,
    /// ShowBoard's ShowControl and hidden EditControl.</summary>
    public class BoardTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own boot folder under the temp path.
        /// </summary>
        readonly string boot = Path.Combine(Path.GetTempPath(), "017tests_" + Guid.NewGuid().ToString("N"));
        readonly Runtime runtime;

        public BoardTests()
        {
            Directory.CreateDirectory(boot);
            runtime = Runtime.Reset(boot);
            // The hook connects ids 1 to 3 as each view's XAML would.
            WpfStandIn.LoadComponentsWith((view, uri) =>
            {
                var connector = (IComponentConnector)view;
                // Id 1 is the root itself, which hooks up its handlers.
                connector.Connect(1, view);
                if (view is DrillElement)
                    ((ContentControl)view).Content = new ToggleButton();
                if (view is ShowBoard)
                {
                    // Id 2 is the ShowControl and id 3 is the EditControl, which starts hidden.
                    connector.Connect(2, NewShowControl());
                    connector.Connect(3, new Grid { Visibility = Visibility.Hidden });
                }
            });
        }

        public void Dispose()
        {
            // The loader hook is removed and the runtime reset before the boot folder is deleted.
            WpfStandIn.LoadComponentsWith(null);
            Runtime.Reset(AppDomain.CurrentDomain.BaseDirectory);
            try { Directory.Delete(boot, true); } catch (IOException) { }
        }

        static UserControl NewShowControl()
        {
            return (UserControl)Activator.CreateInstance(typeof(ShowBoard).Assembly.GetType("DrillShowBoard.ShowControl", true));
        }

        void IdleTick()
        {
            // RaiseIdleTick is non-public. The drills refresh their buttons only on the idle tick.
            typeof(AbstractMajorTimer).GetMethod("RaiseIdleTick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(runtime.Application.MajorTimer, null);
        }

        [Fact]
        public void PanelFromTheConfigShowsEachSpindleStateFromLua()
        {
            var dir = Path.Combine(runtime.Setting.ActiveConfigDir, "Drill");
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "Panel1.xml"),
                "<Canvas><VerticalDrill Canvas.Left=\"10\" Canvas.Top=\"20\" Index=\"3\" />" +
                "<VerticalDrill Canvas.Left=\"50\" Canvas.Top=\"20\" Index=\"4\" IsRed=\"True\" /></Canvas>");
            // Each drill polls its own check closure. A click stores the type name joined with the
            // index in Clicked.
            Scripts.Lua.DoString("Spindles = { [3] = false, [4] = true }\n" +
                "function GetDrillCheckFunction(t, i) return function() return Spindles[i] end end\n" +
                "function GetDrillClickFunction(t, i) return function() Clicked = t .. i end end");
            var panel = new Canvas();
            var map = new Grid();
            map.Children.Add(panel);
            var control = NewShowControl();
            // ShowMap must be set before Loaded, because the drills are placed into the map's
            // first child.
            control.GetType().GetProperty("ShowMap").SetValue(control, map, null);
            // Loaded makes the control read Panel1.xml from the Drill folder.
            control.RaiseEvent(new RoutedEventArgs(FrameworkElement.LoadedEvent));

            var drills = panel.Children.Cast<DrillElement>().ToList();
            Assert.Equal(new[] { 3, 4 }, drills.Select(d => d.Index));
            Assert.Equal(50.0, drills[1].GetValue(Canvas.LeftProperty));
            var buttons = drills.Select(d => (ToggleButton)d.Content).ToList();
            IdleTick();
            // The buttons show the Lua states only after the idle tick.
            Assert.Equal(new bool?[] { false, true }, buttons.Select(b => b.IsChecked));
            Scripts.Lua.DoString("Spindles[3] = true Spindles[4] = false");
            IdleTick();
            Assert.Equal(new bool?[] { true, false }, buttons.Select(b => b.IsChecked));

            buttons[1].RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent));
            Assert.Equal("VerticalDrill4", Scripts.Lua["Clicked"]);
        }

        [Fact]
        public void EditModeStaysShutWithoutTheManufacturerPassword()
        {
            var board = new ShowBoard();
            Func<string, UIElement> part = name => (UIElement)typeof(ShowBoard).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(board);
            // Tag "0" asks for edit mode. Without the password, only the dialog load is logged and
            // the views stay as they are.
            board.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent, new Button { Tag = "0" }));
            Assert.Contains(Log.RecentItems, i => i.Text.Contains("PasswordDialog.xaml"));
            Assert.Null(Phoenix.GetObject("Phoenix.G.App.ParameterLevel"));
            Assert.Equal(Visibility.Visible, part("ShowControl").Visibility);
            Assert.Equal(Visibility.Hidden, part("EditControl").Visibility);

            // Display mode needs no password: back from edit mode (as a logged-in manufacturer leaves it).
            part("ShowControl").Visibility = Visibility.Hidden;
            part("EditControl").Visibility = Visibility.Visible;
            // Tag "1" switches back to display mode without a password.
            board.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent, new Button { Tag = "1" }));
            Assert.Equal(Visibility.Visible, part("ShowControl").Visibility);
            Assert.Equal(Visibility.Hidden, part("EditControl").Visibility);
        }
    }
}
