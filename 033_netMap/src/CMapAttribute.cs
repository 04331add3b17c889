/*
 * Holds one string name/value pair plus a set of display-settings entries. Because the class is
 * marked Serializable, runtime serialization writes all of its fields, including the
 * compiler-generated backing fields of the auto-properties.
 */
using System;
using System.Runtime.CompilerServices;

namespace netMap
{
    [Serializable]
    public class CMapAttribute
    {
        /// <summary>
        /// Backing field for Name: the parameterless constructor sets it to an empty string, while
        /// the two-argument one stores whatever is passed, including null.
        /// </summary>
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

        // -- the display-settings entries (frmAttributesSetting reads them from the settings XML) --
        public string AttributeID { get; set; }
        public string AttributeColor { get; set; }
        public string AttributeNumber { get; set; }
        public string AttributeName { get; set; }
        public string AttributeEnable { get; set; }
        public string BackGround { get; set; }
        public string SimulationPath { get; set; }
        public string SimulationSpeed { get; set; }
        /// <summary>
        /// Numeric entries that are never set stay at zero: Transparency is 0.0, and DrawNetGrid
        /// and ViewXY are 0.
        /// </summary>
        public double Transparency { get; set; }
        public int DrawNetGrid { get; set; }
        public int ViewXY { get; set; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CMapAttribute()
        {
            Name = "";
            Value = "";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CMapAttribute(string name, string value)
        {
            Name = name;
            Value = value;
        }
    }
}
