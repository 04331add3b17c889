/*
 * Holds the geometry and settings of a door dovetail cut as a serializable CAM object. It stores
 * center points, plain points, and two sets of ordered 2D polyline vertex paths, one of them for
 * the side, along with the DoorDovetailParam behind them. It reports its type as a dovetail and
 * describes itself by a localized name and its operate plane.
 */
using System;
using System.Collections.Generic;
using netDxf;
using netDxf.Entities;
using netHole;
using netModel.netG;
using netModel.netHole.CreatingEditingParam;
using Obledex.Phoenix.Localization;

namespace netModel.netHole.BasePanelHoleSlot
{
    [Serializable]
    public class BaseDoorDovetail : BaseCamObject
    {
        public List<Vector3> CenterPointList = new List<Vector3>();//ccw abcde

        public List<Vector3> Points = new List<Vector3>();

        public List<List<LwPolylineVertex>> Vertexes = new List<List<LwPolylineVertex>>();// 有序的2D点蛇形路径 13-15-20-22
        public List<List<LwPolylineVertex>> VertexesForSide = new List<List<LwPolylineVertex>>();// 有序的2D点蛇形路径 13-15-20-22

        public DoorDovetailParam ParamObj;

        public override CamObjectType ObjectType
        {
            get { return CamObjectType.Dovetail; }
        }

        public override string ToString()
        {
            return Localizer.LS("NcMatrix.UI.Dovetail", "燕尾榫") + Localizer.LS("netG.OperatePlane", "操作面：") + OperatePlane.ToString();
        }
    }
}
