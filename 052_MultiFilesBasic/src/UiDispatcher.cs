using System;
using System.Runtime.CompilerServices;
using System.Windows;

namespace MultiFilesBasic
{
    /// <summary>
    /// Runs a change of a task's file list on the WPF application's dispatcher, because Files is the
    /// source of a collection view. A host without a WPF application (a headless run) sets Invoker
    /// to run the work itself.
    /// </summary>
    public static class UiDispatcher
    {
        public static Action<Action> Invoker { get; set; }

        public static void Invoke(Action action)
        {
            if (Invoker != null)
            {
                Invoker(action);
                return;
            }
            InvokeOnApplication(action);
        }

        /// <summary>
        /// Kept apart so that only this method needs PresentationFramework.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void InvokeOnApplication(Action action)
        {
            Application.Current.Dispatcher.Invoke(action);
        }
    }
}
