using System;
using System.Collections.Generic;
using System.Linq;

using netDxf.Entities;
using netModel.netHole;
using netModel.netBmp;
using netToolLib;
using netModel.netUiData;
using netModel.netG;
using netDxf;
using netModel.Enum;

namespace netModel.netBmp
{
	/// <summary>
	/// 铣削参数,实际使用中还有 depth不为常数
	/// </summary>
	[Serializable]
	public class CMachining : IEquatable<CMachining>
	{
        /// <summary>
        /// Machining type numbers as the order readers store them in Type (the ObleDex XML
        /// "Type" codes): 1 side drilling, 2 face drilling, 3 milling, 4 slot, 1002 saw line.
        /// </summary>
        public enum EMachType : ushort
        {
            STOP_DOWNWARD = 1,
            ARC = 2,
            CIRCULAR_SLOT = 3,
            SLOT = 4,
            LINEWAY = 1002,
        }

        /// <summary>
        /// Face numbers as the order readers store them in Face (the OperatePlaneFlags values):
        /// the side-drilling quadrants 1 to 4 give TOP_BOTTOM, BOTTOM_TOP, LEFT_RIGHT, RIGHT_LEFT.
        /// </summary>
        public enum EMachFace : ushort
        {
            FRONT = OperatePlaneFlags.Front,
            BACK = OperatePlaneFlags.Back,
            TOP_BOTTOM = OperatePlaneFlags.Left,
            BOTTOM_TOP = OperatePlaneFlags.Right,
            LEFT_RIGHT = OperatePlaneFlags.Up,
            RIGHT_LEFT = OperatePlaneFlags.Down,
        }

        /// <summary>
        /// ID
        /// </summary>
        public string ID = string.Empty;
		/// <summary>
		/// 加工机器的ID
		/// </summary>
		public string MachineId = string.Empty;
		/// <summary>
		/// 类型
		/// </summary>
		public ushort Type;
        /// <summary>
        /// 是否生成
        /// </summary>
        public ushort IsGenCode = 2;
        /// <summary>
        /// 面
        /// </summary>
        public ushort Face = (ushort)OperatePlaneFlags.Back;
		/// <summary>
		/// 参照坐标
		/// </summary>
		public double X, Y,Z;
		/// <summary>
		/// 闭合：-1不闭合，1闭合
		/// </summary>
		public int Pocket = -1;
        /// <summary>
        /// 闭合型腔
        /// </summary>
        public int IsClosed = -1;
		/// <summary>
		/// 刀具号
		/// </summary>
		public string ToolNumber = "";
        /// <summary>
        /// 清角刀具号
        /// </summary>
        public string ToolNoClearEdge = "";
		/// <summary>
		/// 刀具偏置角
		/// </summary>
		public string ToolOffset = string.Empty;
        /// <summary>
        /// 速度
        /// </summary>
        public double FSpeed = -1;
		/// <summary>
		/// 深度
		/// </summary>
		public double Depth;
        /// <summary>
        /// 铣削参数 - 加工速度
        /// </summary>
        public double ProcessingSpeed;
        /// <summary>
        /// 铣削参数 - 进刀速度
        /// </summary>
        public double DownSpeed;
        /// <summary>
        /// 铣削参数 - 正反转
        /// </summary>
        public int ForwardOrBackwardMilling;

        /// <summary>
        /// 直径
        /// </summary>
        public double Diameter;
		/// <summary>
		/// 宽为清角宽度
		/// </summary>
		public double Width;
		/// <summary>
		/// EndX,EndY线结束坐标
		/// </summary>
		public double EndX,EndY,EndZ;
        /// <summary>
        /// 闭合腔半径
        /// </summary>
        public double CornerRadius;
        /// <summary>
        /// 边厚
        /// </summary>
        public double EdgeThickness;
        /// <summary>
        /// 线
        /// </summary>
        public List<LwPolylineVertex> Vertexes = new List<LwPolylineVertex>();
        /// <summary>
        /// 是否有用(默认为true)
        /// </summary>
        public bool IsEnable = true;

        /// <summary>
        /// Empty when no separate finishing tool is used.
        /// </summary>
        public string FinishCutToolNo = string.Empty;

        /// <summary>
        /// 进刀起始方式
        /// </summary>
        public int VertexesType;
        /// <summary>
        /// 闭合型腔的类型
        /// </summary>
        public int ClosedPocketNCMode;
        /// <summary>
        /// 加工方向（横竖向）
        /// </summary>
        public int Direction;

        /// <summary>
        /// 工艺数据长度
        /// </summary>
        public double Length = 1;

        /// <summary>
        /// 间隔距离
        /// </summary>
        public double JumpingDistance;

        /// <summary>
        /// 趴高
        /// </summary>
        public double ObliqueSurfaceHeight;
        /// <summary>
        /// 导向孔所0对应关系，坐标镜向
        /// </summary>
        public string LockDirection = "XPlus";
        /// <summary>
        /// 来自于哪个一面三孔
        /// </summary>
        public string ParentMainGuIdCode;
        /// <summary>
        /// 宽(凹槽长)
        /// </summary>
        public double WideLength;
        /// <summary>
        /// 狭长
        /// </summary>
        public double NarrowLength;
        /// <summary>
        /// 宽(凹槽宽)
        /// </summary>
        public double WideWidth;
        /// <summary>
        /// 狭窄
        /// </summary>
        public double NarrowWidth;
        /// <summary>
        /// 浅
        /// </summary>
        public double ShallowDepth;
        /// <summary>
        /// 深
        /// </summary>
        public double DeepDepth;

        /// <summary>
        /// 获取预览的每一刀数据
        /// </summary>
        public string GuIdCode;
        /// <summary>
        /// Mirrors CBaseHole.IsLamelloRelated for the machining step.
        /// </summary>
        public bool IsLamelloRelated;

        /// <summary>
        /// Flag carried through from the hole parameter.
        /// </summary>
        public bool IsImportWoodenPin;

        /// <summary>
        /// 是否镜向 X
        /// </summary>
        public bool IsMirrorX;
        /// <summary>
        /// 是否镜向 Y
        /// </summary>
        public bool IsMirrorY;

        /// <summary>
        /// 相关孔的ID隔开
        /// </summary>
        public string RelatedId=string.Empty;
        /// <summary>
        /// Z是否上中下
        /// </summary>
        public bool IsZMiddle;

        /// <summary>
        /// 0：8侧孔，1：4.5侧孔
        /// </summary>
        public ushort AnchorFace;
        /// <summary>
        /// 标签索引
        /// </summary>
        public int LabelIndex;
        /// <summary>
        /// 标签名字
        /// </summary>
        public string LabelName = string.Empty;
        /// <summary>
        /// 标签基面
        /// </summary>
        public string LabelBaseDir = string.Empty;

        /// <summary>
        /// 斜孔角度
        /// </summary>
        public double RAngle = -1;

        /// <summary>
        /// 是否是自定义斜边
        /// </summary>
        public bool IsHypotenuseCustomize;

        /// <summary>
        /// Direction components of a custom hypotenuse, read together with IsHypotenuseCustomize.
        /// </summary>
        public double HypotenuseVectorX;
        public double HypotenuseVectorY;

        /// <summary>
        /// 是否由斜面创建
        /// </summary>
        public bool IsFromObliquePlane;

        /// <summary>
        /// 停留量
        /// </summary>
        public double DepthLeave;

        /// <summary>
        /// 来自于哪类口袋槽
        /// </summary>
        public int FromPocketType;

        /// <summary>
        /// Untyped source parameter. It is not used in Equals, and with [Serializable] its runtime
        /// type must also be serializable.
        /// </summary>
        public object ParamObj;

        /// <summary>
        /// 斜槽的类别
        /// </summary>
        public ushort ObliqueFace;
        /// <summary>
        /// 斜角
        /// </summary>
        public double ObliqueAngle;

        /// <summary>
        /// Diagnostic text only; leaves out coordinates and vertices.
        /// </summary>
        public override string ToString()
        {
            return "ID:" + ID + 
                   " Type:" + Type + 
                   " Face:" + Face + 
                   " Diameter:" + Diameter + 
                   " Depth:" + Depth + 
                   " Width:" + Width;
        }



        /// <summary>
        /// ushort转OperatePlaneFlags
        /// </summary>
        /// <param name="faceNumber"></param>
        /// <returns></returns>
        public static OperatePlaneFlags UshortConvertToOperatePlane(ushort faceNumber)
        {
            // Any value other than the six faces, including combined flag values, maps to None.
            switch (faceNumber)
            {
                case (ushort)OperatePlaneFlags.Back:
                    return OperatePlaneFlags.Back;

                case (ushort)OperatePlaneFlags.Front:
                    return OperatePlaneFlags.Front;

                case (ushort)OperatePlaneFlags.Right:
                    return OperatePlaneFlags.Right;

                case (ushort)OperatePlaneFlags.Left:
                    return OperatePlaneFlags.Left;

                case (ushort)OperatePlaneFlags.Up:
                    return OperatePlaneFlags.Up;

                case (ushort)OperatePlaneFlags.Down:
                    return OperatePlaneFlags.Down;

                default: return OperatePlaneFlags.None;
            }
        }

        /// <summary>
        /// OperatePlaneFlags转ushort
        /// </summary>
        /// <param name="operatePlane"></param>
        public static string OperatePlaneConvertToUshort(OperatePlaneFlags operatePlane)
        {
            // Returns the numeric face as text, not a ushort; None and unknown values give an
            // empty string.
            switch (operatePlane)
            {
                case OperatePlaneFlags.Front:
                    return ((ushort)OperatePlaneFlags.Front).ToString();

                case OperatePlaneFlags.Back:
                    return ((ushort)OperatePlaneFlags.Back).ToString();

                case OperatePlaneFlags.Left:
                    return ((ushort)OperatePlaneFlags.Left).ToString();

                case OperatePlaneFlags.Right:
                    return ((ushort)OperatePlaneFlags.Right).ToString();

                case OperatePlaneFlags.Up:
                    return ((ushort)OperatePlaneFlags.Up).ToString();

                case OperatePlaneFlags.Down:
                    return ((ushort)OperatePlaneFlags.Down).ToString();

                default:
                case OperatePlaneFlags.None:
                    return "";
            }
        }

        /// <summary>
        /// Throws if other is null. Coordinates are compared with exact double equality, and ID is
        /// included, so two steps that are identical apart from their ID are not equal. GetHashCode
        /// is not overridden to match.
        /// </summary>
        public bool Equals(CMachining other)
        {
            if ((ID == other.ID) && (Type == other.Type) && (Face == other.Face) &&
                (X == other.X) && (Y == other.Y) && (Z == other.Z) && (Depth == other.Depth) &&
                (CornerRadius == other.CornerRadius) && (Diameter == other.Diameter) && (Width == other.Width)
                && (EndX == other.EndX) && (EndY == other.EndY) && (EndZ == other.EndZ) &&
                CompareCCornerLinePoints(Vertexes, other.Vertexes))
            {
                return true;
            }

            return false;
        }

        private bool CompareCCornerLinePoints(List<LwPolylineVertex> ptVs1, List<LwPolylineVertex> ptVs2)
        {

            // Throws if either list is null, although Vertexes is initialized to an empty list.
            if (ptVs1.Count != ptVs2.Count)
                return false;

            for (int i = 0; i < ptVs1.Count; i++)
            {
                // Vertices compare by position, so lists cloned from one another compare equal.
                if (ptVs1[i].Position != ptVs2[i].Position)
                    return false;
            }

            return true;
        }
    }
}
