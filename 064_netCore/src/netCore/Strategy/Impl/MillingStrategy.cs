/*
 * Moves a milling on a panel by the distances in the shared CHoleVar.MoveCraftParam, which must be
 * set before Move runs, and picks the method from FromParamType. Type 1 edits the milling's
 * parameters per face, rebuilds the milling from them and swaps it into panel.Millings. Types 2, 3
 * and 5 are only logged as unsupported. Every other value shifts the vertex positions in place and
 * rebinds extents.
 */
using netDxf.Entities;
using netDxf;
using netHole;
using netHoleModel;
using netModel.netHole;
using netToolLib;
using System;
using System.Collections.Generic;
using Obledex.Phoenix.LogService;
using Obledex.Phoenix.Localization;

namespace netCore.Strategy.Impl
{
    partial class MillingStrategy : AbstractStrategy
    {
        public override void Collect()
        {
            throw new NotImplementedException();
        }

        public override void DrawRealTime()
        {
            throw new NotImplementedException();
        }

        public override object GetParam()
        {
            throw new NotImplementedException();
        }

        public override void Move(CBasePanel panel, BaseCamObject camObject)
        {
            // A camObject that is not a CBaseMilling makes the as-cast yield null, and the next
            // line then throws.
            CBaseMilling milling = camObject as CBaseMilling;
            if (milling.FromParamType == 1)
            {
                // Side millings hold their position as SideOffset plus ZCoor, so the X or Y
                // distance goes into SideOffset and Z is always added to ZCoor.
                if (milling.IsSide)
                {
                    if (milling.MillingParam.Direction == OperatePlaneFlags.FrontFace || milling.MillingParam.Direction == OperatePlaneFlags.BackFace)
                    {
                        // With Direction FrontFace, ArrowFace LeftFace and an X distance of 5, a
                        // SideOffset of 20 becomes 15; any other ArrowFace makes it 25.
                        if (milling.MillingParam.ArrowFace == OperatePlaneFlags.LeftFace)
                        {
                            milling.MillingParam.SideOffset -= CHoleVar.MoveCraftParam.XPlusMoveDistance;
                        }
                        else
                        {
                            milling.MillingParam.SideOffset += CHoleVar.MoveCraftParam.XPlusMoveDistance;
                        }
                    }
                    else
                    {
                        // Other directions use the Y distance, subtracted when ArrowFace is
                        // FrontFace and added otherwise.
                        if (milling.MillingParam.ArrowFace == OperatePlaneFlags.FrontFace)
                        {
                            milling.MillingParam.SideOffset -= CHoleVar.MoveCraftParam.YPlusMoveDistance;
                        }
                        else
                        {
                            milling.MillingParam.SideOffset += CHoleVar.MoveCraftParam.YPlusMoveDistance;
                        }
                    }
                    milling.MillingParam.ZCoor += CHoleVar.MoveCraftParam.ZPlusMoveDistance;
                }
                else
                {
                    // Face millings move XCoor and YCoor with no Z change: ArrowFace sets the X
                    // sign and Direction the Y sign. Direction FrontFace, ArrowFace RightFace, X 5
                    // and Y 3 turn (100, 50) into (95, 53). A Direction matching none of the four
                    // faces changes nothing, but the milling is still rebuilt.
                    if (milling.MillingParam.Direction == OperatePlaneFlags.FrontFace)
                    {
                        if (milling.MillingParam.ArrowFace == OperatePlaneFlags.LeftFace)
                        {
                            milling.MillingParam.XCoor += CHoleVar.MoveCraftParam.XPlusMoveDistance;
                        }
                        else
                        {
                            milling.MillingParam.XCoor -= CHoleVar.MoveCraftParam.XPlusMoveDistance;
                        }
                        milling.MillingParam.YCoor += CHoleVar.MoveCraftParam.YPlusMoveDistance;
                    }
                    else if (milling.MillingParam.Direction == OperatePlaneFlags.BackFace)
                    {
                        if (milling.MillingParam.ArrowFace == OperatePlaneFlags.LeftFace)
                        {
                            milling.MillingParam.XCoor += CHoleVar.MoveCraftParam.XPlusMoveDistance;
                        }
                        else
                        {
                            milling.MillingParam.XCoor -= CHoleVar.MoveCraftParam.XPlusMoveDistance;
                        }
                        milling.MillingParam.YCoor -= CHoleVar.MoveCraftParam.YPlusMoveDistance;
                    }
                    else if (milling.MillingParam.Direction == OperatePlaneFlags.LeftFace)
                    {
                        if (milling.MillingParam.ArrowFace == OperatePlaneFlags.FrontFace)
                        {
                            milling.MillingParam.YCoor += CHoleVar.MoveCraftParam.YPlusMoveDistance;
                        }
                        else
                        {
                            milling.MillingParam.YCoor -= CHoleVar.MoveCraftParam.YPlusMoveDistance;
                        }
                        milling.MillingParam.XCoor += CHoleVar.MoveCraftParam.XPlusMoveDistance;
                    }
                    else if (milling.MillingParam.Direction == OperatePlaneFlags.RightFace)
                    {
                        if (milling.MillingParam.ArrowFace == OperatePlaneFlags.FrontFace)
                        {
                            milling.MillingParam.YCoor += CHoleVar.MoveCraftParam.YPlusMoveDistance;
                        }
                        else
                        {
                            milling.MillingParam.YCoor -= CHoleVar.MoveCraftParam.YPlusMoveDistance;
                        }
                        milling.MillingParam.XCoor -= CHoleVar.MoveCraftParam.XPlusMoveDistance;
                    }
                }
                // The replacement keeps the old GuIdCode and is built while the old milling is
                // still in panel.Millings; only then is the old one removed.
                var nMilling = ParamHelper.ParamToMilling.GetPocketMillingFromParam(panel, milling.MillingParam, milling.GuIdCode);
                panel.Millings.Remove(milling);
                panel.Millings.Add(nMilling);
            }
            else if (milling.FromParamType == 2 || milling.FromParamType == 3 || milling.FromParamType == 5)
            {
                // The milling stays unchanged; only its text and the localized message are logged.
                Log.Information(milling.ToString() + Localizer.LS("MatrixControl.UI.UnsupportMove", "不支持移动"));
            }
            else if (milling.FromParamType == 4)
            {
                // Every vertex gets the same X and Y offset, so the outline keeps its shape;
                // ZPlusMoveDistance is not used here.
                milling.Vertexes.ForEach(it =>
                {
                    it.Position += new Vector2(CHoleVar.MoveCraftParam.XPlusMoveDistance, CHoleVar.MoveCraftParam.YPlusMoveDistance);
                });
                // Runs after the shift so GetAndBindMaxMinForMilling sees the new vertex
                // positions.
                ParamHelper.ParamToMilling.GetAndBindMaxMinForMilling(milling, panel);
            }
            else
            {
                // Any FromParamType not matched above, such as 0 or 6, takes the same vertex shift
                // as type 4.
                milling.Vertexes.ForEach(it =>
                {
                    it.Position += new Vector2(CHoleVar.MoveCraftParam.XPlusMoveDistance, CHoleVar.MoveCraftParam.YPlusMoveDistance);
                });
                ParamHelper.ParamToMilling.GetAndBindMaxMinForMilling(milling, panel);
            }
        }

        public override void SaveParam(object param)
        {
            throw new NotImplementedException();
        }

        public override void Simu()
        {
            throw new NotImplementedException();
        }
    }
}
