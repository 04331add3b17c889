/*
 * Presents servo drive parameters in one of two views: a grid for a single bus axis, or a combined
 * grid that shows every axis side by side. The constructor lists the bus-enabled axes plus an "All
 * Axes" entry with index -1. It groups the parameters of all servos by servo model and subscribes
 * to parameter, window, workbench and language events. Changeservo swaps the visible grid, refills
 * ParamSource and sets each servo's Param.Update flag. Parameter change notifications become
 * ValStr refreshes only while WindowFocused is true. UpdateAllResource builds the all-axes grid
 * columns from XAML templates generated at runtime, and Dispose removes every event subscription
 * made in the constructor.
 */
namespace NcTune.BusAdjust
{
    using System.Linq;
    using System.Xml.Linq;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Markup;
    using System.Windows.Controls;
    using System;
    using System.ComponentModel;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.CommandWpf;
    using ICSharpCode.Core;
    using ICSharpCode.SharpDevelop;
    using ICSharpCode.SharpDevelop.Workbench;
    using ICSharpCode.SharpDevelop.Gui;
    using Obledex.Phoenix;
    using NcTune;

    /// <summary>
    /// ViewModel of DriverParameterView
    /// </summary>
    public class DriverParameterViewModel : ViewModelBase, INotifyPropertyChanged,
         IDisposable
    {
        /// <summary>
        /// Read by CanAllCannelExecute to decide whether parameter cells may be edited.
        /// </summary>
        private Channels channels = null;
        /// <summary>
        /// Supplies the axes and their parameters, and raises ParamValueChanged; Changeservo
        /// indexes it by the selected axis index.
        /// </summary>
        private ServoManager servos = null;
        private DriverParameterInfo selectedItem = null; // DataGrid Cell selected items
        private bool isDisposed = false;

        /// <summary>
        /// Gets or sets the viewmodel's view
        /// </summary>
        /// <value>the viewmodel's view</value>
        public DriverParameterView OwnerView { get; set; }

        /// <summary>
        /// refresh command
        /// </summary>
        public ICommand Refresh { get; private set; }
        internal bool Tag { get; set; }


        /// <summary>
        /// import command
        /// </summary>
        public ICommand Import { get; private set; }

        /// <summary>
        /// export command
        /// </summary>
        public ICommand Export { get; private set; }

        /// <summary>
        /// factoryRest command
        /// </summary>
        public ICommand FactoryReset { get; private set; }

        /// <summary>
        /// BeginningEdit handler for the grids: it logs a localized warning and cancels the edit
        /// when any channel is in a state other than Reset or Ready.
        /// </summary>
        public void CheckState(object o, DataGridBeginningEditEventArgs e)
        {
            if (!CanAllCannelExecute())
            {
                LogService.Log.Warning(ResourceService.GetString("NcTune.BusAdjust.CanNotOperation"), null);
                // Cancelling keeps the cell out of edit mode, so no value can be typed while a
                // channel is in another state.
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Gets the commands that loaded when DriverParameterView created.
        /// </summary>
        /// <value>The selection load.</value>
        public RelayCommand SelectionLoad { get; private set; }

        /// <summary>
        ///  axes combox change command,put the changed (BusAxisItem)combox.SelectedItem as parameter.
        /// </summary>
        public RelayCommand<object> SelectionChange { get; private set; } 

        /// <summary>
        /// All axises of servos
        /// </summary>
        public List<BusAxisEntity> BusAxes { get; private set; }

        /// <summary>
        ///  the axis which is selected
        /// </summary>
        public BusAxisEntity SelectedBusAxis { get; set; }

        /// <summary>
        /// Data Source of ParamDataGrid
        /// </summary>
        public ObservableCollection<DriverParameterInfo> ParamSource { get; private set; }

        /// <summary>
        /// Data Source of AllDataGrid
        /// </summary>
        public ObservableCollection<ParamInfo> MultipleParamSource { get; private set; }

        /// <summary>
        /// all params of all servo axies
        /// </summary>
        public Dictionary<string, ObservableCollection<ParamInfo>> AllParams { get; private set; }

        /// <summary>
        /// is window focused
        /// </summary>
        public bool WindowFocused = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="NcTune.BusAdjust.DriverParameterViewModel"/> class.
        /// </summary>
        /// <param name="servos">ServoManager</param>
        /// <param name="channels">channels</param>
        public DriverParameterViewModel(ServoManager servos, Channels channels)
        {
            this.channels = channels;
            this.servos = servos;
            // Unsubscribed in Dispose; until then the servo manager holds a reference to this view
            // model.
            servos.ParamValueChanged += OnParamChanged;

            // Each command receives this view model and the servo manager.
            this.Refresh = new RefreshCommand(this, servos);
            this.Import = new ImportCommand(this, servos);
            this.Export = new ExportCommand(this, servos);
            this.FactoryReset = new FactoryResetCommand(this, servos);
            // Bound to the axis combo box; the parameter is the selected BusAxisEntity.
            this.SelectionChange=new RelayCommand<object>(Changeservo);

            // Starts empty and is filled by Changeservo when a single axis is chosen.
            this.ParamSource = new ObservableCollection<DriverParameterInfo>();
            this.AllParams = new Dictionary<string, ObservableCollection<ParamInfo>>();//traverse all axes
            this.BusAxes = new List<BusAxisEntity>();

            // Null slots are skipped, and each other entry is treated as ServoServices; only axes
            // whose communication reports bus enabled get a combo entry with their axis index and
            // name.
            foreach (var item in this.servos)
            {
                if (item == null)
                {
                    continue;
                }
                var servo = item as ServoServices;
                if (servo.Comm.IsBusAxisEnabled())
                {
                    this.BusAxes.Add(new BusAxisEntity(servo.Axis.Index, servo.Axis.Name));
                }
            }

            // Index -1 marks the all-axes view; Changeservo and UpdateParam treat any negative
            // index as that view. It is appended last, so it follows the real axes in the list.
            this.BusAxes.Add(new BusAxisEntity(-1, "All Axes"));
            // The view starts in the all-axes mode by selecting the first entry whose index is -1.
            this.SelectedBusAxis = this.GetAxisByIndex(-1);

            // Fills AllParams and, when at least one servo model is found, sets
            // MultipleParamSource.
            this.InitAllServos(this.AllParams);

            // Each new instance replaces the static reference, so it always points at the most
            // recently constructed view model.
            Instance = this;

            // Searches the open application windows for one whose title contains "NcTune"; if
            // several match, the last one found is used.
            Window curWindow = null;
            foreach(var item in System.Windows.Application.Current.Windows) 
            {
                if((item as Window).Title.Contains("NcTune"))
                {
                    curWindow = item as Window;
                }
            }

            // Without a matching window no activation handlers are attached, and WindowFocused is
            // changed only by the workbench handler.
            if (curWindow != null)
            {
                curWindow.Activated += CurWindow_Activated;
                curWindow.Deactivated += CurWindow_Deactivated;
            }
            SD.Workbench.ActiveWorkbenchWindowChanged += Workbench_ActiveWorkbenchWindowChanged;
            SD.ResourceService.LanguageChanged += ResourceService_LanguageChanged;
        }

        /// <summary>
        /// Activating the window restores focus only when the workbench's active content type name
        /// contains "DriverParameterPad"; otherwise the flag keeps its previous value.
        /// </summary>
        private void CurWindow_Activated(object sender, EventArgs e)
        {
            if (SD.Workbench?.ActiveContent?.GetType().ToString().Contains("DriverParameterPad") ?? false)
            {
                WindowFocused = true;
            }
        }

        /// <summary>
        /// Clears the flag whenever the main window loses activation, so OnParamChanged skips
        /// refreshes while the application is in the background.
        /// </summary>
        private void CurWindow_Deactivated(object sender, EventArgs e)
        {
            WindowFocused = false;
        }

        /// <summary>
        /// Sets the flag to whether the newly active workbench content is the driver parameter pad,
        /// so switching to another pad stops refreshes.
        /// </summary>
        private void Workbench_ActiveWorkbenchWindowChanged(object sender, EventArgs e)
        {
            if (SD.Workbench?.ActiveContent?.GetType().ToString().Contains("DriverParameterPad") ?? false)
            {
                WindowFocused = true;
            }
            else
            {
                WindowFocused = false;
            }
        }

        /// <summary>
        /// Builds one table per servo model, iterating ServoManager.Instance rather than the servos
        /// field; servos with a blank model are skipped. Each table holds one ParamInfo row per
        /// parameter ID, whose Params dictionary maps axis name to that axis's DriverParameterInfo.
        /// Example: axes X and Y of model A with 3 parameters each give AllParams["A"] with 3 rows,
        /// each holding Params["X"] and Params["Y"].
        /// </summary>
        private void InitAllServos(Dictionary<string, ObservableCollection<ParamInfo>> paramInfos)
        {
            foreach (var o in ServoManager.Instance)
            {
                if (o == null)
                {
                    continue;
                }
                var servo = o as ServoServices;
                var servoModel = servo.Comm.ServoModel;
                if (!string.IsNullOrWhiteSpace(servoModel))
                {
                    if (!paramInfos.ContainsKey(servoModel))
                    {
                        paramInfos.Add(servoModel, new ObservableCollection<ParamInfo>());
                    }
                    var paraminfo = paramInfos[servoModel];
                    // use paramInfo to check whether the current servo is added or not.
                    for (int i = 0; i < servo.Param.Params.Count; i++)
                    {
                        var param = servo.Param.Params[i];
                        ParamInfo p = null;
                        // The first row with the same ID is reused, which is how axes of the same
                        // model end up sharing rows.
                        foreach (var pitem in paraminfo)
                        {
                            if (pitem.ID == param.IDStr)
                            {
                                p = pitem;
                                break;
                            }
                        }
                        if (p == null)
                        {
                            p = new ParamInfo();
                            paraminfo.Add(p);
                        }
                        // ID, name and visibility are rewritten by every axis that shares the row,
                        // so the last axis processed sets them.
                        p.ID = param.IDStr;
                        p.Name = param.Name;
                        p.IsUsual = param.Visibility;
                        // Index assignment replaces an existing entry, so a repeated axis name
                        // overwrites its earlier cell instead of throwing.
                        p.Params[servo.Axis.Name] = new DriverParameterInfo(servo.Param, i);
                    }
                    // Marks this servo's parameters for update; Changeservo later switches the
                    // flag per selection.
                    servo.Param.Update = true;
                }
            }
            // With no servo model found, MultipleParamSource stays null; UpdateAllResource and
            // UpdateParam both check for that.
            if (paramInfos.Count == 0)
            {
                return;
            }
            // Only the first table in the dictionary's enumeration order is shown in the all-axes
            // grid.
            this.MultipleParamSource = paramInfos.FirstOrDefault().Value;
        }

        /// <summary>
        /// Updates the datagrid all resource.
        /// </summary>
        /// <param name="target">AllDataGrid.</param>
        internal void UpdateAllResource(DataGrid target)
        {
            // Columns are cleared first so rebuilding does not duplicate them; a null source
            // leaves the grid with no columns.
            target.Columns.Clear();
            if (this.MultipleParamSource == null)
            {
                return;
            }
            // The first four columns are read-only text columns bound to the row's ID, Name, Unit
            // and Range, with localized headers.
            var idColumn = new DataGridTextColumn
            {
                Header = ResourceService.GetString("NcTune.BusAdjust.ParameterNumber"),
                Binding = new Binding("ID"),
                IsReadOnly = true,
                CanUserSort = false
            };
            target.Columns.Add(idColumn);
            var paramColumn = new DataGridTextColumn
            {
                Header = ResourceService.GetString("NcTune.BusAdjust.ParameterName"),
                Binding = new Binding("Name"),
                IsReadOnly = true,
                CanUserSort = false
            };
            target.Columns.Add(paramColumn);
            var unitColumn = new DataGridTextColumn
            {
                Header = ResourceService.GetString("NcTune.BusAdjust.Company"),
                Binding = new Binding("Unit"),
                IsReadOnly = true,
                CanUserSort = false
            };
            target.Columns.Add(unitColumn);
            var rangeColumn = new DataGridTextColumn
            {
                Header = ResourceService.GetString("NcTune.BusAdjust.RangOfValue"),
                Binding = new Binding("Range"),
                IsReadOnly = true,
                CanUserSort = false
            };
            target.Columns.Add(rangeColumn);
            //.Append new col for datagrid
            foreach (var item in this.MultipleParamSource.First().Params)
            {
                var col = new DataGridTemplateColumn
                {
                    Header = item.Key,
                    CanUserSort = false,
                    IsReadOnly = false,
                    CellTemplate = CreateDataTemplate(string.Format("Params[{0}]", item.Key)),
                    CellEditingTemplate = CreateEditDataTemplate(string.Format("Params[{0}]", item.Key))
                };
                target.Columns.Add(col);
            }
        }

        /// <summary>
        /// Raises "Value" on every axis entry so the combo box reads its text again after the UI
        /// language changes.
        /// </summary>
        private void ResourceService_LanguageChanged(object sender, EventArgs e)
        {
            foreach(var item in BusAxes)
            {
                item.OnPropertyChanged("Value");
            }
        }

        /// <summary>
        /// True only when every channel is in Reset or Ready; an empty channel collection also
        /// gives true.
        /// </summary>
        public bool CanAllCannelExecute()
        {
            foreach (var channel in channels)
            {
                if (channel.State != ChannelState.Reset && channel.State != ChannelState.Ready)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns the first entry with the given index, or null when none matches.
        /// </summary>
        private BusAxisEntity GetAxisByIndex(int index)
        {
            foreach (var item in this.BusAxes)
            {
                if (item.Index == index)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the UI instance of this ViewModel.
        /// </summary>
        /// <value>The instance.</value>
        public static DriverParameterViewModel Instance { get; set; }

        /// <summary>
        /// Gets or sets the selected item of the ParamDataGrid
        /// </summary>
        /// <value>The selected item.</value>
        public DriverParameterInfo SelectedItem
        {
            get
            {
                return this.selectedItem;
            }
            set
            {
                // Raises this class's own PropertyChanged event, declared below.
                this.selectedItem = value;
                OnPropertyChanged("SelectedItem");
            }
        }

        /// <summary>
        /// Gets or sets the select item of the AllDataGrid
        /// </summary>
        /// <value>The GdAll select item.</value>
        public DriverParameterInfo GdAllSelectedItem { get; set; }

        /// <summary>
        ///  Handles the change of axes you selected
        /// </summary>
        /// <param name="parameter">axis item you selected.</param>
        private void Changeservo(object parameter)
        {
            // The combo box passes the selected BusAxisEntity; its Index decides between the
            // single-axis and the all-axes view.
            int i;
            var ss = parameter as BusAxisEntity;
            i = ss.Index;

            this.SelectedBusAxis = ss;
            // For a real axis, the entry's index is used directly as the ServoManager index, and
            // the single-axis grid replaces the all-axes grid.
            if (i >= 0)
            {
                // ParamSource is rebuilt with a new DriverParameterInfo per parameter position of
                // that servo.
                this.ParamSource.Clear();
                OwnerView.gdAll.Visibility = Visibility.Hidden;
                OwnerView.gd.Visibility = Visibility.Visible;
                for (int j = 0; j < servos[i].Param.Params.Count; j++)
                {
                    this.ParamSource.Add(new DriverParameterInfo(servos[i].Param, j));
                }
                // Every servo's flag is cleared before the selected one is set, so after this
                // block only the selected servo is flagged for update.
                foreach (ServoServices item in servos)
                {
                    if (item == null)
                    {
                        continue;
                    }
                    item.Param.Update = false;
                }
                this.servos[i].Param.Update = true;
            }
            else // the axis in combox are all axes
            {
                // The all-axes view shows gdAll, flags every servo for update and refreshes all
                // cells at once instead of waiting for the next change event.
                OwnerView.gdAll.Visibility = Visibility.Visible;
                OwnerView.gd.Visibility = Visibility.Hidden;
                foreach (ServoServices item in servos)
                {
                    if (item == null)
                    {
                        continue;
                    }
                    item.Param.Update = true;
                }
                 UpdateParam();
            }
        }

        /// <summary>
        /// Change notifications arriving while WindowFocused is false are dropped.
        /// </summary>
        private void OnParamChanged(object sender, EventArgs e)
        {
            if (WindowFocused)
            {
                UpdateParam();
            }
        }

        /// <summary>
        /// Forces the bindings to read ValStr again by raising its change notification. In the
        /// single-axis view this covers ParamSource items; otherwise it covers every axis cell of
        /// every row in MultipleParamSource.
        /// </summary>
        internal void UpdateParam()
        {
            if (this.SelectedBusAxis != null && this.SelectedBusAxis.Index >= 0)
            {
                foreach (var item in this.ParamSource)
                {
                    item.OnPropertyChanged("ValStr");
                }
            }
            else
            {
                if (this.MultipleParamSource == null)
                {
                    return;
                }
                foreach (var item in this.MultipleParamSource)
                {
                    foreach (var kv in item.Params)
                    {
                        kv.Value.OnPropertyChanged("ValStr");
                    }
                }
            }
        }

        /// <summary>
        /// Builds the display template of an axis column as an XElement tree and loads it with
        /// XamlReader. A hidden TextBlock is bound to IsModify, and a visible TextBlock is bound to
        /// ValStr; a trigger sets the value bold when the hidden text is "True". Any exception is
        /// logged as a warning, and null is returned.
        /// </summary>
        public DataTemplate CreateDataTemplate(string bindingstr)
        {
            DataTemplate dataTemplate = null;
            try
            {
                XNamespace xmlns = @"http://schemas.microsoft.com/winfx/2006/xaml/presentation";
                XNamespace local = @"clr-namespace:NcTune;assembly=NcTune.BusAdjust";
                XNamespace i = @"http://schemas.microsoft.com/expression/2010/interactivity";
                XNamespace x = @"http://schemas.microsoft.com/winfx/2006/xaml";
                XNamespace loc = @"clr-namespace:ICSharpCode.Core.Presentation;assembly=ICSharpCode.Core.Presentation";

                XElement textBlock1 = new XElement(xmlns + "Grid");
                // This TextBlock stays collapsed; its only purpose is to give the trigger a Text
                // to compare.
                XElement textBlock2 = new XElement(xmlns + "TextBlock"
                    , new XAttribute("Name", "modify")
                    , new XAttribute("Text", "{Binding " + bindingstr + ".IsModify}")
                    , new XAttribute("Visibility", "Collapsed"));
                XElement textBlock3 = new XElement(xmlns + "TextBlock"
                    , new XAttribute("Name", "value")
                    , new XAttribute("Style", "{x:Null}")
                    , new XAttribute("Width", "Auto")
                    , new XAttribute("Text", "{Binding " + bindingstr + ".ValStr,ValidatesOnExceptions = true}")
                    , new XAttribute("HorizontalAlignment", "Stretch")
                    , new XAttribute("VerticalAlignment", "Center"));
                textBlock1.Add(textBlock2);
                textBlock1.Add(textBlock3);

                XElement dataTemplateTriggers = new XElement(xmlns + "DataTemplate.Triggers");
                // The trigger compares strings, so the bold style applies only when IsModify
                // converts to exactly "True", as a bool true does.
                XElement trigger = new XElement(
                    xmlns + "Trigger"
                    , new XAttribute("Property", "Text")
                     , new XAttribute("Value", "True")
                     , new XAttribute("SourceName", "modify"));
                XElement setter = new XElement(
                    xmlns + "Setter"
                , new XAttribute("Property", "FontWeight")
                , new XAttribute("Value", "Bold")
                , new XAttribute("TargetName", "value"));
                trigger.Add(setter);
                dataTemplateTriggers.Add(trigger);

                // The default namespace and the prefixes are declared on the root so XamlReader
                // can resolve the element names and the x:Null markup extension.
                XElement template = new XElement(
                    xmlns + "DataTemplate"
                    , new XAttribute("xmlns", @"http://schemas.microsoft.com/winfx/2006/xaml/presentation")
                    , new XAttribute(XNamespace.Xmlns + "local", "clr-namespace:NcTune;assembly=NcTune.BusAdjust")
                    , new XAttribute(XNamespace.Xmlns + "x", "http://schemas.microsoft.com/winfx/2006/xaml")
                    , new XAttribute(XNamespace.Xmlns + "loc", "clr-namespace:ICSharpCode.Core.Presentation;assembly=ICSharpCode.Core.Presentation"));
                template.Add(textBlock1);
                template.Add(dataTemplateTriggers);

                // A root that does not load as a DataTemplate gives null here rather than an
                // exception.
                dataTemplate = XamlReader.Load(template.CreateReader()) as DataTemplate;
            }
            catch (Exception e)
            {
                LogService.Log.Warning(e.Message, null);
            }

            return dataTemplate;
        }

        /// <summary>
        /// Builds the editing template for an axis column. It holds a TextBox bound to ValueStr,
        /// validated by AllDriverParameterValidationRule, and a CommonPopup placed under the box
        /// that shows the first validation error. A multi-trigger opens the popup while the box is
        /// visible and has an error. On any exception it logs a warning and returns null.
        /// </summary>
        public DataTemplate CreateEditDataTemplate(string bindingstr)
        {
            DataTemplate dataTemplate = null;
            try
            {
                XNamespace xmlns = @"http://schemas.microsoft.com/winfx/2006/xaml/presentation";
                XNamespace ncbusadjust = @"clr-namespace:NcTune.BusAdjust;assembly=NcTune.BusAdjust";
                XNamespace x = @"http://schemas.microsoft.com/winfx/2006/xaml";
                XNamespace i = @"http://schemas.microsoft.com/expression/2010/interactivity";
                XNamespace l = @"clr-namespace:NcTune;assembly=NcTune.Base";
                XNamespace cmd = @"clr-namespace:Microsoft.Expression.Interactivity.Core;assembly=Microsoft.Expression.Interactions";

                //DataTemplate.Resources
                XElement dataTemplateResources = new XElement(xmlns + "DataTemplate.Resources");

                // Holds a ControlTemplate keyed PopUPControlTemplate for Label: a red, rounded
                // Border behind the content, plus a grey Canvas rotated 90 degrees about its
                // centre.
                XElement resource = new XElement(
                     xmlns + "ResourceDictionary",
                    new XAttribute(XNamespace.Xmlns + "x", "http://schemas.microsoft.com/winfx/2006/xaml"));
                // The error label refers to this key through StaticResource, so it must be
                // declared in the template's own resources.
                XElement controlTemplate = new XElement(
                    xmlns + "ControlTemplate",
                    new XAttribute(x + "Key", "PopUPControlTemplate"),
                    new XAttribute("TargetType", "{x:Type Label}"));
                XElement grid1 = new XElement(xmlns + "Grid");
                XElement border = new XElement(
                    xmlns + "Border",
                    new XAttribute("BorderBrush", "Red"),
                    new XAttribute("BorderThickness", "0"),
                    new XAttribute("CornerRadius", "4"),
                    new XAttribute("Margin", "0,3,0,0"));
                XElement bgbrush = new XElement(xmlns + "Border.Background");
                XElement solidColorBrush = new XElement(xmlns + "SolidColorBrush", new XAttribute("Color", "Red"));
                bgbrush.Add(solidColorBrush);
                XElement contentPresenter = new XElement(
                    xmlns + "ContentPresenter",
                    new XAttribute("HorizontalAlignment", "Left"),
                    new XAttribute("VerticalAlignment", "Center"),
                    new XAttribute("Margin", "5,0"));
                border.Add(contentPresenter);
                border.Add(bgbrush);
                grid1.Add(border);
                XElement canvas = new XElement(
                    xmlns + "Canvas",
                    new XAttribute("HorizontalAlignment", "Left"),
                    new XAttribute("VerticalAlignment", "Top"),
                    new XAttribute("Margin", "8,0,0,0"),
                    new XAttribute("RenderTransformOrigin", "0.5,0.5"),
                    new XAttribute("Background", "#FF9F9C9C"));
                XElement renderTransform = new XElement(xmlns + "Canvas.RenderTransform");
                XElement tg = new XElement(xmlns + "TransformGroup");
                XElement scale = new XElement(xmlns + "ScaleTransform");
                XElement skew = new XElement(xmlns + "SkewTransform");
                XElement rotate = new XElement(xmlns + "RotateTransform", new XAttribute("Angle", "90"));
                XElement translate = new XElement(xmlns + "TranslateTransform");
                tg.Add(scale);
                tg.Add(skew);
                tg.Add(rotate);
                tg.Add(translate);
                renderTransform.Add(tg);
                canvas.Add(renderTransform);
                grid1.Add(canvas);
                controlTemplate.Add(grid1);
                resource.Add(controlTemplate);
                dataTemplateResources.Add(resource);
                //end DataTemplate.Resources

                XElement sp = new XElement(xmlns + "StackPanel");
                XElement tb = new XElement(
                    xmlns + "TextBox",
                    new XAttribute("VerticalContentAlignment", "Center"),
                    new XAttribute("Height", "auto"),
                    new XAttribute("Padding", "0"),
                    new XAttribute("Style", "{x:Null}"),
                    new XAttribute("Name", "value"),
                    new XAttribute("TextAlignment", "Left"));
                XElement text = new XElement(xmlns + "TextBox.Text");
                // With LostFocus, the typed text is written to ValueStr and validated only when
                // focus leaves the box, not on each keystroke.
                XElement textBinding = new XElement(
                    xmlns + "Binding",
                    new XAttribute("Path", bindingstr + ".ValueStr"),
                    new XAttribute("UpdateSourceTrigger", "LostFocus"));
                XElement validationRules = new XElement(xmlns + "Binding.ValidationRules");
                XElement validationRule = new XElement(ncbusadjust + "AllDriverParameterValidationRule");
                // The popup is anchored to the TextBox named "value"; its own name "tt" is the
                // target of the trigger setter below.
                XElement commonPopup = new XElement(
                    l + "CommonPopup",
                    new XAttribute("PlacementTarget", "{Binding ElementName=value}"),
                    new XAttribute("Placement", "Bottom"),
                    new XAttribute("Name", "tt"),
                    new XAttribute("HorizontalOffset", "15"),
                    new XAttribute("AllowsTransparency", "True"));
                // The label shows the first error in Validation.Errors of the enclosing
                // DataGridRow, styled by the PopUPControlTemplate resource.
                XElement errorLabel = new XElement(xmlns + "Label"
                    , new XAttribute("Content", "{Binding  RelativeSource={RelativeSource AncestorType={x:Type DataGridRow}},\r\n                                                       Path = (Validation.Errors)[0].ErrorContent}")
                    , new XAttribute("Foreground", "White")
                    , new XAttribute("Template", "{StaticResource PopUPControlTemplate}"));
                commonPopup.Add(errorLabel);
                validationRules.Add(validationRule);
                textBinding.Add(validationRules);
                text.Add(textBinding);
                tb.Add(text);
                sp.Add(tb);
                sp.Add(commonPopup);

                XElement dataTemplateTriggers = new XElement(xmlns + "DataTemplate.Triggers");
                // Both conditions must hold at once: the popup opens only while the TextBox is
                // visible and has a validation error.
                XElement multiTrigger = new XElement(xmlns + "MultiTrigger");
                XElement multiTriggerConditionsDiv = new XElement(xmlns + "MultiTrigger.Conditions");
                multiTrigger.Add(multiTriggerConditionsDiv);
                XElement multiTriggerCondition1 = new XElement(
                    xmlns + "Condition",
                    new XAttribute("Property", "IsVisible"),
                    new XAttribute("Value", "True"),
                    new XAttribute("SourceName", "value"));
                XElement multiTriggerCondition2 = new XElement(
                    xmlns + "Condition",
                    new XAttribute("Property", "Validation.HasError"),
                    new XAttribute("Value", "True"),
                    new XAttribute("SourceName", "value"));
                multiTriggerConditionsDiv.Add(multiTriggerCondition1);
                multiTriggerConditionsDiv.Add(multiTriggerCondition2);
                XElement multiTriggerSetTT = new XElement(
                    xmlns + "Setter",
                    new XAttribute("Property", "IsOpen"),
                    new XAttribute("Value", "True"),
                    new XAttribute("TargetName", "tt"));
                multiTrigger.Add(multiTriggerSetTT);
                dataTemplateTriggers.Add(multiTrigger);

                // The root declares the prefixes that the nested elements use, including the one
                // for the validation rule.
                XElement template = new XElement(
                    xmlns + "DataTemplate",
                    new XAttribute("xmlns", @"http://schemas.microsoft.com/winfx/2006/xaml/presentation"),
                    new XAttribute(XNamespace.Xmlns + "x", "http://schemas.microsoft.com/winfx/2006/xaml"),
                    new XAttribute(XNamespace.Xmlns + "local", "clr-namespace:NcTune.BusAdjust;assembly=NcTune.BusAdjust"),
                    new XAttribute(XNamespace.Xmlns + "l", "clr -namespace:NcTune;assembly=NcTune.Base"));
                template.Add(dataTemplateResources);
                template.Add(sp);
                template.Add(dataTemplateTriggers);

                // As in CreateDataTemplate, the XElement tree is turned into a reader and loaded
                // as live XAML.
                dataTemplate = XamlReader.Load(template.CreateReader()) as DataTemplate;
            }
            catch (Exception e)
            {
                LogService.Log.Warning(e.Message, null);
            }
            return dataTemplate;
        }

        /// <summary>
        /// Property value chenged event
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Called when a property value changed.
        /// </summary>
        /// <param name="propertyName"></param>
        public void OnPropertyChanged(string propertyName)
        {
            // Raises this class's own PropertyChanged event; it is a no-op when no handler is
            // attached.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Runs the cleanup, then suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Unsubscribes every event the constructor attached. The main window is found again with
        /// the same title rule, so the handlers are removed from whichever matching window exists
        /// now.
        /// </summary>
        protected virtual void Dispose(bool isDisposing)
        {
            if (!isDisposed)
            {
                isDisposed = true;
            }

            // the ActiveWorkbenchWindowChanged event will not be unsubscribed automatically when the pad is disposed.
            Window curWindow = null;
            foreach (var item in System.Windows.Application.Current.Windows)
            {
                if ((item as Window).Title.Contains("NcTune"))
                {
                    curWindow = item as Window;
                }
            }

            if (curWindow != null)
            {
                curWindow.Activated -= CurWindow_Activated;
                curWindow.Deactivated -= CurWindow_Deactivated;
            }
            // The workbench and resource service outlive the pad, so without removing these
            // handlers they would keep this view model reachable.
            SD.Workbench.ActiveWorkbenchWindowChanged -= Workbench_ActiveWorkbenchWindowChanged;
            SD.ResourceService.LanguageChanged -= ResourceService_LanguageChanged;
            // After this, servo parameter changes no longer reach OnParamChanged.
            servos.ParamValueChanged -= OnParamChanged;
        }
    }
}
