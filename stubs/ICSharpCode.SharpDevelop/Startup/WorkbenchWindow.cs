// Stand-in for ICSharpCode.SharpDevelop (SharpDevelop workbench host, not served): the WPF workbench window (menu, pads, view tabs).
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop.Workbench;

namespace ICSharpCode.SharpDevelop.Startup
{
    /// <summary>
    /// The main window, titled with the program's name: the main menu built from /NcConfig/MainMenu, the pads on the
    /// left (tabs), the opened view contents in the middle (tabs). Ctrl+S saves the active view.
    /// </summary>
    public class WorkbenchWindow : Window
    {
        readonly Workbench.Workbench workbench;
        /// <summary>
        /// Pads and views are plain WPF tab controls in this stub, with no docking layout, unlike
        /// SharpDevelop's workbench window, which docks its pads and views.
        /// </summary>
        readonly TabControl padTabs = new TabControl { TabStripPlacement = Dock.Bottom };
        readonly TabControl viewTabs = new TabControl();

        public static void Run(string[] args)
        {
            var app = Application.Current ?? new Application { ShutdownMode = ShutdownMode.OnMainWindowClose };
            var window = new WorkbenchWindow((Workbench.Workbench)SD.Workbench);
            app.MainWindow = window;
            window.Show();
            app.Run();
        }

        public WorkbenchWindow(Workbench.Workbench workbench)
        {
            this.workbench = workbench;
            Title = Assembly.GetEntryAssembly().GetName().Name;
            Width = 1280;
            Height = 800;
            var dock = new DockPanel();
            var menu = new Menu();
            foreach (var item in AddInTree.BuildItems<object>(SDBootstrapper.MainMenuPath, this, false))
                menu.Items.Add(CreateMenuItem(item));
            DockPanel.SetDock(menu, Dock.Top);
            dock.Children.Add(menu);
            var grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(280) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            Grid.SetColumn(padTabs, 0);
            var splitter = new GridSplitter { Width = 4, HorizontalAlignment = HorizontalAlignment.Stretch };
            Grid.SetColumn(splitter, 1);
            Grid.SetColumn(viewTabs, 2);
            grid.Children.Add(padTabs);
            grid.Children.Add(splitter);
            grid.Children.Add(viewTabs);
            dock.Children.Add(grid);
            Content = dock;

            foreach (var pad in workbench.Pads)
                AddPad(pad);
            workbench.Pads.CollectionChanged += (s, e) => { if (e.NewItems != null) foreach (PadDescriptor pad in e.NewItems) AddPad(pad); };
            foreach (var view in workbench.Views)
                AddView(view);
            workbench.Views.CollectionChanged += Views_CollectionChanged;
            workbench.BringToFrontRequested += (s, e) => Select(e.Item);
            viewTabs.SelectionChanged += (s, e) =>
            {
                var tab = viewTabs.SelectedItem as TabItem;
                if (tab != null && ReferenceEquals(e.OriginalSource, viewTabs))
                    workbench.ActiveViewContent = tab.Tag as IViewContent;
            };
            InputBindings.Add(new KeyBinding(new SaveActiveViewCommand(workbench), Key.S, ModifierKeys.Control));
        }

        static object CreateMenuItem(object item)
        {
            var descriptor = item as MenuItemDescriptor;
            if (descriptor == null)
                return item;
            if (descriptor.Codon["type"] == "Separator")
                return new Separator();
            var menuItem = new MenuItem { Header = descriptor.Label };
            var command = descriptor.Command as ICommand;
            if (command != null)
            {
                menuItem.Command = command;
                menuItem.CommandParameter = descriptor.Caller;
            }
            if (descriptor.SubItems != null)
                foreach (var sub in descriptor.SubItems)
                    menuItem.Items.Add(CreateMenuItem(sub));
            return menuItem;
        }

        void AddPad(PadDescriptor pad)
        {
            padTabs.Items.Add(new TabItem { Header = StringParser.Parse(pad.Title), Content = pad.PadContent.Control, Tag = pad });
        }

        void AddView(IViewContent view)
        {
            var tab = new TabItem { Header = view.TitleName, Content = view.Control, Tag = view };
            view.TitleNameChanged += (s, e) => tab.Header = view.TitleName;
            viewTabs.Items.Add(tab);
        }

        void Views_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
                foreach (IViewContent view in e.OldItems)
                    foreach (var tab in viewTabs.Items.OfType<TabItem>().Where(t => t.Tag == view).ToList())
                        viewTabs.Items.Remove(tab);
            if (e.NewItems != null)
                foreach (IViewContent view in e.NewItems)
                    AddView(view);
        }

        void Select(object item)
        {
            foreach (TabItem tab in viewTabs.Items.OfType<TabItem>().Concat(padTabs.Items.OfType<TabItem>()))
                if (tab.Tag == item)
                    tab.IsSelected = true;
        }

        sealed class SaveActiveViewCommand : ICommand
        {
            readonly Workbench.Workbench workbench;
            public SaveActiveViewCommand(Workbench.Workbench workbench) { this.workbench = workbench; }
            public event EventHandler CanExecuteChanged { add { } remove { } }
            public bool CanExecute(object parameter) { return workbench.ActiveViewContent != null; }

            public void Execute(object parameter)
            {
                var view = workbench.ActiveViewContent;
                var withoutFile = view as AbstractViewContentWithoutFile;
                var customized = view as ICustomizedCommands;
                if (customized != null)
                    customized.SaveCommand();
                else if (withoutFile != null)
                    withoutFile.Save();
                else if (view != null)
                    foreach (var file in view.Files)
                        file.SaveToDisk();
            }
        }
    }
}
