
namespace netModel.netG
{
    public enum SideSlotLocationType // 判断 这个侧面槽 在第一侧面的什么位置
    {
        /// <summary>
        /// Only NormalEdge is given a value; the others follow as 1 and 2.
        /// </summary>
        NormalEdge = 0, // 在 板边
        ProfiledEdge, // 在 异形边 
        Inner, // 在 板内
        // -- names the netCore callers use (aliases of the values above, or values of their own) --
        NoKnowned = 4,
        None = 5,
        // -- end of netCore names --
    }
}
