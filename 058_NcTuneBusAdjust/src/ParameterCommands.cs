using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Input;
using ICSharpCode.Core;

namespace NcTune.BusAdjust
{
    /// <summary>
    /// The parameter table's commands. They act on the selected axis, or on every bus axis when "All Axes" (index -1)
    /// is selected, and only while every channel is in Reset or Ready.
    /// </summary>
    public abstract class DriverParameterCommandBase : ICommand
    {
        protected readonly DriverParameterViewModel ViewModel;
        protected readonly ServoManager Servos;

        protected DriverParameterCommandBase(DriverParameterViewModel viewModel, ServoManager servos)
        {
            ViewModel = viewModel;
            Servos = servos;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public virtual bool CanExecute(object parameter)
        {
            return ViewModel.CanAllCannelExecute();
        }

        public abstract void Execute(object parameter);

        /// <summary>The selected axis's name, or "" for all axes.</summary>
        protected string SelectedAxisName
        {
            get
            {
                var axis = ViewModel.SelectedBusAxis;
                return axis == null || axis.Index < 0 ? string.Empty : Servos[axis.Index].Axis.Name;
            }
        }

        /// <summary>The drives the command acts on: the selected axis's, or every bus axis's.</summary>
        protected IEnumerable<ServoServices> SelectedServos
        {
            get
            {
                var axis = ViewModel.SelectedBusAxis;
                if (axis != null && axis.Index >= 0)
                {
                    return new[] { Servos[axis.Index] };
                }
                return Servos.Cast<ServoServices>().Where(s => s != null && s.Comm.IsBusAxisEnabled()).ToList();
            }
        }

        /// <summary>Runs a drive action; the view shows its progress window (Tag) while it runs.</summary>
        protected void RunAction(int action)
        {
            ViewModel.Tag = true;
            if (!Servos.Excute(SelectedAxisName, action))
            {
                ViewModel.Tag = false;
                LogService.Log.Warning(ResourceService.GetString("NcTune.BusAdjust.CanNotOperation"), null);
            }
            ViewModel.UpdateParam();
        }
    }

    /// <summary>Reads the parameters back from the drive(s).</summary>
    public class RefreshCommand : DriverParameterCommandBase
    {
        public RefreshCommand(DriverParameterViewModel viewModel, ServoManager servos) : base(viewModel, servos) { }

        public override void Execute(object parameter)
        {
            RunAction(ServoManager.ReadAllParam);
        }
    }

    /// <summary>Writes every parameter's factory default to the drive(s).</summary>
    public class FactoryResetCommand : DriverParameterCommandBase
    {
        public FactoryResetCommand(DriverParameterViewModel viewModel, ServoManager servos) : base(viewModel, servos) { }

        public override void Execute(object parameter)
        {
            RunAction(ServoManager.FactoryReset);
        }
    }

    /// <summary>
    /// Saves the parameters of the drive(s) to a file, one line "axis name;parameter ID;value". The file is the command
    /// parameter, else the one the user picks.
    /// </summary>
    public class ExportCommand : DriverParameterCommandBase
    {
        public ExportCommand(DriverParameterViewModel viewModel, ServoManager servos) : base(viewModel, servos) { }

        public override void Execute(object parameter)
        {
            var path = parameter as string ?? AskFile();
            if (string.IsNullOrEmpty(path))
            {
                return;
            }
            var lines = new List<string>();
            foreach (var servo in SelectedServos)
            {
                foreach (var p in servo.Param.Params)
                {
                    lines.Add(string.Join(";", servo.Axis.Name, p.IDStr, p.Value.ToString(CultureInfo.InvariantCulture)));
                }
            }
            File.WriteAllLines(path, lines);
        }

        private static string AskFile()
        {
            var dialog = new Microsoft.Win32.SaveFileDialog { Filter = "*.txt|*.txt", DefaultExt = ".txt" };
            return dialog.ShowDialog() == true ? dialog.FileName : null;
        }
    }

    /// <summary>
    /// Writes the values of a file saved by Export to the drive(s) it names (only drives the command acts on); a line
    /// that names no such parameter or holds a value the drive refuses is logged and skipped.
    /// </summary>
    public class ImportCommand : DriverParameterCommandBase
    {
        public ImportCommand(DriverParameterViewModel viewModel, ServoManager servos) : base(viewModel, servos) { }

        public override void Execute(object parameter)
        {
            var path = parameter as string ?? AskFile();
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return;
            }
            var servos = SelectedServos.ToList();
            foreach (var line in File.ReadAllLines(path))
            {
                var parts = line.Split(';');
                if (parts.Length != 3)
                {
                    continue;
                }
                var servo = servos.FirstOrDefault(s => s.Axis.Name == parts[0]);
                var i = servo == null ? -1 : servo.Param.Params.FindIndex(p => p.IDStr == parts[1]);
                int value;
                if (i < 0 || !int.TryParse(parts[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out value) || !servo.Param.Write(i, value))
                {
                    LogService.Log.Warning(line, null);
                }
            }
            ViewModel.UpdateParam();
        }

        private static string AskFile()
        {
            var dialog = new Microsoft.Win32.OpenFileDialog { Filter = "*.txt|*.txt" };
            return dialog.ShowDialog() == true ? dialog.FileName : null;
        }
    }
}
