using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Machine;
using NcConfig.ConfigHelper.Toc;

namespace MCodeConfig
{
    /// <summary>
    /// The M-code bindings of the M-code page. MCodeBindings.ncprog binds M numbers to functions, one
    /// "NC.M&lt;n&gt; = &lt;function&gt;" line each; the Default and OEM files hold the machine's own bindings
    /// (DefaultAndOemConfigBindings, whose numbers a user M-code may not take), the Active file the bindings that
    /// NcConfig writes (NcStudioBindings), among them the user M-codes ("NC.M100 = UsersMCode.M100"), which
    /// UserDefines lists.
    /// </summary>
    public class MCodeViewModel : INotifyPropertyChanged
    {
        const string UserFunctionPrefix = "UsersMCode.";
        static readonly Regex bindingLine = new Regex(@"^NC.M(\d+)\s*=\s*(\S+)");

        static MCodeViewModel instance;

        public static MCodeViewModel Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new MCodeViewModel();
                }
                return instance;
            }
        }

        bool isModified;

        MCodeViewModel()
        {
            var machine = MachineComponentsViewModel.Instance;
            DefaultAndOemConfigBindings = ReadBindings(Path.Combine(machine.DefaultPath, "MCodeBindings.ncprog"));
            foreach (var pair in ReadBindings(Path.Combine(machine.OEMPath, "MCodeBindings.ncprog")))
            {
                DefaultAndOemConfigBindings[pair.Key] = pair.Value;
            }
            NcStudioBindings = ReadBindings(MCodeManager.Instance.MCodeBindingsFile);
            foreach (var pair in NcStudioBindings.Where(p => p.Value.StartsWith(UserFunctionPrefix)).OrderBy(p => p.Key))
            {
                UserDefines.Add(new MCodeBinding(pair.Key, MFunction.New(MFunction.FType.Mcode, pair.Value), this));
            }
            isModified = false;
        }

        /// <summary>The bindings of the Default and OEM MCodeBindings.ncprog (the OEM one wins), by M number.</summary>
        public Dictionary<int, string> DefaultAndOemConfigBindings { get; private set; }

        /// <summary>The bindings of the Active MCodeBindings.ncprog, by M number, as Save writes them.</summary>
        public Dictionary<int, string> NcStudioBindings { get; private set; }

        /// <summary>The user M-codes bound to their UsersMCode functions (rebuilt by MCodeManager.SaveMCodeFile).</summary>
        public ObservableCollection<MCodeBinding> UserDefines { get; } = new ObservableCollection<MCodeBinding>();

        public bool IsModified
        {
            get { return isModified; }
            set
            {
                if (isModified == value)
                    return;
                isModified = value;
                IsModifiedChanged?.Invoke(this, EventArgs.Empty);
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsModified"));
            }
        }

        public event EventHandler IsModifiedChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Writes the Active MCodeBindings.ncprog: the user M-codes of UserDefines replace the UsersMCode bindings
        /// (a deleted user M-code loses its line), other lines stay as they are, new numbers are appended.
        /// </summary>
        public void Save()
        {
            foreach (var key in NcStudioBindings.Where(p => p.Value.StartsWith(UserFunctionPrefix)).Select(p => p.Key).ToList())
            {
                NcStudioBindings.Remove(key);
            }
            foreach (var binding in UserDefines.Where(b => b.MCode != null))
            {
                NcStudioBindings[binding.MCode.Value] = binding.Function.Path;
            }

            var file = MCodeManager.Instance.MCodeBindingsFile;
            var lines = new List<string>();
            var written = new HashSet<int>();
            if (File.Exists(file))
            {
                foreach (var line in File.ReadAllLines(file))
                {
                    var m = bindingLine.Match(line);
                    if (!m.Success)
                    {
                        lines.Add(line);
                        continue;
                    }
                    int key = int.Parse(m.Groups[1].Value);
                    string function;
                    if (!NcStudioBindings.TryGetValue(key, out function) || written.Contains(key))
                        continue;
                    lines.Add(function == m.Groups[2].Value ? line : BindingLine(key, function));
                    written.Add(key);
                }
            }
            foreach (var pair in NcStudioBindings.Where(p => !written.Contains(p.Key)).OrderBy(p => p.Key))
            {
                lines.Add(BindingLine(pair.Key, pair.Value));
            }
            MCodeManager.Instance.WriteFile(file, string.Join(Environment.NewLine, lines));
            IsModified = false;
        }

        /// <summary>Opens the M-code editor for a new user M-code.</summary>
        public void Add()
        {
            var window = new MCodeAdd(MCodeManager.Instance.UsersDefineMCodeDefaultFile);
            window.ShowDialog();
        }

        /// <summary>
        /// Removes every user M-code: its Lua file, its function description and its binding, then the OEM User
        /// Toc folder (so that the next save seeds it again from the bundled one; till then the MOD variables are
        /// the bundled User.mod's), and re-reads the Tocs list. The bindings file is written by the next Save.
        /// </summary>
        public void RecoverToFactorySetting()
        {
            var manager = MCodeManager.Instance;
            foreach (var item in manager.MCodeAdds.ToList())
            {
                if (File.Exists(item.MCodePath))
                    File.Delete(item.MCodePath);
                if (!string.IsNullOrEmpty(item.MCodeValue))
                    manager.DeleteMFunctionDescriptions(item.MCodeValue);
            }
            manager.MCodeAdds.Clear();
            foreach (var key in NcStudioBindings.Where(p => p.Value.StartsWith(UserFunctionPrefix)).Select(p => p.Key).ToList())
            {
                NcStudioBindings.Remove(key);
            }
            UserDefines.Clear();
            if (Directory.Exists(manager.UsersDefineDestPath))
                Directory.Delete(manager.UsersDefineDestPath, true);
            manager.ModView = new ModViewModel(Path.Combine(manager.UsersDefineSourcePath, "User.mod"));
            TocService.Instance.RefreshTocsLuaFile();
            IsModified = true;
        }

        static string BindingLine(int code, string function)
        {
            return string.Format("NC.M{0} = {1}", code, function);
        }

        static Dictionary<int, string> ReadBindings(string file)
        {
            var result = new Dictionary<int, string>();
            if (!File.Exists(file))
                return result;
            foreach (var line in File.ReadAllLines(file, Encoding.UTF8))
            {
                var m = bindingLine.Match(line);
                if (m.Success)
                    result[int.Parse(m.Groups[1].Value)] = m.Groups[2].Value;
            }
            return result;
        }
    }
}
