/*
 * Keeps the DoubleArea add-in's pin-mapping settings in one lazily created instance and keeps its
 * enabled flag in step with MachineComponentsViewModel. Any mapping edit marks the model modified.
 * Saving writes the flag, runs the base save and clears IsModified only on success.
 */
using System.ComponentModel;
using System.IO;
using System.Reflection;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

using NcConfig.Controls;

using Machine;

namespace NcConfig
{
    public class DoubleAreaViewModel : BasicAddin
    {
        private static DoubleAreaViewModel instance = null;
        
        public static DoubleAreaViewModel Instance {
            get {
                // The first read builds the instance, and its constructor loads data at once, so
                // MachineComponentsViewModel.Instance must already be usable by then.
                if(instance == null)
                {
                    instance = new DoubleAreaViewModel("DoubleArea");
                    return instance;
                }
                else
                    return instance;
            }
        }
        private DoubleAreaViewModel(string name) : base(name)
        {
            OnLoadData();
        }
        public override void UpdatePrivatePortMappings()
        {
            //闲置
        }
        public override void OnLoadData()
        {
            //注销
            foreach (var port in PrivatePortMappings)
                port.PropertyChanged -= MappingPortChagngedHandler;
            //装载
            PrivatePortMappings.Clear();
            //装载DoubleArea的“应用映射区的引脚映射”
            Loadnccfg(Name);
            // Removing handlers before Clear keeps a repeated load from attaching a second handler
            // to the same mapping object.
            foreach (var port in PrivatePortMappings)
                port.PropertyChanged += MappingPortChagngedHandler;
            // This assignment goes through the IsEnabled override, so it also writes the same
            // value back to MachineComponentsViewModel.
            IsEnabled = MachineComponentsViewModel.Instance.IsDoubleAreaEnabled;
        }
        public override bool IsEnabled 
        {
            get { return base.IsEnabled; }
            set 
            { 
                base.IsEnabled = value; 
                MachineComponentsViewModel.Instance.IsDoubleAreaEnabled = value;
            }
        }
        protected override string AssemblyLocation
        {
            get { return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location); }
        }

        public override bool Save()
        {
            // The enabled flag is written as a machine parameter before the base save runs,
            // whether or not that save then succeeds.
            MachineComponentsViewModel.Instance.WriteParam("DoubleArea", "IsEnable", IsEnabled);
            OnSavingParamView();
            bool succeeded = base.Save();
            // IsModified is cleared only when base.Save succeeds; the result is passed back to
            // the caller.
            if (succeeded)
                IsModified = false;
            return succeeded;
        }
        protected override void MappingPortChagngedHandler(object sender, PropertyChangedEventArgs e)
        {
            IsModified = true;
        }
        protected override void MachinePropertyChangedHandler(object sender, PropertyChangedEventArgs e)
        {
            if ("IsDoubleAreaEnabled" == e.PropertyName)
            {
                IsEnabled = MachineComponentsViewModel.Instance.IsDoubleAreaEnabled;
            }
        }

    }
}
