/*
 * Holds machining-time estimate figures for display. EstimatedTime and RemainTime are Control
 * parameters, and Percent turns them into a progress value. Private handlers pass estimate start
 * and end on to the public EstimateBegin and EstimateEnd events, each raised with this as sender
 * and null arguments. StateInfo and RemainTimeString both return the result of
 * GetRemainTimeString.
 */
using System;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.Log;
using Obledex.Phoenix.MotionControl.Channel;
using Obledex.Phoenix.MotionControl.ParseEngine;

namespace PhoenixWood.Project {
    public class Statistics : SerializableObjectBase {
        #region 事件
        public event System.EventHandler EstimateBegin;
        public event System.EventHandler EstimateEnd;
        #endregion
        /// <summary>
        /// 预估当前状态
        /// </summary>
        public string StateInfo { get { return GetRemainTimeString(); } }
        /// <summary>
        /// Reading Percent can change EstimatedTime, because GetEstimatedPercent raises it when the
        /// remaining time is larger.
        /// </summary>
        public int Percent { get { return GetEstimatedPercent(); } }
        /// <summary>
        /// 预估总时间
        /// </summary>
        [Param("Control")]
        public double EstimatedTime { get; set; }
        /// <summary>
        /// 预估剩余时间
        /// </summary>
        [Param("Control")]
        public double RemainTime { get; set; }
        public string RemainTimeString { get { return GetRemainTimeString(); } }
        /// <summary>
        /// 文件卸载事件
        /// </summary>
        private void OnFileUnloaded(object sender, EventArgs e) {
            // Unload文件表示停止一切，只进行清除工作        
            Logger.Log("文件Unload并清理预估工作.");
        }
        /// <summary>        
        /// 结束任务
        /// </summary>
        private void OnTaskEnded(bool isSimulation) {
        }
        /// <summary>
        /// 正式加工开始
        /// </summary>
        private void Auto_RawBegin(object sender, EventArgs e) {
        }

        /// <summary>
        /// 正式加工暂停
        /// </summary>
        private void Auto_RawEnd(object sender, EventArgs e) {
        }
        /// <summary>
        /// 预估开始
        /// </summary>
        private void Estimate_EstimateBegin(object sender, EventArgs e) {
            // The null check means raising the event with no subscribers does nothing instead of
            // throwing.
            if (EstimateBegin != null) {
                EstimateBegin(this, null);
            }
        }
        /// <summary>
        /// 预估暂停
        /// </summary>
        private void Estimate_EstimateEnd(EstimateEngine.EstimatedEndReason obj) {
            // The end reason is logged at info level before subscribers are notified.
            Logger.Log("Statistics预估完成:" + obj, Logger.Info);
            if (EstimateEnd != null) {
                EstimateEnd(this, null);
            }
        }

        /// <summary>
        /// 预估到超限(Mod_10300012_LMT_PARAMPR)
        /// </summary>
        private void Engine_OverLimit(object sender, OverLimitEventArgs e) {
        }

        /// <summary>
        /// 是否在预估中(界面)
        /// </summary>
        public bool IsEstimateRunning {
            get {
                return false;
            }
        }
        #region Estimate

        /// <summary>
        /// 是否使能预估功能
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Mod.EnableEstimate,程序开始是否预估加工}")]
        [Attr("Desc", "${LS:Mod.EnableEstimate_Desc,程序开始是否预估加工。}")]
        [Attr("Tag", "Manufacturer,MC")]
        public bool EnableEstimate {
            get {
                return true;
            }
            set {
            }
        }
        /* 使能预估功能 */
        public bool Start {
            set {
            }
        }
        public bool Stop {
            set {
            }
        }
        private void Channel_StateChanged(object sender, ChannelStateChangedEventArgs e) {
        }
        private void StartEstimate() {

        }

        private void StopEstimate() {

        }
        private int GetEstimatedPercent() {
            // A total of zero or less gives 0 and avoids dividing by zero.
            if (EstimatedTime > 0) {
                //开始产生预估内容时，要重新设置estimatedTime，否则预算出更好的
                //结果时，下面算出的进度值会小于当前值，有跳动
                if (EstimatedTime < RemainTime) {
                    EstimatedTime = RemainTime;
                    return 0;
                }
                // With a total of 200 and 50 remaining, (150 × 100) / 200 gives 75, and the int
                // cast truncates fractions. A negative RemainTime can give more than 100, e.g.
                // 120, which the next line caps at 100.
                int percent = (int)((EstimatedTime - RemainTime) * 100 / EstimatedTime);
                percent = percent > 100 ? 100 : percent;
                return percent;
            } else {
                return 0;
            }
        }

        private double GetRemainTime() {
            return 0.0;
        }

        private string GetRemainTimeString() {
            return "";
        }
        #endregion

        /// <summary>
        /// Statistics的Estimate私有类
        /// </summary>
        private static class Estimate {
        }
    }
}
