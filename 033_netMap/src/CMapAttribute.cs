using System;
using System.Runtime.CompilerServices;

namespace netMap
{
    /// <summary>
    /// Serializable means the runtime serializers write the private fields _Name and _Value by
    /// name. Renaming them breaks data that was already serialized.
    /// </summary>
    [Serializable]
    public class CMapAttribute
    {
        private string _Name;
        private string _Value;

        public string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _Name; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _Name = value; }
        }

        public string Value
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _Value; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _Value = value; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CMapAttribute()
        {
            // The default constructor starts both strings as empty rather than null, so a new
            // attribute can be read without a null check.
            Name = "";
            Value = "";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CMapAttribute(string name, string value)
        {
            // Values are stored as given with no check, so null passed here stays null.
            Name = name;
            Value = value;
        }
    }
}
