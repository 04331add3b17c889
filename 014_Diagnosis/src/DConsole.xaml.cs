/*
 * Connects a console-style control to a DConsoleViewModel. The constructor makes the view model
 * the data context, attaches a one-item delete menu to the PinDatas list and focuses the input box
 * once the control is loaded. The button and checkbox handlers forward to the view model. Show and
 * UnShow add and remove its timer tick, and Dispose undoes the event wiring before disposing the
 * view model and the input.
 */
using Diagnosis.Model;
using Diagnosis.ViewModel;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Diagnosis
{
    /// <summary>
    /// DConsole.xaml 的交互逻辑
    /// </summary>
    public partial class DConsole : CustomControl
    {
        private DConsoleViewModel dConsoleViewModel;
        public DConsole()
        {
            this.InitializeComponent();
            dConsoleViewModel = new DConsoleViewModel(this);
            this.DataContext = dConsoleViewModel;
            ContextMenu menu = new ContextMenu();
            var deleteMenu = new MenuItem { Header = "删除" };
            deleteMenu.Click += DeletePinClick;
            menu.Items.Add(deleteMenu);
            this.PinDatas.ContextMenu = menu;
            Loaded += DConsoleLoaded;
        }

        private void DConsoleLoaded(object sender, RoutedEventArgs e)
        {
            this.input.TextBox.Focus();
        }

        private void DeletePinClick(object sender, RoutedEventArgs e)
        {
            this.DeletePins();
        }

        /// <summary>
        /// Only PinData entries among the selected items are passed on, and other item types are
        /// skipped. With nothing selected, a prompt is appended to the output instead. A selection
        /// that holds no PinData still calls DeletePins, with an empty list.
        /// </summary>
        private void DeletePins()
        {
            var selectItems = this.PinDatas.SelectedItems;
            if (selectItems.Count == 0)
            {
                this.output.AppendText($"\r 请选择要删除的条目");
                return;
            }
            var pins = new List<PinData>();
            foreach (var item in selectItems)
            {
                if (item is PinData)
                {
                    pins.Add(item as PinData);
                }
            }
            this.dConsoleViewModel.DeletePins(pins);
        }

        /// <summary>
        /// Checking the box switches the input to wrapping, multi-line entry and calls DeleteKeys.
        /// Unchecking it calls AddKeys but restores only the centred alignment, so wrapping and
        /// AcceptsReturn keep the values set while the box was checked.
        /// </summary>
        private void multiline_Click(object sender, RoutedEventArgs e)
        {
            if (this.multiline.IsChecked == true)
            {
                this.dConsoleViewModel.DeleteKeys();
                this.input.TextBox.TextWrapping = TextWrapping.Wrap;
                this.input.TextBox.AcceptsReturn = true;
                this.input.TextBox.VerticalContentAlignment = VerticalAlignment.Top;
            }
            else
            {
                this.dConsoleViewModel.AddKeys();
                this.input.TextBox.VerticalContentAlignment = VerticalAlignment.Center;
            }
        }

        private void ok_Click(object sender, RoutedEventArgs e)
        {
            this.dConsoleViewModel.DoDiagonst();
        }

        public override void Show()
        {
            this.dConsoleViewModel.AddTimerTick();
        }

        public override void UnShow()
        {
            this.dConsoleViewModel.DeleteTimerTick();
        }
        /// <summary>
        /// IsChecked != false also treats an indeterminate state as checked. The loop unhooks the
        /// handler that the constructor added to the single menu item.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (multiline.IsChecked != false)
            {
                this.dConsoleViewModel?.DeleteKeys();
            }
            this.dConsoleViewModel?.Dispose();
            Loaded -= DConsoleLoaded;
            foreach (MenuItem item in this.PinDatas.ContextMenu.Items)
            {
                item.Click -= DeletePinClick;
            }
            this.input?.Dispose();
            base.Dispose(disposing);
            GC.SuppressFinalize(this);
        }
    }
}
