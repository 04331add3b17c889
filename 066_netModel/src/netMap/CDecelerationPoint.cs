/*
 * Marks a deceleration point on a feature's path by feature ID and node index, with the colour it
 * is drawn in (pink by default).
 */
using System.Drawing;

namespace netMap
{
    public class CDecelerationPoint
    {
        public int FeatureID { get; set; }//其中一条线的ID
        private int noteIndex;//有可能是中间线的节点
        public int NoteIndex
        {
            get { return this.noteIndex; }
            set { this.noteIndex = value; }
        }
        private Color brushColor = Color.Pink;
        public Color BrushColor
        {
            get { return this.brushColor;}
            set  { this.brushColor = value;}
        }
        public CDecelerationPoint()
        {

        }
    }

}
