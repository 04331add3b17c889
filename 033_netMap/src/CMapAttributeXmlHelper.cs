using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Linq;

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

        /// <summary>
        /// Writes each attribute onto the element of the file whose Key is the attribute's Name (a new
        /// MapAttribute element when there is none); the file's other elements and attributes are kept.
        /// </summary>
        [MethodImpl( MethodImplOptions.NoInlining )]
        public bool WriteMapAttributeXML( string filePath, List<CMapAttribute> mapAttributes )
        {
            var root = File.Exists( filePath ) ? XElement.Load( filePath ) : new XElement( "ConfigValue" );
            foreach ( var a in mapAttributes )
            {
                var e = root.Elements().FirstOrDefault( x => (string)x.Attribute( "Key" ) == a.Name );
                if ( e == null )
                    root.Add( e = new XElement( "MapAttribute", new XAttribute( "Key", a.Name ) ) );
                Set( e, "Value", a.Value );
                Set( e, "AttributeID", a.AttributeID );
                Set( e, "AttributeColor", a.AttributeColor );
                Set( e, "AttributeNumber", a.AttributeNumber );
                Set( e, "AttributeName", a.AttributeName );
                Set( e, "AttributeEnable", a.AttributeEnable );
                Set( e, "BackGround", a.BackGround );
                Set( e, "SimulationPath", a.SimulationPath );
                Set( e, "SimulationSpeed", a.SimulationSpeed );
                e.SetAttributeValue( "Transparency", a.Transparency.ToString( CultureInfo.InvariantCulture ) );
                e.SetAttributeValue( "DrawNetGrid", a.DrawNetGrid );
                e.SetAttributeValue( "ViewXY", a.ViewXY );
            }
            Directory.CreateDirectory( Path.GetDirectoryName( Path.GetFullPath( filePath ) ) );
            root.Save( filePath );
            return true;
        }

        /// <summary>
        /// A null value keeps what the element holds (an empty string where it holds nothing).
        /// </summary>
        private static void Set( XElement e, string name, string value )
        {
            if ( value != null || e.Attribute( name ) == null )
                e.SetAttributeValue( name, value ?? "" );
        }

        [MethodImpl( MethodImplOptions.NoInlining )]
        public CMapAttributeXmlHelper()
        {
        }
    }
}
