using System;

namespace netModel.netHole
{
    /// <summary>
    /// One entry of the machining-order preferences (CHoleVar.ProcessElementOrderesPriority/Later): features of
    /// a kind (CamObjTypeIndex) on a face with the given width and depth are machined first or last.
    /// </summary>
    [Serializable]
    public class ProcessingElementSelectionFeature
    {
        public string CamObjTypeIndex { get; set; } = "";
        public int FaceType { get; set; }
        public double Width { get; set; }
        public double Depth { get; set; }
        public bool IsEnable { get; set; } = true;
    }
}
