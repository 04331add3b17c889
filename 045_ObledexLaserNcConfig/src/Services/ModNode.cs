/*
 * Holds one configuration entry: its type, name and text value, plus named attribute strings that
 * start as an empty dictionary.
 */
using System.Collections.Generic;

namespace Obledex.Laser.NcConfig.Services
{
    public class ModNode
    {
        public string Type { get; set; }
        public string Name { get; set; }
        public string Value { get; set; }
        public Dictionary<string, string> Attrs { get; internal set; } = new Dictionary<string, string>();
    }
}
