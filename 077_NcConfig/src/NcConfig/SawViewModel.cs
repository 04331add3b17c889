/*
 * Runs the saw configuration add-in as one shared instance, loading its port mappings from the
 * "Saw" configuration. Construction reloads the mappings first and then calls OnLoadData, which
 * clears the modified flags here and on MachineComponentsViewModel. Any change to a mapping sets
 * IsModified, and Save clears it only when the base save succeeds. IsEnabled follows
 * MachineComponentsViewModel.IsSawEnabled at load time and whenever that property changes.
 */
using System.IO;
using System.IO.Ports;
using System.Reflection;
using Machine;

namespace NcConfig
{
    public class SawViewModel : BasicAddin
    {
        private const string CONFIGNAME = "Saw";
        private static SawViewModel instance;
        private static readonly int DefaultSawAxisIndex = 3;

        public static SawViewModel Instance
        {
            get
            {
                // The instance is built with the "Saw" configuration name on first access and
                // reused afterwards.
                if (instance == null)
                {
                    instance = new SawViewModel(CONFIGNAME);
                    return instance;
                }
                else
                {
                    return instance;
                }
            }
        }

        public override bool CanModify
        {
            get
            {
                // Editing also needs at least one rotary axis in use, so a count of 0 gives false
                // whatever the base allows.
                return base.CanModify && MachineComponentsViewModel.Instance.RotaryAxisUsedCount > 0;
            }
        }


        private SawViewModel(string name)
            : base(name)
        {
            UpdatePrivatePortMappings();
            OnLoadData();
        }

        public override void OnLoadData()
        {
            GetSawAxisIndex();
            IsEnabled = MachineComponentsViewModel.Instance.IsSawEnabled;
            IsModified = false;
            IsAxisRelatedAddin = true;
            // Loading also resets the shared machine components model's modified flag.
            MachineComponentsViewModel.Instance.IsModified = false;
        }

        public override void UpdatePrivatePortMappings()
        {
            foreach (var pm in PrivatePortMappings)
            {
                // The handler is removed before the reload and added again after it, so repeated
                // calls never attach it twice to the same mapping.
                pm.PropertyChanged -= MappingPortChagngedHandler;
            }
            base.Loadnccfg(CONFIGNAME);
            foreach (var pm in PrivatePortMappings)
            {
                pm.PropertyChanged += MappingPortChagngedHandler;
            }
            // Tells bindings that the mapping list may have been replaced.
            RaisePropertyChanged("PrivatePortMappings");
        }

        protected override string AssemblyLocation
        {
            get
            {
                // Resolves to the folder holding the assembly that contains this code.
                return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            }
        }

        public override bool Save()
        {
            // Runs the save preparation hook before the base save writes data.
            OnSavingParamView();
            var result = base.Save();
            // IsModified is reset only when base.Save succeeds.
            if (result)
            {
                IsModified = false;
            }
            return result;
        }

        protected override void MappingPortChagngedHandler(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            IsModified = true;
        }

        protected override void MachinePropertyChangedHandler(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // All machine property changes except IsSawEnabled are ignored here.
            if ("IsSawEnabled" == e.PropertyName)
            {
                IsEnabled = MachineComponentsViewModel.Instance.IsSawEnabled;
            }
        }

        void GetSawAxisIndex()
        {
        }
    }
}
