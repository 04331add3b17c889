/*
 * Opens plugin forms either as docked workbench views or as free-floating dialogs, and tracks
 * which are open so that conflicting functions are not shown together. ShowView first looks for a
 * workbench view that already hosts the requested type. Only when there is none does it consult
 * CheckConflict, which compares the entries of DialogConflictDic against open dialogs in
 * DialogFormDic and against open workbench views. Dialog forms are registered by type name in
 * DialogFormDic and removed again in Form_FormClosing. Their Activated and Deactivate handlers
 * keep TaskDialogEx.Owner pointing at whichever window is in front.
 */
using System;
using System.Linq;
using Obledex.IMotion.UI;
using System.Windows.Forms;
using System.Collections.Generic;
using ICSharpCode.SharpDevelop;

namespace NcTune.IMotion
{
    class CommandHelper
    {
        /// <summary>
        /// key为正在使用窗体
        /// HashSet为冲突的窗体
        /// </summary>
        public static Dictionary<string, HashSet<string>> DialogConflictDic = new Dictionary<string, HashSet<string>>();

        /// <summary>
        /// Open dialog forms keyed by their type name; one instance per type is kept here, and the
        /// entry is removed when that form closes.
        /// </summary>
        public static Dictionary<string, Form> DialogFormDic = new Dictionary<string, Form>();

        /// <summary>
        /// 显示窗体
        /// </summary>
        /// <param name="type">窗体类型</param>
        /// <param name="args">参数</param>
        /// <param name="IsDialog">是否为dialog窗口</param>
        /// <returns></returns>
        public static WinFormViewContent ShowView(Type type, object[] args = null, bool IsDialog = false)
        {
            try
            {
                Form form = null;
                // Only docked views are found here, because dialogs opened below are not wrapped
                // in a WinFormViewContent. A repeated dialog request for the same type therefore
                // reaches the DialogFormDic branch instead.
                var viewContent =
                    SD.Workbench.ViewContentCollection.OfType<WinFormViewContent>().FirstOrDefault(it => it.ChildType == type);
                if (viewContent == null)
                {
                    string conflictName;
                    // A conflicting function already open blocks this one: the message names both
                    // localized functions, nothing is created, and the method returns null because
                    // viewContent is still null.
                    if (CheckConflict(type.Name, out conflictName))
                    {
                        MessageBox.Show(String.Format(SD.ResourceService.GetString("NcTune.IMotion.FuncConflictTitle"),//功能冲突
                            SD.ResourceService.GetString(string.Format("NcTune.IMotion.{0}",conflictName)),
                            SD.ResourceService.GetString(string.Format("NcTune.IMotion.{0}",type.Name))), SD.ResourceService.GetString("NcTune.IMotion.FuncConflictInfo"),
                            MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk);
                        return viewContent;
                    }
                    // Constructor arguments, when given, go to the form type's matching
                    // constructor; the as cast gives null for a type that is not a Form.
                    form = (args == null ? Activator.CreateInstance(type) : Activator.CreateInstance(type, args)) as Form;
                    IBusinessForm businessForm = form as IBusinessForm;
                    // A form implementing IBusinessForm can refuse display; the instance just
                    // created is then dropped and null is returned.
                    if (businessForm != null && !businessForm.AllowDisplay())
                    {
                        return null;
                    }

                    if (IsDialog)//对话框形式打开
                    {
                        // One dialog per type name: a repeat request disposes the fresh instance,
                        // then restores and raises the one already shown.
                        if (!DialogFormDic.ContainsKey(form.GetType().Name))
                        {
                            DialogFormDic.Add(form.GetType().Name, form);
                            form.StartPosition = FormStartPosition.CenterParent;
                            form.MaximizeBox = false;
                            // These handlers keep TaskDialogEx.Owner in step with focus and take
                            // the form out of the registry when it closes.
                            form.Activated += Form_Activated;
                            form.Deactivate += Form_Deactivate;
                            form.FormClosing += Form_FormClosing;
                            form.StartPosition = FormStartPosition.CenterScreen;
                            // Show is modeless, so the method returns at once; on this path
                            // viewContent stays null, so callers of a dialog get null back.
                            form.Show();
                        }
                        else
                        {
                            form.Dispose();
                            DialogFormDic[form.GetType().Name].WindowState = FormWindowState.Normal;
                            DialogFormDic[form.GetType().Name].BringToFront();
                        }
                    }
                    else
                    {
                        // A docked form becomes the task dialog owner and is wrapped in a new
                        // WinFormViewContent. The workbench lists that wrapper in
                        // ViewContentCollection, where the lookup above finds it next time.
                        TaskDialogEx.Owner = form;
                        viewContent = new WinFormViewContent(form);
                        SD.Workbench.ShowView(viewContent);
                    }
                }
                else
                {
                    if (IsDialog)
                    {
                        form = viewContent.ChildForm;
                        form.StartPosition = FormStartPosition.CenterScreen;

                        // A form already hosted in a view but requested as a dialog is shown
                        // modally, so this call blocks until it closes.
                        form.ShowDialog();
                    }
                    else
                    {
                        form = viewContent.ChildForm;
                        // A docked request for an existing view brings its window forward instead
                        // of creating a second form.
                        viewContent.WorkbenchWindow.SelectWindow();
                    }
                }

                return viewContent;
            }
            catch (Exception ex)
            {
                // Any exception while creating or showing the form is swallowed and reported as
                // null.
                return null;
            }
        }

        static void Form_Activated(object sender, EventArgs e)
        {
            // A dialog coming to the front becomes the owner for task dialogs.
            TaskDialogEx.Owner = sender as Form;
        }

        static void Form_Deactivate(object sender, EventArgs e)
        {
            // When a dialog loses focus, ownership moves to the form of the active view, but only
            // if that view's type is exactly WinFormViewContent.
            if (SD.Workbench.ActiveViewContent != null && SD.Workbench.ActiveViewContent.GetType() == typeof(WinFormViewContent))
                TaskDialogEx.Owner = (SD.Workbench.ActiveViewContent as WinFormViewContent).ContentForm;
        }

        static void Form_FormClosing(object sender, FormClosingEventArgs e)
        {
            Form form = sender as Form;
            // Closing the speed compensation or encoder reset form re-enables the axes recorded in
            // SVOnIndex, but only if the other of the two is not open, since both share that list.
            // Because && binds tighter than ||, each side pairs one form with the absence of the
            // other. Clearing the list stops the same axes from being switched on again later.
            if (form.Name.Contains("SpeedCompensationForm") && !DialogFormDic.ContainsKey("ResetEncoderForm") ||
                     form.Name.Contains("ResetEncoderForm") && !DialogFormDic.ContainsKey("SpeedCompensationForm"))
            {
                IMotionBaseCommand.SetServoEnableState(true);
                IMotionBaseCommand.SVOnIndex.Clear();
            }
            // Removing the entry by type name lets the next request for this type open a fresh
            // dialog.
            DialogFormDic.Remove(form.GetType().Name);
            form.Dispose();
        }

        /// <summary>
        /// 检查窗体冲突
        /// </summary>
        /// <param name="viewName"></param>
        /// <param name="conflictName"></param>
        /// <returns></returns>
        public static bool CheckConflict(string viewName, out string conflictName)
        {
            HashSet<string> confilict;
            // A view without an entry in DialogConflictDic never conflicts. Open dialogs are
            // checked first, by type name, and then docked views, by their form's Name; the first
            // match is returned.
            if (DialogConflictDic.TryGetValue(viewName, out confilict))
            {
                foreach (var name in DialogFormDic.Keys)
                {
                    if (confilict.Contains(name))
                    {
                        conflictName = name;
                        return true;
                    }
                }

                foreach (var viewContent in SD.Workbench.ViewContentCollection)
                {
                    if (viewContent.GetType() == typeof(WinFormViewContent) && confilict.Contains((viewContent as WinFormViewContent).ContentForm.Name))
                    {
                        conflictName = (viewContent as WinFormViewContent).ContentForm.Name;
                        return true;
                    }
                }
            }
            conflictName = String.Empty;
            return false;
        }

    }
}
