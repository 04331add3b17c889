namespace Obledex.Laser.NcConfig.Data
{
    /// <summary>
    /// 视图包括模式。
    /// </summary>
    public enum VisualWrapping
    {
        //
        // 摘要:
        //     文本不换行。如果一行中余下的内容对于可用宽度而言太长，则一直书写到边距处并越出边距。
        NoWrap = 0,
        //
        // 摘要:
        //     如果一行中余下的内容对于可用宽度而言太长，则将文本回卷到内容框的下一行。
        Wrap = 1
    }
}
