using System.Collections.Generic;
using System.ComponentModel;

namespace SystemFunction
{
    /// <summary>
    /// One row of the straightness compensation table: its number, the position of the moving axis and, for each
    /// other axis, the error to compensate when moving in the positive and in the negative direction.
    /// </summary>
    public class FlatnessData : INotifyPropertyChanged
    {
        private int id;
        private double moveAxisPos;

        public event PropertyChangedEventHandler PropertyChanged;

        public int ID
        {
            get { return id; }
            set
            {
                if (id == value) return;
                id = value;
                OnPropertyChanged("ID");
            }
        }

        public double MoveAxisPos
        {
            get { return moveAxisPos; }
            set
            {
                if (moveAxisPos == value) return;
                moveAxisPos = value;
                OnPropertyChanged("MoveAxisPos");
            }
        }

        /// <summary>Error (+) per axis name.</summary>
        public Dictionary<string, double> PositiveComs { get; } = new Dictionary<string, double>();

        /// <summary>Error (-) per axis name.</summary>
        public Dictionary<string, double> NegativeComs { get; } = new Dictionary<string, double>();

        public void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
