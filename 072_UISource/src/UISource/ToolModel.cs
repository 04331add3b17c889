/*
 * Holds one tool's identifiers and wear state for UI binding and raises PropertyChanged so bound
 * views refresh. ToolIDShow and TIdentifying store their own values but fall back to ToolID while
 * their field is still -1. TIdentifyingShow, ToolType and ToolStatusColor have no stored value and
 * are computed on each read from TIdentifying or ToolS. For that reason, the setters of those
 * source properties also notify the derived property names.
 */
using System;
using System.ComponentModel;
using Obledex.Phoenix.Localization;
namespace UISource
{
    [Serializable]
    public class ToolModel : INotifyPropertyChanged
    {
        /// <summary>
        /// 标识号，选择刀具后与之联动的刀路库参数。2020G刀补的代码中会用到 
        /// </summary>
        [System.Xml.Serialization.XmlElement]
        public int ChIndex { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        private int toolIDShow = -1;
        [System.Xml.Serialization.XmlElement]
        public int ToolIDShow { get { if (toolIDShow == -1) { return toolID; } else { return toolIDShow; } }
            set
            {
                toolIDShow = value;
                ToolModelPropertyChanged("ToolIDShow");
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        private int toolID = -1;
        [System.Xml.Serialization.XmlElement]
        public int ToolID { 
            get 
            {
                return toolID;
            }
            set
            {
                toolID = value;
                ToolModelPropertyChanged("ToolID");
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        private int tIdentifying = -1;
        [System.Xml.Serialization.XmlElement]
        public int TIdentifying
        {
            get
            {
                // A field of -1 means no separate identifier was set. For example, with toolID 5
                // this returns 5, and TIdentifyingShow gives "T5".
                if (tIdentifying == -1)
                {
                    return toolID;
                }
                else
                {
                    return tIdentifying;
                }

            }
            set
            {
                tIdentifying = value;
                ToolModelPropertyChanged("TIdentifying");
                // TIdentifyingShow has no setter and is built from TIdentifying, so listeners
                // bound to it are told here.
                ToolModelPropertyChanged("TIdentifyingShow");
            }
        }

        
        [System.Xml.Serialization.XmlIgnore]
        public string TIdentifyingShow
        {
            get
            {
                return string.Format(string.Format("T{0}", TIdentifying));
            }

        }

        [System.Xml.Serialization.XmlIgnore]
        private string toolType=string.Empty;
        
        [System.Xml.Serialization.XmlElement]
        public string ToolType 
        {
            get 
            {
                // The final else branch gives any ToolState other than Normal and Wear the same
                // unworn text as Normal.
                if (ToolS == ToolState.Normal)
                {
                    return Localizer.LS("UI.ReadyTool.Unworn", "未磨损");
                }
                else if (ToolS==ToolState.Wear)
                {
                    return Localizer.LS("UI.ReadyTool.Wear", "磨损");
                }
                else {
                    return Localizer.LS("UI.ReadyTool.Unworn", "未磨损");
                }
            }
        }

        public string ToolStatusColor
        {
            get
            {
                // The color name follows the same rule as ToolType: "Red" only for Wear and
                // "Black" for every other state.
                if (ToolS == ToolState.Normal)
                {
                    return "Black";
                }
                else if (ToolS == ToolState.Wear)
                {
                    return "Red";
                }
                else
                {
                    return "Black";
                }
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        private ToolState toolS;
        [System.Xml.Serialization.XmlElement]
        public ToolState ToolS
        {
            get 
            {
                return toolS; 
            }
            set
            { 
                toolS = value;
                // ToolType and ToolStatusColor are derived from this value, so both are announced.
                // The name "ToolS" itself is not raised.
                ToolModelPropertyChanged("ToolType");
                ToolModelPropertyChanged("ToolStatusColor");
            }
        }



        /// <summary>
        /// The NonSerialized attribute keeps subscribed handlers out of binary serialization of
        /// this [Serializable] object.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// object的属性发生改变时，会引发PropertyChangedEventHandler事件
        /// </summary>
        /// <param name="name"></param>
        private void ToolModelPropertyChanged(string name)
        {
            // The event is null when nothing has subscribed. Without this check, calling the
            // setters on an unbound model would throw.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(name)); 
            }
        }
    }

}
