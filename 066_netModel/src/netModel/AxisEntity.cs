/*
 * Axis record: a code plus an active flag defaulting to true.
 */
namespace netModel
{
    /// <summary>
    /// 钻机轴实体
    /// </summary>
    public class AxisEntity
    {
        public string Code;
        public bool IsActive = true;
    }
}
