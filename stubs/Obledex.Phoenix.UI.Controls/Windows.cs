// Stand-in for Obledex.Phoenix.UI.Controls (the runtime's input windows, panels and buttons, not available): plain WPF controls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.Localization;
using Obledex.Phoenix.LogService;

namespace Obledex.Phoenix.UI.Controls
{
    /// <summary>An input panel of an input window: the value being typed.</summary>
    public interface IInputPanel
    {
        object Value { get; set; }

        /// <summary>Selects the typed text (after a rejected value).</summary>
        void Selection();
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

        /// <summary>The message shown under the input (why a value was refused).</summary>
        public string Prompt
        {
            get { return prompt; }
            set
            {
                prompt = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Prompt)));
            }
        }

        /// <summary>Name, description and unit of the edited value.</summary>
        public virtual string Details
        {
            get
            {
                if (InputDataContext == null)
                    return string.Empty;
                return string.Format("{0}\n{1}\n{2}", InputDataContext.Name, InputDataContext.Desc, InputDataContext.Unit);
            }
        }

        /// <summary>Hands the typed value to the context; false with the reason when it is refused.</summary>
        public bool Apply(object value, ref string reason)
        {
            if (InputDataContext == null)
            {
                reason = Localizer.LS("UI.Controls.NoContext", "没有数据上下文");
                return false;
            }
            return InputDataContext.SetValue(value, ref reason);
        }

        /// <summary>Tells the user when the new value takes effect (after a restart ...).</summary>
        public void CheckEffectTime()
        {
            var effect = InputDataContext == null ? null : InputDataContext.EffectTime;
            if (!string.IsNullOrEmpty(effect) && effect != "Immediately")
                Log.Information(string.Format(Localizer.LS("UI.Controls.EffectTime", "参数{0}修改后生效时间: {1}"), InputDataContext.Name, effect));
        }

        /// <summary>The panel for the context's value type: a text box holding the value as it is typed.</summary>
        protected virtual IInputPanel GetCurrentPanel()
        {
            if (InputDataContext == null)
                return null;
            return new InputTextPanel { Value = InputDataContext.InputDisplayValue };
        }
    }

    /// <summary>The host's choice of input window for a context.</summary>
    public static class ControlsInput
    {
        public static Func<InputDataContext, Window> WindowSetting;
    }

    /// <summary>The standard input window.</summary>
    public class LuaInputMain : InputWindowBase
    {
        public LuaInputMain(InputDataContext inputDataContext)
            : base(inputDataContext)
        {
        }
    }

    /// <summary>A modal window that blocks the main screen while an outside program runs.</summary>
    public class LockWindow : Window
    {
    }

    public class NumericTextBox : TextBox
    {
    }

    public class KeyboardButton : Button
    {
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

    public class LuaInputBoolPanel : UserControl, IInputPanel
    {
        public object Value { get; set; }

        public void Selection()
        {
        }
    }

    public class LuaInputColorPanel2 : UserControl, IInputPanel
    {
        public object Value { get; set; }

        public void Selection()
        {
        }
    }

    public class LuaInputStringPanel : UserControl, IInputPanel
    {
        public object Value { get; set; }

        public void Selection()
        {
        }
    }

    /// <summary>A file the UI may open in an editor.</summary>
    public class EditFile
    {
        public string FilePath { get; set; }

        /// <summary>True when FilePath names an existing file.</summary>
        public bool CanEdit
        {
            get { return !string.IsNullOrEmpty(FilePath) && File.Exists(FilePath); }
        }
    }

    /// <summary>A named series of values shown by a graph; MaxThresholdTransform caps the values at MaxThreshold
    /// while IsThresholdEnabled is on.</summary>
    public class DataEntity
    {
        public DataEntity(string name, IEnumerable<double> values)
        {
            Name = name;
            Values = new List<double>(values);
            MaxThreshold = double.MaxValue;
        }

        public string Name { get; private set; }

        public IList<double> Values { get; private set; }

        public bool IsThresholdEnabled { get; set; }

        public double MaxThreshold { get; set; }

        public Func<double, double> MaxThresholdTransform
        {
            get { return v => IsThresholdEnabled && v > MaxThreshold ? MaxThreshold : v; }
        }
    }

    /// <summary>Draws its DataEntity's values as circles: x the sample index, y the value through YDataTransform.</summary>
    public class CircleMarkerGraph : FrameworkElement
    {
        Func<double, double> yDataTransform;

        public Func<double, double> YDataTransform
        {
            get { return yDataTransform; }
            set
            {
                yDataTransform = value;
                InvalidateVisual();
            }
        }

        protected override void OnRender(System.Windows.Media.DrawingContext dc)
        {
            var entity = DataContext as DataEntity;
            if (entity == null || entity.Values.Count == 0 || ActualWidth <= 0 || ActualHeight <= 0)
                return;
            var transform = yDataTransform ?? (v => v);
            var ys = new List<double>();
            foreach (var v in entity.Values)
                ys.Add(transform(v));
            double min = double.MaxValue, max = double.MinValue;
            foreach (var y in ys)
            {
                min = Math.Min(min, y);
                max = Math.Max(max, y);
            }
            var span = max - min > 0 ? max - min : 1;
            for (int i = 0; i < ys.Count; i++)
            {
                var x = ys.Count == 1 ? ActualWidth / 2 : i * ActualWidth / (ys.Count - 1);
                var y = ActualHeight - (ys[i] - min) / span * ActualHeight;
                dc.DrawEllipse(System.Windows.Media.Brushes.SteelBlue, null, new Point(x, y), 2, 2);
            }
        }
    }
}

namespace Obledex.Phoenix.UI.Controls.BusServo.ServoParameter
{
    public class ServoParameterGrid : DataGrid
    {
    }
}
