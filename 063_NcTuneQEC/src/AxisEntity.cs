/*
 * Holds an axis name and an enabled flag for binding; setting IsEnable raises a property-changed
 * notification so bound views update, while Name changes raise none.
 */
using System.Windows;
using GalaSoft.MvvmLight;
using System.Windows.Controls;
using Obledex.Phoenix.LogService;
using ICSharpCode.Core;

namespace NcTune.QEC
{
    public class AxisEntity : ViewModelBase
    {
        private bool isEnable;
        public string Name { get; set; }
        public bool IsEnable
        {
            get { return isEnable; }
            set
            {
                isEnable = value;
                RaisePropertyChanged(() => IsEnable);
            }
        }

        public AxisEntity(string name, bool isEnable)
        {
            Name = name;
            IsEnable = isEnable;
        }
    }
}
