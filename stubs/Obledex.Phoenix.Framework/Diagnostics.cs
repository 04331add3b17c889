// Stand-in for the Obledex.Phoenix.Framework diagnostics (controller runtime, not available): the collection of every
// object-tree path (G.GetGKeys, GCollection writing the tree as XML), the timer whose ticks are watched for
// overflows, and the exception of a member that may not be read.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;

namespace Obledex.Phoenix.Framework
{
    /// <summary>Reading a member that may not be read.</summary>
    public class GetForbidException : Exception
    {
        public GetForbidException(string path) : base(path + " may not be read")
        {
        }
    }

    /// <summary>
    /// Walks the object tree: the entries under Phoenix.G and, below registered objects, their public properties
    /// (down to <see cref="MaxDepth"/>, into the suite's own types only, each object once).
    /// </summary>
    public static class GCollection
    {
        const int MaxDepth = 4;

        /// <summary>The file (beside the application) that Collect writes the tree to.</summary>
        public static string PhoenixXml
        {
            get { return "PhoenixG.xml"; }
        }

        /// <summary>The path being collected right now (empty when no collection runs).</summary>
        public static string CurrentAccessor { get; private set; } = string.Empty;

        /// <summary>Writes the whole tree to <see cref="PhoenixXml"/>: one element per path, with Tag (its name),
        /// Path (#path), Type, CanRead, CanWrite and, for simple values, Value.</summary>
        public static void Collect()
        {
            var doc = new XmlDocument();
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "utf-8", null));
            var root = doc.CreateElement("G");
            root.SetAttribute("Tag", "G");
            root.SetAttribute("Path", Phoenix.Prefix_Sharp);
            doc.AppendChild(root);
            try
            {
                Walk(Phoenix.Root, string.Empty, 0, new HashSet<object>(ReferenceComparer.Instance), (path, name, item, depth, parent) =>
                {
                    CurrentAccessor = path;
                    var el = doc.CreateElement(XmlConvert.EncodeLocalName(name));
                    el.SetAttribute("Tag", name);
                    el.SetAttribute("Path", Phoenix.Prefix_Sharp + path);
                    el.SetAttribute("Type", item.Type == null ? string.Empty : item.Type.FullName);
                    el.SetAttribute("CanRead", item.CanRead.ToString());
                    el.SetAttribute("CanWrite", item.CanWrite.ToString());
                    if (item.Value != null && IsSimple(item.Value.GetType()))
                        el.SetAttribute("Value", Convert.ToString(item.Value, CultureInfo.InvariantCulture));
                    ((XmlElement)parent ?? root).AppendChild(el);
                    return el;
                }, null);
                doc.Save(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, PhoenixXml));
            }
            finally
            {
                CurrentAccessor = string.Empty;
            }
        }

        internal static List<string> WalkKeys()
        {
            var keys = new List<string>();
            Walk(Phoenix.Root, string.Empty, 0, new HashSet<object>(ReferenceComparer.Instance), (path, name, item, depth, parent) =>
            {
                keys.Add(path);
                return null;
            }, null);
            return keys;
        }

        internal class Item
        {
            public Type Type;
            public bool CanRead;
            public bool CanWrite;
            public object Value;
        }

        delegate object Visit(string path, string name, Item item, int depth, object parent);

        static void Walk(object owner, string prefix, int depth, HashSet<object> seen, Visit visit, object parent)
        {
            if (owner == null || depth >= MaxDepth || !seen.Add(owner))
                return;
            foreach (var entry in Members(owner))
            {
                var path = prefix.Length == 0 ? entry.Key : prefix + "." + entry.Key;
                var item = entry.Value;
                var mine = visit(path, entry.Key, item, depth, parent);
                if (item.Value is GNode || (item.Value != null && IsOwnType(item.Value.GetType())))
                    Walk(item.Value, path, depth + 1, seen, visit, mine);
            }
        }

        static IEnumerable<KeyValuePair<string, Item>> Members(object owner)
        {
            var node = owner as GNode;
            if (node != null)
            {
                foreach (var kv in node)
                    yield return new KeyValuePair<string, Item>(kv.Key, new Item { Type = kv.Value == null ? typeof(object) : kv.Value.GetType(), CanRead = true, CanWrite = true, Value = kv.Value });
                yield break;
            }
            foreach (var prop in owner.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (prop.GetIndexParameters().Length > 0)
                    continue;
                var item = new Item { Type = prop.PropertyType, CanRead = prop.GetGetMethod() != null, CanWrite = prop.GetSetMethod() != null };
                if (item.CanRead)
                {
                    try
                    {
                        item.Value = prop.GetValue(owner, null);
                    }
                    catch (Exception)
                    {
                        item.Value = null;
                    }
                }
                yield return new KeyValuePair<string, Item>(prop.Name, item);
            }
        }

        internal static bool IsSimple(Type t)
        {
            t = Nullable.GetUnderlyingType(t) ?? t;
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || t == typeof(DateTime);
        }

        /// <summary>Objects of the suite's own types are walked into; the framework library's types are not.</summary>
        static bool IsOwnType(Type t)
        {
            if (IsSimple(t) || t.IsArray || typeof(Delegate).IsAssignableFrom(t))
                return false;
            var ns = t.Namespace ?? string.Empty;
            return !(ns == "System" || ns.StartsWith("System.", StringComparison.Ordinal) || ns.StartsWith("Microsoft.", StringComparison.Ordinal)
                || ns.StartsWith("MS.", StringComparison.Ordinal) || ns == "NLua" || ns == "KeraLua");
        }

        class ReferenceComparer : IEqualityComparer<object>
        {
            public static readonly ReferenceComparer Instance = new ReferenceComparer();

            public new bool Equals(object x, object y)
            {
                return ReferenceEquals(x, y);
            }

            public int GetHashCode(object obj)
            {
                return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj);
            }
        }
    }

    /// <summary>One tick that came later than the timer's overflow time allows.</summary>
    public class TimerOverflowRecord
    {
        public DateTime Time { get; set; }

        /// <summary>The time since the tick before, in ms.</summary>
        public double Interval { get; set; }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss.fff}  {1:F1} ms", Time, Interval);
        }
    }

    /// <summary>
    /// A timer whose ticks can be watched: while IsDiagnostic is on, each tick's distance from the one before is
    /// measured, and a distance above OverflowTime (ms) is kept as an overflow record.
    /// </summary>
    public abstract class AbstractDiagnosticsTimer
    {
        readonly object diagSync = new object();
        readonly List<TimerOverflowRecord> overflows = new List<TimerOverflowRecord>();
        readonly Stopwatch watch = new Stopwatch();
        bool isDiagnostic;

        protected AbstractDiagnosticsTimer(string name, double period)
        {
            Name = name;
            Period = period;
            OverflowTime = period * 2;
        }

        public string Name { get; private set; }

        /// <summary>The period the timer is meant to keep, in ms.</summary>
        public double Period { get; private set; }

        /// <summary>The longest distance between two ticks that is not an overflow, in ms.</summary>
        public double OverflowTime { get; set; }

        public bool IsDiagnostic
        {
            get { lock (diagSync) return isDiagnostic; }
            set
            {
                lock (diagSync)
                {
                    if (value && !isDiagnostic)
                        watch.Reset();
                    isDiagnostic = value;
                }
            }
        }

        public long TickCount { get; private set; }

        /// <summary>The last distance between two ticks, in ms.</summary>
        public double LastInterval { get; private set; }

        public double MaxInterval { get; private set; }

        public double AverageInterval { get; private set; }

        public int OverflowCount
        {
            get { lock (diagSync) return overflows.Count; }
        }

        public IList<TimerOverflowRecord> GetOverflowRecords()
        {
            lock (diagSync) return overflows.ToList();
        }

        public void ResetDiagnostics()
        {
            lock (diagSync)
            {
                overflows.Clear();
                TickCount = 0;
                LastInterval = MaxInterval = AverageInterval = 0;
                watch.Reset();
            }
        }

        /// <summary>Called by the timer on each tick.</summary>
        protected void OnDiagnosticTick()
        {
            lock (diagSync)
            {
                if (!isDiagnostic)
                    return;
                if (watch.IsRunning)
                    MeasureTick(watch.Elapsed.TotalMilliseconds, DateTime.Now);
                watch.Restart();
            }
        }

        /// <summary>Books one distance between two ticks.</summary>
        protected void MeasureTick(double interval, DateTime time)
        {
            lock (diagSync)
            {
                TickCount++;
                LastInterval = interval;
                MaxInterval = Math.Max(MaxInterval, interval);
                AverageInterval += (interval - AverageInterval) / TickCount;
                if (interval > OverflowTime)
                    overflows.Add(new TimerOverflowRecord { Time = time, Interval = interval });
            }
        }
    }

    /// <summary>Watches the Tick of the runtime's major timer (or any timer that raises an event each period).</summary>
    public class TickDiagnosticsTimer : AbstractDiagnosticsTimer, IDisposable
    {
        readonly AbstractMajorTimer timer;

        public TickDiagnosticsTimer(string name, AbstractMajorTimer timer, double period) : base(name, period)
        {
            this.timer = timer;
            timer.Tick += TimerTick;
        }

        void TimerTick(object sender, EventArgs e)
        {
            OnDiagnosticTick();
        }

        public void Dispose()
        {
            timer.Tick -= TimerTick;
        }
    }
}
