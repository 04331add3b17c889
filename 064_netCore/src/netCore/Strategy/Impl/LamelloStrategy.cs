/*
 * Moves a lamello feature by editing its ParamObj with the shared steps from
 * CHoleVar.MoveCraftParam and then regenerating the features built from those parameters.
 * IsCreateFrontOrBack chooses between the XOffset/YOffset fields and SideOffset. CreateType
 * chooses between single offsets (1, 2 and 4) and per-position lists (3). Direction selects the
 * axis that is treated as along the edge, and ArrowFace sets which sign along it is added. After
 * the edits, the whole group that shares the lamello's ParentGuIdCode in panel.Lamellos is
 * replaced by the regenerated list.
 */
using netDxf;
using netHole;
using netToolLib;
using System.Collections.Generic;
using Obledex.Phoenix.Localization;
using Obledex.Phoenix.LogService;

namespace netCore.Strategy.Impl
{
    class LamelloStrategy : AbstractStrategy
    {
        /// <summary>
        /// 移动
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="camObject"></param>
        public override void Move(CBasePanel panel, BaseCamObject camObject)
        {
            // camObject must be a CBaseLamello; if the as-cast gives null, the next line throws.
            var lamello = camObject as CBaseLamello;

            // Lamellos with a customized hypotenuse are logged with the localized not-supported
            // text and left alone; no parameter changes and no rebuild happen.
            if (lamello.IsHypotenuseCustomize)
            {
                Log.Information(lamello + Localizer.LS("MatrixControl.UI.UnsupportMove", "不支持移动"));
                return;
            }

            // Lamellos created front-or-back move on both plane axes: the along-edge value by
            // ArrowFace and the across-edge offset by Direction.
            if (lamello.ParamObj.IsCreateFrontOrBack)
            {
                // CreateType 1, 2 and 4 share one scalar rule. A CreateType other than 1 to 4
                // changes nothing here but still reaches the rebuild.
                if (lamello.ParamObj.CreateType == 1 || lamello.ParamObj.CreateType == 2 || lamello.ParamObj.CreateType == 4)
                {

                    if (lamello.ParamObj.Direction == OperatePlaneFlags.Back ||
                        lamello.ParamObj.Direction == OperatePlaneFlags.Front)
                    {
                        // The along-edge offset and DistanceXDown move by the same step in
                        // opposite senses, so their sum stays the same. For example, XOffset 20
                        // and DistanceXDown 80 with an X step of 5 and ArrowFace Right become 25
                        // and 75.
                        if (lamello.ParamObj.ArrowFace == OperatePlaneFlags.Right)
                        {
                            lamello.ParamObj.XOffset += CHoleVar.MoveCraftParam.XPlusMoveDistance;
                            lamello.ParamObj.DistanceXDown -= CHoleVar.MoveCraftParam.XPlusMoveDistance;
                        }
                        else if (lamello.ParamObj.ArrowFace == OperatePlaneFlags.Left)
                        {
                            lamello.ParamObj.XOffset -= CHoleVar.MoveCraftParam.XPlusMoveDistance;
                            lamello.ParamObj.DistanceXDown += CHoleVar.MoveCraftParam.XPlusMoveDistance;
                        }

                        // The across-edge YOffset follows Direction itself: Back adds the Y step,
                        // and Front, the only other value that reaches here, subtracts it.
                        if (lamello.ParamObj.Direction == OperatePlaneFlags.Back)
                        {
                            lamello.ParamObj.YOffset += CHoleVar.MoveCraftParam.YPlusMoveDistance;
                        }
                        else
                        {
                            lamello.ParamObj.YOffset -= CHoleVar.MoveCraftParam.YPlusMoveDistance;
                        }

                    }
                    else if (lamello.ParamObj.Direction == OperatePlaneFlags.Right ||
                        lamello.ParamObj.Direction == OperatePlaneFlags.Left)
                    {
                        // The same rule with the axes swapped: for the Right and Left directions
                        // the edge runs along Y, so YOffset and DistanceXDown take the Y step in
                        // opposite senses.
                        if (lamello.ParamObj.ArrowFace == OperatePlaneFlags.Back)
                        {
                            lamello.ParamObj.YOffset += CHoleVar.MoveCraftParam.YPlusMoveDistance;
                            lamello.ParamObj.DistanceXDown -= CHoleVar.MoveCraftParam.YPlusMoveDistance;
                        }
                        else if (lamello.ParamObj.ArrowFace == OperatePlaneFlags.Front)
                        {
                            lamello.ParamObj.YOffset -= CHoleVar.MoveCraftParam.YPlusMoveDistance;
                            lamello.ParamObj.DistanceXDown += CHoleVar.MoveCraftParam.YPlusMoveDistance;
                        }

                        // Right adds the X step to XOffset and Left subtracts it.
                        if (lamello.ParamObj.Direction == OperatePlaneFlags.Right)
                        {
                            lamello.ParamObj.XOffset += CHoleVar.MoveCraftParam.XPlusMoveDistance;
                        }
                        else
                        {
                            lamello.ParamObj.XOffset -= CHoleVar.MoveCraftParam.XPlusMoveDistance;
                        }
                    }
                }

                else if (lamello.ParamObj.CreateType == 3)
                {
                    // CreateType 3 keeps a list of positions instead of one offset. Every entry of
                    // CustomerPosCoors and CustomerDownPosCoors is changed in place, again in
                    // opposite senses, and empty lists change nothing.
                    if (lamello.ParamObj.Direction == OperatePlaneFlags.Back ||
                    lamello.ParamObj.Direction == OperatePlaneFlags.Front)
                    {
                        if (lamello.ParamObj.ArrowFace == OperatePlaneFlags.Right)
                        {
                            // Position moves with the arrow and PositionDown against it. For
                            // example, positions 100 and 300 with an X step of 5 and ArrowFace
                            // Right become 105 and 305, while each down position loses 5.
                            foreach (var item in lamello.ParamObj.CustomerPosCoors)
                            {
                                item.Position += CHoleVar.MoveCraftParam.XPlusMoveDistance;
                            }

                            foreach (var item in lamello.ParamObj.CustomerDownPosCoors)
                            {
                                item.PositionDown -= CHoleVar.MoveCraftParam.XPlusMoveDistance;
                            }
                        }
                        else if (lamello.ParamObj.ArrowFace == OperatePlaneFlags.Left)
                        {
                            foreach (var item in lamello.ParamObj.CustomerPosCoors)
                            {
                                item.Position -= CHoleVar.MoveCraftParam.XPlusMoveDistance;
                            }

                            foreach (var item in lamello.ParamObj.CustomerDownPosCoors)
                            {
                                item.PositionDown += CHoleVar.MoveCraftParam.XPlusMoveDistance;
                            }
                        }

                        // The across-edge YOffset still moves as a single value, set by Direction
                        // just as in the scalar case.
                        if (lamello.ParamObj.Direction == OperatePlaneFlags.Back)
                        {
                            lamello.ParamObj.YOffset += CHoleVar.MoveCraftParam.YPlusMoveDistance;
                        }
                        else
                        {
                            lamello.ParamObj.YOffset -= CHoleVar.MoveCraftParam.YPlusMoveDistance;
                        }

                    }
                    else if (lamello.ParamObj.Direction == OperatePlaneFlags.Right ||
                        lamello.ParamObj.Direction == OperatePlaneFlags.Left)
                    {
                        // With a Right or Left direction the list entries take the Y step instead
                        // of the X step.
                        if (lamello.ParamObj.ArrowFace == OperatePlaneFlags.Back)
                        {
                            foreach (var item in lamello.ParamObj.CustomerPosCoors)
                            {
                                item.Position += CHoleVar.MoveCraftParam.YPlusMoveDistance;
                            }

                            foreach (var item in lamello.ParamObj.CustomerDownPosCoors)
                            {
                                item.PositionDown -= CHoleVar.MoveCraftParam.YPlusMoveDistance;
                            }

                        }
                        else if (lamello.ParamObj.ArrowFace == OperatePlaneFlags.Front)
                        {
                            foreach (var item in lamello.ParamObj.CustomerPosCoors)
                            {
                                item.Position -= CHoleVar.MoveCraftParam.YPlusMoveDistance;
                            }

                            foreach (var item in lamello.ParamObj.CustomerDownPosCoors)
                            {
                                item.PositionDown += CHoleVar.MoveCraftParam.YPlusMoveDistance;
                            }
                        }

                        // XOffset follows Direction: Right adds the X step and Left subtracts it.
                        if (lamello.ParamObj.Direction == OperatePlaneFlags.Right)
                        {
                            lamello.ParamObj.XOffset += CHoleVar.MoveCraftParam.XPlusMoveDistance;
                        }
                        else
                        {
                            lamello.ParamObj.XOffset -= CHoleVar.MoveCraftParam.XPlusMoveDistance;
                        }
                    }
                }
            }

            else
            {
                // Lamellos not created front-or-back move only along their edge. SideOffset and
                // DistanceXDown shift in opposite senses, and this branch has no Direction-driven
                // across-edge step.
                if (lamello.ParamObj.CreateType == 1 || lamello.ParamObj.CreateType == 2 || lamello.ParamObj.CreateType == 4)
                {
                    if (lamello.ParamObj.Direction == OperatePlaneFlags.Back ||
                        lamello.ParamObj.Direction == OperatePlaneFlags.Front)
                    {
                        // The Back and Front directions use the X step, chosen by ArrowFace Right
                        // or Left; other arrow faces leave the fields unchanged.
                        if (lamello.ParamObj.ArrowFace == OperatePlaneFlags.Right)
                        {
                            lamello.ParamObj.SideOffset += CHoleVar.MoveCraftParam.XPlusMoveDistance;
                            lamello.ParamObj.DistanceXDown -= CHoleVar.MoveCraftParam.XPlusMoveDistance;
                        }
                        else if (lamello.ParamObj.ArrowFace == OperatePlaneFlags.Left)
                        {
                            lamello.ParamObj.SideOffset -= CHoleVar.MoveCraftParam.XPlusMoveDistance;
                            lamello.ParamObj.DistanceXDown += CHoleVar.MoveCraftParam.XPlusMoveDistance;
                        }
                    }
                    else if (lamello.ParamObj.Direction == OperatePlaneFlags.Right ||
                        lamello.ParamObj.Direction == OperatePlaneFlags.Left)
                    {
                        // The Right and Left directions use the Y step, with Back adding to
                        // SideOffset and Front subtracting from it.
                        if (lamello.ParamObj.ArrowFace == OperatePlaneFlags.Back)
                        {
                            lamello.ParamObj.SideOffset += CHoleVar.MoveCraftParam.YPlusMoveDistance;
                            lamello.ParamObj.DistanceXDown -= CHoleVar.MoveCraftParam.YPlusMoveDistance;
                        }
                        else if (lamello.ParamObj.ArrowFace == OperatePlaneFlags.Front)
                        {
                            lamello.ParamObj.SideOffset -= CHoleVar.MoveCraftParam.YPlusMoveDistance;
                            lamello.ParamObj.DistanceXDown += CHoleVar.MoveCraftParam.YPlusMoveDistance;
                        }
                    }
                }
                else if (lamello.ParamObj.CreateType == 3)
                {
                    // In this branch, CreateType 3 shifts only the list entries along the edge,
                    // with the same signs as the front-or-back branch, and changes no offset.
                    if (lamello.ParamObj.Direction == OperatePlaneFlags.Back ||
                   lamello.ParamObj.Direction == OperatePlaneFlags.Front)
                    {
                        if (lamello.ParamObj.ArrowFace == OperatePlaneFlags.Right)
                        {
                            foreach (var item in lamello.ParamObj.CustomerPosCoors)
                            {
                                item.Position += CHoleVar.MoveCraftParam.XPlusMoveDistance;
                            }

                            foreach (var item in lamello.ParamObj.CustomerDownPosCoors)
                            {
                                item.PositionDown -= CHoleVar.MoveCraftParam.XPlusMoveDistance;
                            }
                        }
                        else if (lamello.ParamObj.ArrowFace == OperatePlaneFlags.Left)
                        {
                            foreach (var item in lamello.ParamObj.CustomerPosCoors)
                            {
                                item.Position -= CHoleVar.MoveCraftParam.XPlusMoveDistance;
                            }

                            foreach (var item in lamello.ParamObj.CustomerDownPosCoors)
                            {
                                item.PositionDown += CHoleVar.MoveCraftParam.XPlusMoveDistance;
                            }
                        }

                    }
                    else if (lamello.ParamObj.Direction == OperatePlaneFlags.Right ||
                        lamello.ParamObj.Direction == OperatePlaneFlags.Left)
                    {
                        // The Right and Left directions apply the Y step to the list entries: Back
                        // adds to Position and subtracts from PositionDown, and Front does the
                        // reverse.
                        if (lamello.ParamObj.ArrowFace == OperatePlaneFlags.Back)
                        {
                            foreach (var item in lamello.ParamObj.CustomerPosCoors)
                            {
                                item.Position += CHoleVar.MoveCraftParam.YPlusMoveDistance;
                            }

                            foreach (var item in lamello.ParamObj.CustomerDownPosCoors)
                            {
                                item.PositionDown -= CHoleVar.MoveCraftParam.YPlusMoveDistance;
                            }

                        }
                        else if (lamello.ParamObj.ArrowFace == OperatePlaneFlags.Front)
                        {
                            foreach (var item in lamello.ParamObj.CustomerPosCoors)
                            {
                                item.Position -= CHoleVar.MoveCraftParam.YPlusMoveDistance;
                            }

                            foreach (var item in lamello.ParamObj.CustomerDownPosCoors)
                            {
                                item.PositionDown += CHoleVar.MoveCraftParam.YPlusMoveDistance;
                            }
                        }

                    }
                }
            }


            // Regenerates the lamello features from the edited ParamObj while keeping
            // ParentMainGuIdCode. The new list is taken from Item1 of the returned tuple.
            List<CBaseLamello> dwgs = netCore.ParamHelper.ParamToLamello.GetLamelloFeaturesFromParam(null, panel, lamello.ParamObj, lamello.ParentMainGuIdCode).Item1;

            // Every lamello that shares the moved one's ParentGuIdCode is removed, since one
            // parameter set can yield several features. This runs before AddRange, so the new list
            // is not caught by the removal even if it carries the same ParentGuIdCode.
            panel.Lamellos.RemoveAll(it => it.ParentGuIdCode == lamello.ParentGuIdCode);
            panel.Lamellos.AddRange(dwgs);
        }
    }
}
