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
using netHole;

namespace netMap
{
    public partial class IxneNia : UserControl
    {
        #region properties
        #region view
        /// <summary>
        /// The getter always reports true, and the setter discards its value. A caller that writes
        /// false and reads back will still see true.
        /// </summary>
        public bool IsShowOldFeatureAttr
        {
            // NoInlining keeps this accessor as its own call frame. The JIT will not fold it into
            // callers, so stack traces and call-site hooks still see it.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return true;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        /// <summary>
        /// This has no parameters and returns nothing. Its only effect can be on control state or
        /// on raised events.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowFeatureAttr()
        {
        }
        #endregion

        #region tools
        /// <summary>
        /// Ortho mode always reads as true here, whatever was last assigned. Code that toggles it
        /// and checks the result will not see the change.
        /// </summary>
        public bool IsOrthoMode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return true;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        #region snap
        /// <summary>
        /// The master snap switch and every individual snap kind below follow the same rule: the
        /// getter returns true and the setter stores nothing. All snap kinds therefore report as
        /// enabled at once.
        /// </summary>
        public bool IsSnapMode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return true;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        public bool IsSnapEndPoint
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return true;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        public bool IsSnapMidPoint
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return true;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        public bool IsSnapCentrePoint
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return true;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        public bool IsSnapQuadrantPoint
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return true;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        public bool IsSnapClosestPoint
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return true;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        public bool IsSnapGravityPoint
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return true;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        public bool IsSnapFootPoint
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return true;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        public bool IsSnapIntersectPoint
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return true;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        public bool IsSnapCutOffPoint
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return true;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        /// <summary>
        /// Auto-track reads as always on, in the same way as the snap flags.
        /// </summary>
        public bool IsAutoTrackMode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return true;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        /// <summary>
        /// Dynamic assist reads as always on, in the same way as the snap flags.
        /// </summary>
        public bool IsDynamicAssistMode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return true;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }
        #endregion

        /// <summary>
        /// This returns default(ArcDrawTypeFlags), which is the enum's zero value, whether or not a
        /// named member has that value. Assigned modes are not kept.
        /// </summary>
        public ArcDrawTypeFlags ArcDrawMode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(ArcDrawTypeFlags);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        /// <summary>
        /// The zero value of CircleDrawTypeFlags is returned regardless of what was set.
        /// </summary>
        public CircleDrawTypeFlags CircleDrawMode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(CircleDrawTypeFlags);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        /// <summary>
        /// Ellipse and elliptical-arc modes share the EllipseDrawTypeFlags type. Both read back as
        /// its zero value.
        /// </summary>
        public EllipseDrawTypeFlags EllipseDrawMode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(EllipseDrawTypeFlags);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        public EllipseDrawTypeFlags EllipseArcDrawMode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(EllipseDrawTypeFlags);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        /// <summary>
        /// The zero value of RectangleDrawTypeFlags is returned regardless of what was set.
        /// </summary>
        public RectangleDrawTypeFlags RectangleDrawMode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(RectangleDrawTypeFlags);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        /// <summary>
        /// This reads as null, not an empty string, so callers must check for null before using
        /// string members.
        /// </summary>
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
        /// Only code in this assembly can set the hint, while anyone can read it. The read value is
        /// null.
        /// </summary>
        public string GeoEditInputHint
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return null;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal set
            {
            }
        }

        /// <summary>
        /// The zero value of SixSideDrillEditTypeFlags is returned regardless of what was set.
        /// </summary>
        public SixSideDrillEditTypeFlags SixSideDrillMode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(SixSideDrillEditTypeFlags);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }
        #endregion
        #endregion

        #region event handler
        /// <summary>
        /// Every delegate here uses the plain (object, EventArgs) signature. Subscribers receiving
        /// richer arguments, such as CSimuChangedEventArgs, must cast.
        /// </summary>
        public delegate void SimuValueChangedHandler(object sender, EventArgs e);
        /// <summary>
        /// Custom add and remove accessors replace the compiler-generated backing field.
        /// Subscriptions are kept only if these bodies keep them.
        /// </summary>
        public event SimuValueChangedHandler SimuValueChanged
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
            }
        }
        /// <summary>
        /// This takes CSimuChangedEventArgs, while the handler type declares EventArgs. Listeners
        /// see the base type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void OnSimuValueEvent(CSimuChangedEventArgs e)
        {
        }

        public delegate void SimuStateChangedHandler(object sender, EventArgs e);
        /// <summary>
        /// This uses custom accessors with no stored handler list in this code, like
        /// SimuValueChanged.
        /// </summary>
        public event SimuStateChangedHandler SimuStateChanged
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void OnSimuStateEvent()
        {
        }

        public delegate void ViewModeChangedHandler(object sender, EventArgs e);
        public event ViewModeChangedHandler ViewModeChanged
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void OnViewModeChanged()
        {
        }

        public delegate void OperateModeChangedHandler(object sender, EventArgs e);
        public event OperateModeChangedHandler OperateModeChanged
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void OnOperateModeChanged()
        {
        }

        public delegate void MapChangedHandler(object sender, EventArgs e);
        public event MapChangedHandler MapChanged
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void OnMapChanged()
        {
        }

        public delegate void MapAttributeChangedHandler(object sender, EventArgs e);
        public event MapAttributeChangedHandler MapAttributeChanged
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
            }
        }
        /// <summary>
        /// This raiser is public, unlike most others here. Code outside the control can trigger the
        /// attribute-changed notification.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnMapAttributeChanged()
        {
        }

        public delegate void ShowCustomAttributeDialogHandler(object sender, EventArgs e);
        public event ShowCustomAttributeDialogHandler ShowCustomAttributeDialog
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void OnShowCustomAttributeDialog()
        {
        }

        public delegate void ShowCustomLayerDialogHandler(object sender, EventArgs e);
        public event ShowCustomLayerDialogHandler ShowCustomLayerDialog
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void OnShowCustomLayerDialog()
        {
        }

        public delegate void ShowFeatureAttrHandler(object sender, EventArgs e);
        public event ShowFeatureAttrHandler ShowFeatureAttrModule
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void OnShowFeatureAttrModule()
        {
        }

        public delegate void SelectedFeatureChangedHandler(object sender, EventArgs e);
        public event SelectedFeatureChangedHandler SelectedFeatureChanged
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
            }
        }
        /// <summary>
        /// This raiser is public, so external code can announce a selection change without
        /// selecting anything.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnSelectedFeatureChanged()
        {
        }

        public delegate void DeletePreCheckHandler(object sender, EventArgs e);
        /// <summary>
        /// The pre-check event carries plain EventArgs, so handlers have no shown way to veto a
        /// delete through it.
        /// </summary>
        public event DeletePreCheckHandler DeletePreCheck
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool OnDeletePreCheck()
        {
            return true;
        }

        public delegate void SelectedViewNavFeatureChangedHandler(object sender, EventArgs e);
        public event SelectedViewNavFeatureChangedHandler SelectedViewNavFeatureChanged
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
            }
        }
        /// <summary>
        /// This raiser is public and takes no arguments.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnSelectedViewNavFeatureChanged()
        {
        }

        public delegate void OriginChangedHandler(object sender, EventArgs e);
        public event OriginChangedHandler OriginChanged
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnOriginChanged()
        {
        }

        public delegate void ProcessOrderChangedHandler(object sender, EventArgs e);
        public event ProcessOrderChangedHandler ProcessOrderChanged
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnProcessOrderChanged()
        {
        }

        /// <summary>
        /// The handler name uses lowercase "handler", unlike its siblings. Keep that spelling,
        /// because renaming it breaks existing subscribers.
        /// </summary>
        public delegate void CurXYZChangedhandler(object sender, EventArgs e);
        public event CurXYZChangedhandler CurXYZChanged
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnCurXYZChanged()
        {
        }

        public delegate void GeoEditInputHintChangedHandler(object sender, EventArgs e);
        public event GeoEditInputHintChangedHandler GeoEditInputHintChanged
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnGeoEditInputHintChanged()
        {
        }

        public delegate void GeoEditModeChangedHandler(object sender, EventArgs e);
        public event GeoEditModeChangedHandler GeoEditModeChanged
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnGeoEditModeChanged()
        {
        }

        public delegate void GeoEditModeEnableInputChangedHandler(object sender, EventArgs e);
        public event GeoEditModeEnableInputChangedHandler GeoEditModeEnableInputChanged
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnGeoEditModeEnableInputChanged()
        {
        }

        public delegate void ShowCustomSWConversionDialogHandler(object sender, EventArgs e);
        public event ShowCustomSWConversionDialogHandler ShowCustomSWConversionDialog
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void OnShowCustomSWConversionDialog()
        {
        }
        #endregion

        #region constructor
        /// <summary>
        /// The constructor body does no setup here, so defaults come from field initialisers and
        /// designer code in other parts of the partial class.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IxneNia()
        {
            // the map's feature/layer store and parameter bag (IxneNia.Store.cs)
            InitStore();
            ScalpelLines = new List<CScalpelLine>();
            CutterCompensationLines = new List<CCutterCompensationLine>();
            DecelerationPoints = new List<CDecelerationPoint>();
            MapAttributes = new List<CMapAttribute>();
            InputPanels = new List<PanelShowData>();
            ScanCacheFilePath = new List<string>();
            ScanCacheForderPath = new List<string>();
            SWTrackPts = new List<Vector3>();
            ViewModeDefaultVector = new Dictionary<ViewModeFlags, netDxf.Vector3>();
            undoManager = new CUndoManager();
            drawHelper = new CDrawHelper(this);
            geoOperate = new CGeoOperate(this);
            mapBackColor = System.Drawing.Color.Black;
            if (gPelviToCtrl == null)
                gPelviToCtrl = this;
        }
        #endregion

        #region view zoom and pan
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void VirtualBmp_Paint()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Zoom2Fullext()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Zoom2AsssitFullext()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ZoomIn()
        {
        }

        /// <summary>
        /// The two points are view-space PointF corners of the window. Their order is not
        /// constrained by the signature.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ZoomInWindow(PointF pt1, PointF pt2)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ZoomOut()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ZoomOutWindow(PointF pt1, PointF pt2)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Zoom2Feature(CFeature feat)
        {
        }

        /// <summary>
        /// The zoom is passed in rather than recomputed, so the scale stays fixed while the view
        /// recentres on dest.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Pan2FeatureWithFixedZoom(Vector3 dest, float zoom)
        {
        }

        /// <summary>
        /// Panning takes a start and end point. The offset is the difference between them, for
        /// example (10,5) to (30,5) gives a 20-unit horizontal shift.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Pan(PointF pt1, PointF pt2)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Pointer(PointF pt1, PointF pt2)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void MoveUp()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void MoveDown()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void MoveLeft()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void MoveRight()
        {
        }
        #endregion

        #region operation and view mode
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetOperationMode(OperationModeFlags operationMode)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetViewMode(ViewModeFlags viewMode)
        {
        }
        #endregion

        #region geo info edit/add operation
        /// <summary>
        /// IsClosure states whether the edited geometry should be closed back to its first point.
        /// </summary>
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

        /// <summary>
        /// The same delta vector applies to every feature, for example (5,0,0) shifts all of them 5
        /// units along X.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void MoveAllFeatures(Vector3 deltaPtV)
        {
        }

        /// <summary>
        /// All features rotate by the same normal and angle, and then deltaPtV is applied. The
        /// order of rotating and offsetting matters for the final positions.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RotateAllFeatures(Vector3 normal, double rAngle, Vector3 deltaPtV)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void MirrorFeatures(MirrorPlane mirrorPlane)
        {
        }
        #endregion

        #region command
        /// <summary>
        /// This always reports true, even with an empty history. Undo must tolerate having nothing
        /// to undo.
        /// </summary>
        public bool CanUndo
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return true;
            }
        }

        /// <summary>
        /// This always reports true, so Redo is offered even after a new command has cleared the
        /// redo path.
        /// </summary>
        public bool CanRedo
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Commands added here become the units that Undo and Redo step through, one call per
        /// undoable step.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddCommandToHistory(CCommand command)
        {
        }

        /// <summary>
        /// Clearing drops history while CanUndo and CanRedo still read true, so menus stay enabled
        /// afterwards.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ClearHistory()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Undo()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Redo()
        {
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
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UnselectAll()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DeleteSelection()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DeleteAll()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateSelectedFeatureScalpelLine()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetGeoEditLine()
        {
        }

        /// <summary>
        /// x and y are single-precision floats, so large drawing coordinates lose fractional detail
        /// before this is called.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowMapInfo(float x, float y)
        {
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

        /// <summary>
        /// The misspelled name "Edti" is part of the public surface. Renaming it breaks callers.
        /// </summary>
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

        /// <summary>
        /// isAutoSave chooses whether this name/value update is also written out or only changed in
        /// memory.
        /// </summary>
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
        { }

        /// <summary>
        /// This wheel handler is private and wired by event, so it runs only if it was subscribed
        /// to MouseWheel.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void IxneNia_MouseWheel(object sender, MouseEventArgs e)
        {            
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void toolStripButton_ZoomIn_Click(object sender, EventArgs e)
        { }
        #endregion
    }
}
