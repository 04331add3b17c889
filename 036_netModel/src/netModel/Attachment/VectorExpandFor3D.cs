using System;
using netDxf;

namespace netModel.Attachment
{
    /// <summary>
    /// 3D 轮廓单元点（考虑弧形） 扩展点 用于存储 切向 插补起算 等
    /// </summary>
    public class VectorExpandFor3D
    {
        /// <summary>
        /// 3D 轮廓单元点（考虑弧形）
        /// </summary>
        public Vector3 VectorPoint { get; set; }
        /// <summary>
        /// 圆弧的扩展点
        /// </summary>
        public Vector3 VectorPointArc { get; set; }
        /// <summary>
        /// 圆弧的扩展点
        /// </summary>
        public Vector3 VectorPointArcNormal { get; set; }
        /// <summary>
        /// 上一个点的索引
        /// </summary>
        public int DxfIndexPre { get; set; }
        /// <summary>
        /// 下一个点的索引（若下一个点是圆弧描述体，指的是下一个扩点的索引值）
        /// </summary>
        public int DxfIndexNext { get; set; }

    }

    /// <summary>
    ///  3D 轮廓单元点（考虑弧形） 扩展点 用于存储 切向 插补起算 等
    /// </summary>
    [Serializable]
    public class VectorExpandForDxf3D
    {

        /// <summary>
        /// 2D contour point used in DXF profiles, with normals toward the previous and next
        /// segments.
        /// </summary>
        public Vector2 VectorPoint { get; set; }

        public Vector2 VectorPointNormal { get; set; }
        public Vector2 VectorPointNormalNext { get; set; }
        public Vector2 VectorPointNormalPre { get; set; }

        public int Index { get; set; }


        /// <summary>
        /// Cumulative and local lengths before and after this point along the contour, e.g. for
        /// arc-length lookups.
        /// </summary>
        public double PreAllLength { get; set; }

        public double PreLength { get; set; }

        public double NextLength { get; set; }

        public double NextAllLength { get; set; }
    }


}
