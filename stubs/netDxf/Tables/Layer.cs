// Stand-in for netDxf (not served): Layer, the named layer an entity is drawn on (DXF group 8).
using System;

namespace netDxf.Tables
{
    [Serializable]
    public class Layer : DxfObject
    {
        public const string DefaultName = "0";

        public Layer(string name) : base("LAYER")
        {
            Name = string.IsNullOrEmpty(name) ? DefaultName : name;
        }

        public static Layer Default
        {
            get { return new Layer(DefaultName); }
        }

        public string Name { get; }

        public override string ToString()
        {
            return Name;
        }
    }
}
