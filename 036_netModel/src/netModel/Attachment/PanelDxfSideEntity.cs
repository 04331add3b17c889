/*
 * Keeps a panel's converted DXF outline: full, outer and inner lightweight-polyline vertex lists,
 * outer and inner point lists, per-vertex tangent and length data, and a base center. The lists
 * start empty rather than null, and DxfBaseCenter starts as NaN.
 */
using System;
using System.Collections.Generic;
using netDxf.Entities;
using netDxf;


namespace netModel.Attachment
{
    /// <summary>
    ///处理 dxf异形转换后坐标存储
    /// </summary>
    [Serializable]
    public class PanelDxfSideEntity
    {
        public double DxfLwPolylineLength;
        public List<LwPolylineVertex> DxfLwPolyline = new List<LwPolylineVertex>();
        public List<LwPolylineVertex> DxfLwPolylineOut = new List<LwPolylineVertex>();
        public List<LwPolylineVertex> DxfLwPolylineInner = new List<LwPolylineVertex>();
        public List<Vector3> DxfPointOut = new List<Vector3>();
        public List<Vector3> DxfPointInner = new List<Vector3>();
        public List<VectorExpandForDxf3D> DxfVectorInfoList = new List<VectorExpandForDxf3D>();

        public Vector2 DxfBaseCenter = Vector2.NaN;

        /// <summary>
        /// 求处理的异型 是否是RIGHT 1
        /// </summary>
        public int DxfPanelPointCloseDirection = 1;

    }
}
