using System;
using System.ComponentModel;
using System.Globalization;

namespace NcTune.BusAdjust
{
    /// <summary>
    /// One parameter of one drive as a grid cell: ValStr shows the drive's value, ValueStr is the edit binding (a valid
    /// value inside the range is written to the drive), IsModify tells a value that differs from the factory default.
    /// </summary>
    public class DriverParameterInfo : INotifyPropertyChanged
    {
        private readonly ServoParam param;
        private readonly int index;

        public DriverParameterInfo(ServoParam param, int index)
        {
            this.param = param;
            this.index = index;
        }

        private ServoParamItem Item
        {
            get { return param.Params[index]; }
        }

        public string ID
        {
            get { return Item.IDStr; }
        }

        public string Name
        {
            get { return Item.Name; }
        }

        public string Unit
        {
            get { return Item.Unit; }
        }

        /// <summary>"min~max".</summary>
        public string Range
        {
            get { return string.Format(CultureInfo.InvariantCulture, "{0}~{1}", Item.Min, Item.Max); }
        }

        /// <summary>The value the drive holds, as shown.</summary>
        public string ValStr
        {
            get { return Item.Value.ToString(CultureInfo.InvariantCulture); }
        }

        /// <summary>
        /// The edited value: text that is an integer inside the range is written to the drive; anything else throws
        /// (shown as the cell's validation error) and leaves the drive unchanged.
        /// </summary>
        public string ValueStr
        {
            get { return ValStr; }
            set
            {
                int v;
                if (!int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) || v < Item.Min || v > Item.Max)
                {
                    throw new ArgumentOutOfRangeException("value", value, Range);
                }
                if (!param.Write(index, v))
                {
                    throw new InvalidOperationException(ID);
                }
                OnPropertyChanged("ValueStr");
                OnPropertyChanged("ValStr");
                OnPropertyChanged("IsModify");
            }
        }

        /// <summary>True when the drive's value is not the factory default.</summary>
        public bool IsModify
        {
            get { return Item.Value != Item.Default; }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            if (propertyName == "ValStr")
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsModify"));
            }
        }
    }
}
