/*
 * A serializable CAM object for the window blind that reports CamObjectType.WindowBlind. It keeps
 * a flag for being attached to another object, pairs of vectors for each center, and outlines for
 * display grouped by integer depth. The collections start empty, and ToString shows only the
 * localized name and operate plane.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using netDxf;
using netDxf.Entities;
using netToolLib;
using netModel.netG;
using netHole;
using netModel.netHole;
using netModel.netHole.CreatingEditingParam;
using Obledex.Phoenix.Localization;

namespace netModel.netHole.BasePanelHoleSlot
{
    /// <summary>
    /// 百叶窗 的基础对象
    /// </summary>
    [Serializable]
    public class CBaseWindowBlind : BaseCamObject
    {
        public override CamObjectType ObjectType
        {
            get { return CamObjectType.WindowBlind; }
        }

        /// <summary>
        /// ParamObj has no initializer, so it stays null until a caller assigns it.
        /// </summary>
        public CWindowBlindParam ParamObj;

        /// <summary>
        /// 此CamObject 是否为 其他对象的 附属对象 
        /// </summary>
        public bool BindParentCamObj;

        /// <summary>
        /// 记录百叶窗的中心点坐标，内部为一个LineStartPoint + PointNormal （保留法人一，百叶窗主要是X为主，线始点首个点要保证始终在线点集中）
        /// </summary>
        public List<Tuple<netDxf.Vector3, netDxf.Vector3>> CenterPointList = new List<Tuple<Vector3, Vector3>>();
        /// <summary>
        /// 展示轮廓点集（按照深度作为key，点集）
        /// </summary>
        public Dictionary<int, List<LwPolylineVertex>> DicVertexesForShow = new Dictionary<int, List<LwPolylineVertex>>();

        public override string ToString()
        {
            return string.Concat(string.Concat( string.Empty +
                                                Localizer.LS("NcMatrix.UI.WindowBlind", "百叶窗"),
                                                Localizer.LS("netG.OperatePlane", "操作面："), OperatePlane.ToString()));
        }
    }
}
