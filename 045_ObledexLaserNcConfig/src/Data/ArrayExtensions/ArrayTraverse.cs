using System;

namespace Obledex.Laser.NcConfig.Data.ArrayExtensions
{
    /// <summary>
    /// Walks every index of an array of any rank, the last dimension fastest: Position is the current
    /// index per dimension, Step moves on and returns false after the last element.
    /// </summary>
    internal class ArrayTraverse
    {
        public int[] Position;
        private readonly int[] _maxLengths;

        public ArrayTraverse(Array array)
        {
            _maxLengths = new int[array.Rank];
            for (var i = 0; i < array.Rank; ++i)
            {
                _maxLengths[i] = array.GetLength(i) - 1;
            }
            Position = new int[array.Rank];
        }

        public bool Step()
        {
            for (var i = Position.Length - 1; i >= 0; --i)
            {
                if (Position[i] < _maxLengths[i])
                {
                    Position[i]++;
                    for (var j = i + 1; j < Position.Length; j++)
                    {
                        Position[j] = 0;
                    }
                    return true;
                }
            }
            return false;
        }
    }
}
