// Stand-in for ICSharpCode.Core (SharpDevelop add-in core, not served): AddIn, Runtime, Codon, conditions, read from .addin files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace ICSharpCode.Core
{
    /// <summary>One .addin file: its runtime assemblies and the codons it puts into the tree.</summary>
    public class AddIn
    {
        readonly List<Runtime> runtimes = new List<Runtime>();
        readonly Dictionary<string, string> dataContext = new Dictionary<string, string>();

        public string Name { get; private set; }
        public string FileName { get; private set; }
        public string Directory { get { return Path.GetDirectoryName(FileName); } }
        public Properties Properties { get; private set; }
        public IReadOnlyList<Runtime> Runtimes { get { return runtimes; } }

        /// <summary>The key/value pairs of the &lt;DataContext&gt; element: each child &lt;Data key="" value=""/&gt; (and any attribute of the element itself).</summary>
        public Dictionary<string, string> DataContext { get { return dataContext; } }

        /// <summary>Paths and the codons that this add-in puts there, in file order.</summary>
        internal readonly List<KeyValuePair<string, Codon>> Codons = new List<KeyValuePair<string, Codon>>();

        public static AddIn Load(string fileName)
        {
            var doc = XDocument.Load(fileName);
            var root = doc.Root;
            if (root == null || root.Name.LocalName != "AddIn")
                throw new AddInLoadException("'" + fileName + "' is no .addin file (root element must be <AddIn>).");
            var addIn = new AddIn();
            addIn.FileName = Path.GetFullPath(fileName);
            addIn.Properties = Properties.ReadFromAttributes(root);
            addIn.Name = addIn.Properties["name"];
            if (string.IsNullOrEmpty(addIn.Name))
                addIn.Name = Path.GetFileNameWithoutExtension(fileName);
            foreach (var element in root.Elements())
            {
                switch (element.Name.LocalName)
                {
                    case "Runtime":
                        foreach (var import in element.Elements("Import"))
                            addIn.runtimes.Add(new Runtime(addIn, import));
                        break;
                    case "DataContext":
                        foreach (var attribute in element.Attributes())
                            addIn.dataContext[attribute.Name.LocalName] = attribute.Value;
                        foreach (var data in element.Elements())
                        {
                            var key = (string)data.Attribute("key") ?? data.Name.LocalName;
                            addIn.dataContext[key] = (string)data.Attribute("value") ?? data.Value;
                        }
                        break;
                    case "Path":
                        var path = (string)element.Attribute("name");
                        if (string.IsNullOrEmpty(path))
                            throw new AddInLoadException("<Path> without name in '" + fileName + "'.");
                        addIn.ReadCodons(path.TrimEnd('/'), element, new ICondition[0]);
                        break;
                }
            }
            return addIn;
        }

        void ReadCodons(string path, XElement parent, ICondition[] conditions)
        {
            foreach (var element in parent.Elements())
            {
                var name = element.Name.LocalName;
                if (name == "Condition" || name == "ComplexCondition")
                {
                    // In this stub a ComplexCondition becomes a plain condition named "Complex"
                    // with only its attributes, so it throws unless an evaluator "Complex" is
                    // registered; in SharpDevelop it evaluates its own And/Or/Not children.
                    var condition = new Condition(name == "Condition" ? (string)element.Attribute("name") : "Complex", Properties.ReadFromAttributes(element));
                    ReadCodons(path, element, conditions.Concat(new[] { condition }).ToArray());
                    continue;
                }
                var codon = new Codon(this, name, Properties.ReadFromAttributes(element), conditions);
                Codons.Add(new KeyValuePair<string, Codon>(path, codon));
                if (element.HasElements)
                {
                    if (string.IsNullOrEmpty(codon.Id))
                        throw new AddInLoadException("Codon <" + name + "> in '" + FileName + "' has children but no id.");
                    ReadCodons(path + "/" + codon.Id, element, new ICondition[0]);
                }
            }
        }

        /// <summary>Finds the type in this add-in's runtime assemblies, then in those of the other add-ins, and creates it.</summary>
        public object CreateObject(string className)
        {
            return CreateObject(className, null);
        }

        /// <summary>As CreateObject(className); a class whose only constructor takes its Codon gets codon (null when not given).</summary>
        public object CreateObject(string className, Codon codon)
        {
            var type = FindType(className);
            if (type == null)
                throw new TypeLoadException("Cannot find class '" + className + "' named by add-in '" + Name + "' (" + FileName + ").");
            if (type.GetConstructor(Type.EmptyTypes) == null)
            {
                var withCodon = type.GetConstructor(new[] { typeof(Codon) });
                if (withCodon != null)
                    return withCodon.Invoke(new object[] { codon });
            }
            return Activator.CreateInstance(type);
        }

        public Type FindType(string className)
        {
            if (string.IsNullOrEmpty(className))
                return null;
            foreach (var runtime in runtimes)
            {
                var type = runtime.FindType(className);
                if (type != null)
                    return type;
            }
            foreach (var other in AddInTree.AddIns)
            {
                if (other == this)
                    continue;
                foreach (var runtime in other.runtimes)
                {
                    var type = runtime.FindType(className);
                    if (type != null)
                        return type;
                }
            }
            // Classes of the host itself (e.g. ICSharpCode.SharpDevelop.Gui.CompilerMessageView as a pad).
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (!assembly.GetName().Name.StartsWith("ICSharpCode.", StringComparison.Ordinal))
                    continue;
                var type = assembly.GetType(className, false);
                if (type != null)
                    return type;
            }
            return null;
        }

        public override string ToString()
        {
            return "[AddIn: " + Name + "]";
        }
    }

    /// <summary>One &lt;Import assembly="..."/&gt; of an .addin file, loaded on first use.</summary>
    public class Runtime
    {
        readonly AddIn addIn;
        Assembly assembly;

        public string Assembly { get; private set; }
        internal readonly Dictionary<string, string> ConditionEvaluators = new Dictionary<string, string>();

        internal Runtime(AddIn addIn, XElement import)
        {
            this.addIn = addIn;
            Assembly = (string)import.Attribute("assembly");
            foreach (var evaluator in import.Elements("ConditionEvaluator"))
                ConditionEvaluators[(string)evaluator.Attribute("name")] = (string)evaluator.Attribute("class");
        }

        public Assembly LoadedAssembly
        {
            get
            {
                if (assembly == null)
                    assembly = AddInTree.LoadAssembly(Assembly, addIn.Directory);
                return assembly;
            }
        }

        public Type FindType(string className)
        {
            return LoadedAssembly.GetType(className, false);
        }
    }

    /// <summary>One element under a &lt;Path&gt; of an .addin file.</summary>
    public class Codon
    {
        readonly AddIn addIn;
        readonly string name;
        readonly Properties properties;
        readonly IReadOnlyList<ICondition> conditions;

        public Codon(AddIn addIn, string name, Properties properties, IReadOnlyList<ICondition> conditions)
        {
            this.addIn = addIn;
            this.name = name;
            this.properties = properties ?? new Properties();
            this.conditions = conditions ?? new ICondition[0];
        }

        public AddIn AddIn { get { return addIn; } }
        public string Name { get { return name; } }
        public Properties Properties { get { return properties; } }
        public IReadOnlyList<ICondition> Conditions { get { return conditions; } }
        public string Id { get { return properties["id"]; } }
        public string InsertAfter { get { return properties["insertafter"]; } }
        public string InsertBefore { get { return properties["insertbefore"]; } }

        public string this[string key]
        {
            get { return properties[key]; }
        }

        /// <summary>The conditions of the codon all hold for this caller.</summary>
        public bool ConditionsHold(object caller)
        {
            return conditions.All(c => c.IsValid(caller));
        }

        public override string ToString()
        {
            return "[Codon: name = " + name + ", id = " + Id + ", addIn = " + (addIn == null ? "" : addIn.FileName) + "]";
        }
    }

    public interface ICondition
    {
        string Name { get; }
        bool IsValid(object parameter);
    }

    public interface IConditionEvaluator
    {
        bool IsValid(object parameter, Condition condition);
    }

    /// <summary>&lt;Condition name="X" .../&gt;: asks the evaluator registered under X (in a &lt;Runtime&gt;) whether the codons inside apply.</summary>
    public class Condition : ICondition
    {
        public Condition(string name, Properties properties)
        {
            Name = name;
            Properties = properties;
        }

        public string Name { get; private set; }
        public Properties Properties { get; private set; }

        public string this[string key]
        {
            get { return Properties[key]; }
        }

        public bool IsValid(object parameter)
        {
            var evaluator = AddInTree.GetConditionEvaluator(Name);
            if (evaluator == null)
                throw new CoreException("Condition evaluator '" + Name + "' not found.");
            return evaluator.IsValid(parameter, this);
        }
    }

    public class CoreException : Exception
    {
        public CoreException(string message) : base(message) { }
        public CoreException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class AddInLoadException : CoreException
    {
        public AddInLoadException(string message) : base(message) { }
    }

    public class TreePathNotFoundException : CoreException
    {
        public TreePathNotFoundException(string path) : base("Treepath not found: " + path) { }
    }
}
