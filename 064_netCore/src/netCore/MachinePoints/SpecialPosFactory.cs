/*
 * Maps a special-slot type to a new, empty handler object for that slot. The handler's parameters,
 * tool and panel fields are left unset and must be filled by the caller before it computes points.
 */
using netModel.Enum;
using netCore.MachinePoints.SpecialSlot;

namespace netCore.MachinePoints
{
    /// <summary>
    /// 定来料生成相应的子类对象
    /// </summary>
    public class SpecialPosFactory
    {
        /// <summary>
        /// 直接得出相应的Slot子类
        /// 里面的Param实体的获得是在子类中得到的
        /// </summary>
        /// <param name="slotType"></param>
        /// <returns></returns>
        public static BaseSpecialSlotPos GetSpecialSlotPos(SpecialSlotEnum slotType)
        {
            // Each call builds a fresh handler, so handlers share no state between calls.
            switch (slotType)
            {
                case SpecialSlotEnum.SpecialSlotHingeStep:
                    {
                        return new SpecialSlotHingeStepPos();
                    }
                case SpecialSlotEnum.SpecialSlotHingeNormal:
                    {
                        return new SpecialSlotHingeNormalPos();
                    }
                case SpecialSlotEnum.SpecialSlotDoorHole:
                    {
                        return new SpecialSlotDoorHolePos();
                    }
                case SpecialSlotEnum.SpecialSlotDoorEllipse:
                    {
                        return new SpecialSlotDoorEllipsePos();
                    }
                case SpecialSlotEnum.SpecialSlotNormal:
                    {
                        return new SpecialSlotNormalPos();
                    }
            }

            // Any slot type not listed falls through to null, and callers that use the result
            // right away would fail on it.
            return null;
        }
    }
}
