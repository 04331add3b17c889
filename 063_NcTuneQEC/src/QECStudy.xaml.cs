/*
 * Menu command that brings the QEC study pad to the front. It is never shown as checked, and it is
 * enabled only on a real controller with a current channel whose QecMode parameter reads as 0 or
 * 1. The channel field follows ChannelManager's change event.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using Obledex.Phoenix.MotionControl.Channel;
using Obledex.Phoenix.MotionControl.Core;
using Obledex.Phoenix.Framework;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop;
using Obledex.Phoenix.LogService;
using MessageBox = System.Windows.MessageBox;
using NcTune.Delegate;

namespace NcTune.QEC
{
    /// <summary>
    /// 用来循圆学习的菜单项;
    /// </summary>
    public class QECStudyMenuItem : AbstractCheckableMenuCommand
    {
        private Channel channel;
        public QECStudyMenuItem()
        {
            channel = ChannelManager.CurrentChannel;
            ChannelManager.CurrentChannelChanged += OnChannelChanged;
        }

        private void OnChannelChanged(object o, ChannelChangedEventArgs e)
        {
            this.channel = e.NewChannel;
        }

        public override bool IsChecked
        {
            get
            {
                return false;
            }
        }

        public override bool IsEnabled
        {
            get
            {
                // Each of these cases yields false: a simulation controller, no channel, a mode
                // that does not parse as an integer, or a mode other than 0 or 1.
                if (MCC.Instance.ControllerType==MccType.Simumlaion) { return false; }
                if (channel == null) { return false; }
                int mode;
                // The parameter path is built from ChannelManager.CurrentChannel's name, not from
                // the tracked channel field.
                if (Int32.TryParse(PhoenixDelegate.Get<object>("#Pmts[\"QEC_" + ChannelManager.CurrentChannel.Name + "\"].QecMode", 4).ToString(), out mode))
                {
                    if (mode != 0 && mode != 1)
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
                return true;
            }
        }

        public override void Run()
        { 
            foreach (var model in SD.Workbench.PadContentCollection)
            {
                // Matches pads by a class name string; every matching pad is brought forward.
                if (model.Class == "NcTune.QEC.QECStudyPad")
                {
                    model.BringPadToFront();
                }
            }
        }
    }

}
