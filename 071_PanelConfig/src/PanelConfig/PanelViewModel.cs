/*
 * Keeps the panel's custom-key assignments. It gathers the assignable commands from a general XML
 * list, enabled add-ins and M-code macros into CommandList. It then creates numbered PanelButtons
 * and fills their bindings from layered Lua files, and Save writes them back to the active Lua
 * file. LoadData rebuilds all of this; the lazy singleton's constructor runs it once, and reload
 * and controller-change events run it again. Change handlers on add-ins, macros and buttons keep
 * CommandList, each command's IsUsed flag and the buttons consistent, and IsModified feeds the
 * hosting view's dirty state.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Xml;
using GalaSoft.MvvmLight;
using ICSharpCode.Core;
using LuaNet;
using Machine;
using NcConfig;
using NcConfig.Controls;

namespace PanelConfig
{
    public class PanelViewModel : ViewModel
    {
        /// <summary>
        /// Read fresh on each get, so bindings see a new link only after the PanelLinkName
        /// notification that LoadData raises at its end.
        /// </summary>
        public string PanelLinkName
        {
            get
            {
                return PanelLink.Instance.CurrentLink.ToString();
            }
        }
        public string MachineName { get; set; } = string.Empty;
        /// <summary>
        /// Only the two machine types named here set a name; any other type leaves MachineName as
        /// it was, initially empty.
        /// </summary>
        private void InitMachineName()
        {
            switch (CNC.Instance.MachineType)
            {
                case MachineType.CCD视觉定位切割机:
                    MachineName = "CCD";
                    break;
                case MachineType.激光切割机:
                    MachineName = "NcEditor";
                    break;
                default:
                    break;
            }
        }
        #region 按键数量
        /// <summary>
        /// Sets the top and bottom key counts that size PanelButtons. The two machine types checked
        /// first get 21 top keys and none below, without consulting the panel link. Otherwise the
        /// link is initialised and read: Panel300 gives 9 + 0, PANEL_i and FANUC0i give 4 + 0. Any
        /// other link leaves both counts unchanged, which on the first load means the initial 17 +
        /// 17 = 34 keys.
        /// </summary>
        private void InitPanelButtonsCount()
        {
            if (CNC.Instance.MachineType == MachineType.激光切割机 ||
                CNC.Instance.MachineType == MachineType.CCD视觉定位切割机)
            {
                PanelButtons1Count = 21;
                PanelButtons2Count = 0;
                return;
            }
            PanelLink.Instance.InitPanelLink();
            var link = PanelLink.Instance.CurrentLink;
            switch (link)
            {
                case PanelLinkType.Panel300:
                    PanelButtons1Count = 9;
                    PanelButtons2Count = 0;
                    break;
                case PanelLinkType.PANEL_i:
                case PanelLinkType.FANUC0i:
                    PanelButtons1Count = 4;
                    PanelButtons2Count = 0;
                    break;
                default:
                    break;
            }
        }
        #endregion
        #region 数据初始化
        #region 数据初始化调用的方法
        /// <summary>
        /// Rebuilds all state from scratch; sender and e are unused, so callers pass null. The
        /// order matters: counts come first because button creation and the binding range check use
        /// them. Commands come before bindings because a binding is accepted only when its name is
        /// in CommandList, and the cleanup comes last.
        /// </summary>
        internal void LoadData(object sender, EventArgs e)
        {
            #region 读取机床名称
            InitMachineName();
            #endregion
            #region 按键数量
            InitPanelButtonsCount();
            #endregion
            #region 清空数据
            // Unhooks the old buttons and empties CommandList and both key groups, so a repeated
            // load does not duplicate entries.
            PanelButtonClear();
            #endregion
            #region 读取按键功能数据
            // A blank command is always the first entry, ahead of the general, add-in and macro
            // commands.
            CommandList.Add(new PanelCommand(new Command("", "")));
            //读取通用功能数据
            foreach (var item in GenaralCommands)
            {
                CommandList.Add(new PanelCommand(item));
            }

            // Only enabled add-ins contribute commands now, but the handlers are hooked on every
            // add-in, so enabling one later adds its commands. Removing each handler before adding
            // it keeps repeated loads from stacking subscriptions.
            foreach (var item in machineViewModel.Addins)
            {
                if (item.IsEnabled)
                {
                    foreach (var cmd in item.Commands)
                    {
                        CommandList.Add(new PanelCommand(cmd));
                    }
                }
                item.PropertyChanged -= AddinEnabledChangedEventHandler;
                item.PropertyChanged += AddinEnabledChangedEventHandler;
                item.Commands.CollectionChanged -= AddinCommandsChangedEventHandler;
                item.Commands.CollectionChanged += AddinCommandsChangedEventHandler;
            }

            // Macro entries are flagged IsMCode, which Save checks; the macro's description
            // becomes the shown name and its value the real name.
            foreach (var item in MCodeConfig.MCodeManager.Instance.MCodeAdds)
            {
                var description = item.MCodeDescribe;
                var value = item.MCodeValue;
                CommandList.Add(new PanelCommand(new Command(description, value), true));
            }
            MCodeConfig.MCodeManager.Instance.MCodeAdds.CollectionChanged -= MCodeChangedEventHandler;
            MCodeConfig.MCodeManager.Instance.MCodeAdds.CollectionChanged += MCodeChangedEventHandler;
            #endregion
            #region 创建自定义按键
            // Buttons are numbered from 1 to match the K<n> keys in the Lua files; with 21 + 0
            // keys this gives indexes 1 to 21.
            for (int i = 1; i <= PanelButtonsCount; i++)
            {
                PanelButton button = new PanelButton(i, string.Empty);
                button.PropertyChanged += RealNameChangedEventHandler;
                this.PanelButtons.Add(button);
            }
            #endregion
            #region 读取Lua数据文件
            // The same file name is looked up in the default, OEM and active folders; Save writes
            // only the active one.
            defaultStubCmdPath = machineViewModel.DefaultPath + "StubCommands.zua";
            oemStubCmdPath = machineViewModel.OEMPath + "StubCommands.zua";
            activeStubCmdPath = machineViewModel.ActivePath + "StubCommands.zua";

            // Each existing file runs into one Lua state in default, OEM, active order, so a later
            // file's assignments overwrite earlier ones. loadfilepath holds the file being run, so
            // the warning names the one that failed. On failure LoadData returns with commands and
            // empty buttons built, but skips the binding pass, the cleanup, the IsModified reset
            // and the notifications.
            NLua lua = new NLua();
            string loadfilepath = "";
            try
            {


                if (File.Exists(defaultStubCmdPath))
                {
                    loadfilepath = defaultStubCmdPath;
                    lua.DoFile(defaultStubCmdPath);
                }
                if (File.Exists(oemStubCmdPath))
                {
                    loadfilepath = oemStubCmdPath;
                    lua.DoFile(oemStubCmdPath);
                }
                if (File.Exists(activeStubCmdPath))
                {
                    loadfilepath = activeStubCmdPath;
                    lua.DoFile(activeStubCmdPath);
                }
            }
            catch (Exception)
            {
                MessageBox.Show(string.Format(ResourceService.GetString("NcConfigAddins.PanelConfig.FileLoadFailed"), loadfilepath),
                    "NcConfig",
                    MessageBoxButton.OK,
                    MessageBoxImage.Warning);
                return;
            }
            // Each K<n> entry binds button n, so K3 fills PanelButtons[2]. Entries are skipped
            // when the key does not start with K or has no numeric tail, or the value is empty.
            // They are also skipped when the name is absent from CommandList or n lies outside
            // 1..PanelButtonsCount.
            var table = lua.GetTableItemsByPath("StubCommandsBinding");
            foreach (KeyValuePair<object, object> pair in table)
            {
                var key = pair.Key as string;
                var value = pair.Value as string;
                var j = 0;
                if (key[0] == 'K')
                {
                    if (int.TryParse(key.Substring(1), out j))
                    {
                        if (string.IsNullOrEmpty(value))
                        {
                            continue;
                        }
                        if (this.CommandList?.ToList()?.Find(p =>
                        {
                            return p.OwnCommand.RealName == value;
                        }) == null)
                        {
                            continue;
                        }
                        if (j >= 1 && j <= PanelButtonsCount)
                        {
                            this.PanelButtons[j - 1].RealName = value;
                        }
                    }
                }
            }
            #endregion

            #region 清除无效按键
            // Empties buttons whose name matches no command; this may set IsModified, which is
            // reset next so a fresh load reads as unchanged.
            ClearInvalidPanelButton();
            #endregion

            // The notifications make bindings re-read the key groups, which PanelButtonClear
            // nulled so that they rebuild from the new buttons.
            this.IsModified = false;
            RaisePropertyChanged("PanelButtons1");
            RaisePropertyChanged("PanelButtons2");
            RaisePropertyChanged("PanelLinkName");
        }

        public override bool IsModified
        {
            get
            {
                return isModified;
            }
            set
            {
                if (value == isModified) return;
                isModified = value;
                IsModifiedChanged?.Invoke(this, null);
            }
        }
        

        #region 命令功能描述和命令值对应列表
        /// <summary>
        /// 命令功能描述和命令值对应列表
        /// </summary>
        public ObservableCollection<PanelCommand> CommandList { get; } = new ObservableCollection<PanelCommand>();
        /// <summary>
        /// Nested wrapper around a Command for the key picker; inside this class the name resolves
        /// to it, not to the menu command of the same name in this namespace. UpdateUsedCommand
        /// maintains IsUsed, which notifies only on a real change.
        /// </summary>
        public class PanelCommand : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;

            public PanelCommand(Command cmd, bool isMCode = false)
            {
                OwnCommand = cmd;
                IsUsed = false;
                IsMCode = isMCode;
            }

            public Command OwnCommand { get; private set; }

            public bool IsMCode { get; set; }
            private bool isUsed;
            public bool IsUsed
            {
                get { return isUsed; }
                set
                {
                    if (value == isUsed) return;
                    isUsed = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged.Invoke(this, new PropertyChangedEventArgs("IsUsed"));
                    }
                }
            }
        }
        /// <summary>
        /// Matches with the == operator on Command and returns the first wrapper found, or null;
        /// the add-in handlers use it to avoid duplicates and to find entries to remove.
        /// </summary>
        private PanelCommand ContainsCommand(Command cmd)
        {
            foreach (var item in CommandList)
            {
                if (cmd == item.OwnCommand)
                {
                    return item;
                }
            }
            return null;
        }
  
        #endregion

        #region 自定义按键
        /// <summary>
        /// The top group holds the first PanelButtons1Count buttons. It is built once enough
        /// buttons exist and cached until PanelButtonClear; while too few exist it returns null and
        /// caches nothing. With 9 + 0 keys it holds buttons 1 to 9.
        /// </summary>
        public ObservableCollection<PanelButton> PanelButtons1
        {
            get
            {
                if (panelButtons1 == null && this.PanelButtons.Count >= PanelButtons1Count)
                {
                    panelButtons1 = new ObservableCollection<PanelButton>();
                    for (int i = 0; i < PanelButtons1Count; i++)
                    {
                        panelButtons1.Add(PanelButtons[i]);
                    }
                }
                return panelButtons1;
            }
        }
        /// <summary>
        /// The bottom group holds the buttons from position PanelButtons1Count up to
        /// PanelButtonsCount, with the same caching; with a bottom count of 0 it is an empty
        /// collection, not null.
        /// </summary>
        public ObservableCollection<PanelButton> PanelButtons2
        {
            get
            {
                if (panelButtons2 == null && this.PanelButtons.Count >= PanelButtonsCount)
                {
                    panelButtons2 = new ObservableCollection<PanelButton>();
                    for (int i = PanelButtons1Count; i < PanelButtonsCount; i++)
                    {
                        panelButtons2.Add(PanelButtons[i]);
                    }
                }
                return panelButtons2;
            }
        }

        public ObservableCollection<PanelButton> PanelButtons { get; } = new ObservableCollection<PanelButton>();

        public int PanelButtonsCount { get { return this.PanelButtons1Count + this.PanelButtons2Count; } }
        /// <summary>
        /// 上部自定义按键数量
        /// </summary>
        public int PanelButtons1Count { get; internal set; } = 17;
        /// <summary>
        /// 下部自定义按键数量
        /// </summary>
        public int PanelButtons2Count { get; internal set; } = 17;

        #endregion

        #region 通用功能列表
        /// <summary>
        /// 通用功能列表
        /// </summary>
        private List<Command> genaralCommands;

        /// <summary>
        /// Built on first use and cached in genaralCommands; later loads reuse the cached list
        /// without rereading either file.
        /// </summary>
        private List<Command> GenaralCommands
        {
            get
            {
                if (genaralCommands == null)
                {
                    genaralCommands = new List<Command>();

                    // GeneralCommands.xml is read from the assembly's folder, and each Item needs
                    // both a ShowName and a RealName. Any exception while reading discards
                    // everything taken from this file, leaving the list empty rather than partial.
                    string filepath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\" + "GeneralCommands.xml";
                    try
                    {
                        XmlDocument xmldoc = new XmlDocument();
                        xmldoc.XmlResolver = null;
                        xmldoc.Load(filepath);
                        XmlNode node = xmldoc["Commands"];
                        for (int i = 0; i < node.ChildNodes.Count; i++)
                        {
                            var curNode = node.ChildNodes[i];
                            if (curNode.Name == "Item")//子目录结点
                            {
                                string showName = curNode.Attributes["ShowName"]?.Value;
                                // A ShowName such as "{ui:LS Res.Key,Default}" is replaced by the
                                // resource string for group 1, here "Res.Key"; the greedy group
                                // runs up to the last comma.
                                var match = Regex.Match(showName, @" *{ *ui: *LS *([\S\s]*),([\s\S]*) *}");
                                if (match.Success)
                                {
                                    showName = ResourceService.GetString(match.Groups[1].Value);
                                }
                                string realName = curNode.Attributes["RealName"]?.Value;
                                if (!string.IsNullOrEmpty(showName)
                                    && !string.IsNullOrEmpty(realName))
                                {
                                    genaralCommands.Add(new Command(showName, realName));
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                        genaralCommands.Clear();
                    }

                    // The optional CustomCommands.xml overrides the general list. An Item whose
                    // RealName already exists removes the first such entry, and the new one is
                    // appended at the end. Show="0" removes the entry without re-adding it, so
                    // custom files can hide general commands. Errors here are ignored and keep
                    // what was merged so far.
                    string customCmdPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\" + "CustomCommands.xml";
                    if (File.Exists(customCmdPath))
                    {
                        try
                        {
                            XmlDocument xmldoc = new XmlDocument();
                            xmldoc.XmlResolver = null;
                            xmldoc.Load(customCmdPath);
                            XmlNode node = xmldoc["Commands"];
                            for (int i = 0; i < node.ChildNodes.Count; i++)
                            {
                                var curNode = node.ChildNodes[i];
                                if (curNode.Name == "Item")//子目录结点
                                {
                                    string showName = curNode.Attributes["ShowName"]?.Value;
                                    var match = Regex.Match(showName, @" *{ *ui: *LS *([\S\s]*),([\s\S]*) *}");
                                    if (match.Success)
                                    {
                                        showName = ResourceService.GetString(match.Groups[1].Value);
                                    }
                                    string realName = curNode.Attributes["RealName"]?.Value;
                                    var show = curNode.Attributes["Show"]?.Value;
                                    if (string.IsNullOrEmpty(showName) || string.IsNullOrEmpty(realName))
                                    {
                                        continue;
                                    }
                                    if (this.genaralCommands.Exists(x => x.RealName == realName))
                                    {
                                        this.genaralCommands.Remove(this.genaralCommands.Find(x => x.RealName == realName));
                                    }
                                    if (show != "0")
                                    {
                                        genaralCommands.Add(new Command(showName, realName));
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }

                }
                return genaralCommands;
            }

        }
        #endregion
        /// <summary>
        /// 按键实名改变的事件响应
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RealNameChangedEventHandler(object sender, PropertyChangedEventArgs e)
        {
            // Runs for any property change of a button. Duplicates are cleared before the used
            // flags are updated, so the flags reflect the buttons after the duplicates are
            // emptied.
            IsModified = true;
            ClearSameFunctionButton((sender as PanelButton));
            UpdateUsedCommand((sender as PanelButton));
        }
        /// <summary>
        /// 清空面板按键功能
        /// </summary>
        private void PanelButtonClear()
        {
            foreach (var item in this.PanelButtons)
            {
                item.PropertyChanged -= RealNameChangedEventHandler;
            }
            this.CommandList.Clear();
            this.PanelButtons.Clear();
            if (panelButtons1 != null)
            {
                panelButtons1.Clear();
                panelButtons1 = null;
            }
            if (panelButtons2 != null)
            {
                panelButtons2.Clear();
                panelButtons2 = null;
            }
        }
        /// <summary>
        /// 清除相同功能的按键
        /// </summary>
        /// <param name="changedButton"></param>
        private void ClearSameFunctionButton(PanelButton changedButton)
        {
            #region 清除相同功能的按键
            // An empty name never counts as a duplicate, so any number of buttons may be empty,
            // and a cleared duplicate's own change, if reported, returns here at once.
            if (changedButton.RealName == string.Empty)
            {
                return;
            }
            // Uniqueness holds per group only. Index is 1-based, so with 17 top keys index 17
            // checks the top group and 18 the bottom one, and a command may sit once in each
            // group.
            var buttons = changedButton.Index <= PanelButtons1Count ?
                PanelButtons1 : PanelButtons2;
            foreach (var button in buttons)
            {
                if ((changedButton != button)
                    && (changedButton.RealName == button.RealName))
                {
                    button.RealName = string.Empty;
                }
            }
            #endregion
        }
        /// <summary>
        /// 更新命令使用状态
        /// </summary>
        /// <param name="changedButton"></param>
        private void UpdateUsedCommand(PanelButton changedButton)
        {
            #region 更新命令使用状态
            // Marks every command whose RealName equals the new name as used. The loop below
            // unmarks used commands that no button in either group still carries. For example, a
            // button changed from A to B marks B, and A stays marked only if another button holds
            // A.
            if (changedButton.RealName != string.Empty)
            {
                foreach (var item in CommandList)
                {
                    if (item.OwnCommand.RealName == changedButton.RealName)
                    {
                        item.IsUsed = true;
                    }
                }
            }

            foreach (var item in CommandList)
            {
                if (!item.IsUsed)
                {
                    continue;
                }
                bool isStilluse = false;
                foreach (var button in PanelButtons)
                {
                    if (button.RealName != item.OwnCommand.RealName)
                    {
                        continue;
                    }
                    isStilluse = true;
                    break;
                }
                if (!isStilluse)
                {
                    item.IsUsed = false;
                }
            }
            #endregion
        }
        #endregion

        #region 工控机功能插件改变的响应
        /// <summary>
        /// Reacts only to IsEnabled. Enabling adds the add-in's commands not already listed.
        /// Disabling removes them and empties the buttons whose names no longer match any command,
        /// setting IsModified. Re-enabling does not restore those bindings.
        /// </summary>
        private void AddinEnabledChangedEventHandler(object sender, PropertyChangedEventArgs e)
        {
            if ("IsEnabled" != e.PropertyName)
            {
                return;
            }
            BasicAddin basic = sender as BasicAddin;
            if (basic.IsEnabled)
            {
                foreach (var item in basic.Commands)
                {
                    if (this.ContainsCommand(item) == null)
                    {
                        this.CommandList.Add(new PanelCommand(item));
                    }
                }
            }
            else
            {
                foreach (var command in basic.Commands)
                {
                    var comand = ContainsCommand(command);
                    if (comand != null)
                    {
                        CommandList.Remove(comand);
                    }
                }
                ClearInvalidPanelButton();
            }
        }
        /// <summary>
        /// Keeps CommandList in step with an add-in's command collection: removed items are taken
        /// out by == match, and new ones are added unless already present.
        /// </summary>
        private void AddinCommandsChangedEventHandler(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (object item in e.OldItems)
                {
                    PanelCommand cmd = ContainsCommand(item as Command);
                    if (cmd != null)
                    {
                        this.CommandList.Remove(cmd);
                    }
                }
            }
            if (e.NewItems != null)
            {
                foreach (var item in e.NewItems)
                {
                    if (ContainsCommand(item as Command) == null)
                    {
                        this.CommandList.Add(new PanelCommand(item as Command));
                    }
                }
            }
        }
        #endregion
        #region MCode宏改变的响应
        /// <summary>
        /// Compares the whole current macro list with the IsMCode entries by value, rather than
        /// using the event's item lists. Add appends the macros whose value is missing. Remove
        /// drops entries whose value is gone, then empties the buttons bound to them. Replace
        /// updates the shown name of entries whose value still exists, and all other actions are
        /// ignored.
        /// </summary>
        private void MCodeChangedEventHandler(object sender, NotifyCollectionChangedEventArgs e)
        {
            var mcodes = sender as ObservableCollection<MCodeConfig.MCodeAddViewModel>;
            if (mcodes == null)
            {
                return;
            }
            var listNew = mcodes.ToList();
            // A snapshot list, so removing from CommandList in the Remove case does not disturb
            // the loop.
            var listAlreadyExist = CommandList.Where(p => p.IsMCode)?.ToList();
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (var item in listNew)
                    {
                        if (listAlreadyExist?.Find(p => item.MCodeValue == p.OwnCommand.RealName) == null)
                        {
                            var description = item.MCodeDescribe;
                            var value = item.MCodeValue;
                            CommandList.Add(new PanelCommand(new Command(description, value), true));
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (var comand in listAlreadyExist)
                    {
                        if (listNew.Find(p => p.MCodeValue == comand.OwnCommand.RealName) == null)
                        {
                            CommandList.Remove(comand);
                        }
                    }
                    ClearInvalidPanelButton();
                    break;
                case NotifyCollectionChangedAction.Replace:
                    foreach (var comand in listAlreadyExist)
                    {
                        var mcodeAdd = listNew.Find(p => p.MCodeValue == comand.OwnCommand.RealName);
                        if (mcodeAdd != null && comand.OwnCommand.ShowName != mcodeAdd.MCodeDescribe)
                        {
                            comand.OwnCommand.ShowName = mcodeAdd.MCodeDescribe;
                        }
                    }
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region 被删除命令插件和宏，清除无效按键
        /// <summary>
        /// Empties every button whose RealName matches no CommandList entry, so dropped add-in
        /// commands or macros leave no binding. IsModified is set when any button lacked a match.
        /// </summary>
        private void ClearInvalidPanelButton()
        {
            bool isModified = false;
            foreach (var button in PanelButtons)
            {
                var existCmd = false;
                foreach (var item in CommandList)
                {
                    if (item.OwnCommand.RealName == button.RealName)
                    {
                        existCmd = true;
                        break;
                    }
                }
                if (existCmd == false)
                {
                    button.RealName = "";
                    isModified = true;
                }
            }
            if (isModified)
            {
                IsModified = true;
            }
        }
        #endregion
        #endregion

        #region 保存Lua文件
        /// <summary>
        /// Returns true at once when nothing changed. Otherwise it overwrites the active
        /// StubCommands file in UTF-8 with two blocks, each holding one line per button in index
        /// order. Example: button 5 bound to macro value M writes StubCommandsBinding.K5 = "M" and
        /// MCodeCommandsBinding.K5 = true; empty or non-macro buttons get nil in the second block.
        /// LoadData reads back only the first block.
        /// </summary>
        public override bool Save()
        {
            if (!IsModified)
            {
                return true;
            }
            var filepath = activeStubCmdPath;
            var fs = new StreamWriter(filepath, false, Encoding.UTF8);
            foreach (var button in PanelButtons)
            {
                if (string.IsNullOrEmpty(button.RealName))
                {
                    fs.WriteLine(string.Format("StubCommandsBinding.K{0} = nil", button.Index));
                }
                else
                {
                    fs.WriteLine(string.Format("StubCommandsBinding.K{0} = \"{1}\"", button.Index, button.RealName));
                }
            }
            fs.WriteLine();
            foreach (var item in this.PanelButtons)
            {
                if (string.IsNullOrEmpty(item.RealName))
                {
                    fs.WriteLine(string.Format("MCodeCommandsBinding.K{0} = nil", item.Index));
                }
                else
                {
                    var isMCode = CommandList?.ToList()?.Find(p => p.OwnCommand.RealName == item.RealName && p.IsMCode);
                    if (isMCode == null)
                    {
                        fs.WriteLine(string.Format("MCodeCommandsBinding.K{0} = nil", item.Index));
                    }
                    else
                    {
                        fs.WriteLine(string.Format("MCodeCommandsBinding.K{0} = true", item.Index));
                    }
                }
            }
            fs.Close();
            // Clearing the flag raises IsModifiedChanged, so the view's dirty state drops after a
            // save through either PanelView or SaveEvent.
            this.IsModified = false;
            return true;
        }
        #endregion
        #region 放弃更改
        public override void Repeal()
        {
        }
        #endregion

        #region 单例
        /// <summary>
        /// Reload and controller-change events both rerun LoadData. machineViewModel must be
        /// assigned before the first LoadData, which reads its add-ins and folder paths. Save is
        /// also hooked to the machine view model's SaveEvent, so saving there writes the panel file
        /// too.
        /// </summary>
        private PanelViewModel()
        {
            MachineComponentsViewModel.Instance.ReloadData += LoadData;
            DeviceConfigViewModel.ControllerChanged += (e) => LoadData(this, null);
            machineViewModel = MachineComponentsViewModel.Instance;
            machineViewModel.SaveEvent += Save;
            LoadData(this, null);
        }
        private static PanelViewModel instance;
        public static PanelViewModel Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PanelViewModel();
                }
                return instance;
            }
        }
        #endregion
        #region 字段
        MachineComponentsViewModel machineViewModel;
        private string defaultStubCmdPath;
        private string oemStubCmdPath;
        private string activeStubCmdPath;
        private bool isModified;
        /// <summary>
        /// The IsModified setter raises this with null args, and only on an actual change;
        /// PanelView turns it into its dirty-changed notification.
        /// </summary>
        internal EventHandler IsModifiedChanged;
        /// <summary>
        /// Cached top and bottom slices of PanelButtons; null means not yet built, and
        /// PanelButtonClear resets both on each load.
        /// </summary>
        private ObservableCollection<PanelButton> panelButtons1;
        private ObservableCollection<PanelButton> panelButtons2;
        #endregion
    }
}
