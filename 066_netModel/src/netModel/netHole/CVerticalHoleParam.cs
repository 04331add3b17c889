using System;
using netToolLib;

namespace netModel.netHole
{
    /// <summary>
    /// 竖孔\自由孔参数
    /// </summary>
    [Serializable]
    public class CVerticalHoleParam
    {
        /// <summary>
        /// 直径
        /// </summary>
        public double Diameter = 22;
        /// <summary>
        /// 深度
        /// </summary>
        public double Depth = 13;
        /// <summary>
        /// X偏置
        /// </summary>
        public double XOffset ;
        /// <summary>
        /// Y偏置
        /// </summary>
        public double YOffset;
        /// <summary>
        /// X方向孔数量
        /// </summary>
        public int Count = 1;
        /// <summary>
        /// X方向孔间距
        /// </summary>
        public double IntervalSpace = 32;
        /// <summary>
        /// Y方向孔数量
        /// </summary>
        public int CountY = 1;
        /// <summary>
        /// Y方向孔间距
        /// </summary>
        public double IntervalSpaceY = 32;
        /// <summary>
        /// 是否创建当前面
        /// </summary>
        public bool IsCurFace=true;
        
        /// <summary>
        /// 是否上下创建
        /// </summary>
        public bool IsUpDown;

        /// <summary>
        /// 是否左右创建
        /// </summary>
        public bool IsLeftRight;
        /// <summary>
        /// 是否32mm位置修改
        /// </summary>
        public bool IsModify32Pos;
        /// <summary>
        /// 是否同父级
        /// </summary>
        public bool IsModifySameParent;
        /// <summary>
        /// 是否创建对称位置
        /// </summary>
        public bool IsModifySymmetryPos;
        /// <summary>
        /// 是否关联孔径
        /// </summary>
        public bool IsKeepAssociatedHoleDiameter;
        /// <summary>
        /// 正转0，反转1
        /// </summary>
        public int ForwardOrBackwardMilling;
        /// <summary>
        /// 导入木牙
        /// </summary>
        public bool IsImportWoodenPin;
        /// <summary>
        /// 机器Id
        /// </summary>
        public string MachineId { get; set; }
        /// <summary>
        /// SetTool
        /// </summary>
        public bool IsSetTool;

        /// <summary>
        /// Zero by default; no fallback speed is applied here.
        /// </summary>
        public double ProcessingSpeed;
        public double DownSpeed;

        /// <summary>
        /// 是否加工(false不加)
        /// </summary>
        public bool IsProcess = true;
        /// <summary>
        /// Empty string means no tool is assigned.
        /// </summary>
        public string ToolNum = "";
    }
}
