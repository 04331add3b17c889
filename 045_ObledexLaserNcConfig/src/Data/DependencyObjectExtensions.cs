/*
 * Tree-walking helpers for WPF elements. FindLogicChild searches down the logical tree for the
 * first object of a given type. The two GetParent overloads climb from an element to the nearest
 * ancestor of a type, and one of them also requires the ancestor to pass a test. The upward walks
 * use the visual parent, and fall back to the logical Parent where the visual chain stops. All
 * three return null when nothing matches.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Obledex.Laser.NcConfig.Data
{
    public static class DependencyObjectExtensions
    {
        /// <summary>
        /// 查找依赖项对象中的第一个指定类型的控件
        /// </summary>
        /// <param name="depObj"></param>
        /// <returns></returns>
        public static T FindLogicChild<T>(this DependencyObject depObj) where T : DependencyObject
        {
            // The search is depth-first and checks the object itself before its children, so a
            // null start yields null.
            if (depObj != null)
            {
                if (depObj is T theChild)
                    return theChild;
                // A ContentPresenter is searched only through its Content, never through its
                // logical children, and an empty branch here returns null at once.
                if (depObj is ContentPresenter presenter)
                {
                    var child = FindLogicChild<T>(presenter.Content as DependencyObject);
                    if (child != null)
                    {
                        return child;
                    }
                    return null;
                }
                else
                {
                    foreach (object rawChild in LogicalTreeHelper.GetChildren(depObj))
                    {
                        // LogicalTreeHelper.GetChildren can also yield plain data such as strings,
                        // and these are skipped.
                        if (rawChild is DependencyObject)
                        {
                            var child = FindLogicChild<T>(rawChild as DependencyObject);
                            if (child != null)
                            {
                                return child;
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 获取父子控件元素中的指定父元素
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="element"></param>
        /// <returns></returns>
        public static T GetParent<T>(this DependencyObject element) where T : DependencyObject
        {
            if (element == null)
            {
                return default(T);
            }

            // The walk starts one level up, so the element itself is never returned. An element
            // with no visual parent gives null without its logical Parent being tried.
            var parent = VisualTreeHelper.GetParent(element);
            while (parent != null)
            {
                if (parent is T)
                {
                    break;
                }
                else
                {
                    DependencyObject tempParent = VisualTreeHelper.GetParent(parent);
                    if (tempParent != null)
                    {
                        parent = tempParent;
                    }
                    else
                    {
                        // The logical Parent is used only where the visual chain breaks. If the
                        // object there is not a FrameworkElement, the walk ends and null is
                        // returned.
                        if (parent is FrameworkElement element1)
                        {
                            parent = element1.Parent;
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }
            return parent as T;
        }

        /// <summary>
        /// 获取元素中指定的父元素
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="element"></param>
        /// <param name="pFunc"></param>
        /// <returns></returns>
        public static T GetParent<T>(this DependencyObject element, Func<T, bool> pFunc) where T : DependencyObject
        {
            if (element == null)
            {
                return default(T);
            }

            var parent = VisualTreeHelper.GetParent(element);

            // pFunc runs only on ancestors that are T. A null parent fails the test, enters the
            // loop and breaks. Example: with g => g.Name == "Root", a nearer unnamed Grid is
            // skipped and the climb continues.
            while (!((parent is T) && pFunc.Invoke(parent as T)))
            {
                if (parent == null)
                {
                    break;
                }
                else
                {
                    var tempParent = VisualTreeHelper.GetParent(parent);
                    if (tempParent != null)
                    {
                        parent = tempParent;
                    }
                    else
                    {
                        if (parent is FrameworkElement frameworkElement)
                        {
                            parent = frameworkElement.Parent;
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }
            return parent as T;
        }
    }
}
