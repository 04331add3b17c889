using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using ICSharpCode.Core;

namespace MCodeConfig
{
    /// <summary>
    /// One member of a .mod module: &lt;Member Type="Boolean" Name="D0" Value="False"&gt;&lt;Attrs&gt;&lt;Key&gt;value&lt;/Key&gt;...&lt;/Attrs&gt;&lt;/Member&gt;.
    /// The name must be a script identifier unique in its module; the value must parse as its data type.
    /// </summary>
    public class ModMemberModel : IModModel, INotifyPropertyChanged
    {
        /// <summary>
        /// Only ASCII letters, digits and '_' match. "Länge" fails, while "_1" passes.
        /// </summary>
        static readonly Regex identifier = new Regex(@"^[A-Za-z_][A-Za-z0-9_]*$");

        string name;
        string value;
        DataType? dataType;
        string editBeginValue;

        public ModMemberModel()
        {
            Attrs = new ObservableCollection<AttrObj>();
            // Any change marks the member modified, including a removal or a Reset. Only added
            // items get Parent set; removed items keep pointing at this member.
            Attrs.CollectionChanged += (s, e) =>
            {
                if (e.NewItems != null)
                {
                    foreach (AttrObj attr in e.NewItems)
                        attr.Parent = this;
                }
                SetModified();
            };
            // Edits are tracked by snapshot. A value typed and then changed back before the editor
            // ends leaves IsModified unchanged. Setting Value directly never marks the member
            // modified.
            OnEditBeginCommand = new RelayCommand(() => editBeginValue = Value);
            OnEditorEndCommand = new RelayCommand(() =>
            {
                if (editBeginValue != Value)
                    SetModified();
            });
        }

        public IModBranchNode Parent { get; set; }

        public ModType ModType
        {
            get { return ModType.Member; }
        }

        public DataType? DataType
        {
            get { return dataType; }
            set
            {
                if (dataType == value)
                    return;
                dataType = value;
                OnPropertyChanged("DataType");
            }
        }

        public string Value
        {
            get { return value; }
            set
            {
                if (this.value == value)
                    return;
                this.value = value;
                OnPropertyChanged("Value");
            }
        }

        public string Name
        {
            get { return name; }
            set
            {
                if (name == value)
                    return;
                name = value;
                OnPropertyChanged("Name");
            }
        }

        public ObservableCollection<AttrObj> Attrs { get; private set; }

        public object MainViewModel { get; set; }

        public bool IsModified { get; private set; }

        public ICommand OnEditBeginCommand { get; private set; }

        public ICommand OnEditorEndCommand { get; private set; }

        public string ValueInvalidMessage { get; private set; }

        public string NameInvalidMessage { get; private set; }

        /// <summary>Each read refreshes ValueInvalidMessage.</summary>
        public bool ValueIsValid
        {
            get
            {
                string message = string.Empty;
                bool isValid = CheckValueIsValid(Value, ref message);
                ValueInvalidMessage = message;
                return isValid;
            }
        }

        /// <summary>Each read refreshes NameInvalidMessage.</summary>
        public bool NameIsValid
        {
            get
            {
                string message = string.Empty;
                bool isValid = CheckNameIsValid(Name, ref message);
                NameInvalidMessage = message;
                return isValid;
            }
        }

        /// <summary>
        /// Boolean/Bool take true/false, Int an integer, Double a number (invariant culture); String, Item and Index
        /// take any text, and a member without a type takes any value.
        /// </summary>
        public bool CheckValueIsValid(string value, ref string message)
        {
            bool isValid = true;
            // A null DataType, or String, Item or Index, falls through with isValid true. A null
            // value fails every TryParse, so typed members reject it.
            switch (DataType)
            {
                case MCodeConfig.DataType.Boolean:
                case MCodeConfig.DataType.Bool:
                    bool b;
                    // bool.TryParse ignores case and surrounding white space, so " True " passes.
                    isValid = bool.TryParse(value, out b);
                    break;
                case MCodeConfig.DataType.Int:
                    int i;
                    // NumberStyles.Integer allows a sign and white space but no group separators.
                    // "-12" passes and "1,000" fails.
                    isValid = int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out i);
                    break;
                case MCodeConfig.DataType.Double:
                    double d;
                    // With the invariant culture, "1.5" and "1e3" pass and "1,5" fails, whatever
                    // the user's culture.
                    isValid = double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out d);
                    break;
            }
            if (!isValid)
                message = string.Format(ResourceService.GetString("NcConfig.ModEditor.MemberCheck.ValueInvalid"), value, DataType);
            return isValid;
        }

        /// <summary>The name must not be empty, must be an identifier (letters, digits, '_', not starting with a digit) and unique in its module.</summary>
        public bool CheckNameIsValid(string name, ref string message)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                message = ResourceService.GetString("NcConfig.ModEditor.MemberCheck.NameNotNull");
                return false;
            }
            if (!identifier.IsMatch(name))
            {
                message = string.Format(ResourceService.GetString("NcConfig.ModEditor.MemberCheck.NameInvalid"), name);
                return false;
            }
            // Names compare ordinally and case-sensitively, so "D0" and "d0" can coexist.
            // ReferenceEquals keeps the member from clashing with itself. Without a Parent, only
            // the first two rules apply.
            if (Parent != null && Parent.Children.Any(c => !ReferenceEquals(c, this) && c.Name == name))
            {
                message = string.Format(ResourceService.GetString("NcConfig.ModEditor.MemberCheck.NameRepeat"), name);
                return false;
            }
            return true;
        }

        /// <summary>Marks the member changed (an attribute or the value was edited) and tells its module.</summary>
        public void SetModified()
        {
            // Nothing here clears IsModified; once set, it stays true for the life of the object.
            IsModified = true;
            OnPropertyChanged("IsModified");
            // Raising Children on the module lets views bound to the module pick up the change.
            Parent?.OnPropertyChanged("Children");
        }

        public event PropertyChangedEventHandler PropertyChanged;

        void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
