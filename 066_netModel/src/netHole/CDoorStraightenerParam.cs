using System;
using System.Collections.Generic;
using netToolLib;

namespace netHole
{
    /// <summary>
    /// 校直锁参数
    /// </summary>
    [Serializable]
    public class CDoorStraightenerParam
    {
        /// <summary>
        /// A distance below this value, in the same units as UpDistance and DownDistance, counts as
        /// zero when the single-side type is decided.
        /// </summary>
        public const double MachiningTolerance = 0.1;

        #region 校直锁参数
        /// <summary>
        /// 机加工ID
        /// </summary>
		public String MachineId { get; set; }
        /// <summary>
        /// 开槽加工ID
        /// </summary>
        public String SlotMachineId { get; set; }
        /// <summary>
        /// 开槽底面加工ID
        /// </summary>
        public String SlotInnerMachineId { get; set; }
        /// <summary>
        /// 机加工ID
        /// </summary>
		public List<String> HoleMachineIds { get; set; }
        /// <summary>
        /// 当前加工面
        /// </summary>
        public OperatePlaneFlags CurFace { get; set; } = OperatePlaneFlags.Up;
        /// <summary>
        /// 箭头面
        /// </summary>
        public OperatePlaneFlags ArrowFace { get; set; } = OperatePlaneFlags.Right;
        /// <summary>
        /// 方向（前后左右） 为错边方向
        /// </summary>
        public OperatePlaneFlags Direction { get; set; } = OperatePlaneFlags.Back;

        /// <summary>
        /// 单边通校直的加工刀具方向
        /// </summary>
        public OperatePlaneFlags ThroughStraiteneHeadFace { get; set; } = OperatePlaneFlags.Right;

        /// <summary>
        /// 校直锁的类型
        /// </summary>
        public int StraightenerType { get; set; } = 1;
        /// <summary>
        /// 是否是单边非通校直锁
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool IsSingleSideNotThroughStraightener
        {
            // This is true only for type 2 when exactly one of UpDistance and DownDistance is
            // under the tolerance. For example Up 0.05 and Down 100 gives true, and Up 0.05 and
            // Down 0.05 gives false. A value of exactly 0.1 counts as neither side, so the result
            // is false.
            get
            {
                // Every other type number returns false whatever the distances are.
                if (this.StraightenerType == 2)
                {
                    if ((this.UpDistance < MachiningTolerance && this.DownDistance > MachiningTolerance)
                   || (this.UpDistance > MachiningTolerance && this.DownDistance < MachiningTolerance))
                    {
                        return true;
                    }
                    return false;
                }
                return false;
            }
        }

        /// <summary>
        /// 通校直锁是否激活
        /// </summary>
        public bool IsThroughStraitenerActive { get; set; }
        /// <summary>
        /// 通校直锁预开槽开关
        /// </summary>
        public bool IsPreInnerSlotActive { get; set; }

        /// <summary>
        /// No default, so this starts as false.
        /// </summary>
        public bool SymmetrayHole { get; set; }
        /// <summary>
        /// Head-face milling defaults: a radius of 3, a depth of 3 and a speed of 500.
        /// </summary>
        public double HeadFaceMillingRadius { get; set; } = 3;
        public double HeadFaceMillingDepth { get; set; } = 3;
        public double HeadFaceMillingSpeed { get; set; } = 500;
        /// <summary>
        /// 校直锁的竖直间距
        /// </summary>
        public double DistanceY { get; set; } = 10;
        /// <summary>
        /// 深度
        /// </summary>
        public double Depth { get; set; } = 6;
        /// <summary>
        /// 通校直锁预开槽深度
        /// </summary>
        public double PreInnerSlotDepth { get; set; } = 1;
        /// <summary>
        /// 校直锁竖直方向宽度
        /// </summary>
        public double Width { get; set; } = 8;
        /// <summary>
        /// 校直锁上侧距离
        /// </summary>
        public double UpDistance { get; set; } = 100;
        /// <summary>
        /// 校直锁下侧距离
        /// </summary>
        public double DownDistance { get; set; } = 100;
        /// <summary>
        /// 孔与孔的间距
        /// </summary>
        public double SpaceBetweenHole { get; set; } = 100;

        /// <summary>
        /// 校直锁孔距离
        /// </summary>
        public double StraitenerHoleDistance { get; set; } = 100;
        /// <summary>
        /// 校直锁孔直径
        /// </summary>
        public double StraitenerHoleDiameter { get; set; } = 30;
        /// <summary>
        /// 校直锁孔数量
        /// </summary>
        public int StraitenerHolesAmount { get; set; } = 3;
        /// <summary>
        /// 校直锁孔深度
        /// </summary>
        public double StraitenerHolesDepth { get; set; } = 6;
        #endregion

        /// <summary>
        /// 加工方向
        /// </summary>
        public int ProcessingMethod { get; set; } = -1;
        /// <summary>
        /// 整个过程的加工速度
        /// </summary>
        public double MachiningSpeed { get; set; } = 1000.0;

        /// <summary>
        /// 单边不通校直开槽的进刀方式
        /// </summary>
        public int SingleSideStraighterSlotFeedMethod { get; set; } = -1;

        /// <summary>
        /// 单边不通校直开槽的退刀方式
        /// </summary>
        public int SingleSideStraighterSlotExitMethod { get; set; } = -1;

        /// <summary>
        /// 加工瑕疵表面是否开启吸尘
        /// </summary>
        public bool IsRemoveDustAfterProcessed;
        /// <summary>
        /// 破孔厚度
        /// </summary>
        public double BrokenSkinThickness { get; set; }
        /// <summary>
        /// 铣刀加工速度
        /// </summary>
        public double BrokenSkinSpeed { get; set; }
        //加工面参数集合
        public bool IsProcess = true;
        /// <summary>
        /// Tool numbers start as empty strings, not null.
        /// </summary>
        public String ToolNo = String.Empty;
        public String HoleToolNo = String.Empty;
        public String PreInnerSlotToolNo = String.Empty;
    }
}
