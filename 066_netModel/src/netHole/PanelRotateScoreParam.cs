/*
 * Collects fixed scoring weights. Positive values reward a kind of feature: hole, slot, milling,
 * lock or lamello. Negative values penalise it under conditions such as Down, PawFaces, PawNear,
 * FarTool and spindle avoidance, with severity rising by powers of ten. Everything is const, so
 * the numbers are compiled into each caller.
 */
using netModel.netG;

namespace netHole
{
    public class PanelRotateScoreParam
    {
        const int basicstore = 100;
        /// <summary>
        /// Because these are public const, every project that reads them must be recompiled after a
        /// value changes, or the old numbers stay baked in.
        /// </summary>
        public  const double NormalHole = 100;//普通孔得分
        public  const double NormalSlot = 300;//普通槽得分
        public  const double NormalMilling = 500;//普通的铣刀得分
        public  const double NormalLock = 200;//普通的锁铣刀
        public  const double NormalLamello = 200;//普通的定位楔
        
        public  const double DownLamello = -100;//如果竖孔扣分
        public  const double DownLock = -100;//如果竖孔扣分
        public  const double DownMilling = -1000;//如果竖铣加工扣分
        public  const double DownSlot = -1000;//如果竖铣加工扣分
        public  const double DownHole = -100;//如果竖铣加工扣分

        /// <summary>
        /// Within a condition, slots and milling usually weigh ten times holes: PawFacesSlot is
        /// -30000 against PawFacesHole's -3000, and DownSpindleAvoidSlot is -6000000 against
        /// DownSpindleAvoidHole's -600000.
        /// </summary>
        public  const double PawFacesHole = -3000;//如果爪子靠正面，如果是加工孔扣分
        public  const double PawFacesSlot = -30000;//如果爪子靠正面，如果是加工槽扣分
        public  const double PawFacesMilling = -30000;//如果爪子靠正面，如果是铣刀扣分
        public  const double PawFacesLock = -3000;//如果爪子靠正面，如果是铣刀扣分
        public  const double PawFacesLamello = -3000;//如果爪子靠正面，如果是铣刀扣分
        public  const double PawFacesHoleDown = -300000;//如果爪子靠正面，如果是加工孔扣分
        public  const double PawFacesSlotDown = -300000;//如果爪子靠正面，如果是加工槽扣分
        public  const double PawFacesMillingDown = -300000;//如果爪子靠正面，如果是铣刀扣分
        public  const double PawFacesLockDown = -300000;//如果爪子靠正面，如果是铣刀扣分
        public  const double PawFacesLamelloDown = -300000;//如果爪子靠正面，如果是铣刀扣分
        public  const double PawNearHole = -100;//如果爪子靠近其他表面，如果是加工孔扣分
        public  const double PawNearSlot = -100;//如果爪子靠近其他表面，如果是加工槽扣分
        public  const double PawNearMilling = -200;//如果爪子靠近其他表面，如果是铣刀扣分
        public  const double PawNearLock = -100;//如果爪子靠近其他表面，如果是铣刀扣分
        public  const double PawNearLamello = -100;//如果爪子靠近其他表面，如果是铣刀扣分

        public  const double FarToolHole = -30;//扣分
        public  const double FarToolSlot = -30;//扣分
        public  const double FarToolLock = -30;//扣分
        public  const double FarToolLamello = -30;//扣分
        
        public  const double  DownSpindleAvoidHole = -600000;//所有的表面都必须避让主轴
        public  const double  DownSpindleAvoidSlot = -6000000;//所有的表面都必须避让主轴
        public  const double  DownSpindleAvoidMilling = -6000000;//所有的表面都必须避让主轴
        public  const double  DownSpindleAvoidLamello = -600000;//所有的表面都必须避让主轴
        public  const double  DownSpindleAvoidLock = -600000;//所有的表面都必须避让主轴

        /// <summary>
        /// SpecialNoTools (-1,000,000,000) is 20 times Hole35Can (+50,000,000) in magnitude, so in
        /// a plain sum one SpecialNoTools exactly cancels twenty Hole35Can bonuses.
        /// </summary>
        public  const double SpecialNoTools = -1000000000;//特俗情况，没有刀头避让位置，一定不能加工
        public  const double Hole35Can = 50000000;//表背面3.5约束，尽量早点加工掉3.5的孔
        
        public  const double HoleDownInDiameters = -5500000;//当做完侧面上的孔，下面如果有多个孔，
        public  const double SpecialSideAndUpThenDown = -100000000;//如果沿着侧面向下，如果路上有正面或者背面特征加工，上下都是侧面，必须立刻加工
     
    }
}
