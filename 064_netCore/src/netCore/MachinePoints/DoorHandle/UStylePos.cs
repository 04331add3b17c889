/*
 * Computes the outline of a U-shaped door-handle groove, seen from the panel's back side, as a
 * list of polyline vertices. The handle length and horizontal offset come from parameter helpers,
 * and the panel bounds fix where the groove sits. An optional side slot from GetSideSlotInfo
 * lowers the top of the groove and adds its own corner points. The handle's ArrowFace picks
 * whether the groove is measured from the left or right panel edge. The requested view type
 * decides which vertices are added and whether the outline is closed.
 */
using System;
using System.Collections.Generic;
using netDxf;
using netDxf.Entities;
using netModel;
using netToolLib;
using netModel.Enum;
using netModel.netHole;
using netHole;
using netCore.netMap;
namespace netCore.MachinePoints.DoorHandle
{
    /// <summary>
    /// U型把手
    /// </summary>
    public class UStylePos : BaseHandlePos
    {
        /// <summary>
        /// Builds the groove from straight sides, a deeper bottom and two corners inserted by
        /// GeoMapHelper, each given a size of half the handle length.
        /// </summary>
        public override  List<LwPolylineVertex> GetVertexesFromBackSide(PanelSimpleForRotate tempPanel,
            CDoorHandleParam tempParam, MachineStyleEnum styleEnum,HandleViewType handleVertexType)
        {
            List<LwPolylineVertex> vertexes = new List<LwPolylineVertex>();
            double specialLength = ParamHelper.ParamToDoorHandle.GetSpecialLength(tempParam, tempPanel.Length, tempPanel.Width);
            //单独计算X
            double specialX = GetSpecialDistanceX(tempParam, tempPanel.Length, tempPanel.Width);
            double maxx = tempPanel.MaxX;
            double minx = tempPanel.MinX;
            double maxy = tempPanel.MaxY;
            double miny = tempPanel.MinY;
            // Stays 0 in Slot view, because the side slot is not queried there, so the groove then
            // starts at the panel's top edge maxy.
            double specialLine = 0;

            LwPolylineVertex p1out = new LwPolylineVertex();
            LwPolylineVertex p4out = new LwPolylineVertex();
            LwPolylineVertex p1inUp = new LwPolylineVertex();
            LwPolylineVertex p4inUp = new LwPolylineVertex();
            //侧槽位显示判断
            if (handleVertexType != HandleViewType.Slot)
            {
                Tuple<double, LwPolylineVertex, LwPolylineVertex, LwPolylineVertex, LwPolylineVertex> slotInfo = GetSideSlotInfo(tempPanel, tempParam, styleEnum,handleVertexType);
                //槽位长度存在，则显示槽位线
                specialLine = slotInfo.Item1;
                // Slot corners are copied only for a positive slot length; otherwise the four
                // default vertices stay unused, since they are added only under the same check.
                if (specialLine > 0)
                {
                    p1out = slotInfo.Item2;
                    p4out = slotInfo.Item3;
                    p1inUp = slotInfo.Item4;
                    p4inUp = slotInfo.Item5;
                }

            }
            double halfspecialLength = specialLength / 2;
            // The handle parameter's Width is the depth of the straight sides below maxy, and the
            // bottom corners sit a further halfspecialLength below that.
            double height = tempParam.Width;
            LwPolylineVertex L1out = new LwPolylineVertex();
            LwPolylineVertex L3out = new LwPolylineVertex();
            LwPolylineVertex L1inDown = new LwPolylineVertex();
            LwPolylineVertex L2inDown = new LwPolylineVertex();
            LwPolylineVertex L3in = new LwPolylineVertex();
            LwPolylineVertex L4in = new LwPolylineVertex();
            //判断左槽右槽，计算各顶点
            if (tempParam.ArrowFace == OperatePlaneFlags.Left)
            {
                // Example with minx 0, maxy 600, specialX 50, specialLength 40, height 30 and
                // specialLine 0: the points are (50,600), (50,570), (50,550), (90,550), (90,570)
                // and (90,600).
                L1out = new LwPolylineVertex(minx + specialX, maxy - specialLine);
                L3out = new LwPolylineVertex(minx + specialX, maxy - height);
                L1inDown = new LwPolylineVertex(minx + specialX, maxy - height - halfspecialLength); 
                L2inDown = new LwPolylineVertex(minx + specialX + specialLength, maxy - height - halfspecialLength);
                L3in = new LwPolylineVertex(minx + specialX + specialLength, maxy - height);
                L4in = new LwPolylineVertex(minx + specialX + specialLength, maxy - specialLine);
            }
            else
            {
                // Mirror of the left case: the groove is measured inward from maxx, so its right
                // side lies at maxx - specialX.
                L1out = new LwPolylineVertex(maxx - specialX - specialLength, maxy - specialLine);
                L3out = new LwPolylineVertex(maxx - specialX - specialLength, maxy - height);
                L1inDown = new LwPolylineVertex(maxx - specialX - specialLength, maxy - height - halfspecialLength);
                L2inDown = new LwPolylineVertex(maxx - specialX, maxy - height - halfspecialLength);
                L3in = new LwPolylineVertex(maxx - specialX, maxy - height);
                L4in = new LwPolylineVertex(maxx - specialX, maxy - specialLine);
            }

            
            if (handleVertexType == HandleViewType.Select)
            {
                if (specialLine > 0)
                {
                    // Select view with a side slot adds the slot's inner points, then the U, then
                    // the slot's outer points in reverse, so the walk ends beside where it began.
                    vertexes.Add(p1inUp);
                    vertexes.Add(p4inUp);
                    vertexes.Add(L1out);
                    vertexes.Add(L3out);
                    vertexes.Add(L1inDown);
                    vertexes.Add(L2inDown);
                    vertexes.Add(L3in);
                    vertexes.Add(L4in);
                    vertexes.Add(p4out);
                    vertexes.Add(p1out);
                    // Appends a fresh copy of the first vertex so the outline is closed before the
                    // corners are inserted.
                    vertexes.Add(new LwPolylineVertex(vertexes[0].Position.X, vertexes[0].Position.Y));
                    // The corners are inserted after the closing vertex is added, and each is
                    // passed the same bottom vertex object that was placed in the list.
                    GeoMapHelper.InsertRCornerToVertexes(vertexes, L1inDown, halfspecialLength);
                    GeoMapHelper.InsertRCornerToVertexes(vertexes, L2inDown, halfspecialLength);
                }
                else
                {
                    vertexes.Add(L1out);
                    vertexes.Add(L3out);
                    vertexes.Add(L1inDown);
                    vertexes.Add(L2inDown);
                    vertexes.Add(L3in);
                    vertexes.Add(L4in);
                    vertexes.Add(new LwPolylineVertex(L1out.Position.X, L1out.Position.Y));
                    GeoMapHelper.InsertRCornerToVertexes(vertexes, L1inDown, halfspecialLength);
                    GeoMapHelper.InsertRCornerToVertexes(vertexes, L2inDown, halfspecialLength);
                }
            }
            else if (handleVertexType == HandleViewType.Slot)
            {
                // Slot view draws only the closed U, without the slot's corner points.
                vertexes.Add(L1out);
                vertexes.Add(L3out);
                vertexes.Add(L1inDown);
                vertexes.Add(L2inDown);
                vertexes.Add(L3in);
                vertexes.Add(L4in); 
                vertexes.Add(new LwPolylineVertex(L1out.Position.X, L1out.Position.Y));
                GeoMapHelper.InsertRCornerToVertexes(vertexes, L1inDown, halfspecialLength);
                GeoMapHelper.InsertRCornerToVertexes(vertexes, L2inDown, halfspecialLength);

            }
            else if (handleVertexType == HandleViewType.HandleSlot)
            {
                // HandleSlot view leaves out the closing vertex, so the U stays open at the top,
                // and slot corners are not drawn even when a slot exists.
                vertexes.Add(L1out);
                vertexes.Add(L3out);
                vertexes.Add(L1inDown);
                vertexes.Add(L2inDown);
                vertexes.Add(L3in);
                vertexes.Add(L4in); 
                GeoMapHelper.InsertRCornerToVertexes(vertexes, L1inDown, halfspecialLength);
                GeoMapHelper.InsertRCornerToVertexes(vertexes, L2inDown, halfspecialLength);

            }
            // Any other view type returns an empty list.
            return vertexes;
        }

    }
}
