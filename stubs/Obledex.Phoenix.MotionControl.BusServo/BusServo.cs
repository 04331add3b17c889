// Stand-in for Obledex.Phoenix.MotionControl.BusServo (controller runtime, not available): each drive (ServoServices) holds
// its CoE object dictionary in memory; its parameters are objects of that dictionary; ServoManager runs parameter actions
// (read back, factory reset) on a worker and reports their progress. Its settings (Pmts/ServoManager.pmtx as NcConfig
// writes it: AddrType, ServoIDBases and ServoIDs, one Value per axis) give the slave id of each axis slot; on load it holds
// a drive for each slot whose slave is on the bus of the opened device (#Device0), with that slave's name and object
// dictionary; at exit it writes the settings back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Obledex.Phoenix.Framework;

namespace Obledex.Phoenix.MotionControl.BusServo
{
    public enum ServoTypeCode
    {
        INVALID = 0,
        /// <summary>A CoE (CANopen over EtherCAT) drive.</summary>
        COE = 1
    }

    public enum SDO_ERRCODE
    {
        NONE = 0,
        /// <summary>The object can only be read.</summary>
        JUST_CAN_READ,
        /// <summary>The object does not exist.</summary>
        NOT_EXIST,
        /// <summary>The drive does not answer.</summary>
        SERVO_LOST
    }

    /// <summary>The bus link of a drive.</summary>
    public class ServoComm
    {
        public ServoComm(int slaveId, string servoModel)
        {
            SlaveId = slaveId;
            ServoModel = servoModel;
            BusAxisEnabled = true;
        }

        public int SlaveId { get; private set; }
        public string ServoModel { get; set; }
        public bool BusAxisEnabled { get; set; }

        public bool IsBusAxisEnabled()
        {
            return BusAxisEnabled;
        }
    }

    /// <summary>The machine axis a drive moves.</summary>
    public class ServoAxis
    {
        public ServoAxis(int index, string name)
        {
            Index = index;
            Name = name;
        }

        public int Index { get; private set; }
        public string Name { get; private set; }
    }

    /// <summary>One drive parameter: an object (Index, SubIndex) of the drive's dictionary, 4 bytes little-endian.</summary>
    public class ServoParamItem
    {
        public ServoParamItem(string idStr, string name, ushort index, byte subIndex, int min, int max, int defaultValue, string unit, bool visibility)
        {
            IDStr = idStr;
            Name = name;
            Index = index;
            SubIndex = subIndex;
            Min = min;
            Max = max;
            Default = defaultValue;
            Unit = unit;
            Visibility = visibility;
        }

        public string IDStr { get; private set; }
        public string Name { get; private set; }
        public ushort Index { get; private set; }
        public byte SubIndex { get; private set; }
        public int Min { get; private set; }
        public int Max { get; private set; }
        public int Default { get; private set; }
        public string Unit { get; private set; }

        /// <summary>A commonly used parameter (shown in the short list).</summary>
        public bool Visibility { get; private set; }

        /// <summary>The value last read from (or written to) the drive.</summary>
        public int Value { get; internal set; }
    }

    /// <summary>A drive's parameter table.</summary>
    public class ServoParam
    {
        readonly ServoServices owner;

        internal ServoParam(ServoServices owner)
        {
            this.owner = owner;
            Params = new List<ServoParamItem>();
        }

        public List<ServoParamItem> Params { get; private set; }

        /// <summary>While true the runtime keeps the values of this table read back from the drive.</summary>
        public bool Update { get; set; }

        /// <summary>Writes one parameter to the drive; false if the drive refuses it or it is out of range.</summary>
        public bool Write(int index, int value)
        {
            var item = Params[index];
            if (value < item.Min || value > item.Max)
                return false;
            if (owner.WriteSdo(item.Index, item.SubIndex, false, BitConverter.GetBytes(value), true) != SDO_ERRCODE.NONE)
                return false;
            item.Value = value;
            owner.Manager?.RaiseParamValueChanged();
            return true;
        }

        /// <summary>Reads one parameter back from the drive.</summary>
        public bool Read(int index)
        {
            var item = Params[index];
            byte[] data;
            if (owner.ReadSdo(item.Index, item.SubIndex, false, out data) != SDO_ERRCODE.NONE || data == null || data.Length < 4)
                return false;
            item.Value = BitConverter.ToInt32(data, 0);
            return true;
        }
    }

    /// <summary>One bus drive.</summary>
    public class ServoServices
    {
        readonly Dictionary<Tuple<ushort, byte>, byte[]> objects;
        readonly HashSet<Tuple<ushort, byte>> readOnly = new HashSet<Tuple<ushort, byte>>();

        public ServoServices(int slaveId, string servoModel, int axisIndex, string axisName)
            : this(slaveId, servoModel, axisIndex, axisName, new Dictionary<Tuple<ushort, byte>, byte[]>())
        {
        }

        /// <summary>A drive whose dictionary is <paramref name="objects"/> (the slave's on the bus).</summary>
        public ServoServices(int slaveId, string servoModel, int axisIndex, string axisName, Dictionary<Tuple<ushort, byte>, byte[]> objects)
        {
            this.objects = objects;
            Comm = new ServoComm(slaveId, servoModel);
            Axis = new ServoAxis(axisIndex, axisName);
            Param = new ServoParam(this);
            ServoType = ServoTypeCode.COE;
        }

        internal ServoManager Manager { get; set; }

        public ServoComm Comm { get; private set; }
        public ServoAxis Axis { get; private set; }
        public ServoParam Param { get; private set; }
        public ServoTypeCode ServoType { get; set; }

        /// <summary>The slave name the drive reports (e.g. "WSD_M3_EC").</summary>
        public string ServoModel { get { return Comm.ServoModel; } }

        public bool IsServoLost { get; set; }

        /// <summary>Servo on (enabled).</summary>
        public bool IsSVON { get; set; }

        /// <summary>Puts an object into the drive's dictionary.</summary>
        public void SetObject(ushort index, byte subIndex, byte[] value, bool isReadOnly = false)
        {
            var key = Tuple.Create(index, subIndex);
            objects[key] = (byte[])value.Clone();
            if (isReadOnly)
                readOnly.Add(key);
        }

        /// <summary>An object as the drive holds it; null if it has none.</summary>
        public byte[] GetObject(ushort index, byte subIndex)
        {
            byte[] value;
            return objects.TryGetValue(Tuple.Create(index, subIndex), out value) ? (byte[])value.Clone() : null;
        }

        /// <summary>Adds a parameter and puts its default value into the dictionary.</summary>
        public ServoParamItem AddParam(ServoParamItem item)
        {
            Param.Params.Add(item);
            SetObject(item.Index, item.SubIndex, BitConverter.GetBytes(item.Default));
            item.Value = item.Default;
            return item;
        }

        public SDO_ERRCODE ReadSdo(ushort index, byte subIndex, bool completeAccess, out byte[] data)
        {
            data = null;
            if (IsServoLost)
                return SDO_ERRCODE.SERVO_LOST;
            byte[] value;
            if (!objects.TryGetValue(Tuple.Create(index, subIndex), out value))
                return SDO_ERRCODE.NOT_EXIST;
            data = (byte[])value.Clone();
            return SDO_ERRCODE.NONE;
        }

        public SDO_ERRCODE WriteSdo(ushort index, byte subIndex, bool completeAccess, byte[] data, bool wait)
        {
            if (IsServoLost)
                return SDO_ERRCODE.SERVO_LOST;
            var key = Tuple.Create(index, subIndex);
            if (readOnly.Contains(key))
                return SDO_ERRCODE.JUST_CAN_READ;
            objects[key] = (byte[])data.Clone();
            return SDO_ERRCODE.NONE;
        }
    }

    /// <summary>
    /// The drives of the machine (the runtime's "Servos"). Excute runs a parameter action on one drive (by axis name) or on
    /// all (blank name) on a worker, then raises ParamExcuted; CalclateProgress reports the run's progress until it ends.
    /// Its slots are the machine's axes (a slot without a drive is null).
    /// </summary>
#pragma warning disable 618
    public class ServoManager : IEnumerable, ISerializableObject
#pragma warning restore 618
    {
        /// <summary>Read every parameter back from the drive.</summary>
        public const int ReadAllParam = 0;
        /// <summary>Write every parameter's factory default to the drive.</summary>
        public const int FactoryReset = 1;

        static ServoManager instance = new ServoManager();
        readonly List<ServoServices> services = new List<ServoServices>();
        readonly Dictionary<ServoServices, double> progress = new Dictionary<ServoServices, double>();
        XElement settings;

        /// <summary>One manager: the runtime registers Instance as "Servos".</summary>
        ServoManager() { }

        public static ServoManager Instance
        {
            get { return instance; }
            set { instance = value ?? new ServoManager(); }
        }

        public event Action<ServoManager, string, int> ParamExcuted;
        public event EventHandler ParamValueChanged;

        /// <summary>Time the stand-in drive takes per parameter.</summary>
        public int MsPerParam { get; set; } = 1;

        public int ServicesCount { get { return services.Count; } }

        /// <summary>The slave id of each drive slot (0 = empty).</summary>
        public int[] ServoIDs { get { return services.Select(s => s == null ? 0 : s.Comm.SlaveId).ToArray(); } }

        public ServoServices this[int index] { get { return services[index]; } }

        public ServoServices this[string axisName] { get { return services.FirstOrDefault(s => s != null && s.Axis.Name == axisName); } }

        /// <summary>The settings file's name (Pmts/ServoManager.pmtx).</summary>
        public string Name { get { return "ServoManager"; } }

        /// <summary>true: the slots become the settings' axes (&lt;ServoIDs&gt;&lt;Value&gt; per axis, 0 = none; without a
        /// file, one empty slot per machine axis); a slot holds the drive at its slave id on the opened device's bus, or
        /// null when no slave is there.</summary>
        public bool Load
        {
            set
            {
                if (!value)
                    return;
                var axes = Enumerable.Range(0, Convert.ToInt32(Framework.Phoenix.GetObject("#Axes.Length")));
                settings = PresistenceService.Load(this) as XElement ?? new XElement("Pmt", new XAttribute("Name", Name), new XElement("AddrType", 0),
                    new XElement("ServoIDBases", axes.Select(i => new XElement("Value", 0))), new XElement("ServoIDs", axes.Select(i => new XElement("Value", 0))));
                var device = Framework.Phoenix.GetObject("#Device0") as Obledex.MotionControl.Device;
                var ids = settings.Elements("ServoIDs").Elements("Value").Select(v => (int)v).ToList();
                services.Clear();
                for (int i = 0; i < ids.Count; i++)
                {
                    var slave = ids[i] == 0 || device == null ? null : device.GetSlave(ids[i]);
                    services.Add(slave == null ? null : new ServoServices(ids[i], slave.Name, i, (string)Framework.Phoenix.GetObject("#Axes[" + i + "].Name"), slave.Objects) { Manager = this });
                }
            }
        }

        /// <summary>true writes the settings as loaded (AddrType, ServoIDBases, ServoIDs) back to the settings file.</summary>
        public bool Save
        {
            set
            {
                if (value && settings != null)
                    PresistenceService.Save(this, settings);
            }
        }

        public ServoServices Add(ServoServices servo)
        {
            servo.Manager = this;
            services.Add(servo);
            return servo;
        }

        public IEnumerator GetEnumerator()
        {
            return services.GetEnumerator();
        }

        internal void RaiseParamValueChanged()
        {
            ParamValueChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Starts the action on the axis's drive (all drives when axisName is blank); false if a run is going.</summary>
        public bool Excute(string axisName, int action)
        {
            var targets = services.Where(s => s != null && (string.IsNullOrWhiteSpace(axisName) || s.Axis.Name == axisName)).ToList();
            lock (progress)
            {
                if (progress.Count > 0 || targets.Count == 0)
                    return false;
                foreach (var t in targets)
                    progress[t] = 0;
            }
            var worker = new Thread(() => Run(targets, action)) { IsBackground = true, Name = "ServoParam" };
            worker.Start();
            ParamExcuted?.Invoke(this, axisName, action);
            return true;
        }

        void Run(List<ServoServices> targets, int action)
        {
            foreach (var servo in targets)
            {
                var count = servo.Param.Params.Count;
                for (int i = 0; i < count; i++)
                {
                    if (action == FactoryReset)
                        servo.Param.Write(i, servo.Param.Params[i].Default);
                    else
                        servo.Param.Read(i);
                    if (MsPerParam > 0)
                        Thread.Sleep(MsPerParam);
                    lock (progress)
                        progress[servo] = (i + 1) * 100.0 / count;
                }
            }
            lock (progress)
                progress.Clear();
            RaiseParamValueChanged();
        }

        /// <summary>True while the run on the drive (any drive when service is null) goes on; progress in percent.</summary>
        public bool CalclateProgress(ServoServices service, int action, out double progressValue)
        {
            lock (progress)
            {
                if (progress.Count == 0)
                {
                    progressValue = 100;
                    return false;
                }
                if (service != null)
                {
                    if (!progress.TryGetValue(service, out progressValue))
                    {
                        progressValue = 100;
                        return false;
                    }
                    return true;
                }
                progressValue = progress.Values.Average();
                return true;
            }
        }
    }
}
