/*
 * Builds one servo-spindle item from an Item element of the nccfg file. It reads the category,
 * name, group, port mappings and parameters, and always takes its owner axes from
 * CNC.Instance.ServoSpindleIndexList. The placeholders {Axis} and {ServoSpindleIndex} in port
 * names, controller paths, labels and parameter paths are expanded once per owner axis; the second
 * one uses ServoSpindleIndexMap, which ranks the servo-spindle axes in ascending order. The item
 * listens to the machine components view model: on save it switches the listed axes on or off and
 * records the enabled flag, and on reload it reads that flag back and rebuilds the map.
 */
using GalaSoft.MvvmLight;
using Machine;
using NcConfig.Controls;
using System;
using System.ComponentModel;
using System.Windows;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Linq;
using System.IO;
using System.Reflection;
using ICSharpCode.Core;
using System.Text.RegularExpressions;
using System.Linq;
using ICSharpCode.SharpDevelop;
using System.Text;
using ICSharpCode.SharpDevelop.Gui;

namespace NcConfig
{
    public class ServoSpindleItemViewModel : BasicAddin
    {
        private const string TOCNAME = "ServoSpindle";
        private const string CONFIGNAME = "ServoSpindle.nccfg";
        private const string DAINDEXFLAG = "Axis";
        private const string SERVOSPINDLE = "ServoSpindleIndex";
        /// <summary>
        /// Maps each axis number in ServoSpindleIndexList to its zero-based rank in ascending
        /// order. A list of 5 and 3, for example, gives 3→0 and 5→1.
        /// </summary>
        private Dictionary<int, int> ServoSpindleIndexMap = new Dictionary<int, int>();
        /// <summary>
        /// Directory of the nccfg file in use. UpdatePrivatePortMappings sets it, and so does the
        /// view model after it creates the item.
        /// </summary>
        internal string tocPath = string.Empty;
        
        internal ServoSpindleItemViewModel(string addinName, XElement xElement) : base(addinName)
        {
            // The map is built first because GetParams, called below, looks up
            // ServoSpindleIndexMap for each owner axis. An exception at any step ends construction
            // and leaves the remaining properties unset.
            try {
                UpdateServoSpindleIndexMap();
                this.Category = xElement.Attribute("Category").Value;
                this.Name = xElement.Attribute("Name").Value;
                this.GroupName = xElement.Attribute("Group")?.Value;
                this.OwnerAxes = GetOwnerAxes(xElement.Element("OwnerAxes"));
                this.PrivatePortMappings = GetPortMappings(xElement.Element("IO"));
                this.ParamView = GetParams(xElement.Element("ParamView"));
                // Once subscribed, SaveOthers runs whenever the shared machine components model
                // saves, and ReloadData runs whenever it reloads.
                Machine.MachineComponentsViewModel.Instance.SaveEvent += SaveOthers;
                Machine.MachineComponentsViewModel.Instance.ReloadData += ReloadData;
                // The first reload pulls in the global enabled flag. IsModified is then cleared,
                // so the item starts out unmodified whatever the load changed.
                this.ReloadData(this, null);
                this.IsModified = false;
            }
            catch (Exception) {}
        }

        void ReloadData(object sender, EventArgs e)
        {
            // This goes through the IsEnabled setter, so the same value is written back to
            // CNC.Instance.IsEnableServoSpindle. The machine components model's modified flag is
            // then cleared.
            this.IsEnabled = CNC.Instance.IsEnableServoSpindle;
            UpdateServoSpindleIndexMap();
            Machine.MachineComponentsViewModel.Instance.IsModified = false;
        }

        private void UpdateServoSpindleIndexMap()
        {
            // Clearing first lets repeated calls rebuild the map. A list that holds the same axis
            // number twice still makes Add throw.
            ServoSpindleIndexMap.Clear();
            int count = 0;
            foreach (var i in CNC.Instance.ServoSpindleIndexList.OrderBy(n => n).ToList()) {
                ServoSpindleIndexMap.Add(i, count++);
            }
        }
        
        /// <summary>
        /// When enabled, each servo-spindle axis is switched on and given spindle settings: limit
        /// check off, encoder type 0 and thread pitch 360. When disabled, the axes are only
        /// switched off. The method returns false, and skips UpdateNcTune, if the enabled flag
        /// cannot be written to the ServoSpindle append file.
        /// </summary>
        private bool SaveOthers()
        {
            if (this.IsEnabled) {
                foreach (int i in CNC.Instance.ServoSpindleIndexList) {
                    CNC.Instance.PreAxisList[i].IsAxisEnable = true;
                    // PreAxisList and AxisList are indexed by the same axis number.
                    var axisName = CNC.Instance.AxisList[i].Name;
                    MachineComponentsViewModel.Instance.WriteParam(axisName, "IsCheckLimit", false);
                    MachineComponentsViewModel.Instance.WriteParam(axisName, "EncoderType", 0d);
                    MachineComponentsViewModel.Instance.WriteParam(axisName, "ThreadPitch", 360d);
                }
            } else {
                foreach (int i in CNC.Instance.ServoSpindleIndexList) {
                    CNC.Instance.PreAxisList[i].IsAxisEnable = false;
                }
            }
            if (CNC.ModifyCNC_AppendFile(TOCNAME, "IsServoSpindle", this.IsEnabled) == false) {
                return false;
            }
            UpdateNcTune();
            return true;
        }
        
        protected override void BuildComponentMappingPort(ObservableCollection<MappingPort> pCol, XElement element, PortType pt)
        {
            // Ports whose L attribute has neither placeholder (spaces inside the braces are
            // allowed) are built once by the base class. All others give one port per owner axis:
            // for axis 5 with rank 1, an L of "X{Axis}_{ServoSpindleIndex}" becomes "X5_1".
            var l = element.Attribute("L").Value;
            if (!(Regex.IsMatch(l, @"{ *Axis *}") || Regex.IsMatch(l, @"{ *ServoSpindleIndex *}"))) {
                base.BuildComponentMappingPort(pCol, element, pt);
                return;
            }
            var p = element.Attribute("P")?.Value;
            var d = element.Attribute("D")?.Value;
            foreach (var i in OwnerAxes) {
                var l_tem = Regex.Replace(l, @"{ *Axis *}", i.ToString());
                l_tem = Regex.Replace(l_tem, @"{ *ServoSpindleIndex *}", ServoSpindleIndexMap[i].ToString());
                string p_tem = p;
                if (p != null) {
                    // In P, {LD} is replaced with the object name of the first local-bus
                    // controller whose name starts with LD, then {Axis} with the axis number. If
                    // no such controller exists, the [0] index throws.
                    var controller_name_with_bus = DeviceConfigViewModel.BusLinks[BusLink.LocalBus].Controllers.Where(item => item.ControllerName.StartsWith("LD")).ToList();
                    string controller_name_with_number = controller_name_with_bus[0].ControllerObjectName;
                    p_tem = Regex.Replace(p, @"{ *LD *}", controller_name_with_number);
                    p_tem = Regex.Replace(p_tem, @"{ *Axis *}", i.ToString());
                }
                // The resource key is L without the Phoenix.G. prefix, unless a D attribute gives
                // the key directly. If the lookup throws, the key is added to
                // NeedBuildResourceList and used itself as the label.
                var key = "NcConfigAddins.Port." + l.Replace("Phoenix.G.", "");
                if (d != null) {
                    key = d;
                }
                string value = string.Empty;
                try {
                    value = ResourceService.GetString(key);
                }
                catch {
                    NeedBuildResourceList.Add(key);
                    value = key;
                }
                if (Regex.IsMatch(value, @"{ *ServoSpindleIndex *}")) {
                    // Labels show the rank one-based with an S prefix, so rank 0 reads S1, while
                    // port names use the zero-based rank.
                    value = Regex.Replace(value, @"{ *ServoSpindleIndex *}", "S" + (ServoSpindleIndexMap[i] + 1));
                }
                var item = new ComponentMappingPort(l_tem, value, pt, p_tem, i);
                AddMappingPort(pCol, item);
            }
        }

        public override bool IsEnabled {
            get {
                return base.IsEnabled;
            }
            // The setter also writes to the global flag that ReloadData reads back into the item.
            set {
                base.IsEnabled = value;
                CNC.Instance.IsEnableServoSpindle = value;
            }
        }

        protected override string AssemblyLocation {
            get {
                return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            }
        }
        
        /// <summary>
        /// The empty body means machine property changes trigger nothing for this item.
        /// </summary>
        protected override void MachinePropertyChangedHandler(object sender, PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Searches the Tocs folder two levels above the application directory for
        /// ServoSpindle.nccfg and uses the first match; if there is none, nothing changes. It
        /// reloads the owner axes and port mappings from the Item whose Name matches this item and
        /// notifies the view. Malformed XML shows a warning box, and any other error is written to
        /// the build message view.
        /// </summary>
        public override void UpdatePrivatePortMappings()
        {
            string exePath = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..\\.."));
            var tocpath_files = Directory.GetFiles(Path.Combine(exePath, "Tocs"), CONFIGNAME, SearchOption.AllDirectories);
            if (tocpath_files.Length == 0)
                return;
            tocPath = Path.GetDirectoryName(tocpath_files[0]);
            try {
                var xItem = XElement.Load(tocpath_files[0]).Elements("Item").Where(it => it.Attribute("Name").Value == this.Name).FirstOrDefault();
                if (xItem == null) {
                    return;
                }
                this.OwnerAxes = GetOwnerAxes(xItem.Element("OwnerAxes"));
                this.PrivatePortMappings = GetPortMappings(xItem.Element("IO"));
                RaisePropertyChanged("PrivatePortMappings");
            } catch (System.Xml.XmlException) {
                MessageBox.Show(string.Format(ResourceService.GetString("NcConfigAddins.ServoSpindle.FileLoadFailed"), tocpath_files[0]), "NcConfig", MessageBoxButton.OK, MessageBoxImage.Warning);
            } catch (Exception ex) {
                TaskService.BuildMessageViewCategory.AppendLine(@"Failed to load nccfg " + tocpath_files[0] + ": " + ex.Message);
            }
        }
        
        /// <summary>
        /// Empty override, so the base load call does no work for this item.
        /// </summary>
        public override void OnLoadData()
        {
        }

        public override bool Save()
        {
            var ret = base.Save();
            // Cleared only when the base save succeeds.
            if (ret) {
                this.IsModified = false;
            }
            return ret;
        }
        
        /// <summary>
        /// Returns null for a missing element or on any exception. Otherwise it makes one parameter
        /// per owner axis for each Item child, with axes in the outer loop. MainNo comes from the
        /// item's own attribute, else from mainNo, else from the element's MainNo. Number is
        /// StartID plus the rank when the path uses {ServoSpindleIndex}, and StartID plus the axis
        /// number otherwise: StartID 100 on axis 5 with rank 1 gives 101 or 105.
        /// </summary>
        protected override List<ParamEntity> GetParams(XElement xElement, string mainNo = null)
        {
            try {
                if (xElement == null) {
                    return null;
                }
                var ret = new List<ParamEntity>();
                string mainNo_tem = mainNo;
                if (mainNo == null) {
                    mainNo_tem = xElement.Attribute("MainNo")?.Value;
                }
                foreach (var i in OwnerAxes) {
                    foreach (var item in xElement.Elements("Item")) {
                        var p = new ParamEntity();
                        var path = item.Attribute("Path").Value;
                        bool l = false;
                        // This test runs before the replacements below, which remove the
                        // placeholder from the path.
                        if (Regex.IsMatch(path, @"{ *ServoSpindleIndex *}")) {
                            l = true;
                        }
                        path = Regex.Replace(path, @"{ *Axis *}", i.ToString());
                        path = Regex.Replace(path, @"{ *ServoSpindleIndex *}", ServoSpindleIndexMap[i].ToString());
                        p.Path = path;
                        p.MainNo = item.Attribute("MainNo") == null ? mainNo_tem : item.Attribute("MainNo").Value;
                        int bus;
                        if (int.TryParse(item.Attribute("Bus")?.Value, out bus)) {
                            p.ControllerType = bus;
                        }
                        int id;
                        if (int.TryParse(item.Attribute("StartID")?.Value, out id)) {
                            p.StartNumber = id;
                        }
                        if (l) {
                            // If StartNumber holds no value, .Value throws and the catch returns
                            // null for the whole list.
                            p.Number = p.StartNumber.Value + ServoSpindleIndexMap[i];
                        } else {
                            p.Number = p.StartNumber.Value + i;
                        }
                        ret.Add(p);
                    }
                }
                return ret;
            }
            catch (Exception) {
                return null;
            }
        }
        
        /// <summary>
        /// The element is ignored: the owner axes are always the global servo-spindle axis list.
        /// </summary>
        protected override List<int> GetOwnerAxes(XElement xElement)
        {
            return CNC.Instance.ServoSpindleIndexList;
        }
    }
}
