/*
 * Turns an ESI XML file into per-device dict files. Choosing a file sets FilePath, which parses
 * the file through the shared _esiReader into DeviceInfos and fills the search-filtered Items
 * list. Reading DevCmbBoxItems rebuilds the list of checked device names and calls GetRxTxPDOs,
 * which fills PDODict once with Rx and Tx entry lists for each checked device and then shows the
 * current device's lists through DevCmbBoxChanged. CheckChoosenPDOCount validates those
 * selections. Finish then writes each checked device's dict, registers it in BusServoConfig.ini
 * and writes a CSV. Reset empties PDODict, so the next read of DevCmbBoxItems builds it again.
 */
using ECTTool.Pages;
using EsiToDict;
using EsiToDict.BsCfgIniLibs;
using EsiToDict.Cia402Libs;
using EsiToDict.P5xDictLibs;
using EsiToDict.UnifiedDataLayer;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop;
using NcConfig;
using NcConfig.Controls;
using NcConfig.Controls.Wizard;
using NcConfig.ConfigHelper;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ECTTool
{
    /// <summary>
    /// Several members read or change Wizard.Instance.CurrentPage, so they assume the wizard has a
    /// current page when they run.
    /// </summary>
    public class ECTToolViewModel : ViewModelBase
    {
        #region Properties

        /// <summary>
        /// 取消：在“结果页”时，显示为“关闭”
        /// </summary>
        public string CancelButtonContent
        {
            // The text depends on whether the wizard's current page is a FinishPage. Finish raises
            // the change notification after moving to that page, so the binding then reads
            // "Close".
            get
            {
                if (Wizard.Instance.CurrentPage!=null &&(Wizard.Instance.CurrentPage.Content is FinishPage))
                {
                    return SD.ResourceService.GetString("NcConfig.ECTTool.Close");
                }
                else
                {
                    return SD.ResourceService.GetString("NcConfig.ECTTool.Cancel");
                }
            }
        }

        /// <summary>
        /// Both limits start at int.MaxValue, which means no limit until GetLimitCount finds the
        /// current device in the ESI data. They always describe the device shown in the combo box,
        /// not every device.
        /// </summary>
        private int rxLimitCount = int.MaxValue;
        private int txLimitCount = int.MaxValue;

        /// <summary>
        /// ESI文件完整路径
        /// </summary>
        string filePath = string.Empty;
        public string FilePath
        {
            get { return filePath; }
            // Assigning the same path again returns here, so the same file is not reloaded.
            set
            {
                if (filePath == value)
                {
                    return;
                }
                filePath = value;
                //每次选择文件，重新解析，加载 DeviceInfos
                try
                {
                    // LoadEsi replaces _esiReader and clears SearchText before DeviceInfos is
                    // reassigned, so that first filter still runs over the previous list.
                    DeviceInfos = LoadEsi(filePath);                    
                }
                catch (EsiToDictException ex)
                {
                    string errorDetailInfo = ex.Message;
                    // A duplicated device type is reported by its DeviceType text instead of the
                    // exception message. The file name in the caption is still the failed path,
                    // because filePath was already set above.
                    if (ex is DeviceTypeDuplicationException)
                    {
                        errorDetailInfo = (ex as DeviceTypeDuplicationException).DeviceType;
                    }
                    MessageBox.Show(
                        string.Format(SD.ResourceService.GetString("NcConfig.ECTTool.EsiToDictExceptionMsg"), errorDetailInfo),
                        string.Format(SD.ResourceService.GetString("NcConfig.ECTTool.LoadingEsiToDictException"), Path.GetFileName(FilePath)),
                        MessageBoxButton.OK, MessageBoxImage.Hand);
                    // Clearing the field instead of the property avoids a second load. The
                    // notifications empty the bound path and hide the details, and Next stays
                    // disabled.
                    filePath = string.Empty;
                    Wizard.Instance.CurrentPage.CanSelectNextPage = false;
                    RaisePropertyChanged("FilePath");
                    RaisePropertyChanged("DetialVisibility");
                    return;
                }
                catch (Exception ex)
                {
                    // OK writes the path and the full exception to a log file named relative to
                    // the current working directory. Cancel skips the log, and the selection is
                    // cleared in either case.
                    if (MessageBox.Show(
                      string.Format(SD.ResourceService.GetString("NcConfig.ECTTool.LoadingException"), Path.GetFileName(FilePath)),
                      Application.Current.MainWindow.Title, MessageBoxButton.OKCancel, MessageBoxImage.Hand) == MessageBoxResult.OK)
                    {
                        File.WriteAllText("ectExcption.log", string.Format("EsiPath:{0}\r\nException:\r\n{1}", filePath, ex));
                    }                   
                    filePath = string.Empty;
                    Wizard.Instance.CurrentPage.CanSelectNextPage = false;
                    RaisePropertyChanged("FilePath");
                    RaisePropertyChanged("DetialVisibility");
                    return;
                }

                // A file that parses but yields no devices leaves Items, the page state and the
                // notifications untouched.
                if (DeviceInfos == null || DeviceInfos.Count == 0)
                {
                    return;
                }
                //加载 DeviceInfos，过滤Items
                FilterItems();
                // Next is enabled only after a non-empty device list has been loaded and filtered.
                Wizard.Instance.CurrentPage.CanSelectNextPage = true;
                RaisePropertyChanged("FilePath");
                RaisePropertyChanged("DetialVisibility");
            }
        }

        /// <summary>
        /// 下一个按钮和可选设备列表
        /// </summary>
        public Visibility DetialVisibility
        {
            get
            {
                // Any non-blank path shows the device list and the Next button. Hidden keeps their
                // layout space, unlike Collapsed.
                if (!string.IsNullOrWhiteSpace(FilePath))
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Hidden;
                }
            }
        }

        private string resultInfo = string.Empty;
        public string ResultInfo
        {
            get { return resultInfo; }
            set
            {
                if (resultInfo == value)
                {
                    return;
                }
                resultInfo = value;
                RaisePropertyChanged("ResultInfo");
            }
        }

        /// <summary>
        /// 设备选择的摘要
        /// </summary>
        public string PreviewInfo
        {
            get
            {
                // The summary walks the full DeviceInfos list, not the filtered Items, so checked
                // devices hidden by the search text still appear, each indented by four spaces.
                StringBuilder sbPreview = new StringBuilder();
                sbPreview.AppendLine(string.Format(SD.ResourceService.GetString("NcConfig.ECTTool.PreviewInfo"), FilePath));
                foreach (DeviceInfo deviceInfo in DeviceInfos)
                {
                    if (deviceInfo.IsChecked)
                    {
                        sbPreview.AppendLine("    " + deviceInfo.DisplayName);
                    }
                }
                return sbPreview.ToString();
            }
        }

        bool isShowExtendedInfomation = false;
        public bool IsShowExtendedInfomation
        {
            get { return isShowExtendedInfomation; }
            set
            {
                // The flag is pushed to every loaded device. LoadEsi also copies it into newly
                // created devices, so the setting survives loading another file.
                isShowExtendedInfomation = value;
                foreach (var deviceInfo in DeviceInfos)
                {
                    deviceInfo.IsShowExtendedInfo = isShowExtendedInfomation;
                }
            }
        }

        /// <summary>
        /// ESI文件中解析出的设备列表
        /// </summary>
        internal List<DeviceInfo> DeviceInfos { get; set; } = new List<DeviceInfo>();

        /// <summary>
        /// 按搜索文本过滤DeviceInfos后的设备列表
        /// </summary>
        public ManualObservableCollection<DeviceInfo> Items { get; } = new ManualObservableCollection<DeviceInfo>();

        public bool? DeviceSelectAll
        {
            get
            {
                // This is a tri-state value over the filtered Items only: false when the list is
                // empty or nothing is checked, true when all are checked, and null otherwise. For
                // example, 3 items with 2 checked gives null.
                if (Items.Count == 0) return false;
                int checkedCounts = 0;
                foreach (DeviceInfo item in Items)
                {
                    if (item.IsChecked) checkedCounts += 1;
                }
                if (checkedCounts == 0)
                {
                    return false;
                }
                else if (checkedCounts == Items.Count)
                {
                    return true;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                // A null from a three-state checkbox is treated as false, which unchecks every
                // visible item. Devices hidden by the filter keep their state.
                if (value == null) value = false;
                RaisePropertyChanged("DeviceSelectAll");
                foreach (DeviceInfo item in Items)
                {
                    item.IsChecked = (bool)value;
                }
            }
        }

        string searchText = string.Empty;
        public string SearchText
        {
            get { return searchText; }
            set
            {
                // There is no equality check, so every assignment filters again, including the
                // reset inside LoadEsi.
                searchText = value;
                FilterItems();
                RaisePropertyChanged("SearchText");
            }
        }

        /// <summary>
        /// Keys are the device name followed by "Rx" or "Tx", for example "X1Rx".
        /// CheckChoosenPDOCount strips the last two characters to get the device type back. The
        /// dictionary is filled only while empty, by GetRxTxPDOs.
        /// </summary>
        public Dictionary<string, ManualObservableCollection<PDOSelectionEntity>> PDODict = new Dictionary<string, ManualObservableCollection<PDOSelectionEntity>>();

        ManualObservableCollection<string> devCmbBoxItems = new ManualObservableCollection<string>();
        public ManualObservableCollection<string> DevCmbBoxItems
        {
            get
            {
                // Every read clears and refills the same collection from the checked devices. It
                // then calls GetRxTxPDOs, which may build PDODict and switches the shown PDO
                // lists, so reading this property has side effects.
                devCmbBoxItems.Clear();
                foreach (var deviceInfo in DeviceInfos)
                {
                    if (deviceInfo.IsChecked)
                    {
                        devCmbBoxItems.Add(deviceInfo.DeviceName);
                    }
                }

                GetRxTxPDOs();

                return devCmbBoxItems;
            }
        }
        /// <summary>
        /// These are set by binding and raise no notifications. CurrentDeviceName prefers the item
        /// name and falls back to the index.
        /// </summary>
        public int DevCmbBoxIndex { get; set; } = 0;
        public string DevCmbBoxItem { get; set; } = string.Empty;

        public ManualObservableCollection<PDOSelectionEntity> PDOTxItems { get; set; } = new ManualObservableCollection<PDOSelectionEntity>();
        public ManualObservableCollection<PDOSelectionEntity> PDORxItems { get; set; } = new ManualObservableCollection<PDOSelectionEntity>();        

        public bool? RxCBIsChecked
        {
            get
            {
                // The same tri-state rule is applied to the current Rx list. The count includes
                // entries marked as not enabled. For example, 5 entries with 2 checked gives null,
                // and an empty list gives false.
                int PDONum = 0, PDOCheckedNum = 0;
                foreach (PDOSelectionEntity item in PDORxItems)
                {
                    PDONum += 1;
                    if (item.IsChecked)
                    {
                        PDOCheckedNum += 1;
                    }
                }

                if (PDOCheckedNum == 0)
                {
                    return false;
                }
                else if (PDOCheckedNum == PDONum)
                {
                    return true;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                // Null becomes false. Every entry is then set, including entries whose IsEnabled
                // is false.
                if (value == null)
                {
                    value = false;
                }
                RaisePropertyChanged("RxCBIsChecked");
                foreach (PDOSelectionEntity item in PDORxItems)
                {
                    item.IsChecked = (bool)value;
                }
            }
        }
        public bool? TxCBIsChecked
        {
            get
            {
                // This mirrors RxCBIsChecked for the current Tx list.
                int PDONum = 0, PDOCheckedNum = 0;
                foreach (PDOSelectionEntity item in PDOTxItems)
                {
                    PDONum += 1;
                    if (item.IsChecked)
                    {
                        PDOCheckedNum += 1;
                    }
                }

                if (PDOCheckedNum == 0)
                {
                    return false;
                }
                else if (PDOCheckedNum == PDONum)
                {
                    return true;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                // Null becomes false, and every Tx entry is set to the result.
                if (value == null)
                {
                    value = false;
                }
                RaisePropertyChanged("TxCBIsChecked");
                foreach (PDOSelectionEntity item in PDOTxItems)
                {
                    item.IsChecked = (bool)value;
                }
            }
        }

        public string RxPdoLastCount
        {
            get
            {
                // The remaining count is the limit minus the checked entries. For example, a limit
                // of 4 with 3 checked formats "1". With 5 checked it switches to the
                // NoneSelectCount text. While the limit is still int.MaxValue, the number shown is
                // very large.
                int checkedCount = 0;
                foreach (var item in PDORxItems)
                {
                    if (item.IsChecked)
                    {
                        checkedCount++;
                    }
                }

                if (rxLimitCount >= checkedCount)
                {
                    return string.Format(SD.ResourceService.GetString("NcConfig.ECTTool.CheckPDO.LastSelectCount"),(rxLimitCount - checkedCount).ToString());
                }
                else
                {
                    return SD.ResourceService.GetString("NcConfig.ECTTool.NoneSelectCount");
                }
            }
        }
        public string TxPdoLastCount
        {
            get
            {
                // This mirrors RxPdoLastCount, using txLimitCount and the Tx list.
                int checkedCount = 0;
                foreach (var item in PDOTxItems)
                {
                    if (item.IsChecked)
                    {
                        checkedCount++;
                    }
                }

                if (txLimitCount >= checkedCount)
                {
                    return string.Format(SD.ResourceService.GetString("NcConfig.ECTTool.CheckPDO.LastSelectCount"), (txLimitCount - checkedCount).ToString());
                }
                else
                {
                    return SD.ResourceService.GetString("NcConfig.ECTTool.NoneSelectCount");
                }
            }
        }
        #endregion
        #region Commands

        ICommand browserCommand;
        public ICommand BrowserCommand
        {
            get
            {
                // The command is created on first read and then cached.
                return browserCommand ?? (browserCommand = new RelayCommand(p => BrowserExecute()));
            }
        }
        private void BrowserExecute()
        {
            // This uses the WinForms dialog. Only OK assigns FilePath, which triggers the whole
            // load, while cancelling keeps the current file.
            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog()
            {
                DefaultExt = ".xml",
                Filter = "ESI(.xml)|*.xml",
                Multiselect = false,
            };
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                FilePath = openFileDialog.FileName;
            }
        }

        ICommand devCmbBoxChangedCommand;
        public ICommand DevCmbBoxChangedCommand
        {
            get { return devCmbBoxChangedCommand ?? (devCmbBoxChangedCommand = new RelayCommand(p => DevCmbBoxChanged())); }
        }
        /// <summary>
        /// Nothing happens until GetRxTxPDOs has built the dictionary.
        /// </summary>
        private void DevCmbBoxChanged()
        {
            if (PDODict.Count == 0)
            {
                return;
            }
            // The list objects from the dictionary are shared, not copied, so checks made in the
            // UI land in the dictionary entry that CreateDict reads later. A missing key leaves
            // the previous lists in place.
            if (PDODict.TryGetValue(CurrentDeviceName() + "Tx", out var txLambda))
            {
                PDOTxItems = txLambda;
                // The property setters raise no notifications, so each swap is announced here.
                RaisePropertyChanged("PDOTxItems");
            }
            if (PDODict.TryGetValue(CurrentDeviceName() + "Rx", out var rxLambda))
            {
                PDORxItems = rxLambda;
                RaisePropertyChanged("PDORxItems");
            }

            // 设备变化则重新计算可选PDO的数量上限
            GetLimitCount();

            //当Ecat设备切换时，需要重新检测所选PDO个数对于PDO容量的关系
            PdoCountCheck(Rx_TreeView);
            // The constant names are passed so that the tri-state headers and remaining-count
            // texts are read again for the new device.
            PdoCountCheck(Tx_TreeView);
        }

        private void GetRxTxPDOs()
        {
            // With no checked device, the PDO lists are neither built nor switched.
            if (devCmbBoxItems.Count == 0)
            {
                return;
            }

            if (string.IsNullOrEmpty(DevCmbBoxItem))
            {
                // With no bound item name, the index is reset so that CurrentDeviceName falls back
                // to the first checked device.
                DevCmbBoxIndex = 0;
            }
            if (PDODict.Count == 0)
            {
                List<EsiDeviceInfo> deviceInfoArr = new List<EsiDeviceInfo>();
                if (_esiReader != null)
                {
                    deviceInfoArr = _esiReader.GetDeviceInfoArr();
                }
                foreach (var item in devCmbBoxItems)
                {
                    // Each checked name is matched against the DeviceType of the ESI devices.
                    EsiDeviceInfo esiDevInfo = deviceInfoArr.Find(t => t.DeviceType == item);
                    var tempSelectionList = new ManualObservableCollection<PDOSelectionEntity>();
                    var cisPdoCnt = 0;
                    // Every default Rx entry is listed. Entries whose index and subindex do not
                    // exist on the device stay in the list but are set to not enabled.
                    foreach (var pdoEntity in LambdaDefaultSupportedPdo.Rx)
                    {
                        var temp = new PDOSelectionEntity(pdoEntity);
                        if (!esiDevInfo.IsExistObject(pdoEntity.Index, pdoEntity.SubIndex))
                        {
                            // 标记为不可用
                            temp.IsEnabled = false;
                        }
                        else
                        {
                            cisPdoCnt += 1;
                        }
                        // 这里是要全部返回显示，用户习惯
                        tempSelectionList.Add(temp);
                    }
                    // Dictionary.Add throws ArgumentException if two checked devices share the
                    // same name.
                    PDODict.Add(item + "Rx", tempSelectionList);

                    cisPdoCnt = 0;
                    tempSelectionList = new ManualObservableCollection<PDOSelectionEntity>();
                    // The Tx list is built the same way from the default Tx entries.
                    foreach (var pdoEntity in LambdaDefaultSupportedPdo.Tx)
                    {
                        var temp = new PDOSelectionEntity(pdoEntity);
                        if (!esiDevInfo.IsExistObject(pdoEntity.Index, pdoEntity.SubIndex))
                        {
                            // 标记为不可用
                            temp.IsEnabled = false;
                        }
                        else
                        {
                            cisPdoCnt += 1;
                        }
                        // 这里是要全部返回显示，用户习惯
                        tempSelectionList.Add(temp);
                    }
                    PDODict.Add(item + "Tx", tempSelectionList);
                }
            }

            // This always ends by applying the current selection, so the first read of
            // DevCmbBoxItems also fills the shown PDO lists.
            DevCmbBoxChanged();
        }

        ICommand pdoCheckCommand;
        public ICommand PdoCheckCommand
        {
            get
            {
                // The view passes one of the two tree-view constants as the command parameter.
                return pdoCheckCommand ?? (pdoCheckCommand = new RelayCommand(p => PdoCountCheck(p)));
            }
        }
        private void PdoCountCheck(object o)
        {
            // The parameter must not be null. A string other than the two constants does nothing.
            string rxOrTx = o.ToString();
            int checkedCount = 0;
            if (rxOrTx == Rx_TreeView)
            {
                foreach (var item in PDORxItems)
                {
                    if (item.IsChecked)
                    {
                        checkedCount++;
                    }
                }
                // The tri-state header and the remaining-count text for Rx are notified so they
                // are read again.
                RaisePropertyChanged("RxCBIsChecked");
                RaisePropertyChanged("RxPdoLastCount");
            }
            else if (rxOrTx == Tx_TreeView)
            {
                foreach (var item in PDOTxItems)
                {
                    if (item.IsChecked)
                    {
                        checkedCount++;
                    }
                }
                // The same notifications are raised for the Tx side.
                RaisePropertyChanged("TxCBIsChecked");
                RaisePropertyChanged("TxPdoLastCount");
            }
        }


        /// <summary>
        /// These strings must match the command parameters sent by the view, and DevCmbBoxChanged
        /// passes them too.
        /// </summary>
        const string Rx_TreeView = "RxTreeView";
        const string Tx_TreeView = "TxTreeView";
        #endregion Commands

        /// <summary>
        /// The order matters: the export fills ResultInfo before the wizard moves on, and
        /// CancelButtonContent is notified only after the move, so its getter sees the FinishPage.
        /// </summary>
        public void Finish()
        {
            // 预览界面上执行
            StringBuilder sbMsgToPop = new StringBuilder();

            // The result text starts with the ESI file name. ExportMultDevice then appends one
            // line per step for each device.
            sbMsgToPop.AppendLine(Path.GetFileName(FilePath) + "：");
            ExportMultDevice(sbMsgToPop);

            ResultInfo = sbMsgToPop.ToString();
            //跳转到Finish完成的页面
            Wizard.Instance.ExecuteSelectNextPage(null, null);
            // 更新为关闭
            RaisePropertyChanged("CancelButtonContent");
        }


        // 供导出的一些公共功能
        const string Bus_Servo_FolderName = "BusServoConfig";
        const string Bus_Servo_FileName = "BusServoConfig.ini";
        /// <summary>
        /// A newly created ini file contains only this empty root element.
        /// </summary>
        const string Ini_Root_Str = "<configs></configs>";
        private void ExportMultDevice(StringBuilder sbMsgToPop)
        {
            // 初始化配置目录
            string busservoPath = Path.Combine(Phoenix.Instance.OEMConfigDir, Bus_Servo_FolderName);
            // The ini file and the dict files share the same folder under the OEM configuration
            // directory.
            string busservoIniFullPath = Path.Combine(busservoPath, Bus_Servo_FileName);
            // 未创建过目录前先创建空的Ini文件			
            if (!File.Exists(busservoIniFullPath))
            {
                if (!Directory.Exists(busservoPath))
                {
                    Directory.CreateDirectory(busservoPath);
                }
                // The seed text is encoded with Encoding.Default and written through AtomicWriteEx
                // only when the ini file does not exist yet.
                using (MemoryStream iniStream = new MemoryStream(Encoding.Default.GetBytes(Ini_Root_Str)))
                {
                    AtomicFileService.AtomicWriteEx(busservoIniFullPath, iniStream);
                }
            }

            // 根据设备列表判断是否需要导出
            foreach (var item in DeviceInfos.Where(x => x.IsChecked).ToList())
            {
                // A null return means the user declined to overwrite an existing dict. The device
                // is then skipped entirely, with no ini registration and no CSV.
                P5xDictCreator newDictCreator = CreateDict(item, sbMsgToPop, out string dictFullPath);
                if (newDictCreator != null)
                {
                    if (!string.IsNullOrEmpty(newDictCreator.LastWarning))
                    {
                        sbMsgToPop.AppendLine(newDictCreator.LastWarning);
                        LoggingService.Warn(newDictCreator.LastWarning);
                    }
                    // 注册到BusservoConfig.ini
                    RegisterIntoIni(busservoIniFullPath
                        , newDictCreator.UnifiedDataSet.DeviceName
                        , newDictCreator.UnifiedDataSet.VenderId
                        , newDictCreator.UnifiedDataSet.ProductCode);
                    // Registration happens before the CSV is written, so a CSV failure still
                    // leaves the device registered.
                    sbMsgToPop.AppendLine(SD.ResourceService.GetString("NcConfig.ECTTool.AlreadyRegisterIni"));
                    try
                    {
                        // 生成中间CSV
                        newDictCreator.OutputToCsv(dictFullPath);
                        sbMsgToPop.AppendLine(string.Format(SD.ResourceService.GetString("NcConfig.ECTTool.AlreadyGenerateCSV"), dictFullPath));
                    }
                    catch (IOException)
                    {
                        // Only IOException is caught and reported here. Any other exception
                        // propagates out of Finish.
                        sbMsgToPop.AppendLine(string.Format(SD.ResourceService.GetString("NcConfig.ECTTool.CantGenerateCSV"), dictFullPath));
                    }
                }
            }
        }

        // 当前选中的设备名：未绑定名称（空或null）时按索引取
        private string CurrentDeviceName()
        {
            // For example, an empty item name with index 1 and the items ["A","B"] gives "B". An
            // index out of range returns the unset item name.
            if (string.IsNullOrEmpty(DevCmbBoxItem) && DevCmbBoxIndex >= 0 && DevCmbBoxIndex < devCmbBoxItems.Count)
            {
                return devCmbBoxItems[DevCmbBoxIndex];
            }
            return DevCmbBoxItem;
        }

        // 根据当前设备的PDO容量计算可选PDO的数量上限
        public void GetLimitCount()
        {
            // Without a reader, or when the device is not found, the previous limits are kept.
            List<EsiDeviceInfo> deviceInfoArr = new List<EsiDeviceInfo>();
            if (_esiReader != null)
            {
                deviceInfoArr = _esiReader.GetDeviceInfoArr();
            }
            else
            {
                return;
            }
            string currentDeviceName = CurrentDeviceName();
            EsiDeviceInfo esiDevInfo = deviceInfoArr.Find(t => t.DeviceType == currentDeviceName);
            if (esiDevInfo == null)
            {
                return;
            }
            // Each limit is the smaller of the device capacity and the list length. For example, a
            // capacity of 8 with 12 entries gives 8, and a capacity of 16 with 12 entries gives
            // 12.
            rxLimitCount = Math.Min(esiDevInfo.GetCapacityOfRxPdo(), PDORxItems.Count);
            txLimitCount = Math.Min(esiDevInfo.GetCapacityOfTxPdo(), PDOTxItems.Count);
        }

        public void Reset()
        {
            // Setting the headers to false first unchecks the shown lists. Those lists are
            // dictionary entries, and Clear then empties those same collection objects. The limits
            // are not reset.
            TxCBIsChecked = false;
            RxCBIsChecked = false;
            PDODict?.Clear();
            PDOTxItems?.Clear();
            PDORxItems?.Clear();
        }

        // 检查各设备所选PDO个数是否为空或超出容量
        public bool CheckChoosenPDOCount()
        {
            // This check uses the limits of the device currently shown. When both are zero, the
            // user is told there is no capacity and no further checks run.
            if (rxLimitCount == 0 && txLimitCount == 0)
            {
                MessageBox.Show(SD.ResourceService.GetString("NcConfig.ECTTool.RxTxNonCapacity"), Application.Current.MainWindow.Title, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }
            StringBuilder sbErrorMsg = new StringBuilder();
            List<EsiDeviceInfo> deviceInfoArr = _esiReader?.GetDeviceInfoArr();
            // Every dictionary entry is checked, not only those of devices that are still checked.
            foreach (var pdoList in PDODict)
            {
                // The two-character "Rx" or "Tx" suffix is stripped to recover the device type.
                string deviceType = pdoList.Key.Substring(0, pdoList.Key.Length - 2);
                EsiDeviceInfo esiDevInfo = deviceInfoArr?.Find(t => t.DeviceType == deviceType);
                int checkedCount = 0;
                foreach (var item in pdoList.Value)
                {
                    if (item.IsChecked)
                    {
                        checkedCount++;
                    }
                }
                bool isRx = pdoList.Key.Substring(pdoList.Key.Length - 2) == "Rx";
                // The check compares against the raw capacity, not the limit capped by the list
                // length. For example, a capacity of 4 with 5 checked fails, and so does 0
                // checked.
                if (checkedCount == 0 || checkedCount > (isRx ? esiDevInfo.GetCapacityOfRxPdo() : esiDevInfo.GetCapacityOfTxPdo()))
                {
                    // Each failing list adds one line: the device type, an Rx or Tx label, and
                    // either "none selected" or the over-capacity text in lower case.
                    sbErrorMsg.Append(deviceType);
                    sbErrorMsg.Append(SD.ResourceService.GetString(isRx ? "NcConfig.ECTTool.RxPDOSignal" : "NcConfig.ECTTool.TxPDOSignal"));
                    if (checkedCount == 0)
                    {
                        sbErrorMsg.AppendLine(SD.ResourceService.GetString("NcConfig.ECTTool.NoneSelectedOption"));
                    }
                    else
                    {
                        sbErrorMsg.AppendLine(SD.ResourceService.GetString("NcConfig.ECTTool.NoneSelectCount").ToLower());
                    }
                }
            }
            if (sbErrorMsg.ToString().Length > 0)
            {
                MessageBox.Show(sbErrorMsg.ToString(), Application.Current.MainWindow.Title, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }
            return true;
        }

        #region LambdaPageFuncs

        // 按搜索文本过滤设备列表
        private void FilterItems()
        {
            // Notifications are turned off while the collection is rebuilt and turned back on
            // afterwards.
            Items.CanNotify = false;
            Items.Clear();
            foreach (var deviceInfo in DeviceInfos)
            {
                // The match is case-insensitive, and an empty search text matches every device.
                // Devices with IsHideType set are never listed.
                if (!deviceInfo.IsHideType && deviceInfo.DisplayName.ToLower().Contains(searchText.ToLower()))
                {
                    Items.Add(deviceInfo);
                    // This handler keeps the select-all header in step with the check changes of
                    // individual devices.
                    deviceInfo.IsCheckedChanged += CheckDeviceSelectAll;
                }
            }
            Items.CanNotify = true;
            RaisePropertyChanged("DeviceSelectAll");
        }

        private void CheckDeviceSelectAll(object sender, EventArgs e)
        {
            RaisePropertyChanged("DeviceSelectAll");
        }

        // 加载资源库的ESI文件
        EsiReader _esiReader;
        private List<DeviceInfo> LoadEsi(string path)
        {
            // A new reader replaces the shared one that GetRxTxPDOs, GetLimitCount and
            // CheckChoosenPDOCount read from. Exceptions from loading propagate to the catches in
            // the FilePath setter.
            _esiReader = new EsiReader();
            List<EsiDeviceInfo> listDeviceInfo = new List<EsiDeviceInfo>();
            List<DeviceInfo> deviceInfoArr = new List<DeviceInfo>();

            _esiReader.LoadEsi(path);
            listDeviceInfo = _esiReader.GetDeviceInfoArr();

            // 弹窗显示可能由不支持该格式导致
            if (!string.IsNullOrEmpty(_esiReader.LastWarning))
            {
                // A warning is shown but does not stop the load.
                MessageBox.Show(string.Format(SD.ResourceService.GetString("NcConfig.ECTTool.LoadingWarning"), Path.GetFileName(FilePath), _esiReader.LastWarning), Application.Current.MainWindow.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
            SearchText = string.Empty;
            deviceInfoArr.Clear();
            // Each ESI device is wrapped in a DeviceInfo that carries the current extended-info
            // setting.
            deviceInfoArr.AddRange(listDeviceInfo.Select(x => new DeviceInfo(x) { IsShowExtendedInfo = IsShowExtendedInfomation }));
            return deviceInfoArr;
        }

        // 创建支持该设备的p5x格式的码表的对象
        private P5xDictCreator CreateDict(DeviceInfo dev, StringBuilder sbMsgToPop, out string dictFullPath)
        {
            List<Cia402Item> inTxPDOs = new List<Cia402Item>();
            // Only the checked entries of this device's Tx list are passed on, looked up by name
            // plus "Tx". The Rx list below is handled the same way.
            foreach (var item in PDODict[dev.DeviceName + "Tx"])
            {
                if (item.IsChecked)
                {
                    inTxPDOs.Add(item.Item);
                }
            }
            List<Cia402Item> inRxPDOs = new List<Cia402Item>();
            foreach (var item in PDODict[dev.DeviceName + "Rx"])
            {
                if (item.IsChecked)
                {
                    inRxPDOs.Add(item.Item);
                }
            }

            // The unified data set built from the device and the chosen entries supplies the name,
            // vendor id and product code used for the dict path and the ini registration.
            var unifiedDataSet = UnifiedDataAdapter.BuildByEsiDeviceInfo(dev.Device, inTxPDOs, inRxPDOs);
            var newDictCreator = new P5xDictCreator(unifiedDataSet);
            newDictCreator.SetOutputFolder(Path.Combine(Phoenix.Instance.OEMConfigDir, Bus_Servo_FolderName));

            // The out value is set before the early return, so the caller always receives the
            // computed path.
            dictFullPath = GetDictFullPath(unifiedDataSet.DeviceName, unifiedDataSet.VenderId, unifiedDataSet.ProductCode);
            if (File.Exists(dictFullPath))
            {
                // Answering No records the refusal and returns null, so ExportMultDevice skips the
                // device.
                if (MessageBox.Show(string.Format(SD.ResourceService.GetString("NcConfig.ECTTool.ExistedCover"), dictFullPath), Application.Current.MainWindow.Title, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                {
                    sbMsgToPop.AppendLine(string.Format(SD.ResourceService.GetString("NcConfig.ECTTool.ExistedNotCover"), dictFullPath));
                    // 选择不覆盖则跳过该设备码表转换及生成
                    return null;
                }
            }
            // The path reported to the user is the one computed above, not the value of
            // outputDictPath.
            newDictCreator.OutputToDict(false, out string outputDictPath);

            sbMsgToPop.AppendLine(string.Format(SD.ResourceService.GetString("NcConfig.ECTTool.AlreadyGenerateDict"), dictFullPath));

            return newDictCreator;
        }

        private void RegisterIntoIni(string fullPath, string deviceType, uint vid, uint pid)
        {
            // This passes straight through to BusservoConfigIni, with the full ini path chosen by
            // ExportMultDevice.
            BusservoConfigIni.RegisterToIniWithFullPath(fullPath, deviceType, vid, pid);
        }

        // 暂定设计为每个设备一个dict，并将dict的完整路径写入"BusServoConfig"目录的Ini文件
        public string GetDictFullPath(string deviceType, uint vid, uint pid)
        {
            // The dict file name comes from DictHelper's name for the device type, vendor id and
            // product code, plus ".dict", placed in the same folder that CreateDict gives the
            // creator.
            return Path.Combine(Phoenix.Instance.OEMConfigDir, Bus_Servo_FolderName, DictHelper.GenerateDictName(deviceType, vid, pid) + ".dict");
        }

        #endregion
    }
}
