/*
 * Builds the outline of a half-moon handle as LwPolyline vertices for one view type. The arc has
 * radius tempParam.Radius and is cut into the maxY edge. It is placed specialDistanceX in from
 * minX when ArrowFace is kPosiX, or in from maxX when it is kNegX. For views other than Back,
 * GetSideSlotInfo can supply a side slot depth and four slot points. A positive slot depth raises
 * the arc ends to maxY - slotDepth and moves them inward by arcOffsetDist. Corner views build a
 * closed loop, Back a closed arc and Bottom an open arc. The rounding step in
 * CMathHelper.ChangeRCornerToVertexes receives listV with the three arc points.
 */
using netCore.Util;
using netCore.ParamHelper;
using netDxf;
using netDxf.Entities;
using netG;
using netHole;
using netModel;
using netModel.Enum;
using netModel.netHole;
using netToolLib;
using System;
using System.Collections.Generic;
using static NceCrcHelper.NceCrcApi;
using System.Web;

namespace netCore.MachinePoints.DoorHandle
{
    /// <summary>
    /// 半月形拉手
    /// </summary>
    public class SemiCircleMoonPos : BaseHandlePos
    {
        #region 公共方法

        #region 从背面获取

        /// <summary>
        /// 从截面反面获取Polyline
        /// </summary>
        /// <param name="tempPanel">板件原始尺寸位置</param>
        /// <param name="tempParam">拉手参数</param>
        /// <param name="styleEnum">拉手加工方式</param>
        /// <param name="handleVertexType">当前拉手轮廓类型</param>
        /// <returns></returns>
        public override List<LwPolylineVertex> GetVertexesFromBackSide(PanelSimpleForRotate tempPanel, CDoorHandleParam tempParam, MachineStyleEnum styleEnum, HandleViewType handleVertexType)
        {
            var listV = new List<LwPolylineVertex>();
            double specialLength = ParamToDoorHandle.GetSpecialLength(tempParam, tempPanel.Length, tempPanel.Width);
            // Distance from the referenced X edge to the near end of the arc.
            double specialDistanceX = GetSpecialDistanceX(tempParam, tempPanel.Length, tempPanel.Width);
            double maxX = tempPanel.MaxX;
            double minX = tempPanel.MinX;
            double maxY = tempPanel.MaxY;
            double minY = tempPanel.MinY;
            // Stays 0 for the Back view, so that view never uses slot points and its arc ends sit
            // on maxY.
            double slotDepth = 0;
            double halfMoonR = tempParam.Radius;
            // A zero radius is replaced with 0.1, so the arc points and the rounding calls get a
            // non-zero radius.
            if (halfMoonR == 0)
            {
                halfMoonR = 0.1;
            }
            double doubleR = halfMoonR * 2;
            LwPolylineVertex p1 = new LwPolylineVertex();
            LwPolylineVertex p2 = new LwPolylineVertex();
            LwPolylineVertex p3 = new LwPolylineVertex();
            LwPolylineVertex p4 = new LwPolylineVertex();
            if (handleVertexType != HandleViewType.Back)
            {
                var t1 = GetSideSlotInfo(tempPanel, tempParam, styleEnum, handleVertexType);
                slotDepth = t1.Item1;
                // Slot points are taken only for a positive depth; note that p4 comes from Item4
                // and p3 from Item5.
                if (slotDepth > 0)
                {
                    p1 = t1.Item2;
                    p2 = t1.Item3;
                    p4 = t1.Item4;
                    p3 = t1.Item5;

                }
            }
            double arcOffsetDist = 0;
            if (slotDepth > 0 && halfMoonR > 0)
            {
                // Moves each arc end inward where the slot cuts the arc. For R = 20 and slotDepth
                // = 10: asin(0.5) is 30°, half is 15°, and tan 15° is about 0.268, which gives an
                // offset of about 2.68.
                arcOffsetDist = slotDepth * Math.Tan(Math.Asin(slotDepth / halfMoonR) * 0.5);
            }
            LwPolylineVertex cutter1 = new LwPolylineVertex();
            LwPolylineVertex cutter2 = new LwPolylineVertex();
            LwPolylineVertex cutter3 = new LwPolylineVertex();
            // The vertices are built for kPosiX and kNegX only; for any other ArrowFace they keep
            // their default construction.
            if (tempParam.ArrowFace == OperatePlaneFlags.kPosiX)
            {
                // For example, with minX 0, specialDistanceX 100, R 20 and no slot, the points are
                // (100, maxY), (120, maxY - 20) and (140, maxY).
                cutter1 = new LwPolylineVertex(minX + specialDistanceX + arcOffsetDist, maxY - slotDepth);
                cutter2 = new LwPolylineVertex(minX + specialDistanceX + halfMoonR, maxY - halfMoonR);
                cutter3 = new LwPolylineVertex(minX + specialDistanceX + doubleR - arcOffsetDist, maxY - slotDepth);
            }
            else if (tempParam.ArrowFace == OperatePlaneFlags.kNegX)
            {
                cutter1 = new LwPolylineVertex(maxX - specialDistanceX - doubleR + arcOffsetDist, maxY - slotDepth);
                cutter2 = new LwPolylineVertex(maxX - specialDistanceX - halfMoonR, maxY - halfMoonR);
                cutter3 = new LwPolylineVertex(maxX - specialDistanceX - arcOffsetDist, maxY - slotDepth);
            }
            if (handleVertexType == HandleViewType.Corner)
            {
                if (slotDepth > 0)
                {
                    // The loop runs p4, p3, the arc, p2, p1, then a copy of the first point to
                    // close it.
                    listV.Add(p4);
                    listV.Add(p3);
                    listV.Add(cutter1);
                    listV.Add(cutter2);
                    listV.Add(cutter3);
                    listV.Add(p2);
                    listV.Add(p1);
                    listV.Add(new LwPolylineVertex(listV[0].Position.X, listV[0].Position.Y));
                    //处理圆弧加工点
                    CMathHelper.ChangeRCornerToVertexes(listV, cutter1, halfMoonR, CornerDirection.Back);
                    // cutter1 and cutter2 are passed with halfMoonR and CornerDirection.Back;
                    // nothing is assigned from these calls, so any change reaches the caller
                    // through listV.
                    CMathHelper.ChangeRCornerToVertexes(listV, cutter2, halfMoonR, CornerDirection.Back);

                }
                else
                {
                    // With no slot, the Corner view is the closed three-point arc, the same as the
                    // Back view.
                    listV.Add(cutter1);
                    listV.Add(cutter2);
                    listV.Add(cutter3);
                    listV.Add(new LwPolylineVertex(cutter1.Position.X, cutter1.Position.Y));
                    CMathHelper.ChangeRCornerToVertexes(listV, cutter1, halfMoonR, CornerDirection.Back);
                    CMathHelper.ChangeRCornerToVertexes(listV, cutter2, halfMoonR, CornerDirection.Back);
                }
            }
            else if (handleVertexType == HandleViewType.Back)
            {
                listV.Add(cutter1);
                listV.Add(cutter2);
                listV.Add(cutter3);
                listV.Add(new LwPolylineVertex(cutter1.Position.X, cutter1.Position.Y));
                CMathHelper.ChangeRCornerToVertexes(listV, cutter1, halfMoonR, CornerDirection.Back);
                CMathHelper.ChangeRCornerToVertexes(listV, cutter2, halfMoonR, CornerDirection.Back);
            }
            else if (handleVertexType == HandleViewType.Bottom)
            {
                // Bottom gets no closing vertex, so its outline stays open.
                listV.Add(cutter1);
                listV.Add(cutter2);
                listV.Add(cutter3);
                CMathHelper.ChangeRCornerToVertexes(listV, cutter1, halfMoonR, CornerDirection.Back);
                CMathHelper.ChangeRCornerToVertexes(listV, cutter2, halfMoonR, CornerDirection.Back);
            }
            // Any other view type returns an empty list.
            return listV;
        }

        #endregion
        #endregion
    }
}
