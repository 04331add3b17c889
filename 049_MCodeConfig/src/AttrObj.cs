/*
 * Represents one key/value attribute of a mod model for data binding: edits to Key or Value raise
 * change notifications and mark a parent member as modified. The key's description is looked up
 * from localized resources and announced again when the UI language changes. For that reason the
 * constructor subscribes to the language event and Dispose detaches the handler. Key validation
 * runs three checks in order through ModHelper and keeps the failure reason in
 * KeyIsInvalidMessage.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop;

namespace MCodeConfig
{
    public sealed class AttrObj : INotifyPropertyChanged, IDisposable
    {
        public AttrObj()
        {
            // Detaching before attaching keeps this handler registered once. While it is attached,
            // the resource service's event holds a reference to this object until Dispose runs.
            SD.ResourceService.LanguageChanged -= ResourceService_LanguageChanged;
            SD.ResourceService.LanguageChanged += ResourceService_LanguageChanged;
        }
        void ResourceService_LanguageChanged(object sender, EventArgs e)
        {
            OnPropertyChanged("KeyDesc");
        }


        #region 固定属性(集合关键字)
        string key;
        public string Key
        {
            get { return key; }
            set
            {
                // KeyDesc is raised as well because the description is derived from the key.
                if (key != value)
                {
                    this.key = value;
                    OnPropertyChanged("Key");
                    OnPropertyChanged("KeyDesc");
                }
            }
        }

        public string KeyDesc
        {
            get
            {
                string desc = string.Empty;
                try
                {
                    // For Key "Speed" the resource name is "NcConfig.ModEditor.AttrKey.Speed".
                    // When the lookup returns that name unchanged, or throws, the description is
                    // empty.
                    string descKey = "NcConfig.ModEditor.AttrKey." + this.Key;
                    desc = ResourceService.GetString(descKey);
                    if (desc.Equals(descKey))
                    {
                        desc = string.Empty;
                    }
                }
                catch { }

                return desc;
            }
        }
        #endregion

        #region 属性值
        string value;
        public string Value
        {
            get { return this.value; }
            set
            {
                if (this.value != value)
                {
                    this.value = value;
                    this.OnPropertyChanged("Value");
                }
            }
        }
        #endregion

        public string KeyIsInvalidMessage
        {
            get;
            private set;
        }

        public bool KeyIsValid
        {
            // Each read runs validation again and overwrites KeyIsInvalidMessage, so read this
            // property before reading the message.
            get
            {
                string message = string.Empty;
                var isValid = CheckKeyIsValid(this.Key, ref message);
                if(!isValid)
                {
                    this.KeyIsInvalidMessage = message;
                    return isValid;
                }

                this.KeyIsInvalidMessage = string.Empty;
                return isValid;
            }
        }

        /// <summary>
        /// Stops at the first failing check (empty, not effective, duplicate), so message carries
        /// at most one reason and is empty when the key passes.
        /// </summary>
        internal bool CheckKeyIsValid(string inputKey, ref string message)
        {
            bool isValid = true;
            StringBuilder str = new StringBuilder();
            if (string.IsNullOrWhiteSpace(inputKey))
            {
                str.Append(ResourceService.GetString("NcConfig.ModEditor.AttrCheck.AttrKeyNotNull"));
                isValid = false;
            }
            else if (!ModHelper.Instance.XmlKeyIsEffective(inputKey))
            {
                str.Append(ResourceService.GetString("NcConfig.ModEditor.AttrCheck.AttrKeyNotEffective"));
                isValid = false;
            }
            else if (!ModHelper.Instance.CheckAttrKeyIsValid(inputKey, this))
            {
                str.Append(ResourceService.GetString("NcConfig.ModEditor.AttrCheck.AttrKeyRepeat"));
                isValid = false;
            }

            message = str.ToString().Trim();
            return isValid;
        }

        public IModModel Parent
        {
            get;
            set;
        }

        #region INotifyPropertyChanged成员
        public event PropertyChangedEventHandler PropertyChanged;
        internal void OnPropertyChanged(string name)
        {
            // Changes to KeyDesc come from language switches rather than data edits, so they do
            // not mark the parent modified. Parents that are not a ModMemberModel are never
            // flagged.
            if (!name.Equals("KeyDesc") && Parent != null)
            {
                ModMemberModel member = Parent as ModMemberModel;
                if (member != null)
                {
                    member.SetModified();
                }
            }

            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
        #endregion // INotifyPropertyChanged成员


        #region IDisposable 成员
        public void Dispose()
        {
            SD.ResourceService.LanguageChanged -= ResourceService_LanguageChanged;
        }
        #endregion
    }
}
