using System;
using netDxf.Entities;

namespace netModel.netBmp
{
    /// <summary>
    /// 边
    /// </summary>
    [Serializable]
    public class CEdge
    {
        /// <summary>
        /// 边厚
        /// </summary>
        public double Thickness;

        /// <summary>
        /// Throws if StartPoint or EndPoint has been set to null.
        /// </summary>
        public override string ToString()
        {
            return Index + " Face:" + Face + " Thick:" + Thickness + " S:" + StartPoint.ToString() + " E:" + EndPoint.ToString();
        }

        /// <summary>
        /// 材料
        /// </summary>
        public string Meterial = string.Empty;
        /// <summary>
        /// 面
        /// </summary>
        public ushort Face = 1;
        /// <summary>
        /// 起点
        /// </summary>
        public LwPolylineVertex StartPoint = new LwPolylineVertex();
        /// <summary>
        /// 终点
        /// </summary>
        public LwPolylineVertex EndPoint = new LwPolylineVertex();
        /// <summary>
        /// 索引
        /// </summary>
        public int Index = -1;
    }
}
