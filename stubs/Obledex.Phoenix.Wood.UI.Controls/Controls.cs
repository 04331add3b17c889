// Stand-in for Obledex.Phoenix.Wood.UI.Controls (the woodworking runtime's input windows and buttons, not available): plain WPF controls.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.Windows.Input;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.Localization;
using Obledex.Phoenix.LogService;

namespace Obledex.Phoenix.Wood.UI.Controls
{
    /// <summary>The data an input window edits (a value with name, description, unit and effect time).</summary>
    public class InputDataContext
    {
        object value;
        string unit;

        public string Name { get; set; }

        public string Desc { get; set; }

        public string Unit
        {
            get { return UnitService.NeedToSLU(unit) ? UnitService.MetricToSLU_Unit(unit) : unit; }
            set { unit = value; }
        }

        public virtual string Path { get; set; }

        public virtual object Value
        {
            get { return value; }
            set { this.value = value; }
        }

        public virtual string EffectTime { get; set; }

        public Type ValueType
        {
            get { return Value == null ? null : Value.GetType(); }
        }

        /// <summary>The value in the user's unit system.</summary>
        public object DisplayValue
        {
            get
            {
                var v = Value;
                return v is double ? UnitService.MetricToSLU((double)v, unit) : v;
            }
        }

        /// <summary>The value as the input panel starts with it.</summary>
        public object InputDisplayValue
        {
            get
            {
                var v = DisplayValue;
                return v is double ? ((double)v).ToString("R", CultureInfo.InvariantCulture) : v;
            }
        }

        /// <summary>Takes a typed value; false with a message when it can't be taken.</summary>
        public virtual bool SetValue(object inputValue, ref string errorMsg)
        {
            if (inputValue == null)
            {
                errorMsg = Localizer.LS("UI.Controls.NullIsError", "不可以为空值！");
                return false;
            }
            try
            {
                var type = ValueType;
                Value = type == null || type == typeof(string) ? inputValue : Convert.ChangeType(inputValue, type, CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception)
            {
                errorMsg = Localizer.LS("UI.Controls.TypeError", "类型不匹配！");
                return false;
            }
        }
    }

    public interface IInputPanel
    {
        object Value { get; set; }

        void Selection();
    }

    /// <summary>A text box as input panel.</summary>
    public class InputTextPanel : TextBox, IInputPanel
    {
        public object Value
        {
            get { return Text; }
            set { Text = value == null ? string.Empty : value.ToString(); }
        }

        public void Selection()
        {
            Focus();
            SelectAll();
        }
    }

    /// <summary>The window that edits an InputDataContext: Apply hands the typed value to the context.</summary>
    public class InputWindowBase : Window, INotifyPropertyChanged
    {
        string prompt;

        public InputWindowBase()
        {
        }

        public InputWindowBase(InputDataContext inputDataContext)
        {
            InputDataContext = inputDataContext;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public InputDataContext InputDataContext { get; set; }

        public string Prompt
        {
            get { return prompt; }
            set
            {
                prompt = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Prompt)));
            }
        }

        public bool Apply(object value, ref string reason)
        {
            if (InputDataContext == null)
            {
                reason = Localizer.LS("UI.Controls.NoContext", "没有数据上下文");
                return false;
            }
            return InputDataContext.SetValue(value, ref reason);
        }

        public void CheckEffectTime()
        {
            var effect = InputDataContext == null ? null : InputDataContext.EffectTime;
            if (!string.IsNullOrEmpty(effect) && effect != "Immediately")
                Log.Information(string.Format(Localizer.LS("UI.Controls.EffectTime", "参数{0}修改后生效时间: {1}"), InputDataContext.Name, effect));
        }

        protected virtual IInputPanel GetCurrentPanel()
        {
            if (InputDataContext == null)
                return null;
            return new InputTextPanel { Value = InputDataContext.InputDisplayValue };
        }
    }

    public static class ControlsInput
    {
        public static Func<InputDataContext, Window> WindowSetting;
    }

    public class LuaInputMain : InputWindowBase
    {
        public LuaInputMain(InputDataContext inputDataContext)
            : base(inputDataContext)
        {
        }
    }

    /// <summary>Dialogs that Escape does not close.</summary>
    public static class FDialogNoEsc
    {
        public static bool Enabled { get; private set; }

        public static void SetFDialogNoEsc()
        {
            Enabled = true;
        }
    }

    /// <summary>A button that shows a parameter (by its path) and opens its input window.</summary>
    public class ParameterButton : Button
    {
        public string Path { get; set; }
    }

    /// <summary>Window-level hot keys.</summary>
    public class SHotKeyManager
    {
        protected virtual void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
        }

        protected virtual void Window_PreviewKeyUp(object sender, KeyEventArgs e)
        {
        }
    }

    /// <summary>A machining craft (a named set of process parameters).</summary>
    public class Craft
    {
        public string Name { get; set; }
    }
}

namespace Obledex.Phoenix.Wood.UI.Controls.Interactions
{
    public static class ShellFileOperationEx
    {
        /// <summary>Copies a file or a folder (with its contents) into the destination folder.</summary>
        public static void Copy(string source, string destDir)
        {
            Directory.CreateDirectory(destDir);
            if (Directory.Exists(source))
            {
                var target = System.IO.Path.Combine(destDir, System.IO.Path.GetFileName(source.TrimEnd('\\', '/')));
                foreach (var dir in Directory.GetDirectories(source, "*", SearchOption.AllDirectories))
                    Directory.CreateDirectory(dir.Replace(source, target));
                Directory.CreateDirectory(target);
                foreach (var file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
                    File.Copy(file, file.Replace(source, target), true);
            }
            else
            {
                File.Copy(source, System.IO.Path.Combine(destDir, System.IO.Path.GetFileName(source)), true);
            }
        }
    }
}
