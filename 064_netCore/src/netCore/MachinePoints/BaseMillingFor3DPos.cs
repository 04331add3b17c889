#region Using directives

using netG;
using netHole;
using netModel;
using netModel.Attachment;
using netModel.Enum;
using System.Collections.Generic;
using Obledex.Phoenix.Localization;

#endregion

namespace netCore.MachinePoints
{
    /// <summary>
    /// 箱柜3D形状的基类
    /// 针对 柜门孔/门手柄/环形槽 分别写一个Class
    /// </summary>
    public class BaseMillingFor3DPos
    {
        /// <summary>
        /// 工艺参数表
        /// </summary>
        public netCore.Model.GlobalProcessParamUtil paramStation;
        /// <summary>
        /// 3D基类的参数信息
        /// </summary>
        public netModel.netHole.BaseParam3D ParamSource;
        /// <summary>
        /// 参数表中选择的刀具
        /// </summary>
        public netToolLib.CTool Tool;
        /// <summary>
        /// 3D台面上Pannel的尺寸
        /// </summary>
        public PanelSimpleForRotate panelSimple;
        /// <summary>
        /// 形状特征点，电脑上的样式Dxf选中的点
        /// </summary>
        public List<VectorExpandForDxf3D> DxfVerterex;

        /// <summary>
        /// 如果参数中激活了是否需要添加切向切入切出
        /// </summary>
        public bool IsForArc = false;

        /// <summary>
        /// 机器类型
        /// </summary>
        public MachineStyleEnum machineStyle = 0;

        /// <summary>
        /// 一些关键的变量是如果是空的，就抛异常
        /// </summary>
        protected void CheckParamHasValue()
        {
            // Only these three are checked; ParamSource and DxfVerterex may still be null after
            // this passes, so subclasses must guard them themselves.
            if (paramStation == null || Tool == null || panelSimple == null)
            {
                // The localized text is followed by a fixed marker, so logs show which check
                // failed in any language.
                throw new netG.CamException(Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\nCheckParamHasValue:ParamIsNull", string.Empty);
            }
        }

        /// <summary>
        /// 根据形状的不同，得到相应加工信息
        /// 考虑到前期没有设计好，统一写的成员方法，后期更改业务逻辑，可以把Get函数参数传统一的对象实例化时的参数进来 较为方便
        /// </summary>
        /// <returns></returns>
        public virtual List<MachiningSpeedPoint> GetMachingPoints()
        {
            // Base default: a shape with no override yields an empty point list rather than null,
            // so callers can append it directly.
            return new List<MachiningSpeedPoint>();
        }
    }
}
