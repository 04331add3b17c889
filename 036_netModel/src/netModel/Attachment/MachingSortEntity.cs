/*
 * A serializable record for sorting machining items: row number and sub-panel name locate the
 * sub-panel, three ids link the base, parent and sub item, and SortIndex holds its position.
 */
using System;
using netModel.netG;
using netModel.Enum;
using netToolLib;

namespace netModel.Attachment
{
    /// <summary>
    /// 用于排序的 子类
    /// </summary>
    [Serializable]
    public class MachingSortEntity
    {
        /// <summary>
        /// 子板件 行号
        /// </summary>
        public int IndexNum;
        /// <summary>
        /// 子板件 名称 （行号够查找对应子板件）
        /// </summary>
        public string SubPanelName;

        public string BaseMachingId;
        public string ParentMachingId;
        public string SubMachingId;
        public CamObjectType BaseStyle;
        public MachineStyleEnum MachineStyle;
        public int SortIndex;
        public string ToolNo = "";
        public string XYCoor = "";

        public override string ToString()
        {
            // Gives enum names and values separated by spaces, and leaves out ParentMachingId,
            // ToolNo and XYCoor.
            return SubPanelName + " " + IndexNum + " " + BaseStyle.ToString() + " " + MachineStyle.ToString() + " " + SubMachingId + " " +
                BaseMachingId + " " + SortIndex;
        }
    }
}
