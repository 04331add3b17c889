/*
 * Serializable parameter set for L-shaped skeleton door boards: faces, machine ids per style,
 * board and slot sizes, tools, edge clearing, cutting direction and slow-down settings, most of
 * which have explicit defaults.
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
    public class CSkeletonDoorBoardLParam
    {
        /// <summary>
        /// These defaults (up, left and back) differ from BaseParam3D only in ArrowFace, which is
        /// right there.
        /// </summary>
        public OperatePlaneFlags CurFace { get; set; } = OperatePlaneFlags.Up;
        public OperatePlaneFlags ArrowFace { get; set; } = OperatePlaneFlags.Left;
        public OperatePlaneFlags Direction { get; set; } = OperatePlaneFlags.Back;

        /// <summary>
        /// MachineId starts empty rather than null, and the per-style dictionary starts empty.
        /// Reading a missing style through the indexer throws KeyNotFoundException, while
        /// TryGetValue does not.
        /// </summary>
        public string MachineId { get; set; } = "";
        public Dictionary<MachineStyleEnum, string> MachineIdDic = new Dictionary<MachineStyleEnum, string>();


        /// <summary>
        /// 是否绑定当前面的长度宽度
        /// </summary>
        public bool BindPanelLengthAndWidth { get; set; }

        //骨骼门板
        /// <summary>
        /// 骨骼门板长度
        /// </summary>
        public double BoardLen { get; set; } = 200;
        /// <summary>
        /// 骨骼门板宽度
        /// </summary>
        public double BoardWidth { get; set; } = 100;
        /// <summary>
        /// 骨骼门板滑槽宽度
        /// </summary>
        public double BoardSlotWidth { get; set; } = 7;
        /// <summary>
        /// 骨骼门板滑槽高度
        /// </summary>
        public double BoardSlotHeight { get; set; } = 7;
        /// <summary>
        /// 骨骼线滑槽高度
        /// </summary>
        public double LineSlotHeight { get; set; } = 7;
        /// <summary>
        /// 骨骼线外扩高度
        /// </summary>
        public double LineFaceHeight { get; set; } = -1;
        /// <summary>
        /// 骨骼线顶面宽度
        /// </summary>
        public double LineFaceWidth { get; set; } = 7;
        /// <summary>
        /// 骨骼线滑槽宽度
        /// </summary>
        public double LineSlotWidth { get; set; } = 7;

        /// <summary>
        /// 左侧高度
        /// </summary>
        public double LeftHeight { get; set; } = 0.3;

        /// <summary>
        /// 倒角补偿
        /// </summary>
        public double ChamferBias { get; set; } = 0.2;

        /// <summary>
        /// Both tool numbers start empty rather than null.
        /// </summary>
        public string ToolNo { get; set; } = string.Empty;
        public string CutToolNo { get; set; } = string.Empty;

        /// <summary>
        /// 去边厚度
        /// </summary>
        public double ClearEdgeThickness { get; set; } = 1;

        public double ClearEdgeSpeed { get; set; } = 800;

        /// <summary>
        /// 裁切方向【-1,1】
        /// </summary>
        public int CutDirection { get; set; } = 1;

        /// <summary>
        /// 减速速度
        /// </summary>
        public double SlowSpeed { get; set; } = 1200;

        /// <summary>
        /// 减速长度
        /// </summary>
        public double SlowLen { get; set; } = 5;

        public bool IsProcess = true;
        public bool PassChecked = true;

        /// <summary>
        /// The properties from here down have no initializer, so a new instance has zero Trimming,
        /// CutToolDiameter, SlowType and CutSpeed, and false IsCornerFirst.
        /// </summary>
        public double Trimming { get; set; }

        public double CutToolDiameter { get; set; }

        public int SlowType { get; set; }

        public double CutSpeed { get; set; }

        public bool IsCornerFirst { get; set; }
    }
}
