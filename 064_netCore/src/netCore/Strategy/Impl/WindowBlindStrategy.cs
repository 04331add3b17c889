/*
 * Shifts a window-blind cutout on a panel by the configured move offsets and then rebuilds it.
 * Move reads ArrowFace to choose the offset, X or Y, and its sign. CreateType chooses which stored
 * positions change: both up and down distances, only the up distance, or every custom coordinate.
 * Next, SideToDownPanel shifts by the Z offset when the blind sits on a side Z face. A new blind
 * is then built from the edited parameters and takes the old one's place in the panel's
 * collection. Simu has an empty body.
 */
using netCore.ParamHelper;

using netDxf;
using netHole;
using netHoleModel;
using netModel;
using netModel.netHole.BasePanelHoleSlot;
using netToolLib;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace netCore.Strategy.Impl
{
    public class WindowBlindStrategy : AbstractStrategy
    {
        public override void Move(CBasePanel panel, BaseCamObject camObject)
        {
            // The cast throws InvalidCastException unless camObject is a CBaseWindowBlind.
            CBaseWindowBlind cHole = (CBaseWindowBlind)camObject;
            // With CreateType 1, the up and down distances move by the same amount in opposite
            // directions, so their sum stays the same. For example, Up 100, Down 50 and an X
            // offset of 2 on PlusXFace give 98 and 52. An ArrowFace outside the four listed faces
            // leaves both distances as they are.
            if (cHole.ParamObj.CreateType == 1)
            {
                if (cHole.ParamObj.ArrowFace == OperatePlaneFlags.PlusXFace)
                {
                    cHole.ParamObj.DistanceXUp -= CHoleVar.MoveCraftParam.XPlusMoveDistance;
                    cHole.ParamObj.DistanceXDown += CHoleVar.MoveCraftParam.XPlusMoveDistance;
                }
                else if (cHole.ParamObj.ArrowFace == OperatePlaneFlags.PlusYFace)
                {
                    cHole.ParamObj.DistanceXUp -= CHoleVar.MoveCraftParam.YPlusMoveDistance;
                    cHole.ParamObj.DistanceXDown += CHoleVar.MoveCraftParam.YPlusMoveDistance;
                }
                else if (cHole.ParamObj.ArrowFace == OperatePlaneFlags.MinusXFace)
                {
                    cHole.ParamObj.DistanceXUp += CHoleVar.MoveCraftParam.XPlusMoveDistance;
                    cHole.ParamObj.DistanceXDown -= CHoleVar.MoveCraftParam.XPlusMoveDistance;
                }
                else if (cHole.ParamObj.ArrowFace == OperatePlaneFlags.MinusYFace)
                {
                    cHole.ParamObj.DistanceXUp += CHoleVar.MoveCraftParam.YPlusMoveDistance;
                    cHole.ParamObj.DistanceXDown -= CHoleVar.MoveCraftParam.YPlusMoveDistance;
                }
            }
            else if (cHole.ParamObj.CreateType == 2)
            {
                // With CreateType 2, only DistanceXUp moves. Here PlusYFace adds the Y offset and
                // MinusYFace subtracts it, the opposite of the signs used for CreateType 1.
                if (cHole.ParamObj.ArrowFace == OperatePlaneFlags.PlusXFace)
                {
                    cHole.ParamObj.DistanceXUp -= CHoleVar.MoveCraftParam.XPlusMoveDistance;
                }
                else if (cHole.ParamObj.ArrowFace == OperatePlaneFlags.PlusYFace)
                {
                    cHole.ParamObj.DistanceXUp += CHoleVar.MoveCraftParam.YPlusMoveDistance;
                }
                else if (cHole.ParamObj.ArrowFace == OperatePlaneFlags.MinusXFace)
                {
                    cHole.ParamObj.DistanceXUp += CHoleVar.MoveCraftParam.XPlusMoveDistance;
                }
                else if (cHole.ParamObj.ArrowFace == OperatePlaneFlags.MinusYFace)
                {
                    cHole.ParamObj.DistanceXUp -= CHoleVar.MoveCraftParam.YPlusMoveDistance;
                }
            }
            else
            {
                // With any other CreateType, the custom coordinate lists shift instead. Each up
                // entry's Position moves one way and each down entry's PositionDown moves the
                // other way, by the same axis offset.
                if (cHole.ParamObj.ArrowFace == OperatePlaneFlags.PlusXFace)
                {
                    cHole.ParamObj.CustomerUpPosCoors.ToList().ForEach(it => it.Position -= CHoleVar.MoveCraftParam.XPlusMoveDistance);
                    cHole.ParamObj.CustomerDownPosCoors.ToList().ForEach(it => it.PositionDown += CHoleVar.MoveCraftParam.XPlusMoveDistance);
                }
                else if (cHole.ParamObj.ArrowFace == OperatePlaneFlags.PlusYFace)
                {
                    cHole.ParamObj.CustomerUpPosCoors.ToList().ForEach(it => it.Position -= CHoleVar.MoveCraftParam.YPlusMoveDistance);
                    cHole.ParamObj.CustomerDownPosCoors.ToList().ForEach(it => it.PositionDown += CHoleVar.MoveCraftParam.YPlusMoveDistance);
                }
                else if (cHole.ParamObj.ArrowFace == OperatePlaneFlags.MinusXFace)
                {
                    cHole.ParamObj.CustomerUpPosCoors.ToList().ForEach(it => it.Position += CHoleVar.MoveCraftParam.XPlusMoveDistance);
                    cHole.ParamObj.CustomerDownPosCoors.ToList().ForEach(it => it.PositionDown -= CHoleVar.MoveCraftParam.XPlusMoveDistance);
                }
                else if (cHole.ParamObj.ArrowFace == OperatePlaneFlags.MinusYFace)
                {
                    cHole.ParamObj.CustomerUpPosCoors.ToList().ForEach(it => it.Position += CHoleVar.MoveCraftParam.YPlusMoveDistance);
                    cHole.ParamObj.CustomerDownPosCoors.ToList().ForEach(it => it.PositionDown -= CHoleVar.MoveCraftParam.YPlusMoveDistance);
                }
            }
            // This Z step runs whatever CreateType is. Faces other than the two side Z faces keep
            // SideToDownPanel unchanged.
            if (cHole.ParamObj.CurFace == OperatePlaneFlags.SidePlusZFace)
            {
                cHole.ParamObj.SideToDownPanel -= CHoleVar.MoveCraftParam.ZPlusMoveDistance;
            }
            else if (cHole.ParamObj.CurFace == OperatePlaneFlags.SideMinusZFace)
            {
                cHole.ParamObj.SideToDownPanel += CHoleVar.MoveCraftParam.ZPlusMoveDistance;
            }
            // By this point ParamObj has already been changed in place, so the rebuilt blind
            // reflects all of the offsets applied above.
            CBaseWindowBlind cBaseWindowBlind = ParamToWindowBlind.GetWindowBlindFromParam(panel, cHole.ParamObj, cHole);
            // Removing the old object before adding the rebuilt one keeps the blind from appearing
            // twice in the panel's collection.
            panel.ObjCollection.Remove(cHole);
            panel.ObjCollection.Add(cBaseWindowBlind);

        }

        public override void Simu()
        {
        }
    }
}
