using GalaSoft.MvvmLight;

namespace NcConfig.Controls
{
    /// <summary>Base of the NcConfig pages' view models: a page has changes (IsModified), saves them or drops them (Repeal).</summary>
    public abstract class ViewModel : ObservableObject
    {
        bool isModified;

        public virtual bool IsModified
        {
            get { return isModified; }
            set
            {
                if (isModified == value)
                    return;
                isModified = value;
                RaisePropertyChanged("IsModified");
            }
        }

        /// <summary>Whether Save may run now (false while the page holds invalid input).</summary>
        public virtual bool CanSave
        {
            get { return true; }
        }

        public virtual bool Save()
        {
            IsModified = false;
            return true;
        }

        public virtual void Repeal()
        {
            IsModified = false;
        }
    }
}
