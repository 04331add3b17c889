/*
 * Turns a universal slot parameter set into a slot object placed on a panel.
 * GetUniversalSlotFromParam deep-copies the parameters and assigns the slot's ids. It then asks
 * GetStartEndPos for start and end points, measured from the panel's bounding edges chosen by
 * direction and arrow face, and has GetSlotVertexesFromParam build the slot's closed outline
 * around that segment. GetBaseLocation and GetFaceByBaseLocation convert between a
 * direction/arrow-face pair and a corner index from 0 to 3.
 */
using netCore.netMap;
using netDxf;
using netDxf.Entities;
using netHole;
using netHoleModel;
using netToolLib;
using System;
using System.Collections.Generic;

namespace netCore.ParamHelper
{
    public class ParamToUniversalSlot
    {
        /// <summary>
        /// Maps a direction/arrow-face pair to a corner index from 0 to 3, with two pairs per
        /// index: High/Left and Right/Low both give 0. Any pair not listed, such as High/High or
        /// one involving Underneath, falls through to 0.
        /// </summary>
        public static int GetBaseLocation(OperatePlaneFlags direction, OperatePlaneFlags arrowface)
        {
            if ((direction == OperatePlaneFlags.High && arrowface == OperatePlaneFlags.Left) || (direction == OperatePlaneFlags.Right && arrowface == OperatePlaneFlags.Low))
            {
                return 0;
            }

            else if ((direction == OperatePlaneFlags.Low && arrowface == OperatePlaneFlags.Left) || (direction == OperatePlaneFlags.Right && arrowface == OperatePlaneFlags.High))
            {
                return 1;
            }
            else if ((direction == OperatePlaneFlags.Low && arrowface == OperatePlaneFlags.Right) || (direction == OperatePlaneFlags.Left && arrowface == OperatePlaneFlags.High))
            {
                return 2;
            }
            else if ((direction == OperatePlaneFlags.High && arrowface == OperatePlaneFlags.Right) || (direction == OperatePlaneFlags.Left && arrowface == OperatePlaneFlags.Low))
            {
                return 3;
            }
            
            return 0;
        }



        /// <summary>
        /// Gives back one pair per index, always the one whose direction is High or Low. A pair
        /// such as Right/Low does not survive the round trip: it becomes index 0, which returns
        /// High/Left. Any index outside 0 to 3 also returns High/Left.
        /// </summary>
        public static Tuple<OperatePlaneFlags, OperatePlaneFlags> GetFaceByBaseLocation(int location)
        {
            if(location==0)
            {
                return new Tuple<OperatePlaneFlags, OperatePlaneFlags> (OperatePlaneFlags.High,OperatePlaneFlags.Left);
            }
            else if(location == 1)
            {
                return new Tuple<OperatePlaneFlags, OperatePlaneFlags>(OperatePlaneFlags.Low, OperatePlaneFlags.Left);
            }
            else if (location == 2)
            {
                return new Tuple<OperatePlaneFlags, OperatePlaneFlags>(OperatePlaneFlags.Low, OperatePlaneFlags.Right);
            }
            else if (location == 3)
            {
                return new Tuple<OperatePlaneFlags, OperatePlaneFlags>(OperatePlaneFlags.High, OperatePlaneFlags.Right);
            }
            return new Tuple<OperatePlaneFlags, OperatePlaneFlags>(OperatePlaneFlags.High, OperatePlaneFlags.Left);
        }


        /// <summary>
        /// 通过板件的坐标来计算贺函开始点和结束点
        /// </summary>
        public static Tuple<Vector3, Vector3> GetStartEndPos(OperatePlaneFlags drection, OperatePlaneFlags arrowface,
           double maxXpanel, double minXpanel, double maxYpanel, double minYpanel,
            double startDistanceD, double startDistanceA, double endDistanceD, double endDistanceA)
        {

            // Both points stay NaN when the pair matches none of the eight cases below.
            Vector3 startPos = Vector3.NaN;
            Vector3 endPos = Vector3.NaN;

            // For High or Low directions, D is measured along Y from the top or bottom edge and A
            // along X from the edge named by arrowface. Example: panel X 0..600, Y 0..400,
            // High/Left, startD 50, startA 100 gives a start of (100, 350, 0).
            if (drection == OperatePlaneFlags.High && arrowface == OperatePlaneFlags.Left)
            {
                startPos = new Vector3(minXpanel + startDistanceA, maxYpanel - startDistanceD, 0);
                endPos = new Vector3(minXpanel + endDistanceA, maxYpanel - endDistanceD, 0);
            }
            if (drection == OperatePlaneFlags.Low && arrowface == OperatePlaneFlags.Left)
            {
                startPos = new Vector3(minXpanel + startDistanceA, minYpanel + startDistanceD, 0);
                endPos = new Vector3(minXpanel + endDistanceA, minYpanel + endDistanceD, 0);
            }
            else if (drection == OperatePlaneFlags.Low && arrowface == OperatePlaneFlags.Right)
            {
                startPos = new Vector3(maxXpanel - startDistanceA, minYpanel + startDistanceD, 0);
                endPos = new Vector3(maxXpanel - endDistanceA, minYpanel + endDistanceD, 0);
            }
            else if (drection == OperatePlaneFlags.High && arrowface == OperatePlaneFlags.Right)
            {
                startPos = new Vector3(maxXpanel - startDistanceA, maxYpanel - startDistanceD, 0);
                endPos = new Vector3(maxXpanel - endDistanceA, maxYpanel - endDistanceD, 0);
            }
            else if (drection == OperatePlaneFlags.Right && arrowface == OperatePlaneFlags.Low)
            {
                startPos = new Vector3(maxXpanel - startDistanceD, minYpanel + startDistanceA, 0);
                endPos = new Vector3(maxXpanel - endDistanceD, minYpanel + endDistanceA, 0);
            }
            else if (drection == OperatePlaneFlags.Left && arrowface == OperatePlaneFlags.Low)
            {
                startPos = new Vector3(minXpanel + startDistanceD, minYpanel + startDistanceA, 0);
                endPos = new Vector3(minXpanel + endDistanceD, minYpanel + endDistanceA, 0);
            }
            else if (drection == OperatePlaneFlags.Right && arrowface == OperatePlaneFlags.High)
            {
                startPos = new Vector3(maxXpanel - startDistanceD, maxYpanel - startDistanceA, 0);
                endPos = new Vector3(maxXpanel - endDistanceD, maxYpanel - endDistanceA, 0);

            }
            else if (drection == OperatePlaneFlags.Left && arrowface == OperatePlaneFlags.High)
            {
                startPos = new Vector3(minXpanel + startDistanceD, maxYpanel - startDistanceA, 0);
                endPos = new Vector3(minXpanel + endDistanceD, maxYpanel - endDistanceA, 0);
            }
            // Z is always 0 here; the caller raises it for the underneath face.
            return new Tuple<Vector3, Vector3>(startPos, endPos);
        }


        public static CBaseUniversalSlot GetUniversalSlotFromParam (CBasePanel panel, CUniversalSlotParam paramUniversal, CBaseUniversalSlot oldSlot=null )
        {
            //深拷贝一份 参数
            CUniversalSlotParam paramCopy = ObjectHelper.DeepCopy(paramUniversal);
            // The slot keeps paramCopy, not the caller's object, and the copy's MachineId is
            // overwritten below.
            CBaseUniversalSlot universalSlot = new CBaseUniversalSlot();
            universalSlot.ParamObj = paramCopy;

            // When replacing an existing slot, its ids are carried over so the new slot keeps the
            // old slot's identity.
            if(oldSlot!=null)
            {
                universalSlot.GuIdCode = oldSlot.GuIdCode;
                universalSlot.ParentGuIdCode = oldSlot.ParentGuIdCode;
                universalSlot.ParentMainGuIdCode = oldSlot.ParentGuIdCode;
            }
            else
            {
                // For a new slot, a non-empty MachineId becomes the id; otherwise the id the new
                // object already holds is kept. Both parent ids then point to the slot itself.
                if(!string.IsNullOrEmpty(paramCopy.MachineId))
                {
                    universalSlot.GuIdCode = paramCopy.MachineId;
                }
                universalSlot.ParentGuIdCode = universalSlot.GuIdCode;
                universalSlot.ParentMainGuIdCode = universalSlot.GuIdCode;
            }
            // Writes the final id back so the stored parameters and the slot agree.
            paramCopy.MachineId = universalSlot.GuIdCode;

            universalSlot.MachineStyle = netModel.Enum.MachineStyleEnum.UniversalSlotEnum;
            // Parameters with IsProcess false produce a slot marked InValid rather than Ready.
            universalSlot.ProcessStatus = paramCopy.IsProcess ? ProcessFlags.Ready : ProcessFlags.InValid;
 
            double minXpanel=panel.MinX;
            double minYpanel = panel.MinY;
            double maxXpanel = panel.MaxX;
            double maxYpanel = panel.MaxY;


            // Bounds are passed in max-then-min order to match GetStartEndPos's parameter list.
            Tuple<Vector3, Vector3> pos= GetStartEndPos(paramCopy.Direction, paramCopy.ArrowFace, maxXpanel, minXpanel, maxYpanel, minYpanel, paramCopy.StartDistanceD, paramCopy.StartDistanceA, paramCopy.EndDistanceD, paramCopy.EndDistanceA);
            Vector3 startPos = pos.Item1;
            Vector3 endPos = pos.Item2;
            universalSlot.StartPoint = startPos;
            universalSlot.EndPoint = endPos;
            

            // Slots on the underneath face sit at the panel's thickness; every other face keeps Z
            // at 0.
            if (paramCopy.CurFace == OperatePlaneFlags.Underneath)
            {
                universalSlot.StartPoint.Z = panel.Thickness;
                universalSlot.EndPoint.Z = panel.Thickness;
            }
            universalSlot.ToolNo = paramCopy.ToolNo;
            // ToolNo is always copied, but the tool list only receives a non-empty tool number.
            if (!string.IsNullOrEmpty(paramCopy.ToolNo))
            {
                universalSlot.ToolsList.Add(paramCopy.ToolNo);
            }
            
            universalSlot.OperatePlane = paramCopy.CurFace;

            // The outline uses only X and Y, so the underneath Z offset does not affect it.
            List<LwPolylineVertex> vertex=GetSlotVertexesFromParam(startPos, endPos, paramCopy.Width, paramCopy.Radius);
            universalSlot.Vertexes = vertex;

            return universalSlot;
        }


        /// <summary>
        /// Builds a rectangle of the given width centred on the start-to-end segment, closed by
        /// repeating its first vertex. Example: start (0,0), end (100,0), width 20 gives corners 10
        /// to either side of each end point.
        /// </summary>
        public static List<LwPolylineVertex> GetSlotVertexesFromParam(Vector3 startPos,Vector3 endPos, double width, double radius)
        {
            List<LwPolylineVertex> vertexes = new List<LwPolylineVertex>();

            Vector3 dir = endPos - startPos;
            dir.Normalize();

            // normalRight is the direction turned a quarter turn about Z, and normalleft is it
            // turned a further half turn, so the two are opposite.
            Vector3 normalRight = MathHelper.RotateAboutAxis(dir, Vector3.UnitZ, Math.PI / 2);
            Vector3 normalleft = MathHelper.RotateAboutAxis(normalRight, Vector3.UnitZ,Math.PI);

            Vector3 normalRightWithSlotWidth = normalRight * (width*0.5);
            Vector3 normalleftWithSlotWidth = normalleft*(width*0.5);

            Vector3 p1 = endPos+ normalRightWithSlotWidth;
            Vector3 p2 = startPos+ normalRightWithSlotWidth;

            Vector3 p3 = endPos +normalleftWithSlotWidth;
            Vector3 p4 =  startPos+ normalleftWithSlotWidth;

            vertexes.Add(new LwPolylineVertex(p1.X, p1.Y));
            vertexes.Add(new LwPolylineVertex(p2.X, p2.Y));
            // The order p1, p2, p4, p3 walks around the rectangle's perimeter instead of crossing
            // it diagonally, and re-adding p1 closes the outline.
            vertexes.Add(new LwPolylineVertex(p4.X, p4.Y));
            vertexes.Add(new LwPolylineVertex(p3.X, p3.Y));
            vertexes.Add(new LwPolylineVertex(p1.X, p1.Y));

            //将角定义为圆弧角
            if(radius>0)
            {
                // The four corners are captured before any rounding, so later calls still refer to
                // the original corners rather than to whatever sits at indices 0 to 3 after
                // earlier calls. The closing duplicate at index 4 is not passed.
                LwPolylineVertex v1 = vertexes[0];
                LwPolylineVertex v2 = vertexes[1];
                LwPolylineVertex v3 = vertexes[2];
                LwPolylineVertex v4 = vertexes[3];

                GeoMapHelper.InsertRCornerToVertexes(vertexes, v1, radius);
                GeoMapHelper.InsertRCornerToVertexes(vertexes, v2, radius);
                GeoMapHelper.InsertRCornerToVertexes(vertexes, v3, radius);
                GeoMapHelper.InsertRCornerToVertexes(vertexes, v4, radius);
            }
            
            // A radius of 0 or less leaves the sharp-cornered outline of five vertices.
            return vertexes;
        }

    }
}
