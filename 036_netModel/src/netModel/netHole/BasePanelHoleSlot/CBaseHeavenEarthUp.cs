/*
 * A serializable CAM object for the heaven-earth hinge of type HeavenEarthUp. It holds its
 * parameter object, which is null until set, and an outer and an inner milling object created with
 * it. ToString joins the localized name and operate-plane text, then a space and the outer milling
 * object's own ToString; if VerOutMiling is set to null, string.Concat puts an empty string there.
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
    /// 天地铰链 的基础对象
    /// </summary>
    [Serializable]
    public class CBaseHeavenEarthUp : BaseCamObject
    {
        public override CamObjectType ObjectType
        {
            get { return CamObjectType.HeavenEarthUp; }
        }

        public CHeavenEarthUpParam ParamObj;
        /// <summary>
        /// 板外侧 侧槽
        /// </summary>
        public CBaseMilling VerOutMiling = new CBaseMilling();
        /// <summary>
        /// 板内侧 侧槽
        /// </summary>
        public CBaseMilling VerInMiling = new CBaseMilling();

        public override string ToString()
        {
            return string.Concat(string.Concat( "" +
                                                Localizer.LS("MatrixControl.UI.HeavenEarth", "天地铰链"),
                                                Localizer.LS("netG.OperatePlane", "操作面："), OperatePlane.ToString()) 
                                                , " ", VerOutMiling);
        }
    }
}
