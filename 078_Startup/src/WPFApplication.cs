/*
 * Implements the framework's application interface on the WPF dispatcher: callbacks are posted or
 * sent to the UI thread, and a major timer raises three tick streams from DispatcherTimers.
 * WPFApplication owns that timer and stops and releases it on Dispose.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Obledex.Phoenix.Extensions;
using Obledex.Phoenix.Framework;

namespace Startup
{
    [Exposed( typeof( IApplication ) )]
    class WPFApplication : IApplication, IDisposable
    {
        public void PostMajor( SendOrPostCallback d, object state )
        {
            // BeginInvoke queues the callback and returns at once; SendMajor below uses Invoke and
            // waits until the callback has run on the UI thread.
            Application.Current.Dispatcher.BeginInvoke( d, state );
        }

        public void SendMajor( SendOrPostCallback d, object state )
        {
            Application.Current.Dispatcher.Invoke( d, state );
        }

        /// <summary>
        /// Intervals are in milliseconds: inner 50, regular 150, idle 200.
        /// </summary>
        private AbstractMajorTimer timer = new DispatcherMajorTimer( 50u, 150u, 200u );
        public AbstractMajorTimer MajorTimer
        {
            get { return timer; }
        }

        #region IDisposable Members

        protected virtual void Dispose( bool disposing )
        {
            // The disposed flag makes every Dispose call after the first do nothing.
            if( !disposed )
            {
                if( disposing )
                {
                    if( timer != null )
                    {
                        timer.Dispose() ;
                        timer = null ;
                    }
                }
                disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose( true );
            GC.SuppressFinalize( this );
        }

        /// <summary> Signals if the object has been disposed. </summary>
        private bool disposed = false;

        #endregion

        public class DispatcherMajorTimer : AbstractMajorTimer
        {
            /// <summary>
            /// Each DispatcherTimer binds to the dispatcher of the thread that constructs it, so
            /// the major timer must be created on the UI thread for its ticks to run there.
            /// </summary>
            private DispatcherTimer innerTimer = new DispatcherTimer();
            private DispatcherTimer timer = new DispatcherTimer();
            /// <summary>
            /// ApplicationIdle priority holds its ticks until the dispatcher has no higher-priority
            /// work, so idle ticks can arrive later than IdleInterval.
            /// </summary>
            private DispatcherTimer idleTimer = new DispatcherTimer( DispatcherPriority.ApplicationIdle );

            public DispatcherMajorTimer( uint innerInterval, uint interval, uint idleInterval )
            {
                this.InnerInterval = innerInterval;
                this.Interval = interval;
                this.IdleInterval = idleInterval;
                // With uint values, > 0 and != 0 are the same test: all three intervals must be
                // nonzero before the timers are configured.
                this.ThrowRequires( InnerInterval > 0 && Interval > 0 && IdleInterval != 0, "DispatcherMajorTimer Internal == 0" );

                // One millisecond is 10000 ticks, so an interval of 150 becomes 1,500,000 ticks,
                // i.e. 150 ms.
                innerTimer.Interval = TimeSpan.FromTicks( 10000 * InnerInterval );
                timer.Interval = TimeSpan.FromTicks( 10000 * Interval );
                idleTimer.Interval = TimeSpan.FromTicks( 10000 * IdleInterval );

                innerTimer.Tick += innerTimer_Tick;
                timer.Tick += timer_Tick;
                idleTimer.Tick += idleTimer_Tick;
            }

            private void innerTimer_Tick( object sender, EventArgs e )
            {
                this.RaiseInnerTick();
            }

            private void timer_Tick( object sender, EventArgs e )
            {
                this.RaiseTick();
            }

            private void idleTimer_Tick( object sender, EventArgs e )
            {
                this.RaiseIdleTick();
            }

            public override void Start()
            {
                innerTimer.Start();
                timer.Start();
                idleTimer.Start();
            }

            public override void Stop()
            {
                innerTimer.Stop();
                timer.Stop();
                idleTimer.Stop();
            }

            protected override void Dispose( bool disposing )
            {
                // Stopping first keeps the DispatcherTimers from raising ticks after disposal.
                Stop();
                base.Dispose( disposing );
            }
        }

    }
}
