// Stand-in for WPF at test time under Mono: the test side of the stand-in PresentationFramework (compiled into each test project that imports WpfStandIn.targets).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace WpfTestSupport
{
    /// <summary>
    /// Reaches the members of the stand-in that the reference assemblies lack (and so the code can't call): the message
    /// boxes shown and the answers queued for them; Application.Current with a main window.
    /// </summary>
    internal static class WpfStandIn
    {
        const string Framework = "PresentationFramework, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35";

        static Type FrameworkType(string name)
        {
            return Type.GetType(name + ", " + Framework, true);
        }

        static object Field(string type, string field)
        {
            return FrameworkType(type).GetField(field, BindingFlags.Public | BindingFlags.Static).GetValue(null);
        }

        /// <summary>The texts of the message boxes shown so far (oldest first).</summary>
        public static List<string> MessageTexts()
        {
            var shown = (IList)Field("System.Windows.MessageBox", "Shown");
            lock (shown)
                return shown.Cast<object>().Select(b => (string)b.GetType().GetProperty("Text").GetValue(b)).ToList();
        }

        /// <summary>Forgets the boxes shown and the answers not used.</summary>
        public static void ClearMessages()
        {
            var shown = (IList)Field("System.Windows.MessageBox", "Shown");
            var answers = Field("System.Windows.MessageBox", "Answers");
            lock (shown)
            {
                shown.Clear();
                answers.GetType().GetMethod("Clear").Invoke(answers, null);
            }
        }

        /// <summary>Queues the answers ("Yes", "No", "OK", "Cancel", "None") of the next message boxes.</summary>
        public static void Answer(params string[] results)
        {
            var shown = (IList)Field("System.Windows.MessageBox", "Shown");
            var answers = Field("System.Windows.MessageBox", "Answers");
            var resultType = FrameworkType("System.Windows.MessageBoxResult");
            lock (shown)
            {
                foreach (var result in results)
                    answers.GetType().GetMethod("Enqueue").Invoke(answers, new[] { Enum.Parse(resultType, result) });
            }
        }

        /// <summary>Builds each view's XAML from now on with this loader (component, resource locator); null: builds nothing.</summary>
        public static void LoadComponentsWith(Action<object, Uri> loader)
        {
            FrameworkType("System.Windows.Application").GetField("ComponentLoader", BindingFlags.Public | BindingFlags.Static).SetValue(null, loader);
        }

        /// <summary>Stands for the user with this action while an application runs (Application.Run) from now on; null: the user closes the main window at once.</summary>
        public static void RunApplicationsWith(Action user)
        {
            FrameworkType("System.Windows.Application").GetField("User", BindingFlags.Public | BindingFlags.Static).SetValue(null, user);
        }

        /// <summary>Application.Current (made on first call, as the host would) with a main window of this title.</summary>
        public static object StartApplication(string mainWindowTitle)
        {
            var applicationType = FrameworkType("System.Windows.Application");
            var application = applicationType.GetProperty("Current").GetValue(null) ?? Activator.CreateInstance(applicationType);
            var window = Activator.CreateInstance(FrameworkType("System.Windows.Window"));
            window.GetType().GetProperty("Title").SetValue(window, mainWindowTitle);
            applicationType.GetProperty("MainWindow").SetValue(application, window);
            return application;
        }
    }
}
