/*
 * Defines the abstract base for 3D guide parameters, which holds faces, arrow direction, a tool
 * number, a center point and line-vertex selection info, along with the serializable selection
 * record it points to.
 */
using System;
using netDxf;
using netDxf.Entities;
using netG;
using netHole;
using netModel.Enum;
using netModel.netG;
using netToolLib;

namespace netModel.netHole
{
    [Serializable]

    public abstract class BaseParam3D : BaseGuideParam
    {
        /// <summary>
        /// 操作平面方向，从玻璃内部看，即为固定操作平面
        /// </summary>
        /// <value>The current face.</value>
        public OperatePlaneFlags CurFace { get; set; } = OperatePlaneFlags.Up;

        /// <summary>
        /// 箭头朝向
        /// </summary>
        /// <value>The arrow face.</value>
        public OperatePlaneFlags ArrowFace { get; set; } = OperatePlaneFlags.Right;

        /// <summary>
        /// 对应宽度方向的值，通过和y方向对比得出
        /// </summary>
        public double DistanceXOrY;
        public double AxisInXOrY;
        public string ToolNo = string.Empty;

        /// <summary>
        /// 中心点的坐标
        /// </summary>
        public Vector3 CenterVectorMapXY { get; set; }

        /// <summary>
        /// 指定线编程点时，点的信息
        /// </summary>
        public PointSelectInfoForPanel3D SelectLineVertexInfo;

        /// <summary>
        /// 箭头指向方向，主要是用于T型的工艺板编程使用
        /// </summary>
        public OperatePlaneFlags Direction { get; set; } = OperatePlaneFlags.Back;

        public bool IsProcess = true;
        
        /// <summary>
        /// Protected, so only derived parameter classes can construct it.
        /// </summary>
        protected BaseParam3D()
        {
        }
    }

    /// <summary>
    /// 用于骨骼线的编程
    /// </summary>
    [Serializable]
    public class PointSelectInfoForPanel3D
    {
        /// <summary>
        /// Starts at -1, which lies outside every list index, until a vertex is chosen.
        /// </summary>
        public int SelectLineVertexIndex = -1;

        public VertexLineDirectionEnum TangentDirection;
        public double TangentDistance;

        /// <summary>
        /// These vectors start as NaN rather than zero, and arithmetic on them yields NaN until
        /// they are assigned, so readers should test for NaN before use.
        /// </summary>
        public Vector2 InterVector = Vector2.NaN;
        public Vector2 InterVectorNormal = Vector2.NaN;

        public Vector3 BaseCenterInSolid = Vector3.NaN;
        public Vector3 BaseCenterNormal = Vector3.NaN;
    }

}
