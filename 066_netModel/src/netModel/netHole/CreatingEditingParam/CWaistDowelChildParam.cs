/*
 * Holds the settings for waist-round child dowels. These cover placement (up and down distances,
 * spacing, count, creation type and custom up and down positions), cut size (depth, length, width
 * and side-to-lower-face distance), rotation, three tool numbers and two speeds. It is a
 * serializable data holder with defaults filled in and no logic of its own.
 */
using System;
using System.Collections.ObjectModel;
using netHole;

namespace netModel.netHole.CreatingEditingParam
{
    /// <summary>
    /// 腰圆子榫 相关
    /// </summary>
    [Serializable]
    public class CWaistDowelChildParam
    {
        public double RotateAngle { get; set; }
        public double Radius { get; set; }
        public int MachiningDirection { get; set; }

        /// <summary>
        /// 创建类型 1 2
        /// </summary>
        public int CreateType { get; set; } = 2;

        public double DistanceXUp { get; set; } = 100;
        public double DistanceXDown { get; set; } = 100;
        public double SpaceBetweenHole { get; set; } = 200;

        /// <summary>
        /// 默认2个孔
        /// </summary>
        public int Amount { get; set; } = 2;

        /// <summary>
        /// 深度
        /// </summary>
        public double Depth { get; set; } = 3;

        /// <summary>
        /// 第一个槽的长 = 孔半径 + 长；第二个槽的长 = 孔半径+宽+长
        /// </summary>
        public double Length { get; set; } = 10;  // 长

        /// <summary>
        /// 第一个槽的宽:宽      第二个槽的宽:宽加宽
        /// </summary>
        public double Width { get; set; } = 6;  // 宽

        /// <summary>
        /// 侧面到下板面距离，默认 = 10
        /// </summary>
        public double SideToDownPanel { get; set; } = 10;  // 侧面到下板面距离
        /// <summary>
        /// The rotation axis defaults to the X unit vector, and it is a public field, not a
        /// property.
        /// </summary>
        public netDxf.Vector3 RotateAngleNormal = netDxf.Vector3.UnitX;
        /// <summary>
        /// Both position collections start empty, and as ObservableCollections they raise change
        /// notifications when items are added or removed.
        /// </summary>
        public ObservableCollection<BaseCustomerPositionInfo> CustomerUpPosCoors { get; set; } = new ObservableCollection<BaseCustomerPositionInfo>();
        public ObservableCollection<BaseCustomerPositionInfo> CustomerDownPosCoors { get; set; } = new ObservableCollection<BaseCustomerPositionInfo>();
        /// <summary>
        /// All three tool numbers start as empty strings, not null.
        /// </summary>
        public string ToolNo = string.Empty;
        public string ToolNoObliqueSlot = string.Empty;
        public string ToolNoClearEdge = string.Empty;

        /// <summary>
        /// 进给速度
        /// </summary>
        public double FeedSpeed { get; set; } = 300;
        /// <summary>
        /// 加工速度
        /// </summary>
        public double MachiningSpeed { get; set; } = 300;

    }
}
