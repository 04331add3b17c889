using netDxf;
using netModel.netHole;
using netCore.Model;
using netHole;
using netToolLib;
using netModel.netHole.BasePanelHoleSlot;

namespace netMap
{
    /// <summary>
    /// 挖槽所标记的孔和一块绘制的孔
    /// </summary>
    public class CMarkInfo
    {
        /// <summary>
        /// 类型
        /// </summary>
        public int MarkType { set; get; }

        /// <summary>
        /// 操作的板件
        /// </summary>
        public OperatePlaneFlags OperatePlane { set; get; }

        /// <summary>
        /// 大致方向
        /// </summary>
        public OperatePlaneFlags Direction { set; get; } = OperatePlaneFlags.None;

        /// <summary>
        /// 数控箭头方向
        /// </summary>
        public OperatePlaneFlags ArrowFace { set; get; } = OperatePlaneFlags.None;

        /// <summary>
        /// 是否创建
        /// </summary>
        public bool IsCreateDownPos { set; get; }

        /// <summary>
        /// 孔深 默认
        /// </summary>
        public double Depth { set; get; }
        
        /// <summary>
        /// 定位点
        /// </summary>
        public Vector3 CenterPoint = new Vector3();

        #region 备用

        public CMarkInfo()
        {

        }

        public CMarkInfo(Vector3 centerPoint)
        {
            // Vector3 is a struct, so this stores a copy of the point and not a shared reference.
            this.CenterPoint = centerPoint;
        }
        #endregion

        #region 实例化方法

        /// <summary>
        /// This always returns null, so a caller that dereferences the result will throw.
        /// </summary>
        public CMarkInfo DeepCopy()
        {
            return null;
        }

        #endregion
    }
}
