/*
 * Handles the edge side-slot for a door handle, giving both 2D outlines for the views and a tool
 * path. GetMachingPoints returns nothing when GetSideSlotLength reports no slot. A double-sided
 * slot milled from the front or back becomes a Slot parameter handled by the Slot handler from
 * HandlePosFactory; any other slot is milled by GetMachiningPointsInSideTool. That method takes
 * the BACK_XZ outline from GetVertexesFromParam and offsets it by the tool radius. It then adds
 * corner and widening passes, repeats them for each depth step into the edge, maps the local
 * points to panel coordinates and rotates them to the source direction. All of this reads the
 * shared fields camParamSource, handleTool, paramStation and panelSimple.
 */
using netCore.ParamHelper;
using netCore.RotatePanel;
using netCore.Util;

using netDxf;
using netDxf.Entities;

using netG;

using netHole;

using netModel;
using netModel.Enum;
using netModel.netHole;

using netToolLib;

using NceCrcHelper;
using System;
using System.Collections.Generic;
using static NceCrcHelper.NceCrcApi;
using DoorHandlesType = netModel.netHole.EnumFlags.DoorHandlesType;

namespace netCore.MachinePoints.DoorHandle
{
  /// <summary>
  /// 封边侧铣
  /// </summary>
  public class HandlePreSidePos : BaseHandlePos
  {
    public override List<MachiningSpeedPoint> GetMachingPoints()
    {
      CheckParamHasValue();
      // Item1 tells whether a side slot exists for this panel size and Item2 is its length; when
      // Item1 is false the method returns an empty list.
      Tuple<bool, double> sideSlotRes = ParamToDoorHandle.GetSideSlotLength(camParamSource,
        panelSimple.Length, panelSimple.Width);

      if (sideSlotRes.Item1)
      {
        //双侧
        if (camParamSource.SlotSideType == 1)
        {
          // Only a double-sided slot (SlotSideType 1) on a front or back operate plane goes to the
          // Slot handler; every other case falls through to GetMachiningPointsInSideTool.
          if (handleTool.OperatePlane == OperatePlaneFlags.FRONT || handleTool.OperatePlane == OperatePlaneFlags.BACK)
          {
            //先生成工艺片
            double length = ParamToDoorHandle.GetSpecialLength(camParamSource, panelSimple.Length, panelSimple.Width);
            double distanceX = GetSpecialDistanceX(camParamSource, panelSimple.Length, panelSimple.Width);

            //长度加上探测
            CDoorHandleParam tempParam = new CDoorHandleParam(DoorHandlesType.Slot);
            // The slot is described in side-slot terms: its width is the side thickness (how far
            // it reaches in from the edge), its length is the side-slot length, and its depth is
            // the side width across the panel thickness.
            tempParam.Width = camParamSource.SlotSideThickness;
            tempParam.Length = sideSlotRes.Item2;
            //端铣深度
            tempParam.Depth = camParamSource.SlotSideWidth;
            tempParam.Direction = camParamSource.Direction;
            tempParam.ArrowFace = camParamSource.ArrowFace;
            tempParam.CurFace = camParamSource.CurFace;
            tempParam.ToolNo = camParamSource.ToolNo;
            //不铣断边 不铣清根
            tempParam.NeedBrokenSide = 2;
            tempParam.NeedClearEdge = 2;
            // For these four handle types the slot starts at DistanceX 0. Other types move the
            // start back by half the extra length so the longer slot stays centred on the handle.
            // For example, distanceX 100, handle length 80 and slot length 120 give 100 - 20 = 80.
            if (camParamSource.DoorHandleType == DoorHandlesType.RoundMouse || camParamSource.DoorHandleType == DoorHandlesType.TongueMouse ||
              camParamSource.DoorHandleType == DoorHandlesType.DoorHinge || camParamSource.DoorHandleType == DoorHandlesType.Moon)
            {
              //重新计算定位参数
              tempParam.DistanceX = 0;
            }
            else 
            {
              //重新计算定位参数
              tempParam.DistanceX = distanceX - (sideSlotRes.Item2 - length) * 0.5;
            }

            // The factory builds a Slot handler with the recv-sanding-mill style, and its points
            // are returned as they are.
            return HandlePosFactory.GetHandlePos(DoorHandlesType.Slot, paramStation, doorhandleBase, tempParam, handleTool, 
              panelSimple, MachineStyleEnum.RECV_SANDING_MILL_TOOL).GetMachingPoints();
          }
        }
        // Reached when a slot exists but is not double-sided, or when the tool works on another
        // plane.
        return GetMachiningPointsInSideTool();
      }
      return new List<MachiningSpeedPoint>();
    }

    #region 背面视图
    /// <summary>
    /// 封边侧铣，圆孔视图
    /// </summary>
    /// <param name="tempPanel"></param>
    /// <param name="tempParam"></param>
    /// <param name="styleEnum"></param>
    /// <param name="handleVertexType"></param>
    /// <returns></returns>
    public override List<LwPolylineVertex> GetVertexesFromBackSide(PanelSimpleForRotate tempPanel,
      CDoorHandleParam tempParam, MachineStyleEnum styleEnum, HandleViewType handleVertexType)
    {
      //计算槽侧长度
      double tempHeight = tempParam.SlotSideThickness;
      // tempLength is the side-slot length along X, tempHeight is how far the slot enters from the
      // maxY edge, and tempWidth is its extent across the panel thickness.
      double tempLength = ParamToDoorHandle.GetSpecialSlotSideLength(tempParam, tempPanel.Length, tempPanel.Width);
      double length = ParamToDoorHandle.GetSpecialLength(tempParam, tempPanel.Length, tempPanel.Width);
      double tempWidth = tempParam.SlotSideWidth;
      double tempMoveZ = tempWidth * 0.5;
      double distanceX = GetSpecialDistanceX(tempParam, tempPanel.Length, tempPanel.Width);
      //为了实现侧槽的效果和期间一样，定位方式不一样
      //但是保持原始作业文件，还是返回的中心点位置
      if (distanceX > 0.00005)
      {
        // A distanceX above 0.00005 is moved back by half the length difference and clamped at 0,
        // matching the centring in GetMachingPoints; a distanceX near zero is left unchanged.
        distanceX -= (tempLength - length) * 0.5;
        if (distanceX < 0) distanceX = 0;
      }

      double maxX = tempPanel.MaxX;
      double minX = tempPanel.MinX;
      double maxY = tempPanel.MaxY;
      double minY = tempPanel.MinY;
      double maxZ = tempPanel.Thickness;
      double minZ = 0;

      // maxZ becomes the slot's centre height: the thickness minus half the side width for the
      // front, or half the side width above the bottom for a BACK face. For example, thickness 18
      // and width 6 give 15 or 3.
      maxZ -= tempParam.SlotSideWidth * 0.5;
      //如果是反面铣侧孔，则距离底面端铣宽度的一半
      if (tempParam.CurFace == OperatePlaneFlags.BACK)
      {
        maxZ = tempParam.SlotSideWidth * 0.5;
      }

      List<LwPolylineVertex> newVertexes = new List<LwPolylineVertex>();
      // All listed cases and default share one body; the view type and SlotSideType then choose
      // between a top-view rectangle and an XZ profile.
      switch (handleVertexType)
      {
        case HandleViewType.FROM_WIDTH_DOWN:
        case HandleViewType.FRONT_XZ:
        default:
          // FROM_WIDTH_DOWN always gets the rectangle seen from above on the maxY edge, and so
          // does every view except FRONT_XZ when the slot is double-sided.
          if (handleVertexType == HandleViewType.FROM_WIDTH_DOWN ||
            (handleVertexType != HandleViewType.FRONT_XZ && tempParam.SlotSideType == 1))
          {
            LwPolylineVertex v1 = new LwPolylineVertex();
            LwPolylineVertex v2 = new LwPolylineVertex();

            LwPolylineVertex v3 = new LwPolylineVertex();
            LwPolylineVertex v4 = new LwPolylineVertex();
            // v1 and v3 lie on the maxY edge and v2 and v4 lie tempHeight inside it. Added in the
            // order v1, v2, v4, v3, they trace a U along the slot's larger-X end, its inner side
            // and its other end. For an ArrowFace other than LEFT or RIGHT, the vertices keep
            // their default-constructed values.
            if (tempParam.ArrowFace == OperatePlaneFlags.LEFT)
            {
              v1 = new LwPolylineVertex(minX + distanceX + tempLength, maxY);
              v2 = new LwPolylineVertex(minX + distanceX + tempLength, maxY - tempHeight);
              v3 = new LwPolylineVertex(minX + distanceX, maxY);
              v4 = new LwPolylineVertex(minX + distanceX, maxY - tempHeight);
            }
            else if (tempParam.ArrowFace == OperatePlaneFlags.RIGHT)
            {
              v1 = new LwPolylineVertex(maxX - distanceX, maxY);
              v2 = new LwPolylineVertex(maxX - distanceX, maxY - tempHeight);
              v3 = new LwPolylineVertex(maxX - distanceX - tempLength, maxY);
              v4 = new LwPolylineVertex(maxX - distanceX - tempLength, maxY - tempHeight);
            }
            newVertexes.Add(v1);
            newVertexes.Add(v2);
            newVertexes.Add(v4);
            newVertexes.Add(v3);
            //如果是圆孔类型的，需要生成闭合的路径
            if (handleVertexType == HandleViewType.FROM_WIDTH_DOWN
              || handleVertexType == HandleViewType.DO_CRC)
            {
              // Only FROM_WIDTH_DOWN and DO_CRC get this copy of v1 that closes the rectangle;
              // other views keep the open three-sided path.
              newVertexes.Add(new LwPolylineVertex(v1.Position));
            }
            break;
          }
          else
          {
            List<Vector3> vertexes = new List<Vector3>();
            //两面铣外槽的时候，外槽向内偏移量和槽宽度
            double innerDistance = 0;
            double innerWidth = 0;
            // SlotSideType 2 adds a step: innerDistance in from each end and innerWidth down from
            // the face. For other types both values stay 0 and the profile is a plain rectangle.
            if (tempParam.SlotSideType == 2)
            {
              innerDistance = tempParam.SlotSideInnerDistance;
              innerWidth = tempParam.SlotSideInnerWidth;
            }
            // Corners that are never assigned stay NaN and are skipped through Vector3.IsNaN when
            // the outline is assembled.
            Vector3 v1 = Vector3.NaN;
            Vector3 v2 = Vector3.NaN;

            Vector3 v3 = Vector3.NaN;
            Vector3 v4 = Vector3.NaN;

            Vector3 v5 = Vector3.NaN;
            Vector3 v6 = Vector3.NaN;

            Vector3 v7 = Vector3.NaN;
            Vector3 v8 = Vector3.NaN;
            //针对反面槽的先生成一个初始工艺片
            int mul = 1;
            // mul flips the Z direction so that v1 and v8 sit on the face being milled. On the
            // front, maxZ 15 and width 6 put them at Z 18 and v4, v5 at 12; on BACK, maxZ 3 puts
            // them at 0 and v4, v5 at 6.
            if (tempParam.CurFace == OperatePlaneFlags.BACK)
            {
              mul = -1;
            }

            if (tempParam.ArrowFace == OperatePlaneFlags.LEFT)
            {
              // v1 to v4 describe the slot's larger-X end and v5 to v8 its smaller-X end. With
              // innerWidth 2 in the front example, v2, v3, v6 and v7 sit at Z 16, two below the
              // face.
              v1 = new Vector3(minX + distanceX + tempLength - innerDistance, maxY, maxZ + tempWidth * 0.5 * mul);
              if (innerDistance > 0)
              {
                v2 = new Vector3(minX + distanceX + tempLength - innerDistance, maxY, maxZ + (tempWidth * 0.5 - innerWidth) * mul);
                v3 = new Vector3(minX + distanceX + tempLength, maxY, maxZ + (tempWidth * 0.5 - innerWidth) * mul);
              }
              v4 = new Vector3(minX + distanceX + tempLength, maxY, maxZ - tempWidth * 0.5 * mul);

              v5 = new Vector3(minX + distanceX, maxY, maxZ - tempWidth * 0.5 * mul);
              if (innerDistance > 0)
              {
                v6 = new Vector3(minX + distanceX, maxY, maxZ + (tempWidth * 0.5 - innerWidth) * mul);
                v7 = new Vector3(minX + distanceX + innerDistance, maxY, maxZ + (tempWidth * 0.5 - innerWidth) * mul);
              }
              v8 = new Vector3(minX + distanceX + innerDistance, maxY, maxZ + tempWidth * 0.5 * mul);
            }
            else
            {
              v1 = new Vector3(maxX - distanceX - innerDistance, maxY, maxZ + tempWidth * 0.5 * mul);
              if (innerDistance > 0)
              {
                v2 = new Vector3(maxX - distanceX - innerDistance, maxY, maxZ + (tempWidth * 0.5 - innerWidth) * mul);
                v3 = new Vector3(maxX - distanceX, maxY, maxZ + (tempWidth * 0.5 - innerWidth) * mul);
              }
              v4 = new Vector3(maxX - distanceX, maxY, maxZ - tempWidth * 0.5 * mul);

              v5 = new Vector3(maxX - distanceX - tempLength, maxY, maxZ - tempWidth * 0.5 * mul);
              if (innerDistance > 0)
              {
                v6 = new Vector3(maxX - distanceX - tempLength, maxY, maxZ + (tempWidth * 0.5 - innerWidth) * mul);
                v7 = new Vector3(maxX - distanceX - tempLength + innerDistance, maxY, maxZ + (tempWidth * 0.5 - innerWidth) * mul);
              }
              v8 = new Vector3(maxX - distanceX - tempLength + innerDistance, maxY, maxZ + tempWidth * 0.5 * mul);
            }
            //如果是圆孔类型的，需要生成闭合的路径
            if (handleVertexType == HandleViewType.DO_CRC
              || handleVertexType == HandleViewType.FRONT_XZ)
            {
              // Each 2D vertex takes X and Z, so the profile lies in the XZ plane. v2, v3, v6 and
              // v7 are used only when both inner values are positive and the corner was actually
              // set.
              if (!Vector3.IsNaN(v1))
              {
                vertexes.Add(v1);
              }
              if (innerDistance > 0 && innerWidth > 0)
              {
                if (!Vector3.IsNaN(v2)) vertexes.Add(v2);
                if (!Vector3.IsNaN(v3)) vertexes.Add(v3);

              }
              vertexes.Add(v4);
              vertexes.Add(v5);
              if (innerDistance > 0 && innerWidth > 0)
              {
                if (!Vector3.IsNaN(v6)) vertexes.Add(v6);
                if (!Vector3.IsNaN(v7)) vertexes.Add(v7);

              }
              vertexes.Add(v8);
              // v1 is added again to close the outline for DO_CRC and FRONT_XZ.
              vertexes.Add(v1);
              vertexes.ForEach(o =>
              {
                newVertexes.Add(new LwPolylineVertex(o.X, o.Z));
              });
            }
            //背面铣侧孔背面工艺片
            else if (handleVertexType == HandleViewType.BACK_XZ)
            {
              if (!Vector3.IsNaN(v1))
              {
                vertexes.Add(v1);
              }
              if (innerDistance > 0 && innerWidth > 0)
              {
                if (!Vector3.IsNaN(v2)) vertexes.Add(v2);
                if (!Vector3.IsNaN(v3)) vertexes.Add(v3);
              }
              vertexes.Add(v4);
              vertexes.Add(v5);
              if (innerDistance > 0 && innerWidth > 0)
              {
                if (!Vector3.IsNaN(v6)) vertexes.Add(v6);
                if (!Vector3.IsNaN(v7)) vertexes.Add(v7);

              }
              // The BACK_XZ outline stops at v8 without returning to v1, so the segment along the
              // milled face is left open; this open path is what the side-tool routine offsets.
              vertexes.Add(v8);
              //走出一个图形
              vertexes.ForEach(o =>
              {
                newVertexes.Add(new LwPolylineVertex(o.X, o.Z));
              });
            }
            //封边侧铣参考槽掏槽
            else if (handleVertexType == HandleViewType.HEART_SLOT && CMathHelper.CompareDouble(tempWidth, panelSimple.Thickness))
            {
              v4.X = v4.X - handleTool.Diameter * 0.5;
              v5.X = v5.X + handleTool.Diameter * 0.5;
              //走出一个图形
              vertexes.Add(v4);
              vertexes.Add(v5);
              vertexes.ForEach(o =>
              {
                newVertexes.Add(new LwPolylineVertex(o.X, o.Z));
              });

            }
            // Any other view type, or HEART_SLOT with a slot narrower than the panel, leaves
            // newVertexes empty.
            break;
          }
      }
      return newVertexes;
    }
    #endregion

    #region 铣刀封边侧铣
    /// <summary>
    /// Builds the path in a local frame where X runs along the slot, Y runs across the panel
    /// thickness and Z is the depth into the edge, then maps it to panel coordinates.
    /// </summary>
    private List<MachiningSpeedPoint> GetMachiningPointsInSideTool()
    {
      crc_t crcToolDirection = crc_t.LEFT;//目前侧槽没有设计刀路 先默认左

      // Item2 is the open XZ profile of the slot, Item1 the panel it was computed on, and Item3
      // the parameters that match it.
      Tuple<PanelSimpleForRotate, List<LwPolylineVertex>, CDoorHandleParam> resGetVertexes =
        GetVertexesFromParam(true, MachineStyleEnum.RECV_SANDING_MILL_TOOL, HandleViewType.BACK_XZ);
      var tempPanel = resGetVertexes.Item1;
      var camParam = resGetVertexes.Item3;
      var heartSlotVertex = resGetVertexes.Item2;

      double panelheight = tempPanel.Thickness;
      double panelMaxX = tempPanel.MaxX;
      double panelMinX = tempPanel.MinX;
      double panelMaxY = tempPanel.MaxY;
      double panelMinY = tempPanel.MinY;

      double panelLength = tempPanel.Length;
      double panelWidth = tempPanel.Width;

      double tooldiam = handleTool.Diameter;
      double tooldiamHalf = tooldiam * 0.5;

      double tooldiamSafeDist = handleTool.SafeDist;

      //2018-12-20安全距离改为刀路距离
      double sideSafe = CommonHelper.GetSideAvoidDistance(handleTool, paramStation);

      var vertexesPoly = netCore.netMap.GeoMapHelper.LwPolylineToPolyline(heartSlotVertex, false, true);
      // A clockwise profile is reversed, so the LEFT offset below is always taken against a
      // counter-clockwise path.
      if (!netMap.GeoMathUtil.IsPolygonAntiClockWise(vertexesPoly))
      {
        vertexesPoly.Reverse();
      }

      DeviceHelper.GetExtendMillingVertex(vertexesPoly, handleTool.Diameter, 1);
      DeviceHelper.GetExtendMillingVertex(vertexesPoly, handleTool.Diameter, 2);

      // The offset of half a tool diameter from the profile gives the tool-centre path.
      List<Vector3> crcVerticeInsidePolyLine = netCore.netMap.GeoMathUtil.PoylinePtVsDoCrc(vertexesPoly, crcToolDirection,
        tooldiamHalf, insert_t.KCPT_ANGLE);

      //先判断一下偏移之后的路径，小于2个点，不加工
      if (crcVerticeInsidePolyLine.Count <= 1)
      {
        return new List<MachiningSpeedPoint>();
      }

      List<Vector3> cutTopCoorList = new List<Vector3>();
      List<Vector3> cutMidCoorList = new List<Vector3>();

      //校正铣刀路径，宽度和角度比较，一般槽宽铣刀路径都是要在槽铣透时出位置，
      //要校正的
      if (CMathHelper.CompareDouble(panelheight, camParam.SlotSideWidth))
      {
        if (camParam.CurFace == OperatePlaneFlags.FRONT)
        {
          cutTopCoorList = crcVerticeInsidePolyLine.FindAll(o => o.Y > tooldiamHalf - 0.00005 &&
            o.Y < tooldiamHalf + 0.00005);
          if (cutTopCoorList.Count == 2)
          {
            Vector3 oriTopLeft = cutTopCoorList[0];
            Vector3 oriTopRight = cutTopCoorList[1];
            Vector3 newTopLeft = new Vector3(oriTopLeft.X, oriTopLeft.Y - tooldiamHalf, 0);
            Vector3 newTopRight = new Vector3(oriTopRight.X, oriTopRight.Y - tooldiamHalf, 0);
            cutTopCoorList.Clear();
            cutTopCoorList.Add(newTopLeft);
            cutTopCoorList.Add(oriTopLeft);
            cutTopCoorList.Add(newTopLeft);
            cutTopCoorList.Add(newTopRight);
            cutTopCoorList.Add(oriTopRight);
            cutTopCoorList.Add(newTopRight);
          }

        }
        else
        {
          cutTopCoorList = crcVerticeInsidePolyLine.FindAll(o => o.Y > panelheight - tooldiamHalf - 0.00005 &&
            o.Y < panelheight - tooldiamHalf + 0.00005);
          if (cutTopCoorList.Count == 2)
          {
            Vector3 oriTopLeft = cutTopCoorList[0];
            Vector3 oriTopRight = cutTopCoorList[1];
            Vector3 newTopLeft = new Vector3(oriTopLeft.X, oriTopLeft.Y + tooldiamHalf, 0);
            Vector3 newTopRight = new Vector3(oriTopRight.X, oriTopRight.Y + tooldiamHalf, 0);
            cutTopCoorList.Clear();
            cutTopCoorList.Add(newTopLeft);
            cutTopCoorList.Add(oriTopLeft);
            cutTopCoorList.Add(newTopLeft);
            cutTopCoorList.Add(newTopRight);
            cutTopCoorList.Add(oriTopRight);
            cutTopCoorList.Add(newTopRight);
          }

        }
      }
      //槽宽大于槽的深度 + 槽至少铣一刀
      if (camParam.SlotSideWidth > camParam.Depth + tooldiam)
      {
        //需要铣刀位置
        var endTo = camParam.SlotSideWidth - camParam.Depth - tooldiam;

        // The step between widening passes comes from the tool diameter and the station's
        // SlotToolSpacing.
        double sideCutMillingLength = CommonPosUtil.GetCutLengthForDiameter(handleTool.Diameter, paramStation.SlotToolSpacing, false);

        int cutCount = (int)Math.Ceiling(endTo / sideCutMillingLength);

        if (camParam.CurFace == OperatePlaneFlags.FRONT)
        {
          // On the front, the start line is the centre-path level at thickness minus side width
          // plus radius and the steps go up in Y; on the BACK face it is side width minus radius
          // and the steps go down.
          var cutMidRawTo = crcVerticeInsidePolyLine.FindAll(o => o.Y > panelheight - camParam.SlotSideWidth + tooldiamHalf - 0.00005
          && o.Y < panelheight - camParam.SlotSideWidth + tooldiamHalf + 0.00005);
          if (cutMidRawTo.Count == 2)
          {
            var leftXY = cutMidRawTo[0];
            var rightXY = cutMidRawTo[1];

            for (int i = 1; i <= cutCount; i++)
            {
              var cutMiddleLeftXY = new Vector3(leftXY.X, leftXY.Y + sideCutMillingLength * i, 0);
              var cutMiddleRightXY = new Vector3(rightXY.X, rightXY.Y + sideCutMillingLength * i, 0);
              // Each new pair starts at whichever end is nearer the previous pass's last point, so
              // consecutive passes alternate direction instead of crossing back.
              if (cutMidCoorList.Count > 0)
              {
                var previousMiddleXY = cutMidCoorList[cutMidCoorList.Count - 1];
                if (Vector3.Distance(cutMiddleLeftXY, previousMiddleXY) > Vector3.Distance(cutMiddleRightXY,
                  previousMiddleXY))
                {
                  cutMidCoorList.Add(cutMiddleRightXY); cutMidCoorList.Add(cutMiddleLeftXY);
                }
                else
                {
                  cutMidCoorList.Add(cutMiddleLeftXY); cutMidCoorList.Add(cutMiddleRightXY);
                }
              }
              else
              {
                cutMidCoorList.Add(cutMiddleLeftXY); cutMidCoorList.Add(cutMiddleRightXY);
              }
            }
          }
        }
        else
        {
          var cutMidRawTo = crcVerticeInsidePolyLine.FindAll(o => o.Y > camParam.SlotSideWidth - tooldiamHalf - 0.00005
          && o.Y < camParam.SlotSideWidth - tooldiamHalf + 0.00005);
          if (cutMidRawTo.Count == 2)
          {
            var leftXY = cutMidRawTo[0];
            var rightXY = cutMidRawTo[1];

            for (int i = 1; i <= cutCount; i++)
            {
              var cutMiddleLeftXY = new Vector3(leftXY.X, leftXY.Y - sideCutMillingLength * i, 0);
              var cutMiddleRightXY = new Vector3(rightXY.X, rightXY.Y - sideCutMillingLength * i, 0);
              if (cutMidCoorList.Count > 0)
              {
                var previousMiddleXY = cutMidCoorList[cutMidCoorList.Count - 1];
                if (Vector3.Distance(cutMiddleLeftXY, previousMiddleXY) > Vector3.Distance(cutMiddleRightXY, previousMiddleXY))
                {
                  cutMidCoorList.Add(cutMiddleRightXY); cutMidCoorList.Add(cutMiddleLeftXY);
                }
                else
                {
                  cutMidCoorList.Add(cutMiddleLeftXY); cutMidCoorList.Add(cutMiddleRightXY);
                }
              }
              else
              {
                cutMidCoorList.Add(cutMiddleLeftXY); cutMidCoorList.Add(cutMiddleRightXY);
              }
            }
          }
        }
      }
      List<Vector3> listCut = new List<Vector3>();
      // With more than three points, the path is prefixed with the last, second-last and last
      // points, a short back-and-forth over the closing segment, before the full contour.
      if (crcVerticeInsidePolyLine.Count > 3)
      {
        listCut.Add(crcVerticeInsidePolyLine[crcVerticeInsidePolyLine.Count - 1]);
        listCut.Add(crcVerticeInsidePolyLine[crcVerticeInsidePolyLine.Count - 2]);
        listCut.Add(crcVerticeInsidePolyLine[crcVerticeInsidePolyLine.Count - 1]);
      }
      listCut.AddRange(crcVerticeInsidePolyLine);

      var listres = new List<MachiningSpeedPoint>();
      var listresDown = new List<MachiningSpeedPoint>();
      var cutMidDownMaching = new List<MachiningSpeedPoint>();

      bool isZig = true;
      double curdepth = 0;
      // difftodepth is the depth per pass and sidetodepth the total depth into the edge. For
      // example, 10 in total at 4 per pass gives thicCount 3 with depths 4, 8 and 10, the last one
      // clamped.
      double difftodepth = CommonPosUtil.GetCutDepthForTool(handleTool, paramStation, isZig, false, false);

      double sidetodepth = camParam.SlotSideThickness;
      int thicCount = (int)Math.Ceiling(sidetodepth / difftodepth);
      for (int i = 0; i < thicCount; i++)
      {
        curdepth += difftodepth;
        if (curdepth > sidetodepth)
        {
          curdepth = sidetodepth;
        }
        Vector3 vhere = new Vector3(0, 0, curdepth);
        // From the second pass on, the three lists are reversed in place each time, so passes
        // alternate direction and each starts where the previous one ended.
        if (i > 0)
        {
          listCut.Reverse();
          cutTopCoorList.Reverse();
          cutMidCoorList.Reverse();
        }
        // Points from all passes collect in three groups (corner moves, widening passes and
        // contour), each point offset in Z by its pass depth.
        cutTopCoorList.ForEach(p =>
        {
          listresDown.Add(new MachiningSpeedPoint(p + vhere,
              SpeedType.FEED_SPEED, false, handleTool.MachingSpeed));
        });
        cutMidCoorList.ForEach(p =>
        {
          cutMidDownMaching.Add(new MachiningSpeedPoint(
            p + vhere, SpeedType.FEED_SPEED, false, handleTool.MachingSpeed));
        });


        listCut.ForEach(p =>
        {
          listres.Add(new MachiningSpeedPoint(p + vhere,
              SpeedType.FEED_SPEED, false, handleTool.MachingSpeed));
        });
      }


      // topExtend lies sideSafe plus the tool radius outside the edge (negative Z); each group
      // gets an approach point above its first point and a retreat point above its last.
      Vector3 topExtend = new Vector3(0, 0, -sideSafe - tooldiamHalf);
      var mspTopExtend = new List<MachiningSpeedPoint>();
      if (listresDown.Count > 0)
      {
        var firstPoint = listresDown[0];
        // The first cutting point of each group is rebuilt with handleTool.FeedSpeed in place of
        // the MachingSpeed the other points carry.
        listresDown[0] = new MachiningSpeedPoint(firstPoint.Point, firstPoint.SpeedType, firstPoint.CanXYZGanged, handleTool.FeedSpeed);
        var caPoint = new Vector3(firstPoint.Point.X, firstPoint.Point.Y, 0) + topExtend;
        mspTopExtend.Add(new MachiningSpeedPoint(caPoint, firstPoint.SpeedType, firstPoint.CanXYZGanged, firstPoint.MillingSpeed));

        mspTopExtend.AddRange(listresDown);
        var lastPoint = listresDown[listresDown.Count - 1];
        var caendPointTo = new Vector3(lastPoint.Point.X, lastPoint.Point.Y, 0) + topExtend;
        mspTopExtend.Add(new MachiningSpeedPoint(caendPointTo, lastPoint.SpeedType, lastPoint.CanXYZGanged, lastPoint.MillingSpeed));
      }
      // Groups are chained in the order corner moves, widening passes, contour, each wrapped by
      // its own approach and retreat.
      if (cutMidDownMaching.Count > 0)
      {
        mspTopExtend.Add(new MachiningSpeedPoint(new Vector3(cutMidDownMaching[0].Point.X, cutMidDownMaching[0].Point.Y, 0)
          + topExtend, cutMidDownMaching[0].SpeedType, cutMidDownMaching[0].CanXYZGanged, cutMidDownMaching[0].MillingSpeed));

        var firstMidPoint = cutMidDownMaching[0];
        cutMidDownMaching[0] = new MachiningSpeedPoint(firstMidPoint.Point, firstMidPoint.SpeedType, firstMidPoint.CanXYZGanged, handleTool.FeedSpeed);
        mspTopExtend.AddRange(cutMidDownMaching);

        var lastMidPoint = cutMidDownMaching[cutMidDownMaching.Count - 1];
        mspTopExtend.Add(new MachiningSpeedPoint(new Vector3(lastMidPoint.Point.X, lastMidPoint.Point.Y, 0)
          + topExtend, lastMidPoint.SpeedType, lastMidPoint.CanXYZGanged, lastMidPoint.MillingSpeed));
      }

      if (listres.Count > 0)
      {
        mspTopExtend.Add(new MachiningSpeedPoint(new Vector3(listres[0].Point.X, listres[0].Point.Y, 0)
          + topExtend, listres[0].SpeedType, listres[0].CanXYZGanged, listres[0].MillingSpeed));


        var firstPoint = listres[0];
        listres[0] = new MachiningSpeedPoint(firstPoint.Point, firstPoint.SpeedType, firstPoint.CanXYZGanged, handleTool.FeedSpeed);
        mspTopExtend.AddRange(listres);

        var lastPoint = listres[listres.Count - 1];
        mspTopExtend.Add(new MachiningSpeedPoint(new Vector3(lastPoint.Point.X, lastPoint.Point.Y, 0)
          + topExtend, lastPoint.SpeedType, lastPoint.CanXYZGanged, lastPoint.MillingSpeed));
      }
      var mspTopExtendOri = new List<MachiningSpeedPoint>();
      // Local points map to (X, maxY - Z, Y): depth becomes the distance in from the maxY edge and
      // the profile height becomes Z. For example, maxY 400 and depth 4 give Y 396, and an
      // approach with sideSafe 5 and radius 3 gives Y 408.
      foreach (var point in mspTopExtend)
      {
        mspTopExtendOri.Add(new MachiningSpeedPoint(new Vector3(point.Point.X,
          panelMaxY - point.Point.Z, point.Point.Y), point.SpeedType, point.CanXYZGanged, point.MillingSpeed));
      }
      //将旋转后的点在转回来
      if (camParamSource.Direction != OperatePlaneFlags.DOWN)
      {
        mspTopExtendOri = RotateCommon.GetRotateAngleForMachinePoints(RotateCommon.GetRangleFromDirection(OperatePlaneFlags.DOWN, camParamSource.Direction), tempPanel, mspTopExtendOri).Item2;
      }
      return mspTopExtendOri;
    }
    #endregion
  }
}
