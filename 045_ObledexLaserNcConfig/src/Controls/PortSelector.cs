/*
 * WPF drop-down control for choosing one PhysicalPort from PortSource: the user first picks a
 * controller (a port owner), then one of its ports, inside a popup. SelectedPort and
 * SelectedPortGPath are kept in step, because the change callback of each property sets the other,
 * and paths are compared after GPathHelper.Format with "#". OnApplyTemplate looks up the template
 * parts, attaches handlers and fills both lists. Opening the popup recomputes each port's used
 * state and mapping text before refilling the lists. Picking a port sets SelectedPort and closes
 * the popup, and each SelectedPort change raises the bubbling SelectPortChanged event with the new
 * and old paths.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Obledex.Laser.NcConfig.Data;
using Obledex.Laser.NcConfig.Services;

namespace Obledex.Laser.NcConfig.Controls
{
    /// <summary>
    /// A missing template part is tolerated: handlers are attached only to parts that were found,
    /// and the update methods return early without them.
    /// </summary>
    [TemplatePart(Name = PART_Toggle, Type = typeof(ToggleButton))]
    [TemplatePart(Name = PART_Controllers, Type = typeof(Selector))]
    [TemplatePart(Name = PART_PortsOfController, Type = typeof(Selector))]
    [TemplatePart(Name = PART_Icon, Type = typeof(Image))]
    [TemplatePart(Name = PART_Popup, Type = typeof(Popup))]
    [TemplatePart(Name = PART_InputAttachInfo_Popup, Type = typeof(Popup))]
    [TemplatePart(Name = PART_OutputAttachInfo_Popup, Type = typeof(Popup))]
    public sealed class PortSelector : Control
    {
        public const string PART_Toggle = "PART_Toggle";
        public const string PART_Controllers = "PART_Controllers";
        public const string PART_PortsOfController = "PART_PortsOfController";
        public const string PART_Icon = "PART_Icon";
        public const string PART_Popup = "PART_Popup";
        public const string PART_InputAttachInfo_Popup = "PART_InputAttachInfo_Popup";
        public const string PART_OutputAttachInfo_Popup = "PART_OutputAttachInfo_Popup";

        static PortSelector()
        {
            // The template is the style of Themes/Generic.xaml.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PortSelector), new FrameworkPropertyMetadata(typeof(PortSelector)));
        }

        /// <summary>
        /// Defaults to an empty array. Each change rebuilds the controller list and the icon, then
        /// reconciles SelectedPort with SelectedPortGPath.
        /// </summary>
        public static readonly DependencyProperty PortSourceProperty = DependencyProperty.Register(
            "PortSource", typeof(IEnumerable<PhysicalPort>), typeof(PortSelector),
            new PropertyMetadata(Array.Empty<PhysicalPort>(), PortSourcePropertyChangedCallback));

        /// <summary>
        /// Two-way by default, so a binding on SelectedPort is updated when the user picks a port
        /// or the Delete command clears it.
        /// </summary>
        public static readonly DependencyProperty SelectedPortProperty = DependencyProperty.Register(
            "SelectedPort", typeof(PhysicalPort), typeof(PortSelector),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                SelectedPortPropertyChangedCallback));

        public static readonly DependencyProperty EditModesProperty = DependencyProperty.Register(
            "EditMode", typeof(EditModes), typeof(PortSelector),
            new PropertyMetadata(EditModes.All));

        /// <summary>
        /// Also two-way by default. It lets callers bind a path string instead of a port object,
        /// and the port is then resolved from PortSource.
        /// </summary>
        public static readonly DependencyProperty SelectedPortGPathProperty = DependencyProperty.Register(
            "SelectedPortGPath", typeof(string), typeof(PortSelector),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                SelectedPortGPathPropertyChangedCallback));

        /// <summary>
        /// Raised from the SelectedPort callback. Its args carry the new and old paths in "#" form,
        /// with an empty string standing for null.
        /// </summary>
        public static readonly RoutedEvent SelectPortChangedEvent = EventManager.RegisterRoutedEvent(
            "SelectPortChanged", RoutingStrategy.Bubble, typeof(EventHandler<SelectPortChangedEventArgs>),
            typeof(PortSelector));

        /// <summary>
        /// Resolved once, when the type is initialized, and shared by all instances.
        /// UpdatePortStates loads the IO map through it.
        /// </summary>
        private static readonly ILaserIOMapInfoService _laserIOMapFileService =
            LaserNc.GetService<ILaserIOMapInfoService>();

        private Selector _controllerSelector;
        private Selector _portSelector;
        private Image _iconImage;
        private Popup _popup;
        private Popup _inputAttachInfo_Popup;
        private Popup _outputAttachInfo_Popup;
        /// <summary>
        /// Owner chosen in the controller list. UpdatePortsOfController shows only the ports whose
        /// owner has this Name.
        /// </summary>
        private IPhysicalPortOwner _currentController;
        /// <summary>
        /// Set while UpdatePortsOfController replaces the port list and its selection, so the
        /// SelectionChanged that this causes does not write SelectedPort back or close the popup.
        /// </summary>
        private bool _isSelectedPortInnerChanged;

        [Bindable(true)]
        [TypeConverter(typeof(PortSourceConverter))]
        public IEnumerable<PhysicalPort> PortSource
        {
            get { return (IEnumerable<PhysicalPort>)GetValue(PortSourceProperty); }
            set { SetValue(PortSourceProperty, value); }
        }

        [Bindable(true)]
        public PhysicalPort SelectedPort
        {
            get { return (PhysicalPort)GetValue(SelectedPortProperty); }
            set { SetValue(SelectedPortProperty, value); }
        }

        [Bindable(true)]
        public EditModes EditMode
        {
            get { return (EditModes)GetValue(EditModesProperty); }
            set { SetValue(EditModesProperty, value); }
        }

        [Bindable(true)]
        public string SelectedPortGPath
        {
            get { return (string)GetValue(SelectedPortGPathProperty); }
            // Stores the formatted path, and skips the write when the old and new values match
            // once formatted, so an equivalent path in another form raises no change callback. A
            // binding sets the dependency property directly and bypasses this check.
            set
            {
                if (GPathHelper.Format(SelectedPortGPath, "#") != GPathHelper.Format(value, "#"))
                {
                    SetValue(SelectedPortGPathProperty, GPathHelper.Format(value, "#"));
                }
            }
        }

        public event RoutedEventHandler SelectPortChanged
        {
            add { AddHandler(SelectPortChangedEvent, value); }
            remove { RemoveHandler(SelectPortChangedEvent, value); }
        }

        public PortSelector()
        {
            // The icon has a disabled variant, so it is redrawn whenever IsEnabled changes.
            IsEnabledChanged += EnabledChanged;
            // Delete clears the selection. The SelectedPort callback then empties
            // SelectedPortGPath and raises SelectPortChanged.
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Delete, (sender, args) =>
            {
                SelectedPort = null;
            }));
        }

        private static void PortSourcePropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ps = (PortSelector)d;
            ps.UpdateControllers();
            ps.UpdateIcon();
            // When only the path is known, for example a path bound before the ports arrived, the
            // port is looked up in the new source. FirstOrDefault leaves SelectedPort null if
            // nothing matches.
            if (!string.IsNullOrWhiteSpace(ps.SelectedPortGPath) && ps.SelectedPort == null)
            {
                ps.SelectedPort = ps.PortSource?.FirstOrDefault(t =>
                    GPathHelper.Format(t.GPath, "#") == GPathHelper.Format(ps.SelectedPortGPath, "#"));
                return;
            }
            // When only the port is known, its path is written back in "#" form.
            if (string.IsNullOrWhiteSpace(ps.SelectedPortGPath) && ps.SelectedPort != null)
            {
                ps.SelectedPortGPath = GPathHelper.Format(ps.SelectedPort.GPath, "#");
            }
        }

        private static void SelectedPortPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is PortSelector ps))
            {
                return;
            }
            // Goes through the CLR setter, which formats the path and skips unchanged values. The
            // path callback that follows finds that the port already matches and returns, so the
            // two callbacks do not loop.
            ps.SelectedPortGPath = ps.SelectedPort?.GPath ?? string.Empty;
            // For example, clearing a selected port raises the event with new "" and old set to
            // that port's formatted path.
            var newValue = e.NewValue == null ? string.Empty : GPathHelper.Format(((PhysicalPort)e.NewValue).GPath, "#");
            var oldValue = e.OldValue == null ? string.Empty : GPathHelper.Format(((PhysicalPort)e.OldValue).GPath, "#");
            ps.RaiseSelectPortChanged(newValue, oldValue);
        }

        private static void SelectedPortGPathPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is PortSelector ps))
            {
                return;
            }
            // An empty path clears the port, which in turn raises SelectPortChanged.
            if (string.IsNullOrEmpty(ps.SelectedPortGPath))
            {
                ps.SelectedPort = null;
                return;
            }
            // Both paths are compared in "#" form, so the early exit applies whenever the port
            // already has this path; otherwise the port is looked up again in PortSource.
            if (ps.SelectedPort != null && GPathHelper.Format(ps.SelectedPortGPath, "#") == GPathHelper.Format(ps.SelectedPort.GPath, "#"))
            {
                return;
            }
            // When PortSource is null or has no matching path, SelectedPort becomes null.
            ps.SelectedPort = ps.PortSource?.FirstOrDefault(t =>
                GPathHelper.Format(t.GPath, "#") == GPathHelper.Format(ps.SelectedPortGPath, "#"));
        }

        private void RaiseSelectPortChanged(string newValue, string oldValue)
        {
            RaiseEvent(new SelectPortChangedEventArgs(SelectPortChangedEvent, this, newValue, oldValue));
        }

        private void UpdateControllers()
        {
            if (_controllerSelector == null || PortSource == null)
            {
                return;
            }
            // Distinct relies on the owners' own equality, while the selected controller is then
            // found by Name. FindIndex gives -1, which clears the selection, when the selected
            // port's owner is not in the list.
            var controllers = PortSource.Select(t => t.Owner).Distinct().ToList();
            _controllerSelector.ItemsSource = controllers;
            if (SelectedPort != null)
            {
                var index = controllers.FindIndex(x => x.Name.Equals(SelectedPort.Owner.Name));
                // A changed SelectedIndex raises SelectionChanged, so CurrentControllerChanged
                // refills the port list.
                _controllerSelector.SelectedIndex = index;
                return;
            }
            // Without a selected port, the first controller is shown.
            _controllerSelector.SelectedIndex = 0;
        }

        /// <summary>
        /// scrollToViewer brings the matched port into view, but only when the port list is a
        /// ListBox. Every caller shown passes true.
        /// </summary>
        private void UpdatePortsOfController(bool scrollToViewer = true)
        {
            if (_controllerSelector == null || _currentController == null || _portSelector == null || PortSource == null)
            {
                return;
            }
            _isSelectedPortInnerChanged = true;
            // PortSource is null-checked above, as in UpdateControllers.
            var ports = PortSource.Where(t => t.Owner.Name == _currentController.Name).Distinct().ToList();
            _portSelector.ItemsSource = ports;
            if (SelectedPort == null)
            {
                _portSelector.SelectedIndex = -1;
            }
            else
            {
                // Both paths are compared after GPathHelper.RemoveGPathPrefix. No match gives -1,
                // which leaves nothing selected in the list.
                var index = ports.FindIndex(x =>
                    GPathHelper.RemoveGPathPrefix(x.GPath).Equals(GPathHelper.RemoveGPathPrefix(SelectedPortGPath)));
                _portSelector.SelectedIndex = index;
                if (scrollToViewer && index >= 0)
                {
                    (_portSelector as ListBox)?.ScrollIntoView(ports[index]);
                }
            }
            _isSelectedPortInnerChanged = false;
        }

        /// <summary>
        /// Builds each port's PortState: whether the port is in use, and which logical port
        /// descriptions are mapped to it.
        /// </summary>
        private void UpdatePortStates()
        {
            var ports = PortSource ?? Enumerable.Empty<PhysicalPort>();
            var mapItems = _laserIOMapFileService.Load(false);
            var definitions = LaserNc.GetService<ILogicalPortDefinitionManager>().GetLogicalPortDefinitions()
                .SelectMany(x => x.PortDefinitions)
                .ToList();
            // Joins IO map items to logical port definitions on the formatted logical path, then
            // groups by formatted physical path. For example, definitions with Desc "A" and "B"
            // mapped to one physical path give that path the array ["A","B"]. Grouping first keeps
            // the ToDictionary keys unique.
            var mappingDescs = mapItems
                .Join(definitions,
                    m => GPathHelper.Format(m.LogicalGPath, "#"),
                    d => GPathHelper.Format(d.GPath, "#"),
                    (m, d) => (PhysicalGPath: GPathHelper.Format(m.PhysicalGPath, "#"), Desc: d.Desc))
                .GroupBy(t => t.PhysicalGPath)
                .ToDictionary(t => t.Key, t => t.Select(a => a.Desc).ToArray());

            foreach (var port in ports)
            {
                var mapItem = mapItems?.FirstOrDefault(x =>
                    GPathHelper.Format(x.PhysicalGPath, "#") == GPathHelper.Format(port.GPath, "#"));
                var isUsed = false;
                // A port counts as used if its path, compared as is, appears in any value list of
                // StateManager.RootElementGPathsDic, or else if its map item has a logical path.
                if (StateManager.RootElementGPathsDic.SelectMany(x => x.Value).Any(x => x == port.GPath))
                {
                    isUsed = true;
                }
                else if (mapItem != null && !string.IsNullOrEmpty(mapItem.LogicalGPath))
                {
                    isUsed = true;
                }
                // Descriptions are joined with "/", giving "A/B" for the example above, or null
                // when the port has no mapping.
                var mappingDesc = mappingDescs.TryGetValue(GPathHelper.Format(port.GPath, "#"), out var descs)
                    ? string.Join("/", descs)
                    : null;
                port.State = new PortState(isUsed, mappingDesc);
            }
        }

        /// <summary>
        /// RemovePartHandlers detaches this same set, and it must run before the part fields are
        /// replaced.
        /// </summary>
        private void AddPartHandlers()
        {
            if (_controllerSelector != null)
            {
                _controllerSelector.SelectionChanged += CurrentControllerChanged;
            }
            if (_portSelector != null)
            {
                _portSelector.SelectionChanged += PortChanged;
            }
            if (_popup != null)
            {
                _popup.Opened += PopupOpened;
            }
            if (_inputAttachInfo_Popup != null)
            {
                _inputAttachInfo_Popup.Opened += AttachInfo_Popup_Opened;
                _inputAttachInfo_Popup.Closed += AttachInfo_Popup_Closed;
            }
            if (_outputAttachInfo_Popup != null)
            {
                _outputAttachInfo_Popup.Opened += AttachInfo_Popup_Opened;
                _outputAttachInfo_Popup.Closed += AttachInfo_Popup_Closed;
            }
        }

        private void RemovePartHandlers()
        {
            if (_controllerSelector != null)
            {
                _controllerSelector.SelectionChanged -= CurrentControllerChanged;
            }
            if (_portSelector != null)
            {
                _portSelector.SelectionChanged -= PortChanged;
            }
            if (_popup != null)
            {
                _popup.Opened -= PopupOpened;
            }
            if (_inputAttachInfo_Popup != null)
            {
                _inputAttachInfo_Popup.Opened -= AttachInfo_Popup_Opened;
                _inputAttachInfo_Popup.Closed -= AttachInfo_Popup_Closed;
            }
            if (_outputAttachInfo_Popup != null)
            {
                _outputAttachInfo_Popup.Opened -= AttachInfo_Popup_Opened;
                _outputAttachInfo_Popup.Closed -= AttachInfo_Popup_Closed;
            }
        }

        /// <summary>
        /// Re-reads the DataContext binding so the attach-info popup shows current data each time
        /// it opens.
        /// </summary>
        private void AttachInfo_Popup_Opened(object sender, EventArgs e)
        {
            if (sender is Popup popup)
            {
                popup.GetBindingExpression(DataContextProperty)?.UpdateTarget();
            }
        }

        /// <summary>
        /// SetCurrentValue clears the DataContext but keeps the binding in place, so the next
        /// Opened can refresh it.
        /// </summary>
        private void AttachInfo_Popup_Closed(object sender, EventArgs e)
        {
            if (sender is Popup popup)
            {
                popup.SetCurrentValue(DataContextProperty, null);
            }
        }

        /// <summary>
        /// Port states are computed before the lists are rebuilt, so the items shown reflect the
        /// current map and usage.
        /// </summary>
        private void PopupOpened(object sender, EventArgs e)
        {
            UpdatePortStates();
            UpdateControllers();
            UpdatePortsOfController(true);
        }

        private void EnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            UpdateIcon();
        }

        private void PortChanged(object sender, SelectionChangedEventArgs e)
        {
            SetSelectedPort();
        }

        private void SetSelectedPort()
        {
            // Ignores selection changes made by UpdatePortsOfController itself.
            if (_isSelectedPortInnerChanged)
            {
                return;
            }
            // A cleared list selection leaves SelectedPort unchanged.
            if (!(_portSelector.SelectedItem is PhysicalPort port))
            {
                return;
            }
            SelectedPort = port;
            if (_popup != null)
            {
                _popup.IsOpen = false;
            }
        }

        private void UpdateIcon()
        {
            // The icon depends only on the Type of the first port in PortSource and on IsEnabled.
            // With no ports, or no icon part, nothing changes.
            var port = PortSource?.FirstOrDefault();
            if (_iconImage != null && port != null)
            {
                _iconImage.Source = PortSelectorIconConverter.GetImageByPortTypes(port.Type, !IsEnabled);
            }
        }

        private void CurrentControllerChanged(object sender, SelectionChangedEventArgs e)
        {
            // A null or non-owner selection makes _currentController null, and
            // UpdatePortsOfController then leaves the port list as it is.
            _currentController = _controllerSelector.SelectedItem as IPhysicalPortOwner;
            UpdatePortsOfController(true);
        }

        private void ReconnectTemplate()
        {
            _controllerSelector = GetTemplateChild(PART_Controllers) as Selector;
            _portSelector = GetTemplateChild(PART_PortsOfController) as Selector;
            _iconImage = GetTemplateChild(PART_Icon) as Image;
            _popup = GetTemplateChild(PART_Popup) as Popup;
            _inputAttachInfo_Popup = GetTemplateChild(PART_InputAttachInfo_Popup) as Popup;
            _outputAttachInfo_Popup = GetTemplateChild(PART_OutputAttachInfo_Popup) as Popup;
            UpdateIcon();
            AddPartHandlers();
            UpdateControllers();
            UpdatePortsOfController(true);
        }

        public override void OnApplyTemplate()
        {
            // Handlers are removed from the old parts before ReconnectTemplate overwrites the
            // fields.
            RemovePartHandlers();
            base.OnApplyTemplate();
            ReconnectTemplate();
        }

        /// <summary>
        /// True while the main popup or either attach-info popup is open.
        /// </summary>
        private bool IsDropDown
        {
            get
            {
                return (_popup != null && _popup.IsOpen)
                       || (_inputAttachInfo_Popup != null && _inputAttachInfo_Popup.IsOpen)
                       || (_outputAttachInfo_Popup != null && _outputAttachInfo_Popup.IsOpen);
            }
        }

        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            // Marking the wheel event handled stops it bubbling to enclosing controls while a
            // popup is open.
            if (IsDropDown)
            {
                e.Handled = true;
                return;
            }
            base.OnMouseWheel(e);
        }
    }
}
