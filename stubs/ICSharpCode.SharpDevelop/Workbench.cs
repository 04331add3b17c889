// Stand-in for ICSharpCode.SharpDevelop (SharpDevelop workbench host, not served): the workbench's view and pad collections.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ICSharpCode.Core;

namespace ICSharpCode.SharpDevelop.Workbench
{
    public interface IWorkbench
    {
        ICollection<IViewContent> ViewContentCollection { get; }
        IList<PadDescriptor> PadContentCollection { get; }
        IViewContent ActiveViewContent { get; }
        /// <summary>The active view content, or the pad content last brought to the front.</summary>
        object ActiveContent { get; }
        IWorkbenchWindow ActiveWorkbenchWindow { get; }
        event EventHandler ActiveViewContentChanged;
        event EventHandler ActiveWorkbenchWindowChanged;
        void ShowView(IViewContent content);
        void ShowView(IViewContent content, bool switchToOpenedView);
        void ShowPad(PadDescriptor content);
        PadDescriptor GetPad(Type type);
        bool CloseView(IViewContent content, bool force);
        /// <summary>Called (by the window, if one is shown) when a view's tab or a pad should come to the front.</summary>
        event EventHandler<WorkbenchItemEventArgs> BringToFrontRequested;
    }

    public class WorkbenchItemEventArgs : EventArgs
    {
        public WorkbenchItemEventArgs(object item) { Item = item; }
        public object Item { get; private set; }
    }

    /// <summary>
    /// Keeps the opened view contents and the pads. ShowView adds a view (and makes it the active one);
    /// the WPF window, when there is one, shows what these collections hold.
    /// </summary>
    public class Workbench : IWorkbench
    {
        readonly ObservableCollection<IViewContent> views = new ObservableCollection<IViewContent>();
        readonly ObservableCollection<PadDescriptor> pads = new ObservableCollection<PadDescriptor>();
        IViewContent activeViewContent;

        public ObservableCollection<IViewContent> Views { get { return views; } }
        public ObservableCollection<PadDescriptor> Pads { get { return pads; } }

        /// <summary>The views open when it is read: closing one while walking it does not break the walk.</summary>
        public ICollection<IViewContent> ViewContentCollection { get { return views.ToList(); } }
        public IList<PadDescriptor> PadContentCollection { get { return pads; } }

        public IViewContent ActiveViewContent
        {
            get { return activeViewContent; }
            set
            {
                if (activeViewContent == value)
                    return;
                activeViewContent = value;
                ActiveWorkbenchWindowChanged?.Invoke(this, EventArgs.Empty);
                ActiveViewContentChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public IWorkbenchWindow ActiveWorkbenchWindow
        {
            get { return activeViewContent == null ? null : activeViewContent.WorkbenchWindow; }
        }

        object activeContent;

        public object ActiveContent
        {
            get { return activeContent ?? activeViewContent; }
        }

        public event EventHandler ActiveViewContentChanged;
        public event EventHandler ActiveWorkbenchWindowChanged;
        public event EventHandler<WorkbenchItemEventArgs> BringToFrontRequested;

        public void ShowView(IViewContent content)
        {
            ShowView(content, true);
        }

        public void ShowView(IViewContent content, bool switchToOpenedView)
        {
            if (content == null)
                throw new ArgumentNullException(nameof(content));
            if (!views.Contains(content))
            {
                content.WorkbenchWindow = new ViewWindow(this, content);
                var withoutFile = content as AbstractViewContentWithoutFile;
                if (withoutFile != null)
                    withoutFile.Load();
                else
                    foreach (var file in content.Files)
                        file.LoadViews();
                views.Add(content);
                content.Disposed += (s, e) => views.Remove(content);
            }
            if (switchToOpenedView)
                content.WorkbenchWindow.SelectWindow();
        }

        public bool CloseView(IViewContent content, bool force)
        {
            if (!views.Contains(content))
                return false;
            if (!force && content.IsDirty)
                return false;
            views.Remove(content);
            if (activeViewContent == content)
                ActiveViewContent = views.LastOrDefault();
            content.Dispose();
            return true;
        }

        public void ShowPad(PadDescriptor content)
        {
            if (!pads.Contains(content))
                pads.Add(content);
        }

        public PadDescriptor GetPad(Type type)
        {
            return pads.FirstOrDefault(p => p.Class == type.FullName);
        }

        internal void BringToFront(object item)
        {
            var view = item as IViewContent;
            var pad = item as PadDescriptor;
            activeContent = pad != null ? (object)pad.PadContent : null;
            if (view != null)
                ActiveViewContent = view;
            else if (pad != null)
                ActiveWorkbenchWindowChanged?.Invoke(this, EventArgs.Empty);
            BringToFrontRequested?.Invoke(this, new WorkbenchItemEventArgs(item));
        }

        /// <summary>Adds the pads named at the path (&lt;Pad id="" class="" title=""/&gt; codons).</summary>
        public void LoadPads(string path)
        {
            foreach (var pad in AddInTree.BuildItems<PadDescriptor>(path, this, false))
                ShowPad(pad);
        }

        sealed class ViewWindow : IWorkbenchWindow
        {
            readonly Workbench workbench;
            readonly IViewContent content;

            public ViewWindow(Workbench workbench, IViewContent content)
            {
                this.workbench = workbench;
                this.content = content;
            }

            public string Title { get { return content.TitleName; } }
            public IViewContent ActiveViewContent { get { return content; } }

            public void SelectWindow()
            {
                workbench.BringToFront(content);
            }

            public bool CloseWindow(bool force)
            {
                return workbench.CloseView(content, force);
            }
        }
    }

    public interface IPadContent : IDisposable
    {
        object Control { get; }
        object InitiallyFocusedControl { get; }
    }

    public abstract class AbstractPadContent : IPadContent
    {
        public abstract object Control { get; }

        /// <summary>The pad's descriptor (its codon and add-in), set when the descriptor creates the pad.</summary>
        public PadDescriptor PadDescriptor { get; internal set; }

        public virtual object InitiallyFocusedControl
        {
            get { return null; }
        }

        public virtual void Dispose()
        {
        }

        public void BringToFront()
        {
            var pad = SD.Workbench.PadContentCollection.FirstOrDefault(p => p.Class == GetType().FullName);
            if (pad != null)
                pad.BringPadToFront();
        }
    }
}

namespace ICSharpCode.SharpDevelop
{
    using ICSharpCode.SharpDevelop.Workbench;

    /// <summary>A pad named by a &lt;Pad id="" class="" title="" category="" icon=""/&gt; codon; its content is created on first use.</summary>
    public class PadDescriptor : IDisposable
    {
        IPadContent padContent;
        readonly Codon codon;

        public PadDescriptor(Codon codon)
        {
            this.codon = codon;
            Class = codon["class"];
            Title = codon["title"];
            Category = codon["category"];
            Icon = codon["icon"];
            Shortcut = codon["shortcut"];
        }

        public PadDescriptor(Type padType, string title, string icon)
        {
            Class = padType.FullName;
            Title = title;
            Icon = icon;
            Category = "none";
            padContent = null;
            createType = padType;
        }

        readonly Type createType;

        public Codon Codon { get { return codon; } }
        public string Class { get; private set; }
        public string Title { get; private set; }
        public string Category { get; set; }
        public string Icon { get; private set; }
        public string Shortcut { get; set; }

        public IPadContent PadContent
        {
            get
            {
                if (padContent == null)
                    CreatePad();
                return padContent;
            }
        }

        public bool HasBeenCreated
        {
            get { return padContent != null; }
        }

        public void CreatePad()
        {
            if (padContent != null)
                return;
            padContent = (IPadContent)(codon != null ? codon.AddIn.CreateObject(Class) : Activator.CreateInstance(createType));
            var abstractPad = padContent as AbstractPadContent;
            if (abstractPad != null)
                abstractPad.PadDescriptor = this;
        }

        public void BringPadToFront()
        {
            CreatePad();
            var workbench = SD.Workbench as Workbench.Workbench;
            if (workbench != null)
                workbench.BringToFront(this);
        }

        public void Dispose()
        {
            if (padContent != null)
                padContent.Dispose();
        }

        public override string ToString()
        {
            return "[PadDescriptor " + Class + "]";
        }
    }

    /// <summary>An option panel named by an &lt;OptionPanel id="" label="" class=""/&gt; codon, created on first use.</summary>
    public class OptionPanelDescriptor
    {
        readonly Codon codon;
        object optionPanel;

        public OptionPanelDescriptor(Codon codon, List<OptionPanelDescriptor> children)
        {
            this.codon = codon;
            ChildOptionPanelDescriptors = children;
        }

        public string ID { get { return codon.Id; } }
        public string Label { get { return StringParser.Parse(codon["label"]); } }
        public string ClassName { get { return codon["class"]; } }
        public List<OptionPanelDescriptor> ChildOptionPanelDescriptors { get; private set; }
        public bool HasOptionPanel { get { return !string.IsNullOrEmpty(ClassName); } }

        public object OptionPanel
        {
            get
            {
                if (optionPanel == null && HasOptionPanel)
                    optionPanel = codon.AddIn.CreateObject(ClassName);
                return optionPanel;
            }
        }
    }

    /// <summary>The doozers the workbench adds to the add-in tree: Pad and OptionPanel.</summary>
    public static class WorkbenchDoozers
    {
        static bool registered;

        public static void Register()
        {
            if (registered)
                return;
            registered = true;
            AddInTree.Doozers["Pad"] = new PadDoozer();
            AddInTree.Doozers["OptionPanel"] = new OptionPanelDoozer();
            // SharpDevelop registers no NcTuneCommand doozer; this stub adds it alongside Pad and
            // OptionPanel.
            AddInTree.Doozers["NcTuneCommand"] = new NcAdapter.NcTuneCommandDoozer();
        }

        sealed class PadDoozer : IDoozer
        {
            public bool HandleConditions { get { return false; } }
            public object BuildItem(BuildItemArgs args) { return new PadDescriptor(args.Codon); }
        }

        sealed class OptionPanelDoozer : IDoozer
        {
            public bool HandleConditions { get { return false; } }
            public object BuildItem(BuildItemArgs args)
            {
                return new OptionPanelDescriptor(args.Codon, args.BuildSubItems<OptionPanelDescriptor>());
            }
        }
    }
}
