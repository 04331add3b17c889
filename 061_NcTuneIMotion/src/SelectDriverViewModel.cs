/*
 * Lists the devices reported by the Phoenix adapter as selectable items, and the save command
 * initializes the app service with the first checked one. The constructor hooks three events: the
 * NcTune window closing, value changes whose path mentions Device0.Estop, and active view changes.
 * Closing the window, or an asserted estop, tears down every hosted WinForm view and native
 * dialog, and resets the servo index, the app service and the static initFlag. GetDeviceInfo keeps
 * an existing checked selection rather than rebuilding the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ICSharpCode.SharpDevelop;
using ICSharpCode.SharpDevelop.Workbench;
using Obledex.IMotion.Data;
using Obledex.IMotion.Servo;
using Obledex.Phoenix.Framework;
using System.ComponentModel;
using Obledex.IMotion.UI;
using System.Windows;

namespace NcTune.IMotion
{
    internal class SelectDriverViewModel
    {
        public int index;

        public ObservableCollection<IMotionConfigItem> DeviceItems { get; set; } = new ObservableCollection<IMotionConfigItem>();

        public SelectDriverViewModel()
        {
            DeviceItems.Clear();
            // Removing the handler before adding it keeps a single handler attached even if the
            // view model is constructed more than once.
            GetCurWindow().Closing -= new System.ComponentModel.CancelEventHandler(ClosingMainWindow);
            GetCurWindow().Closing += new System.ComponentModel.CancelEventHandler(ClosingMainWindow);
            Phoenix.ValueChanged += Catch_DeviceEstop;

            SD.Workbench.ActiveViewContentChanged += Workbench_ActiveViewContentChanged;
        }
        private void ClosingMainWindow(object sender, System.EventArgs e)
        {
            CloseAllIMotionForm();
            SD.Workbench.ActiveViewContentChanged -= Workbench_ActiveViewContentChanged;
        }
        private void Catch_DeviceEstop(object sender, EventArgs e)
        {
            if (e is Phoenix.ValueChangedEventArgs args)
            {
                // The current flag is read with a default of false, so releasing the stop leaves
                // the list and forms untouched.
                if (args.Path.Contains("Device0.Estop"))
                {
                    if (PhoenixDelegate.Get<bool>("#Device0.Estop", false))
                    {
                        DeviceItems.Clear();
                        IMotionBaseCommand.SVOnIndex.Clear();
                        CloseAllIMotionForm();
                    }
                }
            }
        }
        public void GetDeviceInfo()
        {
            // Any checked item counts as an active selection, and returning here preserves it
            // across refreshes.
            if (DeviceItems.Where(t => t.IsCheck).Count() > 0)
            {
                return;
            }
            DeviceItems.Clear();
            DeviceInfo[] deviceArr = PhoenixAdapter.Instance.GetDeviceInfos();
            if (deviceArr != null && deviceArr.Length > 0)
            {
                IMotionPlus.Shell imotionShell = new IMotionPlus.Shell();
                for (int i = 0; i < deviceArr.Length; i++)
                {
                    // Each item's Index matches its position in the adapter array, so the third
                    // device gets index 2.
                    IMotionConfigItem configItem = new IMotionConfigItem(i)
                    {
                        OriginalModel = deviceArr[i].OriginalModel,
                        Index = i,
                        DeviceInfo = deviceArr[i]
                    };
                    DeviceItems.Add(configItem);
                }
            }
        }
        private void Workbench_ActiveViewContentChanged(object sender, EventArgs e)
        {
            // The exact type check means subclasses of WinFormViewContent never become the dialog
            // owner.
            if (SD.Workbench.ActiveViewContent != null && SD.Workbench.ActiveViewContent.GetType() == typeof(WinFormViewContent))
            {
                TaskDialogEx.Owner = (SD.Workbench.ActiveViewContent as WinFormViewContent).ContentForm;
            }
        }
        private System.Windows.Input.ICommand saveIMotionConfigCommand;
        public System.Windows.Input.ICommand SaveIMotionConfigCommand
        {
            get
            {
                // The command is created on first access and then reused.
                return saveIMotionConfigCommand ?? (saveIMotionConfigCommand = new RelayCommand(SaveIMotionConfig));
            }
        }
        /// <summary>
        /// 保存IMotion配置
        /// </summary>
        /// <param name="parameter"></param>
        private void SaveIMotionConfig(object parameter)
        {
            // Teardown runs first, so a save with nothing checked leaves initFlag false and the
            // service empty.
            CloseAllIMotionForm();
            AppService.Clear();
            IMotionBaseCommand.initFlag = false;
            // Only the first checked item is initialized, because the break skips any later
            // checked items.
            foreach (IMotionConfigItem item in DeviceItems)
            {
                if (item.IsCheck)
                {
                    AppService.Initialize(item.DeviceInfo);
                    IMotionBaseCommand.initFlag = true;
                    break;
                }
            }
            //选择后自动关闭界面
            (DialogBox.Input.GetDialog(parameter as System.Windows.Media.Visual) as Window)?.Close();
        }
        /// <summary>
        /// 获取当前窗体
        /// </summary>
        /// <returns></returns>
        public static Window GetCurWindow()
        {
            // This returns the first open window whose title contains "NcTune", or null when no
            // window matches.
            IEnumerator enumerator = Application.Current.Windows.GetEnumerator();
            while (enumerator.MoveNext())
            {
                if ((enumerator.Current as Window).Title.Contains("NcTune"))
                {
                    return enumerator.Current as Window;
                }
            }
            return null;
        }
        public void CloseAllIMotionForm()
        {
            foreach (IViewContent item in SD.Workbench.ViewContentCollection)
            {
                // Only views of exactly this type are closed, first the hosted form and then its
                // workbench window.
                if (item.GetType() == typeof(WinFormViewContent))
                {
                    (item as WinFormViewContent).Close();
                    item?.WorkbenchWindow?.CloseWindow(true);
                }
            }
            //关闭从纯原生IMotion的工作台窗体
            foreach (var item in CommandHelper.DialogFormDic.Values)
            {
                // Each native dialog is disposed, and the dictionary is then cleared so that it
                // holds no disposed forms.
                item?.Dispose();
            }
            CommandHelper.DialogFormDic.Clear();
            IMotionBaseCommand.SetServoEnableState(true);
            IMotionBaseCommand.SVOnIndex.Clear();
            AppService.Clear();
            IMotionBaseCommand.initFlag = false;
        }
    }
}
