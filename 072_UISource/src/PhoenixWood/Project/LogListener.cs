/*
 * Watches incoming warning log items and re-posts those whose text contains a registered listen
 * string as numbered state entries, so they stay shown until cleared. The singleton subscribes to
 * the log callback when it is created. AddListenString or AddOverLimitLogListener fill the match
 * set, HoldWarningLog appends each match to logList, and setting ClearStateInLog to true withdraws
 * the entries and empties the list. Dispose unsubscribes and drops the singleton.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Obledex.Phoenix.LogService;
using Obledex.Phoenix.Log;
using Obledex.Phoenix.MotionControl.Channel;
using Obledex.Phoenix.MotionControl.Channel.Motions;

namespace PhoenixWood.Project
{
    public class LogListener
    {
        Channel ch0;
        Auto auto;

        /// <summary>
        /// 单列
        /// </summary>
        private static LogListener instance;

        /// <summary>
        /// 日志监听类单列
        /// </summary>
        /// <value>LogListener的单列</value>
        public static LogListener Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LogListener();
                }
                return instance;
            }
        }

        /// <summary>
        /// Substrings to look for in warning text; a HashSet, so adding the same string twice has
        /// no effect.
        /// </summary>
        HashSet<string> listenStringSet = new HashSet<string>();

        /// <summary>
        /// 在用的警告日志序列号集合
        /// </summary>
        List<string> logList = new List<string>();

        /// <summary>
        /// 私有构造函数 订阅日志回调
        /// </summary>
        private LogListener()
        {
            Log.LogItemCallBack += LogItemArrived;
            ch0 = Obledex.Phoenix.Framework.Phoenix.GetObject("Phoenix.G.Ch0") as Channel;
            auto = Obledex.Phoenix.Framework.Phoenix.GetObject("Phoenix.G.Ch0.Auto") as Auto;
        }

        void LogItemArrived(LogItem logItem)
        {
            HoldWarningLog(logItem);
        }

        void HoldWarningLog(LogItem logItem)
        {
            // Only items flagged "Warning" that are not exceptions are held, and a text already
            // held is skipped so it never gets a second state entry.
            if (logItem.Flag == "Warning" && logItem.Type != LogType.Exception)
            {
                var logText = logItem.Text;

                if (logList.Contains(logText))
                {
                    return;
                }

                foreach(var str in listenStringSet)
                {
                    if (logText.Contains(str))
                    {
                        // The key suffix is the list length before the add, so the first held text
                        // is HoldWarning0; once 99 are held (keys 0 to 98), further matches are
                        // dropped.
                        var index = logList.Count;

                        if (index >= 99)
                        {
                            return;
                        }

                        logList.Add(logText);
                        Log.StateIn("Warning", "HoldWarning" + index, logText);
                        // Stops at the first matching listen string, so one text is added only
                        // once.
                        break;
                    }
                }

            }
        }

        /// <summary>
        /// 添加监听字符串
        /// </summary>
        public void AddListenString(string str)
        {
            listenStringSet.Add(str);
        }

        /// <summary>
        /// 清除写入的状态日志
        /// </summary>
        public bool ClearStateInLog
        {
            set
            {
                if(true == value)
                {
                    // Keys are rebuilt from 0 to Count-1, the same numbering HoldWarningLog used;
                    // this works because only the Clear below removes items from logList.
                    for(var i = 0; i < logList.Count; i++)
                    {
                        Log.StateOut("Information", "HoldWarning" + i, Obledex.Phoenix.Localization.Localizer.LS("PhoenixWood.ExitOverLimitLog", "退出超限位警告。"));
                    }

                    logList.Clear();
                }
            }
        }


        public void AddOverLimitLogListener()
        {
            AddListenString("限位");
        }

        public void Dispose()
        {
            Log.LogItemCallBack -= LogItemArrived;
            // Nulling the field makes the next Instance access build a fresh listener that
            // subscribes again.
            instance = null;
        }

    }
}
