/*
 * Holds an axis's index within its channel together with a string value, and exposes a
 * PropertyChanged event that is raised only through OnPropertyChanged.
 */
using System;
using System.ComponentModel;

namespace NcTune.BusAdjust
{
    public class BusAxisEntity : INotifyPropertyChanged
    {
        private string value = string.Empty;

        public BusAxisEntity(int index, string value)
        {
            Index = index;
            this.value = value;            
        }

        /// <summary>
        /// Assigning Value raises no notification by itself; bindings see a new value only after
        /// OnPropertyChanged is called with the property name.
        /// </summary>
        public string Value
        {
            get { return value; }
            set { this.value = value; }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// 通道内轴编号
        /// </summary>
        public int Index { get; set; }
    }
}
