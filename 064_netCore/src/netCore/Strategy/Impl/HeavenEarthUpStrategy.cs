/*
 * Moves a heaven-earth up feature by the shared steps in CHoleVar.MoveCraftParam. Direction
 * decides which of XDistance and YDistance always moves, and with what sign. ArrowFace then
 * decides how the other one moves. The edited ParamObj is rebuilt into a new feature, which
 * replaces the old one in the panel's ObjCollection.
 */
using netHole;
using netModel;
using System.Collections.Generic;
using Obledex.Phoenix.Localization;
using Obledex.Phoenix.LogService;

namespace netCore.Strategy.Impl
{
    class HeavenEarthUpStrategy : AbstractStrategy
    {
        /// <summary>
        /// 移动
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="camObject"></param>
        public override void Move(CBasePanel panel, BaseCamObject camObject)
       {
            // camObject must be a CBaseHeavenEarthUp; otherwise me is null and the first property
            // access throws a NullReferenceException.
            netModel.netHole.BasePanelHoleSlot.CBaseHeavenEarthUp me = camObject as netModel.netHole.BasePanelHoleSlot.CBaseHeavenEarthUp;

            // For the Back and Front directions the Y step always applies, added for Back and
            // subtracted for Front. The X step follows ArrowFace with reversed sign: Right
            // subtracts and Left adds. For example, Direction Back, ArrowFace Right, XDistance 50,
            // YDistance 30 and steps of 5 and 2 give XDistance 45 and YDistance 32.
            if (me.ParamObj.Direction == netToolLib.OperatePlaneFlags.Back)
            {
                if (me.ParamObj.ArrowFace == netToolLib.OperatePlaneFlags.Right)
                {
                    me.ParamObj.XDistance -= CHoleVar.MoveCraftParam.XPlusMoveDistance;
                }
                else if (me.ParamObj.ArrowFace == netToolLib.OperatePlaneFlags.Left)
                {
                    me.ParamObj.XDistance += CHoleVar.MoveCraftParam.XPlusMoveDistance;
                }
                me.ParamObj.YDistance += CHoleVar.MoveCraftParam.YPlusMoveDistance;
            }
            else if (me.ParamObj.Direction == netToolLib.OperatePlaneFlags.Front)
            {
                if (me.ParamObj.ArrowFace == netToolLib.OperatePlaneFlags.Right)
                {
                    me.ParamObj.XDistance -= CHoleVar.MoveCraftParam.XPlusMoveDistance;
                }
                else if (me.ParamObj.ArrowFace == netToolLib.OperatePlaneFlags.Left)
                {
                    me.ParamObj.XDistance += CHoleVar.MoveCraftParam.XPlusMoveDistance;
                }
                me.ParamObj.YDistance -= CHoleVar.MoveCraftParam.YPlusMoveDistance;
            }
            else if (me.ParamObj.Direction == netToolLib.OperatePlaneFlags.Right)
            {
                if (me.ParamObj.ArrowFace == netToolLib.OperatePlaneFlags.Back)
                {
                    me.ParamObj.YDistance -= CHoleVar.MoveCraftParam.YPlusMoveDistance;
                }
                else if (me.ParamObj.ArrowFace == netToolLib.OperatePlaneFlags.Front)
                {
                    me.ParamObj.YDistance += CHoleVar.MoveCraftParam.YPlusMoveDistance;
                }
                me.ParamObj.XDistance += CHoleVar.MoveCraftParam.XPlusMoveDistance;
            }
            else if (me.ParamObj.Direction == netToolLib.OperatePlaneFlags.Left)
            {
                if (me.ParamObj.ArrowFace == netToolLib.OperatePlaneFlags.Back)
                {
                    me.ParamObj.YDistance -= CHoleVar.MoveCraftParam.YPlusMoveDistance;
                }
                else if (me.ParamObj.ArrowFace == netToolLib.OperatePlaneFlags.Front)
                {
                    me.ParamObj.YDistance += CHoleVar.MoveCraftParam.YPlusMoveDistance;
                }
                me.ParamObj.XDistance -= CHoleVar.MoveCraftParam.XPlusMoveDistance;
            }

            var newHeavenEarthUp = netCore.ParamHelper.ParamToHeavenEarth.GetHeavenEarthUpFromParam(panel, 
                    me.ParamObj
            , camObject as netModel.netHole.BasePanelHoleSlot.CBaseHeavenEarthUp);
            panel.ObjCollection.Remove(camObject as netModel.netHole.BasePanelHoleSlot.CBaseHeavenEarthUp);
            panel.ObjCollection.Add(newHeavenEarthUp);
        }
    }
}
