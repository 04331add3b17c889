// Stand-in for ICSharpCode.SharpDevelop (SharpDevelop workbench host, not served): view contents, the documents shown in the workbench.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using ICSharpCode.Core;

namespace ICSharpCode.SharpDevelop.Workbench
{
    public interface IViewContent : IDisposable, IServiceProvider
    {
        object Control { get; }
        object InitiallyFocusedControl { get; }
        IWorkbenchWindow WorkbenchWindow { get; set; }
        string TitleName { get; }
        event EventHandler TitleNameChanged;
        string InfoTip { get; }
        IList<OpenedFile> Files { get; }
        OpenedFile PrimaryFile { get; }
        string PrimaryFileName { get; }
        bool IsDirty { get; }
        event EventHandler IsDirtyChanged;
        bool IsReadOnly { get; }
        bool IsViewOnly { get; }
        bool IsDisposed { get; }
        event EventHandler Disposed;
        void Load(OpenedFile file, Stream stream);
        void Save(OpenedFile file, Stream stream);
    }

    /// <summary>The tab that shows a view content in the workbench.</summary>
    public interface IWorkbenchWindow
    {
        string Title { get; }
        IViewContent ActiveViewContent { get; }
        void SelectWindow();
        bool CloseWindow(bool force);
    }

    public abstract class AbstractViewContent : IViewContent
    {
        readonly ObservableCollection<OpenedFile> files = new ObservableCollection<OpenedFile>();
        string titleName;
        string localizedTitle;
        IWorkbenchWindow workbenchWindow;

        protected AbstractViewContent()
        {
        }

        protected AbstractViewContent(OpenedFile file)
        {
            if (file == null)
                throw new ArgumentNullException(nameof(file));
            files.Add(file);
            file.RegisterView(this);
        }

        public abstract object Control { get; }

        public virtual object InitiallyFocusedControl
        {
            get { return null; }
        }

        public IWorkbenchWindow WorkbenchWindow
        {
            get { return workbenchWindow; }
            set
            {
                if (workbenchWindow == value)
                    return;
                workbenchWindow = value;
                OnWorkbenchWindowChanged();
            }
        }

        protected virtual void OnWorkbenchWindowChanged()
        {
        }

        /// <summary>The title; a file view without a set title shows the file's name.</summary>
        public string TitleName
        {
            get
            {
                if (titleName != null)
                    return titleName;
                var file = PrimaryFile;
                return file == null ? "[Default Title]" : Path.GetFileName(file.FileName);
            }
            set
            {
                localizedTitle = null;
                SetTitle(value);
            }
        }

        void SetTitle(string value)
        {
            if (titleName == value)
                return;
            titleName = value;
            TitleNameChanged?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler TitleNameChanged;

        /// <summary>Sets the title from text with ${res:...} tags; it is parsed again when the language changes.</summary>
        public void SetLocalizedTitle(string text)
        {
            if (localizedTitle == null)
                Core.ResourceService.LanguageChanged += OnLanguageChanged;
            localizedTitle = text;
            SetTitle(StringParser.Parse(text));
        }

        void OnLanguageChanged(object sender, EventArgs e)
        {
            if (localizedTitle != null)
                SetTitle(StringParser.Parse(localizedTitle));
        }

        public virtual string InfoTip
        {
            get { return infoTip ?? (PrimaryFile != null ? PrimaryFile.FileName : TitleName); }
        }

        string infoTip;

        /// <summary>Sets the tab's tooltip from text with ${res:...} tags.</summary>
        public void SetLocalizedInfoTip(string text)
        {
            infoTip = StringParser.Parse(text);
        }

        public IList<OpenedFile> Files
        {
            get { return files; }
        }

        public OpenedFile PrimaryFile
        {
            get { return files.FirstOrDefault(); }
        }

        public string PrimaryFileName
        {
            get { return PrimaryFile == null ? null : PrimaryFile.FileName; }
        }

        public virtual bool IsDirty
        {
            get { return files.Any(f => f.IsDirty); }
        }

        public event EventHandler IsDirtyChanged;

        protected void RaiseIsDirtyChanged()
        {
            IsDirtyChanged?.Invoke(this, EventArgs.Empty);
        }

        public virtual bool IsReadOnly
        {
            get { return false; }
        }

        public virtual bool IsViewOnly
        {
            get { return files.Count == 0; }
        }

        public virtual void Load(OpenedFile file, Stream stream)
        {
        }

        public virtual void Save(OpenedFile file, Stream stream)
        {
        }

        public bool IsDisposed { get; private set; }

        public event EventHandler Disposed;

        public virtual void Dispose()
        {
            if (IsDisposed)
                return;
            IsDisposed = true;
            if (localizedTitle != null)
                Core.ResourceService.LanguageChanged -= OnLanguageChanged;
            foreach (var file in files)
                file.UnregisterView(this);
            Disposed?.Invoke(this, EventArgs.Empty);
        }

        public virtual object GetService(Type serviceType)
        {
            var control = Control;
            if (serviceType.IsInstanceOfType(this))
                return this;
            if (control != null && serviceType.IsInstanceOfType(control))
                return control;
            return null;
        }

        public override string ToString()
        {
            return GetType().Name + " [" + TitleName + "]";
        }
    }

    /// <summary>A view content that shows no file: the workbench calls Load() when it opens and Save() when it is saved.</summary>
    public abstract class AbstractViewContentWithoutFile : AbstractViewContent
    {
        public override bool IsViewOnly
        {
            get { return false; }
        }

        public override bool IsDirty
        {
            get { return false; }
        }

        public virtual void Load()
        {
        }

        public virtual void Save()
        {
        }

        public override void Load(OpenedFile file, Stream stream)
        {
            Load();
        }

        public override void Save(OpenedFile file, Stream stream)
        {
            Save();
        }
    }

    /// <summary>A file as the workbench has it open: its name, whether it has changes, the views that show it.</summary>
    public class OpenedFile
    {
        readonly List<IViewContent> registeredViews = new List<IViewContent>();
        bool isDirty;

        /// <summary>
        /// This stub's OpenedFile can be constructed directly. In SharpDevelop the class is
        /// abstract, and opened files come from the file service.
        /// </summary>
        public OpenedFile(string fileName)
        {
            FileName = fileName;
        }

        public string FileName { get; private set; }

        public bool IsUntitled
        {
            get { return !File.Exists(FileName); }
        }

        public bool IsDirty
        {
            get { return isDirty; }
            set
            {
                if (isDirty == value)
                    return;
                isDirty = value;
                IsDirtyChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler IsDirtyChanged;

        public void MakeDirty()
        {
            IsDirty = true;
        }

        public IReadOnlyList<IViewContent> RegisteredViewContents
        {
            get { return registeredViews; }
        }

        public IViewContent CurrentView
        {
            get { return registeredViews.FirstOrDefault(); }
        }

        public void RegisterView(IViewContent view)
        {
            if (!registeredViews.Contains(view))
                registeredViews.Add(view);
        }

        public void UnregisterView(IViewContent view)
        {
            registeredViews.Remove(view);
            if (registeredViews.Count == 0)
                FileClosed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Raised when the last view showing the file is closed.</summary>
        public event EventHandler FileClosed;

        /// <summary>Registers the view and has it read the file now (an absent file gives an empty stream).</summary>
        public void ForceInitializeView(IViewContent view)
        {
            RegisterView(view);
            using (var stream = File.Exists(FileName) ? (Stream)File.OpenRead(FileName) : new MemoryStream())
                view.Load(this, stream);
        }

        /// <summary>Has each view read the file (an absent file gives an empty stream).</summary>
        public void LoadViews()
        {
            foreach (var view in registeredViews)
            {
                using (var stream = File.Exists(FileName) ? (Stream)File.OpenRead(FileName) : new MemoryStream())
                    view.Load(this, stream);
            }
        }

        /// <summary>Writes the file through its current view.</summary>
        public void SaveToDisk()
        {
            var view = CurrentView;
            if (view == null)
                return;
            using (var stream = new MemoryStream())
            {
                view.Save(this, stream);
                File.WriteAllBytes(FileName, stream.ToArray());
            }
            IsDirty = false;
        }

        public override string ToString()
        {
            return "[OpenedFile " + FileName + "]";
        }
    }

    /// <summary>Creates the view content that shows a kind of file (&lt;DisplayBinding class=""/&gt;, or named by the caller).</summary>
    public interface IDisplayBinding
    {
        bool IsPreferredBindingForFile(FileName fileName);
        bool CanCreateContentForFile(FileName fileName);
        double AutoDetectFileContent(FileName fileName, Stream fileContent, string detectedMimeType);
        IViewContent CreateContentForFile(OpenedFile file);
    }

    /// <summary>A view content that saves itself (Save / Save As) instead of having the workbench write its files.</summary>
    public interface ICustomizedCommands
    {
        bool SaveCommand();
        bool SaveAsCommand();
    }

    public interface IFileService
    {
        /// <summary>Opens the file in a view content made by the binding and shows it.</summary>
        IViewContent OpenFileWith(FileName fileName, IDisplayBinding displayBinding, bool switchToOpenedView);
        OpenedFile GetOrCreateOpenedFile(string fileName);
        OpenedFile GetOpenedFile(string fileName);
        IReadOnlyList<OpenedFile> OpenedFiles { get; }
    }

    public class FileService : IFileService
    {
        readonly Dictionary<string, OpenedFile> openedFiles = new Dictionary<string, OpenedFile>(StringComparer.OrdinalIgnoreCase);

        static string Normalize(string fileName)
        {
            return Path.GetFullPath(fileName);
        }

        public OpenedFile GetOrCreateOpenedFile(string fileName)
        {
            if (fileName == null)
                throw new ArgumentNullException(nameof(fileName));
            var key = Normalize(fileName);
            lock (openedFiles)
            {
                OpenedFile file;
                if (!openedFiles.TryGetValue(key, out file))
                {
                    file = new OpenedFile(key);
                    openedFiles.Add(key, file);
                }
                return file;
            }
        }

        public IViewContent OpenFileWith(FileName fileName, IDisplayBinding displayBinding, bool switchToOpenedView)
        {
            if (fileName == null)
                throw new ArgumentNullException(nameof(fileName));
            if (displayBinding == null)
                throw new ArgumentNullException(nameof(displayBinding));
            var file = GetOrCreateOpenedFile(fileName);
            var content = displayBinding.CreateContentForFile(file);
            if (content != null)
                SD.Workbench.ShowView(content, switchToOpenedView);
            return content;
        }

        public OpenedFile GetOpenedFile(string fileName)
        {
            lock (openedFiles)
            {
                OpenedFile file;
                openedFiles.TryGetValue(Normalize(fileName), out file);
                return file;
            }
        }

        public IReadOnlyList<OpenedFile> OpenedFiles
        {
            get { lock (openedFiles) return openedFiles.Values.ToList(); }
        }
    }
}
