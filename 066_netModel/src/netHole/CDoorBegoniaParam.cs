using System;
using netModel.netUiData;
using netModel.netHole;

namespace netHole
{
    /// <summary>
    /// 门铰链需要创建对应的槽时或者门锁框毛坯，需要创建对应的槽的时候，所用的槽的参数
    /// </summary>
    [Serializable]
    public class CDoorBegoniaParam
    {
        /// <summary>
        /// 是否添加斜槽
        /// </summary>
        public bool IsAddObliqueSlot = false;

        /// <summary>
        /// 是否添加小暗槽
        /// </summary>
        public bool IsAddLamello = false;

        /// <summary>
        /// 添加锁斜孔
        /// </summary>
        public bool IsAddObliqueHole = false;

        /// <summary>
        /// 添加斜面槽
        /// </summary>
        public bool IsAddObliquePlaneSlot = false;

        /// <summary>
        /// 添加斜面上的锁胆
        /// </summary>
        public bool IsAddObliquePlaneLock = false;

        /// <summary>
        /// 锁类型的参数对象
        /// </summary>
        public CLockParam Lock;

        /// <summary>
        /// 斜槽的参数对象
        /// </summary>
        public CObliqueSlotParam ObliqueSlot;

        /// <summary>
        /// 小暗槽的参数对象
        /// </summary>
        public LamelloParam Lamello;

        /// <summary>
        /// Oblique hole parameters. They are relevant when IsAddObliqueHole is set; the field may
        /// be null otherwise.
        /// </summary>
        public CObliqueHoleParam ObliqueHole;

        /// <summary>
        /// 槽的参数对象
        /// </summary>
        public CSlotParam Slot;
    }
}
