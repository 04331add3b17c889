// Stand-in for ICSharpCode.Core (SharpDevelop add-in core, not served): the add-in tree, read from the .addin files and building their items.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace ICSharpCode.Core
{
    /// <summary>Builds one item from a codon (registered per codon name).</summary>
    public interface IDoozer
    {
        /// <summary>The doozer looks at the codon's conditions itself (true) or the tree leaves out codons whose conditions fail (false).</summary>
        bool HandleConditions { get; }
        object BuildItem(BuildItemArgs args);
    }

    public class BuildItemArgs
    {
        public BuildItemArgs(object caller, Codon codon, IReadOnlyCollection<ICondition> conditions, AddInTreeNode subItemNode)
        {
            Caller = caller;
            Codon = codon;
            Conditions = conditions;
            SubItemNode = subItemNode;
        }

        public object Caller { get; private set; }
        public Codon Codon { get; private set; }
        public IReadOnlyCollection<ICondition> Conditions { get; private set; }
        public AddInTreeNode SubItemNode { get; private set; }
        public AddIn AddIn { get { return Codon.AddIn; } }

        public List<T> BuildSubItems<T>()
        {
            if (SubItemNode == null)
                return new List<T>();
            return SubItemNode.BuildChildItems<T>(Caller);
        }
    }

    /// <summary>Builds the item lists of menu items whose codon says type="Builder".</summary>
    public interface IMenuItemBuilder
    {
        IEnumerable<object> BuildItems(Codon codon, object parameter);
    }

    /// <summary>One path of the tree: the codons put there and the sub-paths under it.</summary>
    public class AddInTreeNode
    {
        readonly List<Codon> codons = new List<Codon>();
        readonly Dictionary<string, AddInTreeNode> childNodes = new Dictionary<string, AddInTreeNode>();

        public IReadOnlyList<Codon> Codons { get { return codons; } }
        public Dictionary<string, AddInTreeNode> ChildNodes { get { return childNodes; } }

        internal void AddCodon(Codon codon)
        {
            codons.Add(codon);
        }

        /// <summary>Builds the item of every codon of this path in order (insertbefore/insertafter among ids are honoured).</summary>
        public List<T> BuildChildItems<T>(object caller)
        {
            var items = new List<T>();
            foreach (var codon in Sorted())
            {
                // A non-empty string caller selects the codons whose id it names, e.g.
                // BuildItems<string>("/NcConfig/Workbench/DeviceConfig", "SystemPortTag", ...) reads
                // every <String id="SystemPortTag" text="..."/> there.
                var id = caller as string;
                if (!string.IsNullOrEmpty(id) && codon.Id != id)
                    continue;
                IDoozer doozer;
                if (!AddInTree.Doozers.TryGetValue(codon.Name, out doozer))
                    throw new CoreException("Doozer " + codon.Name + " not found! " + codon);
                if (!doozer.HandleConditions && !codon.ConditionsHold(caller))
                    continue;
                AddInTreeNode subItemNode;
                childNodes.TryGetValue(codon.Id ?? string.Empty, out subItemNode);
                var item = doozer.BuildItem(new BuildItemArgs(caller, codon, codon.Conditions, subItemNode));
                var builder = item as IMenuItemBuilder;
                if (builder != null && !(typeof(T).IsAssignableFrom(typeof(IMenuItemBuilder))))
                {
                    foreach (var built in builder.BuildItems(codon, caller))
                        items.Add((T)built);
                    continue;
                }
                if (item == null)
                    continue;
                items.Add((T)item);
            }
            return items;
        }

        IEnumerable<Codon> Sorted()
        {
            var result = new List<Codon>(codons);
            foreach (var codon in codons)
            {
                var after = codon.InsertAfter;
                var before = codon.InsertBefore;
                if (string.IsNullOrEmpty(after) && string.IsNullOrEmpty(before))
                    continue;
                result.Remove(codon);
                int index = -1;
                if (!string.IsNullOrEmpty(before))
                {
                    var firstBefore = before.Split(',').Select(s => s.Trim()).Select(s => result.FindIndex(c => c.Id == s)).Where(i => i >= 0).DefaultIfEmpty(-1).Min();
                    index = firstBefore;
                }
                if (index < 0 && !string.IsNullOrEmpty(after))
                {
                    var lastAfter = after.Split(',').Select(s => s.Trim()).Select(s => result.FindIndex(c => c.Id == s)).DefaultIfEmpty(-1).Max();
                    index = lastAfter >= 0 ? lastAfter + 1 : -1;
                }
                if (index < 0)
                    result.Add(codon);
                else
                    result.Insert(index, codon);
            }
            return result;
        }
    }

    /// <summary>
    /// The tree of all loaded .addin files. Load() reads the files; BuildItems builds the items of
    /// one path through the doozer named by each codon.
    /// </summary>
    public static class AddInTree
    {
        static readonly List<AddIn> addIns = new List<AddIn>();
        static readonly AddInTreeNode rootNode = new AddInTreeNode();
        static readonly Dictionary<string, IDoozer> doozers = new Dictionary<string, IDoozer>();
        static readonly Dictionary<string, IConditionEvaluator> conditionEvaluators = new Dictionary<string, IConditionEvaluator>();
        static readonly List<string> assemblyDirectories = new List<string>();
        static bool resolveHooked;

        static AddInTree()
        {
            doozers["Class"] = new ClassDoozer();
            doozers["String"] = new StringDoozer();
            doozers["Include"] = new IncludeDoozer();
            doozers["MenuItem"] = new MenuItemDoozer();
            doozers["ToolbarItem"] = new MenuItemDoozer();
        }

        public static IReadOnlyList<AddIn> AddIns { get { return addIns; } }
        public static Dictionary<string, IDoozer> Doozers { get { return doozers; } }
        public static Dictionary<string, IConditionEvaluator> ConditionEvaluators { get { return conditionEvaluators; } }

        /// <summary>Directories searched for add-in assemblies and their dependencies (after the .addin's own directory).</summary>
        public static IList<string> AssemblyDirectories { get { return assemblyDirectories; } }

        /// <summary>Reads every *.addin under the given directories (recursively) and puts their codons into the tree.</summary>
        public static void Load(IEnumerable<string> addInFiles)
        {
            HookAssemblyResolve();
            foreach (var file in addInFiles)
                InsertAddIn(AddIn.Load(file));
        }

        public static List<string> FindAddInFiles(string directory)
        {
            if (!Directory.Exists(directory))
                return new List<string>();
            return Directory.GetFiles(directory, "*.addin", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.OrdinalIgnoreCase).ToList();
        }

        public static void InsertAddIn(AddIn addIn)
        {
            addIns.Add(addIn);
            foreach (var entry in addIn.Codons)
                GetTreeNode(entry.Key, false, true).AddCodon(entry.Value);
        }

        static AddInTreeNode GetTreeNode(string path, bool throwOnNotFound, bool create)
        {
            var node = rootNode;
            if (string.IsNullOrEmpty(path) || path == "/")
                return node;
            foreach (var part in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                AddInTreeNode child;
                if (!node.ChildNodes.TryGetValue(part, out child))
                {
                    if (!create)
                    {
                        if (throwOnNotFound)
                            throw new TreePathNotFoundException(path);
                        return null;
                    }
                    child = new AddInTreeNode();
                    node.ChildNodes.Add(part, child);
                }
                node = child;
            }
            return node;
        }

        public static AddInTreeNode GetTreeNode(string path)
        {
            return GetTreeNode(path, true);
        }

        public static AddInTreeNode GetTreeNode(string path, bool throwOnNotFound)
        {
            return GetTreeNode(path, throwOnNotFound, false);
        }

        public static bool ExistsTreeNode(string path)
        {
            return GetTreeNode(path, false, false) != null;
        }

        /// <summary>Builds the items of the codons at the path; a non-empty string caller selects the codons of that id.</summary>
        public static List<T> BuildItems<T>(string path, object caller, bool throwOnNotFound)
        {
            var node = GetTreeNode(path, throwOnNotFound, false);
            if (node == null)
                return new List<T>();
            return node.BuildChildItems<T>(caller);
        }

        public static List<T> BuildItems<T>(string path, object caller)
        {
            return BuildItems<T>(path, caller, true);
        }

        public static object BuildItem(string path, object caller)
        {
            int pos = path.LastIndexOf('/');
            var parent = GetTreeNode(path.Substring(0, pos), true);
            var id = path.Substring(pos + 1);
            var codon = parent.Codons.FirstOrDefault(c => c.Id == id);
            if (codon == null)
                throw new TreePathNotFoundException(path);
            AddInTreeNode sub;
            parent.ChildNodes.TryGetValue(id, out sub);
            return doozers[codon.Name].BuildItem(new BuildItemArgs(caller, codon, codon.Conditions, sub));
        }

        internal static IConditionEvaluator GetConditionEvaluator(string name)
        {
            IConditionEvaluator evaluator;
            if (conditionEvaluators.TryGetValue(name, out evaluator))
                return evaluator;
            foreach (var addIn in addIns)
            {
                foreach (var runtime in addIn.Runtimes)
                {
                    string className;
                    if (runtime.ConditionEvaluators.TryGetValue(name, out className))
                    {
                        evaluator = (IConditionEvaluator)addIn.CreateObject(className);
                        conditionEvaluators[name] = evaluator;
                        return evaluator;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Loads an add-in assembly. One that is already loaded (same simple name) is reused, so the
        /// parts share one copy of each assembly; else the file is looked for beside the .addin,
        /// then in AssemblyDirectories.
        /// </summary>
        public static Assembly LoadAssembly(string assemblyFile, string addInDirectory)
        {
            if (string.IsNullOrEmpty(assemblyFile))
                throw new AddInLoadException("<Import> without assembly in " + addInDirectory);
            var simpleName = Path.GetFileNameWithoutExtension(assemblyFile.TrimStart(':'));
            var loaded = FindLoaded(simpleName);
            if (loaded != null)
                return loaded;
            foreach (var dir in new[] { addInDirectory }.Concat(assemblyDirectories))
            {
                if (dir == null)
                    continue;
                var candidate = Path.GetFullPath(Path.Combine(dir, assemblyFile.TrimStart(':')));
                if (!candidate.EndsWith(".dll", StringComparison.OrdinalIgnoreCase) && !candidate.EndsWith(".exe", StringComparison.OrdinalIgnoreCase))
                    candidate += ".dll";
                if (File.Exists(candidate))
                    return Assembly.LoadFrom(candidate);
            }
            return Assembly.Load(simpleName);
        }

        static Assembly FindLoaded(string simpleName)
        {
            return AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => string.Equals(a.GetName().Name, simpleName, StringComparison.OrdinalIgnoreCase));
        }

        static void HookAssemblyResolve()
        {
            if (resolveHooked)
                return;
            resolveHooked = true;
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
            {
                var simpleName = new AssemblyName(e.Name).Name;
                var loaded = FindLoaded(simpleName);
                if (loaded != null)
                    return loaded;
                foreach (var dir in assemblyDirectories.Concat(addIns.Select(a => a.Directory)))
                {
                    foreach (var ext in new[] { ".dll", ".exe" })
                    {
                        var candidate = Path.Combine(dir, simpleName + ext);
                        if (File.Exists(candidate))
                            return Assembly.LoadFrom(candidate);
                    }
                }
                return null;
            };
        }
    }

    /// <summary>&lt;Class id="" class="TypeName"/&gt;: an instance of the named class.</summary>
    public class ClassDoozer : IDoozer
    {
        public bool HandleConditions { get { return false; } }

        public object BuildItem(BuildItemArgs args)
        {
            return args.AddIn.CreateObject(args.Codon["class"]);
        }
    }

    /// <summary>&lt;String id="" text="..."/&gt;: the text with ${...} expanded.</summary>
    public class StringDoozer : IDoozer
    {
        public bool HandleConditions { get { return false; } }

        public object BuildItem(BuildItemArgs args)
        {
            return StringParser.Parse(args.Codon["text"]);
        }
    }

    /// <summary>&lt;Include id="" path="/other/path"/&gt;: the items of another path.</summary>
    public class IncludeDoozer : IDoozer
    {
        public bool HandleConditions { get { return false; } }

        public object BuildItem(BuildItemArgs args)
        {
            var path = args.Codon["path"];
            var items = AddInTree.BuildItems<object>(path, args.Caller, false);
            return new IncludeBuilder(items);
        }

        sealed class IncludeBuilder : IMenuItemBuilder
        {
            readonly List<object> items;
            public IncludeBuilder(List<object> items) { this.items = items; }
            public IEnumerable<object> BuildItems(Codon codon, object parameter) { return items; }
        }
    }

    /// <summary>What a &lt;MenuItem&gt;/&lt;ToolbarItem&gt; codon builds; the workbench window turns it into a WPF menu item.</summary>
    public class MenuItemDescriptor
    {
        public MenuItemDescriptor(object caller, Codon codon, System.Collections.IList subItems)
        {
            Caller = caller;
            Codon = codon;
            SubItems = subItems;
        }

        public object Caller { get; private set; }
        public Codon Codon { get; private set; }
        public System.Collections.IList SubItems { get; private set; }
        public string Label { get { return StringParser.Parse(Codon["label"]); } }

        object command;

        /// <summary>The command named by the codon's class attribute, created on first use.</summary>
        public object Command
        {
            get
            {
                if (command == null && !string.IsNullOrEmpty(Codon["class"]))
                    command = Codon.AddIn.CreateObject(Codon["class"]);
                return command;
            }
        }
    }

    public class MenuItemDoozer : IDoozer
    {
        public bool HandleConditions { get { return false; } }

        public object BuildItem(BuildItemArgs args)
        {
            if (args.Codon["type"] == "Builder")
                return args.AddIn.CreateObject(args.Codon["class"]);
            return new MenuItemDescriptor(args.Caller, args.Codon, args.BuildSubItems<object>());
        }
    }
}
