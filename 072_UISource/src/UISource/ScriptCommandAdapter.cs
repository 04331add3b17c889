/*
 * Exposes a Lua table found under ScriptCommands as a UICommand, so a script supplies a button's
 * text, enabled state, action, checked state and visibility. Each member looks up a same-named
 * entry in that table through Scripts.Lua.FindTable. CanExecute, Execute, IsChecked and Visibility
 * keep the found entry in a field, call it with no arguments and use only its first return value.
 * Text keeps the resolved string, and IsPortButton keeps only whether an IsChecked entry exists.
 * Exceptions are caught: most members log them and fall back to false or the current text, while
 * Visibility returns null.
 */
using System;
using System.Collections.Generic;

using Obledex.Phoenix.LogService;
using Obledex.Phoenix.UI.Interactions;
using System.Windows;

namespace UISource
{
    class ScriptCommandAdapter : UICommand
    {
        /// <summary>
        /// 脚本控制逻辑(lua:ScriptCommands.xxx)
        /// </summary>
        private readonly object cmdTable;
        /// <summary>
        /// 按钮显示文本
        /// </summary>
        private string text;
        /// <summary>
        /// 是否是端口按钮
        /// </summary>
        private bool? isPortButton;
        /// <summary>
        /// 控制按钮实现是否可执行(lua:ScriptCommands.xxx.CanExecute())
        /// </summary>
        private object canExecute;
        /// <summary>
        /// 操作函数执行入口点(lua:ScriptCommands.xxx.Execute())
        /// </summary>
        private object execute;
        /// <summary>
        /// 如果实现是端口按钮则须实现此标识(lua:ScriptCommands.xxx.IsChecked())
        /// </summary>
        private object isChecked;
        /// <summary>
        /// 隐藏函数表(lua:ScriptCommands.xxx.Visibility())
        /// </summary>
        private object visibility;
        public ScriptCommandAdapter(string tname)
        {
            // The table is fetched once here by its dotted path, and every later lookup searches
            // this object rather than reading the global path again.
            cmdTable = Scripts.Lua["ScriptCommands." + tname];
        }
        public override string Text
        {
            get
            {
                try
                {
                    // Text is resolved only while the cached value is null. A string or a non-null
                    // function result is kept for all later reads, and a missing or other-typed
                    // entry caches an empty string.
                    if (text == null)
                    {
                        var obj = Scripts.Lua.FindTable(cmdTable, "Text");
                        if (obj != null)
                        {
                            Type type = obj.GetType();
                            // Types are compared by simple name, so a Lua string arrives as
                            // System.String and a callable as a type named LuaFunction.
                            if (type.Name == "String")
                            {
                                text = (string)obj;
                            }
                            else if (type.Name == "LuaFunction")
                            {
                                // If the function's first return value is null, text stays null
                                // and the next read calls the function again.
                                var vals = Scripts.Lua.CallFunction(obj, null);
                                if (vals[0] != null)
                                {
                                    text = (string)vals[0];
                                }
                            }
                            else
                            {
                                text = "";
                            }
                        }
                        else
                        {
                            text = "";
                        }
                    }
                }
                catch (Exception)
                {
                    // After an exception the current text is returned, which may still be null.
                    Log.Inner("ScriptCommand " + text + " IsChecked cause an exception", "ScriptCommandAdapter");
                }
                return text;
            }
        }
        public override bool IsPortButton
        {
            get
            {
                // The nullable holds the answer, so only the first read searches the table.
                if (!isPortButton.HasValue)
                {
                    isPortButton = false;
                    // A command counts as a port button exactly when its table has an IsChecked
                    // entry, the same entry the IsChecked property later calls.
                    var obj = Scripts.Lua.FindTable(cmdTable, "IsChecked");
                    if (obj != null)
                    {
                        isPortButton = true;
                    }
                }
                return isPortButton.GetValueOrDefault();
            }
        }
        public override bool CanExecute(object parameter)
        {
            try
            {
                base.CanExecute(parameter);
                // Only a found entry is cached, so when the table has no CanExecute entry the
                // lookup repeats on every call.
                if (canExecute == null)
                    canExecute = Scripts.Lua.FindTable(cmdTable, "CanExecute");
                if (canExecute != null)
                {
                    var vals = Scripts.Lua.CallFunction(canExecute, null);
                    if (vals[0] != null)
                    {
                        // The first return value is unboxed to bool; a non-bool value throws, is
                        // caught below and gives false.
                        return (bool)vals[0];
                    }
                }
            }
            catch (Exception)
            {
                Log.Inner("ScriptCommand " + Text + " CanExecute cause an exception", "ScriptCommandAdapter");
            }
            // A missing function, a null result and an exception all give false, so the command
            // reports that it cannot run.
            return false;
        }
        public override void Execute(object parameter)
        {
            try
            {
                if (execute == null)
                    execute = Scripts.Lua.FindTable(cmdTable, "Execute");
                // With no Execute entry in the table, executing does nothing.
                if (execute != null)
                    Scripts.Lua.CallFunction(execute, null);
            }
            catch (Exception)
            {
                Log.Inner("ScriptCommand " + Text + " Execute cause an exception", "ScriptCommandAdapter");
            }
        }
        public override bool IsChecked
        {
            get
            {
                try
                {
                    if (isChecked == null)
                        isChecked = Scripts.Lua.FindTable(cmdTable, "IsChecked");
                    if (isChecked != null)
                    {
                        // The script is called on every read, so the checked state follows the
                        // script without caching.
                        var vals = Scripts.Lua.CallFunction(isChecked, null);
                        if (vals[0] != null)
                        {
                            return (bool)vals[0];
                        }
                    }
                }
                catch (Exception)
                {
                    Log.Inner("ScriptCommand " + Text + " IsChecked cause an exception", "ScriptCommandAdapter");
                }
                return false;
            }
        }

        public override Visibility? Visibility
        {
            get
            {
                try
                {
                    if (visibility == null)
                        visibility = Scripts.Lua.FindTable(cmdTable, "Visibility");
                    if (visibility != null)
                    {
                        var vals = Scripts.Lua.CallFunction(visibility, null);
                        if (vals[0] != null)
                        {
                            // Script numbers map as 0 to Visible, 1 to Hidden and 2 to Collapsed;
                            // for example, a script returning 3 falls through and gives null.
                            int val = Convert.ToInt32(vals[0]); if (val == 0)
                                return System.Windows.Visibility.Visible;
                            else if (val == 1)
                                return System.Windows.Visibility.Hidden;
                            else if (val == 2)
                                return System.Windows.Visibility.Collapsed;
                        }
                    }
                }
                catch (Exception)
                {
                    // Unlike the other members, an exception here is not logged and gives the same
                    // null as no answer.
                    return null;
                }
                return null;
            }
        }
    }
}
