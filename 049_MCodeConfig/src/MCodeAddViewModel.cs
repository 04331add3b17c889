/*
 * Holds one user-defined M code entry: its name, its description, its script file path and the Lua
 * function reference taken from the script's first line. The properties are plain auto-properties
 * whose setters do not call OnPropertyChanged.
 */
using System.ComponentModel;

namespace MCodeConfig
{
    public class MCodeAddViewModel : INotifyPropertyChanged
    {
        public string MCodeName { get; set; }

        public string MCodeDescribe { get; set; }
        public string MCodePath { get; set; }

        public string MCodeValue { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
