using netDxf;

namespace netModel.netHole
{
    /// <summary>A corner of the panel box: which corner (FaceKey), its number and its position.</summary>
    public class PanelVertex
    {
        public PanelVertexFace FaceKey { get; set; }

        public int Index { get; set; }

        public Vector3 VertexPosition { get; set; }
    }
}
