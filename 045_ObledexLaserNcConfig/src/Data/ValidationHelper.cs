/*
 * Tracks, for each registered view, the TextBoxes whose Text binding currently has validation
 * errors. It also blocks a ConfigViewModel save while any registered view bound to that model has
 * errors. Validation.Error events update the set, and they reach the handler only from bindings
 * that raise them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Obledex.Laser.NcConfig.Data
{
    /// <summary>
    /// WPF验证帮助类
    /// </summary>
    internal static class ValidationHelper
    {
        /// <summary>
        /// Views are held here until unregistered.
        /// </summary>
        private static readonly Dictionary<FrameworkElement, HashSet<object>> _errorCache
            = new Dictionary<FrameworkElement, HashSet<object>>();

        /// <summary>
        /// 注册验证处理
        /// </summary>
        /// <param name="view">验证元素</param>
        internal static void RegisterValidationHandler(this FrameworkElement view)
        {
            // Registering a view again replaces its set with an empty one.
            _errorCache[view] = new HashSet<object>();

            // The save check is added only if the DataContext is already a ConfigViewModel when
            // this runs.
            if (view.DataContext is ConfigViewModel vm)
            {
                vm.SavePreconditionCheck += (object sender, out string info) =>
                {
                    // This scans every registered view whose DataContext is the sender, not only
                    // this view.
                    if (_errorCache.Any(errorCache => errorCache.Key.DataContext == sender && errorCache.Value.Any()))
                    {
                        info = Localizer.LS("LaserNcConfigPlus.Addin.HasInputError", "存在不正确的参数输入");
                        return false;
                    }
                    info = string.Empty;
                    return true;
                };
            }

            Validation.AddErrorHandler(view, ValidationHandler);
        }

        /// <summary>
        /// 取消注册验证处理
        /// </summary>
        /// <param name="view">验证元素</param>
        internal static void UnregisterValidationHandler(this FrameworkElement view)
        {
            Validation.RemoveErrorHandler(view, ValidationHandler);
            _errorCache.Remove(view);
        }

        /// <summary>
        /// 验证处理
        /// </summary>
        private static void ValidationHandler(object sender, ValidationErrorEventArgs args)
        {
            var frameworkElement = sender as FrameworkElement;

            var errorCache = _errorCache[frameworkElement];

            // The TextBox's current binding errors are checked again instead of trusting the
            // event's action, so the set matches the present state. A source that is not a TextBox
            // is removed, which does nothing if it was never added.
            if ((args.OriginalSource as TextBox)?.GetBindingExpression(TextBox.TextProperty)?.ValidationErrors?.Any() == true)
            {
                errorCache.Add(args.OriginalSource);
            }
            else
            {
                errorCache.Remove(args.OriginalSource);
            }
        }
    }
}
