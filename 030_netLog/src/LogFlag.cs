/*
 * Pairs a flag name with whether entries under it capture the call stack.
 */
namespace netLog
{
    /// <summary>
    /// 日志标记
    /// </summary>
    public struct LogFlag
    {
        public string Flag;
        public bool TraceStack;
    }
}
