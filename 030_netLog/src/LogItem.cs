/*
 * LogType tells event entries from state entries and is stored by name; LogItem carries one entry
 * from writer to buffer, database and query results, with CreateTime kept as text.
 */
using System;

namespace netLog
{
    /// <summary>
    /// 日志用户类型
    /// </summary>
    public enum LogType
    {
        Event,
        StateIn,
        StateOut        
    }
    
    /// <summary>
    /// 日志内容
    /// </summary>
    public struct LogItem
    {
        public string Flag;        
        public LogType Type;        
        public string StateId;        
        public string Source;        
        public string Text;
        public string CreateTime;
        public bool IsHistory;
    }
}
