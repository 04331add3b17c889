using System;
using System.Linq;
using netDxf.Entities;

namespace netModel.Attachment
{
    /// <summary>
    /// 顶点 数据 封装
    /// </summary>
    public class VertexListItem
    {
        /// <summary>
        /// 顶点对象
        /// </summary>
        public LwPolylineVertex Vertex { get; set; }
        /// <summary>
        /// 顶点编号
        /// </summary>
        public int Index { get; set; }
        /// <summary>
        /// 显示名称
        /// </summary>
        public string Name { get { return string.Format("{0}: ({1:F2}, {2:F2})", this.Index, this.Vertex.Position.X, this.Vertex.Position.Y); } }

    }
}
