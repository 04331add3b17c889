/*
 * Holds one shared list of six rotary axis names, each with an in-use flag that raises
 * PropertyChanged when set.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.XPath;

namespace Machine {
    ///<summary>旋转轴轴名</summary>
    public class RotaryAxisName : INotifyPropertyChanged {

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Private, so the only instances are the ones in NameList.
        /// </summary>
        private RotaryAxisName(string name, bool isUsed = false) {
            Name = name;
            IsUsed = isUsed;
        }

        public string Name {
            get;
        }

        private bool isUsed;
        public bool IsUsed {
            get => isUsed;
            set {
                isUsed = value;
                // Raised on every assignment, even when the value is unchanged.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsUsed)));
            }
        }

        /// <summary>
        /// Static and shared, so any change to an entry's IsUsed is seen by every holder of this
        /// list.
        /// </summary>
        public static List<RotaryAxisName> NameList = new List<RotaryAxisName>() {
            new RotaryAxisName("A", false),
            new RotaryAxisName("B", false),
            new RotaryAxisName("C", false),
            new RotaryAxisName("U", false),
            new RotaryAxisName("V", false),
            new RotaryAxisName("W", false),
        };
    }
}
