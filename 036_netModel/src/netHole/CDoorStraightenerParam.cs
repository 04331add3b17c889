using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using netToolLib;

namespace netHole
{
    /// <summary>
    /// 矫直器存储类
    /// </summary>
    [Serializable]
    public class CDoorStraightenerParam
    {
        /// <summary>
        /// 工序ID
        /// </summary>
        public string MachineId { get; set; }
        /// <summary>
        /// Distances below 0.1 count as zero when deciding IsSingleSideNotThroughStraightener.
        /// </summary>
        public const double MachiningTolerance = 0.1;

        /// <summary>
        /// 槽孔工序ID(用于创建矫直器孔的面,当矫直器允许开槽时使用)
        /// </summary>
        public string SlotMachineId { get; set; }
        /// <summary>
        /// 水平方向孔的工序IDS
        /// </summary>
        public List<string> HoleMachineIds { get; set; }

        /// <summary>
        /// 单面非穿透矫直器铣槽后是否需要去粉尘
        /// </summary>
        public bool IsRemoveDustAfterProcessed = false;

        /// <summary>
        /// 是否是单面非穿透矫直器
        /// </summary>
        [XmlIgnore]
        public bool IsSingleSideNotThroughStraightener
        {
            // Not stored. It is recomputed from StraightenerType, UpDistance and DownDistance on
            // every read.
            get
            {
                // Only type 2 can be single-sided. Type 1 or any other value gives false.
                if (StraightenerType == 2)
                {
                    // True when exactly one distance is below tolerance. Up 0.05 and Down 100
                    // gives true, while both 100 or both 0 gives false. A distance of exactly 0.1
                    // is neither below nor above, so it never makes this true.
                    if ((UpDistance < MachiningTolerance && DownDistance > MachiningTolerance)
                        || (UpDistance > MachiningTolerance && DownDistance < MachiningTolerance))
                    {
                        return true;
                    }
                    return false;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Both flags start off, and SymmetrayHole defaults to false.
        /// </summary>
        public bool IsThroughStraitenerActive { get; set; } = false;
        public bool IsPreInnerSlotActive { get; set; } = false;
        public bool SymmetrayHole { get; set; }
        #region UI变量

        /// <summary>
        /// 当前加工面
        /// </summary>
        public OperatePlaneFlags CurFace { get; set; } = OperatePlaneFlags.Up;
        /// <summary>
        /// 箭头指向  面方向
        /// </summary>
        public OperatePlaneFlags ArrowFace { get; set; } = OperatePlaneFlags.Right;
        /// <summary>
        /// 铰链孔所在方向
        /// </summary>
        public OperatePlaneFlags Direction { get; set; } = OperatePlaneFlags.Back;


        /// <summary>
        /// 矫直器类型，1-穿透式 2-非穿透式
        /// </summary>
        public int StraightenerType { get; set; } = 1;
        /// <summary>
        /// 穿透矫直器 非穿透端的位置
        /// </summary>
        public OperatePlaneFlags ThroughStraiteneHeadFace { get; set; } = OperatePlaneFlags.Right;
        /// <summary>
        /// 爆皮厚度
        /// </summary>
        public double BrokenSkinThickness { get; set; }
        /// <summary>
        /// 爆皮速度
        /// </summary>
        public double BrokenSkinSpeed { get; set; }
        /// <summary>
        /// 头部面铣半径
        /// </summary>
        public double HeadFaceMillingRadius { get; set; } = 3;
        /// <summary>
        /// 头部面铣深度
        /// </summary>
        public double HeadFaceMillingDepth { get; set; } = 3;
        /// <summary>
        /// 头部面铣速度
        /// </summary>
        public double HeadFaceMillingSpeed { get; set; } = 500;
        /// <summary>
        /// 距离中间Y 
        /// </summary>
        public double DistanceY { get; set; } = 10;
        /// <summary>
        /// 第一类孔 开槽参数 深度
        /// </summary>
        public double Depth { get; set; } = 6;
        /// <summary>
        /// 前内槽铣刀深度
        /// </summary>
        public double PreInnerSlotDepth { get; set; } = 1;
        /// <summary>
        /// 第一类孔 开槽参数 宽度
        /// </summary>
        public double Width { get; set; } = 8;
        /// <summary>
        /// 距离上板距离 只有单面透，单面非透有
        /// </summary>
        public double UpDistance { get; set; } = 100;
        /// <summary>
        /// 距离下板距离 只有单面透，单面非透有
        /// </summary>
        public double DownDistance { get; set; } = 100;
        /// <summary>
        /// 矫直器孔之间距离
        /// </summary>
        public double SpaceBetweenHole { get; set; } = 100;
        /// <summary>
        /// 矫直器和孔之间的距离
        /// </summary>
        public double StraitenerHoleDistance { get; set; } = 100;
        /// <summary>
        /// 孔的直径
        /// </summary>
        public double StraitenerHoleDiameter { get; set; } = 30;
        /// <summary>
        /// 孔的个数
        /// </summary>
        public int StraitenerHolesAmount { get; set; } = 3;
        /// <summary>
        /// 孔的深度
        /// </summary>
        public double StraitenerHolesDepth { get; set; } = 6;
        #endregion

        #region 机床参数
        /// <summary>
        /// 是否要加工标识
        /// </summary>
        public bool IsProcess = true;
        /// <summary>
        /// 槽 铣刀信息
        /// </summary>
        public string ToolNo = string.Empty;
        /// <summary>
        /// 孔 铣刀信息
        /// </summary>
        public string HoleToolNo = string.Empty;
        /// <summary>
        /// 前内槽 铣刀信息
        /// </summary>
        public string PreInnerSlotToolNo = string.Empty;
        /// <summary>
        /// 槽加工方式: -1-顺铣 1-逆铣
        /// </summary>
        public int ProcessingMethod { get; set; } = -1;
        /// <summary>
        /// 槽加工速度
        /// </summary>
        public double MachiningSpeed { get; set; } = 1000;
        /// <summary>
        /// 单面非穿透矫直器切入方式 -1:由左至右 1:右至左
        /// 适用于单面非穿透矫直器
        /// </summary>
        public int SingleSideStraighterSlotFeedMethod { get; set; } = -1;
        /// <summary>
        /// 单面非穿透矫直器切出方式 -1:由左至右 1:右至左
        /// 适用于单面非穿透矫直器
        /// </summary>
        public int SingleSideStraighterSlotExitMethod { get; set; } = -1;
        #endregion
    }
}
