using netDxf.Entities;

using System.Collections.Generic;







namespace netModel.netHole
{
    /// <summary>
    /// Panel outline settings; Thickness defaults to 18.0 when the source gives none.
    /// </summary>
    public class CPlaneParam
    {
        /// <summary>
        /// 长
        /// </summary>
        public double Length;
        /// <summary>
        /// 宽
        /// </summary>
        public double Width;
        /// <summary>
        /// Y正方向边厚
        /// </summary>
        public double EdgeThicknessYP;
        /// <summary>
        /// Y反方向边厚
        /// </summary>
        public double EdgeThicknessYN;
        /// <summary>
        /// X正方向边厚
        /// </summary>
        public double EdgeThicknessXP;
        /// <summary>
        /// X反方向边厚
        /// </summary>
        public double EdgeThicknessXN;
        /// <summary>
        /// 板名
        /// </summary>
        public string Name = string.Empty;
        /// <summary>
        /// 条码
        /// </summary>
        public string Code = string.Empty;

        /// <summary>
        /// Marks that the outline comes from DXFLineVertex, not from Length and Width.
        /// </summary>
        public bool DxfPanel3D;
        /// <summary>
        /// 厚度
        /// </summary>
        public double Thickness = 18.0;

        /// <summary>
        /// Vertex order should match DxfPanelPointCloseDirection, whose default of 1 assumes
        /// clockwise.
        /// </summary>
        public List<LwPolylineVertex> DXFLineVertex=new List<LwPolylineVertex>();
        /// <summary>
        /// 3d指导版传入的点云闭合方向（0：未知方向；1：顺时针；2：逆时针）
        /// </summary>
        public int DxfPanelPointCloseDirection = 1;
    }
}
