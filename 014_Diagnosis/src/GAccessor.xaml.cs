/*
 * Loads a tree of tagged XML nodes into LeafTrees and reports progress on a shared timer. Show
 * runs RefreshData as a background task. That task runs GCollection.Collect if the XML file is
 * missing, parses the file into LeafTree objects and adds them on the UI dispatcher. isCollecting
 * is shared with the timer handler, which shows live progress until the flag clears and then shows
 * the final path count.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.LogService;
using DataFormats = System.Windows.DataFormats;

namespace Diagnosis
{
    /// <summary>
    /// GAccessor.xaml 的交互逻辑
    /// </summary>
    public partial class GAccessor : CustomControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Captured in the constructor, which runs on the UI thread, so the background load can
        /// marshal collection updates back to that thread.
        /// </summary>
        private readonly Dispatcher _dispatcher;
        public ObservableCollection<Diagnosis.Model.LeafTree> LeafTrees { get; set; } = new ObservableCollection<Diagnosis.Model.LeafTree>();
        private string currentAccessor = string.Empty;
        /// <summary>
        /// Counts Path attributes that start with CNC.Prefix_Sharp across every GetChildren call
        /// made on this instance, and it is never reset.
        /// </summary>
        private int pathCount = 0;
        private Task loadTask;
        public GAccessor()
        {
            this._dispatcher = Dispatcher.CurrentDispatcher;
            this.DataContext = this;
            InitializeComponent();
        }

        private bool isCollecting = true;

        public string XmlPath => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, GCollection.PhoenixXml);

        public string CurrentAccessor
        {
            get { return currentAccessor; }
            set
            {
                currentAccessor = value;
                NotifyPropertyChanged(nameof(CurrentAccessor));
            }
        }

        /// <summary>
        /// Collection is re-enabled only while LeafTrees is empty. A new load starts only when no
        /// earlier task is still running, so repeated Show calls do not overlap loads.
        /// </summary>
        public override void Show()
        {
            if (LeafTrees == null || LeafTrees.Count == 0)
            {
                isCollecting = true;
            }
            if (loadTask == null || loadTask.IsCompleted)
            {
                loadTask = System.Threading.Tasks.Task.Factory.StartNew(delegate
                {
                    RefreshData();
                });
            }
            this.AddTimerTick();
        }


        public override void UnShow()
        {
            DeleteTimerTick();
        }
        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        private void RefreshData()
        {
            try
            {
                // If the file is still missing after Collect, isCollecting stays true. The next
                // Show then retries the load, and the timer keeps showing progress.
                if (!isCollecting) return;
                if (!File.Exists(XmlPath))
                {
                    GCollection.Collect();
                }
                if (File.Exists(XmlPath))
                {
                    var xmlDoc = new XmlDocument();
                    var settings = new XmlReaderSettings { IgnoreComments = true };
                    var tempTrees = new List<Diagnosis.Model.LeafTree>();
                    using (XmlReader streamreader = XmlReader.Create(XmlPath, settings))
                    {
                        xmlDoc.Load(streamreader);
                        // Top-level nodes include the XML declaration and the root element. Only
                        // nodes with a non-blank Tag attribute become trees, so a root element
                        // without Tag leaves LeafTrees empty.
                        foreach (XmlNode item in xmlDoc.ChildNodes)
                        {
                            var result = GetChildren(item);
                            if (result != null)
                            {
                                tempTrees.Add(result);
                            }
                        }
                    }
                    // Invoke blocks until the items have been added on the UI thread, so
                    // isCollecting turns false only after LeafTrees is filled. A caught exception
                    // also clears the flag, so the timer handler stops waiting.
                    _dispatcher?.Invoke(
                           new Action(() =>
                           {
                               foreach (Diagnosis.Model.LeafTree item in tempTrees)
                               {
                                   LeafTrees.Add(item);
                               }
                           }));
                    isCollecting = false;
                }
            }
            catch (Exception ex)
            {
                isCollecting = false;
                Log.Write("Inner", "寻址树收集 " + ex.Message, ex.Source);
            }
        }

        private string GetTagAttribute(XmlNode node)
        {
            if (node.Attributes != null)
            {
                foreach (XmlAttribute item in node.Attributes)
                {
                    if (item.Name == "Tag")
                    {
                        return item.Value;
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns null only for a node without a non-blank Tag. Children are checked before
        /// recursing, so a null is never added to Items. A non-blank Tag means Attributes is not
        /// null, which is what lets the loop below run without a null check.
        /// </summary>
        private Diagnosis.Model.LeafTree GetChildren(XmlNode node)
        {
            var tag = GetTagAttribute(node);
            if (string.IsNullOrWhiteSpace(tag))
            {
                return null;
            }

            var accessor = new Diagnosis.Model.LeafTree(node.Name, tag);
            foreach (XmlNode item in node.Attributes)
            {
                accessor.Attributes.Add(item.Name, item.Value);
                if (item.Name == "Path" && item.Value.StartsWith(CNC.Prefix_Sharp))
                {
                    pathCount++;
                }
            }

            foreach (XmlNode item in node.ChildNodes)
            {
                if (!string.IsNullOrWhiteSpace(GetTagAttribute(item)))
                {
                    accessor.Items.Add(GetChildren(item));
                }
            }

            return accessor;
        }

        /// <summary>
        /// Runs on each GeneralTimer tick while subscribed. Once collection ends it removes itself,
        /// so the final message stays until Show subscribes again.
        /// </summary>
        private void UpDateCurrentAccessor(object sender, EventArgs e)
        {
            if (this.isCollecting)
            {
                this.CurrentAccessor = $"正在收集: {GCollection.CurrentAccessor}";
            }
            else
            {
                this.CurrentAccessor = $"收集结束, 寻址数量 {pathCount}";
                this.DeleteTimerTick();
            }
        }

        private void AddTimerTick()
        {
            // Removing the handler before adding it keeps a single subscription when Show is
            // called repeatedly.
            Util.GeneralTimer.Instance.Tick -= UpDateCurrentAccessor;
            Util.GeneralTimer.Instance.Tick += UpDateCurrentAccessor;
        }

        private void DeleteTimerTick()
        {
            Util.GeneralTimer.Instance.Tick -= UpDateCurrentAccessor;
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            // Key state is polled rather than read from e.Key, and the event is not marked
            // handled, so the key still reaches the focused element. Ctrl+X copies exactly like
            // Ctrl+C and removes nothing.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                if (Keyboard.IsKeyDown(Key.C))
                {
                    Copy_Click(this, null);
                    return;
                }
            }
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                if (Keyboard.IsKeyDown(Key.X))
                {
                    Copy_Click(this, null);
                }
            }
        }

        private void Copy_Click(object sender, RoutedEventArgs e)
        {
            var selectedData = this.dl.SelectedItem;
            if (selectedData == null)
            {
                return;
            }
            var attri = selectedData as XmlAttribute;
            if (attri == null)
            {
                return;
            }

            // Clipboard access can throw while another process holds the clipboard. Any exception
            // is swallowed, and the copy is simply lost.
            try
            {
                Clipboard.SetData(DataFormats.Text, attri.Value.ToString());
            }
            catch
            {

            }
        }

        protected override void Dispose(bool disposing)
        {
            DeleteTimerTick();
            base.Dispose(disposing);
            GC.SuppressFinalize(this);
        }
    }
}
