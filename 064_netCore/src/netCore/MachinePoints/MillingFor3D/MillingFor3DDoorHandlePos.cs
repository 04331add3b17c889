/*
 * Runs the door-handle point generator chosen by the parameter's handle type. When a reference
 * line on a solid is selected, the resulting planar points are mapped onto an arc for 3-axis
 * milling; without a usable base centre, normal and at least two DXF vertices, the planar points
 * are returned unchanged.
 */
using System.Collections.Generic;

using netCore.MachinePoints.DoorHandle;

using netDxf;

using netG;

using netHole;

using netModel;
using netModel.netHole;

using netToolLib;

namespace netCore.MachinePoints.MillingFor3D
{
  //手柄孔3轴对应某一段路径
  public class MillingFor3DDoorHandlePos : BaseMillingFor3DPos
  {
    #region 传入字段
    /// <summary>
    /// 参数
    /// </summary>
    CDoorHandleParam paramEntity;
    #endregion
    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="param"></param>
    public MillingFor3DDoorHandlePos(CDoorHandleParam param)
    {
      paramEntity = param;
    }

    public override List<MachiningSpeedPoint> GetMachingPoints()
    {
      return GetMachingPointsContain3D();
    }

    private List<MachiningSpeedPoint> GetMachingPointsContain3D()
    {
      // The handler's fields are all assigned before GetMachingPoints because it reads them while
      // building points.
      BaseHandlePos handlePos = DoorHandle.HandlePosFactory.GetHandlePos(paramEntity.DoorHandleType);
      handlePos.camParamSource = paramEntity;
      handlePos.paramStation = paramStation;
      handlePos.handleTool = Tool;
      handlePos.machineStyle = machineStyle;
      handlePos.panelSimple = panelSimple;
      List<MachiningSpeedPoint> res = handlePos.GetMachingPoints();
      if (paramEntity.SelectLineVertexInfo != null && !Vector3.IsNaN(paramEntity.SelectLineVertexInfo.BaseCenterInSolid) &&
        !Vector3.IsNaNOrZero(paramEntity.SelectLineVertexInfo.BaseCenterNormal) &&
        DxfVerterex != null && DxfVerterex.Count > 1)
      {
        //用参考点模拟第一个点
        Vector3 firstPoint = new Vector3(paramEntity.SelectLineVertexInfo.BaseCenterInSolid.X, paramEntity.SelectLineVertexInfo.BaseCenterInSolid.Y, 0);
        int direction = 1;
        // direction is 2 when AxisABOnlyRotateTool is 1 and 1 otherwise; firstPoint is the base
        // centre with Z set to 0.
        if (paramStation.AxisABOnlyRotateTool == 1) direction = 2;
        Vector3 baseCenter = paramEntity.SelectLineVertexInfo.BaseCenterInSolid;
        return CommonPosUtil3D.GetArcPointFromXOY(res, DxfVerterex, firstPoint, baseCenter, direction);
      }
      else return res;
    }
  }
}
