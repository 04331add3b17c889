/*
 * Pairs a nullable M code number with an MFunction for display in the M code editor. Whenever the
 * number changes, it marks the owning MCodeViewModel as modified. After a UI language switch it
 * raises ShowName again, so bound labels refresh.
 */
namespace MCodeConfig
{
using ICSharpCode.SharpDevelop;
using Machine;
using System.ComponentModel;
using System.Windows;

    public class MCodeBinding : INotifyPropertyChanged
    {
        private int? mCode;
        private MCodeViewModel Owner;

        internal MFunction Function { get; private set; }

        public MCodeBinding(int? code, MFunction func, MCodeViewModel owner)
        {
            // Owner is set before MCode because the setter writes Owner.IsModified, so a non-null
            // code marks the owner modified at construction.
            Owner = owner;
            MCode = code;
            Function = func;
            SD.ResourceService.LanguageChanged += (s, e) => {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ShowName"));
            };
        }

        public int? MCode
        {
            get { return mCode; }
            set
            {
                if (value == mCode) return;
                mCode = value;
                Owner.IsModified = true;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("MCode"));
            }
        }

        private bool IsValidMCode(int? code)
        {
            return code == null || code > 0;
        }

        public string ShowName
        {
            get
            {
                return Function.Description;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
