namespace netG
{
    /// <summary>
    /// Members carry no explicit values, so they number 0 to 4 in order; reordering changes any
    /// stored or serialized numbers.
    /// </summary>
    public enum WorkingMode
    {
        /// <summary>
        /// 闭合区域边界往返作业
        /// </summary>
        ClosedRoundTrip,
        /// <summary>
        /// 闭合区域边界单程作业
        /// </summary>
        ClosedOneWay,
        /// <summary>
        /// 非闭合区域往返作业
        /// </summary>
        OpenedRoundTrip,
        /// <summary>
        /// 非闭合区域单程作业
        /// </summary>
        OpenedOneWay,
        /// <summary>
        /// 单块地
        /// </summary>
        SinglePiece,
        /// <summary>
        /// 双工位重型整板机肩铰孔加工: the name the MatrixControl callers use for the single-piece mode
        /// </summary>
        双工位重型整板机肩铰孔加工 = SinglePiece
    }

}
