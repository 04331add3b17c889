/*
 * Keeps one shared model of axis linkage for a tabbed table. The constructor records the axis
 * names and count, pads the per-axis collections to 30 slots, and subscribes to the major timer so
 * the feedback strings refresh on each tick. Callers register master and slave pairs with
 * AddDistribute, then call Init. Init turns each master axis, plus an optional double-axis tab,
 * into a tab and selects the first one. Selecting a tab shows that master's column and its slaves
 * and hides the other real axes. Dispose stops the timer updates and drops the shared instance.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.Localization;

namespace UISource.UI.DistributeTableControl
{
    /// <summary>
    /// 关于联动的数据模型
    /// </summary>
    class DistributeViewModel:NotifyPropertyChangedIMPL,IDisposable
    {
        /// <summary>
        /// 单例对象
        /// </summary>
        private static DistributeViewModel instance;

        /// <summary>
        /// The model is created on first access. After Dispose clears the field, the next access
        /// builds a new model that rereads the axis configuration.
        /// </summary>
        public static DistributeViewModel Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DistributeViewModel();
                }
                return instance;
            }
        }


        //联动映射字典
        Dictionary<int, List<int>> distributeDict = new Dictionary<int, List<int>>();
        //轴名字典
        Dictionary<int, string> axisNameDict = new Dictionary<int, string>();

        //双轴是否使能
        bool isDblEnable;
        //双轴索引值
        private int dblIndex=1;

        //总轴数
        private int axesCount;

         /// <summary>
         /// 显示在tab上的集合
         /// </summary>
        public ObservableCollection<TabItem> TabItems { get; private set; }=new ObservableCollection<TabItem>();

        /// <summary>
        /// 轴名显示集合
        /// </summary>
        public ObservableCollection<String> AxisName { get; private set; } = new ObservableCollection<String>();

        /// <summary>
        /// 实时进给反馈值集合
        /// </summary>
        public ObservableCollection<String> FeedBackValue { get; private set; } = new ObservableCollection<string>();

        /// <summary>
        ///  表格可见性集合
        /// </summary>
        public ObservableCollection<Visibility> AxisVisible { get; private set; } =new ObservableCollection<Visibility>() { Visibility.Hidden };

        /// <summary>
        /// 构造函数
        /// </summary>
        private DistributeViewModel()
        {
            //是否开启双轴
            isDblEnable = (bool)Phoenix.G.Distributes.IsEnableDbl;

            //获取双轴的轴索引值
            dblIndex = (int)Phoenix.G.Distribute.DistributeMap[0].SrcIndex;

            //获取总的轴数量
            axesCount = (int)Phoenix.G.Axes.Length;

            //将已经有的轴名添加到字典中去
            for (int i = 0; i < axesCount; i++)
            {
                axisNameDict.Add(i, (string)Phoenix.G.Axes[i].Name);

                //将可选的轴名添加到AxisName
                AxisName.Add((string)Phoenix.G.Axes[i].Name);

                //提前将前几个轴的实时进给反馈值添加到集合中
                FeedBackValue.Add("");

                AxisVisible.Add(Visibility.Hidden);
            }

            //不足30个轴默认填充为null
            for (int i = axesCount; i < 30; i++)
            {
                // When there are 30 or more axes this loop runs zero times and nothing is padded.
                AxisName.Add("null");

                FeedBackValue.Add("0.000");

                AxisVisible.Add(Visibility.Hidden);
            }

            //每个心跳点都要执行UpdateFeedBackValue
            Runtime.Instance.Application.MajorTimer.Tick += UpdateFeedBackValue;
        }


        /// <summary>
        /// 每次计时器到了执行一次，更新表格显示
        /// </summary>
        /// <param name="o"></param>
        /// <param name="e"></param>
        void UpdateFeedBackValue(object o, EventArgs e)
        {
            for (int i = 0; i < axesCount; i++)
            {
                // Only real axes are refreshed, so padded slots keep "0.000". A feedback value of
                // 12.3456 is shown as "12.346".
                FeedBackValue[i] = ((double)Phoenix.G.Axes[i].Feedback).ToString("0.000");
            }

            NotifyChanged(() => FeedBackValue);
        }

        private TabItem selectedItem;

        /// <summary>
        /// 当前选中项
        /// </summary>
        public TabItem SelectedItem
        {
            get { return selectedItem; }
            set {
                selectedItem = value;

                // Setting null only stores it and leaves visibility and CmdAxisName unchanged. Tag
                // -1 marks the double-axis tab, which shows dblIndex's group. The chosen axis must
                // be a key in the linkage map or the slave lookup throws. CmdAxisName takes the
                // first character of the name, so "X1" gives "X".
                if (selectedItem!=null)
                {
                    //当前选中的轴的索引值
                    int axisIndex = (int)selectedItem.Tag;

                    //双轴的标签
                    if (axisIndex == -1) axisIndex = dblIndex;

                    //当前选中的轴名
                    CmdAxisName = axisNameDict[axisIndex].Substring(0,1);

                    //除了选中的轴都隐藏，确保不会出现两个轴的重叠
                    for (int i = 0; i < axesCount; i++)
                    {
                        // Only indices below axesCount are reset, so padded slots stay hidden.
                        AxisVisible[i] = Visibility.Hidden;
                    }
                    
                    //显示所选轴
                    AxisVisible[axisIndex] = Visibility.Visible;
                    
                    //添加所选轴的联动轴
                    foreach (int item in distributeDict[axisIndex])
                    {
                        // Slave indices are used exactly as they were passed to AddDistribute.
                        AxisVisible[item] = Visibility.Visible;
                    }

                    NotifyChanged(() => AxisVisible);
                }
            }
        }

        private string cmdAxisName;
        /// <summary>
        /// 轴名指令属性
        /// </summary>
        public string CmdAxisName
        {
            get { return cmdAxisName; }
            set {
                // The notification is skipped when the letter is unchanged, for example when
                // moving between two tabs whose axes both start with X.
                if(cmdAxisName!=value)
                {
                    cmdAxisName = value;

                    NotifyChanged(() => CmdAxisName); 
                }
            }
        }
        

       

        /// <summary>
        /// 添加联动轴
        /// </summary>
        /// <param name="master">主轴编号</param>
        /// <param name="slave">从轴编号</param>
        public void AddDistribute(int master,int slave)
        {
            //如果字典里已经包含了主轴编号，将从轴编号加进主轴编号所在集合
            if(distributeDict.ContainsKey(master))
            {
                // Duplicates are not filtered, so adding the same pair twice lists the slave
                // twice. Visibility comes out the same either way.
                distributeDict[master].Add(slave);
            }
            else//如果没有包含主轴编号，将编号加进去
            {
                List<int> temp=new List<int>(){slave};

                distributeDict.Add(master,temp);
            }
        }

        /// <summary>
        /// 初始化tab
        /// </summary>
        public void Init()
        {
            //添加双轴tab
            if (isDblEnable)
            {
                // The header is the localized prefix plus the first letter of the double axis's
                // name. Tag -1 tells SelectedItem to use dblIndex.
                TabItems.Add(new TabItem() { Header = Localizer.LS("UI.Double", "双")+AxisName[dblIndex][0].ToString(), Tag = -1 });
            }

            //添加联动轴tab
            foreach (KeyValuePair<int, List<int>> item in distributeDict)
            {
                // If the double axis is off and no linkage was added, no tab exists and selecting
                // TabItems[0] throws.
                int masterAxis = item.Key;

                // When the double tab exists, its axis is not given a second linkage tab.
                if (!isDblEnable || masterAxis != dblIndex)
                {
                    // Init reads the map once, so AddDistribute calls made afterwards add no tabs.
                    // Calling Init again appends duplicate tabs.
                    TabItems.Add(new TabItem() { Header = Localizer.LS("UI.Multi", "多")+  AxisName[masterAxis][0].ToString(), Tag = masterAxis });
                }

            }

            //设置默认选中项
            SelectedItem = TabItems[0];
        }

        /// <summary>
        /// 销毁时注销计时器并释放单例
        /// </summary>
        public void Dispose()
        {
            Runtime.Instance.Application.MajorTimer.Tick -= UpdateFeedBackValue;
            // Clearing the field lets Instance build a fresh model. Existing references still
            // point at the disposed one, whose feedback no longer updates.
            instance = null;
        }

    }
}
