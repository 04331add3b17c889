/*
 * Shows a progress bar for one servo adjustment function and closes itself when that adjustment
 * ends. A DispatcherTimer started in the constructor calls ServoManager.CalclateProgress with the
 * given service and action on each tick, showing the returned value while the call returns true.
 */
using System;
using System.Windows;
using System.Windows.Threading;

namespace NcTune.BusAdjust
{
    /// <summary>
    /// 伺服参数调整进度显示模态窗口
    /// </summary>
    public partial class ServoParamProgress : Window
    {
        private DispatcherTimer timer;
        private readonly ServoManager ownerManager;		// 调用这个类的ServoManager
        private readonly ServoServices ownerService;	// 调用这个类的ServoService
        private readonly int act;						// 调整的功能

        #region C
        /// <summary>
        /// 构造调整进度条窗口，用来显示调整进度
        /// </summary>
        /// <param name="manager">伺服驱动的管理类</param>
        /// <param name="service">伺服服务类</param>
        /// <param name="action">调整功能</param>
        public ServoParamProgress(ServoManager manager, ServoServices service, int action)
        {
            // Reads the main window's icon, so an application main window must exist before this
            // window is built.
            this.Icon = Application.Current.MainWindow.Icon;
            InitializeComponent();

            this.act = action;
            this.ownerService = service;
            this.ownerManager = manager;

            // 进度条显示时间间隔（初始化定时器）
            this.timer = new DispatcherTimer();
            // The argument counts ticks, so the interval is 3 ticks, 300 nanoseconds, and polling
            // runs about as often as the dispatcher allows.
            this.timer.Interval = new TimeSpan(3L);            
            this.timer.Tick += new EventHandler(TimeElapsed);
            this.timer.Start();
        }
        #endregion

        #region M
        // 每隔规定的时间显示一次进度条
        private void TimeElapsed(object sender, EventArgs e)
        {
            double progress;
            // 计算进度条的百分比, 计算完成后返回true, 否则返回false, progress为进度比
            if(this.ownerManager.CalclateProgress(this.ownerService, act, out progress))
            {
                this.Progress.Value = progress;
            }
            else
            {
                // 调整完成，停止进度条窗口的定时器并将窗口关闭
                this.timer.Stop();
                // Stopping and detaching the handler before Close keeps the timer from calling
                // back into a closed window.
                this.timer.Tick -= new EventHandler(TimeElapsed);
                this.Close();
            }
        }
        #endregion
    }
}
