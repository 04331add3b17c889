/*
 * Forms the map control's public face: mode and snap switches backed by plain fields, events with
 * custom accessors whose On* methods raise them with the control as sender, and the commands that
 * move the view and edit features. View navigation works on CenterX, CenterY and Zoom. Because Pan
 * and the Move methods turn pixels into view units by multiplying by Zoom, Zoom is view units per
 * screen pixel, so halving it magnifies. Selection keeps the IsSelected flags and the
 * selectedFeatures list in step and skips features on locked layers. Deletions go through
 * CommandList and undo/redo through the undo manager; after either, the drawing is marked
 * modified, MapChanged is raised and the map is repainted.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using System.Runtime.CompilerServices;
using netDxf;
using netDxf.Entities;
using Obledex.Phoenix.Framework;

using netModel;
using netMapModel;
using netHoleModel;
using Clipper2Lib;
using Obledex.Phoenix.Core;
using System.Collections.Generic;
using System.Linq;
using netHole;

namespace netMap
{
    public partial class IxneNia : UserControl
    {
        #region properties
        #region view
        /// <summary>
        /// Whether the older feature attribute view is used; kept in isShowOldFeatureAttr.
        /// </summary>
        public bool IsShowOldFeatureAttr
        {
            // Every accessor in this file carries NoInlining, so each get and set stays a real
            // call. This property stores and returns the field unchanged, with no redraw and no
            // event.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return isShowOldFeatureAttr;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                isShowOldFeatureAttr = value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowFeatureAttr()
        {
        }
        #endregion

        #region tools
        /// <summary>
        /// Ortho mode, kept in isOrthoMode.
        /// </summary>
        public bool IsOrthoMode
        {
            // The setter only stores the flag. No event is raised and nothing is redrawn here, so
            // code that reads IsOrthoMode sees the new value the next time it asks.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return isOrthoMode;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                isOrthoMode = value;
            }
        }

        #region snap
        /// <summary>
        /// The master snap switch and every individual snap kind below each keep their value in the
        /// field of the same name (isSnapMode, isSnapEndPoint ...).
        /// </summary>
        public bool IsSnapMode
        {
            // Turning the master switch off leaves every per-kind field as it was. None of these
            // properties touches another, so the per-kind choices are still in place when the
            // master switch goes back on.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return isSnapMode;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                isSnapMode = value;
            }
        }

        /// <summary>
        /// This and the following per-kind switches are independent booleans, and any number of
        /// them may be true at once.
        /// </summary>
        public bool IsSnapEndPoint
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return isSnapEndPoint;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                isSnapEndPoint = value;
            }
        }

        public bool IsSnapMidPoint
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return isSnapMidPoint;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                isSnapMidPoint = value;
            }
        }

        public bool IsSnapCentrePoint
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return isSnapCentrePoint;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                isSnapCentrePoint = value;
            }
        }

        public bool IsSnapQuadrantPoint
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return isSnapQuadrantPoint;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                isSnapQuadrantPoint = value;
            }
        }

        public bool IsSnapClosestPoint
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return isSnapClosestPoint;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                isSnapClosestPoint = value;
            }
        }

        public bool IsSnapGravityPoint
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return isSnapGravityPoint;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                isSnapGravityPoint = value;
            }
        }

        public bool IsSnapFootPoint
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return isSnapFootPoint;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                isSnapFootPoint = value;
            }
        }

        /// <summary>
        /// The intersection and cut-off switches store their values like the others, with no check
        /// against the master switch.
        /// </summary>
        public bool IsSnapIntersectPoint
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return isSnapIntersectPoint;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                isSnapIntersectPoint = value;
            }
        }

        public bool IsSnapCutOffPoint
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return isSnapCutOffPoint;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                isSnapCutOffPoint = value;
            }
        }

        /// <summary>
        /// Auto-track, kept in isAutoTrackMode.
        /// </summary>
        public bool IsAutoTrackMode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return isAutoTrackMode;
            }
            // As with the snap switches, the value is stored without raising any event.
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                isAutoTrackMode = value;
            }
        }

        /// <summary>
        /// Dynamic assist, kept in isDynamicAssistMode.
        /// </summary>
        public bool IsDynamicAssistMode
        {
            // Dynamic assist is stored independently of auto-track and the snap switches. Setting
            // one does not change the others.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return isDynamicAssistMode;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                isDynamicAssistMode = value;
            }
        }
        #endregion

        /// <summary>
        /// The arc drawing method, kept in arcDrawMode.
        /// </summary>
        public ArcDrawTypeFlags ArcDrawMode
        {
            // The setter stores any value of the enum type without checking it, and the drawing
            // tools read it back later.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return arcDrawMode;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                arcDrawMode = value;
            }
        }

        /// <summary>
        /// The circle drawing method, kept in circleDrawMode.
        /// </summary>
        public CircleDrawTypeFlags CircleDrawMode
        {
            // Like ArcDrawMode, any value of the type is accepted as given.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return circleDrawMode;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                circleDrawMode = value;
            }
        }

        /// <summary>
        /// Ellipse and elliptical-arc modes share the EllipseDrawTypeFlags type; each keeps its own
        /// field.
        /// </summary>
        public EllipseDrawTypeFlags EllipseDrawMode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ellipseDrawMode;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                ellipseDrawMode = value;
            }
        }

        public EllipseDrawTypeFlags EllipseArcDrawMode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ellipseArcDrawMode;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                ellipseArcDrawMode = value;
            }
        }

        /// <summary>
        /// The rectangle drawing method, kept in rectangleDrawMode.
        /// </summary>
        public RectangleDrawTypeFlags RectangleDrawMode
        {
            // The rectangle mode is stored without validation or notification.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return rectangleDrawMode;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                rectangleDrawMode = value;
            }
        }

        public string GeoEditInputString
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return null;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        /// <summary>
        /// Only code in this assembly can set the hint, while anyone can read it; kept in
        /// geoEditInputHint.
        /// </summary>
        public string GeoEditInputHint
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return geoEditInputHint;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal set
            {
                // Assigning the hint does not raise GeoEditInputHintChanged. Code that changes it
                // must call OnGeoEditInputHintChanged itself if listeners need to hear about it.
                geoEditInputHint = value;
            }
        }

        /// <summary>
        /// The six-side drill edit mode, kept in sixSideDrillMode.
        /// </summary>
        public SixSideDrillEditTypeFlags SixSideDrillMode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return sixSideDrillMode;
            }
            // The six-side drill mode is stored without validation or notification.
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                sixSideDrillMode = value;
            }
        }
        #endregion
        #endregion

        #region event handler
        /// <summary>
        /// Each event below pairs a public delegate type, a private handler field and an On*
        /// raiser. Add and remove combine into that field, so handlers from several listeners stack
        /// up and are called in the order they subscribed.
        /// </summary>
        public delegate void SimuValueChangedHandler(object sender, EventArgs e);
        public event SimuValueChangedHandler SimuValueChanged
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
                // Removing a handler that was never added leaves the field unchanged, as delegate
                // subtraction does.
                simuValueChangedHandler += value;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
                simuValueChangedHandler -= value;
            }
        }
        /// <summary>
        /// The CSimuChangedEventArgs reaches handlers typed as plain EventArgs, so a handler casts
        /// e to get at its data.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void OnSimuValueEvent(CSimuChangedEventArgs e)
        {
            // The ?. operator reads the field once. When no handler is subscribed nothing runs and
            // no exception is thrown.
            simuValueChangedHandler?.Invoke(this, e);
        }

        public delegate void SimuStateChangedHandler(object sender, EventArgs e);
        /// <summary>
        /// This uses custom accessors that keep the handlers in simuStateChangedHandler, like
        /// SimuValueChanged.
        /// </summary>
        public event SimuStateChangedHandler SimuStateChanged
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
                simuStateChangedHandler += value;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
                simuStateChangedHandler -= value;
            }
        }
        /// <summary>
        /// Unlike the value event, this one carries no data and always passes EventArgs.Empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void OnSimuStateEvent()
        {
            simuStateChangedHandler?.Invoke(this, EventArgs.Empty);
        }

        public delegate void ViewModeChangedHandler(object sender, EventArgs e);
        public event ViewModeChangedHandler ViewModeChanged
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
                viewModeChangedHandler += value;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
                viewModeChangedHandler -= value;
            }
        }
        /// <summary>
        /// SetViewMode calls this after the view has been refitted, so listeners see the new
        /// extent.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void OnViewModeChanged()
        {
            viewModeChangedHandler?.Invoke(this, EventArgs.Empty);
        }

        public delegate void OperateModeChangedHandler(object sender, EventArgs e);
        public event OperateModeChangedHandler OperateModeChanged
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
                operateModeChangedHandler += value;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
                operateModeChangedHandler -= value;
            }
        }
        /// <summary>
        /// SetOperationMode calls this after the new mode is stored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void OnOperateModeChanged()
        {
            operateModeChangedHandler?.Invoke(this, EventArgs.Empty);
        }

        public delegate void MapChangedHandler(object sender, EventArgs e);
        public event MapChangedHandler MapChanged
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
                mapChangedHandler += value;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
                mapChangedHandler -= value;
            }
        }
        /// <summary>
        /// Undo, Redo, DeleteSelection and DeleteAll call this after setting isDrawingModified and
        /// before RefreshMap.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void OnMapChanged()
        {
            mapChangedHandler?.Invoke(this, EventArgs.Empty);
        }

        public delegate void MapAttributeChangedHandler(object sender, EventArgs e);
        public event MapAttributeChangedHandler MapAttributeChanged
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
                mapAttributeChangedHandler += value;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
                mapAttributeChangedHandler -= value;
            }
        }
        /// <summary>
        /// This raiser is public, while several others here are internal, so code outside the
        /// assembly can announce attribute changes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnMapAttributeChanged()
        {
            mapAttributeChangedHandler?.Invoke(this, EventArgs.Empty);
        }

        public delegate void ShowCustomAttributeDialogHandler(object sender, EventArgs e);
        public event ShowCustomAttributeDialogHandler ShowCustomAttributeDialog
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
                showCustomAttributeDialogHandler += value;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
                showCustomAttributeDialogHandler -= value;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void OnShowCustomAttributeDialog()
        {
            // Internal, so only this assembly can ask listeners to show the attribute dialog.
            showCustomAttributeDialogHandler?.Invoke(this, EventArgs.Empty);
        }

        public delegate void ShowCustomLayerDialogHandler(object sender, EventArgs e);
        public event ShowCustomLayerDialogHandler ShowCustomLayerDialog
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
                showCustomLayerDialogHandler += value;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
                showCustomLayerDialogHandler -= value;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void OnShowCustomLayerDialog()
        {
            showCustomLayerDialogHandler?.Invoke(this, EventArgs.Empty);
        }

        public delegate void ShowFeatureAttrHandler(object sender, EventArgs e);
        public event ShowFeatureAttrHandler ShowFeatureAttrModule
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
                showFeatureAttrHandler += value;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
                showFeatureAttrHandler -= value;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void OnShowFeatureAttrModule()
        {
            // The event is exposed as ShowFeatureAttrModule, but its handler field and raiser keep
            // the shorter ShowFeatureAttr name.
            showFeatureAttrHandler?.Invoke(this, EventArgs.Empty);
        }

        public delegate void SelectedFeatureChangedHandler(object sender, EventArgs e);
        public event SelectedFeatureChangedHandler SelectedFeatureChanged
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
                selectedFeatureChangedHandler += value;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
                selectedFeatureChangedHandler -= value;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnSelectedFeatureChanged()
        {
            // Pointer, SelectAll and DeleteSelection call this after the selection changes and
            // before RefreshMap repaints.
            selectedFeatureChangedHandler?.Invoke(this, EventArgs.Empty);
        }

        public delegate void DeletePreCheckHandler(object sender, EventArgs e);
        public event DeletePreCheckHandler DeletePreCheck
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
                deletePreCheckHandler += value;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
                deletePreCheckHandler -= value;
            }
        }
        /// <summary>
        /// Handlers are invoked first and the method then returns true. The guards in
        /// DeleteSelection and DeleteAll therefore pass once the handlers have run.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool OnDeletePreCheck()
        {
            deletePreCheckHandler?.Invoke(this, EventArgs.Empty);
            return true;
        }

        public delegate void SelectedViewNavFeatureChangedHandler(object sender, EventArgs e);
        public event SelectedViewNavFeatureChangedHandler SelectedViewNavFeatureChanged
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
                selectedViewNavFeatureChangedHandler += value;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
                selectedViewNavFeatureChangedHandler -= value;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnSelectedViewNavFeatureChanged()
        {
            // Raised with no data, so a listener must query the control for the navigation feature
            // it cares about.
            selectedViewNavFeatureChangedHandler?.Invoke(this, EventArgs.Empty);
        }

        public delegate void OriginChangedHandler(object sender, EventArgs e);
        public event OriginChangedHandler OriginChanged
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
                originChangedHandler += value;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
                originChangedHandler -= value;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnOriginChanged()
        {
            // Like the other public raisers, this only invokes subscribers. Moving the origin
            // itself is left to the caller.
            originChangedHandler?.Invoke(this, EventArgs.Empty);
        }

        public delegate void ProcessOrderChangedHandler(object sender, EventArgs e);
        public event ProcessOrderChangedHandler ProcessOrderChanged
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
                processOrderChangedHandler += value;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
                processOrderChangedHandler -= value;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnProcessOrderChanged()
        {
            processOrderChangedHandler?.Invoke(this, EventArgs.Empty);
        }

        public delegate void CurXYZChangedhandler(object sender, EventArgs e);
        public event CurXYZChangedhandler CurXYZChanged
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
                curXYZChangedHandler += value;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
                curXYZChangedHandler -= value;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnCurXYZChanged()
        {
            // No navigation method in this file calls this raiser. ShowMapInfo updates the label
            // without raising it.
            curXYZChangedHandler?.Invoke(this, EventArgs.Empty);
        }

        public delegate void GeoEditInputHintChangedHandler(object sender, EventArgs e);
        public event GeoEditInputHintChangedHandler GeoEditInputHintChanged
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
                geoEditInputHintChangedHandler += value;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
                geoEditInputHintChangedHandler -= value;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnGeoEditInputHintChanged()
        {
            // Pair this with the internal GeoEditInputHint setter when the hint text changes.
            geoEditInputHintChangedHandler?.Invoke(this, EventArgs.Empty);
        }

        public delegate void GeoEditModeChangedHandler(object sender, EventArgs e);
        public event GeoEditModeChangedHandler GeoEditModeChanged
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
                geoEditModeChangedHandler += value;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
                geoEditModeChangedHandler -= value;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnGeoEditModeChanged()
        {
            geoEditModeChangedHandler?.Invoke(this, EventArgs.Empty);
        }

        public delegate void GeoEditModeEnableInputChangedHandler(object sender, EventArgs e);
        public event GeoEditModeEnableInputChangedHandler GeoEditModeEnableInputChanged
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
                geoEditModeEnableInputChangedHandler += value;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
                geoEditModeEnableInputChangedHandler -= value;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnGeoEditModeEnableInputChanged()
        {
            geoEditModeEnableInputChangedHandler?.Invoke(this, EventArgs.Empty);
        }

        public delegate void ShowCustomSWConversionDialogHandler(object sender, EventArgs e);
        public event ShowCustomSWConversionDialogHandler ShowCustomSWConversionDialog
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
                showCustomSWConversionDialogHandler += value;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
                showCustomSWConversionDialogHandler -= value;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void OnShowCustomSWConversionDialog()
        {
            showCustomSWConversionDialogHandler?.Invoke(this, EventArgs.Empty);
        }
        #endregion

        #region constructor
        /// <summary>
        /// Sets up the feature/layer store, the helpers, the default colours and display switches,
        /// then builds the canvas, rulers and status bar.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IxneNia()
        {
            // the map's feature/layer store and parameter bag (IxneNia.Store.cs)
            InitStore();
            // The lists start empty rather than null, so later code can add to them or enumerate
            // them straight away.
            ScalpelLines = new List<CScalpelLine>();
            CutterCompensationLines = new List<CCutterCompensationLine>();
            DecelerationPoints = new List<CDecelerationPoint>();
            MapAttributes = new List<CMapAttribute>();
            InputPanels = new List<PanelShowData>();
            ScanCacheFilePath = new List<string>();
            ScanCacheForderPath = new List<string>();
            SWTrackPts = new List<Vector3>();
            // The per-view-mode default vectors start as an empty dictionary.
            ViewModeDefaultVector = new Dictionary<ViewModeFlags, netDxf.Vector3>();
            // The draw helper and geometry helper receive this control, so they hold a reference
            // back to it. Both exist before InitializeComponent runs.
            undoManager = new CUndoManager();
            drawHelper = new CDrawHelper(this);
            geoOperate = new CGeoOperate(this);
            // Default palette: a black map, a dark grey grid at RGB 40,40,40, red origin axes, and
            // rulers in the system control colour with black scale marks.
            mapBackColor = System.Drawing.Color.Black;
            netGridColor = System.Drawing.Color.FromArgb(40, 40, 40);
            originAxiesColor = System.Drawing.Color.Red;
            rulerBackColor = System.Drawing.SystemColors.Control;
            rulerScaleColor = System.Drawing.Color.Black;
            showRuler = true;
            showViewNav = true;
            showDoorPress = true;
            showPawInMap = true;
            showRotateType = true;
            showNetGrid = true;
            canDelete = true;
            showText = true;
            isShowLayerAddDeleteFunc = true;
            // Start state: CAD presentation, top view, the pointer tool and Zoom 1, which means
            // one view unit per screen pixel under the Pan and Move scaling.
            curPresentationMode = FeaturePresentationTyleFlags.CAD;
            curViewMode = ViewModeFlags.vmTOP;
            curOperationMode = OperationModeFlags.omPointer;
            Zoom = 1f;
            InitializeComponent();
            SolidWoodExtensions.RegisterMap(this);
            // Only the first control constructed fills gPelviToCtrl. Later instances leave it
            // pointing at that first one.
            if (gPelviToCtrl == null)
                gPelviToCtrl = this;
        }
        #endregion

        #region view zoom and pan
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void VirtualBmp_Paint()
        {
            // 把地图画进画布背景 (VirtualBmp), 画布大小变了就换一张
            var size = CanvasSize;
            // A Bitmap cannot be created with zero or negative size. A collapsed canvas therefore
            // skips painting and keeps whatever VirtualBmp held before.
            if (size.Width <= 0 || size.Height <= 0)
                return;
            // A bitmap of matching size is reused across paints. DrawMap is always given the full
            // current canvas width and height.
            if (VirtualBmp == null || VirtualBmp.Width != size.Width || VirtualBmp.Height != size.Height)
                VirtualBmp = new Bitmap(size.Width, size.Height);
            // The using block disposes only the Graphics. The bitmap stays in VirtualBmp for the
            // canvas to show.
            using (var g = Graphics.FromImage(VirtualBmp))
                drawHelper.DrawMap(g, size.Width, size.Height);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Zoom2Fullext()
        {
            // ViewExtent returns a nullable rectangle. When it has no value the view is left as it
            // was rather than fitted to nothing.
            var ext = ViewExtent(VisibleFeatures());
            if (ext.HasValue)
                FitView(ext.Value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Zoom2AsssitFullext()
        {
            // 辅助要素 (引线, 切断线: FeatureFlag 不为 0) 的范围
            var ext = ViewExtent(VisibleFeatures().Where(f => f.FeatureFlag != 0));
            if (ext.HasValue)
                FitView(ext.Value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ZoomIn()
        {
            // Halving view units per pixel doubles magnification about the unchanged centre. For
            // example, going from Zoom 1 to 0.5 makes a 10-unit segment span 20 px instead of 10.
            Zoom /= 2;
            RefreshMap();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ZoomInWindow(PointF pt1, PointF pt2)
        {
            // Both corners are converted to view coordinates for FitView, but the click test below
            // still compares the raw screen points.
            var a = ScreenToView(pt1);
            var b = ScreenToView(pt2);
            // 窗口太小 (点击) 时按一级放大, 以点击处为中心
            if (Math.Abs(pt1.X - pt2.X) < 3 || Math.Abs(pt1.Y - pt2.Y) < 3)
            {
                // Either axis under 3 px counts as a click. A thin horizontal or vertical drag
                // therefore zooms one step about its end point instead of fitting a sliver.
                CenterX = b.X;
                CenterY = b.Y;
                ZoomIn();
                return;
            }
            // Min and Max put the corners in order, so dragging in any direction gives FitView the
            // same rectangle.
            FitView(RectangleF.FromLTRB(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Max(a.X, b.X), Math.Max(a.Y, b.Y)));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ZoomOut()
        {
            // Doubling Zoom halves magnification about the current centre. For example, Zoom 0.5
            // becomes 1.
            Zoom *= 2;
            RefreshMap();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ZoomOutWindow(PointF pt1, PointF pt2)
        {
            // The centre moves to pt2 in both cases, whether the window is a click or a real
            // rectangle.
            var size = CanvasSize;
            var b = ScreenToView(pt2);
            float w = Math.Abs(pt1.X - pt2.X), h = Math.Abs(pt1.Y - pt2.Y);
            CenterX = b.X;
            CenterY = b.Y;
            // 画布缩进窗口: 缩放比为画布与窗口之比; 窗口太小 (点击) 时按一级缩小
            if (w < 3 || h < 3)
                ZoomOut();
            else
            {
                // The larger ratio is used so the whole current canvas fits inside the drawn
                // window in both axes. For example, an 800×600 canvas and a 200×100 window give
                // ratios 4 and 6, so Zoom grows sixfold.
                Zoom *= Math.Max(size.Width / w, size.Height / h);
                RefreshMap();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Zoom2Feature(CFeature feat)
        {
            // A null feature is ignored, and so is one whose extent ViewExtent cannot give. In
            // both cases the view does not change.
            if (feat == null)
                return;
            var ext = ViewExtent(new[] { feat });
            if (ext.HasValue)
                FitView(ext.Value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Pan2FeatureWithFixedZoom(Vector3 dest, float zoom)
        {
            // Project maps the 3D destination into view coordinates, and only its X and Y become
            // the centre. The caller's zoom replaces the current one instead of being combined
            // with it.
            var p = Project(dest);
            CenterX = p.X;
            CenterY = p.Y;
            Zoom = zoom;
            RefreshMap();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Pan(PointF pt1, PointF pt2)
        {
            // Screen Y grows downward, which is why the Y update has the opposite sign. The pixel
            // delta is scaled by Zoom. For example, at Zoom 0.5 a drag of 100 px right and 40 px
            // down changes CenterX by -50 and CenterY by +20, so the content follows the cursor.
            CenterX -= (pt2.X - pt1.X) * Zoom;
            CenterY += (pt2.Y - pt1.Y) * Zoom;
            RefreshMap();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Pointer(PointF pt1, PointF pt2)
        {
            // 点选 (两点几乎重合) 取最近的要素; 框选取外框落在窗口内的要素. 锁定图层上的要素不选.
            UnselectAll();
            // Here both axes must be under 3 px to count as a click, which is stricter than the
            // either-axis test in ZoomInWindow. A thin drag therefore becomes a window selection
            // here.
            if (Math.Abs(pt1.X - pt2.X) < 3 && Math.Abs(pt1.Y - pt2.Y) < 3)
            {
                // HitTest uses a 4 px tolerance. Because UnselectAll has already run, a hit on a
                // locked layer leaves nothing selected.
                var hit = HitTest(pt2, 4f);
                if (hit != null && !IsLayerLocked(hit))
                    SelectFeature(hit);
            }
            else
            {
                var a = ScreenToView(pt1);
                var b = ScreenToView(pt2);
                var window = RectangleF.FromLTRB(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Max(a.X, b.X), Math.Max(a.Y, b.Y));
                // ToList fixes the set of candidates before any SelectFeature call is made.
                foreach (var f in VisibleFeatures().Where(p => !IsLayerLocked(p)).ToList())
                {
                    var ext = ViewExtent(new[] { f });
                    // A feature is taken only when its whole extent lies inside the window. For
                    // example, a window spanning 0 to 10 in both axes takes a feature spanning 2
                    // to 8 but not one spanning 8 to 12.
                    if (ext.HasValue && window.Left <= ext.Value.Left && ext.Value.Right <= window.Right
                        && window.Top <= ext.Value.Top && ext.Value.Bottom <= window.Bottom)
                        SelectFeature(f);
                }
            }
            // The event and the repaint happen even when the click or window selected nothing,
            // because the earlier selection was cleared either way.
            OnSelectedFeatureChanged();
            RefreshMap();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void MoveUp()
        {
            // Each step moves by a tenth of the visible height in view units. For example, a
            // canvas 600 px tall at Zoom 2 shifts CenterY by 120. The sign follows the Y
            // convention used in Pan.
            CenterY += CanvasSize.Height * Zoom / 10;
            RefreshMap();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void MoveDown()
        {
            CenterY -= CanvasSize.Height * Zoom / 10;
            RefreshMap();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void MoveLeft()
        {
            // Horizontal steps use a tenth of the canvas width. For example, an 800 px canvas at
            // Zoom 0.5 moves CenterX by 40.
            CenterX -= CanvasSize.Width * Zoom / 10;
            RefreshMap();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void MoveRight()
        {
            CenterX += CanvasSize.Width * Zoom / 10;
            RefreshMap();
        }
        #endregion

        #region operation and view mode
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetOperationMode(OperationModeFlags operationMode)
        {
            // The mode is stored before the event is raised, so listeners read the new mode.
            CurOperationMode = operationMode;
            OnOperateModeChanged();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetViewMode(ViewModeFlags viewMode)
        {
            // Zoom2Fullext runs after CurViewMode is set and before ViewModeChanged is raised, so
            // listeners are notified only once the view has been refitted.
            CurViewMode = viewMode;
            Zoom2Fullext();
            OnViewModeChanged();
        }
        #endregion

        #region geo info edit/add operation
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GeoEditOK(bool IsClosure)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GeoEditCancel()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ReadDefaultLayer()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void MoveAllFeatures(Vector3 deltaPtV)
        {
            // Every feature shifts by deltaPtV, whatever its visibility or layer lock. The inverse
            // lambda subtracts the same vector, so the two functions undo each other. The last
            // argument is false, as for rotation.
            Transform(features.ToList(), p => p + deltaPtV, p => p - deltaPtV, false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RotateAllFeatures(Vector3 normal, double rAngle, Vector3 deltaPtV)
        {
            // 绕 Z 轴 (normal 的 Z 为负时反向) 转 rAngle 度, 再平移 deltaPtV
            double a = (normal.Z < 0 ? -rAngle : rAngle) * Math.PI / 180;
            double cos = Math.Cos(a), sin = Math.Sin(a);
            // The inverse first removes deltaPtV and then rotates by -a, reversing the forward
            // steps in the opposite order. Z is unchanged in both directions.
            Transform(features.ToList(),
                p => new Vector3(p.X * cos - p.Y * sin, p.X * sin + p.Y * cos, p.Z) + deltaPtV,
                p => { var q = p - deltaPtV; return new Vector3(q.X * cos + q.Y * sin, -q.X * sin + q.Y * cos, q.Z); },
                false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void MirrorFeatures(MirrorPlane mirrorPlane)
        {
            // 选中的要素 (没有选中时为全部要素) 按其外框中心镜像
            var list = selectedFeatures.Count > 0 ? selectedFeatures.ToList() : features.ToList();
            // Features without a Shape contribute no points, and points whose X is NaN are
            // dropped. When no points remain, the method returns and nothing is mirrored.
            var pts = list.Where(f => f.Shape != null).SelectMany(f => GeoPoints.Of(f.Shape)).Where(p => !double.IsNaN(p.X)).ToList();
            if (pts.Count == 0)
                return;
            // The centre is the middle of the bounding box on each axis. For example, X values
            // from 2 to 10 give c.X = 6, so a point at X 3 maps to 9.
            var c = new Vector3((pts.Min(p => p.X) + pts.Max(p => p.X)) / 2, (pts.Min(p => p.Y) + pts.Max(p => p.Y)) / 2, (pts.Min(p => p.Z) + pts.Max(p => p.Z)) / 2);
            Func<Vector3, Vector3> mirror;
            // Any plane value other than ZOY or ZOX falls to the default case and mirrors along Z.
            switch (mirrorPlane)
            {
                case MirrorPlane.ZOY: mirror = p => new Vector3(2 * c.X - p.X, p.Y, p.Z); break;
                case MirrorPlane.ZOX: mirror = p => new Vector3(p.X, 2 * c.Y - p.Y, p.Z); break;
                default: mirror = p => new Vector3(p.X, p.Y, 2 * c.Z - p.Z); break;
            }
            // A mirror is its own inverse, so the same function fills both the forward and the
            // inverse slot. The last argument is true only for ZOY and ZOX, the two mirrors that
            // reverse orientation in the X-Y plane.
            Transform(list, mirror, mirror, mirrorPlane == MirrorPlane.ZOY || mirrorPlane == MirrorPlane.ZOX);
        }
        #endregion

        #region command
        /// <summary>
        /// True when the history holds a command to undo.
        /// </summary>
        public bool CanUndo
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return undoManager.CanUndo;
            }
        }

        /// <summary>
        /// True when an undone command can be done again; a new command clears the redo path.
        /// </summary>
        public bool CanRedo
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return undoManager.CanRedo;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddCommandToHistory(CCommand command)
        {
            // This only hands the command to the undo manager. It does not mark the drawing
            // modified or raise MapChanged.
            undoManager.AddCommandToHistory(command);
        }

        /// <summary>
        /// Clearing drops the history, so CanUndo and CanRedo read false afterwards.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ClearHistory()
        {
            undoManager.ClearHistory();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Undo()
        {
            // The guard means that, with nothing to undo, the modified flag, the events and the
            // repaint are all left alone.
            if (!undoManager.CanUndo)
                return;
            // The control passes itself so the command can work on this map. Afterwards the
            // drawing is flagged modified, MapChanged is raised and the canvas repaints.
            undoManager.Undo(this);
            isDrawingModified = true;
            OnMapChanged();
            RefreshMap();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Redo()
        {
            // Redo mirrors Undo: it does nothing when there is no redo path, and otherwise it
            // flags the drawing modified, raises MapChanged and repaints.
            if (!undoManager.CanRedo)
                return;
            undoManager.Redo(this);
            isDrawingModified = true;
            OnMapChanged();
            RefreshMap();
        }
        #endregion

        #region Edit
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GeoEditUpdateSortedId()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SelectAll()
        {
            // The new selection adds to the current one without clearing it first. Features
            // outside VisibleFeatures and features on locked layers are skipped.
            foreach (var f in VisibleFeatures().Where(p => !IsLayerLocked(p)).ToList())
                SelectFeature(f);
            OnSelectedFeatureChanged();
            RefreshMap();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UnselectAll()
        {
            // This only clears the IsSelected flags and the list. It raises no event and does no
            // repaint, so callers such as Pointer raise SelectedFeatureChanged and refresh
            // themselves.
            foreach (var f in selectedFeatures)
                f.IsSelected = false;
            selectedFeatures.Clear();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DeleteSelection()
        {
            // The checks short-circuit in order: delete permission, a non-empty selection, then
            // the pre-check. Pre-check handlers therefore run only when a delete is actually
            // possible.
            if (!CanDelete || selectedFeatures.Count == 0 || !OnDeletePreCheck())
                return;
            // ToList gives the command its own list, so later changes to selectedFeatures do not
            // change what it was given.
            var command = new CCommandDeleteFeatures(selectedFeatures.ToList());
            CommandList.Do(command);
            isDrawingModified = true;
            OnSelectedFeatureChanged();
            OnMapChanged();
            RefreshMap();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DeleteAll()
        {
            // The guards are the same as in DeleteSelection but cover every feature, hidden and
            // locked ones included. SelectedFeatureChanged is not raised here.
            if (!CanDelete || features.Count == 0 || !OnDeletePreCheck())
                return;
            var command = new CCommandDeleteFeatures(features.ToList());
            CommandList.Do(command);
            isDrawingModified = true;
            OnMapChanged();
            RefreshMap();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateSelectedFeatureScalpelLine()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetGeoEditLine()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowMapInfo(float x, float y)
        {
            // The 0.### format keeps at most three decimals and drops trailing zeros. For example,
            // x = 12.34567 shows as 12.346 and y = 5 shows as 5. The current file name follows the
            // coordinates.
            if (label_MapInfo != null)
                label_MapInfo.Text = string.Format("X: {0:0.###}  Y: {1:0.###}  {2}", x, y, curFileName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowScalpelLineDialog()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowCutterCompensationDialog()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowGeoTransToCircleDialog()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GeoEditInputEnter()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ClearGeoEdtiPoints()
        {
        }
        #endregion

        #region map file
        [MethodImpl(MethodImplOptions.NoInlining)]
        void ReadMapAttributes()
        {
        }

        #region Layers controll
        [MethodImpl(MethodImplOptions.NoInlining)]
        void InitializeLinetype()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void InitializeTransparencyAlpha()
        {
        }
        #endregion
        #endregion

        #region MapAttribute
        [MethodImpl(MethodImplOptions.NoInlining)]
        void InitializeViewMode()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void InitializeLineweight()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateMapAttributeXML(string name, string value, bool isAutoSave)
        {
        }
        #endregion

        #region localization
        [MethodImpl(MethodImplOptions.NoInlining)]
        void localization()
        {
        }
        #endregion

        #region event handler
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void IxneNia_Load(object sender, EventArgs e)
        {
            // On first load the view fits all visible features.
            Zoom2Fullext();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void IxneNia_MouseWheel(object sender, MouseEventArgs e)
        {
            // Only the sign of Delta matters, so any positive amount zooms in one step and a zero
            // delta does nothing. The zoom stays about the current centre, not the cursor.
            if (e.Delta > 0)
                ZoomIn();
            else if (e.Delta < 0)
                ZoomOut();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void toolStripButton_ZoomIn_Click(object sender, EventArgs e)
        {
            // The button switches to zoom-in mode and raises OperateModeChanged through
            // SetOperationMode. The click itself does not change Zoom.
            SetOperationMode(OperationModeFlags.omZoomIn);
        }
        #endregion
    }
}
