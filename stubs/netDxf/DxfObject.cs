// Stand-in for netDxf (not served): DxfObject, the base of everything a DxfDocument holds.
using System;

namespace netDxf
{
    /// <summary>An object of a DXF drawing, identified in its document by a hexadecimal handle.</summary>
    [Serializable]
    public abstract class DxfObject
    {
        protected DxfObject(string codeName)
        {
            CodeName = codeName;
        }

        /// <summary>The DXF name of the object (LINE, ARC, LAYER ...).</summary>
        public string CodeName { get; }

        /// <summary>Handle given by the document the object was added to; null before that.</summary>
        public string Handle { get; internal set; }
    }
}
