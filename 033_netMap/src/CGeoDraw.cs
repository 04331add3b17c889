/*
 * Groups the map control's paint entry points as static methods, so the class holds no drawing
 * state and every input arrives through parameters: the Graphics target, the IxneNia view object
 * and, for feature drawing, a CFeature or one of its primitives. The shown bodies do little.
 * DrawLabelCircle, DrawPolyLine and DrawText each cast the feature's first primitive item to their
 * own type. GetGraphicsPath yields null. The remaining bodies hold no statements, so calling them
 * leaves the Graphics as it was. Members without an access modifier are private and reachable only
 * from inside CGeoDraw.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using netHole;
using netMapModel;
using netDxf;
using netDxf.Blocks;
using netDxf.Entities;
using netDxf.Units;

namespace netMap
{
    /// <summary>
    /// Static drawing routines for the map control, all taking the Graphics to paint on and the
    /// IxneNia that supplies the view. Every member carries NoInlining, so the JIT never folds
    /// it into a caller and each keeps its own frame in stack traces; keep the attribute on new
    /// members for the same behaviour.
    /// </summary>
    public static class CGeoDraw
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawRectangle(Graphics g, IxneNia map, CFeature feature)
        {
            
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawLamello(Graphics g, IxneNia map, CFeature feature)
        {
            
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawCircle(Graphics g, IxneNia map, CFeature feature)
        {
            
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawLabelCircle(Graphics g, IxneNia map, CFeature feature)
        {
            // Reads the first entry of feature.PrimitiveItems, so a null feature throws here; the
            // 'as' cast yields null instead of throwing when that entry is not a CCircle, so any
            // use of FcircleLabelcenter needs a null check.
            var FcircleLabelcenter = feature.PrimitiveItems[0] as CCircle;
        }
        /// <summary>
        /// Both trailing parameters are optional: a caller passing only the first three arguments
        /// gets isAssistFeatures false and aimbrush null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawPolyLine(Graphics g, IxneNia map, CFeature feature, bool isAssistFeatures = false, SolidBrush aimbrush = null)
        {
            // Same first-item pattern as DrawLabelCircle: a primitive of another type gives a null
            // polyline rather than an exception.
            var polyline = feature.PrimitiveItems[0] as CPolyline;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawPolygon(Graphics g, IxneNia map, CFeature feature)
        {
            
        }
        /// <summary>
        /// Shares DrawPolyLine's optional pair with the same defaults, so both can be called with
        /// the same argument list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawLwPolyline(Graphics g, IxneNia map, CFeature feature, bool isAssistFeatures = false, SolidBrush aimbrush = null)
        {
            
        }
        /// <summary>
        /// Takes the CLwPolyLine directly instead of a feature, so the caller picks which primitive
        /// to paint; isSelected must be supplied, while isAssistFeatures and isDashedLine default
        /// to false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawLwPolylineSplit(Graphics g, IxneNia map, CLwPolyLine polyline,
            bool isSelected, bool isAssistFeatures = false,bool isDashedLine = false)
        {
            
        }
        /// <summary>
        /// Has no access modifier, so it is private to CGeoDraw and only the members here can call
        /// it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static GraphicsPath GetGraphicsPath(IxneNia map, CLwPolyLine lwpolyline)
        {
            // GraphicsPath is a reference type, so default(GraphicsPath) is null; a caller that
            // fills, draws or disposes the result must check for null first or it will throw.
            return default(GraphicsPath);
        }
        
        /// <summary>
        /// Private, and receives both the polyline and the feature, so the caller must pass a
        /// polyline together with the feature it belongs to.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void DrawLwPolylineClosed(Graphics g, IxneNia map, CLwPolyLine lwpolyline, CFeature feature)
        {
        }
        /// <summary>
        /// Unlike the other public members, the IxneNia comes before the Graphics here, so
        /// positional calls must follow this order; the brush and the ProcessTypeEnum value are
        /// both chosen by the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GetRegionBylwPolyLine(IxneNia map, Graphics g, Brush brush, CLwPolyLine lwpolyline, netMapModel.MapEnum.ProcessTypeEnum processType)
        {
            
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawText(Graphics g, IxneNia map, CFeature feature)
        {
            // A null feature throws at this line; an entry of another type than CMapText gives a
            // null text.
            var text = feature.PrimitiveItems[0] as CMapText;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawPoint(Graphics g, IxneNia map, CFeature feature)
        {
            
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawArc(Graphics g, IxneNia map, CFeature feature)
        {
            
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawEllipse(Graphics g, IxneNia map, CFeature feature)
        {
            
        }
        /// <summary>
        /// Takes only the Graphics and the IxneNia, with no feature, so anything it paints has to
        /// be reached through map.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawViewAxies(Graphics g, IxneNia map)
        {
            
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawViewAxiesForHoleDrill(Graphics g, IxneNia map)
        {
            
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawOriginAxies(Graphics g, IxneNia map)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawAssistAxies(Graphics g, IxneNia map)
        {
            
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawRuler(Graphics g, IxneNia map)
        {
            
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawGrid_Line(Graphics g, IxneNia map)
        {
            
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawGrid_Point(Graphics g, IxneNia map)
        {
            
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawProcessOrder(Graphics g, IxneNia map)
        {
            
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawTraces(Graphics g, IxneNia map)
        {
            
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawTracePts(Graphics g, IxneNia map)
        {
            
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SimuTraces(Graphics g, IxneNia map)
        {
            
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawCurSimuPoint(Graphics g, IxneNia map)
        {
            
        }
        /// <summary>
        /// The tracker members come in three forms: by feature here and in DrawTracker, and by a
        /// raw Vector3 array in DrawTrackerPolyline.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawTrackerExtent(Graphics g, IxneNia map, CFeature feat)
        {
            
        }
        /// <summary>
        /// Accepts a bare Vector3 array, so a caller can pass points that no feature owns.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawTrackerPolyline(Graphics g, IxneNia map, Vector3[] ptVs)
        {
            
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawTracker(Graphics g, IxneNia map, CFeature feat)
        {
            
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawProcessDir(Graphics g, IxneNia map)
        {
            
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawGeoArrowDir(Graphics g, IxneNia map, CFeature feat)
        {
            
        }
        /// <summary>
        /// Private helper; the caller supplies the Pen, and tempPoints is a List&lt;Vector3&gt;
        /// passed as a reference, so any change made to it is seen by the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void DrawFeatureDirArrow(Graphics g, IxneNia map, Pen pen, float wcsDis, bool isProcessDir, Vector3 refPtV, List<Vector3> tempPoints)
        {
            
        }

        /// <summary>
        /// Takes the same wcsDis and isProcessDir pair as the helper above, but for a single
        /// segment given as two points; prePoint comes first and curPoint second, so swapping them
        /// reverses the segment.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void DrawLineDirArrow(Graphics g, IxneNia map, Pen pen, float wcsDis, bool isProcessDir, Vector3 prePoint, Vector3 curPoint)
        {
            
        }

        /// <summary>
        /// Variant of the segment helper that also carries a double bulge alongside the reference
        /// point refPtV and the point ptV.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void DrawBulgeDirArrow(Graphics g, IxneNia map, Pen pen, float wcsDis, bool isProcessDir, double bulge, Vector3 refPtV, Vector3 ptV)
        {
            
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawGeoAnnotation(Graphics g, IxneNia map)
        {
            
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawAssistInOutLine(Graphics g, IxneNia map, CFeature feat)
        {
            
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawSolidWoodLineNoes(Graphics g, IxneNia map)
        {
            
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawSolidWoodFeatureGID(Graphics g, IxneNia map)
        {
            
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawSolidWoodManuSortedFeatureGID(Graphics g, IxneNia map)
        {
            
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawSolidWoodSortedFeatureGID(Graphics g, IxneNia map)
        {
            
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawSolidWoodWrongGeoPoints(Graphics g, IxneNia map)
        {
            
        }
        /// <summary>
        /// Takes a CCutterCompensationLine directly rather than a CFeature.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawCutterCompensationLine(Graphics g, IxneNia map, CCutterCompensationLine cutterLine)
        {
            
        }
        /// <summary>
        /// The Graphics parameter is named graph rather than g, so callers using named arguments
        /// must write graph.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawDecelerationPoint(Graphics graph, IxneNia map, CDecelerationPoint decelerationPoint)
        {
            
        }
        /// <summary>
        /// Private helper; the Color and the DashStyle from System.Drawing.Drawing2D are value
        /// types, so each call gets its own copy.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void DrawLinePoints(Graphics g, IxneNia map, List<Vector3> points, Color color, DashStyle dashStyle)
        {
            
        }
        /// <summary>
        /// Public counterpart of DrawLinePoints without a DashStyle; like DrawDecelerationPoint, it
        /// names its Graphics parameter graph.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawPoints(Graphics graph, IxneNia map, List<Vector3> points, Color color)
        {
            
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawHoleDrillPaw(Graphics g, IxneNia map)
        {
            
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawMarkLine(Graphics g, IxneNia map)
        {
            
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawMarkLineForDistance(Graphics g, IxneNia map)
        {
            
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawHoleDrillRatate(Graphics g, IxneNia map)
        {
            
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawHoleDrillDoorWalletPress(Graphics g, IxneNia map)
        {
            
        }
        /// <summary>
        /// The List&lt;CFeature&gt; is the caller's own list passed by reference, so the method
        /// works on that list as it stands at the moment of the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CanPressAreaSchema(Graphics g, IxneNia map, List<CFeature> canPreassFeature)
        {
            
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawHoleDrillViewNav(Graphics g, IxneNia map)
        {
        }
        /// <summary>
        /// Internal, so only code in the same assembly can call it; its IxneNia parameter is named
        /// ixneNia instead of map.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DrawSolidWoodUncloseFeatures(Graphics g, IxneNia ixneNia)
        {
            
        }
    }
}
