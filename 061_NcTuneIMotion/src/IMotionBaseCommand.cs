/*
 * Base for the plugin's menu commands, which call ShowView for docked forms or ShowDiaglog for
 * dialogs, both through CommandHelper. The static SVOnIndex list is shared with the encoder reset
 * and speed compensation commands. Axes found enabled go into it and are switched off;
 * CommandHelper switches them back on when those forms close.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ICSharpCode.Core;
using Obledex.IMotion.UI;
using System.Windows.Forms;
using Obledex.Phoenix.MotionControl.Core;
using ICSharpCode.SharpDevelop;
using Obledex.Phoenix.Framework;

namespace NcTune.IMotion
{
    public abstract class IMotionBaseCommand : AbstractMenuCommand
    {
        public static bool initFlag = false;//是否已初始化

        /// <summary>
        /// Each command instance remembers its own view, so running it again selects that view
        /// while it is still in the workbench.
        /// </summary>
        public WinFormViewContent view = null;
        public static List<int> SVOnIndex = new List<int>();//伺服使能的轴序号

        /// <summary>
        /// Every derived command stays disabled until initFlag is set to true.
        /// </summary>
        public override bool IsEnabled
        {
            get
            {
                return initFlag;
            }
        }

        public IMotionBaseCommand()
        {
        }

        public void ShowView(Type type)
        {
            // The collection check catches a view the user has closed, and a new one is then
            // created.
            if (view != null && SD.Workbench.ViewContentCollection.Contains(view))
                view.WorkbenchWindow.SelectWindow();
            else
                view = CommandHelper.ShowView(type);
        }

        public void ShowDiaglog(Type type)
        {
            CommandHelper.ShowView(type, null, true);
        }

        /// <summary>
        /// 获取伺服使能的轴索引
        /// </summary>
        /// <returns></returns>
        public List<int> GetServoEnableIndex()
        {
            List<int> servoIndex = new List<int>();
            var servoIDs = PhoenixDelegate.Get<int[]>("#Servos.ServoIDs", new int[0]);
            for (int i = 0; i < servoIDs.Length; i++)
            {
                // A zero servo ID marks an empty slot, and the index recorded is the slot position
                // i, not the ID. Missing values default to no servos and to off.
                if (servoIDs[i] != 0 && PhoenixDelegate.Get<bool>(String.Format("#Servos[{0}].IsSVON", i), false))
                {
                    servoIndex.Add(i);
                }
            }
            return servoIndex;
        }

        /// <summary>
        /// 设置使能状态
        /// </summary>
        /// <param name="value"></param>
        public static void SetServoEnableState(bool value)
        {
            var axis = Phoenix.GetObject("#Axes") as Axes;
            foreach (var index in SVOnIndex)
            {
                // Recorded indexes at or beyond the current axis count are skipped.
                if (index < axis.Length)
                {
                    axis[index].AxisOn = value;
                }
            }
        }
    }
}
