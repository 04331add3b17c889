/*
 * Eight placement kinds numbered 0 to 7, plus None at -1.
 */
namespace MultiFilesBasic
{
    /// <summary>
    /// 摆放类型
    /// </summary>
    public enum Placement
    {
        None = -1,
        N = 0,
        M = 1,
        N1 = 2,
        M1 = 3,
        S = 4,
        R = 5,
        S1 = 6,
        R1 = 7,

    }
}
