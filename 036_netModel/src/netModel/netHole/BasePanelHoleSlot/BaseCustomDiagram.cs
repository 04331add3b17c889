using System;
using System.Collections.Generic;
using System.Linq;
using netDxf;
using netDxf.Entities;
using netToolLib;
using netModel.netG;
using netHole;
using netModel.netHole.CreatingEditingParam;
using Obledex.Phoenix.Localization;

namespace netModel.netHole.BasePanelHoleSlot
{
    /// <summary>
    /// 自定义图形   的基础对象
    /// </summary>
    [Serializable]
    public class BaseCustomDiagram : BaseCamObject
    {
        public override CamObjectType ObjectType
        {
            get { return CamObjectType.CustomDiagram; }
        }
        /// <summary>
        /// 起始点
        /// </summary>
        public Vector3 StartPoint { get; set; } = Vector3.Zero;
        /// <summary>
        /// 终止点
        /// </summary>
        public Vector3 EndPoint { get; set; } = Vector3.Zero;
        /// <summary>
        /// 恒定不变区域点集封装
        /// </summary>
        public List<LwPolylineVertex> Vertexes { get; set; } = new List<LwPolylineVertex>();

        /// <summary>
        /// 可能需要分割成多阶的 矩形点集，每个矩形的 Depth 代表 深度阶
        /// </summary>
        public List<global::netHole.CBaseMilling> RectangleVertexes { get; set; } = new List<global::netHole.CBaseMilling>();

        /// <summary>
        /// 参数对象
        /// </summary> 
        public CCustomDiagramParam ParamObj { get; set; }
        /// <summary>
        /// 区域是否封闭
        /// </summary>
        public bool IsClosed { get; set; }

        /// <summary>
        /// 载体 刀头直径
        /// </summary>
        public double ToolDiameter { get; set; }


        /// <summary>
        /// 内部放入的  隔板槽 对象集合 
        /// </summary>
        public List<CBaseHole> Holes { get; set; } = new List<CBaseHole>();

        /// <summary>
        /// 此CamObject 是否为 其他对象的 附属对象 
        /// </summary>
        public bool BindParentCamObj { get; set; }

        public override string ToString()
        {
            return string.Concat(string.Concat( string.Empty +
                                                Localizer.LS("MatrixControl.UI.CustomDiagram", "自定义图形"),
                                                Localizer.LS("netG.OperatePlane", "操作面："), OperatePlane.ToString()));
        }
    }
}
