using netG;

namespace netModel.Param
{
    /// <summary>
    /// Table-rise switch settings, two for the X direction and two for the Y direction; each starts
    /// as an empty SwitchInfo rather than null.
    /// </summary>
    public class TableRiseEntity
    {
        /// <summary>
        /// X方向台面升起的X1开关信息
        /// </summary>
        public SwitchInfo XHorTableRiseInfo = new SwitchInfo();


        /// <summary>
        /// X方向台面升起的X2开关信息
        /// </summary>
        public SwitchInfo XHorTableRiseInfo2 = new SwitchInfo();


        /// <summary>
        /// y方向台面升起开关的信息，暂时是DMC1000上用的
        /// </summary>
        public SwitchInfo YHorTableRiseInfo = new SwitchInfo();

        /// <summary>
        /// y方向台面升起开关的信息，暂时是DMC1000用
        /// </summary>
        public SwitchInfo YHorTableRiseInfo2 = new SwitchInfo();
    }
}
