/*
 * ConcavePoint holds a 2-D position plus an Id and a Distance, and each is a read-write property
 * over its own private field.
 */
using netDxf;
using netDxf.Tables;
using netDxf.Blocks;
using netDxf.Entities;

namespace netMap
{
    public class ConcavePoint
    {
        private double _X;
        private double _Y;
        private int _Id;
        private double _Distance;

        public double X { get => _X; set => _X = value; }
        public double Y { get => _Y; set => _Y = value; }
        public int Id { get => _Id; set => _Id = value; }
        public double Distance { get => _Distance; set => _Distance = value; }

        /// <summary>
        /// Only X and Y are set here, so Id and Distance stay 0 until they are assigned.
        /// </summary>
        public ConcavePoint(double x, double y)
        {
            _X = x;
            _Y = y;
        }
    }
}
