using System;

namespace DrillShowBoard
{
    /// <summary>
    /// Marks a property of a drill element that a panel file sets and the editor shows: its display name, and for a
    /// bool the prompt of its check box.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class EditablePropertyAttribute : Attribute
    {
        public EditablePropertyAttribute(string name)
        {
            PropertyName = name;
        }

        public EditablePropertyAttribute(string name, string boolPrompt)
            : this(name)
        {
            BoolValuePropmt = boolPrompt;
        }

        public string PropertyName { get; private set; }

        public string BoolValuePropmt { get; private set; }
    }
}
