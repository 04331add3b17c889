/*
 * Keeps one InnerQECDebugViewModel per channel and exposes the current channel's one as
 * DataContext. The first is created in the constructor. Each channel change reuses the stored
 * entry or creates and stores a new one, then announces DataContext, so a channel's edits survive
 * switching away and back.
 */
using System;
using System.Collections.Generic;
using GalaSoft.MvvmLight;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop;
using NcTune.Delegate;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.MotionControl.Channel;

namespace NcTune.QEC
{
    /// <summary>
    /// QEC调试界面的数据源，按通道管理各自的数据
    /// 用于绑定的ViewModel类
    /// </summary>
    public class QECDebugViewModel:ViewModelBase
    {
        private Dictionary<Channel, InnerQECDebugViewModel> entityCollection;

        public InnerQECDebugViewModel DataContext { get; private set; }

        public QECDebugViewModel()
        {
            entityCollection = new Dictionary<Channel, InnerQECDebugViewModel>();
            ChannelManager.CurrentChannelChanged += new EventHandler<ChannelChangedEventArgs>(ChannelManager_ChannelChangedEventHandler);
            // The current channel is used as a dictionary key, so it must not be null, since
            // Dictionary keys cannot be null.
            var tmp = new InnerQECDebugViewModel(ChannelManager.CurrentChannel);
            entityCollection.Add(ChannelManager.CurrentChannel, tmp);
            DataContext = tmp;
        }

        private void ChannelManager_ChannelChangedEventHandler(object o, ChannelChangedEventArgs e)
        {
            var channel = e.NewChannel;
            if (entityCollection.ContainsKey(channel))
            {
                DataContext = entityCollection[channel];
            }
            else
            {
                var tmp = new InnerQECDebugViewModel(channel);
                entityCollection.Add(channel, tmp);

                DataContext = tmp;
            }

            // Raised in both branches, because the bound control picks up the new DataContext only
            // through this notice.
            this.RaisePropertyChanged("DataContext");
        }
    }
}
