/*
 * Turns slot parameter objects into slot objects positioned on a panel. One method builds a
 * straight slot along a panel edge, one builds an inclined slot with a tilted normal, and one
 * builds an oblique slot with centre, length, width, depth and an outline polygon. Each copies the
 * tool and process settings and takes its IDs from an old object when one is given. Each then
 * places start and end points from the direction and arrow face, or from an outline edge the user
 * picked, and fills points or vertices. The oblique-slot overload of GetObliqueSlotFromParam
 * forwards to GetObliqueSlotBasicInfoFromParam, which ends by calling
 * GetObliqueSlotVertexesFromParam.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using netCore.Geo;
using netDxf.Entities;
using netDxf;
using netHole;
using netModel.Enum;
using netToolLib;
using netCore.netMap;
using netHoleModel;
using netModel.netHole;

namespace netCore.ParamHelper
{
    /// <summary>
    /// Has only static methods and no fields, so no state carries over between calls; each call
    /// returns a newly created slot object.
    /// </summary>
    public class ParamToObliqueSlot
    {
        /// <summary>
        /// Builds an edge slot whose depth and width both equal the panel thickness. Direction
        /// picks the edge that fixes the cross coordinate, and ArrowFace sets the running
        /// coordinate. When oldCam is given, its GuIdCode and dust-cover flag are kept so the
        /// rebuilt slot replaces the old one.
        /// </summary>
        public static CBaseSlot GetObliqueSlotFromParam(CBasePanel mapPlane, CSlotParam slotParam, CBaseSlot oldCam)
        {
            CBaseSlot result = new CBaseSlot();
            result.OperatePlane = slotParam.Face;
            result.ParamObj = slotParam;
            result.ObliqueFace = slotParam.ObliqueFace;
            result.ToolNo = slotParam.ToolNum;
            if (!string.IsNullOrEmpty(slotParam.ToolNum))
            {
                result.ToolsList.Add(slotParam.ToolNum);
            }

            // Rounding to 3 decimals means a thickness of 18.0004 gives a depth and width of 18.
            // Width is copied from depth, so the slot section is square.
            result.Depth = Math.Round(mapPlane.Thickness, 3);
            result.Width = result.Depth;
            if (oldCam != null)
            {
                result.GuIdCode = oldCam.GuIdCode;
                result.DustCoverDisabled = oldCam.DustCoverDisabled;
            }

            // Both parent IDs point at the slot's own ID. With no oldCam this is whatever GuIdCode
            // a new CBaseSlot starts with.
            result.ParentMainGuIdCode = result.GuIdCode;
            result.ParentGuIdCode = result.GuIdCode;
            result.MachineStyle = MachineStyleEnum.CNCSlotObliqueStyle;

            result.StartPoint.Z = 0;
            result.EndPoint.Z = 0;
            double panelMaxX = mapPlane.MaxX;
            double panelMaxY = mapPlane.MaxY;
            double panelMinX = mapPlane.MinX;
            double panelMinY = mapPlane.MinY;
            double offsetDefault = mapPlane.Thickness / 2;
            // This writes to the caller's slotParam, so any Offset set before the call is replaced
            // by half the thickness and stays on the param afterwards.
            slotParam.Offset = offsetDefault;
            // Sets the fixed coordinate half a thickness inside the chosen edge. For example,
            // thickness 18 with MinY 0 and Direction BackWard puts both points at Y 9.
            if (slotParam.Direction == OperatePlaneFlags.BackWard)
            {
                result.StartPoint.Y = panelMinY + slotParam.Offset;
                result.EndPoint.Y = panelMinY + slotParam.Offset;
            }
            else if (slotParam.Direction == OperatePlaneFlags.ForWord)
            {
                result.StartPoint.Y = panelMaxY - slotParam.Offset;
                result.EndPoint.Y = panelMaxY - slotParam.Offset;
            }
            else if(slotParam.Direction == OperatePlaneFlags.Left)
            {
                result.StartPoint.X = panelMinX + slotParam.Offset;
                result.EndPoint.X = panelMinX + slotParam.Offset;
            }
            else if (slotParam.Direction == OperatePlaneFlags.Right)
            {
                result.StartPoint.X = panelMaxX - slotParam.Offset;
                result.EndPoint.X = panelMaxX - slotParam.Offset;
            }

            // Sets the running coordinate, taking BuckleLenL off the start end and BuckleLenR off
            // the far end. For example, ArrowFace Left with X from 0 to 600, L 10 and R 20 gives a
            // start X of 10 and an end X of 580.
            if (slotParam.ArrowFace == OperatePlaneFlags.BackWard)
            {
                result.StartPoint.Y = panelMinY + slotParam.BuckleLenL;
                result.EndPoint.Y = panelMaxY - slotParam.BuckleLenR;
            }
            else if (slotParam.ArrowFace == OperatePlaneFlags.ForWord)
            {
                result.StartPoint.Y = panelMaxY - slotParam.BuckleLenL;
                result.EndPoint.Y = panelMinY + slotParam.BuckleLenR;
            }
            else if (slotParam.ArrowFace == OperatePlaneFlags.Left)
            {
                result.StartPoint.X = panelMinX + slotParam.BuckleLenL;
                result.EndPoint.X = panelMaxX - slotParam.BuckleLenR;
            }
            else if (slotParam.ArrowFace == OperatePlaneFlags.Right)
            {
                result.StartPoint.X = panelMaxX - slotParam.BuckleLenL;
                result.EndPoint.X = panelMinX + slotParam.BuckleLenR;
            }

            result.SlotType = slotParam.IsVertical ? SlotTypeFlags.Vertical : SlotTypeFlags.Horizonal;
            result.Points.Clear();
            // Points are built on the slot's own operate plane, using the thickness as width.
            result.Points = CamObjectHelper.GetSlotPoints(result.OperatePlane, result.SlotType,result.StartPoint,result.EndPoint  ,result.Width);
            // A slot marked as not to be processed is still returned, but it is flagged MyDisable.
            if (slotParam.IsProcess == false)
            {
                result.ProcessStatus = ProcessFlags.MyDisable;
            }

            return result;
        }
        /// <summary>
        /// 得到斜边callback
        /// </summary>
        /// <param name="mapPlane"></param>
        /// <param name="slotParam"></param>
        /// <param name="oldCam"></param>
        /// <param name="canCreate"></param>
        /// <returns></returns>
        public static CBaseSlot GetInclinedSlotFromParam(CBasePanel mapPlane, CSlotParam slotParam, CBaseSlot oldCam, ref bool canCreate)
        {
            // Set to true first, so only the early returns for a bad picked edge clear it.
            canCreate = true;
            CBaseSlot result = new CBaseSlot();
            result.OperatePlane = slotParam.Face;
            result.ParamObj = slotParam;
            result.ObliqueFace = slotParam.ObliqueFace;
            result.ToolNo = slotParam.ToolNum;
            if (!string.IsNullOrEmpty(slotParam.ToolNum))
            {
                result.ToolsList.Add(slotParam.ToolNum);
            }

            result.Depth = slotParam.Depth;
            result.Width = slotParam.Width;
            result.CornerRadius = slotParam.Radius;
            result.ProcessingSpeed = slotParam.ProcessingSpeed;
            result.DownSpeed = slotParam.DownSpeed;
            if (oldCam != null)
            {
                result.GuIdCode = oldCam.GuIdCode;
                result.DustCoverDisabled = oldCam.DustCoverDisabled;
            }

            result.ParentMainGuIdCode = result.GuIdCode;
            result.ParentGuIdCode = result.GuIdCode;
            result.MachineStyle = MachineStyleEnum.CNCSlotObliqueStyle;

            // Both ends sit at height Offset, so Offset acts as the slot's Z level here rather
            // than as an edge distance.
            result.StartPoint.Z = slotParam.Offset;
            result.EndPoint.Z = result.StartPoint.Z;
            // Depth left to cut below Offset. It is clamped at 0 so a DepthLeave larger than
            // Offset cannot give a negative shift.
            double depthRest = slotParam.Offset - slotParam.DepthLeave;
            if (depthRest < 0)
            {
                depthRest = 0;
            }

            // Horizontal shift of the slot line from the edge. For example, Offset 18, DepthLeave
            // 3 and angle 45 give depthRest 15 and len 15. An angle of 0 gives len 0.
            double len = depthRest * Math.Tan(slotParam.ObliqueAngle * Math.PI / 180.0);
            if (slotParam.IsHypotenuseCustomize)
            {
                // With no picked edge there is nothing to place. The returned result has tool and
                // IDs set but no points or vertices.
                if (slotParam.HypotenuseStartEndPoint == null)
                {
                    canCreate = false;
                    return result;
                }
                Vector2 start = slotParam.HypotenuseStartEndPoint.Item1;
                Vector2 end = slotParam.HypotenuseStartEndPoint.Item2;
                var verteces = mapPlane.Vertexes.Select(p => p.Position).ToList();
                
                // Item2 gives the picked edge's winding relative to the outline. When Item1 is
                // false and Item2 is null, the edge cannot be oriented and creation is refused.
                var t = 
                        GeoMathUtil.GetIsSameClockDirection(slotParam.HypotenuseStartEndPoint, verteces);
                if (!t.Item1)
                {
                    if (t.Item2 == null)
                    {
                        canCreate = false;
                        return result;
                    }
                }
                bool isSameClockDir = t.Item2.Value;

                result.IsHypotenuseCustomize = true;
                // The perpendicular side is chosen from the winding result, so the same picked
                // edge can yield either side.
                result.HypotenuseVector = GeoMathUtil.GetPerpendicularVector(start,end,isSameClockDir);

                Vector2 newLineStart = new Vector2(start.X,start.Y);
                Vector2 newLineEnd = new Vector2(end.X,end.Y);
                
                // Moves both ends of the picked edge by len along the perpendicular, keeping the
                // shifted line parallel to the edge.
                newLineStart.X = newLineStart.X + len * result.HypotenuseVector.X;
                newLineStart.Y = newLineStart.Y + len * result.HypotenuseVector.Y;

                newLineEnd.X = newLineEnd.X + len * result.HypotenuseVector.X;
                newLineEnd.Y = newLineEnd.Y + len * result.HypotenuseVector.Y;

                // Trims BuckleLenL measured from the start toward the end, then BuckleLenR from
                // the end toward the already trimmed start.
                newLineStart = GeoMathUtil.GetPointOnLine(newLineStart,newLineEnd,slotParam.BuckleLenL);
                newLineEnd = GeoMathUtil.GetPointOnLine(newLineEnd, newLineStart, slotParam.BuckleLenR);
                result.StartPoint.X = newLineStart.X;
                result.StartPoint.Y = newLineStart.Y;
                result.EndPoint.X = newLineEnd.X;
                result.EndPoint.Y = newLineEnd.Y;
                
                // Midpoint of the trimmed line, stored for later use on the result.
                result.CenterHypotenuse = new Vector2((result.StartPoint.X + result.EndPoint.X) * 0.5, (result.StartPoint.Y + result.EndPoint.Y) * 0.5);


                // The normal leans against the perpendicular and takes Z +1 for an Up oblique face
                // or -1 for Down. For example, vector (1,0) with Up gives (-0.707, 0, 0.707) after
                // normalising. Any other face leaves Z at 0.
                Vector3 v = new Vector3(-result.HypotenuseVector.X,-result.HypotenuseVector.Y,0);

                if (result.ObliqueFace == OperatePlaneFlags.Up)
                {
                    v.Z = 1;
                }
                else if (result.ObliqueFace == OperatePlaneFlags.Down)
                {
                    v.Z = -1;
                }

                v.Normalize();
                result.ObliqueNormal = v;
            }
            else
            {
                // Edge-parallel case: vertical slots fix X and horizontal slots fix Y, len inside
                // the edge named by CurFace. Any CurFace other than Left (vertical) or BackWard
                // (horizontal) uses the max edge.
                if (slotParam.IsVertical)
                {
                    if (slotParam.CurFace == OperatePlaneFlags.Left)
                    {
                        result.StartPoint.X = mapPlane.MinX + len;
                    }
                    else
                    {
                        result.StartPoint.X = mapPlane.MaxX - len;
                    }

                    result.EndPoint.X = result.StartPoint.X;
                }
                else
                {
                    if (slotParam.CurFace == OperatePlaneFlags.BackWard)
                    {
                        result.StartPoint.Y = mapPlane.MinY + len;
                    }
                    else
                    {
                        result.StartPoint.Y = mapPlane.MaxY - len;
                    }

                    result.EndPoint.Y = result.StartPoint.Y;
                }

                // SlotType is set only in this branch. A custom-hypotenuse slot keeps the default
                // SlotType of a new CBaseSlot.
                result.SlotType = slotParam.IsVertical ? SlotTypeFlags.Vertical : SlotTypeFlags.Horizonal;

                if (slotParam.IsVertical)
                {
                    // For vertical slots, any ArrowFace other than BackWard runs from MaxY down to
                    // MinY.
                    if (slotParam.ArrowFace == OperatePlaneFlags.BackWard)
                    {
                        result.StartPoint.Y = mapPlane.MinY + slotParam.BuckleLenL;
                        result.EndPoint.Y = mapPlane.MaxY - slotParam.BuckleLenR;
                    }
                    else
                    {
                        result.StartPoint.Y = mapPlane.MaxY - slotParam.BuckleLenL;
                        result.EndPoint.Y = mapPlane.MinY + slotParam.BuckleLenR;
                    }
                }
                else
                {
                    // For horizontal slots, any ArrowFace other than Left runs from MaxX down to
                    // MinX.
                    if (slotParam.ArrowFace == OperatePlaneFlags.Left)
                    {
                        result.StartPoint.X = mapPlane.MinX + slotParam.BuckleLenL;
                        result.EndPoint.X = mapPlane.MaxX - slotParam.BuckleLenR;
                    }
                    else
                    {
                        result.StartPoint.X = mapPlane.MaxX - slotParam.BuckleLenL;
                        result.EndPoint.X = mapPlane.MinX + slotParam.BuckleLenR;
                    }
                }

                result.ObliqueNormal = OperatePlaneUtil.GetInclinedSlotNormal(result.OperatePlane, result.ObliqueFace);
                // The base normal is taken as the 45-degree case, and only the difference from 45
                // is rotated in. For example, an angle of 60 rotates by 15 degrees, and 45 leaves
                // the base normal unchanged.
                double angle = slotParam.ObliqueAngle - 45;
                Vector3 normal = Vector3.UnitZ;
                // BackWard and ForWord rotate about X, Left and Right about Y. BackWard and Right
                // flip the sign so the tilt mirrors on opposite faces. Other planes keep UnitZ as
                // the axis.
                switch (result.OperatePlane)
                {
                    case OperatePlaneFlags.BackWard:
                    {
                        normal = Vector3.UnitX;
                        angle *= -1;
                        break;
                    }
                    case OperatePlaneFlags.ForWord:
                    {
                        normal = Vector3.UnitX;
                        break;
                    }
                    case OperatePlaneFlags.Left:
                    {
                        normal = Vector3.UnitY;
                        break;
                    }
                    case OperatePlaneFlags.Right:
                    {
                        normal = Vector3.UnitY;
                        angle *= -1;
                        break;
                    }
                }

                result.ObliqueNormal = MathHelper.RotateAboutAxis(result.ObliqueNormal, normal, angle * Math.PI / 180.0);
            }

            result.Points.Clear();
            // Points are always built on the Up plane, whatever the operate plane, and both
            // branches feed this same call.
            result.Points = CamObjectHelper.GetSlotPoints(OperatePlaneFlags.Up,result.SlotType, result.StartPoint, result.EndPoint, result.Width);
            // Vertexes come from the straight-slot helper, applied to the points placed above.
            result.Vertexes = ParamToSlot.GetSlotVertexesFromParam(result, OperatePlaneFlags.Up);
            if (slotParam.IsProcess == false)
            {
                result.ProcessStatus = ProcessFlags.MyDisable;
            }

            return result;
        }

        /// <summary>
        /// 将在编辑框输入参数值，转换成斜槽对象(求中点坐标的点位 以及长宽数值)
        /// </summary>
        /// <param name="paramSlot"></param>
        /// <param name="panel"></param>
        /// <param name="canCreate"></param>
        /// <param name="oldslot"></param>
        /// <returns></returns>
        public static CBaseObliqueSlot GetObliqueSlotBasicInfoFromParam(CObliqueSlotParam paramSlot, CBasePanel panel,
            ref bool canCreate, CBaseObliqueSlot oldslot = null)
        {
            canCreate = true;
            // Works on a deep copy, so the later MachineId write changes the copy held in ParamObj
            // and not the caller's paramSlot.
            CObliqueSlotParam param = (CObliqueSlotParam) paramSlot.DeepCopy();
            CBaseObliqueSlot oblobj = new CBaseObliqueSlot();
            oblobj.OperatePlane = param.CurFace;
            oblobj.ToolNo = param.ToolNo;
            oblobj.FeedDirection = param.FeedDirection;

            if (!string.IsNullOrEmpty(param.ToolNo))
            {
                oblobj.ToolsList.Add(param.ToolNo);
            }

            // Thickness sets the depth, while the X and Y limits below come from the outline
            // vertices rather than the panel's stored bounds.
            double panelThickness = panel.Thickness;

            //板件的最大坐标  体现板的外轮廓
            double panelMaxX = panel.Vertexes.Max(o => o.Position.X);
            double panelMinX = panel.Vertexes.Min(o => o.Position.X);
            double panelMaxY = panel.Vertexes.Max(o => o.Position.Y);
            double panelMinY = panel.Vertexes.Min(o => o.Position.Y);

            //剩余的加工厚度
            double depthLeave = param.DepthLeave;
            //其他参数
            double buckleLenUp, buckleLenDown;
            buckleLenUp = param.BuckleLenUp;
            buckleLenDown = param.BuckleLenDown;
            double width = 0;
            //计算加工深度值
            double depth = panelThickness - depthLeave;

            width = Math.Tan(param.Angle * Math.PI / 180) * depth;
            oblobj.ParamObj = param;
            oblobj.Width = width;
            oblobj.Depth = depth;

            //根据加工面确定具体的加工参考坐标值
            double XCoor = 0.0;
            double YCoor = 0.0;
            double ZCoor = 0.0;

            // Z is the middle of the cut band, measured from the bottom. With the numbers above
            // this is 2 + 8 = 10. On the Down face it becomes 8, because the band starts at that
            // face.
            ZCoor = depthLeave + depth * 0.5;
            if (paramSlot.CurFace == OperatePlaneFlags.Down)
            {
                ZCoor = depth * 0.5;
            }

            double length = 0;
            // Custom mode uses the picked outline edge itself: its length becomes the slot length,
            // with no buckle trims.
            if (oblobj.ParamObj.IsHypotenuseCustomize)
            {
                if (oblobj.ParamObj.HypotenuseStartEndPoint == null)
                {
                    canCreate = false;
                    return oblobj;
                }
                Vector2 start = oblobj.ParamObj.HypotenuseStartEndPoint.Item1;
                Vector2 end = oblobj.ParamObj.HypotenuseStartEndPoint.Item2;
                length = Vector2.Distance(start, end);
                var verteces = panel.Vertexes.Select(p => p.Position).ToList();
                // Winding of the whole outline. It is combined with the edge's direction so the
                // perpendicular can be chosen, for example, to point into the panel.
                bool isAnticlock = GeoMathUtil.IsPolygonAntiClockWise(verteces);
                bool? clockDir = null;
                // The picked edge must match two consecutive outline vertices within 0.1, in
                // either order. The closing edge from the last vertex back to the first is tested
                // as well.
                for (int i = 0; i < verteces.Count; i++)
                {
                    if (Vector2.Distance(start, verteces[i]) < 0.1 &&
                        Vector2.Distance(end, verteces[(i + 1) % verteces.Count]) < 0.1)
                    {
                        clockDir = true;
                        break;
                    }

                    if (Vector2.Distance(start, verteces[(i + 1) % verteces.Count]) < 0.1 &&
                        Vector2.Distance(end, verteces[i]) < 0.1)
                    {
                        clockDir = false;
                        break;
                    }
                }

                if (clockDir == null)
                {
                    canCreate = false;
                    return oblobj;
                }

                // When the pick was made against the outline order, the winding flag is inverted
                // so the perpendicular still lands on the same side.
                if (clockDir == false)
                {
                    isAnticlock = !isAnticlock;
                }
                
                oblobj.IsHypotenuseCustomize = true;
                oblobj.HypotenuseVector = GeoMathUtil.GetPerpendicularVector(start, end, isAnticlock);
                Vector2 center = new Vector2((start.X + end.X) * 0.5, (start.Y + end.Y) * 0.5);
                // The centre is the edge midpoint pushed half a width along the perpendicular, so
                // it lies mid-band.
                center = GeoMathUtil.MovePointAlongVector(center, oblobj.HypotenuseVector, width * 0.5);
                XCoor = center.X;
                YCoor = center.Y;
            }
            //计算位置坐标
            else if (param.Direction == OperatePlaneFlags.BackWard && param.ArrowFace == OperatePlaneFlags.Right)
            {
                // Each Direction and ArrowFace pair below measures the span of the outline
                // vertices lying within 0.1 of that edge. Other pairings leave XCoor, YCoor and
                // length at 0.
                YCoor = panelMinY + width*0.5;
                //计算长度
                double yMinx = panel.Vertexes.FindAll(o => o.Position.Y < panelMinY + 0.1).Min(o => o.Position.X);
                double yMax = panel.Vertexes.FindAll(o => o.Position.Y < panelMinY + 0.1).Max(o => o.Position.X);
                length = yMax - yMinx - buckleLenUp - buckleLenDown;

                // For example, a bottom edge from X 0 to 600 with BuckleLenUp 10 and BuckleLenDown
                // 20 gives length 570 and XCoor (600-10+0+20)/2 = 305, the centre of the span 20
                // to 590.
                XCoor = (yMax - buckleLenUp + yMinx + buckleLenDown) * 0.5;

            }
            else if (param.Direction == OperatePlaneFlags.BackWard && param.ArrowFace == OperatePlaneFlags.Left)
            {
                YCoor = panelMinY+ width*0.5;
                double yMinx = panel.Vertexes.FindAll(o => o.Position.Y < panelMinY + 0.1).Min(o => o.Position.X);
                double yMax = panel.Vertexes.FindAll(o => o.Position.Y < panelMinY + 0.1).Max(o => o.Position.X);
                length = yMax - yMinx - buckleLenUp - buckleLenDown;
                // ArrowFace Left swaps which end each buckle length trims, compared with Right.
                XCoor = (yMax - buckleLenDown + yMinx + buckleLenUp) * 0.5;

            }
            else if (param.Direction == OperatePlaneFlags.ForWord && param.ArrowFace == OperatePlaneFlags.Right)
            {
                // Same as the back edge, but for the front edge at MaxY, with the band set half a
                // width inside it.
                YCoor = panelMaxY- width*0.5;
                double yMinx = panel.Vertexes.FindAll(o => o.Position.Y > panelMaxY - 0.1).Min(o => o.Position.X);
                double yMax = panel.Vertexes.FindAll(o => o.Position.Y > panelMaxY - 0.1).Max(o => o.Position.X);
                length = yMax - yMinx - buckleLenUp - buckleLenDown;
                XCoor = (yMax - buckleLenUp + yMinx + buckleLenDown) * 0.5;

            }
            else if (param.Direction == OperatePlaneFlags.ForWord && param.ArrowFace == OperatePlaneFlags.Left)
            {
                YCoor = panelMaxY -1* width*0.5;
                double yMinx = panel.Vertexes.FindAll(o => o.Position.Y > panelMaxY - 0.1).Min(o => o.Position.X);
                double yMax = panel.Vertexes.FindAll(o => o.Position.Y > panelMaxY - 0.1).Max(o => o.Position.X);
                length = yMax - yMinx - buckleLenUp - buckleLenDown;
                XCoor = (yMax - buckleLenDown + yMinx + buckleLenUp) * 0.5;

            }
            else if (param.Direction == OperatePlaneFlags.Left && param.ArrowFace == OperatePlaneFlags.BackWard)
            {
                // Left and right edges swap the roles: X is fixed half a width inside the edge,
                // and the span is measured in Y.
                XCoor = panelMinX + width * 0.5;
                double xMiny = panel.Vertexes.FindAll(o => o.Position.X < panelMinX + 0.1).Min(o => o.Position.Y);
                double xMaxy = panel.Vertexes.FindAll(o => o.Position.X < panelMinX + 0.1).Max(o => o.Position.Y);
                length = xMaxy - xMiny - buckleLenUp - buckleLenDown;
                // With ArrowFace BackWard, BuckleLenDown trims the max Y end and BuckleLenUp trims
                // the min Y end. ForWord reverses this.
                YCoor = (xMaxy - buckleLenDown + xMiny + buckleLenUp) * 0.5;

            }
            else if (param.Direction == OperatePlaneFlags.Left && param.ArrowFace == OperatePlaneFlags.ForWord)
            {
                XCoor = panelMinX + width * 0.5;
                double xMiny = panel.Vertexes.FindAll(o => o.Position.X < panelMinX + 0.1).Min(o => o.Position.Y);
                double xMaxy = panel.Vertexes.FindAll(o => o.Position.X < panelMinX + 0.1).Max(o => o.Position.Y);
                length = xMaxy - xMiny - buckleLenUp - buckleLenDown;
                YCoor = (xMaxy - buckleLenUp + xMiny + buckleLenDown) * 0.5;

            }
            else if (param.Direction == OperatePlaneFlags.Right && param.ArrowFace == OperatePlaneFlags.BackWard)
            {
                XCoor = panelMaxX - width * 0.5;
                double xMiny = panel.Vertexes.FindAll(o => o.Position.X > panelMaxX - 0.1).Min(o => o.Position.Y);
                double xMaxy = panel.Vertexes.FindAll(o => o.Position.X > panelMaxX - 0.1).Max(o => o.Position.Y);
                length = xMaxy - xMiny - buckleLenUp - buckleLenDown;
                YCoor = (xMaxy - buckleLenDown + xMiny + buckleLenUp) * 0.5;

            }
            else if (param.Direction == OperatePlaneFlags.Right && param.ArrowFace == OperatePlaneFlags.ForWord)
            {
                XCoor = panelMaxX - width * 0.5;
                double xMiny = panel.Vertexes.FindAll(o => o.Position.X > panelMaxX - 0.1).Min(o => o.Position.Y);
                double xMaxy = panel.Vertexes.FindAll(o => o.Position.X > panelMaxX - 0.1).Max(o => o.Position.Y);
                length = xMaxy - xMiny - buckleLenUp - buckleLenDown;
                YCoor = (xMaxy - buckleLenUp + xMiny + buckleLenDown) * 0.5;

            }



            // These centre, length and Z values are what GetObliqueSlotVertexesFromParam later
            // reads to draw the outline.
            oblobj.XCoor = XCoor;
            oblobj.YCoor = YCoor;
            oblobj.ZCoor = ZCoor;
            oblobj.Length = length;


            //对StartPoint  与  EndPoint进行定义

            if (oblobj.ParamObj.IsHypotenuseCustomize)
            {
                // The ends are the picked edge points pushed half a width along the perpendicular,
                // matching the centre computed earlier.
                Vector2 start = oblobj.ParamObj.HypotenuseStartEndPoint.Item1;
                Vector2 end = oblobj.ParamObj.HypotenuseStartEndPoint.Item2;
                Vector2 projStart =
                    GeoMathUtil.MovePointAlongVector(start, oblobj.HypotenuseVector, width * 0.5);
                Vector2 projEnd = 
                    GeoMathUtil.MovePointAlongVector(end, oblobj.HypotenuseVector, width * 0.5);

                oblobj.StartPoint = new Vector3(projStart.X, projStart.Y, ZCoor);
                oblobj.EndPoint = new Vector3(projEnd.X, projEnd.Y, ZCoor);

                
            }
            else if (param.Direction == OperatePlaneFlags.Right || param.Direction == OperatePlaneFlags.Left)
            {
                // Along a left or right edge the slot runs from low Y to high Y.
                oblobj.StartPoint = new Vector3(XCoor, YCoor - length * 0.5, ZCoor);
                oblobj.EndPoint = new Vector3(XCoor, YCoor + length * 0.5, ZCoor);
            }
            else if (param.Direction == OperatePlaneFlags.BackWard || param.Direction == OperatePlaneFlags.ForWord)
            {
                // Along a back or front edge the slot runs from high X to low X.
                oblobj.StartPoint = new Vector3(XCoor + length * 0.5, YCoor, ZCoor);
                oblobj.EndPoint = new Vector3(XCoor - length * 0.5, YCoor, ZCoor);
            }

            // An old slot passes on all its IDs so the rebuilt object replaces it in the same
            // tree.
            if (oldslot != null)
            {
                oblobj.GuIdCode = oldslot.GuIdCode;
                oblobj.ParentGuIdCode = oldslot.ParentGuIdCode;
                oblobj.ParentMainGuIdCode = oldslot.ParentMainGuIdCode;
                oblobj.DustCoverDisabled = oldslot.DustCoverDisabled;
            }
            else
            {
                // A new slot reuses a non-empty MachineId as its ID. The ID is then written back,
                // so the stored param and the slot share one ID and the slot is its own parent.
                if (!String.IsNullOrEmpty(oblobj.ParamObj.MachineId))
                {
                    oblobj.GuIdCode = oblobj.ParamObj.MachineId;
                }

                oblobj.ParamObj.MachineId = oblobj.GuIdCode;
                oblobj.ParentGuIdCode = oblobj.GuIdCode;
                oblobj.ParentMainGuIdCode = oblobj.GuIdCode;
            }

            oblobj.MachineStyle = MachineStyleEnum.CNCSlotObliqueStyle;
            // The slot is always returned; IsProcess only decides whether it is flagged UnProcess
            // or MyDisable.
            oblobj.ProcessStatus = param.IsProcess ? ProcessFlags.UnProcess : ProcessFlags.MyDisable;
            // Appends the outline to the list a new CBaseObliqueSlot starts with.
            List<LwPolylineVertex> vertexes = GetObliqueSlotVertexesFromParam(oblobj);
            oblobj.Vertexes.AddRange(vertexes);
            return oblobj;
        }

        /// <summary>
        /// Draws the slot footprint as a closed five-vertex polyline, where the last vertex repeats
        /// the first. The polyline is built only for the Up or Down face; any other CurFace returns
        /// an empty list.
        /// </summary>
        public static List<LwPolylineVertex> GetObliqueSlotVertexesFromParam(CBaseObliqueSlot paramSlot)
        {
            var paramObj = paramSlot.ParamObj;
            List<LwPolylineVertex> vertexes = new List<LwPolylineVertex>();
            double xCoor = paramSlot.XCoor;
            double yCoor = paramSlot.YCoor;
            double length = paramSlot.Length;
            double width = paramSlot.Width;
            //计算点位坐标  绘制的起点
            if (paramObj.CurFace == OperatePlaneFlags.Up || paramObj.CurFace == OperatePlaneFlags.Down)
            {
                
                // The custom footprint spans from the picked edge to a copy moved a full width
                // along the perpendicular, so the edge itself is one side of the band.
                if (paramObj.IsHypotenuseCustomize)
                {
                    Vector2 start = paramObj.HypotenuseStartEndPoint.Item1;
                    Vector2 end = paramObj.HypotenuseStartEndPoint.Item2;
                    
                    Vector2 projStart =GeoMathUtil.MovePointAlongVector(start, paramSlot.HypotenuseVector, width);
                    Vector2 projEnd = GeoMathUtil.MovePointAlongVector(end, paramSlot.HypotenuseVector, width);
                    
                    vertexes.Add(new LwPolylineVertex(start));
                    vertexes.Add(new LwPolylineVertex(end));                   
                    vertexes.Add(new LwPolylineVertex(projEnd));
                    vertexes.Add(new LwPolylineVertex(projStart));
                    vertexes.Add(new LwPolylineVertex(start));
                }
                else if (paramObj.Direction == OperatePlaneFlags.BackWard || paramObj.Direction == OperatePlaneFlags.ForWord)
                {
                    // Rectangle centred on XCoor and YCoor, with length along X. For example,
                    // centre (305, 4.62), length 570 and width 9.24 give X from 20 to 590 and Y
                    // from 0 to 9.24.
                    vertexes.Add(new LwPolylineVertex(xCoor + length / 2.0, yCoor - width / 2.0));
                    vertexes.Add(new LwPolylineVertex(xCoor + length / 2.0, yCoor + width / 2.0));
                    vertexes.Add(new LwPolylineVertex(xCoor - length / 2.0, yCoor + width / 2.0));
                    vertexes.Add(new LwPolylineVertex(xCoor - length / 2.0, yCoor - width / 2.0));
                    vertexes.Add(new LwPolylineVertex(xCoor + length / 2.0, yCoor - width / 2.0));
                }
                else if (paramObj.Direction == OperatePlaneFlags.Left ||
                         paramObj.Direction == OperatePlaneFlags.Right)
                {
                    // The same rectangle turned so that length runs along Y for left and right
                    // edges.
                    vertexes.Add(new LwPolylineVertex(xCoor + width / 2.0, yCoor - length / 2.0));
                    vertexes.Add(new LwPolylineVertex(xCoor + width / 2.0, yCoor + length / 2.0));
                    vertexes.Add(new LwPolylineVertex(xCoor - width / 2.0, yCoor + length / 2.0));
                    vertexes.Add(new LwPolylineVertex(xCoor - width / 2.0, yCoor - length / 2.0));
                    vertexes.Add(new LwPolylineVertex(xCoor + width / 2.0, yCoor - length / 2.0));
                }
            }
            return vertexes;
        }

        /// <summary>
        /// 根据参数创建斜槽对象
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="param"></param>
        /// <param name="canCreate"></param>
        /// <param name="oldObliqueSlot"></param>
        /// <returns></returns>
        public static CBaseObliqueSlot GetObliqueSlotFromParam(CBasePanel panel, CObliqueSlotParam param,
            ref bool canCreate, CBaseObliqueSlot oldObliqueSlot)
        {
            // Only reorders the arguments. canCreate and the returned object come straight from
            // GetObliqueSlotBasicInfoFromParam.
            return GetObliqueSlotBasicInfoFromParam(param, panel, ref canCreate, oldObliqueSlot);
        }
    }
}
