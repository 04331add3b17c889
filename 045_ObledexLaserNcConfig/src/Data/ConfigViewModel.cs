/*
 * Base view model that binds its own public properties to stored configuration by reflection.
 * Properties tagged PhoenixParamAttribute are read from and written to a parameter session, and
 * properties tagged PhoenixPortAttribute are mapped to physical port paths through the IO map
 * service. Load fills the properties and then clears IsModified. Save runs only while IsModified
 * is set and only if CanSave's checks pass; it then writes both stores, clears the flag and raises
 * SavedEvent. Paths in either attribute may hold {Member} placeholders, which are resolved against
 * this instance, and derived types extend each step through the Override methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using NcConfig;
using Obledex.Laser.NcConfig.Controls;
using Obledex.Laser.NcConfig.Services;

namespace Obledex.Laser.NcConfig.Data
{
    public class ConfigViewModel : NotifyModel, ITraceable, IDisposable
    {
        public const string IsModifiedPropertyName = nameof(IsModified);

        #region 字段

        private bool isModified;
        /// <summary>
        /// This is the runtime type rather than ConfigViewModel, so the reflection in the load,
        /// save and check methods sees properties declared by derived view models.
        /// </summary>
        private readonly Type typeOfThis;
        /// <summary>
        /// Created by whichever of LoadPmtx or SavePmtx runs first, then reused for every later
        /// load and save of this instance.
        /// </summary>
        private PmtSession _session;
        private static readonly string CncName = global::NcConfig.Phoenix.Instance.AppName;

        #endregion

        #region 属性

        /// <summary>
        /// Holds pending attach info. SaveIOMap hands it to AttachInfoManager and then clears it,
        /// so it only holds entries added since the last save.
        /// </summary>
        public Dictionary<string, PortAttachInfo> AttachInfoDic { get; private set; } =
            new Dictionary<string, PortAttachInfo>();
        public string TitleName { get; set; }

        #endregion

        #region 构造函数

        public ConfigViewModel()
        {
            typeOfThis = GetType();
        }

        #endregion

        #region 修改状态

        /// <summary>
        /// 指示原始状态是否已被修改
        /// </summary>
        public bool IsModified
        {
            get => this.isModified;

            set
            {
                // An equal value returns early, so the change notifications and
                // IsModifiedChangedEvent fire only on a real transition.
                if (this.isModified == value)
                {
                    return;
                }
                this.OnPropertyChanging(ConfigViewModel.IsModifiedPropertyName);
                this.isModified = value;
                this.OnPropertyChanged(ConfigViewModel.IsModifiedPropertyName);
                IsModifiedChangedEvent?.Invoke();
            }
        }

        public event Action IsModifiedChangedEvent;
        public event Action<ConfigViewModel> SavedEvent;
        public event PreconditionCheckHandler SavePreconditionCheck;

        /// <summary>
        /// Invokes each subscribed handler separately, in subscription order, because invoking the
        /// multicast delegate directly would return only the last handler's result. The first
        /// handler that returns false has its errMsg shown in a message box and ends the check;
        /// with no subscribers the check passes.
        /// </summary>
        private bool PreconditionCheck()
        {
            var savePreconditionCheck = SavePreconditionCheck;
            if (savePreconditionCheck == null)
            {
                return true;
            }

            foreach (var @delegate in savePreconditionCheck.GetInvocationList()
                         .Cast<PreconditionCheckHandler>())
            {
                if (!@delegate(this, out var errMsg))
                {
                    System.Windows.MessageBox.Show(LS("LaserNcConfigPlus.Addin.SavePreconditionCheckFailedNew", "保存失败, 存在错误") +
                                                   ":" + errMsg, "NcConfig", System.Windows.MessageBoxButton.OK,
                        System.Windows.MessageBoxImage.Asterisk);
                    return false;
                }
            }
            return true;
        }

        #endregion

        #region 属性设置

        /// <summary>
        /// 设置属性值 <para />
        /// This changes Raise PropertyChanged but do NOT set IsModified to true.
        /// </summary>
        protected bool SetProperty<T>(ref T field, T newValue, Action<T> action,
            [CallerMemberName] string propertyName = null)
        {
            // Values equal by the default comparer return false and raise no events. Otherwise the
            // optional callback runs after PropertyChanged and receives the new value.
            if (EqualityComparer<T>.Default.Equals(field, newValue))
            {
                return false;
            }
            OnPropertyChanging(propertyName);
            field = newValue;
            OnPropertyChanged(propertyName);
            action?.Invoke(newValue);
            return true;
        }

        /// <summary>
        /// 设置属性值 <para />
        /// This changes is ViewModel internal state and should Raise PropertyChanged and IsModified to true.
        /// </summary>
        protected bool SetAndMarkIsModified<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            // IsModified is set only when the SetProperty call reports a change, so assigning the
            // same value leaves the model unmodified.
            if (!SetProperty(ref field, value, propertyName))
            {
                return false;
            }
            IsModified = true;
            return true;
        }

        #endregion

        #region 数据加载保存

        public void Load()
        {
            // Clearing the flag afterwards discards any modified mark that property setters raised
            // while stored values were written back into them.
            LoadOverride();
            IsModified = false;
        }

        protected virtual void LoadOverride()
        {
            LoadPmtx();
            LoadIOMap();
        }

        /// <summary>
        /// A failed CanSave leaves IsModified set, so the user can correct the problem and save
        /// again. SavedEvent fires only after both stores are written and the flag is cleared.
        /// </summary>
        public void Save()
        {
            if (!IsModified)
            {
                return;
            }

            if (!CanSave())
            {
                return;
            }

            SaveOverride();
            IsModified = false;
            SavedEvent?.Invoke(this);
        }

        protected virtual void SaveOverride()
        {
            SavePmtx();
            SaveIOMap();
        }

        #endregion

        #region 检查

        /// <summary>
        /// Runs the checks in order and stops at the first failure, and each failing check shows
        /// its own message box. The order is subscribed preconditions, port paths, then
        /// CanSaveOverride.
        /// </summary>
        public bool CanSave()
        {
            if (!IsModified)
            {
                return true;
            }

            if (!PreconditionCheck())
            {
                return false;
            }

            if (!CanIOMapSave())
            {
                return false;
            }

            if (!CanSaveOverride())
            {
                return false;
            }

            return true;
        }

        protected virtual bool CanSaveOverride()
        {
            // Refuses to save while ExeHelper reports the CNC process as open, naming TitleName
            // and CncName in the message.
            if (ExeHelper.IsOpenCncProcesses(false))
            {
                var msg = new StringBuilder();
                msg.Append(string.Format(Localizer.LS("LaserNcConfigPlus.Addin.FailedSaveShowWithTitleName", "未能保存{0}配置数据"), TitleName) + ": ");
                msg.Append(CncName + " " + Localizer.LS("LaserNcConfigPlus.Addin.ExeNotClosed", "未关闭"));
                System.Windows.MessageBox.Show(msg.ToString(), "NcConfig", System.Windows.MessageBoxButton.OK,
                    System.Windows.MessageBoxImage.Asterisk);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Every port property whose formatted value is non-empty must equal the formatted GPath of
        /// some port from IPhysicalPortManager. The first one that matches no port is shown and
        /// fails the check; null or empty values are skipped.
        /// </summary>
        private bool CanIOMapSave()
        {
            var portsPhysical = LaserNc.GetService<IPhysicalPortManager>().GetAll();
            var iomaps = LaserNc.GetService<ILaserIOMapInfoService>().Load(true).ToList();
            foreach (var p in typeOfThis.GetProperties())
            {
                var attr = p.GetCustomAttribute<PhoenixPortAttribute>();
                if (attr == null)
                {
                    continue;
                }

                var physicalPath = p.GetValue(this)?.ToString()?.Format();
                if (string.IsNullOrEmpty(physicalPath))
                {
                    continue;
                }

                if (!portsPhysical.Any(port => port.GPath.Format() == physicalPath))
                {
                    System.Windows.MessageBox.Show(LS("LaserNcConfigPlus.Addin.InvalidPorts", "无效端口") + ":" + physicalPath,
                        "NcConfig", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                    return false;
                }
            }
            return true;
        }

        #endregion

        #region 语言

        protected string LS(string key, string defaultValue) => Localizer.LS(key, defaultValue);

        #endregion

        #region 加载保存实现

        protected void LoadPmtx()
        {
            _session ??= LaserNc.GetService<IPmtManager>().Begin();
            foreach (var p in typeOfThis.GetProperties())
            {
                var attr = p.GetCustomAttribute<PhoenixParamAttribute>();
                if (attr == null)
                {
                    continue;
                }

                var gPath = ResolveGPathPlaceholder(attr.GPath, p.Name).Format();
                // A parameter missing from the store is seeded with the property's current value,
                // so the property keeps its in-code value.
                if (!_session.TryGet(p.PropertyType, gPath, out var value, attr.PmtFileName))
                {
                    _session.Set<object>(gPath, p.GetValue(this));
                }
                else
                {
                    // Multiple scales numeric primitives, but not bool or char. For example, a
                    // stored 0.5 with Multiple "1000" becomes 500; Convert then changes it back to
                    // the property type, rounding rather than truncating for integer types.
                    if (!string.IsNullOrEmpty(attr.Multiple) && p.PropertyType.IsPrimitive &&
                        (p.PropertyType != typeof(bool) && p.PropertyType != typeof(char)))
                    {
                        value = Convert.ChangeType(double.Parse(value.ToString()) * double.Parse(attr.Multiple),
                            p.PropertyType);
                    }
                    p.SetValue(this, value);
                }
            }
        }

        protected void LoadIOMap()
        {
            // A property with no map entry, or with an empty physical path, keeps its current
            // value.
            var iomaps = LaserNc.GetService<ILaserIOMapInfoService>().Load().ToList();
            foreach (var p in typeOfThis.GetProperties())
            {
                var attr = p.GetCustomAttribute<PhoenixPortAttribute>();
                if (attr == null)
                {
                    continue;
                }

                var gPath = ResolveGPathPlaceholder(attr.GPath, p.Name).Format();
                var map = iomaps.FirstOrDefault(x => x.LogicalGPath == gPath);
                var value = map?.PhysicalGPath?.Format();
                if (!string.IsNullOrEmpty(value))
                {
                    p.SetValue(this, value);
                }
            }
        }

        /// <summary>
        /// The lazy match ends each placeholder at its first closing brace, and "{}" gives an empty
        /// MemberName.
        /// </summary>
        private static readonly Regex GPathPlaceholderRegex = new Regex(@"\{(?<MemberName>.*?)\}", RegexOptions.Compiled);

        /// <summary>
        /// A blank name becomes ownerMemberName. Any other name is looked up as a public field and
        /// then as a public property, and its ToString is used. For example, "Axis/{}/{AxisName}"
        /// on property Speed with AxisName "X" gives "Axis/Speed/X". An unknown name throws
        /// ArgumentException.
        /// </summary>
        public string ResolveGPathPlaceholder(string gPath, string ownerMemberName)
        {
            return GPathPlaceholderRegex.Replace(gPath,
                match =>
                {
                    var memberName = match.Groups["MemberName"].Value;
                    if (string.IsNullOrWhiteSpace(memberName))
                    {
                        return ownerMemberName;
                    }

                    var field = typeOfThis.GetField(memberName);
                    if (field != null)
                    {
                        return field.GetValue(this)?.ToString();
                    }

                    var prop = typeOfThis.GetProperty(memberName);
                    if (prop != null)
                    {
                        return prop.GetValue(this)?.ToString();
                    }
                    throw new ArgumentException($"Placeholder \"{memberName}\" not exist.");
                });
        }

        protected void SavePmtx()
        {
            _session ??= LaserNc.GetService<IPmtManager>().Begin();
            foreach (var p in typeOfThis.GetProperties())
            {
                var attr = p.GetCustomAttribute<PhoenixParamAttribute>();
                if (attr == null)
                {
                    continue;
                }

                var gPath = ResolveGPathPlaceholder(attr.GPath, p.Name).Format();
                var value = p.GetValue(this);
                // Enums are stored as their int value. Scaled numerics are divided by Multiple,
                // the inverse of LoadPmtx, so 500 with Multiple "1000" is stored as the double
                // 0.5.
                switch (value)
                {
                    case Enum e:
                        value = (int) value;
                        break;
                    default:
                        if (!string.IsNullOrEmpty(attr.Multiple) && p.PropertyType.IsPrimitive && p.PropertyType != typeof(bool) && p.PropertyType != typeof(char))
                        {
                            value = double.Parse(value?.ToString()) / double.Parse(attr.Multiple);
                        }
                        break;
                }
                _session.Set(gPath, value, attr.PmtFileName);
            }
            _session.Save();
        }

        protected void SaveIOMap()
        {
            var service = LaserNc.GetService<ILaserIOMapInfoService>();
            // Starts from the full stored list, so maps for logical paths not declared on this
            // model are written back unchanged.
            var iomaps = service.Load(true).ToList();
            AttachInfoDic.ForEach(x => AttachInfoManager.AddPhysicalGPathAttachInfoPair(x.Key, x.Value));

            foreach (var p in typeOfThis.GetProperties())
            {
                var attr = p.GetCustomAttribute<PhoenixPortAttribute>();
                if (attr == null)
                {
                    continue;
                }

                var gPath = ResolveGPathPlaceholder(attr.GPath, p.Name).Format();
                var displayPath = p.GetValue(this)?.ToString()?.Format();
                var map = new LaserIOMapItem()
                {
                    PortType = attr.PortType,
                    LogicalGPath = gPath,
                    PhysicalGPath = displayPath,
                    ItemLevel = ItemLevel.Active
                };
                // Each logical path keeps a single entry: an existing map is replaced at its
                // position, otherwise the new one is appended. A null or empty property value is
                // still written as the physical path.
                var index = iomaps.FindIndex(x => x.LogicalGPath == gPath);
                if (index == -1)
                {
                    iomaps.Add(map);
                }
                else
                {
                    iomaps[index] = map;
                }
            }
            AttachInfoDic.Clear();
            service.Save(iomaps);
        }

        #endregion
        /// <summary>
        /// Does nothing here; SubConfigViewModel overrides it to unhook its event handlers.
        /// </summary>
        public virtual void Dispose()
        {
        }
    }
}
