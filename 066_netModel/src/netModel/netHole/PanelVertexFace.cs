using System.Xml.Serialization;
using netModel.netHole.EnumFlags;

namespace netModel.netHole
{
    //-------一些枚举类型-------

    #region 柜旋后，板子顶点的对应关系


    public enum PanelVertexFace
    {
        /// <summary>
        /// Each name gives a corner as minimum (0) or maximum (1) along X, Y and Z; the value
        /// follows binary order with X as the highest bit, e.g. X1Y0Z1 = 4 + 0 + 1 = 5.
        /// </summary>
        X0Y0Z0, X0Y0Z1, X0Y1Z0, X0Y1Z1,
        X1Y0Z0, X1Y0Z1, X1Y1Z0, X1Y1Z1,
        // -- names the netCore callers use (aliases of the values above, or values of their own) --
        leftDownFront = X0Y0Z0,
        leftUpFront = X0Y0Z1,
        leftDownBack = X0Y1Z0,
        leftUpBack = X0Y1Z1,
        rightDownFront = X1Y0Z0,
        rightUpFront = X1Y0Z1,
        rightDownBack = X1Y1Z0,
        rightUpBack = X1Y1Z1,
        // -- end of netCore names --
    }

    #endregion
}
