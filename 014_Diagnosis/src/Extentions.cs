/*
 * Extension methods that walk WPF element trees. Two of them lazily yield every descendant of a
 * given type, depth first. The other two climb from an element to its nearest ancestor of a given
 * type and return null when there is none.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Diagnosis
{
    public static class Extentions
    {
        /// <summary>
        /// Finds the visual children.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="depObj">The dependency object.</param>
        /// <returns></returns>
        public static IEnumerable<T> FindVisualChildren<T>(this DependencyObject depObj) where T : DependencyObject
        {
            if (depObj != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    var child = VisualTreeHelper.GetChild(depObj, i);
                    if (child != null && child is T)
                    {
                        yield return (T)child;
                    }

                    foreach (T childOfChild in FindVisualChildren<T>(child))
                    {
                        yield return childOfChild;
                    }
                }
            }
        }

        /// <summary>
        /// Finds the logical children.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="depObj">The dependency object.</param>
        /// <returns></returns>
        public static IEnumerable<T> FindLogicalChildren<T>(this DependencyObject depObj) where T : DependencyObject
        {
            if (depObj != null)
            {
                // OfType drops logical children that are not DependencyObjects, such as plain
                // strings held as content, before recursing into them.
                foreach (DependencyObject child in LogicalTreeHelper.GetChildren(depObj).OfType<DependencyObject>())
                {
                    if (child != null && child is T)
                    {
                        yield return (T)child;
                    }

                    foreach (T childOfChild in FindLogicalChildren<T>(child))
                    {
                        yield return childOfChild;
                    }
                }
            }
        }

        /// <summary>
        /// Finds the visual ancestor.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dependencyObject">The dependency object.</param>
        /// <returns></returns>
        public static T FindVisualAncestor<T>(this DependencyObject dependencyObject) where T : class
        {
            // The search starts from the parent, so the start element is never returned even when
            // it is itself a T. VisualTreeHelper.GetParent needs a Visual or Visual3D at every
            // step.
            DependencyObject target = dependencyObject;
            do
            {
                target = VisualTreeHelper.GetParent(target);
            }
            while (target != null && !(target is T));
            return target as T;
        }

        /// <summary>
        /// Finds the logical ancestor.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dependencyObject">The dependency object.</param>
        /// <returns></returns>
        public static T FindLogicalAncestor<T>(this DependencyObject dependencyObject) where T : class
        {
            DependencyObject target = dependencyObject;
            do
            {
                DependencyObject parent = target;
                // When an element has no logical parent, as inside a control template, the visual
                // parent is used instead so the climb can continue past it.
                target = LogicalTreeHelper.GetParent(target);
                if (target == null)
                    target = VisualTreeHelper.GetParent(parent);
            }
            while (target != null && !(target is T));
            return target as T;
        }
    }
}
