/*
 * Holds one lock machining object as plain data: distribution points, main points and processed
 * outline vertices, plus a bounding box in X, Y and Z. Every extent here is a stored field
 * returned exactly as last set, so it reads 0 until a caller assigns it. The centre point is
 * likewise stored, not derived from the points.
 */
using netDxf;

using netDxf.Entities;

using netModel;

using netModel.netG;

using System;

using System.Collections.Generic;

using Obledex.Phoenix.Localization;



namespace netHole
{

    /// <summary>
    /// 乐扣
    /// </summary>
    [Serializable]
    public class CBaseLock : BaseCamObject
    {
        /// <summary>
        /// 乐扣参数
        /// </summary>
        public CLockParam ParamObj;

        /// <summary>
        /// NC数据中的分布点集合
        /// </summary>
        public List<Vector3> Points = new List<Vector3>();
        /// <summary>
        /// 主要点集合
        /// </summary>
        public List<Vector3> MainPoints;
        /// <summary>
        /// 经过处理后的乐扣的顶点集合
        /// </summary>
        public List<LwPolylineVertex> Vertexes = new List<LwPolylineVertex>();
        /// <summary>
        /// Starts as Vector3.NaN rather than the origin and keeps that value until CenterPoint is
        /// assigned, so ToString shows it unset.
        /// </summary>
        private Vector3 _centerPoint = Vector3.NaN;

        private double _xMax;
        /// <summary>
        /// X的最大值
        /// </summary>
        public override double XMax
        {
            get { return _xMax; }
            set { _xMax = value; }
        }

        private double _xMin;
        /// <summary>
        /// X的最小值
        /// </summary>
        public override double XMin
        {
            get { return _xMin; }
            set { _xMin = value; }
        }

        private double _yMax;
        /// <summary>
        /// Y的最大值
        /// </summary>
        public override double YMax
        {
            get { return _yMax; }
            set { _yMax = value; }
        }
        private double _yMin;
        /// <summary>
        /// Y的最小值
        /// </summary>
        public override double YMin
        {
            get { return _yMin; }
            set { _yMin = value; }
        }

        /// <summary>
        /// Z bounds are stored the same way as the X/Y ones and also default to 0.
        /// </summary>
        private double _zMax;
        /// <summary>
        /// Z的最大值
        /// </summary>
        public override double ZMax
        {
            get { return _zMax; }
            set { _zMax = value; }
        }
        private double _zMin;
        /// <summary>
        /// Z的最小值
        /// </summary>
        public override double ZMin
        {
            get { return _zMin; }
            set { _zMin = value; }
        }

        public override CamObjectType ObjectType
        {
            get { return CamObjectType.Lock; }
        }

        /// <summary>
        /// 中心点
        /// </summary>
        public Vector3 CenterPoint
        {
            get { return _centerPoint; }
            set { _centerPoint = value; }
        }
        /// <summary>
        /// Follows the same display pattern as the lamello: localized labels, the OperatePlane name
        /// and the centre point.
        /// </summary>
        public override string ToString()
        {
            return "" + Localizer.LS("NcMatrix.UI.Lock", "乐扣") + Localizer.LS("netG.OperatePlane", "操作面：") + this.OperatePlane.ToString() + " " + this.CenterPoint;

        }
    }
}
