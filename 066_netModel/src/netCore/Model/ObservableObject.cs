/*
 * Base type that raises PropertyChanged for a named property when asked.
 */
namespace netCore.Model
{
    using System;
    using System.ComponentModel;

    [Serializable]
    public class ObservableObject : INotifyPropertyChanged
    {
        /// <summary>
        /// Keeps subscribed handlers out of the object's serialized field data.
        /// </summary>
        [field:NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string propertyname)
        {
            // Raises nothing when no handler is subscribed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyname));
        }
    }
}
