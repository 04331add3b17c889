/*
 * Produces the moon-shaped handle's cut. It gives machining points only for a tool working on the
 * front or back face, and otherwise an empty list. It also builds a closed outline: a square of
 * side 2r around the handle centre, whose four corners are passed to
 * GeoMapHelper.InsertRCornerToVertexes with radius r.
 */
using netCore.Util;

using netDxf;
using netDxf.Entities;

using netG;

using netHole;

using netModel;
using netModel.Enum;
using netModel.netHole;

using netToolLib;
using System.Collections.Generic;

namespace netCore.MachinePoints.DoorHandle
{
  //月牙形手柄
  public class CircleMoonPos : BaseHandlePos
  {
    public override List<MachiningSpeedPoint> GetMachingPoints()
    {
      List<MachiningSpeedPoint> result = new List<MachiningSpeedPoint>();

      // Side, top and any other operate plane fall through and return the empty list created
      // above.
      if (handleTool.OperatePlane == OperatePlaneFlags.FRONT ||
        handleTool.OperatePlane == OperatePlaneFlags.BACK)
      {
        //手柄圆孔中心如何终止
        if (machineStyle == MachineStyleEnum.CLEAR_EDGE)
        {
          // CLEAR_EDGE picks the clear-edge close-inside routine; every other machine style uses
          // the normal close-inside routine.
          result = GetSpeedPointsClearEdgeCloseInside();
        }
        else
          result = GetSpeedPointsNormalCloseInside();
      }
      return result;
    }
    public override List<LwPolylineVertex> GetVertexesFromBackSide(PanelSimpleForRotate tempPanel,
      CDoorHandleParam tempParam, MachineStyleEnum styleEnum, HandleViewType handleVertexType)
    {
      List<LwPolylineVertex> newVertexes = new List<LwPolylineVertex>();
      //计算长宽
      double length = ParamHelper.ParamToDoorHandle.GetSpecialLength(tempParam,
        tempPanel.Length, tempPanel.Width);
      double distanceX = GetSpecialDistanceX(tempParam, tempPanel.Length, tempPanel.Width);
      double distanceY = tempParam.DistanceY;

      double maxX = tempPanel.MaxX;
      double minX = tempPanel.MinX;
      double maxY = tempPanel.MaxY;
      double minY = tempPanel.MinY;
      double r = tempParam.Radius;
      LwPolylineVertex v1 = new LwPolylineVertex();
      LwPolylineVertex v2 = new LwPolylineVertex();
      LwPolylineVertex v3 = new LwPolylineVertex();
      LwPolylineVertex v4 = new LwPolylineVertex();
      LwPolylineVertex v5 = new LwPolylineVertex();
      // The centre is (minX + distanceX, maxY - distanceY) for a LEFT arrow face, and is measured
      // from maxX otherwise. For example, minX 0, maxY 600, distanceX 50, distanceY 40 and r 10
      // give centre (50, 560) and corners (60,550), (60,570), (40,570), (40,550).
      if (tempParam.ArrowFace == OperatePlaneFlags.LEFT)
      {
        v1 = new LwPolylineVertex(minX + distanceX + r, maxY - distanceY - r);
        v2 = new LwPolylineVertex(minX + distanceX + r, maxY - distanceY + r);
        v3 = new LwPolylineVertex(minX + distanceX - r, maxY - distanceY + r);
        v4 = new LwPolylineVertex(minX + distanceX - r, maxY - distanceY - r);
        v5 = new LwPolylineVertex(minX + distanceX + r, maxY - distanceY - r);
      }
      else
      {
        v1 = new LwPolylineVertex(maxX - distanceX + r, maxY - distanceY - r);
        v2 = new LwPolylineVertex(maxX - distanceX + r, maxY - distanceY + r);
        v3 = new LwPolylineVertex(maxX - distanceX - r, maxY - distanceY + r);
        v4 = new LwPolylineVertex(maxX - distanceX - r, maxY - distanceY - r);
        v5 = new LwPolylineVertex(maxX - distanceX + r, maxY - distanceY - r);
      }
      // v5 is a separate vertex at v1's position that closes the outline; the corner calls below
      // receive only v1 to v4.
      newVertexes.Add(v1);
      newVertexes.Add(v2);
      newVertexes.Add(v3);
      newVertexes.Add(v4);
      newVertexes.Add(v5);
      //使用C放在最后面贼好，圆角倒角生成徒手路径的时候，好处理多了
      netCore.netMap.GeoMapHelper.InsertRCornerToVertexes(newVertexes, v1, r);
      netCore.netMap.GeoMapHelper.InsertRCornerToVertexes(newVertexes, v2, r);
      netCore.netMap.GeoMapHelper.InsertRCornerToVertexes(newVertexes, v3, r);
      netCore.netMap.GeoMapHelper.InsertRCornerToVertexes(newVertexes, v4, r);
      return newVertexes;
    }
  }
}
