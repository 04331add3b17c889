/*
 * Plain Min and Max pair; the constructor does not check that Min ≤ Max.
 */
using System;

namespace netModel
{
    public class DoubleRange
    {
        public Double Min;
        public Double Max;
        public DoubleRange(Double minpa, Double maxpa)
        {
            Min = minpa;
            Max = maxpa;
        }

    }
}
