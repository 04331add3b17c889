/*
 * A WPF user control that builds its own layout in code, hosts a WinForms IxneNia map control
 * inside a WindowsFormsHost, and exposes string and bool properties that forward drawing modes,
 * view modes and one-shot commands to that control. OnInitialized creates the map, configures it
 * in PelviToIntialize and only then attaches it. The map's events push coordinates, input hints
 * and snap or mode states into a status bar. The status bar's toggle buttons, snap menu and input
 * box push user changes back into the map. MatrixCtrlInitial clears the map, restores the last DXF
 * path from the task file and copies the map's current modes into the status bar. The task-file
 * helpers read and write that path under filesPath.
 */
using netCore;
using netDxf;
using netHoleModel;
using netMap;
using netMapModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using netModel;
using System.Windows.Forms.Integration;
using System.Windows.Threading;
using netG;
using Obledex.Phoenix.Localization;
namespace MatrixControl
{
    /// <summary>
    /// MatrixBoxSolidWood.xaml 的交互逻辑
    /// </summary>
    public partial class MatrixBoxSolidWood : UserControl
    {
        /// <summary>
        /// 当前视图模式
        /// </summary>
        string curViewMode = string.Empty;

        /// <summary>
        /// The hosted map control; every public property and handler below dereferences it
        /// directly.
        /// </summary>
        IxneNia pelviToCtrl;

        /// <summary>
        /// Carries the WinForms map into the WPF tree; OnInitialized places it inside matrixC.
        /// </summary>
        WindowsFormsHost mainHost = new WindowsFormsHost();

        /// <summary>
        /// 当前目标导入数据文件名
        /// </summary>
        string defaultTskName = "Default.tsk";
        /// <summary>
        /// Prefix joined to file names by plain string concatenation, so it needs a trailing
        /// separator: with "jobs/" MapPath becomes "jobs/Shapes.map", while with "jobs" it becomes
        /// "jobsShapes.map". When empty, the task, map and DXF names resolve against the working
        /// directory.
        /// </summary>
        string filesPath = string.Empty;
        string MapPath { get { return filesPath + "Shapes.map"; } }
        string DxfPath { get { return filesPath + "WH0001.dxf"; } }

        string saveNcMsg = string.Empty;
        bool saveNcSuccess = false;

        string customerName = string.Empty;

        SolidWoodCustomerTypeFlags customType;

        string[] ncLines;
        double curDis = 0;
        double preWorkMaxY = double.NaN;
        /// 加工时使用
        double curWorkpieceY =double.NaN;
        /// <summary>
        /// 当前工件最左边
        /// </summary>
        public double CurWorkpieceMax { get; private set; } = double.NaN;
        /// <summary>
        /// 当前工件最右边
        /// </summary>
        public double CurWorkpieceMin { get; private set; } = double.NaN;

        double uPushDis = double.NaN;
       /// <summary>
       /// 当前工件最右边
       /// </summary>
        double curWorkpieceMaxU = double.NaN;

        List<double> HistoryUPos = new List<double>();

        /// <summary>
        /// 上一个工件最右边
        /// </summary>
        double lastWorkpieceMaxU = double.NaN;
        SWGraphicsConversion sWGraphicsConversion;

        SWDoubleZSetting sWDoubleZSetting;
        private DispatcherTimer timer;

        Vector3 curPtV = Vector3.Zero;

        string importDxfFullFileName = "";
        string exportDxfFullFileName = "";
        string openNcFileName = string.Empty;

        internal Border border;
        internal Border matrixC;
        internal Label lblWCSX;
        internal Label lblWCSY;
        internal ToggleButton tgbOSnap;
        internal MenuItem menuItemEndPoint;
        internal MenuItem menuItemMidPoint;
        internal MenuItem menuItemCentrePoint;
        internal MenuItem menuItemQuadrantPoint;
        internal MenuItem menuItemIntersectPoint;
        internal MenuItem menuItemFootPoint;
        internal MenuItem menuItemCutOffPoint;
        internal MenuItem menuItemClosestPoint;
        internal MenuItem menuItemGravityPoint;
        internal ToggleButton tgbOrtho;
        internal ToggleButton tgbAutoTrack;
        internal ToggleButton tgbDynamicAssist;
        internal Label lblGeoEditInputHint;
        internal TextBox txtGeoEditInputString;

        /// <summary>
        /// All visual parts come from the code-built InitializeComponent below, so the named fields
        /// are ready before OnInitialized runs.
        /// </summary>
        public MatrixBoxSolidWood()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds a two-row grid: row 0, which keeps the default star height, holds border and its
        /// inner matrixC, where the map host or an error message is placed later. Row 1 is sized to
        /// its content and holds the status bar: the X and Y labels, four toggle buttons, the snap
        /// context menu on the Snap button, the hint label and the command input box, each wired to
        /// its handler.
        /// </summary>
        private void InitializeComponent()
        {
            Grid root = new Grid();
            root.RowDefinitions.Add(new RowDefinition());
            root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            border = new Border();
            matrixC = new Border();
            border.Child = matrixC;
            Grid.SetRow(border, 0);
            root.Children.Add(border);

            StackPanel statusBar = new StackPanel { Orientation = Orientation.Horizontal };
            Grid.SetRow(statusBar, 1);

            lblWCSX = new Label { MinWidth = 80 };
            lblWCSY = new Label { MinWidth = 80 };
            statusBar.Children.Add(lblWCSX);
            statusBar.Children.Add(lblWCSY);

            menuItemEndPoint = new MenuItem { Header = "EndPoint" };
            menuItemEndPoint.Click += EndPoint_Click;
            menuItemMidPoint = new MenuItem { Header = "MidPoint" };
            menuItemMidPoint.Click += MidPoint_Click;
            menuItemCentrePoint = new MenuItem { Header = "CentrePoint" };
            menuItemCentrePoint.Click += CentrePoint_Click;
            menuItemQuadrantPoint = new MenuItem { Header = "QuadrantPoint" };
            menuItemQuadrantPoint.Click += QuadrantPoint_Click;
            menuItemIntersectPoint = new MenuItem { Header = "IntersectPoint" };
            menuItemIntersectPoint.Click += IntersectPoint_Click;
            menuItemFootPoint = new MenuItem { Header = "FootPoint" };
            menuItemFootPoint.Click += FootPoint_Click;
            menuItemCutOffPoint = new MenuItem { Header = "CutOffPoint" };
            menuItemCutOffPoint.Click += CutOffPoint_Click;
            menuItemClosestPoint = new MenuItem { Header = "ClosestPoint" };
            menuItemClosestPoint.Click += ClosestPoint_Click;
            menuItemGravityPoint = new MenuItem { Header = "GravityPoint" };
            menuItemGravityPoint.Click += GravityPoint_Click;

            ContextMenu snapMenu = new ContextMenu();
            snapMenu.Items.Add(menuItemEndPoint);
            snapMenu.Items.Add(menuItemMidPoint);
            snapMenu.Items.Add(menuItemCentrePoint);
            snapMenu.Items.Add(menuItemQuadrantPoint);
            snapMenu.Items.Add(menuItemIntersectPoint);
            snapMenu.Items.Add(menuItemFootPoint);
            snapMenu.Items.Add(menuItemCutOffPoint);
            snapMenu.Items.Add(menuItemClosestPoint);
            snapMenu.Items.Add(menuItemGravityPoint);

            tgbOSnap = new ToggleButton { Content = "Snap", ContextMenu = snapMenu };
            tgbOSnap.Click += tgbOSnap_Click;
            tgbOrtho = new ToggleButton { Content = "Ortho" };
            tgbOrtho.Click += tgbOrtho_Click;
            tgbAutoTrack = new ToggleButton { Content = "AutoTrack" };
            tgbAutoTrack.Click += tgbAutoTrack_Click;
            tgbDynamicAssist = new ToggleButton { Content = "DynamicAssist" };
            tgbDynamicAssist.Click += tgbDynamicAssist_Click;
            statusBar.Children.Add(tgbOSnap);
            statusBar.Children.Add(tgbOrtho);
            statusBar.Children.Add(tgbAutoTrack);
            statusBar.Children.Add(tgbDynamicAssist);

            lblGeoEditInputHint = new Label();
            txtGeoEditInputString = new TextBox { MinWidth = 120 };
            txtGeoEditInputString.KeyDown += txtGeoEditInputString_KeyDown;
            statusBar.Children.Add(lblGeoEditInputHint);
            statusBar.Children.Add(txtGeoEditInputString);

            root.Children.Add(statusBar);
            Content = root;
        }

        protected override void OnInitialized(EventArgs e)
        {
            try
            {
                // In the designer the map control is never created, so pelviToCtrl stays null.
                // Anything that runs afterwards must cope with that.
                if (DesignerProperties.GetIsInDesignMode(this))
                    return;
                // The map must be configured in PelviToIntialize before it is attached to the host,
                // so that hidden functions and shortcut keys are already set when it first shows.
                base.OnInitialized(e);
                // The instance has to exist before PelviToIntialize runs, because that method sets
                // its properties and subscribes to its events.
                pelviToCtrl = new IxneNia();
                PelviToIntialize();
                mainHost.Child = pelviToCtrl;
                matrixC.Child = mainHost;
            }
            catch (Exception ex)
            {
                // Any exception from creating or configuring the map replaces the map area with
                // the red message text, and pelviToCtrl keeps whatever value it had reached.
                matrixC.Child = CreateMessage(ex.Message);
            }
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            // Every render pass zooms back to the full extent, so a redraw of this control resets
            // any pan or zoom the user made. In the designer, or after a failed creation, there is no map.
            if (pelviToCtrl != null)
                pelviToCtrl.Zoom2Fullext();
        }
        /// <summary>
        /// Clearing comes first, so the DXF path restored by InitailTsk is applied to an emptied
        /// map. The status bar is then synchronised from the map, because the map's own defaults
        /// decide the initial snap and mode states. The closing operation mode matches the fallback
        /// used by CurOperateMode.
        /// </summary>
        void MatrixCtrlInitial()
        {
            IxneNiaUtils.ClearMap(pelviToCtrl);
            #region
            InitailTsk();
            #endregion


            #region


            tgbOSnap.IsChecked = pelviToCtrl.IsSnapMode;
            tgbOrtho.IsChecked = pelviToCtrl.IsOrthoMode;
            tgbAutoTrack.IsChecked = pelviToCtrl.IsAutoTrackMode;
            tgbDynamicAssist.IsChecked = pelviToCtrl.IsDynamicAssistMode;
            menuItemEndPoint.IsChecked = pelviToCtrl.IsSnapEndPoint;
            menuItemMidPoint.IsChecked = pelviToCtrl.IsSnapMidPoint;
            menuItemCentrePoint.IsChecked = pelviToCtrl.IsSnapCentrePoint;
            menuItemQuadrantPoint.IsChecked = pelviToCtrl.IsSnapQuadrantPoint;
            menuItemIntersectPoint.IsChecked = pelviToCtrl.IsSnapIntersectPoint;
            menuItemFootPoint.IsChecked = pelviToCtrl.IsSnapFootPoint;
            menuItemCutOffPoint.IsChecked = pelviToCtrl.IsSnapCutOffPoint;
            menuItemClosestPoint.IsChecked = pelviToCtrl.IsSnapClosestPoint;
            menuItemGravityPoint.IsChecked = pelviToCtrl.IsSnapGravityPoint;

            pelviToCtrl.SetOperationMode(OperationModeFlags.检测排版实体设备做到的最大坐标);
            #endregion
        }
        

        /// <summary>
        /// Builds the centred, wrapped red text that stands in for the map when its creation fails.
        /// </summary>
        TextBlock CreateMessage(string msg)
        {
            return new TextBlock()
            {
                Text = msg,
                TextWrapping = TextWrapping.Wrap,
                Foreground = Brushes.Red,
                VerticalAlignment = System.Windows.VerticalAlignment.Center,
                HorizontalAlignment = System.Windows.HorizontalAlignment.Center
            };
        }

        /// <summary>
        /// The first block hides every optional function. The second block turns a subset back on.
        /// Because later assignments win, the arc, elliptic arc, process order, process direction
        /// and undo/redo functions end up visible, while the rest stay hidden.
        /// </summary>
        void PelviToIntialize()
        {
            pelviToCtrl.IsShowPointFunc = false;
            pelviToCtrl.IsShowLineFunc = false;
            pelviToCtrl.IsShowArcFunc = false;
            pelviToCtrl.IsShowEllipseArcFunc = false;
            pelviToCtrl.IsShowGeoEditUndoRedoFunc = false;
            pelviToCtrl.IsShowDistanceFunc = false;
            pelviToCtrl.IsShowProcessOrderFunc = false;
            pelviToCtrl.IsShowProcessDirFunc = false;
            pelviToCtrl.IsShowFilletFunc = false;
            pelviToCtrl.IsShowAllViewFunc = false;
            pelviToCtrl.IsShowLwPolylineArcFunc = false;
            pelviToCtrl.IsShowTraceFunc = false;
            pelviToCtrl.IsShowFeatureCopyFunc = false;///复制功能
            pelviToCtrl.ShowProcessOrder = false;/// 加工顺序
            pelviToCtrl.IsShowOldFeatureAttr = false;
            pelviToCtrl.IsShowOriginalToolBarFunc = false;
            pelviToCtrl.IsShowOriginalStatusBarFunc = false;
            

            pelviToCtrl.IsShowArcFunc = true;
            pelviToCtrl.IsShowEllipseArcFunc = true;
            pelviToCtrl.IsShowProcessOrderFunc = true;
            pelviToCtrl.IsShowProcessDirFunc = true;
            pelviToCtrl.EnableDelAssistFeatures = true;

            // F1 to F4 toggle snap, ortho, auto track and dynamic assist inside the map; the map
            // reports these changes through GeoEditModeChanged, which refreshes the status bar.
            pelviToCtrl.SnapShortKey = System.Windows.Forms.Keys.F1;
            pelviToCtrl.OrthoShortKey = System.Windows.Forms.Keys.F2;
            pelviToCtrl.AutoTrackKey = System.Windows.Forms.Keys.F3;
            pelviToCtrl.DynamicAssistKey = System.Windows.Forms.Keys.F4;
            pelviToCtrl.CircleDrawMode = CircleDrawTypeFlags.按圆心半径画圆;
            pelviToCtrl.ArcDrawMode = ArcDrawTypeFlags.点击二点一半径_逆时针_劣弧;
            pelviToCtrl.RectangleDrawMode = RectangleDrawTypeFlags.不带圆角的矩形;
            pelviToCtrl.EllipseDrawMode = EllipseDrawTypeFlags.指定椭圆的中心点和端点与最短半轴边的距离;
            pelviToCtrl.EllipseArcDrawMode = EllipseDrawTypeFlags.指定椭圆的中心点和端点与最短半轴边的距离;
            pelviToCtrl.IsShowGeoEditUndoRedoFunc = true;
            pelviToCtrl.ShowSWTraceFunc = true;
            #region

            pelviToCtrl.SelectedFeatureChanged += (sender, e) =>
            {
            };
            pelviToCtrl.OriginChanged += (sender, e) =>
            {
            };
            // Mirrors the map's cursor coordinates into the two status labels on every change.
            pelviToCtrl.CurXYZChanged += (sender, e) =>
            {
                lblWCSX.Content = pelviToCtrl.CurX;
                lblWCSY.Content = pelviToCtrl.CurY;
            };
                    
            // The input box is usable only while the map shows a non-empty hint; an empty hint
            // disables it.
            pelviToCtrl.GeoEditInputHintChanged += (sender, e) =>
            {
                lblGeoEditInputHint.Content = pelviToCtrl.GeoEditInputHint;
                if (pelviToCtrl.GeoEditInputHint.Length > 0)
                {
                    txtGeoEditInputString.IsEnabled = true;
                }
                else
                {
                    txtGeoEditInputString.IsEnabled = false;
                }
            };
            // Setting IsChecked in code does not raise Click, so this refresh does not loop back
            // into the click handlers below.
            pelviToCtrl.GeoEditModeChanged += (sender, e) =>
            {
                tgbOSnap.IsChecked = pelviToCtrl.IsSnapMode;
                tgbOrtho.IsChecked = pelviToCtrl.IsOrthoMode;
                tgbAutoTrack.IsChecked = pelviToCtrl.IsAutoTrackMode;
                tgbDynamicAssist.IsChecked = pelviToCtrl.IsDynamicAssistMode;
                menuItemEndPoint.IsChecked = pelviToCtrl.IsSnapEndPoint;
                menuItemMidPoint.IsChecked = pelviToCtrl.IsSnapMidPoint;
                menuItemCentrePoint.IsChecked = pelviToCtrl.IsSnapCentrePoint;
                menuItemQuadrantPoint.IsChecked = pelviToCtrl.IsSnapQuadrantPoint;
                menuItemIntersectPoint.IsChecked = pelviToCtrl.IsSnapIntersectPoint;
                menuItemFootPoint.IsChecked = pelviToCtrl.IsSnapFootPoint;
                menuItemCutOffPoint.IsChecked = pelviToCtrl.IsSnapCutOffPoint;
                menuItemClosestPoint.IsChecked = pelviToCtrl.IsSnapClosestPoint;
                menuItemGravityPoint.IsChecked = pelviToCtrl.IsSnapGravityPoint;
            };
            // Copies the map's pending input into the box, focuses it and puts the caret at the
            // end (Select with the text length and a zero length) so that typing appends.
            pelviToCtrl.GeoEditModeEnableInputChanged += (sender, e) =>
            {
                txtGeoEditInputString.Text = pelviToCtrl.GeoEditInputString;
                txtGeoEditInputString.Focus();
                txtGeoEditInputString.Select(txtGeoEditInputString.Text.Length, 0);
            };
                    
                    

            // A request from the map to show the conversion dialog is passed on by setting
            // ShowGraphicsConversion.
            pelviToCtrl.ShowCustomSWConversionDialog += (sender, e) =>
            {
                ShowGraphicsConversion = true;
            };
            #endregion
        }

        /// <summary>
        /// 设置当前值为显示全部
        /// </summary>
        public bool Zoom2Fullet
        {
            // A one-shot trigger: assigning true zooms to the full extent, assigning false does
            // nothing, and the property has no getter.
            set
            {
                if (value)
                {
                    pelviToCtrl.Zoom2Fullext();
                }
            }
        }
        /// <summary>
        /// 设置当前矩形绘制方法
        /// </summary>
        public string CurRectDrawMode
        {
            get { return pelviToCtrl.RectangleDrawMode.ToString(); }
            // Enum.TryParse with this overload is case-sensitive and also accepts numeric strings,
            // so "3" parses even without a matching name. When parsing fails, the rectangle mode
            // is left unchanged and the map is switched to the 状态不支持 operation mode.
            set
            {
                RectangleDrawTypeFlags gFlags;
                if (Enum.TryParse(value, out gFlags))
                {
                    pelviToCtrl.RectangleDrawMode = gFlags;
                }
                else
                {
                    pelviToCtrl.SetOperationMode(OperationModeFlags.状态不支持);
                }
            }
        }
        

        /// <summary>
        /// 设置当前操作模式
        /// </summary>
        public string CurOperateMode
        {
            get { return pelviToCtrl.CurOperationMode.ToString(); }
            // An empty string is ignored and leaves the mode as it is. Any other text that does
            // not parse falls back to 检测排版实体设备做到的最大坐标, the same mode MatrixCtrlInitial sets.
            set
            {
                if (value == "")
                {
                    return;
                }
                OperationModeFlags oModeFlags;
                if (Enum.TryParse(value, out oModeFlags))
                {
                    pelviToCtrl.SetOperationMode(oModeFlags);
                }
                else
                {
                    pelviToCtrl.SetOperationMode(OperationModeFlags.检测排版实体设备做到的最大坐标);
                }
            }
        }
      
       
        /// <summary>
        /// 设置当前圆绘制方法
        /// </summary>
        public string CurCircleDrawMode
        {
            get { return pelviToCtrl.CircleDrawMode.ToString(); }
            // Same pattern as CurRectDrawMode: a parsed value replaces the circle mode, while a
            // failed parse keeps it and sets 状态不支持.
            set
            {
                CircleDrawTypeFlags gFlags;
                if (Enum.TryParse(value, out gFlags))
                {
                    pelviToCtrl.CircleDrawMode = gFlags;
                }
                else
                {
                    pelviToCtrl.SetOperationMode(OperationModeFlags.状态不支持);
                }
            }
        }
        /// <summary>
        /// 设置当前椭圆绘制方法
        /// </summary>
        public string CurEllipseDrawMode
        {
            get { return pelviToCtrl.EllipseDrawMode.ToString(); }
            // A failed parse keeps the ellipse mode and sets 状态不支持. The elliptic arc mode is a
            // separate setting, even though it uses the same enum.
            set
            {
                EllipseDrawTypeFlags gFlags;
                if (Enum.TryParse(value, out gFlags))
                {
                    pelviToCtrl.EllipseDrawMode = gFlags;
                }
                else
                {
                    pelviToCtrl.SetOperationMode(OperationModeFlags.状态不支持);
                }
            }
        }
        /// <summary>
        /// 设置当前圆弧绘制方法
        /// </summary>
        public string CurArcDrawMode
        {
            get { return pelviToCtrl.ArcDrawMode.ToString(); }
            // A parsed value replaces the arc mode, while a failed parse keeps it and sets 状态不支持.
            set
            {
                ArcDrawTypeFlags gFlags;
                if (Enum.TryParse(value, out gFlags))
                {
                    pelviToCtrl.ArcDrawMode = gFlags;
                }
                else
                {
                    pelviToCtrl.SetOperationMode(OperationModeFlags.状态不支持);
                }
            }
        }
        /// <summary>
        /// 设置当前椭圆圆弧绘制方法
        /// </summary>
        public string CurEllipseArcDrawMode
        {
            get { return pelviToCtrl.EllipseArcDrawMode.ToString(); }
            // Writes EllipseArcDrawMode only, so the ellipse mode is not affected.
            set
            {
                EllipseDrawTypeFlags gFlags;
                if (Enum.TryParse(value, out gFlags))
                {
                    pelviToCtrl.EllipseArcDrawMode = gFlags;
                }
                else
                {
                    pelviToCtrl.SetOperationMode(OperationModeFlags.状态不支持);
                }
            }
        }
        /// <summary>
        /// 设置加工顺序
        /// </summary>
        public string SetProcessOrder
        {
            // Takes an OperationModeFlags name just like CurOperateMode, but its fallback for
            // unparsable text is 状态不支持, not the detection mode. An empty string is ignored.
            set
            {
                if (value == "")
                {
                    return;
                }
                OperationModeFlags oModeFlags;
                if (Enum.TryParse(value, out oModeFlags))
                {
                    pelviToCtrl.SetOperationMode(oModeFlags);
                }
                else
                {
                    pelviToCtrl.SetOperationMode(OperationModeFlags.状态不支持);
                }
            }
        }
        /// <summary>
        /// 显示图层对话框
        /// </summary>
        public bool ShowLayerDialog
        {
            // One-shot trigger: only true opens the map's layer dialog.
            set
            {
                if (value)
                {
                    pelviToCtrl.ShowLayerDialog();
                }
            }
        }
        /// <summary>
        /// 设置当前加工顺序
        /// </summary>
        public bool ShowSortDialog
        {
            // One-shot trigger: only true opens the map's sort dialog.
            set
            {
                if (value)
                {
                    pelviToCtrl.ShowSortDialog();
                }
            }
        }

        /// <summary>
        /// 将视图缩至辅助矩形范围
        /// </summary>
        public bool Zoom2PlateFullet
        {
            // One-shot trigger: only true zooms to the assist rectangle's extent, unlike
            // Zoom2Fullet, which zooms to everything.
            set
            {
                if (value)
                {
                    pelviToCtrl.Zoom2AsssitFullext();
                }
            }
        }
        /// <summary>
        /// 设置当前象限
        /// </summary>
        public string CurQuadrant
        {
            get { return pelviToCtrl.CurQuadrant.ToString(); }
            // The parse result is not checked. On failure Enum.TryParse sets gFlags to the enum's
            // default, that is its zero value, and that value is still assigned to the map.
            set
            {
                Quadrant gFlags;
                Enum.TryParse(value, out gFlags);
                pelviToCtrl.CurQuadrant = gFlags;
            }
        }

        /// <summary>
        /// 设置当前图层索引
        /// </summary>
        public int CurLayerIndex
        {
            get { return pelviToCtrl.CurLayerIndex; }
            // Passed through as given; this setter applies no range check of its own.
            set { pelviToCtrl.CurLayerIndex = value; }
        }

        /// <summary>
        /// 设置当前视图方向
        /// </summary>
        public string CurViewMode
        {
            get { return pelviToCtrl.CurViewMode.ToString(); }
            // The map is always set to a view: an unparsable name falls back to 顶视图. curViewMode
            // records the name actually applied, while the getter reads the map's own state.
            set
            {
                ViewModeFlags vModeFlags;
                if (Enum.TryParse(value, out vModeFlags))
                {
                    pelviToCtrl.SetViewMode(vModeFlags);
                    curViewMode = vModeFlags.ToString();
                }
                else
                {
                    pelviToCtrl.SetViewMode(ViewModeFlags.顶视图);
                    curViewMode = ViewModeFlags.顶视图.ToString();
                }
            }
        }

        /// <summary>
        /// 设置分刀线
        /// </summary>
        public bool ShowScalpelLineDialog
        {
            // One-shot trigger: only true opens the map's dialog.
            set
            {
                if (value)
                {
                    pelviToCtrl.ShowScalpelLineDialog();
                }
            }
        }
        

        /// <summary>
        /// 设置撤销
        /// </summary>
        public bool Undo
        {
            // One-shot trigger: only true performs one undo step in the map.
            set
            {
                if (value)
                {
                    pelviToCtrl.Undo();
                }
            }
        }
        /// <summary>
        /// 设置恢复
        /// </summary>
        public bool Redo
        {
            // One-shot trigger: only true performs one redo step in the map.
            set
            {
                if (value)
                {
                    pelviToCtrl.Redo();
                }
            }
        }
        /// <summary>
        /// 设置全部不选中
        /// </summary>
        public bool UnSelectedAll
        {
            // One-shot trigger: only true clears the map's selection.
            set
            {
                if (value)
                {
                    pelviToCtrl.UnselectAll();
                }
            }
        }

       /// <summary>
       /// 动态辅助模式
       /// </summary>
       public bool IsDynamicAssistMode
        {
            get { return pelviToCtrl.IsDynamicAssistMode; }
            // Any assignment, true or false, flips the map's current state; the assigned value
            // itself is not read. The other mode and snap properties below follow the same rule.
            set { pelviToCtrl.IsDynamicAssistMode = !pelviToCtrl.IsDynamicAssistMode; }
        }


        public bool IsOrthoMode
        {
            get { return pelviToCtrl.IsOrthoMode; }
            set { pelviToCtrl.IsOrthoMode = !pelviToCtrl.IsOrthoMode; }
        }
        public bool IsAutoTrackMode
        {
            get { return pelviToCtrl.IsAutoTrackMode; }
            set { pelviToCtrl.IsAutoTrackMode = !pelviToCtrl.IsAutoTrackMode; }
        }
       
      
        #region 捕捉菜单设置
        public bool IsSnapMode
        {
            get { return pelviToCtrl.IsSnapMode; }
            // Assigning twice restores the original state, because each assignment inverts the
            // state rather than setting it.
            set { pelviToCtrl.IsSnapMode = !pelviToCtrl.IsSnapMode; }
        }
        public bool IsSnapCentrePoint
        {
            get { return pelviToCtrl.IsSnapCentrePoint; }
            set { pelviToCtrl.IsSnapCentrePoint = !pelviToCtrl.IsSnapCentrePoint; }
        }

        public bool IsSnapClosestPoint
        {
            get { return pelviToCtrl.IsSnapClosestPoint; }
            set { pelviToCtrl.IsSnapClosestPoint = !pelviToCtrl.IsSnapClosestPoint; }
        }

        public bool IsSnapCutOffPoint
        {
            get { return pelviToCtrl.IsSnapCutOffPoint; }
            set { pelviToCtrl.IsSnapCutOffPoint = !pelviToCtrl.IsSnapCutOffPoint; }
        }

        public bool IsSnapEndPoint
        {
            get { return pelviToCtrl.IsSnapEndPoint; }
            set { pelviToCtrl.IsSnapEndPoint = !pelviToCtrl.IsSnapEndPoint; }
        }

        public bool IsSnapFootPoint
        {
            get { return pelviToCtrl.IsSnapFootPoint; }
            set { pelviToCtrl.IsSnapFootPoint = !pelviToCtrl.IsSnapFootPoint; }
        }

        public bool IsSnapGravityPoint
        {
            get { return pelviToCtrl.IsSnapGravityPoint; }
            set { pelviToCtrl.IsSnapGravityPoint = !pelviToCtrl.IsSnapGravityPoint; }
        }

        public bool IsSnapIntersectPoint
        {
            get { return pelviToCtrl.IsSnapIntersectPoint; }
            set { pelviToCtrl.IsSnapIntersectPoint = !pelviToCtrl.IsSnapIntersectPoint; }
        }

        public bool IsSnapMidPoint
        {
            get { return pelviToCtrl.IsSnapMidPoint; }
            set { pelviToCtrl.IsSnapMidPoint = !pelviToCtrl.IsSnapMidPoint; }
        }
        #endregion

        public bool CanMovingEdit
        {
            // Write-only pass-through with no getter; the value goes to the map unchanged.
            set { pelviToCtrl.CanMovingEdit = value; }
        }

        /// <summary>
        /// Records the map's current file name in the task file at filesPath plus "Default.tsk",
        /// which InitailTsk reads on the next start. The helper's result and errorMsg are not
        /// inspected here.
        /// </summary>
        private void SaveTsk()
        {
            CSWTaskHelper csWTaskHelper = new CSWTaskHelper();
            string errorMsg = "";
           csWTaskHelper.WriteTsk(filesPath + defaultTskName, pelviToCtrl.CurFileName, ref errorMsg);
        }

        /// <summary>
        /// Restores the last DXF only when three checks pass, in this order: the task file can be
        /// read, the recorded file exists, and its name ends in ".dxf", compared after ToLower so
        /// that "PART.DXF" is accepted. Any failed check returns silently, leaving the import path
        /// unset.
        /// </summary>
        private void InitailTsk()
        {
            //读取上一次导入的DXF文件名
            CSWTaskHelper csWTaskHelper = new CSWTaskHelper();
            string errorMsg = "";
            string defaultDxf = string.Empty;
            if (!csWTaskHelper.ReadTsk(filesPath+defaultTskName, ref defaultDxf,ref errorMsg))
            {              
                return;
            }
            if (!FileHelper.IsExistFile(defaultDxf))
            {
                return;
            }
            if (!defaultDxf.ToLower().EndsWith(".dxf"))
            {
                return;
            }
            this.ImportDxfFullFileName = defaultDxf;
        }

        /// <summary>
        /// Escape discards the typed text. Return sends it to the map, trimmed, and confirms it. In
        /// both cases focus goes back to the map so that its shortcut keys work again.
        /// </summary>
        private void txtGeoEditInputString_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                txtGeoEditInputString.Text = "";
                pelviToCtrl.Focus();
            }
            else if (e.Key == Key.Return)
            {
                // The string has to be in place before GeoEditInputEnter, which confirms whatever
                // input the map holds at that moment.
                pelviToCtrl.GeoEditInputString = txtGeoEditInputString.Text.Trim();
                pelviToCtrl.GeoEditInputEnter();
                txtGeoEditInputString.Text = "";
                pelviToCtrl.Focus();
            }
        }

        private void tgbOSnap_Click(object sender, RoutedEventArgs e)
        {
            // The ToggleButton is not three-state, so IsChecked is always true or false here and
            // reading Value cannot fail.
            pelviToCtrl.IsSnapMode = tgbOSnap.IsChecked.Value;
        }
        private void tgbOrtho_Click(object sender, RoutedEventArgs e)
        {
            pelviToCtrl.IsOrthoMode = tgbOrtho.IsChecked.Value;
        }
        private void tgbAutoTrack_Click(object sender, RoutedEventArgs e)
        {
            pelviToCtrl.IsAutoTrackMode = tgbAutoTrack.IsChecked.Value;
        }
        private void tgbDynamicAssist_Click(object sender, RoutedEventArgs e)
        {
            pelviToCtrl.IsDynamicAssistMode = tgbDynamicAssist.IsChecked.Value;
        }
        private void EndPoint_Click(object sender, RoutedEventArgs e)
        {
            // IsCheckable is not set on these menu items, so WPF does not toggle them on click;
            // each handler flips the check mark itself and then passes the new state to the map.
            // If IsCheckable were turned on, each click would toggle twice and leave the item
            // unchanged.
            menuItemEndPoint.IsChecked = !menuItemEndPoint.IsChecked;
            // The map is set from the flipped value, so the check mark and the map's snap flag
            // stay equal.
            pelviToCtrl.IsSnapEndPoint = menuItemEndPoint.IsChecked;
        }
        private void MidPoint_Click(object sender, RoutedEventArgs e)
        {
            menuItemMidPoint.IsChecked = !menuItemMidPoint.IsChecked;
            pelviToCtrl.IsSnapMidPoint = menuItemMidPoint.IsChecked;
        }
        private void CentrePoint_Click(object sender, RoutedEventArgs e)
        {
            menuItemCentrePoint.IsChecked = !menuItemCentrePoint.IsChecked;
            pelviToCtrl.IsSnapCentrePoint = menuItemCentrePoint.IsChecked;
        }
        private void QuadrantPoint_Click(object sender, RoutedEventArgs e)
        {
            menuItemQuadrantPoint.IsChecked = !menuItemQuadrantPoint.IsChecked;
            // Quadrant snap is reachable only through this menu and the sync code, because no
            // IsSnapQuadrantPoint property is exposed.
            pelviToCtrl.IsSnapQuadrantPoint = menuItemQuadrantPoint.IsChecked;
        }
        private void IntersectPoint_Click(object sender, RoutedEventArgs e)
        {
            menuItemIntersectPoint.IsChecked = !menuItemIntersectPoint.IsChecked;
            pelviToCtrl.IsSnapIntersectPoint = menuItemIntersectPoint.IsChecked;
        }
        private void FootPoint_Click(object sender, RoutedEventArgs e)
        {
            menuItemFootPoint.IsChecked = !menuItemFootPoint.IsChecked;
            pelviToCtrl.IsSnapFootPoint = menuItemFootPoint.IsChecked;
        }
        private void CutOffPoint_Click(object sender, RoutedEventArgs e)
        {
            menuItemCutOffPoint.IsChecked = !menuItemCutOffPoint.IsChecked;
            pelviToCtrl.IsSnapCutOffPoint = menuItemCutOffPoint.IsChecked;
        }
        private void ClosestPoint_Click(object sender, RoutedEventArgs e)
        {
            menuItemClosestPoint.IsChecked = !menuItemClosestPoint.IsChecked;
            pelviToCtrl.IsSnapClosestPoint = menuItemClosestPoint.IsChecked;
        }
        private void GravityPoint_Click(object sender, RoutedEventArgs e)
        {
            menuItemGravityPoint.IsChecked = !menuItemGravityPoint.IsChecked;
            pelviToCtrl.IsSnapGravityPoint = menuItemGravityPoint.IsChecked;
        }
    }
}
