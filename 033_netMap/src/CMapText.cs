using System;
using netDxf;
using netMapModel;

namespace netMap
{
    /// <summary>
    /// 地图文字标注: a text at a position, drawn by CGeoDraw.DrawText
    /// </summary>
    [Serializable]
    public class CMapText
    {
        public string Text { get; set; }

        public Vector3 Position { get; set; }

        public double Height { get; set; } = 2.5;

        public double Rotation { get; set; }

        public int LayerIndex { get; set; }
    }
}
