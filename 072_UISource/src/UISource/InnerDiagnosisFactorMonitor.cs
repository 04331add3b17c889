/*
 * Holds the live values that one axis shows in the monitor and turns each raw load reading into a
 * smoothed load percentage, a display string, a bar color and an alarm state. Writing CurrentTRQ
 * drives all of it. The reading's magnitude goes into a 256-slot ring buffer whose running sum of
 * squares gives a root-mean-square. That result is floored, picks the bar color, and is compared
 * with SetLoadAlarm from the shared diagnosis settings. Every setter raises a change notification,
 * and ResetBuffer clears the smoothing history so the next average starts fresh.
 */
using System;
using System.Collections.Concurrent;
using System.Linq.Expressions;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.LogService;
using Obledex.Phoenix.Localization;
using Obledex.Phoenix.MotionControl.Core;
using Obledex.Phoenix.UI.Controls;
using Phoenix = Obledex.Phoenix.Framework.Phoenix;

namespace UISource
{
    public class InnerDiagnosisFactorMonitor : NotifyPropertyChangedIMPL
    {
        /// <summary>
        /// Prefix of the alarm key; the axis name is appended so each axis raises and clears its
        /// own load alarm entry.
        /// </summary>
        private string alarmId = "LoadAlarm";
        public InnerDiagnosisFactorMonitor(string Name)
        {
            this.name = Name;
        }

        private string name= string.Empty;
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                NotifyChanged(() => this.Name);
            }
        }

        private double currentSEND;
        public double CurrentSEND
        {
            get { return currentSEND; }
            set
            {
                currentSEND = value;
                NotifyChanged(() => this.CurrentSEND);
            }
        }

        private double currentFEED;
        public double CurrentFEED
        {
            get { return currentFEED; }
            set
            {
                currentFEED = value;
                NotifyChanged(() => this.CurrentFEED);
            }
        }

        private int currentPERR;
        public int CurrentPERR
        {
            get { return currentPERR; }
            set
            {
                currentPERR = value;
                NotifyChanged(() => this.CurrentPERR);
            }
        }

        private double currentTRQ;
        /// <summary>
        /// True between a logged alarm entry and its matching exit, so each threshold crossing is
        /// logged once rather than on every sample.
        /// </summary>
        private bool isAlarm;
        private object lockObject = new object();
        public double CurrentTRQ
        {
            get { return currentTRQ; }
            set
            {
                // Negative readings count by their magnitude, and flooring makes the stored value
                // a whole percentage; e.g. an RMS of 94.87 is stored and shown as 94.
                currentTRQ = Math.Floor(GenerateCLF(Math.Abs(value)));
                this.CurrentStrTRQ = currentTRQ + "%";
                // The color bands are fixed at 100 and 150 and do not follow the configured alarm
                // threshold.
                if (currentTRQ < 100)
                {
                    this.ProbarFGColor = "Green";
                }
                else if (currentTRQ < 150)
                {
                    this.ProbarFGColor = "Yellow";
                }
                else
                {
                    this.ProbarFGColor = "Red";
                }

                // The crossing check and the isAlarm update sit under one lock; the threshold is
                // read anew on each sample, so a changed SetLoadAlarm takes effect at the next
                // reading.
                lock (lockObject)
                {
                    //负载诊断报警
                    if (isAlarm == false && this.CurrentTRQ > Phoenix.G.MonitorinDiagnosisAddress.SetLoadAlarm)
                    {
                        isAlarm = true;
                        // StateIn here and StateOut below use the same key, alarmId plus name.
                        Log.StateIn("Error", alarmId + name, string.Format(Localizer.LS("MonitorinDiagnosisAddress.InTRQError", "{0}轴负载率超限报警"), Name));
                    }
                    else if (isAlarm == true && this.CurrentTRQ <= Phoenix.G.MonitorinDiagnosisAddress.SetLoadAlarm)
                    {
                        isAlarm = false;
                        Log.StateOut("Information", alarmId + name, string.Format(Localizer.LS("MonitorinDiagnosisAddress.OutTRQError", "退出{0}轴负载率超限报警"), Name));
                    }
                }


               
                NotifyChanged(() => this.CurrentTRQ);
            }
        }


        private string currentStrTRQ = "0%";
        public string CurrentStrTRQ
        {
            get { return currentStrTRQ; }
            set
            {
                currentStrTRQ = value;
                NotifyChanged(() => this.CurrentStrTRQ);
            }
        }

        private string probarFGColor = "Green";
        public string ProbarFGColor
        {
            get { return probarFGColor; }
            set
            {
                probarFGColor = value;
                NotifyChanged(() => this.ProbarFGColor);
            }
        }

        private string monitorOtherFGColor = "Gray";
        public string MonitorOtherFGColor
        {
            get { return monitorOtherFGColor; }
            set
            {
                monitorOtherFGColor = value;
                NotifyChanged(() => this.MonitorOtherFGColor);
            }
        }

        private string monitorFEEDFGColor = "Gray";
        public string MonitorFEEDFGColor
        {
            get { return monitorFEEDFGColor; }
            set
            {
                monitorFEEDFGColor = value;
                NotifyChanged(() => this.MonitorFEEDFGColor);
            }
        }

        private int maxTRQ = 300;
        public int MaxTRQ
        {
            get { return maxTRQ; }
            set
            {
                maxTRQ = value;
                NotifyChanged(() => this.MaxTRQ);
            }
        }

        #region 负载率平滑处理

        /// <summary>
        /// 缓存区长度
        /// </summary>
        private const int BUFFERLENGTH = 256;
        /// <summary>
        /// 缓存区位置标识
        /// </summary>
        private int flag = 0;
        /// <summary>
        /// 缓存区是否已被填满标示
        /// </summary>
        private bool isFilled = false;
        /// <summary>
        /// 缓存区
        /// </summary>
        private int[] loadFactorBuffer = new int[BUFFERLENGTH];
        /// <summary>
        /// 缓存区数据平方和
        /// </summary>
        private int quadreticSum = 0;

        /// <summary>
        /// 生成负载率均方根
        /// </summary>
        /// <param name="currentLoadFactor"></param>
        /// <returns></returns>
        private double GenerateCLF(double currentLoadFactor)
        {
            int rtmsDecimal;

            // The reading is truncated to an int before squaring, so 120.9 counts as 120.
            rtmsDecimal = (int)currentLoadFactor;
            // Keeps the sum of squares current without rescanning: add the new square and subtract
            // the square of the value being overwritten, which is 0 until the buffer has wrapped
            // once.
            quadreticSum += rtmsDecimal * rtmsDecimal - loadFactorBuffer[flag] * loadFactorBuffer[flag];
            loadFactorBuffer[flag] = rtmsDecimal;
            // After the 256th sample the index wraps to 0 and the buffer is marked full before the
            // division below, so that division never uses a zero count.
            if (++flag == BUFFERLENGTH)
            {
                if (!isFilled)
                {
                    isFilled = true;
                }
                flag = 0;
            }

            if (!isFilled)
            {
                // Before the buffer is full, flag equals the sample count; the division is
                // integer, so samples 120 and 60 give 18000 / 2 = 9000 and a result of about
                // 94.87.
                return Math.Sqrt(quadreticSum / flag);
            }
            else
            {
                // Once full, the mean is taken over all 256 slots, so the value follows the last
                // 256 readings.
                return Math.Sqrt(quadreticSum / BUFFERLENGTH);
            }
        }
        /// <summary>
        /// 重置缓存区
        /// </summary>
        public void ResetBuffer()
        {
            if(loadFactorBuffer == null)
            {
                return;
            }
            for(int i=0;i< loadFactorBuffer.Length;i++)
            {
                loadFactorBuffer[i] = 0;
            }
            // Clearing the index and the filled flag together makes the next call average from a
            // single sample again; isAlarm is not touched here.
            isFilled = false;
            quadreticSum = 0;
            flag = 0;

        }
        #endregion


    }
}
