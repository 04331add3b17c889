using System.Linq;
using System.Xml;

namespace MCodeConfig
{
    /// <summary>
    /// Checks of the attribute keys of a .mod member: a key is written as an XML element name inside &lt;Attrs&gt;,
    /// so it must be a valid XML name and must not repeat among the attributes of its member.
    /// </summary>
    public class ModHelper
    {
        static readonly ModHelper instance = new ModHelper();

        public static ModHelper Instance
        {
            get { return instance; }
        }

        ModHelper()
        {
        }

        /// <summary>True when key can be an XML element name (e.g. "Desc"; not "1a" or "a b").</summary>
        public bool XmlKeyIsEffective(string key)
        {
            try
            {
                XmlConvert.VerifyName(key);
                return true;
            }
            catch (XmlException)
            {
                return false;
            }
        }

        /// <summary>False when another attribute of the same member already has this key. An attribute without a member passes.</summary>
        public bool CheckAttrKeyIsValid(string key, AttrObj attr)
        {
            var member = attr.Parent as ModMemberModel;
            if (member == null)
                return true;
            return !member.Attrs.Any(a => !ReferenceEquals(a, attr) && a.Key == key);
        }
    }
}
