/*
 * A serializable CAM object for the tenon joint knife that reports CamObjectType.TenonJointKnife.
 * It keeps a center, a start and an end point, its parameter object (null until assigned) and an
 * outline vertex list. ToString returns the localized name followed by the operate-plane text.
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
    /// 榫合刀，封装成一个组合对象，内部含有加工该部件所需要的孔槽行 
    /// </summary>
    [Serializable]
    public class BaseTenonJointKnife : BaseCamObject
    {
        public override CamObjectType ObjectType
        {
            get { return CamObjectType.TenonJointKnife; }
        }
        public Vector3 CenterPoint;
        /// <summary>
        /// Start and end begin as NaN, while CenterPoint has no initializer and so begins as the
        /// zero vector.
        /// </summary>
        public Vector3 StartPoint = Vector3.NaN;
        public Vector3 EndPoint = Vector3.NaN;

        public TenonJointKnifeParam ParamObj = null;

        public List<LwPolylineVertex> Vertexes = new List<LwPolylineVertex>();

        public override string ToString()
        {
            return string.Concat(string.Concat( string.Concat("",
                                                Localizer.LS("MatrixControl.UI.TenonJointKnife", "榫合刀")),
                                                Localizer.LS("netG.OperatePlane", "操作面："), OperatePlane.ToString()));
        }


    }
}
