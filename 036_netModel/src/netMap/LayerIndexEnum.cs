/*
 * Layer indices start at None = -1; Panel is 0 and each following layer counts up by one.
 */
namespace netMap
{
    public enum LayerIndexEnum : int    //与XML中图层顺序一一对应
    {
        None = -1,
        Panel,
        UpObj,
        DownObj,
        SideObj,
        UnProcess,
        UnMatchedTool,
        UpSlot,
        PanelEdge,
        DownUnProcess,
        SideUnProcess,
        Processed,       //已加工的处理对象
        Processing,      //正加工的处理对象
        IsWoodPin

    }
}
