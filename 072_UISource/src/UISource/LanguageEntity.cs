/*
 * One selectable language, made of a display Name, a code in Lang and an IsCheck flag that raises
 * a change notice. Its ordering puts zh-CN first, then en-US, then the other codes by string
 * comparison.
 */
using Obledex.Phoenix.Framework;
using System;

namespace UISource
{
    public class LanguageEntity : NotifyPropertyChangedIMPL,IComparable<LanguageEntity>
    {
        private bool isCheck;

        public bool IsCheck
        {
            get { return isCheck; }
            set
            {
                isCheck = value;
                // The notice is raised on every set, even when the value does not change.
                this.NotifyChanged(() => IsCheck);
            }
        }

        public string Name { get; set; }

        public string Lang { get; set; }


        /// <summary>
        /// Example: de-DE against en-US matches no zh-CN branch, and other is en-US, so the result
        /// is 1 and de-DE sorts after en-US.
        /// </summary>
        int IComparable<LanguageEntity>.CompareTo(LanguageEntity other)
        {
            if (this.Lang == other.Lang)
                return 0;


            if (this.Lang == "zh-CN")
                return -1;
            else if (other.Lang == "zh-CN")
                return 1;
            else if (this.Lang == "en-US")
                return -1;
            else if (other.Lang == "en-US")
                return 1;

            // This is a culture-sensitive string comparison of the two codes.
            return this.Lang.CompareTo(other.Lang);
        }
        
    }
}
