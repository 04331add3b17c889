// Stand-in for the IMotion suite's tool forms (Obledex.IMotion.UI / IMotionPlus, not available): plain WinForms forms
// named after their type, each showing which drive it works on; a form opens only once a drive is chosen (AppService).
using System;
using System.Windows.Forms;
using Obledex.IMotion.Data;
using Obledex.IMotion.Servo;

namespace Obledex.IMotion.UI
{
    /// <summary>A form that may refuse to open (e.g. no drive chosen).</summary>
    public interface IBusinessForm
    {
        bool AllowDisplay();
    }

    /// <summary>The owner window of the suite's message dialogs.</summary>
    public static class TaskDialogEx
    {
        public static IWin32Window Owner { get; set; }
    }

    /// <summary>The drive the tools work on (chosen in the drive selection).</summary>
    public static class AppService
    {
        public static object BaseTarget { get; private set; }

        public static void Initialize(DeviceInfo deviceInfo)
        {
            BaseTarget = deviceInfo == null ? null : new Target(deviceInfo);
        }

        public static void Clear()
        {
            BaseTarget = null;
        }
    }

    /// <summary>The common shape of the tool forms: Name is the type name, Text names the tool and the drive.</summary>
    public class ToolForm : Form, IBusinessForm
    {
        public ToolForm()
        {
            Name = GetType().Name;
            var target = AppService.BaseTarget as Target;
            Text = GetType().Name + (target == null ? string.Empty : " - " + target.Info.OriginalModel);
            Controls.Add(new Label { Dock = DockStyle.Fill, Text = Text });
        }

        public virtual bool AllowDisplay()
        {
            return AppService.BaseTarget != null;
        }
    }

    public class AlarmForm : ToolForm { }
    public class AxisNameForm : ToolForm { }
    public class DeviceInfoForm : ToolForm { }
    public class FFTAnalyzeForm : ToolForm { }
    public class GainForm3 : ToolForm { }
    public class IOFuncForm : ToolForm { }
    public class LogJournalForm : ToolForm { }
    public class MechanicalAnalysisForm : ToolForm { }
    public class MonitorForm : ToolForm { }
    public class ResetEncoderForm : ToolForm { }
    public class SoftRebootForm : ToolForm { }
    public class WaveForm : ToolForm { }

    public class SpeedCompensationForm : ToolForm
    {
        public SpeedCompensationForm(SpeedCompensationFunc func)
        {
            Func = func;
        }

        public SpeedCompensationFunc Func { get; private set; }
    }

    /// <summary>An ICommand over an Action&lt;object&gt;.</summary>
    public class RelayCommand : System.Windows.Input.ICommand
    {
        readonly Action<object> execute;
        readonly Predicate<object> canExecute;

        public RelayCommand(Action<object> execute, Predicate<object> canExecute = null)
        {
            this.execute = execute ?? throw new ArgumentNullException("execute");
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter)
        {
            return canExecute == null || canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            execute(parameter);
        }
    }
}

namespace IMotionPlus
{
    /// <summary>The suite's shell (its main object); creating it makes the suite ready for use.</summary>
    public class Shell
    {
    }

    /// <summary>The parameter table form; the argument names the parameter view ("Param").</summary>
    public class ParameterForm : Obledex.IMotion.UI.ToolForm
    {
        public ParameterForm(string view)
        {
            View = view;
        }

        public string View { get; private set; }
    }
}
