/*
 * Extends Array with a ForEach that calls the callback with the array and the index tuple from an
 * ArrayTraverse walker, repeating while Step returns true; an empty array never calls it.
 */
using System;

namespace Obledex.Laser.NcConfig.Data.ArrayExtensions
{
    static class ArrayExtensions
    {
        public static void ForEach(this Array array, Action<Array, int[]> action)
        {
            if (array.LongLength == 0) return;
            var walker = new ArrayTraverse(array);
            do action(array, walker.Position);
            while (walker.Step());
        }
    }
}
