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

        /// <summary>
        /// 所标对象自身的中心 (CenterPoint 可为标注而移开)
        /// </summary>
        public Vector3 Center { set; get; }

        /// <summary>
        /// 所标对象的宽 (孔径, 槽宽)
        /// </summary>
        public double Diameter { set; get; }

        /// <summary>
        /// 所标对象相对于板中心的位置
        /// </summary>
        public CMarkOperate Operate { set; get; } = new CMarkOperate();

        /// <summary>
        /// 是否为标志孔 (内开 TRT23/TRT25 猫眼槽)
        /// </summary>
        public bool IsSignMarkHoles { set; get; }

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
        /// 复制 (CenterPoint 与 Center 为值类型, Operate 另建)
        /// </summary>
        public CMarkInfo DeepCopy()
        {
            var copy = (CMarkInfo)MemberwiseClone();
            copy.Operate = new CMarkOperate { Index = Operate == null ? 0 : Operate.Index };
            return copy;
        }

        #endregion
    }

    /// <summary>
    /// 所标对象相对于板中心的位置: 2 右上, 3 左下, 4 左上, 5 右下
    /// </summary>
    public class CMarkOperate
    {
        public int Index { set; get; }
    }
}
