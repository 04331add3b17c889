/*
 * Implements a WinForms diagnostic console for a CNC host's Phoenix data. PhoenixDataDiagnostics
 * takes a typed command and echoes it into one shared StringBuilder. It then reads a data path,
 * writes "path=value", or synchronously calls a target function written as "name(a, b)", and
 * raises PropertyChanged for "Result". The form binds its result box to that property, so each
 * notification redraws the whole log. The refresh button walks the G root through three mutually
 * recursive EnumAllSubItems overloads, and each callback's returned TreeNode becomes the parent of
 * that item's children.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Obledex.Phoenix.Extensions.Service;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.Framework.CNC;
using Obledex.Phoenix.Extensions.PhoenixItem;
using Obledex.Phoenix.Extensions;

namespace NcStudioSvc.Diagnostics
{
    /// <summary>
    /// PhoeinxData诊断
    /// </summary>
    public class PhoenixDataDiagnostics : INotifyPropertyChanged
    {
        #region Constructors

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="cnc"></param>
        public PhoenixDataDiagnostics(CNCHost cnc)
        {
            // Both services are resolved once here, and every later Execute call uses these
            // instances.
            clientLib = cnc.Resolve<IPhoenix>();
            targetService = cnc.Resolve<ITargetService>();
        }

        #endregion

        #region Events

        /// <summary>
        /// 属性改变事件
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Public Member

        /// <summary>
        /// Holds the whole session log; nothing in this class clears it, so the bound text box
        /// grows with every command.
        /// </summary>
        public StringBuilder Result { get; set; } = new StringBuilder();

        /// <summary>
        /// 执行
        /// </summary>
        /// <param name="cmd">命令</param>
        /// <param name="isCallTarget">调用目标端API</param>
        public void Execute(string cmd, bool isCallTarget)
        {
            // The command is echoed before validation, so even an empty command leaves a ">>"
            // line.
            Result.Append(">>").AppendLine(cmd);
            try
            {
                // An empty command only notifies; the finally block then notifies a second time.
                if (string.IsNullOrEmpty(cmd))
                {
                    UpdateResult();
                    return;
                }
                if (isCallTarget)
                {
                    // Example: for Move(1, "abc"), lidx is 4 and ridx is 13, the name is Move, and
                    // the text between the brackets splits into 1 and "abc", which are trimmed of
                    // spaces and quotes.
                    var lidx = cmd.IndexOf('(');
                    if (lidx < 0)
                    {
                        UpdateResult("Target function format error!"); return;
                    }
                    // LastIndexOf keeps any inner brackets inside the argument text, and ridx <=
                    // lidx rejects input such as ")(".
                    var ridx = cmd.LastIndexOf(')');
                    if (ridx <= lidx)
                    {
                        UpdateResult("Target function format error!"); return;
                    }
                    var funcArgs = cmd.Substring(lidx + 1, ridx - lidx - 1).Split(',');
                    List<string> args = new List<string>();
                    foreach (var item in funcArgs)
                    {
                        // Blank pieces are dropped, so F() and F( ) both call F with no arguments.
                        if (!string.IsNullOrWhiteSpace(item))
                        {
                            args.Add(item.Trim(new[] { ' ', '\"' }));
                        }
                    }
                    var rsts = targetService.CallAsync(cmd.Substring(0, lidx), args);
                    // Blocks the UI thread until the target replies; a failed task throws from
                    // Wait, and the catch block appends that exception's message.
                    rsts.Wait();
                    var rst = rsts.Result.ToArray();
                    Result.AppendLine("Result : " + string.Join(", ", rst));
                }
                else if (cmd.Contains("="))
                {
                    // A value that itself contains '=' gives more than two parts and is reported
                    // as unknown; only the value is trimmed, so spaces around the key are passed
                    // through unchanged.
                    var dataKeyPath = cmd.Split('=');
                    if (dataKeyPath.Length != 2)
                    {
                        Result.AppendLine("unknown cmd"); ;
                    }
                    else
                    {
                        clientLib.Set(dataKeyPath[0], dataKeyPath[1].Trim());
                    }
                }
                else
                {
                    // Any command with neither a CallTarget request nor '=' is treated as a data
                    // path to read, and a null result is printed as the literal text null.
                    var rst = clientLib.Get<object>(cmd);
                    if (rst == null)
                    {
                        Result.AppendLine("null");
                    }
                    else
                    {
                        Result.AppendLine(rst.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                // The error text is appended here and the finally block still notifies, so the
                // binding shows it.
                UpdateResult(ex.Message);
            }
            finally
            {
                UpdateResult();
            }
        }

        #endregion

        #region Private Member

        /// <summary>
        /// 更新结果
        /// </summary>
        /// <param name="content">要输出的内容</param>
        private void UpdateResult(string content = null)
        {
            // A null content only raises the change notification, which the binding uses to
            // re-read Result.
            if (content != null)
            {
                Result.AppendLine(content);
            }
            OnPropertyChanged("Result");
        }

        /// <summary>
        /// 属性变化
        /// </summary>
        /// <param name="propertyName">属性名称</param>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this,
                    new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// phoenix数据服务
        /// </summary>
        private readonly IPhoenix clientLib;

        /// <summary>
        /// 目标端服务
        /// </summary>
        private readonly ITargetService targetService;

        #endregion
    }

    /// <summary>
    /// PhoenixData寻址诊断窗体
    /// </summary>
    public partial class PhoenixDataDiagnosticsForm : Form
    {
        /// <summary>
        /// 数据诊断
        /// </summary>
        private readonly PhoenixDataDiagnostics dataDiag;

        /// <summary>
        /// CNC宿主
        /// </summary>
        private readonly CNCHost _cnc;

        /// <summary>
        /// 实例化
        /// </summary>
        /// <param name="cnc">过度类</param>
        public PhoenixDataDiagnosticsForm(CNCHost cnc)
        {
            _cnc = cnc;
            InitializeComponent();
            dataDiag = new PhoenixDataDiagnostics(cnc);
            // The binding listens for PropertyChanged("Result") from dataDiag and then shows the
            // builder's current text in diagResult.
            diagResult.DataBindings.Add("Text", dataDiag, "Result");
        }



        private void ExecuteCmd_Click(object sender, EventArgs e)
        {
            // The Execute button and the Enter key both run a data command (not a target call) and
            // then clear the input box.
            dataDiag.Execute(cmdBox.Text,false);
            cmdBox.Text = "";
        }

        private void CmdBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                dataDiag.Execute(cmdBox.Text,false);
                cmdBox.Text = "";
            }
        }

        /// <summary>
        /// Invokes func for each named sub-item, passing the parent's value and the key, and
        /// descends into Object and Container items with func's return value as their root.
        /// </summary>
        private static void EnumAllSubItems(IPhoenixObject phobj, Func<object, object ,IPhoenixItem, object> func ,object root)
        {
            if (phobj == null || func == null)
            {
                return;
            }

            foreach (var item in phobj.SubItems)
            {
                var subItem = item.Value;
                var sub = func.Invoke(root ,item.Key, subItem);
                if (subItem.Type == PhoenixItemType.Object)
                {
                    EnumAllSubItems(subItem.GetItem<IPhoenixObject>(), func, sub);
                }
                else if (subItem.Type == PhoenixItemType.Container)
                {
                    EnumAllSubItems(subItem.GetItem<IPhoenixContainer>(), func, sub);
                }
            }
        }

        /// <summary>
        /// Indexed items are visited first with their int index as key, followed by the keyed
        /// Indexer entries; each item goes through the IPhoenixItem overload, which descends only
        /// for Object and Container items.
        /// </summary>
        private static void EnumAllSubItems(IPhoenixContainer container, Func<object, object, IPhoenixItem, object> func, object root)
        {
            if (func == null || container == null)
            {
                return;
            }
            for (int i = 0; i < container.SubItems.Count; i++)
            {
                var item = container.SubItems[i];
                var sub = func.Invoke(root, i, item);
                EnumAllSubItems(item, func, sub);
            }


            foreach (var item in container.Indexer)
            {
                var item_ = item.Value;
                var sub = func.Invoke(root, item.Key, item_);
                EnumAllSubItems(item_, func, sub);
            }
        }

        /// <summary>
        /// Does not call func itself, because the caller already has; it only dispatches nested
        /// objects and containers under the same root.
        /// </summary>
        private static void EnumAllSubItems(IPhoenixItem phoenixItem, Func<object, object, IPhoenixItem, object> func, object root)
        {
            if (phoenixItem.Type == PhoenixItemType.Object)
            {
                EnumAllSubItems(phoenixItem.GetItem<IPhoenixObject>(), func, root);
            }
            else if (phoenixItem.Type == PhoenixItemType.Container)
            {
                EnumAllSubItems(phoenixItem.GetItem<IPhoenixContainer>(), func, root);
            }
        }

        private void btRefresh_Click(object sender, EventArgs e)
        {
            // The tree is cleared and rebuilt from scratch under a single "G" node on each
            // refresh.
            tvGPath.Nodes.Clear();
            var tn = tvGPath.Nodes.Add("G");
            var gService = _cnc.Resolve<IGService>();
            var phoenix = _cnc.Resolve<IPhoenix>();
            EnumAllSubItems(gService.GetGRoot(), (node, key, item) =>
            {
                // The node argument is the parent TreeNode returned by the previous callback, or
                // the "G" node at the top.
                var nd = node as TreeNode;
                var sub = String.Empty;

                var path = item.Path;
                switch (item.Type)
                {
                    case PhoenixItemType.Property:
                        {
                            var property = item.GetItem<IPhoenixProperty>();
                            // A property label has the form "Type : path", followed by " = value"
                            // when a getter exists.
                            sub += string.Format("{0} : {1}", property.Type, path);
                            if (property.GetFunc != null)
                            {
                                // The getter runs now, so the shown value is a snapshot taken at
                                // refresh time, and a null value is shown as N/A.
                                var ret = property.GetFunc.Invoke();
                                sub += " = ";
                                sub += ret == null ? "N/A" : ret.ToString();
                            }
                        }
                        break;
                    case PhoenixItemType.Object:
                        sub = path;
                        break;
                    case PhoenixItemType.Container:
                        sub = path;
                        break;
                    case PhoenixItemType.Method:
                        {
                            var method = item.GetItem<IPhoenixMethod>();
                            sub += string.Format("{0} : {1}()", method.ReturnType, path);
                        }
                        break;
                    // A reference label shows its own path followed by the path it refers to.
                    case PhoenixItemType.Reference:
                        sub += path + " : " + item.GetItem<IPhoenixReference>().RefPath;
                        break;
                }
                // Item types not listed above get an empty label but still get a node, so their
                // children stay in place.
                return nd.Nodes.Add(sub);
            }, tn);
        }

        private void btTarget_Click(object sender, EventArgs e)
        {
            // Sends the input box text as a target function call, then clears the box.
            dataDiag.Execute(cmdBox.Text, true);
            cmdBox.Text = "";
        }
    }
}
