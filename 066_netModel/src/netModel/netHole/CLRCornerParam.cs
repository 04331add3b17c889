using netToolLib;
using netDxf;
using netDxf.Entities;
using netModel.netG;
using netModel.netUiData;

namespace netModel.netHole
{
    /// <summary>
    /// Plain field container with no serialization attribute, unlike the hole and slot parameter
    /// classes.
    /// </summary>
    public class CLRCornerParam
    {
        /// <summary>
        /// 0方形，1圆形
        /// </summary>
        public int LType;
        /// <summary>
        /// 长圆角最大长
        /// </summary>
        public double DirXMaxLen;
        /// <summary>
        /// 长圆角最大高
        /// </summary>
        public double DirYMaxLen;
        /// <summary>
        /// 长
        /// </summary>
        public double DirXLen;
        /// <summary>
        /// 高
        /// </summary>
        public double DirYLen;
        /// <summary>
        /// 圆角半径
        /// </summary>
        public double LRoundRadius;
        /// <summary>
        /// 圆角离边距离
        /// </summary>
        public double LEdgeRadius;
        /// <summary>
        /// 面，基准面
        /// </summary>
        public OperatePlaneFlags CurMachiningFace;
        /// <summary>
        /// 0文件导入铰链定义1,自定义
        /// </summary>
        public int RType;
        /// <summary>
        /// 弧长
        /// </summary>
        public double RCornerRadius;
        /// <summary>
        /// Empty string stands for no tool chosen.
        /// </summary>
        public string SetToolNum = string.Empty;
        public string ToolNoClearEdge = string.Empty;
        /// <summary>
        /// 获取预览的每一刀数据
        /// </summary>
        public string GuIdCode;
        /// <summary>
        /// -1 means no milling hit or vertex index has been recorded yet.
        /// </summary>
        public int HitMillingID = -1;
        public int HitMillingPtVIndex = -1;
    }
}
