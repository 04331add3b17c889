/*
 * A Grid behavior that moves focus between ScriptButton children with the Up and Down keys. While
 * the grid is loaded, it listens to its window's PreviewKeyDown and so sees keys before the
 * focused element. A key acts only when keyboard focus lies within GetFocusAreaObject or
 * GetFocusAreaObject2. The grid searched is the attached one when it holds a ScriptButton
 * directly, else the first grid found as the nearest Grid ancestor of a ScriptButton below it.
 * Focus moves from the button whose State is Normal to the next eligible one in that direction,
 * with no wrap-around.
 */
using Obledex.Phoenix.UI.Controls;
using Obledex.Phoenix.UI.Interactions;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Windows.Media;

namespace UISource
{
    public class UpDownKeyToScriptButtonBehavior : Behavior<Grid>
    {
        Window w;
        public static readonly DependencyProperty GetFocusAreaObjectProperty = DependencyProperty.Register("GetFocusAreaObject", typeof(UIElement), typeof(UpDownKeyToScriptButtonBehavior), null);
        public static readonly DependencyProperty GetFocusAreaObject2Property = DependencyProperty.Register("GetFocusAreaObject2", typeof(UIElement), typeof(UpDownKeyToScriptButtonBehavior), null);
        public UIElement GetFocusAreaObject
        {
            get
            {
                return (UIElement)GetValue(GetFocusAreaObjectProperty);
            }
            set
            {
                SetValue(GetFocusAreaObjectProperty, value);
            }
        }
        public UIElement GetFocusAreaObject2
        {
            get
            {
                return (UIElement)GetValue(GetFocusAreaObject2Property);
            }
            set
            {
                SetValue(GetFocusAreaObject2Property, value);
            }
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            if (UIFrames.IsInDesignerMode)
                return;
            AssociatedObject.Loaded += AssociatedObject_Loaded;
            AssociatedObject.Unloaded += AssociatedObject_Unloaded;
        }

        void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {
            // The window is kept so Unloaded can detach from the same window it attached to.
            w = Window.GetWindow(AssociatedObject);
            // Remove-then-add keeps one subscription across repeated Loaded events.
            w.PreviewKeyDown -= Window_PreviewKeyDown;
            w.PreviewKeyDown += Window_PreviewKeyDown;
            AssociatedObject.LostFocus -= AssociatedObject_LostFocus;
            AssociatedObject.LostFocus += AssociatedObject_LostFocus;
        }

        void AssociatedObject_LostFocus(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// The type argument is not used in the body. This returns true when the element has focus,
        /// holds the focused element as a descendant, or has a direct visual child with focus,
        /// searching deeper only through Panel children. A null element gives false.
        /// </summary>
        private bool IsFocusOnElement<T>(DependencyObject obj) where T : FrameworkElement
        {
            FrameworkElement el = obj as FrameworkElement;
            DependencyObject focusedElementAsDependencyObject = Keyboard.FocusedElement as DependencyObject;

            if (el == null)
            {
                return false;
            }
            else if (el.IsKeyboardFocused)
            {
                return true;
            }
            else if (focusedElementAsDependencyObject is Visual && el.IsAncestorOf(focusedElementAsDependencyObject))
            {
                return true;
            }
            else
            {
                DependencyObject childObject = null;
                for (int i = 0; i <= VisualTreeHelper.GetChildrenCount(obj) - 1; i++)
                {

                    childObject = VisualTreeHelper.GetChild(obj, i);


                    if (childObject is Panel)
                    {
                        if (IsFocusOnElement<FrameworkElement>(childObject))
                        {
                            return true;
                        }
                    }
                    else
                    {
                        FrameworkElement childElement = childObject as FrameworkElement;
                        if (childElement != null && childElement.IsKeyboardFocused)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var obj = AssociatedObject;
            if (obj == null)
                return;
            // Keeps obj when it holds ScriptButtons directly, else changes it to the first grid that
            // does, or stops when none is found.
            if (!FindAndUpdateGrid(ref obj))
                return;
            if (!obj.IsVisible)
                return;
            if (e.Key != Key.Up && e.Key != Key.Down)
                return;
            // Focus outside both areas, or both areas being null, leaves the key to normal
            // handling.
            if (!IsFocusOnElement<FrameworkElement>(GetFocusAreaObject) && !IsFocusOnElement<FrameworkElement>(GetFocusAreaObject2))
                return;
            if (e.Key == Key.Up)
            {
                bool f = false;
                // For example, with eligible children A, B and C where B is Normal, Up scans C,
                // marks the flag at B and focuses A; with A Normal, nothing follows and the key is
                // not handled.
                for (int i = obj.Children.Count - 1; i >= 0; i--)
                {
                    ScriptButton cb = obj.Children[i] as ScriptButton;
                    if (cb != null && cb.Focusable && cb.IsEnabled)
                    {
                        if (f)
                        {
                            // The newly focused button is set Normal, so the next press moves on
                            // from it.
                            cb.State = ScriptItemState.Normal;
                            cb.Focus();
                            e.Handled = true;
                            return;
                        }
                        if (cb.State == ScriptItemState.Normal)
                        {
                            f = true;
                        }
                    }
                }
            }
            else if (e.Key == Key.Down)
            {
                bool f = false;
                // The same scan runs forward, so Down from B focuses C.
                for (int i = 0; i < obj.Children.Count; i++)
                {
                    ScriptButton cb = obj.Children[i] as ScriptButton;
                    if (cb != null && cb.Focusable && cb.IsEnabled)
                    {
                        if (f)
                        {
                            cb.State = ScriptItemState.Normal;
                            cb.Focus();
                            e.Handled = true;
                            return;
                        }
                        if (cb.State == ScriptItemState.Normal)
                        {
                            f = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the grid given when it has a ScriptButton as a direct child (see
        /// ContainScriptButton); otherwise picks the first grid that does.
        /// </summary>
        private bool FindAndUpdateGrid(ref Grid grid)
        {
            // ContainScriptButton returns true when the grid has no direct ScriptButton child, so
            // this branch runs the search.
            if (ContainScriptButton<ScriptButton>(grid))
            {
                // The search always starts at the attached grid, and its results contain no nulls,
                // so the first grid in visual-tree order is taken; an empty result returns false.
                foreach (var item in FindGridsWithScriptButton<ScriptButton>(AssociatedObject))
                {
                    if (item != null)
                    {
                        grid = item;
                        return true;
                    }
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// 查找直接包含指定类型按钮的所有Grid
        /// </summary>
        private IEnumerable<Grid> FindGridsWithScriptButton<T>(DependencyObject associatedObject) where T : Button
        {
            // Each grid is added once, in the order its first button is found.
            var resultGrids = new List<Grid>();
            if (associatedObject == null)
                return resultGrids;

            var buttons = FindScriptButton<T>(associatedObject);
            foreach (var button in buttons)
            {
                var parentGrid = FindDirectParentGrid(button);
                if (parentGrid != null && !resultGrids.Contains(parentGrid))
                {
                    resultGrids.Add(parentGrid);
                }
            }
            return resultGrids;
        }

        /// <summary>
        /// This walks up to the nearest Grid ancestor, not only the direct parent. For buttons
        /// below the attached Grid, the walk stops at the attached Grid at the latest.
        /// </summary>
        private Grid FindDirectParentGrid(Button targetButton)
        {
            if (targetButton == null)
                return null;
            DependencyObject parent = VisualTreeHelper.GetParent(targetButton);
            while (parent != null)
            {
                Grid grid = parent as Grid;
                if (grid != null)
                {
                    return grid;
                }
                parent = VisualTreeHelper.GetParent(parent);
            }
            return null;
        }


        private IEnumerable<T> FindScriptButton<T>(DependencyObject container) where T : Button
        {
            var list = new List<T>();
            if (container != null)
                FindVisualChildren(container, list);
            return list;
        }

        /// <summary>
        /// This is a depth-first, pre-order walk that includes the start element itself. It also
        /// enters buttons' own visual trees, so nested buttons of type T are found too.
        /// </summary>
        private void FindVisualChildren<T>(DependencyObject parent, List<T> results) where T : Button
        {
            if (parent == null)
                return;
            T directT = parent as T;
            if (directT != null)
            {
                results.Add(directT);
            }
            // 递归遍历子元素
            int childCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childCount; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                FindVisualChildren(child, results);
            }
        }

        /// <summary>
        /// This returns false when the grid has a direct child of type T and true otherwise,
        /// including for a null grid.
        /// </summary>
        bool ContainScriptButton<T>(Grid grid) where T : ScriptButton
        {
            if (grid == null)
                return true;
            foreach (var ctrl in grid.Children)
            {
                if (ctrl is T)
                    return false;
            }
            return true;
        }

        protected override void OnDetaching()
        {
            // In designer mode OnAttached subscribed nothing, so there is nothing to remove.
            if (UIFrames.IsInDesignerMode)
                return;
            base.OnDetaching();
            AssociatedObject.Unloaded -= AssociatedObject_Unloaded;
            AssociatedObject.Loaded -= AssociatedObject_Loaded;
        }

        private void AssociatedObject_Unloaded(object sender, RoutedEventArgs e)
        {
            // The window is null when Loaded never ran, and then there is no key handler to
            // remove.
            if (w != null)
            {
                w.PreviewKeyDown -= Window_PreviewKeyDown;
            }
            AssociatedObject.LostFocus -= AssociatedObject_LostFocus;
        }
    }
}
