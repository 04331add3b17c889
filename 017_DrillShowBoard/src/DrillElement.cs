using System.Windows.Controls;

namespace DrillShowBoard
{
    /// <summary>
    /// Base of the elements of a drill panel (VerticalDrill ...): a user control holding a ToggleButton that shows the
    /// unit's state and takes its clicks. TypeName and Index pick the unit's Lua click and check functions; Key tells
    /// the elements of the board apart.
    /// </summary>
    public class DrillElement : UserControl
    {
        /// <summary>The element's key on the board: its type name and index, "VerticalDrill3".</summary>
        public string Key
        {
            get { return TypeName + Index; }
        }

        public virtual int Index { get; set; }

        public virtual string TypeName
        {
            get { return GetType().Name; }
        }
    }
}
