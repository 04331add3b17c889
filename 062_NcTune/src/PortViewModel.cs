/*
 * Supplies the port view with a filtered list of bit ports and the actions applied to them. The
 * list is filled on a background task that creates entities for all input ports, then all output
 * ports, posting each addition and a final view refresh to the owner window's dispatcher.
 * Terminate makes pending posts skip their work, and UninitiatePortCollection waits for the task
 * and empties the list. Test, polarity and sampling actions are write-only properties acting on
 * SelectedItems, which UpdateSelectedItems replaces from the view's selection.
 */
using ICSharpCode.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using Obledex.Phoenix.DeviceManager;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.LogService;

namespace NcTune
{
    /// <summary>
    /// Converts a value to its logarithm, using the converter parameter as the base, and converts
    /// back by raising the parameter to the value; with parameter 2, value 8 becomes 3, and 3
    /// converts back to 8. A null or non-numeric value or parameter gives NaN, and parse failures
    /// also log a warning.
    /// </summary>
    [ValueConversion(typeof(object), typeof(double))]
    public class BackPowerCalculationConvert : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)//b是底数，a是真数
        {
            if (value == null)
            {
                return double.NaN;
            }
            if (parameter == null)
            {
                return double.NaN;
            }

            double b;
            if (!double.TryParse(parameter.ToString(), out b))
            {
                Log.Warning("PowerClculationConvert：ConvertParameter 值数据不正确！应为double类型！");
                return double.NaN;
            }

            double a;
            if (!double.TryParse(value.ToString(), out a))
            {
                Log.Warning("PowerClculationConvert：Value 值数据不正确！应为double类型！");
                return double.NaN;
            }
            return Math.Log(a, b);
        }

        /// <summary>
        /// 把采样周期转成 访问速率
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (parameter == null)
            {
                Log.Warning("PowerClculationConvert：底数为null, 请检查！设置底数是ConvertParameter！");
                return double.NaN;
            }
            if (value == null)
            {
                return double.NaN;
            }

            double b;
            if (!double.TryParse(parameter.ToString(), out b))
            {
                Log.Warning("PowerClculationConvert：ConvertParameter 值数据不正确！应为double类型！");
                return double.NaN;
            }

            double a;
            if (!double.TryParse(value.ToString(), out a))
            {
                Log.Warning("PowerClculationConvert：Value 值数据不正确！应为double类型！");
                return double.NaN;
            }

            return Math.Pow(b, a);
        }
    }

    public class PortViewModel : INotifyPropertyChanged
    {
        public List<PortEntity> PortCollection { get; private set; }

        public PortViewModel()
        {
            // The manager is looked up by name once; all port entities are built from its input
            // and output port dictionaries.
            portManager = PhoenixDelegate.Get<BitPortManager>(Phoenix.Prefix_Sharp + "BitPortManager", null);
            PortCollection = new List<PortEntity>();

            SelectedItems = new List<PortEntity>();
            TestOnCmd = new TestOnCommand(this);
            TestOffCmd = new TestOffCommand(this);
            CancelTestCmd = new CancelTestCommand(this);
            CancelTestAllCmd = new CancelTestAllCommand(this);
            ExchangePolarityCmd = new ExchangePolarityCommand(this);
            UpdateSampleCmd = new UpdateSampleCommand(this);
            Initialization();
        }

        public Window OwnerWindow { get; set; }

        public bool IsFilter { set; get; } = true;//false:表示不过滤显示，没有引脚的也显示出来

        /// <summary>
        /// 初始化
        /// </summary>        
        void Initialization()
        {
            // PortCollection is a plain List without collection change notification, so items
            // added to it appear in this view only after Refresh is called.
            PortViewSource = CollectionViewSource.GetDefaultView(PortCollection);
            PortViewSource.Filter = PredicateFilter;
        }

        /// <summary>
        /// 筛选组建。有需要的才显示(无邮编的默认不显示，你可以遍历过滤下，直接调用全部添加，提高速度忽略使用本方法的遍历过滤)
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        bool PredicateFilter(object item)
        {
            // With filtering on, only entities that have at least one mapping port pass; with it
            // off, every item passes.
            if (!IsFilter)
            {
                return true;
            }

            PortEntity temp = (PortEntity)item;
            if (temp == null)
            {
                return false;
            }
            if (string.IsNullOrEmpty(temp.MappingPortString))
            {
                return false;
            }
            return true;
        }

        public bool IsShowAll
        {
            get
            {
                return !IsFilter;
            }
            set
            {
                // The flip happens only when the requested state differs: with IsFilter true,
                // setting IsShowAll to true finds IsFilter equal to value, turns filtering off and
                // refreshes the view. The notification is raised in both cases.
                if (IsFilter == value)
                {
                    IsFilter = !value;
                    PortViewSource.Refresh();
                }
                NotifyPropertyChanged("IsShowAll");
            }
        }

        Task loadTask;
        bool isStop = false;
        bool isInitialize = false;
        /// <summary>
        /// 初始化引脚集合
        /// </summary>
        public void InititePortCollection()
        {
            // A call is ignored once an earlier load has completed, until UninitiatePortCollection
            // resets the flag.
            if (isInitialize)
                return;

            isStop = false;
            // Entities are created off the UI thread, but each addition is marshalled to the owner
            // window's dispatcher because PortCollection and its view belong to that thread. If
            // OwnerWindow is null, nothing is added. Each queued action checks isStop when it
            // runs, so additions still queued when Terminate is called are dropped.
            loadTask = Task.Factory.StartNew(() =>
            {
                foreach (var item in portManager.InBitPorts.Values)
                {
                    PortEntity inItem = new PortEntity(item);
                    OwnerWindow?.Dispatcher.InvokeAsync(() =>
                    {
                        if (isStop) return;
                        PortCollection.Add(inItem);
                    });
                }

                foreach (var item in portManager.OutBitPorts.Values)
                {
                    PortEntity outItem = new PortEntity(item);
                    OwnerWindow?.Dispatcher.InvokeAsync(() =>
                    {
                        if (isStop) return;
                        PortCollection.Add(outItem);
                    });
                }
                // Queued after every addition, so it runs last and makes the view show all the
                // added items with the filter applied.
                OwnerWindow?.Dispatcher.InvokeAsync(() =>
                {
                    if (isStop) return;
                    PortViewSource.Refresh();
                });
                isInitialize = true;
            });
        }

        /// <summary>
        /// Only raises the stop flag; it neither waits for nor cancels the task, so window closing
        /// can skip queued UI work without blocking.
        /// </summary>
        public void Terminate()
        {
            isStop = true;
        }

        /// <summary>
        /// Waits until the loader has created and queued every item, then sets the stop flag so any
        /// still-queued additions skip, and clears the list so a later InititePortCollection starts
        /// from empty.
        /// </summary>
        public void UninitiatePortCollection()
        {
            if (loadTask != null)
            {
                loadTask.Wait();
                loadTask = null;
            }
            isStop = true;
            isInitialize = false;
            PortCollection.Clear();
        }

        public ICollectionView PortViewSource { set; get; }

        public List<PortEntity> SelectedItems { get; set; }

        public bool TestOn
        {
            set
            {
                // With no selection, a warning is logged and nothing changes; the other selection
                // actions use the same guard.
                if (SelectedItems.Count == 0)
                {
                    Log.Warning(ResourceService.GetString("NcTune.Port.Unselected"));
                    return;
                }
                foreach (var item in SelectedItems)
                {
                    item.Test = true;
                }
            }
        }

        public bool TestOff
        {
            set
            {
                if (SelectedItems.Count == 0)
                {
                    Log.Warning(ResourceService.GetString("NcTune.Port.Unselected"));
                    return;
                }

                foreach (var item in SelectedItems)
                {
                    item.Test = false;
                }
            }
        }

        public bool CancelTest
        {
            set
            {
                if (SelectedItems.Count == 0)
                {
                    Log.Warning(ResourceService.GetString("NcTune.Port.Unselected"));
                    return;
                }

                // Assigning null clears the test state that TestOn and TestOff set.
                foreach (var item in SelectedItems)
                {
                    item.Test = null;
                }
            }
        }

        public bool CancelTestAll
        {
            set
            {
                // Acts on every loaded entity, including those hidden by the filter, regardless of
                // selection.
                foreach (var item in PortCollection)
                {
                    item.Test = null;
                }
            }
        }

        public bool ExchangePolarity
        {
            set
            {
                if (SelectedItems.Count == 0)
                {
                    Log.Warning(ResourceService.GetString("NcTune.Port.Unselected"));
                    return;
                }

                // Ports that cannot change polarity are skipped without a message; the rest are
                // exchanged and flagged as modified.
                foreach (var item in SelectedItems)
                {
                    if (item.CansetPolarity)
                    {
                        item.Polarity = true;
                        item.IsModify = true;
                    }
                }
            }
        }

        public bool UpdateSampleInfo
        {
            set
            {
                if (SelectedItems.Count == 0)
                {
                    Log.Warning(ResourceService.GetString("NcTune.Port.Select"));
                    return;
                }

                // Only the first selected entity is edited; if it is an output port, a warning is
                // logged and no dialog opens.
                if (SelectedItems[0].IsOutBitPort)
                {
                    Log.Warning(ResourceService.GetString("NcTune.Port.Select"));
                    return;
                }

                // The dialog starts with the port's current values, which are written back only
                // when it closes with a true result.
                SetBitPortWaveFilterWindow window = new SetBitPortWaveFilterWindow();
                window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                window.SampleInterval = SelectedItems[0].SampleInterval;
                window.IsEnableFilter = SelectedItems[0].IsFilter;
                window.ShowInTaskbar = false;
                if (window.ShowDialog().GetValueOrDefault())
                {
                    SelectedItems[0].IsFilter = window.IsEnableFilter;
                    SelectedItems[0].SampleInterval = window.SampleInterval;
                }
            }
        }

        BitPortManager portManager;

        public event PropertyChangedEventHandler PropertyChanged;

        void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public ICommand TestOnCmd { get; private set; }
        public ICommand TestOffCmd { get; private set; }
        public ICommand CancelTestCmd { get; private set; }
        public ICommand CancelTestAllCmd { get; private set; }
        public ICommand ExchangePolarityCmd { get; private set; }
        public ICommand UpdateSampleCmd { get; private set; }

        /// <summary>
        /// The parameter is enumerated dynamically, so it can be any enumerable, such as a
        /// control's selected items, but each element must be a PortEntity; the list is replaced,
        /// not appended to.
        /// </summary>
        public void UpdateSelectedItems(dynamic parameter)
        {
            SelectedItems.Clear();
            foreach (var item in parameter)
            {
                SelectedItems.Add(item);
            }
        }
    }
}
