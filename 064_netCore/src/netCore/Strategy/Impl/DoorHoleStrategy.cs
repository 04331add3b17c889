/*
 * Rebuilds a door hole from its parameters, which are left unchanged, and swaps it into the
 * panel's object list at the old hole's position.
 */
using netCore.ParamHelper;
using netDxf;
using netHole;
using netHoleModel;
using netModel.netHole;
using System.Collections.Generic;

namespace netCore.Strategy.Impl
{
    public class DoorHoleStrategy : AbstractStrategy
    {
        public override void Move(CBasePanel panel, BaseCamObject camObject)
        {
            CBaseDoorHole holeDoor = (CBaseDoorHole)camObject;
            var holeObj = ParamToDoorHole.GetDoorHoleFromParam(panel, holeDoor.ParamObj, holeDoor);
            // A null result leaves the existing hole where it is.
            if (holeObj != null)
            {
                var index = panel.ObjCollection.FindIndex(o => o == holeDoor);
                panel.ObjCollection.Remove(holeDoor);
                panel.ObjCollection.Insert(index, holeObj);
            }
        }
    }
}
