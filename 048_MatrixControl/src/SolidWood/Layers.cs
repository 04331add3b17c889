using System.Collections.Generic;

namespace MatrixControl.SolidWood
{
    /// <summary>
    /// The machining layers of the solid-wood job: every LayerParam in order, of which the first LayerCount are
    /// in use (LayerParam.Visible shows only those).
    /// </summary>
    public class Layers
    {
        private static readonly Layers instance = new Layers();

        public static Layers Instance
        {
            get { return instance; }
        }

        public List<LayerParam> LayerParams { get; } = new List<LayerParam>();

        public int LayerCount { get; set; }
    }
}
