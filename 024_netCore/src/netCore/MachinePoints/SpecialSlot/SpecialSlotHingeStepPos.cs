/*
 * Turns a door hinge step slot, described by a CDoorHingeParam, into an ordered list of machining
 * points, each with a speed type, for one milling tool. GetMachingPoints uses machineStyle to pick
 * a path builder. GetSpeedPointsClearEdge cuts a single contour with cutter radius compensation.
 * GetSpeedPointsInBack adds skin-breaking plunges, edge-clearing lines, pocket rings and an
 * approach point. Both builders fetch the slot outline through GetVertexesFromParam, repeat the
 * whole 2D path once per depth step, and then either flip and shift Z for Face5/Face6 (rotating
 * when needed) or bend the points onto a side face. GetVertexesFromBackSide builds the stepped
 * outline: a narrow neck opening from the panel edge into a wider step, with each corner
 * optionally rounded.
 */
using NceCrcHelper;
using netCore.Model;
using netCore.Model.Camparam.Device;
using netCore.netMap;
using netCore.RotatePanel;
using netCore.Util;
using netDxf;
using netDxf.Entities;
using netG;
using netHole;
using netModel;
using netModel.Enum;
using netToolLib;
using System;
using System.Collections.Generic;
using System.Linq;
using Obledex.Phoenix.Localization;

namespace netCore.MachinePoints.SpecialSlot
{
    /// <summary>
    /// Builds the hinge step outline and its tool paths. Tool, paramStation, panelSimple,
    /// ParamSource, slotBase and machineStyle are read throughout but never assigned in this class.
    /// </summary>
    public class SpecialSlotHingeStepPos : BaseSpecialSlotPos
    {
        /// <summary>
        /// Dispatches on machineStyle and returns null for every style other than the two hinge
        /// styles, so callers must test for null before using the result.
        /// </summary>
        public override List<MachiningSpeedPoint> GetMachingPoints()
        {
            // ClearEdge style: one compensated contour, extended past both outline ends and
            // repeated per depth step.
            if (machineStyle == MachineStyleEnum.ProcessStyle_DoorFace_Jiaozheng_Backradius_ClearEdge)
            {
                return GetSpeedPointsClearEdge();
            }
            else if (machineStyle == MachineStyleEnum.ProcessStyle_DoorFace_Jiaozheng_InsideBack)
            {
                // InsideBack style: skin breaking, edge clearing and pocket rings inside the
                // outline, finished by the contour.
                return GetSpeedPointsInBack();
            }
            else
                return null;
        }
        /// <summary>
        /// Returns the hinge step outline as an ordered vertex list with fillets applied.
        /// Coordinates are panel X/Y for Face5/Face6 machining, or length/thickness coordinates for
        /// side faces. The list stays empty when machineStyle is neither hinge style or tempParam
        /// is not a CDoorHingeParam. With VertexType WhiteLine the first vertex is repeated at the
        /// end to close the polyline; any other type leaves it open on the panel edge.
        /// </summary>
        public override List<LwPolylineVertex> GetVertexesFromBackSide(PanelSimpleForRotate tempPanel, object tempParam, SpacialSlotViewVertexType VertexType, netToolLib.OperatePlaneFlags targetFace = OperatePlaneFlags.Face2)
        {
            List<LwPolylineVertex> vertexes = new List<LwPolylineVertex>();
            if (machineStyle == MachineStyleEnum.ProcessStyle_DoorFace_Jiaozheng_InsideBack || machineStyle == MachineStyleEnum.ProcessStyle_DoorFace_Jiaozheng_Backradius_ClearEdge)
            {
                if (tempParam is CDoorHingeParam)
                {
                    CDoorHingeParam pa = tempParam as CDoorHingeParam;
                    // These are the panel bounds for the Face5/Face6 branch; the side-face branch
                    // below replaces MaxX and MinX with Length and 0.
                    double MaxX = tempPanel.MaxX;
                    double MinX = tempPanel.MinX;
                    double MaxY = tempPanel.MaxY;
                    double MinY = tempPanel.MinY;
                    double length = tempPanel.Length;

                    // Naming along the outline: point4 and point7 sit on the panel edge at the two
                    // sides of the neck. point9 and point12 are the corners where the neck meets
                    // the step. point15, point18, point21 and point2 are the four step corners.
                    // Each corner has two neighbours set back by its radius along its two edges
                    // (8/10, 11/13, 14/16, 17/19, 20/22, 1/3). point5 and point6 are the neck-side
                    // points used when the neck corners are not rounded.
                    LwPolylineVertex point4 = new LwPolylineVertex();
                    LwPolylineVertex point5 = new LwPolylineVertex();
                    LwPolylineVertex point6 = new LwPolylineVertex();
                    LwPolylineVertex point7 = new LwPolylineVertex();
                    LwPolylineVertex point8 = new LwPolylineVertex();
                    LwPolylineVertex point9 = new LwPolylineVertex();
                    LwPolylineVertex point10 = new LwPolylineVertex();
                    LwPolylineVertex point11 = new LwPolylineVertex();
                    LwPolylineVertex point12 = new LwPolylineVertex();
                    LwPolylineVertex point13 = new LwPolylineVertex();
                    LwPolylineVertex point14 = new LwPolylineVertex();
                    LwPolylineVertex point15 = new LwPolylineVertex();
                    LwPolylineVertex point16 = new LwPolylineVertex();
                    LwPolylineVertex point17 = new LwPolylineVertex();
                    LwPolylineVertex point18 = new LwPolylineVertex();
                    LwPolylineVertex point19 = new LwPolylineVertex();
                    LwPolylineVertex point20 = new LwPolylineVertex();
                    LwPolylineVertex point21 = new LwPolylineVertex();
                    LwPolylineVertex point22 = new LwPolylineVertex();
                    LwPolylineVertex point1 = new LwPolylineVertex();
                    LwPolylineVertex point2 = new LwPolylineVertex();
                    LwPolylineVertex point3 = new LwPolylineVertex();

                    // InvalidCut is fixed at 0 here, so every ±InvalidCut term below leaves the
                    // coordinates unchanged.
                    double InvalidCut = 0;
                    // ShortBias is the step's distance from the reference end of the panel. It is
                    // DistanceXUp normally; for a down-position hinge the far-end distance is
                    // converted to the same reference, e.g. length 2000, DistanceXDown 100 and
                    // Length 60 give 2000 - 100 - 60 = 1840.
                    double ShortBias = pa.DistanceXUp;
                    if (pa.isDownPos)
                    {
                        ShortBias = length - pa.DistanceXDown - pa.Length;
                    }

                    double LengthStep = pa.Length;
                    double LengthShort = pa.LengthShort;
                    double WidthStep = pa.Width;
                    double WidthShort = pa.WidthShort;

                    // OffsetX is the stretch of step top between the step's outer end (at
                    // ShortBias) and the near side of the neck. The stretch left on the other side
                    // of the neck is LengthStep - LengthShort - OffsetX.
                    double OffsetX = pa.ShortBias;
                    double RadiusStep = pa.RadiusStep;
                    double RadiusStep1 = pa.RadiusStep1;
                    double RadiusStep2 = pa.RadiusStep2;
                    double RadiusStep3 = pa.RadiusStep3;
                    double RadiusStep4 = pa.RadiusStep4;
                    double RadiusStep5 = pa.RadiusStep5;
                    // Without per-corner radii, RadiusStep1, 2 and 5 copy RadiusStep so all four
                    // step corners share one radius. RadiusStep3 and 4 are zeroed, so the two neck
                    // corners stay sharp.
                    if (!pa.NeedRadiusSingle)
                    {
                        RadiusStep1 = RadiusStep;
                        RadiusStep2 = RadiusStep;
                        RadiusStep5 = RadiusStep;
                        RadiusStep3 = 0;
                        RadiusStep4 = 0;
                    }
                    // The checks below set to 0 any radius that cannot fit on the edges it sits
                    // on, so that corner is cut sharp. RadiusStep3 and RadiusStep2 share the
                    // OffsetX stretch of step top, and RadiusStep4 and RadiusStep5 share the
                    // stretch beyond the neck. RadiusStep3 and 4 must also fit the neck depth
                    // WidthShort. The two step sides of height WidthStep are shared by RadiusStep2
                    // with RadiusStep1 and by RadiusStep5 with RadiusStep.
                    if (OffsetX < RadiusStep3)
                    {
                        RadiusStep3 = 0;
                    }
                    if (LengthStep - OffsetX - LengthShort < RadiusStep4)
                    {
                        RadiusStep4 = 0;
                    }
                    if (RadiusStep3 > WidthShort)
                    {
                        RadiusStep3 = 0;
                    }
                    if (RadiusStep3 > OffsetX)
                    {
                        RadiusStep3 = 0;
                    }
                    if (RadiusStep4 > WidthShort)
                    {
                        RadiusStep4 = 0;
                    }
                    if (RadiusStep4 > LengthStep - LengthShort - OffsetX)
                    {
                        RadiusStep4 = 0;
                    }
                    // RadiusStep2 and RadiusStep5 are each checked alone against their stretch
                    // here; the sum with the neighbouring neck corner is handled further down.
                    if (RadiusStep2 > OffsetX)
                    {
                        RadiusStep2 = 0;
                    }
                    if (RadiusStep5 > LengthStep - LengthShort - OffsetX)
                    {
                        RadiusStep5 = 0;
                    }
                    // These two run after RadiusStep2 and RadiusStep5 may have been zeroed, so a
                    // dropped neighbour leaves the whole WidthStep free. For example, WidthStep 10
                    // with RadiusStep2 4 and RadiusStep1 7 gives 7 > 10 - 4, so RadiusStep1
                    // becomes 0.
                    if (RadiusStep1 > WidthStep - RadiusStep2)
                    {
                        RadiusStep1 = 0;
                    }
                    if (RadiusStep > WidthStep - RadiusStep5)
                    {
                        RadiusStep = 0;
                    }
                    // Negative radii from the param mean no rounding.
                    if (RadiusStep1 < 0d)
                        RadiusStep1 = 0;
                    if (RadiusStep2 < 0d)
                        RadiusStep2 = 0;
                    if (RadiusStep3 < 0d)
                        RadiusStep3 = 0;
                    if (RadiusStep4 < 0d)
                        RadiusStep4 = 0;
                    if (RadiusStep5 < 0d)
                        RadiusStep5 = 0;
                    if (RadiusStep < 0d)
                        RadiusStep = 0;
                    // Each radius was checked alone, so two fillets on one stretch can still meet
                    // or overrun it. In that case the stretch is lengthened instead of a radius
                    // being dropped. For example, RadiusStep3 2, RadiusStep2 3 and OffsetX 4 give
                    // OffsetX 5.00005, which moves the neck further from the step end. The extra
                    // 0.00005 leaves a tiny straight piece between the two fillets.
                    if (RadiusStep3 > 0 && RadiusStep2 > 0 && RadiusStep3 + RadiusStep2 >= OffsetX)
                    {
                        OffsetX = RadiusStep3 + RadiusStep2 + 0.00005;
                    }
                    // Same rule for the step side shared by RadiusStep1 and RadiusStep2: WidthStep
                    // grows to just over their sum, making the step deeper.
                    if (RadiusStep1 > 0 && RadiusStep2 > 0 && RadiusStep1 + RadiusStep2 >= WidthStep)
                    {
                        WidthStep = RadiusStep1 + RadiusStep2 + 0.00005;
                    }
                    // For the stretch beyond the neck, LengthStep grows so that LengthStep -
                    // LengthShort - OffsetX just exceeds RadiusStep4 + RadiusStep5. This uses
                    // OffsetX after any growth above.
                    if (RadiusStep4 > 0 && RadiusStep5 > 0 && (RadiusStep4 + RadiusStep5) >= LengthStep - LengthShort - OffsetX)
                    {
                        LengthStep = RadiusStep4 + RadiusStep5 + LengthShort + OffsetX + 0.00005;
                    }
                    // HasShun is the direction flag handed to InsertRCorner. The four step corners
                    // get HasShun and the two neck corners get its inverse, because walking the
                    // outline they turn the opposite way. It is set per branch below, inverted
                    // again for a Face6 side view, and inverted once more if the list is reversed.
                    bool HasShun = true;
                    // IsAnitClockWise becomes true only when the built outline was found clockwise
                    // and reversed. It then swaps which neighbour each InsertRCorner tuple lists
                    // first.
                    bool IsAnitClockWise = false;
                    // Top or bottom face machining: the outline lies in panel X/Y with the neck
                    // opening at MaxY, and ArrowFace picks which end of the panel the step is
                    // measured from.
                    if (pa.CurMachiningFace == OperatePlaneFlags.Face6 || pa.CurMachiningFace == OperatePlaneFlags.Face5)
                    {
                        // Face4 arrow: measured from MaxX toward smaller X. For example, MaxX 600,
                        // ShortBias 100, OffsetX 20 and LengthShort 40 put the neck between X 480
                        // and 440, with point4 at (480, MaxY).
                        if (pa.ArrowFace == OperatePlaneFlags.Face4)
                        {
                            point8 = new LwPolylineVertex(MaxX - ShortBias - OffsetX - InvalidCut, MaxY - WidthShort + RadiusStep3);
                            point9 = new LwPolylineVertex(MaxX - ShortBias - OffsetX - InvalidCut, MaxY - WidthShort);
                            point10 = new LwPolylineVertex(MaxX - ShortBias - OffsetX - InvalidCut + RadiusStep3, MaxY - WidthShort);
                            // point14–16 round the step's top corner at the ShortBias end
                            // (RadiusStep2); point17–19 round its bottom corner there
                            // (RadiusStep1).
                            point14 = new LwPolylineVertex(MaxX - ShortBias - InvalidCut - RadiusStep2, MaxY - WidthShort);
                            point15 = new LwPolylineVertex(MaxX - ShortBias - InvalidCut, MaxY - WidthShort);
                            point16 = new LwPolylineVertex(MaxX - ShortBias - InvalidCut, MaxY - WidthShort - RadiusStep2);
                            point17 = new LwPolylineVertex(MaxX - ShortBias - InvalidCut, MaxY - WidthShort - WidthStep + RadiusStep1);
                            point18 = new LwPolylineVertex(MaxX - ShortBias - InvalidCut, MaxY - WidthShort - WidthStep);
                            point19 = new LwPolylineVertex(MaxX - ShortBias - InvalidCut - RadiusStep1, MaxY - WidthShort - WidthStep);
                            // point20–22 round the bottom corner at the far step end, X = MaxX -
                            // ShortBias - LengthStep (RadiusStep); point1–3 round the top corner
                            // there (RadiusStep5).
                            point20 = new LwPolylineVertex(MaxX - ShortBias - LengthStep + InvalidCut + RadiusStep, MaxY - WidthShort - WidthStep);
                            point21 = new LwPolylineVertex(MaxX - ShortBias - LengthStep + InvalidCut, MaxY - WidthShort - WidthStep);
                            point22 = new LwPolylineVertex(MaxX - ShortBias - LengthStep + InvalidCut, MaxY - WidthShort - WidthStep + RadiusStep);
                            point1 = new LwPolylineVertex(MaxX - ShortBias - LengthStep + InvalidCut, MaxY - WidthShort - RadiusStep5);
                            point2 = new LwPolylineVertex(MaxX - ShortBias - LengthStep + InvalidCut, MaxY - WidthShort);
                            point3 = new LwPolylineVertex(MaxX - ShortBias - LengthStep + InvalidCut + RadiusStep5, MaxY - WidthShort);
                            // point11–13 round the second neck corner at X = MaxX - ShortBias -
                            // OffsetX - LengthShort (RadiusStep4). point4 to point7 then give the
                            // neck's edge points and its side points.
                            point11 = new LwPolylineVertex(MaxX - ShortBias - OffsetX - LengthShort + InvalidCut - RadiusStep4, MaxY - WidthShort);
                            point12 = new LwPolylineVertex(MaxX - ShortBias - OffsetX - LengthShort + InvalidCut, MaxY - WidthShort);
                            point13 = new LwPolylineVertex(MaxX - ShortBias - OffsetX - LengthShort + InvalidCut, MaxY - WidthShort + RadiusStep4);
                            point4 = new LwPolylineVertex(MaxX - ShortBias - OffsetX - InvalidCut, MaxY);
                            point5 = new LwPolylineVertex(MaxX - ShortBias - OffsetX - InvalidCut, MaxY - WidthShort + RadiusStep3);
                            point6 = new LwPolylineVertex(MaxX - ShortBias - OffsetX - LengthShort + InvalidCut, MaxY - WidthShort + RadiusStep4);
                            point7 = new LwPolylineVertex(MaxX - ShortBias - OffsetX - LengthShort + InvalidCut, MaxY);
                        }
                        else if (pa.ArrowFace == OperatePlaneFlags.Face3)
                        {
                            // Face3 arrow mirrors the Face4 case: offsets are added to MinX, and
                            // mirroring reverses the way the corners turn, so HasShun is false.
                            HasShun = false;
                            point8 = new LwPolylineVertex(MinX + ShortBias + OffsetX + InvalidCut, MaxY - WidthShort + RadiusStep3);
                            point9 = new LwPolylineVertex(MinX + ShortBias + OffsetX + InvalidCut, MaxY - WidthShort);
                            point10 = new LwPolylineVertex(MinX + ShortBias + OffsetX + InvalidCut - RadiusStep3, MaxY - WidthShort);
                            point14 = new LwPolylineVertex(MinX + ShortBias + InvalidCut + RadiusStep2, MaxY - WidthShort);
                            point15 = new LwPolylineVertex(MinX + ShortBias + InvalidCut, MaxY - WidthShort);
                            point16 = new LwPolylineVertex(MinX + ShortBias + InvalidCut, MaxY - WidthShort - RadiusStep2);
                            point17 = new LwPolylineVertex(MinX + ShortBias + InvalidCut, MaxY - WidthShort - WidthStep + RadiusStep1);
                            point18 = new LwPolylineVertex(MinX + ShortBias + InvalidCut, MaxY - WidthShort - WidthStep);
                            point19 = new LwPolylineVertex(MinX + ShortBias + InvalidCut + RadiusStep1, MaxY - WidthShort - WidthStep);
                            point20 = new LwPolylineVertex(MinX + ShortBias + LengthStep - InvalidCut - RadiusStep, MaxY - WidthShort - WidthStep);
                            point21 = new LwPolylineVertex(MinX + ShortBias + LengthStep - InvalidCut, MaxY - WidthShort - WidthStep);
                            point22 = new LwPolylineVertex(MinX + ShortBias + LengthStep - InvalidCut, MaxY - WidthShort - WidthStep + RadiusStep);
                            point1 = new LwPolylineVertex(MinX + ShortBias + LengthStep - InvalidCut, MaxY - WidthShort - RadiusStep5);
                            point2 = new LwPolylineVertex(MinX + ShortBias + LengthStep - InvalidCut, MaxY - WidthShort);
                            point3 = new LwPolylineVertex(MinX + ShortBias + LengthStep - InvalidCut - RadiusStep5, MaxY - WidthShort);
                            point11 = new LwPolylineVertex(MinX + ShortBias + OffsetX + LengthShort - InvalidCut + RadiusStep4, MaxY - WidthShort);
                            point12 = new LwPolylineVertex(MinX + ShortBias + OffsetX + LengthShort - InvalidCut, MaxY - WidthShort);
                            point13 = new LwPolylineVertex(MinX + ShortBias + OffsetX + LengthShort - InvalidCut, MaxY - WidthShort + RadiusStep4);
                            point4 = new LwPolylineVertex(MinX + ShortBias + OffsetX + InvalidCut, MaxY);
                            point5 = new LwPolylineVertex(MinX + ShortBias + OffsetX + InvalidCut, MaxY - WidthShort + RadiusStep3);
                            point6 = new LwPolylineVertex(MinX + ShortBias + OffsetX + LengthShort - InvalidCut, MaxY - WidthShort + RadiusStep4);
                            point7 = new LwPolylineVertex(MinX + ShortBias + OffsetX + LengthShort - InvalidCut, MaxY);
                        }
                    }
                    else
                    {
                        // Side-face machining: X runs from 0 to Length along the panel and Y
                        // across its thickness, with the neck opening on the face at Y =
                        // thickness.
                        MaxX = tempPanel.Length;
                        MinX = 0;
                        double thickness = tempPanel.Thickness;
                        double multique = 1;
                        HasShun = false;
                        // For CurFace Face6 the opening face is Y = 0 and depths grow in +Y
                        // (multique -1). For example, WidthShort 8 puts the neck bottom at Y 8
                        // instead of thickness - 8.
                        if (pa.CurFace == OperatePlaneFlags.Face6)
                        {
                            multique = -1;
                            thickness = 0;
                        }
                        // On side faces the Face3 arrow is measured from MaxX (now Length) and
                        // Face4 from MinX (0). This is the reverse of the Face5/Face6 mapping
                        // above, with matching HasShun values.
                        if (pa.ArrowFace == OperatePlaneFlags.Face3)
                        {
                            HasShun = true;
                            // The shape is the same as the top-face Face4 case, but every depth
                            // below the opening is scaled by multique before being taken from
                            // thickness.
                            point8 = new LwPolylineVertex(MaxX - ShortBias - OffsetX - InvalidCut, thickness - (WidthShort - RadiusStep3) * multique);
                            point9 = new LwPolylineVertex(MaxX - ShortBias - OffsetX - InvalidCut, thickness - WidthShort * multique);
                            point10 = new LwPolylineVertex(MaxX - ShortBias - OffsetX - InvalidCut + RadiusStep3, thickness - WidthShort * multique);
                            point14 = new LwPolylineVertex(MaxX - ShortBias - InvalidCut - RadiusStep2, thickness - WidthShort * multique);
                            point15 = new LwPolylineVertex(MaxX - ShortBias - InvalidCut, thickness - WidthShort * multique);
                            point16 = new LwPolylineVertex(MaxX - ShortBias - InvalidCut, thickness - (WidthShort + RadiusStep2) * multique);
                            point17 = new LwPolylineVertex(MaxX - ShortBias - InvalidCut, thickness - (WidthShort + WidthStep - RadiusStep1) * multique);
                            point18 = new LwPolylineVertex(MaxX - ShortBias - InvalidCut, thickness - (WidthShort + WidthStep) * multique);
                            point19 = new LwPolylineVertex(MaxX - ShortBias - InvalidCut - RadiusStep1, thickness - (WidthShort + WidthStep) * multique);
                            point20 = new LwPolylineVertex(MaxX - ShortBias - LengthStep + InvalidCut + RadiusStep, thickness - (WidthShort + WidthStep) * multique);
                            point21 = new LwPolylineVertex(MaxX - ShortBias - LengthStep + InvalidCut, thickness - (WidthShort + WidthStep) * multique);
                            point22 = new LwPolylineVertex(MaxX - ShortBias - LengthStep + InvalidCut, thickness - (WidthShort + WidthStep - RadiusStep) * multique);
                            point1 = new LwPolylineVertex(MaxX - ShortBias - LengthStep + InvalidCut, thickness - (WidthShort + RadiusStep5) * multique);
                            point2 = new LwPolylineVertex(MaxX - ShortBias - LengthStep + InvalidCut, thickness - WidthShort * multique);
                            point3 = new LwPolylineVertex(MaxX - ShortBias - LengthStep + InvalidCut + RadiusStep5, thickness - WidthShort * multique);
                            point11 = new LwPolylineVertex(MaxX - ShortBias - OffsetX - LengthShort + InvalidCut - RadiusStep4, thickness - WidthShort * multique);
                            point12 = new LwPolylineVertex(MaxX - ShortBias - OffsetX - LengthShort + InvalidCut, thickness - WidthShort * multique);
                            point13 = new LwPolylineVertex(MaxX - ShortBias - OffsetX - LengthShort + InvalidCut, thickness - (WidthShort - RadiusStep4) * multique);
                            // The neck's edge points sit at Y = thickness, which is 0 for CurFace
                            // Face6.
                            point4 = new LwPolylineVertex(MaxX - ShortBias - OffsetX - InvalidCut, thickness);
                            point5 = new LwPolylineVertex(MaxX - ShortBias - OffsetX - InvalidCut, thickness - (WidthShort - RadiusStep3) * multique);
                            point6 = new LwPolylineVertex(MaxX - ShortBias - OffsetX - LengthShort + InvalidCut, thickness - (WidthShort - RadiusStep4) * multique);
                            point7 = new LwPolylineVertex(MaxX - ShortBias - OffsetX - LengthShort + InvalidCut, thickness);
                        }
                        else if ((pa.ArrowFace == OperatePlaneFlags.Face4))
                        {
                            HasShun = false;
                            point8 = new LwPolylineVertex(MinX + ShortBias + OffsetX + InvalidCut, thickness - (WidthShort - RadiusStep3) * multique);
                            point9 = new LwPolylineVertex(MinX + ShortBias + OffsetX + InvalidCut, thickness - WidthShort * multique);
                            point10 = new LwPolylineVertex(MinX + ShortBias + OffsetX + InvalidCut - RadiusStep3, thickness - WidthShort * multique);
                            point14 = new LwPolylineVertex(MinX + ShortBias + InvalidCut + RadiusStep2, thickness - WidthShort * multique);
                            point15 = new LwPolylineVertex(MinX + ShortBias + InvalidCut, thickness - WidthShort * multique);
                            point16 = new LwPolylineVertex(MinX + ShortBias + InvalidCut, thickness - (WidthShort + RadiusStep2) * multique);
                            point17 = new LwPolylineVertex(MinX + ShortBias + InvalidCut, thickness - (WidthShort + WidthStep - RadiusStep1) * multique);
                            point18 = new LwPolylineVertex(MinX + ShortBias + InvalidCut, thickness - (WidthShort + WidthStep) * multique);
                            point19 = new LwPolylineVertex(MinX + ShortBias + InvalidCut + RadiusStep1, thickness - (WidthShort + WidthStep) * multique);
                            point20 = new LwPolylineVertex(MinX + ShortBias + LengthStep - InvalidCut - RadiusStep, thickness - (WidthShort + WidthStep) * multique);
                            point21 = new LwPolylineVertex(MinX + ShortBias + LengthStep - InvalidCut, thickness - (WidthShort + WidthStep) * multique);
                            point22 = new LwPolylineVertex(MinX + ShortBias + LengthStep - InvalidCut, thickness - (WidthShort + WidthStep - RadiusStep) * multique);
                            point1 = new LwPolylineVertex(MinX + ShortBias + LengthStep - InvalidCut, thickness - (WidthShort + RadiusStep5) * multique);
                            point2 = new LwPolylineVertex(MinX + ShortBias + LengthStep - InvalidCut, thickness - WidthShort * multique);
                            point3 = new LwPolylineVertex(MinX + ShortBias + LengthStep - InvalidCut - RadiusStep5, thickness - WidthShort * multique);
                            point11 = new LwPolylineVertex(MinX + ShortBias + OffsetX + LengthShort - InvalidCut + RadiusStep4, thickness - WidthShort * multique);
                            point12 = new LwPolylineVertex(MinX + ShortBias + OffsetX + LengthShort - InvalidCut, thickness - WidthShort * multique);
                            point13 = new LwPolylineVertex(MinX + ShortBias + OffsetX + LengthShort - InvalidCut, thickness - (WidthShort - RadiusStep4) * multique);
                            point4 = new LwPolylineVertex(MinX + ShortBias + OffsetX + InvalidCut, thickness);
                            point5 = new LwPolylineVertex(MinX + ShortBias + OffsetX + InvalidCut, thickness - (WidthShort - RadiusStep3) * multique);
                            point6 = new LwPolylineVertex(MinX + ShortBias + OffsetX + LengthShort - InvalidCut, thickness - (WidthShort - RadiusStep4) * multique);
                            point7 = new LwPolylineVertex(MinX + ShortBias + OffsetX + LengthShort - InvalidCut, thickness);
                        }

                        // The Face6 mirror in Y reverses the winding once more, so the corner flag
                        // is inverted.
                        if (pa.CurFace == OperatePlaneFlags.Face6)
                        {
                            HasShun = !HasShun;
                        }
                    }
                    // Assembles the open outline from one panel-edge point, down the neck, around
                    // the step, and back up to the other panel-edge point. A rounded corner
                    // contributes its tangent point, the corner vertex and its other tangent
                    // point. A corner with radius 0 contributes only the sharp vertex.
                    // InsertRCorner is later called with each corner vertex and its two
                    // neighbours.
                    vertexes.Add(point4);
                    if (RadiusStep3 > 0)
                    {
                        vertexes.Add(point8);
                        vertexes.Add(point9);
                        vertexes.Add(point10);
                    }
                    else
                    {
                        // point5 equals point9 when RadiusStep3 is 0, so this adds the sharp neck
                        // corner.
                        vertexes.Add(point5);
                    }
                    if (RadiusStep2 > 0)
                    {
                        vertexes.Add(point14);
                        vertexes.Add(point15);
                        vertexes.Add(point16);
                    }
                    else
                    {
                        vertexes.Add(point15);
                    }
                    if (RadiusStep1 > 0)
                    {
                        vertexes.Add(point17);
                        vertexes.Add(point18);
                        vertexes.Add(point19);
                    }
                    else
                    {
                        vertexes.Add(point18);
                    }
                    if (RadiusStep > 0)
                    {
                        vertexes.Add(point20);
                        vertexes.Add(point21);
                        vertexes.Add(point22);
                    }
                    else
                    {
                        vertexes.Add(point21);
                    }
                    if (RadiusStep5 > 0)
                    {
                        vertexes.Add(point1);
                        vertexes.Add(point2);
                        vertexes.Add(point3);
                    }
                    else
                    {
                        vertexes.Add(point2);
                    }
                    if (RadiusStep4 > 0)
                    {
                        vertexes.Add(point11);
                        vertexes.Add(point12);
                        vertexes.Add(point13);
                    }
                    else
                    {
                        // point6 equals point12 when RadiusStep4 is 0, so this is the sharp second
                        // neck corner.
                        vertexes.Add(point6);
                    }
                    // point7 ends the outline on the panel edge at the far side of the neck.
                    vertexes.Add(point7);
                    if (VertexType == SpacialSlotViewVertexType.WhiteLine)
                    {
                        vertexes.Add(point4);
                    }

                    // Normalises the winding to anticlockwise: a clockwise list is reversed in
                    // place through SetVertexReverse and both flags are updated, so the fillets
                    // below still bend the right way.
                    if (!GeoMathUtil.IsPolygonAntiClockWise(vertexes.Select<LwPolylineVertex, Vector2>((LwPolylineVertex o) => o.Position).ToList()))
                    {
                        HasShun = !HasShun;
                        IsAnitClockWise = true;
                        GeoMapHelper.SetVertexReverse(vertexes);
                    }
                    // Each rounded corner is filleted by InsertRCorner with (corner, neighbour
                    // before it in the current list order, neighbour after it). Unreversed, corner
                    // 3 is (point9, point8, point10); after reversal it is (point9, point10,
                    // point8). This runs after the winding check so the tuples match the final
                    // order.
                    if (RadiusStep3 > 0)
                    {
                        Tuple<LwPolylineVertex, LwPolylineVertex, LwPolylineVertex> p3 = new Tuple<LwPolylineVertex, LwPolylineVertex, LwPolylineVertex>(point9, IsAnitClockWise ? point10 : point8, IsAnitClockWise ? point8 : point10);
                        ParamHelper.ParamToDoorHandle.InsertRCorner(vertexes, p3, !HasShun, RadiusStep3);
                    }
                    if (RadiusStep2 > 0)
                    {
                        Tuple<LwPolylineVertex, LwPolylineVertex, LwPolylineVertex> p2 = new Tuple<LwPolylineVertex, LwPolylineVertex, LwPolylineVertex>(point15, IsAnitClockWise ? point16 : point14, IsAnitClockWise ? point14 : point16);
                        ParamHelper.ParamToDoorHandle.InsertRCorner(vertexes, p2, HasShun, RadiusStep2);
                    }
                    if (RadiusStep1 > 0)
                    {
                        Tuple<LwPolylineVertex, LwPolylineVertex, LwPolylineVertex> p1 = new Tuple<LwPolylineVertex, LwPolylineVertex, LwPolylineVertex>(point18, IsAnitClockWise ? point19 : point17, IsAnitClockWise ? point17 : point19);
                        ParamHelper.ParamToDoorHandle.InsertRCorner(vertexes, p1, HasShun, RadiusStep1);
                    }
                    if (RadiusStep > 0)
                    {
                        Tuple<LwPolylineVertex, LwPolylineVertex, LwPolylineVertex> p4 = new Tuple<LwPolylineVertex, LwPolylineVertex, LwPolylineVertex>(point21, IsAnitClockWise ? point22 : point20, IsAnitClockWise ? point20 : point22);
                        ParamHelper.ParamToDoorHandle.InsertRCorner(vertexes, p4, HasShun, RadiusStep);
                    }
                    if (RadiusStep5 > 0)
                    {
                        Tuple<LwPolylineVertex, LwPolylineVertex, LwPolylineVertex> p5 = new Tuple<LwPolylineVertex, LwPolylineVertex, LwPolylineVertex>(point2, IsAnitClockWise ? point3 : point1, IsAnitClockWise ? point1 : point3);
                        ParamHelper.ParamToDoorHandle.InsertRCorner(vertexes, p5, HasShun, RadiusStep5);
                    }
                    if (RadiusStep4 > 0)
                    {
                        Tuple<LwPolylineVertex, LwPolylineVertex, LwPolylineVertex> p6 = new Tuple<LwPolylineVertex, LwPolylineVertex, LwPolylineVertex>(point12, IsAnitClockWise ? point13 : point11, IsAnitClockWise ? point11 : point13);
                        ParamHelper.ParamToDoorHandle.InsertRCorner(vertexes, p6, !HasShun, RadiusStep4);
                    }
                }
            }
            // Empty when the style or the param type did not match.
            return vertexes;
        }
        /// <summary>
        /// 门叶校正
        /// </summary>
        List<MachiningSpeedPoint> GetSpeedPointsClearEdge()
        {
            // The param is cast with as, so a ParamSource of another type gives null and the first
            // member access throws.
            CDoorHingeParam pa = ParamSource as CDoorHingeParam;

            OperatePlaneFlags FaceNormal = pa.Direction;
            OperatePlaneFlags curFace = pa.CurFace;
            OperatePlaneFlags CurMachiningFace = pa.CurMachiningFace;
            bool hasDefineFace = false;

            // Face0 means no machining face was set. The slot's Direction is used instead, and
            // hasDefineFace is raised; it is passed to GetCutDepthForTool when the depth step is
            // chosen.
            if (CurMachiningFace == OperatePlaneFlags.Face0)
            {
                CurMachiningFace = pa.Direction;
                hasDefineFace = true;
            }
            OperatePlaneFlags MatchSlotFace = FaceNormal;

            double ToolDiameter = Tool.Diameter;
            double halfToolDiameter = ToolDiameter / 2;
            double MoveXY = ToolDiameter * 1;

            Tuple<PanelSimpleForRotate, List<LwPolylineVertex>, dynamic> pf = null;
            // Top/bottom machining requests the YellowLine outline on Face2, side machining on
            // Face1. The same MatchSlotFace later tells GetVector3FromVertexByFaceNormal which
            // plane the points come from.
            if ((CurMachiningFace == OperatePlaneFlags.Face5 || CurMachiningFace == OperatePlaneFlags.Face6))
            {
                MatchSlotFace = OperatePlaneFlags.Face2;
                pf = GetVertexesFromParam(SpacialSlotViewVertexType.YellowLine, MatchSlotFace);
            }
            else
            {
                MatchSlotFace = OperatePlaneFlags.Face1;
                pf = GetVertexesFromParam(SpacialSlotViewVertexType.YellowLine, MatchSlotFace);
            }
            // Item2 is the outline vertex list, Item1 the panel in the outline's frame, and Item3
            // the param in that frame. The first and last vertices are extended below.
            List<LwPolylineVertex> positions1 = pf.Item2;
            Vector2 one11 = positions1[0].Position;
            Vector2 one22 = positions1[positions1.Count - 1].Position;
            // dirToMove is +Y, the side on which GetVertexesFromBackSide places the neck opening.
            // For side machining on a CurFace Face6 panel it is -Y, matching that method's Y
            // mirror.
            Vector2 dirToMove = new Vector2(0, 1);
            if (CurMachiningFace != OperatePlaneFlags.Face5 && CurMachiningFace != OperatePlaneFlags.Face6)
            {
                if (curFace == OperatePlaneFlags.Face6)
                {
                    dirToMove = new Vector2(0, -1);
                }
            }
            // Each end is pushed along dirToMove by the side-avoid distance plus the tool radius;
            // an avoid distance of 5 with a 12 mm tool moves it 11.
            MoveXY = CommonHelper.GetSideAvoidDistance(Tool, paramStation, false) + halfToolDiameter;
            Vector2 newStart = GeoMathUtil.MovePointAlongVector(one11, dirToMove, MoveXY);
            Vector2 newEnd = GeoMathUtil.MovePointAlongVector(one22, dirToMove, MoveXY);
            // Inserted at index 0 and appended, so the original outline ends become interior
            // points of the contour.
            positions1.Insert(0, new LwPolylineVertex(newStart));
            positions1.Add(new LwPolylineVertex(newEnd));
            // The extended list is converted to 3D points and, further down, made anticlockwise,
            // so the radius compensation offsets toward a consistent side.
            List<Vector3> testck = GeoMapHelper.LwPolylineToPolyline(positions1, false, true);
            PanelSimpleForRotate newPanel1 = pf.Item1;

            CDoorHingeParam camParam = pf.Item3;
            double panelThickness = newPanel1.Thickness;
            double panelMaxX = newPanel1.MaxX;
            double panelMinX = newPanel1.MinX;
            double panelMaxY = newPanel1.MaxY;
            double panelMinY = newPanel1.MinY;
            double panelLength = newPanel1.Length;
            double panelWidth = newPanel1.Width;

            if (!GeoMathUtil.IsPolygonAntiClockWise(testck))
            {
                testck.Reverse();
            }

            int toolNo = Tool.Number;
            double SafeZ = Tool.SafeDist;//mm

            double camParamMaxDepth = camParam.Depth;
            OperatePlaneFlags pmCurFace = camParam.Direction;
            OperatePlaneFlags camparamCurMachiningFace = camParam.CurMachiningFace;
            if (camparamCurMachiningFace == OperatePlaneFlags.Face0)
            {
                camparamCurMachiningFace = camParam.Direction;
            }

            OperatePlaneFlags camparamArrowFace = camParam.ArrowFace;
            List<MachiningSpeedPoint> machinePositionsResult = new List<MachiningSpeedPoint>();
            List<MachiningSpeedPoint> machinePositions = new List<MachiningSpeedPoint>(  );
            List<Vector3> positions = new List<Vector3>();
            NceCrcApi.crc_t centerPolyLineStartControlFlag = NceCrcApi.crc_t.CenterPolyLineStartControlFlagNoControl;
            // Offsets the contour by the tool radius with cutter radius compensation to get the
            // tool-centre path. An empty result leaves no machining points.
            List<Vector3> pointList1 = GeoMathUtil.PoylinePtVsDoCrc(testck, centerPolyLineStartControlFlag, ToolDiameter / 2, NceCrcApi.insert_t.On, false);

            double widthShort = camParam.WidthShort;
            double cutlength = CommonPosUtil.GetCutLengthForDiameter(ToolDiameter, paramStation.SlotToolSpacing);
            if (pointList1.Count > 0)
            {
                if (machinePositions.Count > 0)
                {
                    MachiningSpeedPoint lastPosPrev = machinePositions[machinePositions.Count - 1];
                    Vector3 lastPos = lastPosPrev.Point;
                    Vector3 crc1 = pointList1[0];
                    Vector3 crc2 = pointList1[pointList1.Count - 1];
                    if ( Vector3.Distance(lastPos, crc1) > Vector3.Distance(lastPos, crc2))
                    {
                        pointList1.Reverse();
                    }
                }
                // Every contour point is cut at Middle speed with the tool's milling speed; its Z
                // is replaced per pass below.
                pointList1.ForEach(p => machinePositions.Add(new MachiningSpeedPoint(p, SpeedType.Middle, false, Tool.MachingSpeed)));
            }
            // Depth passes: CutZTimes = ceil(Depth / step), and the last pass is clamped to the
            // full depth. For example, Depth 12 with a 5 mm step gives passes at -5, -10 and -12.
            if (machinePositions.Count > 0)
            {
                double prevMoveDistance = 0;
                double oneCutDepth = CommonPosUtil.GetCutDepthForTool(Tool, paramStation, hasDefineFace);
                // A Depth that is an exact multiple of the step has no clamped pass: Depth 10 with
                // step 5 gives -5 and -10. A Depth of 0 gives no cutting pass, leaving only the
                // final retract point.
                int CutZTimes = (int)Math.Ceiling(camParamMaxDepth / oneCutDepth);
                Vector3 moveSafeZ = new Vector3(0, 0, SafeZ);

                for (int l = 0; l < CutZTimes; l++)
                {
                    prevMoveDistance += oneCutDepth;
                    if (prevMoveDistance > camParamMaxDepth)
                    {
                        prevMoveDistance = camParamMaxDepth;
                    }
                    Vector3 zCoor = new Vector3(0, 0, -prevMoveDistance);
                    // Between passes the tool rises to SafeZ above where the previous pass ended,
                    // then travels at SafeZ to the contour start before cutting at the new depth.
                    // Both moves use SpeedType.Empty.
                    if (machinePositionsResult.Count > 0)
                    {
                        MachiningSpeedPoint oneLast = machinePositionsResult[machinePositionsResult.Count - 1];
                        Vector3 oneLastPt = oneLast.Point;
                        machinePositionsResult.Add(new MachiningSpeedPoint(new Vector3(oneLastPt.X, oneLastPt.Y, 0) + moveSafeZ, SpeedType.Empty, true, Tool.MachingSpeed));
                    }
                    machinePositionsResult.Add(new MachiningSpeedPoint(new Vector3(machinePositions[0].Point.X, machinePositions[0].Point.Y, 0) + moveSafeZ, SpeedType.Empty, true, Tool.MachingSpeed));

                    // Each contour point keeps its XY and speed type and is placed at the pass
                    // depth. Points here are marked as XYZ-ganged.
                    machinePositions.ForEach(p => machinePositionsResult.Add(new MachiningSpeedPoint(new Vector3(p.Point.X, p.Point.Y, 0) + zCoor, p.SpeedType, true, Tool.MachingSpeed)));
                }
                // A final retract to SafeZ above the last contour point ends the path.
                MachiningSpeedPoint oneLast1 = machinePositions[machinePositions.Count - 1];
                Vector3 oneLast1Pt = oneLast1.Point;
                machinePositionsResult.Add(new MachiningSpeedPoint(new Vector3(oneLast1Pt.X, oneLast1Pt.Y, 0) + moveSafeZ, SpeedType.Empty, true, Tool.MachingSpeed));
            }

            // For Face5/Face6, pass depths are negative Z relative to the cut face. Face5 adds the
            // panel thickness, so with thickness 18 a -5 pass lands at 13 and SafeZ 10 at 28.
            // Face6 negates Z instead, putting the same pass at +5 and SafeZ at -10, so the tool
            // cuts upward from the bottom face.
            Vector3 isPositiveMove = new Vector3(0, 0, 0);
            int isAntiParse = 1;
            if (camparamCurMachiningFace == OperatePlaneFlags.Face6 || camparamCurMachiningFace == OperatePlaneFlags.Face5)
            {
                if (camparamCurMachiningFace == OperatePlaneFlags.Face5)
                {
                    isPositiveMove = new Vector3(0, 0, panelThickness);
                    isAntiParse = 1;
                }
                else if (camparamCurMachiningFace == OperatePlaneFlags.Face6)
                {
                    isPositiveMove = new Vector3(0, 0, 0);
                    isAntiParse = -1;
                }

                // The mapping is applied to every point, including the SafeZ retracts, so their
                // height is mirrored the same way.
                for (int i = 0; i < machinePositionsResult.Count; ++i)
                {

                    Vector3 RealCV3 = machinePositionsResult[i].Point;
                    Vector3 newPos = new Vector3(RealCV3.X, RealCV3.Y, RealCV3.Z * isAntiParse) + isPositiveMove;
                    machinePositionsResult[i] = new MachiningSpeedPoint(newPos, machinePositionsResult[i].SpeedType, machinePositionsResult[i].CanXYZGanged, machinePositionsResult[i].MillingSpeed);
                }

                // When the slot Direction is not Face2, the points are rotated by the angle from
                // Face2 to the Direction of slotBase.ParamObj (read dynamically), and the rotated
                // list replaces the result.
                if (FaceNormal != OperatePlaneFlags.Face2)
                {
                    double rangle = RotateCommon.GetRangleFromDirection(OperatePlaneFlags.Face2, ((dynamic)this.slotBase.ParamObj).Direction);
                    var rotatedResult = RotateCommon.GetRotateAngleForMachinePoints(rangle, newPanel1, machinePositionsResult);
                    machinePositionsResult = rotatedResult.Item2;
                }

                return machinePositionsResult;
            }

            else
            {
                // Side faces: z is the cut plane, OffsetDistance in from the face's panel bound
                // (MinY for Face1, MaxY for Face2, MinX for Face3, MaxX for Face4). Any other face
                // keeps 0.
                double offsetDistan = camParam.OffsetDistance;
                List<MachiningSpeedPoint> machinePositionsfacepos = new List<MachiningSpeedPoint>();
                double z = 0;
                // This switch reads the face resolved from ParamSource, while the branch choice
                // above tested camParam's resolved face.
                switch (CurMachiningFace)
                {
                    case OperatePlaneFlags.Face1:
                        z = panelSimple.MinY + offsetDistan;
                        break;
                    case OperatePlaneFlags.Face2:
                        z = panelSimple.MaxY - offsetDistan;
                        break;
                    case OperatePlaneFlags.Face3:
                        z = panelSimple.MinX + offsetDistan;
                        break;
                    case OperatePlaneFlags.Face4:
                        z = panelSimple.MaxX - offsetDistan;
                        break;
                }

                // Each planar point and its Z depth are mapped onto the machining face by
                // GetVector3FromVertexByFaceNormal, which uses both the outline panel's bounds and
                // panelSimple's bounds. Speed type, ganged flag and milling speed carry over.
                foreach (MachiningSpeedPoint point in machinePositionsResult)
                {
                    Vector2 tempVec = new Vector2(point.Point.X, point.Point.Y);
                    Vector3 bendPoint = GeoMathUtil.GetVector3FromVertexByFaceNormal(MatchSlotFace, CurMachiningFace, z, 0, tempVec, point.Point.Z, panelMinX, panelMinY, panelMaxX, panelMaxY, panelSimple.MinX, panelSimple.MinY, panelSimple.MaxX, panelSimple.MaxY, panelWidth, panelLength);
                    machinePositionsfacepos.Add(new MachiningSpeedPoint(new Vector3(bendPoint.X, bendPoint.Y, bendPoint.Z), point.SpeedType, point.CanXYZGanged, point.MillingSpeed));
                }

                return machinePositionsfacepos;
            }
        }

        /// <summary>
        /// 门筋内切口槽
        /// </summary>
        List<MachiningSpeedPoint> GetSpeedPointsInBack()
        {
            // Builds the 2D path as skin-breaking plunges, edge-clearing lines, pocket rings and
            // the finishing contour, with an approach point put in front. It then repeats the path
            // per depth step and maps it to the machining face.
            CDoorHingeParam pa = ParamSource as CDoorHingeParam;

            OperatePlaneFlags FaceNormal = pa.Direction;
            OperatePlaneFlags curFace = pa.CurFace;
            OperatePlaneFlags CurMachiningFace = pa.CurMachiningFace;
            OperatePlaneFlags MatchSlotFace = FaceNormal;
            bool hasDefineFace = false;

            // As in GetSpeedPointsClearEdge, Face0 falls back to Direction and raises
            // hasDefineFace for the depth step.
            if (CurMachiningFace == OperatePlaneFlags.Face0)
            {
                CurMachiningFace = pa.Direction;
                hasDefineFace = true;
            }
            // Face2 outline for top/bottom machining, Face1 for side machining, as in
            // GetSpeedPointsClearEdge.
            Tuple<PanelSimpleForRotate, List<LwPolylineVertex>, dynamic> pf = null;
            if ((CurMachiningFace == OperatePlaneFlags.Face5 || CurMachiningFace == OperatePlaneFlags.Face6))
            {
                MatchSlotFace = OperatePlaneFlags.Face2;
                pf = GetVertexesFromParam(SpacialSlotViewVertexType.YellowLine, MatchSlotFace);
            }
            else
            {
                MatchSlotFace = OperatePlaneFlags.Face1;
                pf = GetVertexesFromParam(SpacialSlotViewVertexType.YellowLine, MatchSlotFace);
            }
            List<LwPolylineVertex> positions1 = pf.Item2;
            // The outline is closed by appending a copy of its first point, so the contour and
            // ring offsets below work on a closed loop.
            List<Vector3> testck = GeoMapHelper.LwPolylineToPolyline(pf.Item2, false, true);
            testck.Add(new Vector3(testck[0].X, testck[0].Y, testck[0].Z));
            PanelSimpleForRotate newPanel1 = pf.Item1;

            CDoorHingeParam camParam = pf.Item3;
            double ToolDiameter = Tool.Diameter;
            double halfToolDiameter = Tool.Diameter / 2;

            // newStart and newEnd move the two outline ends toward each other by the tool radius
            // each. For example, ends 40 apart with a 12 mm tool leave the two centres 28 apart.
            Vector2 dirToLine = GeoMathUtil.GetVectorFromPoints(positions1[0].Position, positions1[positions1.Count - 1].Position);
            Vector2 newStart = GeoMathUtil.MovePointAlongVector(positions1[0].Position, dirToLine, halfToolDiameter);
            Vector2 newEnd = GeoMathUtil.MovePointAlongVector(positions1[positions1.Count - 1].Position, -dirToLine, halfToolDiameter);

            Vector2 dirToMove = new Vector2(0, 1);
            if (CurMachiningFace != OperatePlaneFlags.Face5 && CurMachiningFace != OperatePlaneFlags.Face6)
            {
                if (curFace == OperatePlaneFlags.Face6)
                {
                    dirToMove = new Vector2(0, -1);
                }
            }
            double panelThickness = newPanel1.Thickness;
            double panelMaxX = newPanel1.MaxX;
            double panelMinX = newPanel1.MinX;
            double panelMaxY = newPanel1.MaxY;
            double panelMinY = newPanel1.MinY;
            double panelLength = newPanel1.Length;
            double panelWidth = newPanel1.Width;

            // Made anticlockwise after closing, so the radius compensation and ring offsets below
            // use a consistent side.
            if (!GeoMathUtil.IsPolygonAntiClockWise(testck))
            {
                testck.Reverse();
            }
            double MoveXY = ToolDiameter;
            int toolNo = Tool.Number;
            double SafeZ = Tool.SafeDist;//mm
            Vector3 moveSafeZ = new Vector3(0, 0, SafeZ);
            double camParamMaxDepth = camParam.Depth;
            OperatePlaneFlags pmCurFace = camParam.Direction;
            OperatePlaneFlags camparamCurMachiningFace = camParam.CurMachiningFace;
            if (camparamCurMachiningFace == OperatePlaneFlags.Face0)
            {
                camparamCurMachiningFace = camParam.Direction;
            }

            OperatePlaneFlags camparamArrowFace = camParam.ArrowFace;

            // movedOutLinePoint1/2 are those centres shifted outward by one more tool radius; skin
            // breaking and edge clearing are measured from them. approachPoint1/2 go out by the
            // side-avoid distance plus the radius instead and serve as the entry point.
            double moveForFirstPtCenter = halfToolDiameter ;
            Vector2 movedOutLinePoint1 = GeoMathUtil.MovePointAlongVector(newStart, dirToMove, moveForFirstPtCenter);
            Vector2 movedOutLinePoint2 = GeoMathUtil.MovePointAlongVector(newEnd, dirToMove, moveForFirstPtCenter);
            NceCrcApi.crc_t centerPolyLineStartControlFlag = NceCrcApi.crc_t.CenterPolyLineStartControlFlagNoControl;
            MoveXY = CommonHelper.GetSideAvoidDistance(Tool, paramStation, false) + halfToolDiameter;
            Vector2 approachPoint1 = GeoMathUtil.MovePointAlongVector(newStart, dirToMove, MoveXY);
            Vector2 approachPoint2 = GeoMathUtil.MovePointAlongVector(newEnd, dirToMove, MoveXY);
            double widthShort = camParam.WidthShort;
            // Skin-breaking length: with allowBig it is BrokenSkinThickness whenever that is
            // positive. A value of 0.1 or less falls back to the tool radius, and the length is
            // capped at Width + WidthShort. For example, a 12 mm tool with no skin thickness gives
            // 6; thickness 40 with Width 20 and WidthShort 10 gives 30.
            double brokenLength = GetHingeStepBrokenLen(camParam, Tool, paramStation, true);
            if (brokenLength <= 0.1)
            {
                brokenLength = halfToolDiameter;
            }
            if (brokenLength > camParam.Width + camParam.WidthShort)
            {
                brokenLength = camParam.Width + camParam.WidthShort;
            }
            // cutlength is the sideways step between neighbouring clearing passes, taken from the
            // tool diameter and the station's SlotToolSpacing.
            double cutlength = CommonPosUtil.GetCutLengthForDiameter(ToolDiameter, paramStation.SlotToolSpacing);

            List<MachiningSpeedPoint> brokenPoints = new List<MachiningSpeedPoint>();
            // At the first end the tool moves in by brokenLength at LightForCut and
            // BrokenSkinSpeed, then back out. It then travels to the second end and moves in once
            // more, so the list ends at that inner point and later moves continue from there.
            if (brokenLength > 0)
            {
                // newPos1 and newPos2 lie brokenLength inward, against dirToMove, from the two
                // outer centres.
                Vector2 newPos1 = GeoMathUtil.MovePointAlongVector(movedOutLinePoint1, -dirToMove, brokenLength);
                Vector2 newPos2 = GeoMathUtil.MovePointAlongVector(movedOutLinePoint2, -dirToMove, brokenLength);

                brokenPoints.Add(new MachiningSpeedPoint(new Vector3(movedOutLinePoint1.X, movedOutLinePoint1.Y, 0), SpeedType.Empty, false, 0));
                brokenPoints.Add(new MachiningSpeedPoint(new Vector3(newPos1.X, newPos1.Y, 0), SpeedType.LightForCut, false, camParam.BrokenSkinSpeed));
                brokenPoints.Add(new MachiningSpeedPoint(new Vector3(movedOutLinePoint1.X, movedOutLinePoint1.Y, 0), SpeedType.Empty, false, Tool.MachingSpeed));

                brokenPoints.Add(new MachiningSpeedPoint(new Vector3(movedOutLinePoint2.X, movedOutLinePoint2.Y, 0), SpeedType.Empty, false, Tool.MachingSpeed));
                brokenPoints.Add(new MachiningSpeedPoint(new Vector3(newPos2.X, newPos2.Y, 0), SpeedType.LightForCut, false, camParam.BrokenSkinSpeed));
            }

            //清边
            int sideInt = 0;
            // cleanLoopTime caps edge clearing at 20 lines.
            double cleanLoopTime = 20;
            double clearLength = 0;
            List<List<MachiningSpeedPoint>> pointSpeedOutList = new List<List<MachiningSpeedPoint>>();
            // Edge clearing runs only for a positive ClearEdgeThickness. sideInt stays 0, letting
            // each line start at whichever end is nearer, unless CleanEdgeDirection is 1 or 2.
            // Those values map to sideInt 1 or 2, chosen from MatchSlotFace and from which outer
            // centre has the smaller X.
            if (camParam.ClearEdgeThickness > 0)
            {
                // For example, CleanEdgeDirection 1 on Face2 with movedOutLinePoint1 left of
                // movedOutLinePoint2 gives 2, and the same ends on Face1 give 1.
                if (camParam.CleanEdgeDirection == 1)
                {
                    if(MatchSlotFace== OperatePlaneFlags.Face2)
                    {
                        if(movedOutLinePoint1.X<movedOutLinePoint2.X)
                        {
                            sideInt = 2;
                        }
                        else
                        {
                            sideInt = 1;
                        }
                    }
                    else if(MatchSlotFace == OperatePlaneFlags.Face1)
                    {
                        if (movedOutLinePoint1.X < movedOutLinePoint2.X)
                        {
                            sideInt = 1;
                        }
                        else
                        {
                            sideInt = 2;
                        }
                    }
                }
                else if (camParam.CleanEdgeDirection == 2)
                {
                    if (MatchSlotFace == OperatePlaneFlags.Face2)
                    {
                        if (movedOutLinePoint1.X < movedOutLinePoint2.X)
                        {
                            sideInt = 1;
                        }
                        else
                        {
                            sideInt = 2;
                        }
                    }
                    else if (MatchSlotFace == OperatePlaneFlags.Face1)
                    {
                        if (movedOutLinePoint1.X < movedOutLinePoint2.X)
                        {
                            sideInt = 2;
                        }
                        else
                        {
                            sideInt = 1;
                        }
                    }
                }

                // Each loop adds a two-point line across the slot, moved inward from the outer
                // centres by a clearLength that grows by cutlength and is clamped to
                // ClearEdgeThickness. Cutlength 4 with thickness 10 gives lines at 4, 8 and 10,
                // then stops. If cutlength is too small to reach the thickness, the 20-line cap
                // ends the loop first.
                while (cleanLoopTime > 0)
                {
                    cleanLoopTime--;
                    List<MachiningSpeedPoint> onePointSpeedList = new List<MachiningSpeedPoint>();
                    clearLength = clearLength + cutlength;
                    if (clearLength > camParam.ClearEdgeThickness)
                        clearLength = camParam.ClearEdgeThickness;
                    // Both ends move by the same clearLength, so each line is parallel to the
                    // segment between the outer centres.
                    Vector2 newCleanPos = GeoMathUtil.MovePointAlongVector(movedOutLinePoint1, -dirToMove, clearLength);
                    Vector2 newCleanPos1 = GeoMathUtil.MovePointAlongVector(movedOutLinePoint2, -dirToMove, clearLength);
                    onePointSpeedList.Add(new MachiningSpeedPoint(new Vector3(newCleanPos.X, newCleanPos.Y, 0), SpeedType.LightLatheCut, false, camParam.ClearEdgeSpeed));
                    onePointSpeedList.Add(new MachiningSpeedPoint(new Vector3(newCleanPos1.X, newCleanPos1.Y, 0), SpeedType.LightLatheCut, false, camParam.ClearEdgeSpeed));
                    pointSpeedOutList.Add(onePointSpeedList);
                    if (clearLength >= camParam.ClearEdgeThickness)
                    {
                        break;
                    }
                }
            }

            // Contour of the pocket at tool radius. bValid reports whether the compensation
            // succeeded, and invalidArea receives the tool-centre loop, which is also cut last as
            // the finishing contour.
            List<Vector3> invalidArea = new List<Vector3>();
            bool bValid =GeoMathUtil.PoylinePtVsDoCrcJudgeException(testck, ref invalidArea, centerPolyLineStartControlFlag, ToolDiameter / 2, NceCrcApi.insert_t.On);
            List<Vector3> invalidArea1 = invalidArea;
            List<List<Vector3>> positions = new List<List<Vector3>>();
            List<Vector3> outPutList = new List<Vector3>();

            // Pocket rings step by cutlength / 2, less clearOffset. excuteCleaner estimates the
            // width still uncleared, starting from the outline's Y span minus the tool diameter.
            // For example, span 30, tool 10 and cutlength 8 give 20, then 12, 4 and -4, so at most
            // three rings are built.
            double startClearLength = cutlength / 2;
            double clearLength1 = startClearLength;
            int cleanLoopTime1 = 100;
            // This is the Y span of the closed outline, used only for the width estimate.
            double maxY = testck.Select(p => p.Y).Max();
            double minY = testck.Select(p => p.Y).Min();
            double OutSourceInX = (maxY - minY) - ToolDiameter;
            double excuteCleaner = OutSourceInX;
            if (bValid)
            {
                double clearOffset = 0;
                double minXCurVer = 0;
                double maxXCurVer = 0;
                double minYCurVer = 0;
                double maxYCurVer = 0;
                // Stops after 100 rings, when the current loop has two points or fewer, or when
                // excuteCleaner drops to 0.1 or less.
                while (cleanLoopTime1 > 0 && invalidArea1.Count > 2 && excuteCleaner > 0.1)
                {
                    cleanLoopTime1--;
                    // clearOffset is 0 on the first attempt and 0.1 after a restart.
                    clearLength1 = startClearLength - clearOffset;
                    minXCurVer = invalidArea1.Select(p => p.X).Min();
                    maxXCurVer = invalidArea1.Select(p => p.X).Max();
                    minYCurVer = invalidArea1.Select(p => p.Y).Min();
                    maxYCurVer = invalidArea1.Select(p => p.Y).Max();
                    // Offsets the current loop by clearLength1; the bounds taken just before are
                    // what the result is checked against below.
                    bool crcSucceeded = GeoMathUtil.PoylinePtVsDoCrcJudgeException(invalidArea1, ref outPutList, centerPolyLineStartControlFlag, clearLength1, NceCrcApi.insert_t.On);
                    if (!crcSucceeded)
                    {
                        // If the offset fails, one ring is tried on the loop's bounding rectangle
                        // with a step just under half the remaining width; excuteCleaner 4 gives
                        // 1.999. If that step is not above 0.001, the rectangle is skipped and
                        // clearing stops.
                        clearLength1 = excuteCleaner * 0.5 - 0.001;
                        if (clearLength1 > 0.001)
                        {
                            // The rectangle is closed by repeating its first corner.
                            List<Vector3> boundRect = new List<Vector3>()
                            {
                                new Vector3(minXCurVer, minYCurVer, 0),
                                new Vector3(maxXCurVer, minYCurVer, 0),
                                new Vector3(maxXCurVer, maxYCurVer, 0),
                                new Vector3(minXCurVer, maxYCurVer, 0),
                                new Vector3(minXCurVer, minYCurVer, 0)
                            };
                            crcSucceeded = GeoMathUtil.PoylinePtVsDoCrcJudgeException(boundRect, ref outPutList, centerPolyLineStartControlFlag, clearLength1, NceCrcApi.insert_t.On);
                        }
                    }
                    // Any offset failure, including the rectangle fallback, ends clearing and
                    // keeps the rings accepted so far.
                    if (!crcSucceeded)
                        break;
                    // The ring used up clearLength1 on each side of the width.
                    excuteCleaner -= clearLength1 * 2;
                    // A three-point result whose first and last points coincide within 0.00005 is
                    // a degenerate closed loop; its repeated end point is dropped.
                    if (outPutList.Count == 3 && Vector3.Equals(outPutList[0], outPutList[outPutList.Count - 1], 0.00005))
                        outPutList.RemoveAt(outPutList.Count - 1);
                    double minOutPutX = outPutList.Select(p => p.X).Min();
                    double maxOutPutX = outPutList.Select(p => p.X).Max();
                    double minOutPutY = outPutList.Select(p => p.Y).Min();
                    double maxOutPutY = outPutList.Select(p => p.Y).Max();
                    // A ring reaching outside the previous loop's bounding box is treated as a
                    // failed offset. The first time, clearing restarts from the tool-radius
                    // contour with every step 0.1 smaller, and all rings built so far are
                    // discarded.
                    if (minOutPutX < minXCurVer || maxOutPutX > maxXCurVer || minOutPutY < minYCurVer || maxOutPutY > maxYCurVer)
                    {
                        // The reduced step is tried only once; if that also inverts, clearing
                        // stops with the rings built so far.
                        if (clearOffset > 0)
                            break;
                        // The ring counter and the remaining width are reset along with the step.
                        clearOffset = 0.1;
                        cleanLoopTime1 = 100;
                        excuteCleaner = OutSourceInX;
                        invalidArea1 = invalidArea;
                        positions.Clear();
                    }
                    else
                    {
                        // An accepted ring becomes the loop the next offset starts from.
                        invalidArea1 = outPutList;
                        positions.Add(outPutList);
                    }
                }
                // Each ring lies within the previous one's bounds, so reversing puts the innermost
                // ring first and the cutting works outward toward the finishing contour.
                positions.Reverse();
            }
            else
            {
                // When compensation at tool radius fails, no finishing contour is kept.
                // GetDistanceXYAndMaxMinInner supplies a single inner path instead, and if that is
                // empty a CamException is raised whose message ends with
                // ToolsDiameterBigPositionError.
                double distanceY = 0;
                double distanceX = 0;
                invalidArea.Clear();
                List<Vector3> innerPoints = new List<Vector3>();
                DeviceHelper.GetDistanceXYAndMaxMinInner(paramStation, testck, innerPoints, ToolDiameter, ref distanceX, ref distanceY);
                if (innerPoints.Count > 0)
                {
                    positions.Add(innerPoints);
                }
                else
                {
                    throw new CamException(Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\nToolsDiameterBigPositionError", string.Empty);
                }
            }

            // The 2D path is assembled as skin-breaking points, clearing lines, pocket rings, then
            // the finishing contour; the approach point is prepended afterwards.
            List<MachiningSpeedPoint> machinePositions = new List<MachiningSpeedPoint>();
            machinePositions.AddRange(brokenPoints);
            // Clearing lines are added only when edge clearing produced any.
            if (pointSpeedOutList.Count > 0)
            {
                int pointIndex = 0;
                foreach (List<MachiningSpeedPoint> onePointSpeedList in pointSpeedOutList)
                {
                    // Lines are only reordered once the path already holds a point, so with no
                    // skin-breaking points the first line keeps its order. For sideInt 0, a line
                    // is reversed when its far end is nearer the current position, giving a
                    // back-and-forth pattern.
                    if (machinePositions.Count > 0)
                    {
                        if (sideInt == 0)
                        {
                            Vector3 lastPos = machinePositions[machinePositions.Count - 1].Point;
                            Vector3 firstPos = onePointSpeedList[0].Point;
                            Vector3 endPos = onePointSpeedList[onePointSpeedList.Count - 1].Point;
                            if (Vector3.Distance(lastPos, firstPos) > Vector3.Distance(lastPos, endPos))
                            {
                                onePointSpeedList.Reverse();
                            }
                        }
                        else if (sideInt == 1)
                        {
                            // sideInt 1 always reverses and 2 never does, so every line is cut in
                            // the same direction.
                            onePointSpeedList.Reverse();
                        }
                        // For a fixed direction the tool first travels at Light speed to the
                        // nearer outer centre. If the line's start is nearer the other outer
                        // centre, it crosses to that one too before moving onto the line start; on
                        // equal distances no second point is added.
                        if (sideInt == 1 || sideInt == 2)
                        {
                            Vector3 lastPos = machinePositions[machinePositions.Count - 1].Point;
                            Vector3 sidePos1 = new Vector3(movedOutLinePoint1.X, movedOutLinePoint1.Y, lastPos.Z);
                            Vector3 sidePos2 = new Vector3(movedOutLinePoint2.X, movedOutLinePoint2.Y, lastPos.Z);
                            bool nearSide2 = true;
                            if (Vector3.Distance(lastPos, sidePos1) > Vector3.Distance(lastPos, sidePos2))
                            {
                                nearSide2 = true;
                                machinePositions.Add(new MachiningSpeedPoint(new Vector3(sidePos2.X, sidePos2.Y, 0), SpeedType.Light, false, Tool.MachingSpeed));
                            }
                            else
                            {
                                nearSide2 = false;
                                machinePositions.Add(new MachiningSpeedPoint(new Vector3(sidePos1.X, sidePos1.Y, 0), SpeedType.Light, false, Tool.MachingSpeed));
                            }
                            Vector3 firstPos = onePointSpeedList[0].Point;
                            if (Vector3.Distance(firstPos, sidePos1) > Vector3.Distance(firstPos, sidePos2) && !nearSide2)
                            {
                                machinePositions.Add(new MachiningSpeedPoint(new Vector3(sidePos2.X, sidePos2.Y, 0), SpeedType.Light, false, Tool.MachingSpeed));
                            }
                            else if (Vector3.Distance(firstPos, sidePos1) < Vector3.Distance(firstPos, sidePos2))
                            {
                                if (nearSide2)
                                {
                                    machinePositions.Add(new MachiningSpeedPoint(new Vector3(sidePos1.X, sidePos1.Y, 0), SpeedType.Light, false, Tool.MachingSpeed));
                                }
                            }
                        }
                    }
                    // pointIndex counts points across all lines, so the second test below matches
                    // only the very first clearing point.
                    for (int i = 0; i < onePointSpeedList.Count; pointIndex++, i++)
                    {
                        // The first point of a fixed-direction line becomes a Light positioning
                        // move at tool speed; the remaining points keep LightLatheCut at
                        // ClearEdgeSpeed.
                        if (i == 0 && (sideInt == 1 || sideInt == 2))
                        {
                            machinePositions.Add(new MachiningSpeedPoint(onePointSpeedList[i].Point, SpeedType.Light, false, Tool.MachingSpeed));
                            continue;
                        }
                        if (i == 0 && pointIndex == 0)
                        {
                            machinePositions.Add(new MachiningSpeedPoint(onePointSpeedList[i].Point, SpeedType.Light, false, Tool.MachingSpeed));
                        }
                        else
                        {
                            machinePositions.Add(onePointSpeedList[i]);
                        }
                    }
                }
            }

            // Before the first ring the tool rises to SafeZ above the last point and moves above
            // the ring start; these LatheRisePoint points carry speed 0.
            for (int j = 0; j < positions.Count; j++)
            {
                List<Vector3> onePositions = positions[j];
                if (j == 0)
                {
                    if (machinePositions.Count > 0)
                    {
                        Vector3 lastOutPt = machinePositions[machinePositions.Count - 1].Point;
                        machinePositions.Add(new MachiningSpeedPoint(new Vector3(lastOutPt.X, lastOutPt.Y, 0) + moveSafeZ, SpeedType.LatheRisePoint, false, 0));
                    }
                    machinePositions.Add(new MachiningSpeedPoint(new Vector3(onePositions[0].X, onePositions[0].Y, 0) + moveSafeZ, SpeedType.LatheRisePoint, false, 0));
                }
                // Each ring is reversed when its end is nearer the previous point; for the first
                // ring that point is the SafeZ point above its own start. Ring points are cut at
                // Middle speed.
                if (machinePositions.Count > 0)
                {
                    Vector3 prev = machinePositions[machinePositions.Count - 1].Point;
                    Vector3 next = onePositions[0];
                    Vector3 end = onePositions[onePositions.Count - 1];
                    if (Vector3.Distance(prev, next) > Vector3.Distance(prev, end))
                    {
                        onePositions.Reverse();
                    }
                }
                onePositions.ForEach(p => machinePositions.Add(new MachiningSpeedPoint(p, SpeedType.Middle, false, Tool.MachingSpeed)));
            }
            // The finishing contour follows the same nearest-end rule; it is empty when
            // compensation failed above.
            if (invalidArea.Count > 0)
            {
                if (machinePositions.Count > 0)
                {
                    Vector3 prev = machinePositions[machinePositions.Count - 1].Point;
                    Vector3 first = invalidArea[0];
                    Vector3 end = invalidArea[invalidArea.Count - 1];
                    if (Vector3.Distance(prev, first) > Vector3.Distance(prev, end))
                    {
                        invalidArea.Reverse();
                    }
                }
                invalidArea.ForEach(p => machinePositions.Add(new MachiningSpeedPoint(p, SpeedType.Middle, false, Tool.MachingSpeed)));
            }
            // Prepends whichever approach point is nearer the first path point as an Empty move,
            // so the path begins beyond the outline end by the side-avoid distance.
            if (machinePositions.Count > 0)
            {
                var oneFist = machinePositions[0];
                Vector3 firstPointUp = new Vector3(approachPoint1.X, approachPoint1.Y, 0);
                Vector3 firstPointDown = new Vector3(approachPoint2.X, approachPoint2.Y, 0);
                if (Vector3.Distance(oneFist.Point, firstPointUp) > Vector3.Distance(oneFist.Point, firstPointDown))
                {
                    machinePositions.Insert(0, new MachiningSpeedPoint(new Vector3(firstPointDown.X, firstPointDown.Y, 0), SpeedType.Empty, false, Tool.MachingSpeed));
                }
                else
                {
                    machinePositions.Insert(0, new MachiningSpeedPoint(new Vector3(firstPointUp.X, firstPointUp.Y, 0), SpeedType.Empty, false, Tool.MachingSpeed));
                }
            }

            // Depth passes work as in GetSpeedPointsClearEdge (Depth 12 with step 5 gives -5, -10
            // and -12). LatheRisePoint entries are copied unchanged so they stay at SafeZ, while
            // every other point is lowered by the pass depth and keeps its own speed type and
            // speed. CanXYZGanged is false throughout.
            List<MachiningSpeedPoint> machinePositionsResult = new List<MachiningSpeedPoint>();
            if (machinePositions.Count > 0)
            {
                double prevMoveDistance = 0;
                double oneCutDepth = CommonPosUtil.GetCutDepthForTool(Tool, paramStation, hasDefineFace);
                int CutZTimes = (int)Math.Ceiling(camParamMaxDepth / oneCutDepth);


                for (int l = 0; l < CutZTimes; l++)
                {
                    prevMoveDistance += oneCutDepth;
                    if (prevMoveDistance > camParamMaxDepth)
                    {
                        prevMoveDistance = camParamMaxDepth;
                    }
                    Vector3 zCoor = new Vector3(0, 0, -prevMoveDistance);
                    // Each later pass starts with a LatheRisePoint above the last emitted point,
                    // then one above the first path point, which is the approach point.
                    if (machinePositionsResult.Count > 0)
                    {
                        MachiningSpeedPoint oneLast = machinePositionsResult[machinePositionsResult.Count - 1];
                        Vector3 oneLastPt = oneLast.Point;
                        machinePositionsResult.Add(new MachiningSpeedPoint(new Vector3(oneLastPt.X, oneLastPt.Y, 0) + moveSafeZ, SpeedType.LatheRisePoint, false, 0));
                    }
                    machinePositionsResult.Add(new MachiningSpeedPoint(new Vector3(machinePositions[0].Point.X, machinePositions[0].Point.Y, 0) + moveSafeZ, SpeedType.LatheRisePoint, false, 0));

                    machinePositions.ForEach(p =>
                    {
                        if (p.SpeedType == SpeedType.LatheRisePoint)
                        {
                            machinePositionsResult.Add(p);
                        }
                        else
                        {
                            machinePositionsResult.Add(new MachiningSpeedPoint(p.Point + zCoor, p.SpeedType, false, p.MillingSpeed));
                        }
                    });

                }
                // A final retract to SafeZ above the last path point ends the path.
                MachiningSpeedPoint oneLast1 = machinePositions[machinePositions.Count - 1];
                Vector3 oneLast1Pt = oneLast1.Point;
                machinePositionsResult.Add(new MachiningSpeedPoint(new Vector3(oneLast1Pt.X, oneLast1Pt.Y, 0) + moveSafeZ, SpeedType.LatheRisePoint, false, 0));
            }


            // Face mapping is the same as in GetSpeedPointsClearEdge: Face5 shifts Z up by the
            // thickness, Face6 negates it, and directions other than Face2 are rotated. Side faces
            // are bent onto the plane OffsetDistance in from the face.
            Vector3 isPositiveMove = new Vector3(0, 0, 0);
            int isAntiParse = 1;
            if (camparamCurMachiningFace == OperatePlaneFlags.Face6 || camparamCurMachiningFace == OperatePlaneFlags.Face5)
            {
                if (camparamCurMachiningFace == OperatePlaneFlags.Face5)
                {
                    isPositiveMove = new Vector3(0, 0, panelThickness);
                    isAntiParse = 1;
                }
                else if (camparamCurMachiningFace == OperatePlaneFlags.Face6)
                {
                    isPositiveMove = new Vector3(0, 0, 0);
                    isAntiParse = -1;
                }

                // Every point is mapped, including the SafeZ rises, which end up SafeZ outside the
                // cut face.
                for (int i = 0; i < machinePositionsResult.Count; ++i)
                {

                    Vector3 RealCV3 = machinePositionsResult[i].Point;
                    Vector3 newPos = new Vector3(RealCV3.X, RealCV3.Y, RealCV3.Z * isAntiParse) + isPositiveMove;
                    machinePositionsResult[i] = new MachiningSpeedPoint(newPos, machinePositionsResult[i].SpeedType, machinePositionsResult[i].CanXYZGanged, machinePositionsResult[i].MillingSpeed);
                }
                if (FaceNormal != OperatePlaneFlags.Face2)
                {
                    double rangle = RotateCommon.GetRangleFromDirection(OperatePlaneFlags.Face2, ((dynamic)this.slotBase.ParamObj).Direction);
                    var rotatedResult = RotateCommon.GetRotateAngleForMachinePoints(rangle, newPanel1, machinePositionsResult);
                    machinePositionsResult = rotatedResult.Item2;
                }
                return machinePositionsResult;
            }

            else
            {
                double offsetDistan = camParam.OffsetDistance;
                List<MachiningSpeedPoint> machinePositionsfacepos = new List<MachiningSpeedPoint>();
                double z = 0;
                // As before, this switch reads the face resolved from ParamSource, not camParam's.
                switch (CurMachiningFace)
                {
                    case OperatePlaneFlags.Face1:
                        z = panelSimple.MinY + offsetDistan;
                        break;
                    case OperatePlaneFlags.Face2:
                        z = panelSimple.MaxY - offsetDistan;
                        break;
                    case OperatePlaneFlags.Face3:
                        z = panelSimple.MinX + offsetDistan;
                        break;
                    case OperatePlaneFlags.Face4:
                        z = panelSimple.MaxX - offsetDistan;
                        break;
                }

                foreach (MachiningSpeedPoint point in machinePositionsResult)
                {
                    Vector2 tempVec = new Vector2(point.Point.X, point.Point.Y);
                    Vector3 bendPoint = GeoMathUtil.GetVector3FromVertexByFaceNormal(MatchSlotFace, CurMachiningFace, z, 0, tempVec, point.Point.Z, panelMinX, panelMinY, panelMaxX, panelMaxY,
                        panelSimple.MinX, panelSimple.MinY, panelSimple.MaxX, panelSimple.MaxY, panelWidth, panelLength);
                    machinePositionsfacepos.Add(new MachiningSpeedPoint(new Vector3(bendPoint.X, bendPoint.Y, bendPoint.Z), point.SpeedType, point.CanXYZGanged, point.MillingSpeed));
                }

                return machinePositionsfacepos;
            }
        }

        /// <summary>
        /// Returns BrokenSkinThickness when it is positive and below the tool radius, or above the
        /// radius when allowBig is set; otherwise the radius. It returns 0 when no thickness is
        /// set. With a 12 mm tool, 4 gives 4; 9 gives 9 with allowBig and 6 without; 6 gives 6
        /// either way.
        /// </summary>
        private static double GetHingeStepBrokenLen(CDoorHingeParam camParam, CTool tool, GlobalProcessParamUtil paramStation,bool allowBig=false)
        {
            // Zero or negative BrokenSkinThickness means no skin breaking was requested;
            // GetSpeedPointsInBack then substitutes the tool radius.
            if (camParam.BrokenSkinThickness > 0)
            {
                if (camParam.BrokenSkinThickness < tool.Diameter / 2 )
                {
                    return camParam.BrokenSkinThickness;
                }
                else if (allowBig && camParam.BrokenSkinThickness > tool.Diameter / 2)
                {
                    return camParam.BrokenSkinThickness;
                }
                else
                {
                    // Reached when the thickness equals the radius, or exceeds it without
                    // allowBig.
                    return tool.Diameter / 2;
                }
            }
            return 0;
        }

    }
}
