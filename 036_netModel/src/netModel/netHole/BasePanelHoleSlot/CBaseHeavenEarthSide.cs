/*
 * A serializable CAM object for the side heaven-earth hinge that reports
 * CamObjectType.HeavenEarthSide. It holds its parameter object, which starts null, plus an outer
 * and an inner side slot; both slots are created with the object and stay non-null unless
 * replaced. ToString joins the localized name, the operate-plane text and, after a space, the
 * outer slot's start point.
 */
using System;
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
    /// 天地铰链侧面 的基础对象
    /// </summary>
    [Serializable]
    public class CBaseHeavenEarthSide : BaseCamObject
    {
        public override CamObjectType ObjectType
        {
            get { return CamObjectType.HeavenEarthSide; }
        }

        public CHeavenEarthSideParam ParamObj;

        /// <summary>
        /// 板外侧 侧槽
        /// </summary>
        public CBaseSlot SideOutSlot = new CBaseSlot();
        /// <summary>
        /// 板内侧 侧槽
        /// </summary>
        public CBaseSlot SideInSlot = new CBaseSlot();

        public override string ToString()
        {
            return string.Concat(string.Concat( "" +
                                                Localizer.LS("MatrixControl.UI.HeavenEarthSide", "侧面天地铰链"),
                                                Localizer.LS("netG.OperatePlane", "操作面："), OperatePlane.ToString()) 
                                                , " ", SideOutSlot.StartPoint);
        }
    }
}
