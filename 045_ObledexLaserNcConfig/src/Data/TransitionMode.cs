namespace Obledex.Laser.NcConfig.Data
{
    /// <summary>
    /// 过渡模式。
    /// </summary>
    public enum TransitionMode
    {
        /// <summary>
        /// 从右往左。
        /// </summary>
        Right2Left = 0,

        /// <summary>
        /// 从左往右。
        /// </summary>
        Left2Right = 1,

        /// <summary>
        /// 从下往上。
        /// </summary>
        Bottom2Top = 2,

        /// <summary>
        /// 从上往下。
        /// </summary>
        Top2Bottom = 3,

        /// <summary>
        /// 从右往左带渐变。
        /// </summary>
        Right2LeftWithFade = 4,

        /// <summary>
        /// 从左往右带渐变。
        /// </summary>
        Left2RightWithFade = 5,

        /// <summary>
        /// 从下往上带渐变。
        /// </summary>
        Bottom2TopWithFade = 6,

        /// <summary>
        /// 从上往下带渐变。
        /// </summary>
        Top2BottomWithFade = 7,

        /// <summary>
        /// 透明度过渡。
        /// </summary>
        Fade = 8,

        /// <summary>
        /// 自定义过渡。
        /// </summary>
        Custom = 9
    }
}
