/*
 * Serializable parameter set for T-shaped skeleton door boards, in which a craft board is bound to
 * a skeletal line: faces, board and slot sizes, machine ids per style, tools, edge clearing,
 * cutting direction and slow-down settings.
 */
using System;
using System.Collections.Generic;
using netDxf;
using netDxf.Entities;
using netModel.Enum;
using netModel.netG;
using netToolLib;

namespace netModel.netHole
{
    /// <summary>
    /// [Serializable] covers every field and every auto-property backing field here, so renaming
    /// any of them can break data already saved in binary form.
    /// </summary>
    [Serializable]
    public class CSkeletonDoorBoardTParam
    {
        /// <summary>
        /// Same face defaults as the L board parameters: up, left and back.
        /// </summary>
        public OperatePlaneFlags CurFace { get; set; } = OperatePlaneFlags.Up;
        public OperatePlaneFlags ArrowFace { get; set; } = OperatePlaneFlags.Left;
        public OperatePlaneFlags Direction { get; set; } = OperatePlaneFlags.Back;
        //工艺板+骨骼绑定
        /// <summary>
        /// 工艺板长度
        /// </summary>
        public double TBoardLen { get; set; } = 300;
        /// <summary>
        /// 工艺板宽度
        /// </summary>
        public double TBoardWidth { get; set; } = 200;
        /// <summary>
        /// 工艺板滑槽高度
        /// </summary>
        public double TBoardSlotHeight { get; set; } = 6.5;
        /// <summary>
        /// 骨骼线滑槽高度
        /// </summary>
        public double TLineSlotHeight { get; set; } = 7;
        /// <summary>
        /// 骨骼线内部滑槽高度
        /// </summary>
        public double TLineSlotInnerHeight { get; set; } = 7;
        /// <summary>
        /// 裁切方向高度
        /// </summary>
        public double TLineSlotFaceHeight { get; set; } = -1;
        /// <summary>
        /// 工艺板滑槽宽度
        /// </summary>
        public double TBoardSlotWidth { get; set; } = 10.5;
        /// <summary>
        /// 工艺板边厚度
        /// </summary>
        public double TBoardEdgeWidth { get; set; } = 8;
        /// <summary>
        /// 骨骼线内部厚度
        /// </summary>
        public double TLineInnerWidth { get; set; } = 8;
        /// <summary>
        /// 骨骼线外部厚度
        /// </summary>
        public double TLineOuterWidth { get; set; } = 8;
        /// <summary>
        /// 骨骼线顶部厚度
        /// </summary>
        public double TLineFaceWidth { get; set; } = 10;

        /// <summary>
        /// 左侧高度
        /// </summary>
        public double TLeftHeight { get; set; } = 0.3;
        /// <summary>
        /// 倒角补偿
        /// </summary>
        public double TChamferBias { get; set; } = 0.2;

        /// <summary>
        /// This is a public field here, while the L board's CutToolDiameter is a property, so
        /// reflection or data binding that lists only properties will not see it.
        /// </summary>
        public double CutToolDiameter;

        /// <summary>
        /// MachineId has no initializer, so it starts null, unlike the L board's empty string, and
        /// callers must handle null. The per-style dictionary starts empty, and its indexer throws
        /// KeyNotFoundException for a missing style.
        /// </summary>
        public string MachineId { get; set; }
        public Dictionary<MachineStyleEnum, string> MachineIdDic = new Dictionary<MachineStyleEnum, string>();

        /// <summary>
        /// Both tool numbers start empty rather than null.
        /// </summary>
        public string ToolNo { get; set; } = string.Empty;
        public string CutToolNo { get; set; } = string.Empty;

        /// <summary>
        /// 是否绑定当前面的长度宽度
        /// </summary>
        public bool BindPanelLengthAndWidth { get; set; }

        /// <summary>
        /// 去边厚度
        /// </summary>
        public double ClearEdgeThickness { get; set; } = 1;
        /// <summary>
        /// ClearEdgeSpeed 800 and SlowSpeed 1200 match the L board defaults.
        /// </summary>
        public double ClearEdgeSpeed { get; set; } = 800;

        /// <summary>
        /// 裁切方向【-1,1】
        /// </summary>
        public int CutDirection { get; set; } = 1;

        /// <summary>
        /// 减速长度
        /// </summary>
        public double SlowLen { get; set; } = 5;

        /// <summary>
        /// 减速速度
        /// </summary>
        public double SlowSpeed { get; set; } = 1200;

        public bool IsProcess = true;
        public bool PassChecked = true;

        /// <summary>
        /// TTrimming, SlowType, CutSpeed and IsCornerFirst have no initializer, so they start at
        /// zero or false.
        /// </summary>
        public double TTrimming { get; set; }

        public int SlowType { get; set; }

        public double CutSpeed { get; set; }

        public bool IsCornerFirst { get; set; }
    }
}
