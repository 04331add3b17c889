/*
 * Defines a workbench view, two menu commands and a singleton view model for editing ten custom
 * alarm inputs. The view model's OnLoadData builds one AlarmItem per slot: the port name comes
 * from the Desc entries of a .mod XML file, the alarm type from machine parameters, and the port
 * mapping from the private port mappings. Save writes each slot back as three "CustomAlarm"
 * machine parameters and rewrites the XML description. Any edit to an item sets IsModified, and
 * the view relays this to the workbench as its dirty state. Every view and command goes through
 * the one shared Instance, so all open views edit the same AlarmList.
 */
namespace NcConfig
{
    using ICSharpCode.Core;
    using ICSharpCode.SharpDevelop;
    using ICSharpCode.SharpDevelop.Workbench;
    using Machine;
    using NcConfig.Controls;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows;
    
    /// <summary>
    /// 自定义报警视图
	/// </summary>
	public class CustomAlarmView : AbstractViewContentWithoutFile
	{   
        /// <summary>
        /// 视图模型
        /// </summary>
        CustomAlarmViewModel viewModel;

        /// <summary>
        /// 创建视图
        /// </summary>
        public override System.Object Control
        {
            get
            {
                // A new CustomAlarm control is built on each read of this getter, but all of them
                // bind to the same view-model singleton.
                return new CustomAlarm();
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public CustomAlarmView()
            : base()
        {
            this.SetLocalizedTitle("${res:NcConfigAddins.CustomAlarm.Set}");

            // 初始化处理类
            viewModel = CustomAlarmViewModel.Instance;


            // The view model is shared, so this handler keeps the view's dirty marker in step with
            // IsModified whichever object changed it.
            viewModel.IsModifiedChanged += (b, c) =>
            {
                this.RaiseIsDirtyChanged();
            };

        }

        /// <summary>
        /// 载入处理
        /// </summary>
        public override void Load()
        {
        }

        /// <summary>
        /// 保存处理
        /// </summary>
        public override void Save()
        {
            // Saving is delegated to the singleton, which also clears IsModified and so clears the
            // dirty state through the handler above.
            viewModel.Save();
        }
        /// <summary>
        /// 是否已修改
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                // The value is read live from the shared view model, so it stays current without a
                // local copy.
                return viewModel.IsModified;
            }
        }
 
	}
    /// <summary>
    /// Reuses an already open alarm view when there is one and creates a view only when none
    /// exists.
    /// </summary>
    class CustomAlarmItem : SimpleCommand
    {
        public override void Execute(object parameter)
        {
            // The view collection is copied with ToArray before the loop, so the loop runs over a
            // fixed snapshot of the open views.
            foreach (IViewContent view in SD.Workbench.ViewContentCollection.ToArray())
            {
                if (view is CustomAlarmView)
                {
                    view.WorkbenchWindow.SelectWindow();
                    return;
                }
            }

            // Not found, creating a new one
            SD.Workbench.ShowView(new CustomAlarmView());
        }
    }

    public class CustomAlarmCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            // Reading Instance creates the singleton on first use, with the add-in name
            // "CustomAlarm".
            CustomAlarmViewModel.Instance.DoNothing();
        }
    }

    /// <summary>
    ///  报警类型与字符串绑定转换
    /// </summary>
    public class AlarmTypeFlagConvert : System.Windows.Data.IValueConverter
    {

        /// <summary>
        /// 转换
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only the two known enum values are translated into localized text; other enum values
            // and non-enum inputs pass through unchanged.
            if (value is AlarmTypeFlag)
            {
                AlarmTypeFlag type = (AlarmTypeFlag)value;
                switch (type)
                {
                    case AlarmTypeFlag.紧停:
                        {
                            return ResourceService.GetString("NcConfigAddins.CustomAlarm.Estop");
                        }
                       
                    case AlarmTypeFlag.警告:
                        {
                            return ResourceService.GetString("NcConfigAddins.CustomAlarm.Warning");
                        }
                      
                    default:
                        {
                            return value;
                        }
                      
                }
            }
            return value;
        }

        /// <summary>
        /// 反转换
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value is returned unchanged, so this converter does not turn localized text back
            // into an enum.
            return value;
        }

    }

    /// <summary>
    /// 报警项目
    /// </summary>
    public class AlarmItem : GalaSoft.MvvmLight.ObservableObject
    {
        string portName;

        /// <summary>
        /// 端口映射
        /// </summary>
        public MappingPort PortMapping { set; get; }

        /// <summary>
        /// 端口名
        /// </summary>
        public string PortName
        {
            set
            {
                portName = value;
                // The view model subscribes to this event after loading, so every later edit of
                // the name marks the configuration as modified.
                RaisePropertyChanged(() => PortName);

            }
            get
            {
                return portName;
            }
        }

        AlarmTypeFlag alarmType;
        /// <summary>
        /// 报警类型
        /// </summary>
        public AlarmTypeFlag AlarmType
        {
            set
            {
                alarmType = value;
                // As with PortName, a change here marks the view model as modified once OnLoadData
                // has subscribed its handler.
                RaisePropertyChanged(() => AlarmType);
            }
            get
            {
                return alarmType;
            }
        }
    }

    /// <summary>
    /// 自定义信号
    /// </summary>
    public enum AlarmTypeFlag
    {
        /// <summary>
        /// 紧停
        /// </summary>
        [System.ComponentModel.Description("紧停")]
        紧停 = 0x00,
        /// <summary>
        /// 警告
        /// </summary>
        [System.ComponentModel.Description("警告")]
        警告 = 0x01
    }

    /// <summary>
    /// 自定义信号处理视图模型（数据绑定类）
    /// </summary>
    public partial class CustomAlarmViewModel : BasicAddin
    {
        /// <summary>
        /// 报警项目列表
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<AlarmItem> AlarmList { set; get; }

        /// <summary>
        /// 机床视图模型
        /// </summary>
        private MachineComponentsViewModel machineViewModel;

        /// <summary>
        /// 报警个数
        /// </summary>
        private const int ALARM_NUMBER = 10;
        /// <summary>
        /// 保存mod文件路径
        /// </summary>
        private string ModFilePath;
        /// <summary>
        /// 单例
        /// </summary>

        private static CustomAlarmViewModel instance;
        /// <summary>
        /// 单例实例
        /// </summary>
        public static CustomAlarmViewModel Instance
        {
            get
            {
                // Creation is lazy, and every later call returns the same object that the views
                // and commands share.
                if (instance == null)
                {
                    instance = new CustomAlarmViewModel("CustomAlarm");
                    return instance;
                }
                return instance;
            }
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        public override bool Save()
        {
            // Besides returning the XML, LoadModFile sets ModFilePath, which the Save call at the
            // end of this method uses to write the file back.
            System.Xml.Linq.XElement element = LoadModFile();
            // AlarmList must hold at least ALARM_NUMBER items, which OnLoadData guarantees by
            // filling all ten slots.
            for(int i=0;i< ALARM_NUMBER;i++)
            {
                AlarmItem item = AlarmList[i];
                // Parameter names are numbered from 1, so slot 0 writes "AlarmInInfo1",
                // "AlarmType1" and "AlarmOutInfo1".
                string ParamName = "AlarmInInfo" + (i + 1).ToString();
                machineViewModel.WriteParam("CustomAlarm", ParamName,item.PortName);
                string TypeName= "AlarmType" + (i + 1).ToString();
                machineViewModel.WriteParam("CustomAlarm", TypeName, (int)item.AlarmType);
                string OutInfoName = "AlarmOutInfo" + (i + 1).ToString();
                // The exit text is the localized ExitAlarm string with the port name appended
                // directly, without a separator.
                string OutInfoValue = ResourceService.GetString("NcConfigAddins.CustomAlarm.ExitAlarm") + item.PortName;
                machineViewModel.WriteParam("CustomAlarm", OutInfoName,OutInfoValue);

                string DescribeName = "Alarm" + (i + 1).ToString();
                // The port name is written into the XML description as plain text and replaces any
                // resource-key form held there.
                WriteDescribe(element,DescribeName,item.PortName);
            }
            element.Save(ModFilePath);
            base.Save();

            //写完
            IsModified = false;

            return true;
        }

        /// <summary>
        /// 撤销
        /// </summary>
        public override void Repeal()
        {
            
        }

        /// <summary>
        /// 私有映射
        /// </summary>
        public override void UpdatePrivatePortMappings()
        {
            // Handlers are detached before the reload and attached again afterwards, so no mapping
            // ends up subscribed twice.
            foreach (MappingPort item in PrivatePortMappings)
            {
                item.PropertyChanged -= MappingPortChagngedHandler;
            }

            Loadnccfg(this.Name);

            foreach (MappingPort item in PrivatePortMappings)
            {
                item.PropertyChanged += MappingPortChagngedHandler;
            }
            RaisePropertyChanged(() => PrivatePortMappings);
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        public override void OnLoadData()
        {
            System.Xml.Linq.XElement element = LoadModFile();
            // The list is a snapshot of the private mappings; it needs at least ALARM_NUMBER
            // entries, or portList[i] throws.
            List<MappingPort> portList = new List<MappingPort>(this.PrivatePortMappings.ToList());//私有信号
            AlarmList = new System.Collections.ObjectModel.ObservableCollection<AlarmItem>();
            for (int i= 0;i< ALARM_NUMBER;i++)
			{
                AlarmItem item = new AlarmItem();
                string DescribeName = "Alarm" + (i + 1).ToString();
                // PortName is set before the change handler is attached, so loading the data does
                // not mark the view model modified.
                item.PortName = ReadDescribe(element, DescribeName);

                double number=0;
                string TypeName = "AlarmType" + (i + 1).ToString();
                machineViewModel.ReadParam("CustomAlarm", TypeName, ref number);
                // The parameter is read as a double and truncated to int before the enum cast, for
                // example 1.0 becomes 警告. A value outside the enum is kept as a raw number, and
                // the converter shows it unchanged.
                item.AlarmType=(AlarmTypeFlag)(int)number;

                item.PortMapping = portList[i];//映射关系
                item.PropertyChanged += AlarmItemChangedHandler;
                AlarmList.Add(item);
            }
        }

        /// <summary>
        /// 程序集位置
        /// </summary>
        protected override string AssemblyLocation
        {
            get
            {
                return Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            }
        }
        /// <summary>
        /// 机床观察属性
        /// </summary>
        protected override void MachinePropertyChangedHandler(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// 加载Mod文件
        /// </summary>
        System.Xml.Linq.XElement LoadModFile()
        {

            // The OEM copy of the file takes priority. The boot copy is used only when the OEM
            // copy is missing, and Save then writes into the boot copy.
            ModFilePath = Path.Combine(ConfigHelper.Toc.TocService.OEMDir, @"CustomAlarm\CustomAlarm.mod");
            if (!File.Exists(ModFilePath))
            {
                ModFilePath = Path.Combine(ConfigHelper.Toc.TocService.BootDir, @"CustomAlarm\CustomAlarm.mod");
            }
            // XElement.Load throws when neither file exists, so there is no empty fallback at this
            // point.
            return System.Xml.Linq.XElement.Load(ModFilePath);
        }

        /// <summary>
        /// 读取
        /// </summary>
        string ReadDescribe(System.Xml.Linq.XElement element, string name)
        {
            if (element == null)
            {
                return "";
            }
          
            
            // Descriptions are looked up only among the direct children of the CustomAlm group.
            System.Xml.Linq.XElement elementGroup=element.Element("CustomAlm");
            if (elementGroup == null)
            {
                return "";
            }
        
            // When no entry has a matching name, the result stays an empty string.
            string info = "";
            //遍历寻找
            foreach (System.Xml.Linq.XElement item in elementGroup.Elements())
            {
                //同名
                if (item.Attribute("Name").Value == name)
                {
                    info = item.Element("Attrs").Element("Desc").Value;
                    // Accepts a value of the form "{ui:LS key,default}". Group 1 takes the text up
                    // to the last comma, for example "key", and that key is resolved through
                    // ResourceService.
                    string pattern = @" *{ *ui: *LS *([\S\s]*),([\s\S]*) *}";
                    System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(info, pattern);
                    if (!m.Success)
                    {
                        // When the pattern does not match, the raw Desc text is returned. Text
                        // written by WriteDescribe, such as a plain port name, is therefore read
                        // back as it was saved.
                        break;
                    }

                    info = ResourceService.GetString(m.Groups[1].Value);
                    break;
                }
            }
            return info;
        }

        /// <summary>
        /// 写入
        /// </summary>
        void WriteDescribe(System.Xml.Linq.XElement element, string name, string describe)
        {
            // When the group is missing, nothing is written and the method returns quietly.
            if (element == null || element.Element("CustomAlm") == null)
            {
                return;
            }
            foreach (System.Xml.Linq.XElement item in element.Element("CustomAlm").Elements())
            {
                //同名
                if (item.Attribute("Name").Value == name)
                {
                     // Only the first entry with a matching name is updated. The new text is held
                     // in memory until Save calls element.Save.
                     item.Element("Attrs").Element("Desc").Value=describe;
                    break;
                }
            }
        }



        void AlarmItemChangedHandler(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Any property change on any alarm item sets the flag. The view observes it through
            // IsModifiedChanged and shows itself as dirty.
            this.IsModified = true;
        }
    }
}
