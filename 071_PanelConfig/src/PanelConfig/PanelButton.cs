using System.ComponentModel;

namespace PanelConfig
{
    /// <summary>
    /// One custom key of the operator panel: Index is the key number n of "Kn" in StubCommands.zua (from 1), RealName
    /// the command bound to it (empty: none). A change of RealName is raised, which marks the panel page modified.
    /// </summary>
    public class PanelButton : INotifyPropertyChanged
    {
        string realName;

        public PanelButton(int index, string realName)
        {
            Index = index;
            this.realName = realName;
        }

        public int Index { get; private set; }

        /// <summary>The key's label on the page, "K1", "K2" ...</summary>
        public string Name
        {
            get { return "K" + Index; }
        }

        public string RealName
        {
            get { return realName; }
            set
            {
                if (realName == value)
                    return;
                realName = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("RealName"));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
