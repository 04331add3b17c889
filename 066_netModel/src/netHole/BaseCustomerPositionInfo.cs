/*
 * Stores an index and two positions, and raises PropertyChanged with the matching property name
 * after each assignment so that listeners can react to the change.
 */
using System;
using System.ComponentModel;

namespace netHole
{
    [Serializable]
    public class BaseCustomerPositionInfo : INotifyPropertyChanged
    {
        /// <summary>
        /// Starts at -1 rather than 0 until a value is assigned.
        /// </summary>
        private int index = -1;
        public int Index
        {
            get
            {
                return this.index;
            }
            set
            {
                // The event is raised even when the new value equals the old one.
                this.index = value;
                OnPropertyChanged("Index");
            }
        }
        private double position;
        public double Position
        {
            get
            {
                return this.position;
            }
            set
            {
                this.position = value;
                OnPropertyChanged("Position");
            }
        }
        private double positionDown;
        public double PositionDown
        {
            get
            {
                return this.positionDown;
            }
            set
            {
                this.positionDown = value;
                OnPropertyChanged("PositionDown");
            }
        }

        public virtual void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the event is null, so this check prevents a
            // NullReferenceException.
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// The field: target marks the event's delegate field as not serialized, so subscribers are
        /// not serialized along with the data.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
