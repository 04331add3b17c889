using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace MCodeConfig
{
    /// <summary>
    /// A .mod file: &lt;Mods&gt; with one element per module (its name is the element name), each holding
    /// &lt;Member Type Name Value&gt; elements with their &lt;Attrs&gt;. Mods is null while the file does not exist.
    /// </summary>
    public class ModViewModel
    {
        public ModViewModel(string file)
        {
            FileName = file;
            Reload();
        }

        /// <summary>The file read by Reload and written by Save.</summary>
        public string FileName { get; private set; }

        public ObservableCollection<IModBranchNode> Mods { get; set; }

        /// <summary>Reads the file again (an absent file gives Mods == null).</summary>
        public void Reload()
        {
            if (!File.Exists(FileName))
            {
                Mods = null;
                return;
            }
            var mods = new ObservableCollection<IModBranchNode>();
            foreach (var xmod in XElement.Load(FileName).Elements())
            {
                var mod = new ModModel { MainViewModel = this, Name = xmod.Name.LocalName };
                foreach (var xmember in xmod.Elements("Member"))
                {
                    var member = new ModMemberModel { MainViewModel = this, Parent = mod };
                    member.Name = (string)xmember.Attribute("Name");
                    member.Value = (string)xmember.Attribute("Value");
                    DataType type;
                    if (Enum.TryParse((string)xmember.Attribute("Type"), out type))
                        member.DataType = type;
                    var attrs = xmember.Element("Attrs");
                    if (attrs != null)
                    {
                        foreach (var xattr in attrs.Elements())
                            member.Attrs.Add(new AttrObj { Key = xattr.Name.LocalName, Value = xattr.Value });
                    }
                    mod.Children.Add(member);
                }
                mods.Add(mod);
            }
            Mods = mods;
        }

        /// <summary>Writes Mods to the file (its folder is made if needed); nothing is written while Mods is null.</summary>
        public void Save()
        {
            if (Mods == null)
                return;
            var root = new XElement("Mods");
            foreach (var mod in Mods.OfType<ModModel>())
            {
                var xmod = new XElement(mod.Name);
                foreach (var member in mod.Children.OfType<ModMemberModel>())
                {
                    var xmember = new XElement("Member");
                    if (member.DataType != null)
                        xmember.Add(new XAttribute("Type", member.DataType.ToString()));
                    xmember.Add(new XAttribute("Name", member.Name ?? string.Empty));
                    xmember.Add(new XAttribute("Value", member.Value ?? string.Empty));
                    xmember.Add(new XElement("Attrs", member.Attrs.Select(a => new XElement(a.Key, a.Value ?? string.Empty))));
                    xmod.Add(xmember);
                }
                root.Add(xmod);
            }
            var dir = Path.GetDirectoryName(FileName);
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
                Directory.CreateDirectory(dir);
            root.Save(FileName);
        }
    }
}
