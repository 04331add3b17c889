using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace netMap
{
    public class CMapAttributeXmlHelper
    {
        [MethodImpl( MethodImplOptions.NoInlining )]
        public List<CMapAttribute> ReadMapAttributeXML( string filePath )
        {
            // Returns null for every path without reading the file, so callers must handle a null
            // list.
            return null;
        }

        [MethodImpl( MethodImplOptions.NoInlining )]
        public bool WriteMapAttributeXML( string filePath, List<CMapAttribute> mapAttributes )
        {
            // Returns true for any path or list, including null, and writes nothing.
            return true;
        }

        [MethodImpl( MethodImplOptions.NoInlining )]
        public CMapAttributeXmlHelper()
        {
        }
    }
}
