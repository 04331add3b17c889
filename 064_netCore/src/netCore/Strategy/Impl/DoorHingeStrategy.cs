/*
 * Shifts a door hinge by the global move offsets in CHoleVar.MoveCraftParam and then rebuilds it.
 * Move first edits the numbers in the hinge's ParamObj. CreateType, Direction and ArrowFace decide
 * which fields change and by which offset. A second pass adds a depth or edge change for hinges of
 * type 里翘. Only then is ParamToDoorHinge asked to build hinges from the edited parameters. Those
 * replace every hinge on the panel that shares the old hinge's ParentGuIdCode.
 */
using netCore.ParamHelper;
using netCore.Strategy;
using netDxf;
using netHole;
using System;
using System.Linq;

namespace netCore.Strategy.Impl
{
    internal class DoorHingeStrategy : AbstractStrategy
    {
        public override void Move(CBasePanel panel, BaseCamObject camObject)
        {
            var doorHinge = (CBaseDoorHinge)camObject;


            // CreateType 1 moves DistanceXDown and DistanceXUp by the same amount in opposite
            // directions, so their sum is kept. Example: XPlusMoveDistance 5, DistanceXDown 100,
            // DistanceXUp 200, Top with LeftSide gives 95 and 205, still 300 in total. CreateType
            // values other than 1, 2 and 3 go straight to the hinge-type pass.
            if (doorHinge.ParamObj.CreateType == 1)
            {
                // Top and Down edges use XPlusMoveDistance, and ArrowFace must be LeftSide or
                // RightSide; any other ArrowFace leaves both distances as they are.
                if (doorHinge.ParamObj.Direction == netToolLib.OperatePlaneFlags.Top)
                {
                    if (doorHinge.ParamObj.ArrowFace == netToolLib.OperatePlaneFlags.LeftSide)
                    {
                        doorHinge.ParamObj.DistanceXDown -= CHoleVar.MoveCraftParam.XPlusMoveDistance;
                        doorHinge.ParamObj.DistanceXUp += CHoleVar.MoveCraftParam.XPlusMoveDistance;
                    }
                    else if (doorHinge.ParamObj.ArrowFace == netToolLib.OperatePlaneFlags.RightSide)
                    {
                        doorHinge.ParamObj.DistanceXDown += CHoleVar.MoveCraftParam.XPlusMoveDistance;
                        doorHinge.ParamObj.DistanceXUp -= CHoleVar.MoveCraftParam.XPlusMoveDistance;
                    }
                }
                else if (doorHinge.ParamObj.Direction == netToolLib.OperatePlaneFlags.Down)
                {
                    if (doorHinge.ParamObj.ArrowFace == netToolLib.OperatePlaneFlags.LeftSide)
                    {
                        doorHinge.ParamObj.DistanceXDown -= CHoleVar.MoveCraftParam.XPlusMoveDistance;
                        doorHinge.ParamObj.DistanceXUp += CHoleVar.MoveCraftParam.XPlusMoveDistance;
                    }
                    else if (doorHinge.ParamObj.ArrowFace == netToolLib.OperatePlaneFlags.RightSide)
                    {
                        doorHinge.ParamObj.DistanceXDown += CHoleVar.MoveCraftParam.XPlusMoveDistance;
                        doorHinge.ParamObj.DistanceXUp -= CHoleVar.MoveCraftParam.XPlusMoveDistance;
                    }
                }

                else if (doorHinge.ParamObj.Direction == netToolLib.OperatePlaneFlags.Left)
                {
                    // Left and Right edges use YPlusMoveDistance and test ArrowFace against Top
                    // and Down instead, with Top taking the signs LeftSide has on the Top and Down
                    // edges.
                    if (doorHinge.ParamObj.ArrowFace == netToolLib.OperatePlaneFlags.Top)
                    {
                        doorHinge.ParamObj.DistanceXDown -= CHoleVar.MoveCraftParam.YPlusMoveDistance;
                        doorHinge.ParamObj.DistanceXUp += CHoleVar.MoveCraftParam.YPlusMoveDistance;
                    }
                    else if (doorHinge.ParamObj.ArrowFace == netToolLib.OperatePlaneFlags.Down)
                    {
                        doorHinge.ParamObj.DistanceXDown += CHoleVar.MoveCraftParam.YPlusMoveDistance;
                        doorHinge.ParamObj.DistanceXUp -= CHoleVar.MoveCraftParam.YPlusMoveDistance;
                    }
                }
                else if (doorHinge.ParamObj.Direction == netToolLib.OperatePlaneFlags.Right)
                {
                    if (doorHinge.ParamObj.ArrowFace == netToolLib.OperatePlaneFlags.Top)
                    {
                        doorHinge.ParamObj.DistanceXDown -= CHoleVar.MoveCraftParam.YPlusMoveDistance;
                        doorHinge.ParamObj.DistanceXUp += CHoleVar.MoveCraftParam.YPlusMoveDistance;
                    }
                    else if (doorHinge.ParamObj.ArrowFace == netToolLib.OperatePlaneFlags.Down)
                    {
                        doorHinge.ParamObj.DistanceXDown += CHoleVar.MoveCraftParam.YPlusMoveDistance;
                        doorHinge.ParamObj.DistanceXUp -= CHoleVar.MoveCraftParam.YPlusMoveDistance;
                    }
                }
            }
            else if (doorHinge.ParamObj.CreateType == 2)
            {
                // CreateType 2 changes only DistanceXUp, with the same signs and offsets as
                // CreateType 1, while DistanceXDown keeps its value. Example: XPlusMoveDistance 5,
                // DistanceXUp 200, Top with RightSide gives 195.
                if (doorHinge.ParamObj.Direction == netToolLib.OperatePlaneFlags.Top)
                {
                    if (doorHinge.ParamObj.ArrowFace == netToolLib.OperatePlaneFlags.LeftSide)
                    {
                        doorHinge.ParamObj.DistanceXUp += CHoleVar.MoveCraftParam.XPlusMoveDistance;
                    }
                    else if (doorHinge.ParamObj.ArrowFace == netToolLib.OperatePlaneFlags.RightSide)
                    {
                        doorHinge.ParamObj.DistanceXUp -= CHoleVar.MoveCraftParam.XPlusMoveDistance;
                    }
                }
                else if (doorHinge.ParamObj.Direction == netToolLib.OperatePlaneFlags.Down)
                {
                    if (doorHinge.ParamObj.ArrowFace == netToolLib.OperatePlaneFlags.LeftSide)
                    {
                        doorHinge.ParamObj.DistanceXUp += CHoleVar.MoveCraftParam.XPlusMoveDistance;
                    }
                    else if (doorHinge.ParamObj.ArrowFace == netToolLib.OperatePlaneFlags.RightSide)
                    {
                        doorHinge.ParamObj.DistanceXUp -= CHoleVar.MoveCraftParam.XPlusMoveDistance;
                    }
                }
                else if (doorHinge.ParamObj.Direction == netToolLib.OperatePlaneFlags.Left)
                {
                    if (doorHinge.ParamObj.ArrowFace == netToolLib.OperatePlaneFlags.Top)
                    {
                        doorHinge.ParamObj.DistanceXUp += CHoleVar.MoveCraftParam.YPlusMoveDistance;
                    }
                    else if (doorHinge.ParamObj.ArrowFace == netToolLib.OperatePlaneFlags.Down)
                    {
                        doorHinge.ParamObj.DistanceXUp -= CHoleVar.MoveCraftParam.YPlusMoveDistance;
                    }
                }
                else if (doorHinge.ParamObj.Direction == netToolLib.OperatePlaneFlags.Right)
                {
                    if (doorHinge.ParamObj.ArrowFace == netToolLib.OperatePlaneFlags.Top)
                    {
                        doorHinge.ParamObj.DistanceXUp += CHoleVar.MoveCraftParam.YPlusMoveDistance;
                    }
                    else if (doorHinge.ParamObj.ArrowFace == netToolLib.OperatePlaneFlags.Down)
                    {
                        doorHinge.ParamObj.DistanceXUp -= CHoleVar.MoveCraftParam.YPlusMoveDistance;
                    }
                }
            }
            else if (doorHinge.ParamObj.CreateType == 3)
            {
                // CreateType 3 ignores Direction and picks the offset from ArrowFace alone: X for
                // RightSide and LeftSide, Y for Top and Down. Each entry in CustomerPosCoors has
                // Position moved one way and each entry in CustomerDownPosCoors has PositionDown
                // moved the other way. Empty lists change nothing.
                if (doorHinge.ParamObj.ArrowFace == netToolLib.OperatePlaneFlags.RightSide)
                {
                    // ToList turns the sequence into a List so that List.ForEach can be called on
                    // it.
                    doorHinge.ParamObj.CustomerPosCoors.ToList().ForEach(it => it.Position -= CHoleVar.MoveCraftParam.XPlusMoveDistance);
                    doorHinge.ParamObj.CustomerDownPosCoors.ToList().ForEach(it => it.PositionDown += CHoleVar.MoveCraftParam.XPlusMoveDistance);
                }
                else if (doorHinge.ParamObj.ArrowFace == netToolLib.OperatePlaneFlags.Top)
                {
                    doorHinge.ParamObj.CustomerPosCoors.ToList().ForEach(it => it.Position += CHoleVar.MoveCraftParam.YPlusMoveDistance);
                    doorHinge.ParamObj.CustomerDownPosCoors.ToList().ForEach(it => it.PositionDown -= CHoleVar.MoveCraftParam.YPlusMoveDistance);
                }
                else if (doorHinge.ParamObj.ArrowFace == netToolLib.OperatePlaneFlags.LeftSide)
                {
                    // With LeftSide, as with RightSide, Top and Down, the two lists move in
                    // opposite directions.
                    doorHinge.ParamObj.CustomerPosCoors.ToList().ForEach(it => it.Position += CHoleVar.MoveCraftParam.XPlusMoveDistance);
                    doorHinge.ParamObj.CustomerDownPosCoors.ToList().ForEach(it => it.PositionDown -= CHoleVar.MoveCraftParam.XPlusMoveDistance);
                }
                else if (doorHinge.ParamObj.ArrowFace == netToolLib.OperatePlaneFlags.Down)
                {
                    doorHinge.ParamObj.CustomerPosCoors.ToList().ForEach(it => it.Position -= CHoleVar.MoveCraftParam.YPlusMoveDistance);
                    doorHinge.ParamObj.CustomerDownPosCoors.ToList().ForEach(it => it.PositionDown += CHoleVar.MoveCraftParam.YPlusMoveDistance);
                }
            }

            // This pass runs after the CreateType pass whatever CreateType is. Only hinges of type
            // 里翘 are adjusted here.
            if (doorHinge.ParamObj.HingeType == netModel.Enum.HingeTypeEnum.里翘)
            {
                if (doorHinge.IsSide)
                {
                    // A side hinge moves along Z: SideToDownPanel grows by ZPlusMoveDistance and
                    // each hole's DistanceD1 shrinks by the same amount. Example: Z offset 2,
                    // SideToDownPanel 10, DistanceD1 8 gives 12 and 6.
                    doorHinge.ParamObj.SideToDownPanel += CHoleVar.MoveCraftParam.ZPlusMoveDistance;
                    foreach (var item in doorHinge.ParamObj.Holes)
                    {
                        item.DistanceD1 -= CHoleVar.MoveCraftParam.ZPlusMoveDistance;
                    }
                }
                else
                {
                    // A non-side hinge moves SideToDownPanel by an in-plane offset: plus Y for
                    // Top, minus Y for Down, plus X for Left, minus X for Right. Any other
                    // Direction leaves it unchanged.
                    if (doorHinge.ParamObj.Direction == netToolLib.OperatePlaneFlags.Top)
                    {
                        doorHinge.ParamObj.SideToDownPanel += CHoleVar.MoveCraftParam.YPlusMoveDistance;

                    }
                    else if (doorHinge.ParamObj.Direction == netToolLib.OperatePlaneFlags.Down)
                    {
                        doorHinge.ParamObj.SideToDownPanel -= CHoleVar.MoveCraftParam.YPlusMoveDistance;

                    }
                    else if (doorHinge.ParamObj.Direction == netToolLib.OperatePlaneFlags.Left)
                    {
                        doorHinge.ParamObj.SideToDownPanel += CHoleVar.MoveCraftParam.XPlusMoveDistance;

                    }
                    else if (doorHinge.ParamObj.Direction == netToolLib.OperatePlaneFlags.Right)
                    {
                        doorHinge.ParamObj.SideToDownPanel -= CHoleVar.MoveCraftParam.XPlusMoveDistance;
                    }
                }
            }

            // Regeneration has to follow every parameter edit above, because the new hinges are
            // computed from ParamObj as it stands at this point.
            var newDoorHinges = ParamToDoorHinge.GetDoorHingesFromParam(panel, doorHinge.ParamObj);
            // Removal goes by ParentGuIdCode, not by reference. It drops every hinge on the panel
            // that carries that code, not only doorHinge, so no older sibling stays next to the
            // new set.
            panel.DoorHinges.RemoveAll(it => it.ParentGuIdCode == doorHinge.ParentGuIdCode);
            // The new hinges are appended at the end of DoorHinges, so the list order after a move
            // can differ from the order before it.
            panel.DoorHinges.AddRange(newDoorHinges);
        }
    }
}
