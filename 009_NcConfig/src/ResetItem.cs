/*
 * Holds one reset entry: a port name and the logical and physical addresses that go with it, each
 * raising a change notification when set. Setting PortName looks up the shared port mapping list
 * and, on a match, fills both addresses from it.
 */
using GalaSoft.MvvmLight;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace NcConfig
{
    public class ResetItem : ObservableObject, INotifyPropertyChanged
    {
        private string portName;
        public string PortName
        {
            get
            {
                return portName;
            }
            set
            {
                portName = value;
                OnPropertyChanged();
                // Matches on Desc and takes the first hit, so with duplicate descriptions only the
                // earliest mapping is used.
                var mapping = PortMappingViewModel.Instance.PortMappings.ToList().FirstOrDefault(x => x.Desc == value);
                // With no match, both addresses keep whatever values they had before.
                if (mapping != null)
                {
                    // Goes through the setters so each address raises its own change notification.
                    LogicalAddress = mapping.LogicAddress;
                    PhysicalAddress = mapping.PhysicalAddress;
                }
            }
        }

        private string logicalAddress;
        public string LogicalAddress
        {
            get
            {
                return logicalAddress;
            }
            set
            {
                logicalAddress = value;
                OnPropertyChanged();
            }
        }

        private string physicalAddress;
        public string PhysicalAddress
        {
            get
            {
                return physicalAddress;
            }
            set
            {
                physicalAddress = value;
                OnPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName supplies the calling property's name, such as "PhysicalAddress", when
        /// no name is passed.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        public ObservableCollection<string> ResetPortNames { get; } = new ObservableCollection<string>();
    }
}
