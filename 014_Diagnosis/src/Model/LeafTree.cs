using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Diagnosis.Model
{
    /// <summary>One node of the G accessor tree read from the collected XML: its element name, Tag and attributes.</summary>
    public class LeafTree
    {
        public LeafTree(string name, string tag)
        {
            Name = name;
            Tag = tag;
        }

        public string Name { get; private set; }

        public string Tag { get; private set; }

        public ObservableCollection<LeafTree> Items { get; } = new ObservableCollection<LeafTree>();

        public Dictionary<string, string> Attributes { get; } = new Dictionary<string, string>();

        public override string ToString()
        {
            return Tag;
        }
    }
}
