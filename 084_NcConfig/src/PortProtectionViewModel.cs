/*
 * Each ProtectionEntity holds one output-port protection setting (path, enable flag, protection
 * type and follow path) and keeps it in step with the mappings in PortMappingViewModel.Instance
 * and the controllers in DeviceConfigViewModel. It subscribes to their mapping, replace and
 * controller-changed events in its constructor and detaches from them in Dispose. Property setters
 * raise per-field modified flags and set PortProtectionViewModelEx.Instance.IsModified, while
 * SetData loads values without touching either. Validity is recomputed on every read by CheckPath
 * and CheckFollowPath against the current mappings. ProtectionTypeItem turns a protection type
 * into its localized display text.
 */
using GalaSoft.MvvmLight;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NcConfig
{
    public class ProtectionEntity : ObservableObject, IDisposable
    {
        private bool isDisposed;

        private bool isPathModified;
        private string path = string.Empty;
        private string desc = string.Empty;
        private bool isEnable;

        private bool isEnableModified;
        private ProtectionType type = ProtectionType.None;

        private bool isTypeModified;
        private string followPath = string.Empty;

        private bool isFollowPathModified;

        /// <summary>
        /// Reused buffer: the InputPathCollection getter clears and refills this same list on every
        /// read, so a reference kept from an earlier read changes with the next one.
        /// </summary>
        private List<string> inputPathCollection = new List<string>();

        /// <summary>
        /// SetData runs before the subscriptions, so initial values raise no modified flags. Each
        /// handler is removed before it is added, so it is attached at most once per event.
        /// </summary>
        public ProtectionEntity(int id, string path, bool isEnable = false, ProtectionType type = ProtectionType.None, string followPath = "")
        {
            this.ID = id;
            this.SetData(path, isEnable, type, followPath);
            PortMappingViewModel.Instance.MappingChanged -= OnMappingChanged;
            PortMappingViewModel.Instance.MappingChanged += OnMappingChanged;

            DeviceConfigViewModel.ReplaceControllerHandler -= DeviceConfigReplaceController;
            DeviceConfigViewModel.ReplaceControllerHandler += DeviceConfigReplaceController;
            DeviceConfigViewModel.ControllerChanged -= DeviceConfigControllerChanged;
            DeviceConfigViewModel.ControllerChanged += DeviceConfigControllerChanged;
        }

        public int ID { get; }

        public string Path
        {
            get
            {
                return this.path;
            }
            // A changed path marks this entity and the shared view model as modified. It also
            // re-raises IsPathValid, which depends on the path.
            internal set
            {
                if (this.path == value)
                {
                    return;
                }
                this.path = value;
                this.IsPathModified = true;
                PortProtectionViewModelEx.Instance.IsModified = true;
                RaisePropertyChanged(() => this.Path);
                RaisePropertyChanged(() => this.IsPathValid);
            }
        }

        public string Desc
        {
            get
            {
                return this.desc;
            }
            private set
            {
                if (this.desc == value)
                {
                    return;
                }
                this.desc = value;
                RaisePropertyChanged(() => this.Desc);
            }
        }

        public bool IsPathModified
        {
            get
            {
                return this.isPathModified;
            }
            set
            {
                if (value == this.isPathModified)
                {
                    return;
                }
                this.isPathModified = value;
                RaisePropertyChanged(() => this.IsPathModified);
            }
        }

        public bool IsPathValid
        {
            get
            {
                return CheckPath();
            }
        }

        /// <summary>
        /// Set only by CheckPath when an output mapping matches the path, copying that mapping's
        /// HasSameLogicAddress. It keeps its last value when the check falls through to the
        /// controller ports.
        /// </summary>
        public bool HasSamePath { get; private set; }

        public bool IsEnable
        {
            get
            {
                return this.isEnable;
            }
            set
            {
                if (value == this.isEnable)
                {
                    return;
                }
                this.isEnable = value;
                // Disabling resets Type to None, which in turn clears FollowPath through the Type
                // setter, so those modified flags are raised too. Enabling leaves Type as it was.
                if (!value)
                {
                    this.Type = ProtectionType.None;
                }
                this.IsEnableModified = true;
                PortProtectionViewModelEx.Instance.IsModified = true;
                RaisePropertyChanged(() => this.IsEnable);
                RaisePropertyChanged(() => this.IsFollowPathValid);
            }
        }

        public bool IsEnableModified
        {
            get
            {
                return this.isEnableModified;
            }
            private set
            {
                if (this.isEnableModified == value)
                {
                    return;
                }
                this.isEnableModified = value;
                RaisePropertyChanged(() => this.IsEnableModified);
            }
        }

        public ProtectionType Type
        {
            get
            {
                return this.type;
            }
            set
            {
                if (value == this.type)
                {
                    return;
                }
                this.type = value;
                // Only Follow and RFollow use a follow path, and any other type empties it. For
                // example, a Follow entity with follow path "X" switched to Open ends with an
                // empty FollowPath and IsFollowPathModified true.
                if (value != ProtectionType.Follow && value != ProtectionType.RFollow)
                {
                    this.FollowPath = string.Empty;
                }
                this.IsTypeModified = true;
                PortProtectionViewModelEx.Instance.IsModified = true;
                RaisePropertyChanged(() => this.Type);
                RaisePropertyChanged(() => this.IsFollowPathValid);
            }
        }

        public bool IsTypeModified
        {
            get
            {
                return this.isTypeModified;
            }
            private set
            {
                if (this.isTypeModified == value)
                {
                    return;
                }
                this.isTypeModified = value;
                RaisePropertyChanged(() => this.IsTypeModified);
            }
        }

        public string FollowPath
        {
            get
            {
                return this.followPath;
            }
            set
            {
                if (this.followPath == value)
                {
                    return;
                }
                this.followPath = value;

                this.IsFollowPathModified = true;
                PortProtectionViewModelEx.Instance.IsModified = true;
                RaisePropertyChanged(() => this.FollowPath);
            }
        }

        public bool IsFollowPathModified
        {
            get
            {
                return this.isFollowPathModified;
            }
            private set
            {
                if (value == this.isFollowPathModified)
                {
                    return;
                }
                this.isFollowPathModified = value;
                RaisePropertyChanged(() => this.IsFollowPathModified);
            }
        }

        /// <summary>
        /// Types other than Follow and RFollow always count as valid. An invalid result also sets
        /// the shared IsModified flag as a side effect of the read.
        /// </summary>
        public bool IsFollowPathValid
        {
            get
            {
                if (this.Type != ProtectionType.Follow && this.Type != ProtectionType.RFollow)
                {
                    return true;
                }

                var isValid = this.CheckFollowPath();
                if (!isValid)
                {
                    PortProtectionViewModelEx.Instance.IsModified = true;
                }
                return isValid;
            }
        }

        /// <summary>
        /// Lists the input addresses that share a controller with this entity's output. The first
        /// valid output mapping whose ID equals ID supplies the owner controller. Every valid input
        /// mapping of that controller is then added, and the list is sorted. When no output
        /// matches, the owner stays null and only inputs whose OwnnerController is null are listed.
        /// </summary>
        public List<string> InputPathCollection
        {
            get
            {
                this.inputPathCollection.Clear();
                string ownnerController = null;
                foreach (var mappingPort in PortMappingViewModel.Instance.PortMappings)
                {
                    if (mappingPort.IsInvalid)
                    {
                        continue;
                    }
                    if (mappingPort.PortType == PortType.Output && mappingPort.ID == this.ID)
                    {
                        ownnerController = mappingPort.OwnnerController;
                        break;
                    }
                }
                foreach (var mappingPort in PortMappingViewModel.Instance.PortMappings)
                {
                    if (mappingPort.PortType == PortType.Input && !mappingPort.IsInvalid && mappingPort.OwnnerController == ownnerController)
                    {
                        this.inputPathCollection.Add(mappingPort.LogicAddress);
                    }
                }
                this.inputPathCollection.Sort();
                return this.inputPathCollection;
            }
        }

        /// <summary>
        /// Writes straight into the fields, bypassing the setters, so no modified flag or
        /// IsModified changes; only the two validity properties are raised. followPath is assigned
        /// only for Follow and RFollow and otherwise keeps its previous content.
        /// </summary>
        internal void SetData(string path, bool isEnable = false, ProtectionType type = ProtectionType.None, string followPath = "")
        {
            this.path = path;
            this.isEnable = isEnable;
            this.type = type;
            if (type == ProtectionType.Follow || type == ProtectionType.RFollow)
            {
                this.followPath = followPath;
            }

            // Desc comes from the first mapping with exactly this logic address. If there is none,
            // the previous description stays.
            var mappingPort = PortMappingViewModel.Instance.PortMappings.FirstOrDefault(o => o.LogicAddress == path);
            if (mappingPort != null)
            {
                this.desc = mappingPort.Desc;
            }

            this.RaisePropertyChanged("IsPathValid");
            this.RaisePropertyChanged("IsFollowPathValid");
        }

        /// <summary>
        /// When a controller changes and the path no longer checks out, the port protection view is
        /// opened unless one is already in the workbench. IsPathValid is re-raised either way.
        /// </summary>
        private void DeviceConfigControllerChanged(ControllerChangedArgs obj)
        {
            if (!this.CheckPath())
            {
                if (!SD.Workbench.ViewContentCollection.Any(view => view is PortProtectionViewContent))
                {
                    SD.Workbench.ShowView(new PortProtectionViewContent());
                }
            }
            RaisePropertyChanged(() => IsPathValid);
        }

        private void DeviceConfigReplaceController(string oldCtrlName, string newCtrlName)
        {
            // Paths for which IsPhoenixAddressing is true are neither renamed nor re-validated
            // here.
            if (this.path.IsPhoenixAddressing())
            {
                return;
            }
            // Splitting on dots only tests whether some segment equals the old name exactly. The
            // rename then replaces every occurrence of oldCtrlName in the whole string, e.g.
            // "C1.Q0" with C1 renamed to C2 becomes "C2.Q0". Assigning through Path marks the
            // entity modified.
            if (this.path.Split('.').ToList().Any(item => item.Equals(oldCtrlName)))
            {
                if (!SD.Workbench.ViewContentCollection.Any(view => view is PortProtectionViewContent))
                {
                    SD.Workbench.ShowView(new PortProtectionViewContent());
                }
                this.Path = this.path.Replace(oldCtrlName, newCtrlName);
            }
            RaisePropertyChanged(() => this.IsPathValid);
        }

        /// <summary>
        /// Accepts the first output mapping in a ToList snapshot whose logic address is valid and
        /// equals Path. Failing that, it falls back to the controller ports. Any path that fails
        /// both tests also sets the shared IsModified flag.
        /// </summary>
        private bool CheckPath()
        {
            foreach (var mappingPort in PortMappingViewModel.Instance.PortMappings.ToList())
            {
                if (mappingPort.PortType == PortType.Output && !mappingPort.IsLogicAddressInValid && mappingPort.LogicAddress.Equals(this.Path, true))
                {
                    this.HasSamePath = mappingPort.HasSameLogicAddress;
                    if (this.HasSamePath)
                    {
                        PortProtectionViewModelEx.Instance.IsModified = true;
                    }
                    RaisePropertyChanged("HasSamePath");
                    return true;
                }
            }
            // The path may also name a controller port directly as ControllerObjectName + "." +
            // port name, for a port whose IsIn is false. For example, controller "C1" with port
            // "Q0" accepts "C1.Q0".
            if (DeviceConfigViewModel.CurrentControllers.Values.Any(ctrl => ctrl.Ports.Any(p => this.Path.Equals(ctrl.ControllerObjectName + "." + p.Name) && !p.IsIn)))
            {
                return true;
            }
            PortProtectionViewModelEx.Instance.IsModified = true;
            return false;
        }

        /// <summary>
        /// Valid only when the output mapping for ID and an input mapping matching FollowPath both
        /// exist and have the same owner controller. An empty or blank follow path fails at once.
        /// </summary>
        private bool CheckFollowPath()
        {
            if (string.IsNullOrWhiteSpace(this.followPath))
            {
                return false;
            }
            string outController = null;
            string inController = null;
            foreach (MappingPort mappingPort in PortMappingViewModel.Instance.PortMappings)
            {
                if (mappingPort.PortType == PortType.Output && !mappingPort.IsInvalid && mappingPort.ID == this.ID)
                {
                    outController = mappingPort.OwnnerController;
                    break;
                }
            }
            foreach (MappingPort mappingPort in PortMappingViewModel.Instance.PortMappings)
            {
                // Phoenix.Prefix_G and Phoenix.Prefix_Sharp are stripped from both addresses
                // before comparing, so a follow path written with or without them matches the same
                // input.
                if (mappingPort.PortType == PortType.Input && !mappingPort.IsInvalid && mappingPort.LogicAddress.Replace(Phoenix.Prefix_G, "").Replace(Phoenix.Prefix_Sharp, "") == this.FollowPath.Replace(Phoenix.Prefix_G, "").Replace(Phoenix.Prefix_Sharp, ""))
                {
                    inController = mappingPort.OwnnerController;
                    break;
                }
            }
            if (string.IsNullOrWhiteSpace(outController) || string.IsNullOrWhiteSpace(inController))
            {
                return false;
            }
            return outController == inController;
        }

        /// <summary>
        /// The changed mapping arrives as sender. Anything that is not a MappingPort, is invalid,
        /// or is an input or analog input is ignored, since CheckPath only accepts output mappings.
        /// </summary>
        private void OnMappingChanged(object sender, EventArgs args)
        {
            var mappingPort = sender as MappingPort;
            if (mappingPort == null)
            {
                return;
            }
            if (mappingPort.IsInvalid || mappingPort.PortType == PortType.Input ||
                mappingPort.PortType == PortType.InputAnalog)
            {
                return;
            }
            var mappingEventArgs = args as MappingEventArgs;

            // The output carrying this entity's ID now has another address, so the entity follows
            // it. Path takes the new address, which raises its modified flags, and Desc takes the
            // mapping's description.
            if (mappingPort.ID == this.ID && !mappingPort.LogicAddress.Equals(this.Path, true))
            {

                this.Path = mappingPort.LogicAddress;
                this.Desc = mappingPort.Desc;
                this.RaisePropertyChanged("IsPathValid");
                this.RaisePropertyChanged("IsFollowPathValid");
                return;
            }
            // Mappings with another ID matter only when the event reports a previous address in
            // OldValue.
            if (string.IsNullOrWhiteSpace(mappingEventArgs.OldValue))
            {
                return;
            }

            // A mapping that now has, or used to have, this path can change validity either way,
            // so both validity properties are re-raised.
            if (mappingPort.LogicAddress.Equals(this.Path, true) || mappingEventArgs.OldValue.Equals(this.Path, true))
            {
                this.RaisePropertyChanged("IsPathValid");
                this.RaisePropertyChanged("IsFollowPathValid");
                return;
            }
            if (string.IsNullOrWhiteSpace(this.FollowPath))
            {
                return;
            }
            // Finally, a mapping moving onto or off the follow path only affects
            // IsFollowPathValid.
            if (mappingPort.LogicAddress.Equals(this.FollowPath, true) || mappingEventArgs.OldValue.Equals(this.FollowPath, true))
            {
                this.RaisePropertyChanged("IsFollowPathValid");

            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Repeated calls return at once. Unsubscribing matters because the publishers are a
        /// singleton and static events, which would otherwise keep this entity reachable and its
        /// handlers running.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (this.isDisposed)
            {
                return;
            }
            if (disposing)
            {
                PortMappingViewModel.Instance.MappingChanged -= OnMappingChanged;
                DeviceConfigViewModel.ReplaceControllerHandler -= DeviceConfigReplaceController;
                DeviceConfigViewModel.ControllerChanged -= DeviceConfigControllerChanged;
                this.inputPathCollection.Clear();
                this.inputPathCollection = null;
            }
            this.isDisposed = true;
        }
    }


    public class ProtectionTypeItem
    {
        public ProtectionType Type { get; set; }

        /// <summary>
        /// Looks up the localized name for each protection type under
        /// NcConfig.Topology.PortProtectionType. None and any other value give an empty string.
        /// </summary>
        public override string ToString()
        {
            switch (this.Type)
            {
                case ProtectionType.Open:
                    return ResourceService.GetString("NcConfig.Topology.PortProtectionType.Open");
                case ProtectionType.Close:
                    return ResourceService.GetString("NcConfig.Topology.PortProtectionType.Close");
                case ProtectionType.Follow:
                    return ResourceService.GetString("NcConfig.Topology.PortProtectionType.Follow");
                case ProtectionType.Hold:
                    return ResourceService.GetString("NcConfig.Topology.PortProtectionType.Hold");
                case ProtectionType.RFollow:
                    return ResourceService.GetString("NcConfig.Topology.PortProtectionType.RFollow");
                default:
                    return "";
            }
        }
    }
}
