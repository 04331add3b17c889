using netDxf;
using System;

namespace netHole
{
    /// <summary>
    /// 实木门那么左右中间坐标点
    /// </summary>
    [Serializable]
    public partial class CSolidWoodGeoLeftRightPoint
    {
        /// <summary>
        /// 对应实木门的Id
        /// </summary>
        public int GenId { get; set; }

        /// <summary>
        /// 对应实木门的GUID
        /// </summary>
        public string GuIdCode { get; set; }

        /// <summary>
        /// 左端点所在的位置是否在多段线的每一段上 true 表示在 每一段上
        /// </summary>
        public bool IsLeftOnPoint { get; set; }

        /// <summary>
        /// 左端点所在的位置是否存在多段线上的那一个点位置 如果大于0 代表 线段的点位置
        /// </summary>
        public int LeftPointIndex { get; set; }

        /// <summary>
        /// 右端点所在的位置是否在多段线的每一段上 true 表示在 每一段上
        /// </summary>
        public bool IsRightOnPoint { get; set; }

        /// <summary>
        /// 右端点所在的位置是否存在多段线上的那一个点位置 如果大于0 代表 线段的点位置
        /// </summary>
        public int RightPointIndex { get; set; }

        /// <summary>
        /// LeftPoint, RightPoint, UpPoint and DownPoint are public fields rather than properties,
        /// and Vector3 is a struct, so code that holds this object can change a single coordinate
        /// in place.
        /// </summary>
        public Vector3 LeftPoint;               //左边两个点

        public Vector3 RightPoint;              //右边两个点

        public Vector3 UpPoint;                 //上面的中心点

        public Vector3 DownPoint;               //下面的中心点

        /// <summary>
        /// The IsLeftHaveGeo and IsRightHaveGeo flags are kept separately from the index and
        /// on-point properties above, and nothing in this class keeps the two sets consistent.
        /// </summary>
        public bool IsLeftHaveGeo;              //左边是否有实木门

        public bool IsRightHaveGeo;             //右边是否有实木门

    }
}
