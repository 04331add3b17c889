namespace NcTune.Chart
{
    /// <summary>
    /// The value range a palette maps onto its colours.
    /// </summary>
    public struct Range
    {
        public Range(double min, double max)
        {
            Min = min;
            Max = max;
        }

        public double Min { get; private set; }

        public double Max { get; private set; }
    }
}
