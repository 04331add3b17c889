/*
 * Turns a door hinge-slot parameter set into a stepped slot outline and then into ordered
 * machining points with speed types. GetMachingPoints picks a generator by machineStyle.
 * GetSpeedPointsClearEdge follows only the tool-radius offset of the open outline.
 * GetSpeedPointsInBack pre-drills both ends of the opening, cuts optional clear-edge strips,
 * clears the pocket in offset rings and finishes on the contour. GetVertexesFromBackSide computes
 * the outline with six optional corner radii, which are dropped or given room when they do not
 * fit, and keeps it anticlockwise. Both generators take their outline and panel from
 * GetVertexesFromParam, build one XY path at Z 0, replay it at stepped depths with safe-height
 * lifts, then mirror Z for top or bottom machining or map each point onto a side face.
 */
using netCore.Model;
using netCore.netMap;
using netCore.ParamHelper;
using netCore.RotatePanel;
using netCore.Util;
using netDxf;
using netDxf.Entities;
using netG;
using netHole;
using netModel;
using netModel.Enum;
using netToolLib;
using NceCrcHelper;
using static NceCrcHelper.NceCrcApi;
using System;
using System.Collections.Generic;
using System.Linq;
using Obledex.Phoenix.Localization;

namespace netCore.MachinePoints.SpecialSlot
{
    /// <summary>
    /// Point generator for a stepped hinge slot: a neck L1 long and W1 deep opening from the panel
    /// edge line, leading into a chamber L long and W deep, with up to six rounded corners. It
    /// relies on inherited state such as machineStyle, ParamSource, Tool, paramStation,
    /// AdvanceEnable, AdvanceSetting, panelSimple and slotBase.
    /// </summary>
    public class SpecialSlotHingeStepPos : BaseSpecialSlotPos
    {
        /// <summary>
        /// Dispatches on machineStyle. Only the two double-sided hinge styles produce points; any
        /// other style returns null rather than an empty list, so callers must check for null.
        /// </summary>
        public override List<MachiningSpeedPoint> GetMachingPoints()
        {
            if (machineStyle == MachineStyleEnum.双面机铰链槽加工内侧高速加工)
            {
                // The high-speed inner style only follows the offset contour at each depth, with
                // no pre-drilling, strips or pocket rings.
                return GetSpeedPointsClearEdge();
            }
            if (machineStyle == MachineStyleEnum.双面机铰链槽加工从内到外)
            {
                // The inside-to-outside style adds pre-drilling, clear-edge strips and concentric
                // pocket rings before the final contour pass.
                return GetSpeedPointsInBack();
            }

            return null;
        }

        /// <summary>
        /// 获取背面轮廓坐标集合【用于背面的指形铣锁槽和铰链槽加工】
        /// </summary>
        /// <returns></returns>
        public override List<LwPolylineVertex> GetVertexesFromBackSide(PanelSimpleForRotate tempPanel, dynamic tempParam, SpacialSlotViewVertexType VertexType, OperatePlaneFlags targetFace = OperatePlaneFlags.顶面)
        {
            // Stays empty, and is returned empty, when the style is neither hinge style or
            // tempParam is not a CDoorHingeParam.
            List<LwPolylineVertex> resultList = new List<LwPolylineVertex>();
            if (machineStyle == MachineStyleEnum.双面机铰链槽加工从内到外 || machineStyle == MachineStyleEnum.双面机铰链槽加工内侧高速加工)
            {
                CDoorHingeParam camHingeParam = tempParam as CDoorHingeParam;
                if (camHingeParam != null)
                {
                    // Bounds of the rotated panel. In the 上面/下面 branch the slot is placed along X
                    // from maxX or minX, and the neck hangs down from maxY.
                    double maxX = tempPanel.MaxX;
                    double minX = tempPanel.MinX;
                    double maxY = tempPanel.MaxY;
                    double minY = tempPanel.MinY;
                    double PanelLength = tempPanel.Length;
                    // c03 to c24 are the outline points. A rounded corner uses three of them: the
                    // point before the corner, the sharp corner itself, and the point after it.
                    // c04 and c06 are the single points used when a neck corner stays square. A
                    // vertex that the chosen branch never assigns keeps its default-constructed
                    // value.
                    LwPolylineVertex c03 = new LwPolylineVertex();
                    LwPolylineVertex c04 = new LwPolylineVertex();
                    LwPolylineVertex c05 = new LwPolylineVertex();
                    LwPolylineVertex c06 = new LwPolylineVertex();
                    LwPolylineVertex c07 = new LwPolylineVertex();
                    LwPolylineVertex c08 = new LwPolylineVertex();
                    LwPolylineVertex c09 = new LwPolylineVertex();
                    LwPolylineVertex c10 = new LwPolylineVertex();
                    LwPolylineVertex c11 = new LwPolylineVertex();
                    LwPolylineVertex c12 = new LwPolylineVertex();
                    LwPolylineVertex c13 = new LwPolylineVertex();
                    LwPolylineVertex c14 = new LwPolylineVertex();
                    LwPolylineVertex c15 = new LwPolylineVertex();
                    LwPolylineVertex c16 = new LwPolylineVertex();
                    LwPolylineVertex c17 = new LwPolylineVertex();
                    LwPolylineVertex c18 = new LwPolylineVertex();
                    LwPolylineVertex c19 = new LwPolylineVertex();
                    LwPolylineVertex c20 = new LwPolylineVertex();
                    LwPolylineVertex c21 = new LwPolylineVertex();
                    LwPolylineVertex c22 = new LwPolylineVertex();
                    LwPolylineVertex c23 = new LwPolylineVertex();
                    LwPolylineVertex c24 = new LwPolylineVertex();
                    // TG1 is fixed at 0, so every ±TG1 term below leaves its coordinate unchanged.
                    double TG1 = 0;
                    double Distance1 = camHingeParam.DistanceXUp;
                    // Distance1 is the offset of the chamber's near end from the reference end.
                    // For a lower position it is measured back from the other end. Example:
                    // PanelLength 2000, DistanceXDown 100 and Length 60 give 2000 − 100 − 60 =
                    // 1840, so the chamber ends 100 from the far end.
                    if (camHingeParam.isDownPos)
                    {
                        Distance1 = PanelLength - camHingeParam.DistanceXDown - camHingeParam.Length;
                    }
                    // L and W size the chamber, L1 and W1 the neck, and X0 is how far the neck
                    // starts from the chamber's near end. These locals may be enlarged below
                    // without touching camHingeParam.
                    double L = camHingeParam.Length;
                    double L1 = camHingeParam.LengthShort;
                    double W = camHingeParam.Width;
                    double W1 = camHingeParam.WidthShort;
                    double X0 = camHingeParam.ShortBias;
                    // Ra2, Ra1, Ra0 and Ra5 round the four chamber corners in outline order. Ra3
                    // and Ra4 round the two corners where the neck meets the chamber.
                    double Ra0 = camHingeParam.RadiusStep;
                    double Ra1 = camHingeParam.RadiusStep1;
                    double Ra2 = camHingeParam.RadiusStep2;
                    double Ra3 = camHingeParam.RadiusStep3;
                    double Ra4 = camHingeParam.RadiusStep4;
                    double Ra5 = camHingeParam.RadiusStep5;
                    // Without per-corner radii, all four chamber corners take RadiusStep and both
                    // neck corners stay square.
                    if (!camHingeParam.NeedRadiusSingle)
                    {
                        Ra1 = Ra0;
                        Ra2 = Ra0;
                        Ra5 = Ra0;
                        Ra3 = 0;
                        Ra4 = 0;
                    }

                    // A radius that cannot fit the segments it touches is dropped to 0 (a square
                    // corner) rather than shrunk. Ra3 must fit within X0 and W1. Ra4 must fit
                    // within W1 and within L − L1 − X0, the chamber length beyond the neck.
                    if (X0 < Ra3) { Ra3 = 0; }

                    if (L - X0 - L1 < Ra4) { Ra4 = 0; }
                    if (Ra3 > W1) { Ra3 = 0; }
                    if (Ra3 > X0) { Ra3 = 0; }
                    if (Ra4 > W1) { Ra4 = 0; }
                    if (Ra4 > L - L1 - X0) { Ra4 = 0; }

                    //扣底区、深区小R不能相交
                    if (Ra2 > X0) { Ra2 = 0; }
                    // Ra2 shares the top chamber segment of length X0 with Ra3. Ra5 shares the far
                    // top segment of length L − L1 − X0 with Ra4. So each of them is limited to
                    // the length of that segment.
                    if (Ra5 > L - L1 - X0) { Ra5 = 0; }


                    // Each vertical chamber side is W long and carries two radii. Ra1 must leave
                    // room for Ra2 on the near side, and Ra0 for Ra5 on the far side.
                    if (Ra1 > W - Ra2) { Ra1 = 0; }
                    if (Ra0 > W - Ra5) { Ra0 = 0; }


                    // A negative input radius counts as a square corner.
                    if (Ra1 < 0) { Ra1 = 0; }
                    if (Ra2 < 0) { Ra2 = 0; }
                    if (Ra3 < 0) { Ra3 = 0; }
                    if (Ra4 < 0) { Ra4 = 0; }
                    if (Ra5 < 0) { Ra5 = 0; }
                    if (Ra0 < 0) { Ra0 = 0; }

                    // When two radii on one segment would meet or overlap, the segment is
                    // lengthened just past their sum instead of shrinking the radii. Example: X0 =
                    // 4, Ra3 = 2 and Ra2 = 2.5 give 4.5 ≥ 4, so X0 becomes 4.50005. That leaves a
                    // 0.00005 straight piece between the two arcs and moves the neck further from
                    // the chamber's near end.
                    if (Ra3 > 0 && Ra2 > 0 && (Ra3 + Ra2 >= X0)) { X0 = Ra3 + Ra2 + 0.00005; }
                    // The same rule applies to the near chamber side. Example: Ra1 = 3, Ra2 = 3
                    // and W = 5 make W 6.00005, which moves every point below the neck deeper.
                    if (Ra1 > 0 && Ra2 > 0 && (Ra1 + Ra2 >= W)) { W = Ra1 + Ra2 + 0.00005; }


                    // For the far top segment the chamber length L grows, so that L − L1 − X0
                    // exceeds Ra4 + Ra5 by 0.00005. The neck keeps its position while the
                    // chamber's far end moves away from Distance1.
                    if (Ra4 > 0 && Ra5 > 0 && (Ra4 + Ra5 >= L - L1 - X0)) { L = Ra4 + Ra5 + L1 + X0 + 0.00005; }

                    // bDir is the turning flag passed to InsertRCorner for the chamber corners;
                    // the neck corners get its inverse. bReverse records whether the vertex list
                    // was reversed to fix its orientation.
                    bool bDir = true;
                    bool bReverse = false;

                    // For 上面/下面 machining faces the coordinates stay in the rotated panel's own
                    // bounds. The neck opens at maxY, and ArrowFace decides which panel end the
                    // slot is measured from.
                    if (camHingeParam.CurMachiningFace == OperatePlaneFlags.上面 || camHingeParam.CurMachiningFace == OperatePlaneFlags.下面)
                    {
                        if (camHingeParam.ArrowFace == OperatePlaneFlags.右面)
                        {
                            // Right arrow face: X is measured leftwards from maxX. The outline
                            // runs from c03 at the edge down the neck to c10, right to c16, down
                            // to c19, left to c22, up to c07, right to c13, and up to c05.
                            c09 = new LwPolylineVertex(maxX - Distance1 - X0 - TG1, maxY - W1 + Ra3);
                            c10 = new LwPolylineVertex(maxX - Distance1 - X0 - TG1, (maxY - W1));
                            c11 = new LwPolylineVertex(maxX - Distance1 - X0 - TG1 + Ra3, (maxY - W1));

                            c15 = new LwPolylineVertex(maxX - Distance1 - TG1 - Ra2, (maxY - W1));
                            c16 = new LwPolylineVertex(maxX - Distance1 - TG1, (maxY - W1));
                            c17 = new LwPolylineVertex(maxX - Distance1 - TG1, (maxY - W1 - Ra2));

                            c18 = new LwPolylineVertex(maxX - Distance1 - TG1, (maxY - W1 - W + Ra1));
                            c19 = new LwPolylineVertex(maxX - Distance1 - TG1, (maxY - W1 - W));

                            c20 = new LwPolylineVertex(maxX - Distance1 - TG1 - Ra1, maxY - W1 - W);

                            c21 = new LwPolylineVertex(maxX - Distance1 - L + TG1 + Ra0, maxY - W1 - W);

                            c22 = new LwPolylineVertex(maxX - Distance1 - L + TG1, maxY - W1 - W);
                            c23 = new LwPolylineVertex(maxX - Distance1 - L + TG1, maxY - W1 - W + Ra0);
                            c24 = new LwPolylineVertex(maxX - Distance1 - L + TG1, maxY - W1 - Ra5);
                            c07 = new LwPolylineVertex(maxX - Distance1 - L + TG1, (maxY - W1));

                            c08 = new LwPolylineVertex(maxX - Distance1 - L + TG1 + Ra5, (maxY - W1));

                            c12 = new LwPolylineVertex(maxX - Distance1 - L1 - X0 + TG1 - Ra4, maxY - W1);
                            c13 = new LwPolylineVertex(maxX - Distance1 - L1 - X0 + TG1, maxY - W1);
                            c14 = new LwPolylineVertex(maxX - Distance1 - L1 - X0 + TG1, maxY - W1 + Ra4);

                            c03 = new LwPolylineVertex(maxX - Distance1 - X0 - TG1, maxY);
                            c05 = new LwPolylineVertex(maxX - Distance1 - L1 - X0, maxY);
                            c06 = new LwPolylineVertex(maxX - Distance1 - X0 - TG1, maxY - W1 + Ra3);
                            c04 = new LwPolylineVertex(maxX - Distance1 - L1 - X0 + TG1, maxY - W1 + Ra4);
                        }
                        else if (camHingeParam.ArrowFace == OperatePlaneFlags.左面)
                        {
                            // The left arrow face mirrors the right-face layout in X, measured
                            // from minX, and sets bDir false because mirroring reverses the
                            // turning sense.
                            bDir = false;
                            c09 = new LwPolylineVertex(minX + Distance1 + X0 + TG1, maxY - W1 + Ra3);
                            c10 = new LwPolylineVertex(minX + Distance1 + X0 + TG1, (maxY - W1));
                            c11 = new LwPolylineVertex(minX + Distance1 + X0 + TG1 - Ra3, (maxY - W1));

                            c15 = new LwPolylineVertex(minX + Distance1 + TG1 + Ra2, (maxY - W1));

                            c16 = new LwPolylineVertex(minX + Distance1 + TG1, (maxY - W1));
                            c17 = new LwPolylineVertex(minX + Distance1 + TG1, (maxY - W1 - Ra2));


                            c18 = new LwPolylineVertex(minX + Distance1 + TG1, (maxY - W1 - W + Ra1));
                            c19 = new LwPolylineVertex(minX + Distance1 + TG1, (maxY - W1 - W));


                            c20 = new LwPolylineVertex(minX + Distance1 + TG1 + Ra1, maxY - W1 - W);
                            c21 = new LwPolylineVertex(minX + Distance1 + L - TG1 - Ra0, maxY - W1 - W);

                            c22 = new LwPolylineVertex(minX + Distance1 + L - TG1, maxY - W1 - W);
                            c23 = new LwPolylineVertex(minX + Distance1 + L - TG1, maxY - W1 - W + Ra0);
                            c24 = new LwPolylineVertex(minX + Distance1 + L - TG1, maxY - W1 - Ra5);
                            c07 = new LwPolylineVertex(minX + Distance1 + L - TG1, (maxY - W1));

                            c08 = new LwPolylineVertex(minX + Distance1 + L - TG1 - Ra5, (maxY - W1));

                            c12 = new LwPolylineVertex(minX + Distance1 + L1 + X0 - TG1 + Ra4, maxY - W1);
                            c13 = new LwPolylineVertex(minX + Distance1 + L1 + X0 - TG1, maxY - W1);
                            c14 = new LwPolylineVertex(minX + Distance1 + L1 + X0 - TG1, maxY - W1 + Ra4);

                            c03 = new LwPolylineVertex(minX + Distance1 + X0 + TG1, maxY);
                            c05 = new LwPolylineVertex(minX + Distance1 + L1 + X0, maxY);
                            c06 = new LwPolylineVertex(minX + Distance1 + X0 + TG1, maxY - W1 + Ra3);
                            c04 = new LwPolylineVertex(minX + Distance1 + L1 + X0 - TG1, maxY - W1 + Ra4);
                        }
                    }
                    else
                    {
                        //选择底面或者顶面加工时，数据先转为机器模型，g编程时会旋转回来
                        maxX = tempPanel.Length;
                        // For other faces, X runs from 0 to the panel length and Y is measured
                        // through the thickness from DT.
                        minX = 0;

                        // DT is the Y of the surface the slot opens from. On CurFace 下面 it becomes
                        // 0, and nFlag −1 makes depths grow upward. Example: thickness 18 and W1 5
                        // put the neck bottom at 18 − 5 = 13, or at 0 − 5·(−1) = 5 on 下面.
                        double DT = tempPanel.Thickness;

                        int nFlag = 1;
                        bDir = false;
                        if (camHingeParam.CurFace == OperatePlaneFlags.下面)
                        {
                            nFlag = -1;
                            DT = 0;
                        }
                        // Here a left arrow face is laid out from maxX and a right one from minX,
                        // the reverse of the 上面/下面 branch. bDir is set to match each case.
                        if (camHingeParam.ArrowFace == OperatePlaneFlags.左面)
                        {
                            bDir = true;
                            c09 = new LwPolylineVertex(maxX - Distance1 - X0 - TG1, DT - (W1 - Ra3) * nFlag);
                            c10 = new LwPolylineVertex(maxX - Distance1 - X0 - TG1, DT - W1 * nFlag);
                            c11 = new LwPolylineVertex(maxX - Distance1 - X0 - TG1 + Ra3, DT - W1 * nFlag);

                            c15 = new LwPolylineVertex(maxX - Distance1 - TG1 - Ra2, DT - W1 * nFlag);
                            c16 = new LwPolylineVertex(maxX - Distance1 - TG1, DT - W1 * nFlag);
                            c17 = new LwPolylineVertex(maxX - Distance1 - TG1, DT - (W1 + Ra2) * nFlag);


                            c18 = new LwPolylineVertex(maxX - Distance1 - TG1, DT - (W1 + W - Ra1) * nFlag);
                            c19 = new LwPolylineVertex(maxX - Distance1 - TG1, DT - (W1 + W) * nFlag);


                            c20 = new LwPolylineVertex(maxX - Distance1 - TG1 - Ra1, DT - (W1 + W) * nFlag);
                            c21 = new LwPolylineVertex(maxX - Distance1 - L + TG1 + Ra0, DT - (W1 + W) * nFlag);

                            c22 = new LwPolylineVertex(maxX - Distance1 - L + TG1, DT - (W1 + W) * nFlag);
                            c23 = new LwPolylineVertex(maxX - Distance1 - L + TG1, DT - (W1 + W - Ra0) * nFlag);
                            c24 = new LwPolylineVertex(maxX - Distance1 - L + TG1, DT - (W1 + Ra5) * nFlag);
                            c07 = new LwPolylineVertex(maxX - Distance1 - L + TG1, DT - W1 * nFlag);

                            c08 = new LwPolylineVertex(maxX - Distance1 - L + TG1 + Ra5, DT - W1 * nFlag);

                            c12 = new LwPolylineVertex(maxX - Distance1 - L1 - X0 + TG1 - Ra4, DT - W1 * nFlag);
                            c13 = new LwPolylineVertex(maxX - Distance1 - L1 - X0 + TG1, DT - W1 * nFlag);
                            c14 = new LwPolylineVertex(maxX - Distance1 - L1 - X0 + TG1, DT - (W1 - Ra4) * nFlag);

                            c03 = new LwPolylineVertex(maxX - Distance1 - X0 - TG1, DT);
                            c05 = new LwPolylineVertex(maxX - Distance1 - L1 - X0, DT);
                            c06 = new LwPolylineVertex(maxX - Distance1 - X0 - TG1, DT - (W1 - Ra3) * nFlag);
                            c04 = new LwPolylineVertex(maxX - Distance1 - L1 - X0 + TG1, DT - (W1 - Ra4) * nFlag);
                        }
                        else if (camHingeParam.ArrowFace == OperatePlaneFlags.右面)
                        {
                            bDir = false;
                            c09 = new LwPolylineVertex(minX + Distance1 + X0 + TG1, DT - (W1 - Ra3) * nFlag);
                            c10 = new LwPolylineVertex(minX + Distance1 + X0 + TG1, DT - W1 * nFlag);
                            c11 = new LwPolylineVertex(minX + Distance1 + X0 + TG1 - Ra3, DT - W1 * nFlag);

                            c15 = new LwPolylineVertex(minX + Distance1 + TG1 + Ra2, DT - W1 * nFlag);
                            c16 = new LwPolylineVertex(minX + Distance1 + TG1, DT - W1 * nFlag);
                            c17 = new LwPolylineVertex(minX + Distance1 + TG1, DT - (W1 + Ra2) * nFlag);

                            c18 = new LwPolylineVertex(minX + Distance1 + TG1, DT - (W1 + W - Ra1) * nFlag);
                            c19 = new LwPolylineVertex(minX + Distance1 + TG1, DT - (W1 + W) * nFlag);

                            c20 = new LwPolylineVertex(minX + Distance1 + TG1 + Ra1, DT - (W1 + W) * nFlag);
                            c21 = new LwPolylineVertex(minX + Distance1 + L - TG1 - Ra0, DT - (W1 + W) * nFlag);

                            c22 = new LwPolylineVertex(minX + Distance1 + L - TG1, DT - (W1 + W) * nFlag);
                            c23 = new LwPolylineVertex(minX + Distance1 + L - TG1, DT - (W1 + W - Ra0) * nFlag);
                            c24 = new LwPolylineVertex(minX + Distance1 + L - TG1, DT - (W1 + Ra5) * nFlag);
                            c07 = new LwPolylineVertex(minX + Distance1 + L - TG1, DT - W1 * nFlag);

                            c08 = new LwPolylineVertex(minX + Distance1 + L - TG1 - Ra5, DT - W1 * nFlag);

                            c12 = new LwPolylineVertex(minX + Distance1 + L1 + X0 - TG1 + Ra4, DT - W1 * nFlag);
                            c13 = new LwPolylineVertex(minX + Distance1 + L1 + X0 - TG1, DT - W1 * nFlag);
                            c14 = new LwPolylineVertex(minX + Distance1 + L1 + X0 - TG1, DT - (W1 - Ra4) * nFlag);

                            c03 = new LwPolylineVertex(minX + Distance1 + X0 + TG1, DT);
                            c05 = new LwPolylineVertex(minX + Distance1 + L1 + X0, DT);
                            c06 = new LwPolylineVertex(minX + Distance1 + X0 + TG1, DT - (W1 - Ra3) * nFlag);
                            c04 = new LwPolylineVertex(minX + Distance1 + L1 + X0 - TG1, DT - (W1 - Ra4) * nFlag);
                        }

                        // Mirroring Y for 下面 reverses the turning sense as well, so bDir flips.
                        if (camHingeParam.CurFace == OperatePlaneFlags.下面)
                        {
                            bDir = !bDir;
                        }
                    }

                    // The outline is assembled in a fixed order starting at c03. Each corner
                    // contributes its three rounding points when its radius survived the checks,
                    // or only the sharp corner point otherwise.
                    resultList.Add(c03);
                    if (Ra3 > 0)
                    {
                        resultList.Add(c09);
                        resultList.Add(c10);
                        resultList.Add(c11);
                    }
                    else { resultList.Add(c06); }
                    if (Ra2 > 0)
                    {
                        resultList.Add(c15);
                        resultList.Add(c16);
                        resultList.Add(c17);
                    }
                    else { resultList.Add(c16); }
                    if (Ra1 > 0)
                    {
                        resultList.Add(c18);
                        resultList.Add(c19);
                        resultList.Add(c20);
                    }
                    else { resultList.Add(c19); }
                    if (Ra0 > 0)
                    {
                        resultList.Add(c21);
                        resultList.Add(c22);
                        resultList.Add(c23);
                    }
                    else { resultList.Add(c22); }

                    if (Ra5 > 0)
                    {
                        resultList.Add(c24);
                        resultList.Add(c07);
                        resultList.Add(c08);
                    }
                    else { resultList.Add(c07); }

                    if (Ra4 > 0)
                    {
                        resultList.Add(c12);
                        resultList.Add(c13);
                        resultList.Add(c14);
                    }
                    else { resultList.Add(c04); }

                    // c05 ends the open outline back at the edge. Only a closed request repeats
                    // c03 to close the loop.
                    resultList.Add(c05);
                    if (VertexType == SpacialSlotViewVertexType.闭合)
                    {
                        resultList.Add(c03);
                    }

                    // The list is forced anticlockwise. When it is not, the vertices are reversed,
                    // bDir flips, and bReverse is set so each corner triple below swaps its before
                    // and after points to follow the new order.
                    if (!GeoMathUtil.IsPolygonAntiClockWise(resultList.Select(o => o.Position).ToList()))
                    {
                        bDir = !bDir;

                        bReverse = true;
                        GeoMapHelper.SetVertexReverse(resultList);
                    }

                    // Each surviving radius goes to ParamToDoorHandle.InsertRCorner with the
                    // corner vertex first and its neighbours in list order. The two neck corners
                    // (Ra3, Ra4) use !bDir because they turn opposite to the four chamber corners.
                    if (Ra3 > 0)
                    {
                        Tuple<LwPolylineVertex, LwPolylineVertex, LwPolylineVertex> RCorner1 = new Tuple<LwPolylineVertex, LwPolylineVertex, LwPolylineVertex>(c10, bReverse ? c11 : c09, bReverse ? c09 : c11);
                        ParamToDoorHandle.InsertRCorner(resultList, RCorner1, !bDir, Ra3);
                    }
                    if (Ra2 > 0)
                    {
                        Tuple<LwPolylineVertex, LwPolylineVertex, LwPolylineVertex> RCorner2 = new Tuple<LwPolylineVertex, LwPolylineVertex, LwPolylineVertex>(c16, bReverse ? c17 : c15, bReverse ? c15 : c17);
                        ParamToDoorHandle.InsertRCorner(resultList, RCorner2, bDir, Ra2);
                    }

                    if (Ra1 > 0)
                    {
                        Tuple<LwPolylineVertex, LwPolylineVertex, LwPolylineVertex> RCorner3 = new Tuple<LwPolylineVertex, LwPolylineVertex, LwPolylineVertex>(c19, bReverse ? c20 : c18, bReverse ? c18 : c20);
                        ParamToDoorHandle.InsertRCorner(resultList, RCorner3, bDir, Ra1);
                    }

                    if (Ra0 > 0)
                    {
                        Tuple<LwPolylineVertex, LwPolylineVertex, LwPolylineVertex> RCorner2 = new Tuple<LwPolylineVertex, LwPolylineVertex, LwPolylineVertex>(c22, bReverse ? c23 : c21, bReverse ? c21 : c23);
                        ParamToDoorHandle.InsertRCorner(resultList, RCorner2, bDir, Ra0);
                    }

                    if (Ra5 > 0)
                    {
                        Tuple<LwPolylineVertex, LwPolylineVertex, LwPolylineVertex> RCorner5 = new Tuple<LwPolylineVertex, LwPolylineVertex, LwPolylineVertex>(c07, bReverse ? c08 : c24, bReverse ? c24 : c08);
                        ParamToDoorHandle.InsertRCorner(resultList, RCorner5, bDir, Ra5);
                    }

                    if (Ra4 > 0)
                    {
                        Tuple<LwPolylineVertex, LwPolylineVertex, LwPolylineVertex> RCorner4 = new Tuple<LwPolylineVertex, LwPolylineVertex, LwPolylineVertex>(c13, bReverse ? c14 : c12, bReverse ? c12 : c14);
                        ParamToDoorHandle.InsertRCorner(resultList, RCorner4, !bDir, Ra4);
                    }

                }
            }


            // Returns the outline, which is empty when no branch applied.
            return resultList;
        }


        /// <summary>
        /// 获取点集合【提升铰链槽加工效率】
        /// </summary>
        /// <returns></returns>
        List<MachiningSpeedPoint> GetSpeedPointsClearEdge()
        {
            // ParamSource is cast directly, so a parameter of any other type makes this cast
            // throw.
            CDoorHingeParam camParam = (CDoorHingeParam)ParamSource;
            // vertexFace, the parameter's Direction, later decides whether the 上面/下面 result is
            // rotated.
            OperatePlaneFlags vertexFace = camParam.Direction;

            //根据数据库里的加工面，确认孔起点是加紧面还是非加紧面
            OperatePlaneFlags curFace = camParam.CurFace;

            //雕刻面 优先选择 孔所在面，如果孔所在面选择无效 则默认是方向盘所在的平面
            OperatePlaneFlags curMachiningFace = camParam.CurMachiningFace;

            //双面机加工面与 所在的面一致 单面机就是两个面加工
            //双面机目标加工面
            bool isSingleMachine = false;
            // Without a machining face, the parameter's Direction is used and isSingleMachine is
            // set. That flag is passed on to GetCutDepthForTool when the per-pass depth is chosen.
            if (curMachiningFace == OperatePlaneFlags.无)//无的话 选面
            {
                curMachiningFace = camParam.Direction;
                isSingleMachine = true;
            }

            //目标加工面
            OperatePlaneFlags targetFace = vertexFace;



            //获取刀路轮廓 根据加工面
            double toolDia = Tool.Diameter;

            double radiusToo = toolDia * 0.5;

            double diameterTool = toolDia;



            Tuple<PanelSimpleForRotate, List<LwPolylineVertex>, dynamic> tupleVertex = null;
            //如果选择底面或者顶面加工时，数据先转为机器模型，g编程时会旋转回来
            if (curMachiningFace == OperatePlaneFlags.上面 || curMachiningFace == OperatePlaneFlags.下面)
            {
                // 上面/下面 machining asks GetVertexesFromParam for the open outline on 顶面, and side
                // faces use 底面. targetFace also drives the later face mapping.
                targetFace = OperatePlaneFlags.顶面;
                tupleVertex = GetVertexesFromParam(SpacialSlotViewVertexType.不闭合, targetFace);
            }
            else
            {
                targetFace = OperatePlaneFlags.底面;
                tupleVertex = GetVertexesFromParam(SpacialSlotViewVertexType.不闭合, targetFace);
            }


            // The outline's first and last points are used as the two ends for lead-in and
            // lead-out.
            List<LwPolylineVertex> centerVertexes = tupleVertex.Item2;
            Vector2 headPosition = centerVertexes[0].Position;
            Vector2 tailPosition = centerVertexes[centerVertexes.Count - 1].Position;




            //获取方向
            Vector2 openDirection = new Vector2(0, 1);
            // The opening direction is +Y, except on side faces whose CurFace is 下面, where the
            // outline is mirrored and the opening points to −Y.
            if ((curMachiningFace != OperatePlaneFlags.上面 && curMachiningFace != OperatePlaneFlags.下面) && curFace == OperatePlaneFlags.下面)
            {
                openDirection = new Vector2(0, -1);
            }


            //前后延长
            diameterTool = CommonHelper.GetSideAvoidDistance(Tool, paramStation, false) + radiusToo;
            // Both ends are pushed out along the opening by the side-avoid distance plus the tool
            // radius, and added as new first and last points. This makes the cut start and end
            // clear of the panel.
            Vector2 vectorHead = GeoMathUtil.MovePointAlongVector(headPosition, openDirection, diameterTool);
            Vector2 vectorTaile = GeoMathUtil.MovePointAlongVector(tailPosition, openDirection, diameterTool);

            centerVertexes.Insert(0, new LwPolylineVertex(vectorHead));
            centerVertexes.Add(new LwPolylineVertex(vectorTaile));

            // The extended open vertex list becomes a polyline of points and is turned
            // anticlockwise, so the offset side below is predictable.
            List<Vector3> allLines = GeoMapHelper.LwPolylineToPolyline(centerVertexes, false, true);

            PanelSimpleForRotate toolVertexRoutePV = tupleVertex.Item1;
            CDoorHingeParam camDoorHingeParam = (CDoorHingeParam)tupleVertex.Item3;
            double panelThicknessPV = toolVertexRoutePV.Thickness;
            double panelPProfileMaxXPV = toolVertexRoutePV.MaxX;
            double panelPProfileMinXPV = toolVertexRoutePV.MinX;
            double panelPProfileMaxYPV = toolVertexRoutePV.MaxY;
            double panelPProfileMinYPV = toolVertexRoutePV.MinY;
            double panelProfileLengthXPV = toolVertexRoutePV.Length;
            double panelProfileWidthYPV = toolVertexRoutePV.Width;

            if (!GeoMathUtil.IsPolygonAntiClockWise(allLines))
            {
                allLines.Reverse();
            }



            int.TryParse(Tool.Number, out int toolNumber);
            double safeValue = Tool.SafeDist;
            double depthAll = camDoorHingeParam.Depth;
            OperatePlaneFlags direction = camDoorHingeParam.Direction;

            OperatePlaneFlags curMachiningFaceParam = camDoorHingeParam.CurMachiningFace;
            //雕刻面 优先选择 孔所在面，如果孔所在面选择无效 则默认是方向盘所在的平面
            if (curMachiningFaceParam == OperatePlaneFlags.无)
            {
                curMachiningFaceParam = camDoorHingeParam.Direction;
            }
            OperatePlaneFlags arrowFace = camDoorHingeParam.ArrowFace;

            List<MachiningSpeedPoint> machinePositionsResult = new List<MachiningSpeedPoint>();
            List<MachiningSpeedPoint> machinePositions = new List<MachiningSpeedPoint>();
            List<Vector3> centers = new List<Vector3>();
            crc_t crcType = crc_t.外边;
            // The tool-centre path is the outline offset by the tool radius with crc_t.外边 and
            // line-arc joins. Every offset point becomes an approach-feed point at Z 0.
            List<Vector3> centerVertex2E = GeoMathUtil.PoylinePtVsDoCrc(allLines, crcType, toolDia / 2, insert_t.线弧, false);

            double lenWS = camDoorHingeParam.WidthShort;
            double cutLengthForDiameter = CommonPosUtil.GetCutLengthForDiameter(toolDia, paramStation.SlotToolSpacing, false);

            if (centerVertex2E.Count > 0)
            {
                if (machinePositions.Count > 0)
                {
                    MachiningSpeedPoint lastMachinePosition = machinePositions[machinePositions.Count - 1];
                    Vector3 lastPoint = lastMachinePosition.Point;
                    Vector3 headPoint = centerVertex2E[0];
                    Vector3 tailPoint = centerVertex2E[centerVertex2E.Count - 1];
                    if (Vector3.Distance(lastPoint, headPoint) > Vector3.Distance(lastPoint, tailPoint))
                    {
                        centerVertex2E.Reverse();
                    }
                }
                centerVertex2E.ForEach(p => { machinePositions.Add(new MachiningSpeedPoint(p, SpeedType.接近工进, false, 0)); });
            }

            //计算分多少刀
            if (machinePositions.Count > 0)
            {

                //开始雕刻
                double cutDepth = 0;
                //每次切入的单次深度值
                double cutOnceDepth = CommonPosUtil.GetCutDepthForTool(Tool, paramStation, isSingleMachine, false, AdvanceEnable, AdvanceSetting);
                // The first pass may use AdvanceSetting.FirstMachingDepth when advanced settings
                // are on and that value lies between 0 and SingleMaxMachingDepth. Every later pass
                // uses cutOnceDepth.
                double machineDepth = cutOnceDepth;
                if (AdvanceEnable && AdvanceSetting != null && AdvanceSetting.FirstMachingDepth > 0 && AdvanceSetting.FirstMachingDepth < AdvanceSetting.SingleMaxMachingDepth)
                {
                    machineDepth = AdvanceSetting.FirstMachingDepth;
                }

                // The pass count is one first pass plus enough full steps for the rest. Example:
                // depth 12, first pass 3 and step 4 give 1 + ceil(9 / 4) = 4 passes, at 3, 7, 11
                // and 12, with the last clamped to depthAll. A depth no greater than the first
                // pass needs only one pass.
                int totalCut = 1;
                if (depthAll > machineDepth)
                {
                    totalCut = totalCut + (int)Math.Ceiling((depthAll - machineDepth) / cutOnceDepth);
                }
                Vector3 avoidDepth = new Vector3(0, 0, safeValue);
                for (int i = 0; i < totalCut; i++)
                {
                    if (i == 0)
                    {
                        cutDepth = cutDepth + machineDepth;
                    }
                    else
                    {
                        cutDepth = cutDepth + cutOnceDepth;
                    }

                    if (cutDepth > depthAll)
                    {
                        cutDepth = depthAll;
                    }
                    Vector3 zCoor = new Vector3(0, 0, -cutDepth);

                    // Between passes the tool lifts at the previous end to the safe height, moves
                    // above the path start and plunges with 雕铣工进. Every pass runs the path in the
                    // same direction.
                    if (machinePositionsResult.Count > 0)
                    {
                        MachiningSpeedPoint lastMachinePosition = machinePositionsResult[machinePositionsResult.Count - 1];
                        Vector3 lastPoint = lastMachinePosition.Point;
                        machinePositionsResult.Add(new MachiningSpeedPoint(new Vector3(lastPoint.X, lastPoint.Y, 0) + avoidDepth, SpeedType.接近工进, true, 0));
                    }

                    machinePositionsResult.Add(new MachiningSpeedPoint(new Vector3(machinePositions[0].Point.X, machinePositions[0].Point.Y, 0) + avoidDepth, SpeedType.接近工进, true, 0));

                    machinePositionsResult.Add(new MachiningSpeedPoint(new Vector3(machinePositions[0].Point.X, machinePositions[0].Point.Y, 0) + zCoor, SpeedType.雕铣工进, true, 0));
                    machinePositions.ForEach(p =>
                    {
                        machinePositionsResult.Add(new MachiningSpeedPoint(new Vector3(p.Point.X, p.Point.Y, 0) + zCoor, p.SpeedType, true, 0));
                    });
                }

                // A final lift at the path end leaves the tool at the safe height.
                MachiningSpeedPoint lastMachinePositionM = machinePositions[machinePositions.Count - 1];
                Vector3 endPointLast = lastMachinePositionM.Point;
                machinePositionsResult.Add(new MachiningSpeedPoint(new Vector3(endPointLast.X, endPointLast.Y, 0) + avoidDepth, SpeedType.接近工进, true, 0));
            }




            //镜像 主板
            Vector3 to1 = new Vector3(0, 0, 0);
            // For 上面/下面, results move from slot-relative depth to panel Z: on 上面 Z is shifted up
            // by the thickness, and on 下面 it is negated. Example: thickness 18, cut depth 5 and
            // safe height 20 give 13 and 38 on 上面, and 5 and −20 on 下面.
            int seatFlag = 1;

            if (curMachiningFaceParam == OperatePlaneFlags.上面 || curMachiningFaceParam == OperatePlaneFlags.下面)
            {
                if (curMachiningFaceParam == OperatePlaneFlags.上面)
                {
                    to1 = new Vector3(0, 0, panelThicknessPV);
                    seatFlag = 1;
                }
                else if (curMachiningFaceParam == OperatePlaneFlags.下面)
                {
                    to1 = new Vector3(0, 0, 0);
                    seatFlag = -1;
                }


                for (int point = 0; point < machinePositionsResult.Count; point++)
                {
                    MachiningSpeedPoint item = machinePositionsResult[point];
                    Vector3 oldPoint = item.Point;
                    Vector3 newVector = new Vector3(oldPoint.X, oldPoint.Y, seatFlag * oldPoint.Z) + to1;

                    machinePositionsResult[point] = new MachiningSpeedPoint(newVector, item.SpeedType, item.CanXYZGanged, item.MillingSpeed);
                }

                //是否是底面过来的 是的话 切换主轴对调
                if (vertexFace != OperatePlaneFlags.顶面)
                {
                    // When the parameter's Direction is not 顶面, points built on 顶面 are rotated
                    // back by the angle from 顶面 to the slot's Direction.
                    double angle = RotateCommon.GetRangleFromDirection(OperatePlaneFlags.顶面, slotBase.ParamObj.Direction);
                    var result = RotateCommon.GetRotateAngleForMachinePoints(angle, toolVertexRoutePV, machinePositionsResult);
                    machinePositionsResult = result.Item2;
                }





                return machinePositionsResult;
            }
            else
            {

                // For side faces, yCoord places the slot OffsetDistance in from the panel edge
                // that matches the face. A face not listed in the switch leaves yCoord at 0.
                double offsetDist = camDoorHingeParam.OffsetDistance;

                List<MachiningSpeedPoint> machinePositionsResult2 = new List<MachiningSpeedPoint>();
                double yCoord = 0;
                switch (curMachiningFace)
                {
                    case OperatePlaneFlags.底面:
                        yCoord = panelSimple.MinY + offsetDist;
                        break;
                    case OperatePlaneFlags.顶面:
                        yCoord = panelSimple.MaxY - offsetDist;
                        break;
                    case OperatePlaneFlags.左面:
                        yCoord = panelSimple.MinX + offsetDist;
                        break;
                    case OperatePlaneFlags.右面:
                        yCoord = panelSimple.MaxX - offsetDist;
                        break;
                }
                // Each point is mapped from the outline panel's bounds to its position on the side
                // face through GetVector3FromVertexByFaceNormal. Speed type, ganging flag and
                // milling speed are kept.
                foreach (MachiningSpeedPoint item in machinePositionsResult)
                {
                    Vector3 point3FromVertexByFaceNormal = GeoMathUtil.GetVector3FromVertexByFaceNormal(targetFace, curMachiningFace, yCoord, 0, new Vector2(item.Point.X, item.Point.Y), item.Point.Z, panelPProfileMinXPV, panelPProfileMinYPV, panelPProfileMaxXPV, panelPProfileMaxYPV, panelSimple.MinX, panelSimple.MinY, panelSimple.MaxX, panelSimple.MaxY, panelProfileWidthYPV, panelProfileLengthXPV);
                    machinePositionsResult2.Add(new MachiningSpeedPoint(new Vector3(point3FromVertexByFaceNormal.X, point3FromVertexByFaceNormal.Y, point3FromVertexByFaceNormal.Z), item.SpeedType, item.CanXYZGanged, item.MillingSpeed));
                }
                return machinePositionsResult2;
            }
        }



        /// <summary>
        /// 获取点集合【提升铰链槽加工效率】
        /// </summary>
        /// <returns></returns>
        List<MachiningSpeedPoint> GetSpeedPointsInBack()
        {
            // Resolves the faces the same way as GetSpeedPointsClearEdge, but works from a closed
            // outline and clears the pocket in rings.
            CDoorHingeParam camParam = (CDoorHingeParam)ParamSource;
            OperatePlaneFlags vertexFace = camParam.Direction;

            //根据数据库里的加工面，确认孔起点是加紧面还是非加紧面
            OperatePlaneFlags curFace = camParam.CurFace;

            //雕刻面 优先选择 孔所在面，如果孔所在面选择无效 则默认是方向盘所在的平面
            OperatePlaneFlags curMachiningFace = camParam.CurMachiningFace;

            //目标加工面
            OperatePlaneFlags targetFace = vertexFace;

            //双面机加工面与 所在的面一致 单面机就是两个面加工
            //双面机目标加工面
            bool isSingleMachine = false;
            if (curMachiningFace == OperatePlaneFlags.无)//无的话 选面
            {
                curMachiningFace = camParam.Direction;
                isSingleMachine = true;
            }

            //目标加工面
            Tuple<PanelSimpleForRotate, List<LwPolylineVertex>, dynamic> tupleVertex = null;
            // 上面/下面 machining uses the outline on 顶面; side faces use the one on 底面.
            if (curMachiningFace == OperatePlaneFlags.上面 || curMachiningFace == OperatePlaneFlags.下面)
            {
                targetFace = OperatePlaneFlags.顶面;
                tupleVertex = GetVertexesFromParam(SpacialSlotViewVertexType.不闭合, targetFace);
            }
            else
            {
                targetFace = OperatePlaneFlags.底面;
                tupleVertex = GetVertexesFromParam(SpacialSlotViewVertexType.不闭合, targetFace);
            }

            List<LwPolylineVertex> CenterVertices = tupleVertex.Item2;
            List<Vector3> CenterLines = GeoMapHelper.LwPolylineToPolyline(tupleVertex.Item2, false, true);
            // CenterLines repeats its first point at the end, so the offset routines see a closed
            // polygon.
            CenterLines.Add(new Vector3(CenterLines[0].X, CenterLines[0].Y, CenterLines[0].Z));



            #region 获取参数 膨胀

            //刀路轮廓
            PanelSimpleForRotate toolVertexRoutePV = tupleVertex.Item1;

            //加工参数
            CDoorHingeParam camDoorHingeParam = (CDoorHingeParam)tupleVertex.Item3;
            //进给速度
            double rapidSpeed = ParamCommonHelper.GetFeedSpeed(Tool.FeedSpeed, AdvanceEnable, AdvanceSetting);
            //加工速度
            double machineSpeed = ParamCommonHelper.GetMachineSpeed(Tool.MachingSpeed, AdvanceEnable, AdvanceSetting);

            //刀直径
            double toolDia = Tool.Diameter;

            //刀半径
            double radiusToo = toolDia * 0.5;

            //方向偏移
            Vector2 dirVector = GeoMathUtil.GetVectorFromPoints(CenterVertices[0].Position, CenterVertices[CenterVertices.Count - 1].Position);
            // Head and tail are the outline ends, each moved one tool radius towards the other
            // along the line joining them. This way the tool's edge, not its centre, reaches each
            // end.
            Vector2 pointHeadP = GeoMathUtil.MovePointAlongVector(CenterVertices[0].Position, dirVector, radiusToo);
            Vector2 pointTailP = GeoMathUtil.MovePointAlongVector(CenterVertices[CenterVertices.Count - 1].Position, -dirVector, radiusToo);
            Vector2 pointMidP = new Vector2((pointHeadP.X + pointTailP.X) / 2.0, (pointHeadP.Y + pointTailP.Y) / 2.0);

            //非机加工面时使用
            Vector2 openDirection = new Vector2(0, 1);
            // The opening direction follows the clear-edge path: +Y, or −Y on side faces whose
            // CurFace is 下面.
            if ((curMachiningFace != OperatePlaneFlags.上面 && curMachiningFace != OperatePlaneFlags.下面) && curFace == OperatePlaneFlags.下面)
            {
                openDirection = new Vector2(0, -1);
            }



            //基础参数
            PanelSimpleForRotate toolVertexRoute = tupleVertex.Item1;
            // Bounds of the outline's panel, needed later to map points onto a side face.
            double panelThicknessXY = toolVertexRoute.Thickness;
            double panelPProfileMaxXXY = toolVertexRoute.MaxX;
            double panelPProfileMinXXY = toolVertexRoute.MinX;
            double panelPProfileMaxYXY = toolVertexRoute.MaxY;
            double panelPProfileMinYXY = toolVertexRoute.MinY;
            double panelProfileLengthXXY = toolVertexRoute.Length;
            double panelProfileWidthYXY = toolVertexRoute.Width;

            // The closed polygon is made anticlockwise before any offset is taken.
            if (!GeoMathUtil.IsPolygonAntiClockWise(CenterLines))
            {
                CenterLines.Reverse();
            }

            //刀路比轮廓大 偏移心轨迹
            double offSet = Tool.Diameter;

            //刀具属性
            int.TryParse(Tool.Number, out int toolNumber);
            double safeValue = Tool.SafeDist;

            //高度偏移
            Vector3 avoidDepth = new Vector3(0, 0, safeValue);

            //水平避让优化 只考虑切入切出的2端
            var avoidDist = offSet - radiusToo;
            Vector2 pointHeadPExtend = GeoMathUtil.MovePointAlongVector(pointHeadP, openDirection, avoidDist);
            Vector2 pointTailPExtend = GeoMathUtil.MovePointAlongVector(pointTailP, openDirection, avoidDist);

            // A second pair lies further out, by the side-avoid distance plus the radius. One of
            // these becomes the path's entry point at the very start.
            avoidDist = CommonHelper.GetSideAvoidDistance(Tool, paramStation, false) + radiusToo;
            Vector2 pointHeadXYExtend = GeoMathUtil.MovePointAlongVector(pointHeadP, openDirection, avoidDist);
            Vector2 pointTailXYExtend = GeoMathUtil.MovePointAlongVector(pointTailP, openDirection, avoidDist);




            //Z深度
            double depthAll = camDoorHingeParam.Depth;


            //铰链槽为深度坐标

            //方向
            OperatePlaneFlags direction = camDoorHingeParam.Direction;

            //雕刻面
            OperatePlaneFlags curMachiningFaceParam = camDoorHingeParam.CurMachiningFace;
            //雕刻面 优先选择 孔所在面，如果孔所在面选择无效 则默认是方向盘所在的平面
            if (curMachiningFaceParam == OperatePlaneFlags.无)
            {
                curMachiningFaceParam = camDoorHingeParam.Direction;
            }
            OperatePlaneFlags arrowFace = camDoorHingeParam.ArrowFace;


            double lenWS = camDoorHingeParam.WidthShort;


            #endregion

            #region 宽度超过小边，执行一次性开料

            //预钻深度
            double brokenLen = GetHingeStepBrokenLen(camDoorHingeParam, Tool, paramStation, true);
            // For the pre-drill length, the helper (with allowBig) returns BrokenSkinThickness
            // whenever it is positive, else 0. Any value up to 0.1 becomes one tool radius, and
            // the length is capped at Width + WidthShort. Example: radius 4 and thickness 0 give
            // 4. Thickness 40 with Width 20 and WidthShort 6 gives 26.
            if (brokenLen <= 0.1)
            {
                brokenLen = radiusToo;
            }
            if (brokenLen > camDoorHingeParam.Width + camDoorHingeParam.WidthShort)
            {
                brokenLen = camDoorHingeParam.Width + camDoorHingeParam.WidthShort;
            }

            // distanceAll is the sideways step per cut, derived from the tool diameter and
            // SlotToolSpacing. It spaces the clear-edge strips, and half of it spaces the pocket
            // rings.
            double distanceAll = CommonPosUtil.GetCutLengthForDiameter(toolDia, paramStation.SlotToolSpacing, false);

            List<MachiningSpeedPoint> allLines = new List<MachiningSpeedPoint>();

            //1、预钻
            {
                // Pre-drilling plunges inward at each end from the extended point by brokenLen at
                // BrokenSkinSpeed, then backs out and moves along the opening to the other end.
                // All these points are at Z 0, and depth is applied per pass later.
                if (brokenLen > 0)
                {
                    Vector2 pointHeadPT = GeoMathUtil.MovePointAlongVector(pointHeadPExtend, -openDirection, brokenLen);
                    Vector2 pointTailPT = GeoMathUtil.MovePointAlongVector(pointTailPExtend, -openDirection, brokenLen);

                    allLines.Add(new MachiningSpeedPoint(new Vector3(pointHeadPExtend.X, pointHeadPExtend.Y, 0), SpeedType.接近工进, false, 0));
                    allLines.Add(new MachiningSpeedPoint(new Vector3(pointHeadPT.X, pointHeadPT.Y, 0), SpeedType.钻孔工进, false, camDoorHingeParam.BrokenSkinSpeed));

                    allLines.Add(new MachiningSpeedPoint(new Vector3(pointHeadPExtend.X, pointHeadPExtend.Y, 0), SpeedType.接近工进, false, 0));
                    allLines.Add(new MachiningSpeedPoint(new Vector3(pointTailPExtend.X, pointTailPExtend.Y, 0), SpeedType.接近工进, false, 0));

                    allLines.Add(new MachiningSpeedPoint(new Vector3(pointTailPT.X, pointTailPT.Y, 0), SpeedType.钻孔工进, false, camDoorHingeParam.BrokenSkinSpeed));
                }
            }


            //多开几次 
            int loops = 20;
            double brokenDist = 0;

            //计算开料齿数
            int turn = 0;
            List<List<MachiningSpeedPoint>> clearEdgeLines = new List<List<MachiningSpeedPoint>>();
            // turn picks how the clear-edge strips are traversed. 0 starts each strip at its end
            // nearer the tool, 1 reverses each strip, and 2 keeps it head-to-tail. It is set only
            // for CleanEdgeDirection 1 or 2, and the mapping depends on targetFace and whether the
            // head lies left of the tail.
            if (camDoorHingeParam.ClearEdgeThickness > 0)
            {
                //可清边厚度，从外部走 还是从内部走
                if (camDoorHingeParam.CleanEdgeDirection == 1 || camDoorHingeParam.CleanEdgeDirection == 2)
                {
                    if (targetFace == OperatePlaneFlags.顶面)
                    {
                        if (pointHeadPExtend.X < pointTailPExtend.X)
                        {
                            //顺时针
                            turn = camDoorHingeParam.CleanEdgeDirection == 1 ? 2 : 1;
                        }
                        else
                        {
                            //反向
                            turn = camDoorHingeParam.CleanEdgeDirection == 1 ? 1 : 2;
                        }
                    }
                    else if (targetFace == OperatePlaneFlags.底面)
                    {
                        if (pointHeadPExtend.X < pointTailPExtend.X)
                        {
                            //反向
                            turn = camDoorHingeParam.CleanEdgeDirection == 1 ? 1 : 2;
                        }
                        else
                        {
                            //顺时针
                            turn = camDoorHingeParam.CleanEdgeDirection == 1 ? 2 : 1;
                        }
                    }
                }
            }


            // Clear-edge strips run parallel to the opening, each distanceAll further in than the
            // last and clamped to ClearEdgeThickness, with at most 20 strips. Example: thickness 5
            // and step 2 give strips at 2, 4 and 5. No strips are made when ClearEdgeThickness is
            // not positive.
            while (loops-- > 0 && brokenDist < camDoorHingeParam.ClearEdgeThickness)
            {
                List<MachiningSpeedPoint> Lines = new List<MachiningSpeedPoint>();
                brokenDist = brokenDist + distanceAll;
                if (brokenDist > camDoorHingeParam.ClearEdgeThickness)
                {
                    brokenDist = camDoorHingeParam.ClearEdgeThickness;
                }

                Vector2 tempHeadP = GeoMathUtil.MovePointAlongVector(pointHeadPExtend, -openDirection, brokenDist);
                Vector2 tempTailP = GeoMathUtil.MovePointAlongVector(pointTailPExtend, -openDirection, brokenDist);

                // Strip points use 普通进给工进 with ClearEdgeSpeed.
                Lines.Add(new MachiningSpeedPoint(new Vector3(tempHeadP.X, tempHeadP.Y, 0), SpeedType.普通进给工进, false, camDoorHingeParam.ClearEdgeSpeed));
                Lines.Add(new MachiningSpeedPoint(new Vector3(tempTailP.X, tempTailP.Y, 0), SpeedType.普通进给工进, false, camDoorHingeParam.ClearEdgeSpeed));

                clearEdgeLines.Add(Lines);
            }



            #endregion


            #region 雕铣用线条
            // interiorArea2 receives the first tool-radius offset of the closed outline. It is the
            // base for the rings and also the final contour pass.
            List<Vector3> interiorArea2 = new List<Vector3>();
            //生成雕铣用线条
            bool offsetSucceeded = GeoMathUtil.PoylinePtVsDoCrcJudgeException(CenterLines, ref interiorArea2, crc_t.外边, toolDia / 2, insert_t.线弧);

            List<Vector3> lines = interiorArea2;

            List<List<Vector3>> machiningPaths = new List<List<Vector3>>();
            List<Vector3> lastCutPath = new List<Vector3>();


            // Each ring is offset from the previous one by half the cut step.
            double splitValue = distanceAll / 2;

            double targetValue = splitValue;

            int loopCount = 100;
            // maxY is the outline height less one tool diameter, which is the material left across
            // the pocket. longY counts it down by twice each ring offset.
            double maxY = CenterLines.Max(O => O.Y) - CenterLines.Min(O => O.Y) - toolDia;
            double longY = maxY;

            if (offsetSucceeded)
            {
                double cutFix = 0;

                // Rings repeat while the 100-try budget lasts, the current ring has more than two
                // points, and more than 0.1 of height remains. Example: height 30, tool 8 and step
                // 6 give maxY 22, which falls to 16, 10, 4 and −2, so four rings are made if every
                // offset succeeds.
                while (loopCount > 0 && lines.Count > 2 && longY > 0.1)
                {
                    loopCount--;
                    targetValue = splitValue - cutFix;

                    //看看是会空刀 缩小splitValue
                    double XMin = lines.Min(p => p.X);
                    double XMax = lines.Max(p => p.X);
                    double YMin = lines.Min(p => p.Y);
                    double YMax = lines.Max(p => p.Y);

                    bool cutResult = GeoMathUtil.PoylinePtVsDoCrcJudgeException(lines, ref lastCutPath, crc_t.外边, targetValue, insert_t.线弧);


                    // On a failed offset, one retry uses the smaller of half the step and the tool
                    // radius, less 0.001. If that value is not above 0.001, or the retry fails
                    // too, ring generation stops and keeps the rings already made.
                    if (!cutResult)
                    {
                        targetValue = Math.Min(targetValue * 0.5, radiusToo) - 0.001;
                        //尝试更小的刀具
                        if (targetValue > 0.001)
                        {
                            cutResult = GeoMathUtil.PoylinePtVsDoCrcJudgeException(lines, ref lastCutPath, crc_t.外边, targetValue, insert_t.线弧);
                        }
                    }

                    if (!cutResult)
                    {
                        break;
                    }

                    longY = longY - targetValue * 2;

                    // A three-point ring whose ends coincide within 0.00005 is a back-and-forth
                    // line, so its repeated end point is dropped.
                    if (lastCutPath.Count == 3)
                    {
                        if (Vector3.Equals(lastCutPath[0], lastCutPath[lastCutPath.Count - 1], 0.00005))
                        {
                            //首尾点刚好重合
                            lastCutPath.RemoveAt(lastCutPath.Count - 1);
                        }
                    }

                    double XMin2 = lastCutPath.Min(p => p.X);
                    double XMax2 = lastCutPath.Max(p => p.X);
                    double YMin2 = lastCutPath.Min(p => p.Y);
                    double YMax2 = lastCutPath.Max(p => p.Y);

                    // An offset that grows outside the previous bounds means it went the wrong
                    // way. Everything restarts once from the contour with a step reduced by 0.1
                    // and fresh counters; if that also inverts, the loop ends.
                    if (XMin2 < XMin || XMax2 > XMax || YMin2 < YMin || YMax2 > YMax)
                    {
                        if (cutFix > 0)
                        {
                            break;
                        }
                        cutFix = 0.1;
                        loopCount = 100;
                        longY = maxY;
                        lines = interiorArea2;
                        machiningPaths.Clear();
                        continue;
                    }

                    // The new ring becomes the base for the next offset.
                    lines = lastCutPath;
                    machiningPaths.Add(lastCutPath);
                }
                // The list is reversed so cutting starts with the innermost ring and works outward
                // toward the contour.
                machiningPaths.Reverse();
            }
            else
            {

                // When even the first offset fails, DeviceHelper.GetDistanceXYAndMaxMinInner
                // supplies a single forced path. interiorArea2 is emptied, so no final contour
                // pass is added. An empty forced path throws a CamException.
                double yMin = 0;
                double xMin = 0;
                interiorArea2.Clear();

                List<Vector3> lastCutPathForce = new List<Vector3>();

                DeviceHelper.GetDistanceXYAndMaxMinInner(paramStation, CenterLines, lastCutPathForce, toolDia, ref xMin, ref yMin);

                if (lastCutPathForce.Count > 0)
                {
                    machiningPaths.Add(lastCutPathForce);
                }
                else
                {
                    throw new CamException($"{Localizer.LS("netG.CamException", "捕捉到Cam异常！")}\r\nToolsDiameterBigPositionError", "");
                }
            }


            #endregion



            #region 合并结果

            // The XY path is assembled in order: pre-drill, clear-edge strips, pocket rings,
            // contour, then an entry point at the front. Depth is added afterwards.
            List<MachiningSpeedPoint> machinePositions = new List<MachiningSpeedPoint>();

            //预钻
            machinePositions.AddRange(allLines);

            //清边
            if (clearEdgeLines.Count > 0)
            {
                // pointIndex counts points across all strips, so with turn 0 only the first point
                // of the first strip becomes a rapid.
                int pointIndex = 0;
                foreach (List<MachiningSpeedPoint> edgeLine in clearEdgeLines)
                {
                    if (machinePositions.Count > 0)
                    {
                        // With turn 0, each strip is flipped to start at its end nearer the
                        // current position.
                        if (turn == 0)
                        {
                            Vector3 lastPoint = machinePositions[machinePositions.Count - 1].Point;
                            Vector3 headPoint = edgeLine[0].Point;
                            Vector3 tailPoint = edgeLine[edgeLine.Count - 1].Point;
                            if (Vector3.Distance(lastPoint, headPoint) > Vector3.Distance(lastPoint, tailPoint))
                            {
                                edgeLine.Reverse();
                            }
                        }
                        else if (turn == 1)
                        {
                            edgeLine.Reverse();
                        }

                        // With turn 1 or 2, the tool first moves rapidly to the nearer extended
                        // end of the opening. If the strip starts at the other end, it also
                        // travels outside along the opening to that end, so repositioning stays
                        // outside the material.
                        if (turn == 1 || turn == 2)
                        {
                            Vector3 lastPoint = machinePositions[machinePositions.Count - 1].Point;
                            Vector3 headEdge = new Vector3(pointHeadPExtend.X, pointHeadPExtend.Y, lastPoint.Z);
                            Vector3 tailEdge = new Vector3(pointTailPExtend.X, pointTailPExtend.Y, lastPoint.Z);
                            bool atTail = true;
                            if (Vector3.Distance(lastPoint, headEdge) > Vector3.Distance(lastPoint, tailEdge))
                            {
                                atTail = true;
                                machinePositions.Add(new MachiningSpeedPoint(new Vector3(tailEdge.X, tailEdge.Y, 0), SpeedType.雕铣快移, false, 0));
                            }
                            else
                            {
                                atTail = false;
                                machinePositions.Add(new MachiningSpeedPoint(new Vector3(headEdge.X, headEdge.Y, 0), SpeedType.雕铣快移, false, 0));
                            }

                            Vector3 firstPoint = edgeLine[0].Point;
                            if (Vector3.Distance(firstPoint, headEdge) > Vector3.Distance(firstPoint, tailEdge) && !atTail)
                            {
                                machinePositions.Add(new MachiningSpeedPoint(new Vector3(tailEdge.X, tailEdge.Y, 0), SpeedType.雕铣快移, false, 0));
                            }
                            else if (Vector3.Distance(firstPoint, headEdge) < Vector3.Distance(firstPoint, tailEdge) && atTail)
                            {
                                machinePositions.Add(new MachiningSpeedPoint(new Vector3(headEdge.X, headEdge.Y, 0), SpeedType.雕铣快移, false, 0));
                            }
                        }
                    }

                    for (int edgeIndex = 0; edgeIndex < edgeLine.Count; pointIndex++, edgeIndex++)
                    {
                        // With a fixed direction, each strip's first point is a rapid and the rest
                        // keep their feed.
                        if (edgeIndex == 0 && (turn == 1 || turn == 2))
                        {
                            machinePositions.Add(new MachiningSpeedPoint(edgeLine[edgeIndex].Point, SpeedType.雕铣快移, false, 0));
                            continue;
                        }
                        if (edgeIndex == 0 && pointIndex == 0)
                        {
                            machinePositions.Add(new MachiningSpeedPoint(edgeLine[edgeIndex].Point, SpeedType.雕铣快移, false, 0));
                        }
                        else
                        {
                            machinePositions.Add(edgeLine[edgeIndex]);
                        }
                    }
                }
            }

            for (int item = 0; item < machiningPaths.Count; item++)
            {
                List<Vector3> path = machiningPaths[item];
                // Before the first ring, the tool lifts to the safe height at its current point
                // and moves above the ring's start. These 玻璃刀接近工进 points keep their Z when depth
                // is applied.
                if (item == 0)
                {

                    if (machinePositions.Count > 0)
                    {
                        MachiningSpeedPoint last1 = machinePositions[machinePositions.Count - 1];
                        Vector3 lastPoint1 = last1.Point;
                        machinePositions.Add(new MachiningSpeedPoint(new Vector3(lastPoint1.X, lastPoint1.Y, 0) + avoidDepth, SpeedType.玻璃刀接近工进, false, 0));
                    }
                    Vector3 point = path[0];
                    machinePositions.Add(new MachiningSpeedPoint(new Vector3(point.X, point.Y, 0) + avoidDepth, SpeedType.玻璃刀接近工进, false, 0));
                }


                // Each ring is flipped to begin at its end nearer the current position.
                if (machinePositions.Count > 0)
                {

                    MachiningSpeedPoint last1 = machinePositions[machinePositions.Count - 1];
                    Vector3 lastPoint = last1.Point;
                    Vector3 headPoint = path[0];
                    Vector3 tailPoint = path[path.Count - 1];
                    if (Vector3.Distance(lastPoint, headPoint) > Vector3.Distance(lastPoint, tailPoint))
                    {
                        path.Reverse();
                    }
                }

                // The first ring is entered with a 雕铣工进 plunge point. The ring points themselves
                // use 接近工进.
                if (item == 0)
                {
                    Vector3 point1 = path[0];
                    machinePositions.Add(new MachiningSpeedPoint(point1, SpeedType.雕铣工进, false, 0));
                }
                path.ForEach(p => { machinePositions.Add(new MachiningSpeedPoint(p, SpeedType.接近工进, false, 0)); });
            }

            //收尾雕刻
            if (interiorArea2.Count > 0)
            {
                // The final contour pass follows the last ring and is oriented to start at its
                // nearer end.
                if (machinePositions.Count > 0)
                {
                    MachiningSpeedPoint lastMachinePosition = machinePositions[machinePositions.Count - 1];
                    Vector3 lastPoint = lastMachinePosition.Point;
                    Vector3 headPoint = interiorArea2[0];
                    Vector3 tailPoint = interiorArea2[interiorArea2.Count - 1];
                    if (Vector3.Distance(lastPoint, headPoint) > Vector3.Distance(lastPoint, tailPoint))
                    {
                        interiorArea2.Reverse();
                    }
                }

                interiorArea2.ForEach(p => { machinePositions.Add(new MachiningSpeedPoint(p, SpeedType.接近工进, false, 0)); });
            }




            // The outer entry point at the head or tail, whichever is nearer the first point, is
            // prepended so the path begins outside the panel.
            if (machinePositions.Count > 0)
            {
                //头尾需要加上铰链槽坐标
                if (Vector3.Distance(machinePositions[0].Point, new Vector3(pointHeadXYExtend.X, pointHeadXYExtend.Y, 0)) > Vector3.Distance(machinePositions[0].Point, new Vector3(pointTailXYExtend.X, pointTailXYExtend.Y, 0)))
                {
                    machinePositions.Insert(0, new MachiningSpeedPoint(new Vector3(pointTailXYExtend.X, pointTailXYExtend.Y, 0), SpeedType.接近工进, false, 0));
                }
                else
                {
                    machinePositions.Insert(0, new MachiningSpeedPoint(new Vector3(pointHeadXYExtend.X, pointHeadXYExtend.Y, 0), SpeedType.接近工进, false, 0));
                }
            }


            List<MachiningSpeedPoint> machinePositionsResult = new List<MachiningSpeedPoint>();



            if (machinePositions.Count > 0)
            {
                //开始雕刻
                double cutDepth = 0;

                //每次切入的单次深度值
                double cutOnceDepth = CommonPosUtil.GetCutDepthForTool(Tool, paramStation, isSingleMachine, false, AdvanceEnable, AdvanceSetting);
                // Depth stepping works as in the clear-edge path: an optional first depth, then
                // cutOnceDepth steps, with the last clamped to depthAll.
                double machineDepth = cutOnceDepth;
                if (AdvanceEnable && AdvanceSetting != null && AdvanceSetting.FirstMachingDepth > 0 && AdvanceSetting.FirstMachingDepth < AdvanceSetting.SingleMaxMachingDepth)
                {
                    machineDepth = AdvanceSetting.FirstMachingDepth;
                }

                int totalCut = 1;
                if (depthAll > machineDepth)
                {
                    totalCut = totalCut + (int)Math.Ceiling((depthAll - machineDepth) / cutOnceDepth);
                }

                for (int i = 0; i < totalCut; i++)
                {
                    if (i == 0)
                    {
                        cutDepth = cutDepth + machineDepth;
                    }
                    else
                    {
                        cutDepth = cutDepth + cutOnceDepth;
                    }
                    if (cutDepth > depthAll)
                    {
                        cutDepth = depthAll;
                    }


                    Vector3 zCoor = new Vector3(0, 0, -cutDepth);

                    // Each pass lifts, moves above the first point and replays the whole XY path.
                    // 玻璃刀接近工进 points are copied unchanged so they stay at the safe height; all
                    // others are lowered by cutDepth and keep their milling speed. As a result,
                    // pre-drilling and clear-edge strips repeat at every depth.
                    if (machinePositionsResult.Count > 0)
                    {
                        MachiningSpeedPoint lastMachinePosition = machinePositionsResult[machinePositionsResult.Count - 1];
                        Vector3 lastPoint = lastMachinePosition.Point;
                        machinePositionsResult.Add(new MachiningSpeedPoint(new Vector3(lastPoint.X, lastPoint.Y, 0) + avoidDepth, SpeedType.玻璃刀接近工进, false, 0));
                    }

                    machinePositionsResult.Add(new MachiningSpeedPoint(new Vector3(machinePositions[0].Point.X, machinePositions[0].Point.Y, 0) + avoidDepth, SpeedType.玻璃刀接近工进, false, 0));


                    machinePositions.ForEach(p =>
                    {
                        if (p.SpeedType == SpeedType.玻璃刀接近工进)
                        {
                            machinePositionsResult.Add(p);
                        }
                        else
                        {
                            machinePositionsResult.Add(new MachiningSpeedPoint(p.Point + zCoor, p.SpeedType, false, p.MillingSpeed));
                        }
                    });
                }

                // A final lift at the last point leaves the tool at the safe height.
                MachiningSpeedPoint lastMachinePositionM = machinePositions[machinePositions.Count - 1];
                Vector3 endPointLast = lastMachinePositionM.Point;
                machinePositionsResult.Add(new MachiningSpeedPoint(new Vector3(endPointLast.X, endPointLast.Y, 0) + avoidDepth, SpeedType.玻璃刀接近工进, false, 0));

            }



            #endregion

            #region 镜像

            //镜像 主板
            Vector3 to1 = new Vector3(0, 0, 0);
            // Z is mirrored and rotated as in the clear-edge path: 上面 adds the thickness, 下面
            // negates Z, and a non-顶面 Direction rotates the points.
            int seatFlag = 1;

            if (curMachiningFaceParam == OperatePlaneFlags.上面 || curMachiningFaceParam == OperatePlaneFlags.下面)
            {
                if (curMachiningFaceParam == OperatePlaneFlags.上面)
                {
                    to1 = new Vector3(0, 0, panelThicknessXY);
                    seatFlag = 1;
                }
                else if (curMachiningFaceParam == OperatePlaneFlags.下面)
                {
                    to1 = new Vector3(0, 0, 0);
                    seatFlag = -1;
                }


                for (int point = 0; point < machinePositionsResult.Count; point++)
                {
                    MachiningSpeedPoint item = machinePositionsResult[point];
                    Vector3 oldPoint = item.Point;
                    Vector3 newVector = new Vector3(oldPoint.X, oldPoint.Y, seatFlag * oldPoint.Z) + to1;
                    machinePositionsResult[point] = new MachiningSpeedPoint(newVector, item.SpeedType, item.CanXYZGanged, item.MillingSpeed);
                }

                //是否是底面过来的 是的话 切换主轴对调
                if (vertexFace != OperatePlaneFlags.顶面)
                {
                    double angle = RotateCommon.GetRangleFromDirection(OperatePlaneFlags.顶面, slotBase.ParamObj.Direction);
                    var result = RotateCommon.GetRotateAngleForMachinePoints(angle, toolVertexRoutePV, machinePositionsResult);
                    machinePositionsResult = result.Item2;
                }





                return machinePositionsResult;
            }
            else
            {

                // Side faces are mapped point by point exactly as in GetSpeedPointsClearEdge,
                // using OffsetDistance from the matching panel edge.
                double offsetDist = camDoorHingeParam.OffsetDistance;

                List<MachiningSpeedPoint> machinePositionsResult2 = new List<MachiningSpeedPoint>();
                double yCoord = 0;
                switch (curMachiningFace)
                {
                    case OperatePlaneFlags.底面:
                        yCoord = panelSimple.MinY + offsetDist;
                        break;
                    case OperatePlaneFlags.顶面:
                        yCoord = panelSimple.MaxY - offsetDist;
                        break;
                    case OperatePlaneFlags.左面:
                        yCoord = panelSimple.MinX + offsetDist;
                        break;
                    case OperatePlaneFlags.右面:
                        yCoord = panelSimple.MaxX - offsetDist;
                        break;
                }
                foreach (MachiningSpeedPoint item in machinePositionsResult)
                {
                    Vector3 point3FromVertexByFaceNormal = GeoMathUtil.GetVector3FromVertexByFaceNormal(targetFace, curMachiningFace, yCoord, 0, new Vector2(item.Point.X, item.Point.Y), item.Point.Z, panelPProfileMinXXY, panelPProfileMinYXY, panelPProfileMaxXXY, panelPProfileMaxYXY, panelSimple.MinX, panelSimple.MinY, panelSimple.MaxX, panelSimple.MaxY, panelProfileWidthYXY, panelProfileLengthXXY);
                    machinePositionsResult2.Add(new MachiningSpeedPoint(new Vector3(point3FromVertexByFaceNormal.X, point3FromVertexByFaceNormal.Y, point3FromVertexByFaceNormal.Z), item.SpeedType, item.CanXYZGanged, item.MillingSpeed));
                }
                #endregion

                return machinePositionsResult2;
            }
        }



        /// <summary>
        /// 小边存在时开料
        /// </summary>
        /// <param name="camParam"></param>
        /// <param name="tool"></param>
        /// <param name="paramStation"></param>
        /// <returns></returns>
        static double GetHingeStepBrokenLen(CDoorHingeParam camParam, CTool tool, GlobalProcessParamUtil paramStation, bool allowBig = false)
        {
            // Returns BrokenSkinThickness when it is positive and under the tool radius. A larger
            // value is returned as-is with allowBig, and capped at the radius without it. A
            // non-positive thickness returns 0. Example: diameter 8 and thickness 6 give 6 with
            // allowBig and 4 without.
            if (camParam.BrokenSkinThickness > 0)
            {
                if (camParam.BrokenSkinThickness < tool.Diameter * 0.5)
                {
                    return camParam.BrokenSkinThickness;
                }
                else
                {
                    if (allowBig && (camParam.BrokenSkinThickness > tool.Diameter * 0.5))
                    {
                       return camParam.BrokenSkinThickness;
                    }
                    return tool.Diameter * 0.5;
                }
            }
            return 0;
        }







    }
}
