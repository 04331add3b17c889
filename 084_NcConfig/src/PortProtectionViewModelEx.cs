/*
 * Keeps one shared list of port-protection entries: each valid output port from the port mapping,
 * plus any entries read from a protection XML file, and it writes the enabled entries back to an
 * XML file in the OEM configuration folder. Loading runs in a fixed order. GetProtectedPorts first
 * seeds one disabled entry per valid output logic address and records that address in outPorts.
 * GetPortProtectionConfig then reads the OEM file, or the default file when no OEM file exists,
 * and either enables a matching seeded entry or appends a new one. While alive, the instance
 * follows mapping edits, mapping reloads and controller changes through event handlers that Load
 * attaches and Dispose detaches. Save validates every entry through CanSave and CheckEntity before
 * serializing.
 */
using NcConfig.Controls;
using NcConfig.ConfigHelper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Xml;
using System.Xml.Linq;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop;
using ICSharpCode.SharpDevelop.Workbench;

namespace NcConfig
{
    /// <summary>
    /// One instance is shared through the lazy Instance property. Disposal unsubscribes its
    /// handlers and nulls its collections, so the instance must not be loaded or saved again after
    /// Dispose.
    /// </summary>
    public class PortProtectionViewModelEx : ViewModel, IDisposable
    {
        /// <summary>
        /// File name used for both the default and the OEM location unless the PortProtectionPath
        /// setting gives another path.
        /// </summary>
        public const string PORT_PROTECTION_XML = "PortProtection.xml";

        private bool isDisposed             = false;
        /// <summary>
        /// Set only in the constructor, after the first Load. Because of this the first Load always
        /// runs in full, and later calls reload only when IsModified is true.
        /// </summary>
        private readonly bool isInit;
        /// <summary>
        /// Snapshot of the controllers as they were at the last controller change, copied when the
        /// instance is built. UpdateControl compares it with the current controllers and then
        /// replaces it.
        /// </summary>
        private Dictionary<string, Controller> tempControls;

        /// <summary>
        /// Readonly, but the constructor may replace these initial values when a custom path is
        /// configured.
        /// </summary>
        private readonly string defaultPath = Path.Combine(Phoenix.Instance.DefaultConfigDir, PORT_PROTECTION_XML);
        private readonly string oemPath     = Path.Combine(Phoenix.Instance.OEMConfigDir, PORT_PROTECTION_XML);
        /// <summary>
        /// Logic addresses of the mapped output ports. The file reader uses it to decide whether an
        /// XML item updates a seeded entry or becomes a new one.
        /// </summary>
        private List<string> outPorts       = new List<string>();

        public ObservableCollection<ProtectionEntity> ProtectablePorts { get; set; }
                                                   = new ObservableCollection<ProtectionEntity>();
#region 单例
        private static PortProtectionViewModelEx  instance = null;
        /// <summary>
        /// The paths must be settled before Load, because Load reads both files. isInit is set
        /// after Load so that this first Load is not skipped.
        /// </summary>
        private PortProtectionViewModelEx()
        {
            // A null setting yields null through the conditional access, and a blank value keeps
            // the default paths. For example, a setting of X/Custom.xml makes the default path
            // X/Custom.xml and the OEM path OEMConfigDir combined with Custom.xml.
            var portProtectionPath              = ((object)Phoenix.Instance["PortProtectionPath"])?.ToString();
            if (!string.IsNullOrWhiteSpace(portProtectionPath))
            {
                defaultPath                     = portProtectionPath;
                oemPath                         = Path.Combine(Phoenix.Instance.OEMConfigDir, Path.GetFileName(defaultPath));
            }
            Load();
            isInit                              = true;
            tempControls                        = new Dictionary<string, Controller>(DeviceConfigViewModel.CurrentControllers);
        }

        /// <summary>
        /// Created on first access, and that access runs Load, which reads files and may show
        /// message boxes.
        /// </summary>
        public static PortProtectionViewModelEx Instance
        {
            get
            {
                if (null == instance)
                {
                    instance                    = new PortProtectionViewModelEx();
                }
                return instance;
            }
        }
#endregion

        internal void Load()
        {
            // Once loaded, a call with nothing modified leaves the list as it is. OnMappingLoaded
            // sets the backing field directly so that this guard lets a full reload through.
            if (isInit && !IsModified) return;

            // Going from true to false here raises IsModifiedChanged and ProtectionChanged.
            IsModified                          = false;
            ProtectablePorts.Clear();
            outPorts.Clear();
            // Seeding must come before reading the file, because the reader matches XML items
            // against outPorts.
            GetProtectedPorts();

            // The two files are never merged: the default file is read only when no OEM file
            // exists.
            if (File.Exists(oemPath))
            {
                GetPortProtectionConfig(oemPath);
            }
            else if (File.Exists(defaultPath))
            {
                GetPortProtectionConfig(defaultPath);
            }

            // Each handler is removed before it is added, so repeated Load calls leave exactly one
            // subscription each.
            PortMappingViewModel.Instance.MappingChanged        -= OnMappingChanged;
            PortMappingViewModel.Instance.MappingChanged        += OnMappingChanged;
            PortMappingViewModel.Instance.MappingLoaded         -= OnMappingLoaded;
            PortMappingViewModel.Instance.MappingLoaded         += OnMappingLoaded;
            DeviceConfigViewModel.ControllerChanged             -= DeviceConfigControllerChanged;
            DeviceConfigViewModel.ControllerChanged             += DeviceConfigControllerChanged;
        }

        /// <summary>
        /// Builds a new collection holding only entries whose path is valid. It then empties the
        /// old collection and swaps in the new one, so anyone still holding the old instance sees
        /// it empty. The property-changed notice lets bindings pick up the replacement.
        /// </summary>
        internal void ClearInvalid()
        {
            var entities                        = new ObservableCollection<ProtectionEntity>();
            foreach (var entity in ProtectablePorts)
            {
                if (entity.IsPathValid)
                {
                    entities.Add(entity);
                }
            }
            ProtectablePorts.Clear();
            ProtectablePorts                    = entities;
            RaisePropertyChanged("ProtectablePorts");
        }

        internal event EventHandler IsModifiedChanged;
        /// <summary>
        /// Events fire only on a real change. The setter also raises ProtectionChanged with a null
        /// entity, so that listeners react to a modified-state change as well as to edits on one
        /// entry.
        /// </summary>
        public override bool IsModified
        {
            get { return isModified; }
            set
            {
                if (isModified == value) return;

                isModified                      = value;
                IsModifiedChanged?.Invoke(this, EventArgs.Empty);
                OnProtectionChanged(null, EventArgs.Empty);
            }
        }
        private bool isModified;


        #region EventHandler
        public event EventHandler ProtectionChanged;
        /// <summary>
        /// The entity is passed as the event sender, and it is null when the event comes from the
        /// IsModified setter.
        /// </summary>
        public void OnProtectionChanged(ProtectionEntity entity, EventArgs args)
        {
            ProtectionChanged?.Invoke(entity, args);
        }
        #endregion

        /// <summary>
        /// Reading this property can show dialogs: an edit-mode notice, or the message for the
        /// first invalid entry, because All stops at the first failure. An empty list returns
        /// false, so an empty configuration can never be saved.
        /// </summary>
        public override bool CanSave
        {
            get
            {
                if (PortProtectionEx.CheckPortProtectionInEdit.Invoke())
                {
                    MessageBox.Show(ResourceService.GetString("NcConfig.Topology.PortProtectionEditMode"), ConfigManager.ProcessName, MessageBoxButton.OK, MessageBoxImage.Information);
                    return false;
                }
                if (ProtectablePorts == null || ProtectablePorts.Count == 0) return false;
                return ProtectablePorts.All(p => CheckEntity(p));
            }
        }

        /// <summary>
        /// Builds a Config root with one Item per enabled entry, carrying Type (the enum name), Out
        /// and, for Follow or RFollow only, In. For example, an enabled Follow entry with Path A.Q1
        /// and FollowPath A.I1 becomes an Item with Type Follow, Out A.Q1 and In A.I1. Disabled
        /// entries are dropped. The output always goes to the OEM path, even when the data came
        /// from the default file, so the next Load reads it back from there.
        /// </summary>
        public override bool Save()
        {
            var errorMsg                        = string.Empty;
            bool ret;
            try
            {
                // CanSave has already shown its own message, and errorMsg is still empty here, so
                // the failure report below stays silent.
                if (!CanSave) return false;

                var root                        = new XElement("Config");
                foreach (var entity in ProtectablePorts)
                {
                    var item                    = new XElement("Item");
                    if (entity.IsEnable)
                    {
                        item.Add(new XAttribute("Type", entity.Type));
                        item.Add(new XAttribute("Out", entity.Path));
                        if (entity.Type == ProtectionType.Follow || entity.Type == ProtectionType.RFollow)
                        {
                            item.Add(new XAttribute("In", entity.FollowPath));
                        }
                        root.Add(item);
                    }
                }

                //如果OEM文件夹不存在，则新建
                if (!Directory.Exists(Phoenix.Instance.OEMConfigDir))
                {
                    Directory.CreateDirectory(Phoenix.Instance.OEMConfigDir);
                }
                // The XML is first serialized into memory, and the whole stream is then handed to
                // AtomicWriteEx for the OEM path.
                using (var ms                   = new MemoryStream())
                {
                    root.Save(ms);
                    AtomicFileService.AtomicWriteEx(oemPath, ms);
                }
                ret                             = true;
            }
            catch (UnauthorizedAccessException ex)
            {
                errorMsg                        = ResourceService.GetString("NcConfig.Topology.PortProtectionFileCanNotAccess") + ex.Message;
                ret                             = false;
            }
            catch (IOException ex)
            {
                errorMsg                        = ResourceService.GetString("NcConfig.Topology.PortProtectionFileFailedSave") + ex.Message;
                ret                             = false;
            }
            catch (Exception ex)
            {
                errorMsg                        = ResourceService.GetString("NcConfig.Topology.PortProtectionFileFailedSave") + ex.Message + Environment.NewLine + ex.StackTrace;
                ret                             = false;
            }

            // A failure shows a message only when an exception produced the text, as the CanSave
            // path leaves it empty.
            if(!ret && !string.IsNullOrWhiteSpace(errorMsg))
            {
                MessageBox.Show(errorMsg, ConfigManager.ProcessName, MessageBoxButton.OK, MessageBoxImage.Information);
            }

            return ret;
        }

        public override void Repeal()
        {
            
        }

        /// <summary>
        /// Groups the entries by the controller name at the start of their path. Entries that are
        /// null, have a blank path, or use Phoenix addressing are skipped. For example, path
        /// Ctrl_1.Q0 gives first segment Ctrl_1 and key Ctrl, and it is grouped only when
        /// ControllerInfos has Ctrl. The loop runs over a copy of the list.
        /// </summary>
        private void DeviceConfigControllerChanged(ControllerChangedArgs obj)
        {
            var pathMapTemp                     = new Dictionary<string/*ControllerName*/, List<ProtectionEntity>>();
            var cloneCollection                 = ProtectablePorts.ToList();
            foreach (var entity in cloneCollection)
            {
                if (entity == null || string.IsNullOrWhiteSpace(entity.Path) || entity.Path.IsPhoenixAddressing())
                    continue;

                var tempArr                     = entity.Path.Split('.');
                if (tempArr.Length < 2) continue;

                var keyArr                      = tempArr[0].Split('_');
                if (!DeviceConfigViewModel.ControllerInfos.ContainsKey(keyArr[0])) continue;

                List<ProtectionEntity> list;
                if (pathMapTemp.TryGetValue(keyArr[0], out list))
                {
                    list.Add(entity);
                }
                else
                {
                    var subList                 = new List<ProtectionEntity>();
                    subList.Add(entity);
                    pathMapTemp.Add(keyArr[0], subList);
                }
                
            }

            UpdateControl(pathMapTemp);
        }

        /// <summary>
        /// For each controller name present both in the previous snapshot and now, compares every
        /// old controller with every current one. A match needs a different object name, a current
        /// controller that has every old port with the same name, filter interval and filter
        /// enable, and entries grouped under that name. On a match the protection view is opened if
        /// it is not open yet, and the paths of those entries are rewritten.
        /// </summary>
        private void UpdateControl(Dictionary<string, List<ProtectionEntity>> valuePairs)
        {
            var cloneTempNewControls            = new     Dictionary<string, Controller>(DeviceConfigViewModel.CurrentControllers);

            var groupNow                        =  from i in cloneTempNewControls.Values
                                                   group i by i.ControllerName;
            foreach (var oldItem in tempControls.Values.GroupBy(c => c.ControllerName))
            {
                // Controller names that no longer exist are skipped, so entries for them keep
                // their old paths.
                var newItem                     = groupNow.FirstOrDefault(g => g.Key.Equals(oldItem.Key));
                if (newItem == null) continue;

                var lastCtrls                   = newItem.ToList();

                #region GetController
                foreach (var oldCtrl in oldItem.ToList())
                {
                    lastCtrls.ForEach(curCtrl =>
                    {
                        if (curCtrl != null 
                            && oldCtrl.Ports.All(p => curCtrl.Ports.Any(cp => cp.Name == p.Name && cp.FilterInterval == p.FilterInterval && cp.FilterEnable == p.FilterEnable))
                            && !oldCtrl.ControllerObjectName.Equals(curCtrl.ControllerObjectName)
                            && valuePairs.ContainsKey(oldCtrl.ControllerName))
                        {

                            if (!(from view in SD.Workbench.ViewContentCollection.AsEnumerable()
                                  where view is PortProtectionViewContent
                                  select view).Any())
                            {
                                SD.Workbench.ShowView(new PortProtectionViewContent());
                            }

                            valuePairs[oldCtrl.ControllerName].ForEach(entity =>
                            {
                                var arr         = entity.Path.Split('.');
                                if (arr.Length < 2) return;

                                // Replace swaps every occurrence of the first segment in the path.
                                // For example, Ctrl_1.Q0 with new object name Ctrl_2 becomes
                                // Ctrl_2.Q0.
                                entity.Path     = entity.Path.Replace(arr[0], curCtrl.ControllerObjectName);

                            });
                        }
                    });
                }
                #endregion
            }

            // The snapshot is refreshed even when nothing matched, so the next change is compared
            // against the current state.
            tempControls                        = cloneTempNewControls;
        }

        /// <summary>
        /// Acts only while a port protection view is open, and asks the user before discarding the
        /// current list.
        /// </summary>
        private void OnMappingLoaded(object sender, EventArgs e)
        {
            if (!(from view in SD.Workbench.ViewContentCollection.AsEnumerable()
                  where view is PortProtectionViewContent
                  select view).Any())
            {
                return;
            }

            if (MessageBox.Show(ResourceService.GetString("NcConfig.Topology.PortMappingDataUpdata"), ResourceService.GetString("NcConfig.Topology.Information"), 
                MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                // The backing field is set without going through the property, so no events fire
                // here. Load then passes its guard, rebuilds everything, and resets IsModified
                // through the property.
                isModified                      = true;
                Load();
            }
        }

        /// <summary>
        /// The read is wrapped in AtomicReadEx for as long as XElement.Load takes. A missing or
        /// unparsable Type falls back to None, In is kept only for Follow and RFollow, and a
        /// missing Out leaves an empty path.
        /// </summary>
        private void GetPortProtectionConfig(string path)
        {
            try
            {
                if(!File.Exists(path))
                {
                    return;
                }

                XElement root;
                using (AtomicFileService.AtomicReadEx(path, false))
                {
                    root                        = XElement.Load(path);
                }
                foreach (var item in root.Elements("Item"))
                {
                    var type                    = ProtectionType.None;
                    var follow                  = string.Empty;
                    var outputPath              = string.Empty;

                    var typeAttr                = item.Attribute("Type");
                    if (typeAttr!=null && Enum.TryParse<ProtectionType>(typeAttr.Value,out var typeVal))
                    {
                        type                    = typeVal;
                    }

                    var followAttr              = item.Attribute("In");
                    if (followAttr != null)
                    {
                        if (type == ProtectionType.Follow || type == ProtectionType.RFollow)
                        {
                            follow              = followAttr.Value;
                        }
                    }

                    var outAttr                 = item.Attribute("Out");
                    if (outAttr != null)
                    {
                        outputPath              = outAttr.Value;
                    }

                    //新添加的数据
                    if (outPorts.Find(p=>p.Equals(outputPath,true)) == null)
                    {
                        var newEntity           = new ProtectionEntity(-1, outputPath, true, type, follow);
                        ProtectablePorts.Add(newEntity);
                    }
                    //已存在的端口配置文件
                    else
                    {
                        ProtectionEntity outEntity   = null;
                        // For a known output, the first entry with that path is enabled with the
                        // file's type and follow port. A later duplicate item in the file
                        // overwrites an earlier one.
                        foreach (var protectablePort in ProtectablePorts)
                        {
                            if(protectablePort.Path.Equals(outputPath, true))
                            {
                                outEntity           = protectablePort;
                                break;
                            }

                        }

                        outEntity?.SetData(outEntity.Path, true, type, follow);
                    }
                }
            }
            catch (XmlException ex)
            {
                MessageBox.Show(string.Format(ResourceService.GetString("NcConfig.Topology.FilePathError"), path, ex.Message),
                    ConfigManager.ProcessName, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\n" + ex.StackTrace, ConfigManager.ProcessName, MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

        /// <summary>
        /// Only output mappings with a valid logic address are seeded, each disabled, with type
        /// None and keeping the mapping ID.
        /// </summary>
        private void GetProtectedPorts()
        {
            foreach (var item in PortMappingViewModel.Instance.PortMappings)
            {
                if(item.PortType == PortType.Output && !item.IsLogicAddressInValid)
                {
                    outPorts.Add(item.LogicAddress);
                    ProtectablePorts.Add(new ProtectionEntity(item.ID, item.LogicAddress, false, ProtectionType.None, ""));
                }
            }
        }


        /// <summary>
        /// Checks run in a fixed order and only the first failure is reported, in a message box.
        /// Path validity and duplicate paths are checked even for disabled entries. Enabled entries
        /// must also have a type other than None that the enum defines, which catches out-of-range
        /// numeric values, and a valid follow port.
        /// </summary>
        private bool CheckEntity(ProtectionEntity entity)
        {
            var errorMsg                        = string.Empty;
            var ret                             = true;

            if(!entity.IsPathValid)
            {
                errorMsg                        = string.Format(ResourceService.GetString("NcConfig.Topology.InvalidPort"), entity.Path);
                ret                             = false;
            }
            else if (entity.HasSamePath)
            {
                errorMsg                        = string.Format(ResourceService.GetString("NcConfig.Topology.PortRepeat"), entity.Path);
                ret                             = false;
            }
            else if (!entity.IsEnable)
            {
                ret                             = true;
            }
            else if (entity.Type == ProtectionType.None)
            {
                errorMsg                        = string.Format(ResourceService.GetString("NcConfig.Topology.ProtectTypeIsEmpty"), entity.Path);
                ret                             = false;
            }
            else if(!Enum.IsDefined(typeof(ProtectionType), entity.Type))
            {
                errorMsg                        = string.Format(ResourceService.GetString("NcConfig.Topology.ProtectTypeIsInvalid"), entity.Path);
                ret                             = false;
            }
            else if(!entity.IsFollowPathValid)
            {
                errorMsg                        = string.Format(ResourceService.GetString("NcConfig.Topology.FollowPortInvalid"), entity.Path);
                ret                             = false;
            }

            if(!ret)
            {
                MessageBox.Show(errorMsg, ConfigManager.ProcessName, MessageBoxButton.OK, MessageBoxImage.Information);
            }

            return ret;
        }

        /// <summary>
        /// Only reacts when the sender is a MappingPort and the args are MappingEventArgs. Each
        /// change it applies sets IsModified, which also raises ProtectionChanged.
        /// </summary>
        private void OnMappingChanged(object sender, EventArgs args)
        {
            var mappingData                     = sender as MappingPort;
            if(mappingData !=null)
            {
                var e                           = args as MappingEventArgs;
                if(e != null)
                {
                    // A mapping that is no longer in the list is ignored, unless the event is its
                    // deletion.
                    if(!PortMappingViewModel.Instance.PortMappings.Contains(mappingData) 
                        && e.Type != MappingChangedType.DeletePortMapping)
                    {
                        return;
                    }

                    // Invalid mappings and non-output mappings leave the list untouched, even on
                    // deletion.
                    if (mappingData.IsInvalid || mappingData.PortType != PortType.Output) return;

                    var findVal                 = mappingData.LogicAddress;
                    var keyData                 = ProtectablePorts.FirstOrDefault(p => p.Path.Equals(findVal, true));
                    // For an update the entry may still carry the old address, so the lookup falls
                    // back to OldValue when the new address finds nothing.
                    if(keyData==null && e.Type == MappingChangedType.Update)
                    {
                        findVal                 = e.OldValue;
                    }
                    keyData                     = ProtectablePorts.FirstOrDefault(p => p.Path.Equals(findVal, true));
                    if (keyData == null)
                    {
                        // An added or renamed mapping with no entry gets a new disabled entry
                        // flagged as path-modified.
                        if(e.Type == MappingChangedType.AddPortMapping || e.Type == MappingChangedType.Update)
                        {
                            var newEntity       = new ProtectionEntity(mappingData.ID, mappingData.LogicAddress, false, ProtectionType.None, "")
                            {
                                IsPathModified  = true
                            };
                            ProtectablePorts.Add(newEntity);
                            IsModified          = true;
                        }
                    }
                    else if (keyData != null)
                    {
                        if(e.Type == MappingChangedType.DeletePortMapping)
                        {
                            ProtectablePorts.Remove(keyData);
                            IsModified          = true;
                        }
                        else if(e.Type == MappingChangedType.Update)
                        {
                            // An update renames the found entry to NewValue and marks the view
                            // model modified even when the path was already equal.
                            if(!keyData.Path.Equals(e.NewValue))
                            {
                                keyData.Path    = e.NewValue;
                            }
                            IsModified          = true;
                        }
                    }
                }
            }
        }

        #region Dispose
        /// <summary>
        /// Follows the standard dispose pattern. GC.SuppressFinalize is called after the managed
        /// cleanup.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (isDisposed) return;

            // Handlers are detached before the collections are nulled, so no event can reach the
            // emptied state. Each entry is disposed before the list is cleared.
            if (disposing)
            {
                PortMappingViewModel.Instance.MappingChanged -= OnMappingChanged;
                PortMappingViewModel.Instance.MappingLoaded  -= OnMappingLoaded;
                DeviceConfigViewModel.ControllerChanged      -= DeviceConfigControllerChanged;

                outPorts.Clear();
                outPorts                = null;
                foreach (var entity in ProtectablePorts)
                {
                    entity.Dispose();
                }
                ProtectablePorts.Clear();
                ProtectablePorts        = null;
            }

            isDisposed                  = true;
        }
        #endregion
    }
}
