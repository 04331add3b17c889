/*
 * Models one controller node of the device topology: it belongs to a Link, may sit under a parent
 * Controller, and keeps its own list of cloned BitPort objects. Ports are copied at construction
 * from DeviceConfigViewModel's static port tables or from a supplied list, except for board-card
 * and PS2 panel categories, which get none. AddChild adds EXIO modules as Children of a
 * CONTROLLER, after checking category, owner and count rules. The delete and move commands change
 * the link's top-level Controllers or the parent's Children, whichever list holds this instance.
 * Setting ControllerObjectName copies the name into every port and refreshes DisplayName.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using ICSharpCode.Core;
using NcConfig.OptionPanels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace NcConfig
{
    public class Controller : ObservableObject
    {
        /// <summary>
        /// Backing field for ControllerObjectName. It is changed only through the internal setter,
        /// which keeps the ports in step.
        /// </summary>
        private string controllerObjectName;

        public Link Link { get; set; }

        /// <summary>
        /// Holds the EXIO child modules. AddChild refuses to grow this list past 20 entries.
        /// </summary>
        public ObservableCollection<Controller> Children { get; private set; } = new ObservableCollection<Controller>();

        /// <summary>
        /// Builds ports from the static tables. A new controller copies the Raw_ControllerPorts
        /// defaults and an existing one copies ControllerPorts. Both cases require the name to be a
        /// key of ControllerPorts; otherwise an information box is shown and Ports stays empty.
        /// </summary>
        public Controller(Link link, string name, ControllerInfo controllerInfo, bool isNew)
        {
            this.Link = link;
            this.ControllerName = name;
            this.ControllerInfo = controllerInfo;
            this.Ports = new List<BitPort>(100);
            this.DeleteCtrlCommand = new RelayCommand(DeleteCtrl);
            this.MoveUpCommand = new RelayCommand(MoveUp);
            this.MoveDownCommand = new RelayCommand(MoveDown);

            // Board cards and PS2 panels carry no ports, so construction stops here with an empty
            // Ports list; the commands above are already wired.
            if (controllerInfo.Category == ControllerCategory.BOARDCARD
                || controllerInfo.Category == ControllerCategory.PS2PANEL) return;

            if (!DeviceConfigViewModel.ControllerPorts.ContainsKey(name))
            {
                MessageBox.Show(ResourceService.GetString("NcConfig.Topology.Controller.PortNoConfigInfo"), ConfigManager.ProcessName, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            foreach (BitPort item in isNew ? DeviceConfigViewModel.Raw_ControllerPorts[name] : DeviceConfigViewModel.ControllerPorts[name])
            {
                // Each port is cloned so that edits on this controller do not change the entries
                // of the shared table.
                this.Ports.Add((BitPort)item.Clone());
            }
        }

        /// <summary>
        /// Copies a caller-supplied port list instead of the static tables, with the same
        /// board-card and PS2 panel exception.
        /// </summary>
        public Controller(Link link, string name, ControllerInfo controllerInfo, List<BitPort> ports)
        {
            this.Link = link;
            this.ControllerName = name;
            this.ControllerInfo = controllerInfo;
            this.Ports = new List<BitPort>(100);
            this.DeleteCtrlCommand = new RelayCommand(DeleteCtrl);
            this.MoveUpCommand = new RelayCommand(MoveUp);
            this.MoveDownCommand = new RelayCommand(MoveDown);

            if (controllerInfo.Category == ControllerCategory.BOARDCARD
                || controllerInfo.Category == ControllerCategory.PS2PANEL) return;

            foreach (BitPort item in ports)
            {
                this.Ports.Add((BitPort)item.Clone());
            }
        }

        /// <summary>
        /// The child constructors reuse the parent's Link and then record the parent, which
        /// DeleteCtrl, MoveUp and MoveDown use to reach the Children list.
        /// </summary>
        public Controller(Controller parent, string name, ControllerInfo controllerInfo, bool isNew) :
            this(parent.Link, name, controllerInfo, isNew)
        {
            this.Parent = parent;
        }

        public Controller(Controller parent, string name, ControllerInfo controllerInfo, List<BitPort> ports) :
            this(parent.Link, name, controllerInfo, ports)
        {
            this.Parent = parent;
        }

        internal Controller Parent { get; set; }

        internal ControllerInfo ControllerInfo { get; set; }

        /// <summary>
        /// Validates first, then creates the child as new so it gets default ports and appends it.
        /// It then calls GetControllerNameWithIndex over TempBusLinks and raises a change named
        /// TempBusLinks on this object.
        /// </summary>
        public void AddChild(ControllerInfo ctrlInfo)
        {
            if (!CheckAddController(ctrlInfo)) return;

            Controller item = new Controller(this, ctrlInfo.Name, ctrlInfo, true);

            this.Children.Add(item);
            DeviceConfigViewModel.GetControllerNameWithIndex(DeviceConfigViewModel.TempBusLinks);
            this.RaisePropertyChanged(() => DeviceConfigViewModel.TempBusLinks);
        }

        /// <summary>
        /// Runs every check instead of stopping at the first failure, so one rejected add can show
        /// several message boxes. The result is true only if all checks pass. For example, adding a
        /// non-EXIO item under an owner controller that already has 20 children shows two boxes.
        /// </summary>
        private bool CheckAddController(ControllerInfo controller)
        {
            bool result = true;
            if (controller.Category != ControllerCategory.EXIO)
            {
                result = false;
                MessageBox.Show(ResourceService.GetString("NcConfig.Topology.Controller.OnlyAddExio"), ConfigManager.ProcessName, MessageBoxButton.OK, MessageBoxImage.Information);
            }

            if (!DeviceConfigViewModel.ExioOwner.Contains(this.ControllerName) || this.ControllerInfo.Category != ControllerCategory.CONTROLLER)
            {
                result = false;
                MessageBox.Show(string.Format(ResourceService.GetString("NcConfig.Topology.Controller.ExioOnlyInController"), DeviceConfigViewModel.ExioOwnerController), ConfigManager.ProcessName, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            // A count of 20 or more rejects the add, so AddChild never takes Children past 20.
            if (this.Children.Count >= 20)
            {
                result = false;
                MessageBox.Show(ResourceService.GetString("NcConfig.Topology.Controller.ExioLessThan"), ConfigManager.ProcessName, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            return result;
        }

        #region 属性

        public string ControllerName { get; private set; }

        public List<BitPort> Ports { get; private set; }

        public string ControllerObjectName
        {
            get { return this.controllerObjectName; }
            internal set
            {
                this.controllerObjectName = value;
                // Every port gets the new name as its CtrlName. DisplayName is raised too because
                // it is built from this value.
                this.Ports.ForEach(o => o.CtrlName = this.controllerObjectName);
                this.RaisePropertyChanged("ControllerObjectName");
                this.RaisePropertyChanged("DisplayName");
            }
        }

        public ControllerCategory Category { get { return this.ControllerInfo.Category; } }

        public BitmapSource Icon { get { return this.ControllerInfo.Icon; } }

        public string Descriptor { get { return this.ControllerInfo.Descriptor; } }

        public string DisplayName
        {
            get
            {
                // Uses the bare object name when the descriptor is blank or TopologyPanel hides
                // descriptors. Otherwise name "C1" with descriptor "D" gives "C1(D)".
                if (string.IsNullOrWhiteSpace(Descriptor) || !TopologyPanel.IsShowDescriptor)
                {
                    return ControllerObjectName;
                }
                return ControllerObjectName + "(" + Descriptor + ")";
            }
        }

        public ICommand DeleteCtrlCommand { get; private set; }

        private void DeleteCtrl()
        {
            // A top-level controller lives in Link.Controllers and a child lives in
            // Parent.Children; only the list that holds this instance is changed.
            if (this.Link.Controllers.Contains(this))
            {
                this.Link.Controllers.Remove(this);
            }
            else if (this.Parent != null && this.Parent.Children.Contains(this))
            {
                this.Parent.Children.Remove(this);
            }
        }

        public ICommand MoveUpCommand { get; private set; }

        private void MoveUp()
        {
            int i = this.Link.Controllers.IndexOf(this);
            // An index of 0, or -1 when the controller is not in the link, falls to the parent
            // branch. At index 0 with no parent, nothing moves.
            if(i > 0)
            {
                Controller controller = this.Link.Controllers[i - 1];
                this.Link.Controllers[i - 1] = this;
                this.Link.Controllers[i] = controller;
            }
            else
            {
                if(Parent != null && Parent.Children.Count > 0)
                {
                    i = Parent.Children.IndexOf(this);
                    if (i > 0)
                    {
                        // Swaps with the previous sibling. For example, Children [A, B, C] with
                        // this = C (index 2) becomes [A, C, B].
                        Controller controller = Parent.Children[i - 1];
                        Parent.Children[i - 1] = this;
                        Parent.Children[i] = controller;
                    }
                }
            }
        }

        public ICommand MoveDownCommand { get; private set; }

        private void MoveDown()
        {
            int i = this.Link.Controllers.IndexOf(this);
            // i is -1 for a controller not in the link. The last top-level entry also lands in
            // this branch, where nothing happens because i is not negative.
            if(i == this.Link.Controllers.Count - 1 || i < 0)
            {
                if(i < 0 && Parent != null && Parent.Children.Count > 0)
                {
                    i = Parent.Children.IndexOf(this);
                    // The last child (index Count - 1) stays put; any other child swaps with the
                    // next one, so [A, B, C] with A becomes [B, A, C].
                    if (i >= 0 && i < Parent.Children.Count - 1)
                    {
                        Controller controller = Parent.Children[i + 1];
                        Parent.Children[i + 1] = this;
                        Parent.Children[i] = controller;
                    }
                }
            }
            else
            {
                // A top-level entry that is not last swaps with its successor in Link.Controllers.
                Controller controller = this.Link.Controllers[i + 1];
                this.Link.Controllers[i + 1] = this;
                this.Link.Controllers[i] = controller;
            }
        }

        public int SlaveAddr { get; set; }

        public bool NeedSlaveAddr
        {
            // True only for the EXIO category.
            get { return this.Category == ControllerCategory.EXIO ? true : false; }
        }
        #endregion 属性
    }
}
