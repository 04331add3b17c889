/*
 * Keeps one inner QEC study view model per channel, created the first time that channel becomes
 * current, and exposes the current channel's one as DataContext. The constructor seeds it for the
 * current channel, and each channel-change event swaps it and notifies bindings.
 */
using GalaSoft.MvvmLight;
using NcTune.Delegate;
using System.Collections.Generic;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.MotionControl.Channel;

namespace NcTune.QEC
{
    public class QECStudyViewModel : ViewModelBase
    {
        /// <summary>
        /// Returning to a channel reuses its earlier view model and state instead of building a new
        /// one.
        /// </summary>
        private Dictionary<Channel, InnerQECStudyViewModel> entityCollection;
        /// <summary>
        /// The setter raises no change notification, so the channel handler raises it after each
        /// swap.
        /// </summary>
        public InnerQECStudyViewModel DataContext { get; private set; }

        public QECStudyViewModel()
        {
            entityCollection = new Dictionary<Channel, InnerQECStudyViewModel>();
            ChannelManager.CurrentChannelChanged += ChannelManager_ChannelChangedEventHandler;
            InnerQECStudyViewModel vm = new InnerQECStudyViewModel(ChannelManager.CurrentChannel);
            entityCollection.Add(ChannelManager.CurrentChannel, vm);
            DataContext = vm;
        }

        private void ChannelManager_ChannelChangedEventHandler(object o, ChannelChangedEventArgs e)
        {
            Channel channel = e.NewChannel;
            if (entityCollection.ContainsKey(channel))
            {
                DataContext = entityCollection[channel];
            }
            else
            {
                InnerQECStudyViewModel vm = new InnerQECStudyViewModel(channel);
                entityCollection.Add(channel, vm);
                DataContext = vm;
            }
            //group data context changed
            this.RaisePropertyChanged("DataContext");
        }
    }
}
