/*
 * A serializable CAM object for the waist dowel that reports CamObjectType.WaistDowel and keeps
 * both halves of the joint side by side. It holds a point list, center lists for the male and
 * female shapes, and per-depth outline dictionaries for each. ParamObj starts null and every
 * collection starts empty. ToString gives only the localized name and operate-plane text, with no
 * positions.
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
    /// 腰圆榫  的基础对象   需要绑定板件  呈现相对位置（所以无需绑定板件）
    /// </summary>
    [Serializable]
    public class CBaseWaistDowel : BaseCamObject
    {
        public override CamObjectType ObjectType
        {
            get { return CamObjectType.WaistDowel; }
        }

        public List<Vector3> Points = new List<Vector3>();

        /// <summary>
        /// 原始凸方图形的中心点
        /// </summary>
        public List<Vector3> CenterPointListForMale = new List<Vector3>();
        /// <summary>
        /// 原始凹方图形的中心点
        /// </summary>
        public List<Vector3> CenterPointListForFemale = new List<Vector3>();

        public CWaistDowelParam ParamObj = null;

        /// <summary>
        /// 原始（未加刀具补偿）的 母板/公板  多阶轮廓（每个KEY  代表 轮廓的深度）
        /// </summary>
        public Dictionary<int, List<LwPolylineVertex>> DicShowVertexesForMale = new Dictionary<int, List<LwPolylineVertex>>();

        /// <summary>
        /// Keyed the same way as the male dictionary, by depth as an int, so depths are whole
        /// numbers here. Dictionary keys are unique, so two outlines at the same depth cannot both
        /// be stored.
        /// </summary>
        public Dictionary<int, List<LwPolylineVertex>> DicShowVertexesForFemale = new Dictionary<int, List<LwPolylineVertex>>();

        /// <summary>
        /// 此CamObject 是否为 其他对象的 附属对象 
        /// </summary>
        public bool BindParentCamObj;

        public override string ToString()
        {
            return string.Concat(string.Concat( string.Empty +
                                                Localizer.LS("NcMatrix.UI.WaistDowel", "腰圆榫"),
                                                Localizer.LS("netG.OperatePlane", "操作面："), OperatePlane.ToString()));
        }
    }
}
