/*
 * Picks the 3D milling handler matching a 3D parameter object's runtime type. Door hole and door
 * handle parameters each get a new handler built around that same parameter object.
 */
#region Using directives

using netCore.MachinePoints;
using netCore.MachinePoints.MillingFor3D;
using netHole;
using netModel.netHole;

#endregion

namespace netCore.MachinePoints
{
    public class MillingFor3DFactory
    {
        /// <summary>
        /// 根据传入的3D参数实例的类型不同出相应的处理逻辑
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static BaseMillingFor3DPos GetMillingFor3DPos(BaseParam3D param)
        {
            switch (param)
            {
                case CDoorHoleParam doorHoleParam:
                    return new MillingFor3DDoorHolePos(doorHoleParam);
                case CDoorHandleParam doorHandleParam:
                    return new MillingFor3DDoorHandlePos(doorHandleParam);
            }

            // Any other parameter type, or a null param, matches no case and gets null.
            return null;
        }
    }
}
