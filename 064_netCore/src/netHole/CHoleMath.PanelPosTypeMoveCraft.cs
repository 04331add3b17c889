/*
 * Works out a panel's new Z-face position type after a change of normal or rotation, and moves a
 * panel's CAM objects through a shared strategy context. UpdatePanelPosType turns the normal into
 * one of three axis flags and the angle into a quarter-turn code. It then looks both up in a fixed
 * transition table keyed by the old type. MoveCraft reads the move distances from the static
 * CHoleVar.MoveCraftParam and logs them. It passes the objects and panel to strategyContext only
 * when some distance is non-zero, so MoveCraftParam must be filled in before the call.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using netDxf;
using netHoleModel;
using netModel;
using netHole;
using netToolLib;
using Obledex.Phoenix.LogService;
using Obledex.Phoenix.Localization;

namespace netHole
{
    /// <summary> 
    /// 孔计算方法类（计算孔信息都在此类中） 
    /// </summary> 
    public partial class CHoleMath
    {
        /// <summary>
        /// One static instance serves every MoveCraft call on every panel, so any state it keeps is
        /// shared across calls.
        /// </summary>
        private static readonly netCore.Strategy.StrategyContext strategyContext = new netCore.Strategy.StrategyContext();

        /// <summary>
        /// 更新板件的Z面类型
        /// </summary>
        /// <param name="normal">原z面方向向量</param>
        /// <param name="oldType">原Z面类型</param>
        /// <param name="isCoorAxisVer">默认的局部坐标是否与垂直</param>
        /// <param name="rotateAngle">原旋转角度（针对水平板）</param>
        /// <returns></returns>
        static PanelPosTypeFlags UpdatePanelPosType(Vector3 normal, PanelPosTypeFlags oldType, bool isCoorAxisVer, double rotateAngle)
        {
            // At most one of these flags becomes true; if the normal matches no signed unit axis
            // exactly, all stay false and every case below returns oldType unchanged.
            bool isZVer = false, isXVer = false, isYVer = false;//是否垂直
            // Vector3.Equals needs an exact match, so a normal with tiny rounding error counts as
            // no axis at all.
            if (Vector3.Equals(normal, Vector3.UnitZ) || Vector3.Equals(normal, -Vector3.UnitZ))
                isZVer = true;
            else if (Vector3.Equals(normal, Vector3.UnitX) || Vector3.Equals(normal, -Vector3.UnitX))
            {
                // The isCoorAxisVer flag swaps what an X-axis normal means: with it set, the
                // normal marks X as vertical; without it, Y. The Y-axis branch below mirrors this.
                if (isCoorAxisVer)
                    isXVer = true;
                else
                    isYVer = true;
            }
            else if (Vector3.Equals(normal, Vector3.UnitY) || Vector3.Equals(normal, -Vector3.UnitY))
            {
                if (isCoorAxisVer)
                    isYVer = true;
                else
                    isXVer = true;
            }
            // rotate is a quarter-turn code: 3 for about HalfPI, 2 for about PI, 1 for about
            // 3·HalfPI, else 0; the table below only tells 2 and 3 apart, so 0 and 1 give the same
            // result.
            int rotate = 0;
            // Each band is a ±1 window, and the checks run in order, so if two windows overlap the
            // first one that matches wins.
            if (Math.Abs(rotateAngle - CHoleVar.HalfPI) < 1d)
                rotate = 3;
            else if (Math.Abs(rotateAngle - CHoleVar.PI) < 1d)
                rotate = 2;
            else if (Math.Abs(rotateAngle - CHoleVar.HalfPI * 3) < 1d)
                rotate = 1;
            else
                rotate = 0;
            // Each case tests isXVer, isYVer and isZVer; since at most one is set, their order
            // does not change the result. Example: oldType 横板_z正方向朝上, normal -UnitX, isCoorAxisVer
            // false sets isYVer and returns 侧板_y正方向朝前.
            switch (oldType)
            {
                // Even with rotate 0, a Z-axis normal here yields 横板_z正方向朝右, not the old type, so
                // the Z branch always moves the type around the four 横板 values.
                case PanelPosTypeFlags.横板_z正方向朝上:
                    if (isXVer) return PanelPosTypeFlags.侧板_x正方向朝右;
                    if (isYVer) return PanelPosTypeFlags.侧板_y正方向朝前;
                    if (isZVer)
                    {
                        if (rotate == 2) return PanelPosTypeFlags.横板_z正方向朝下;
                        if (rotate == 3) return PanelPosTypeFlags.横板_z正方向朝左;
                        return PanelPosTypeFlags.横板_z正方向朝右;
                    }
                    // Reached only when the normal matched no axis; the same fallback ends every
                    // case.
                    return oldType;
                case PanelPosTypeFlags.横板_z正方向朝右:
                    if (isXVer) return PanelPosTypeFlags.侧板_x正方向朝下;
                    if (isYVer) return PanelPosTypeFlags.侧板_y正方向朝后;
                    if (isZVer)
                    {
                        if (rotate == 2) return PanelPosTypeFlags.横板_z正方向朝左;
                        if (rotate == 3) return PanelPosTypeFlags.横板_z正方向朝上;
                        return PanelPosTypeFlags.横板_z正方向朝下;
                    }
                    return oldType;
                case PanelPosTypeFlags.横板_z正方向朝下:
                    if (isXVer) return PanelPosTypeFlags.侧板_x正方向朝左;
                    if (isYVer) return PanelPosTypeFlags.侧板_y正方向朝上;
                    if (isZVer)
                    {
                        if (rotate == 2) return PanelPosTypeFlags.横板_z正方向朝上;
                        if (rotate == 3) return PanelPosTypeFlags.横板_z正方向朝右;
                        return PanelPosTypeFlags.横板_z正方向朝左;
                    }
                    return oldType;
                case PanelPosTypeFlags.横板_z正方向朝左:
                    if (isXVer) return PanelPosTypeFlags.侧板_x正方向朝上;
                    if (isYVer) return PanelPosTypeFlags.侧板_y正方向朝下;
                    if (isZVer)
                    {
                        if (rotate == 2) return PanelPosTypeFlags.横板_z正方向朝右;
                        if (rotate == 3) return PanelPosTypeFlags.横板_z正方向朝下;
                        return PanelPosTypeFlags.横板_z正方向朝上;
                    }
                    return oldType;
                // For 侧板 types an X or Y normal maps back to a 横板 type, while a Z normal cycles
                // among the four values of the same 侧板 family.
                case PanelPosTypeFlags.侧板_x正方向朝右:
                    if (isXVer) return PanelPosTypeFlags.横板_z正方向朝上;
                    if (isYVer) return PanelPosTypeFlags.横板_z正方向朝下;
                    if (isZVer)
                    {
                        if (rotate == 2) return PanelPosTypeFlags.侧板_x正方向朝左;
                        if (rotate == 3) return PanelPosTypeFlags.侧板_x正方向朝下;
                        return PanelPosTypeFlags.侧板_x正方向朝上;
                    }
                    return oldType;
                case PanelPosTypeFlags.侧板_x正方向朝下:
                    if (isXVer) return PanelPosTypeFlags.横板_z正方向朝右;
                    if (isYVer) return PanelPosTypeFlags.横板_z正方向朝左;
                    if (isZVer)
                    {
                        if (rotate == 2) return PanelPosTypeFlags.侧板_x正方向朝上;
                        if (rotate == 3) return PanelPosTypeFlags.侧板_x正方向朝左;
                        return PanelPosTypeFlags.侧板_x正方向朝右;
                    }
                    return oldType;
                case PanelPosTypeFlags.侧板_x正方向朝左:
                    if (isXVer) return PanelPosTypeFlags.横板_z正方向朝下;
                    if (isYVer) return PanelPosTypeFlags.横板_z正方向朝上;
                    if (isZVer)
                    {
                        if (rotate == 2) return PanelPosTypeFlags.侧板_x正方向朝右;
                        if (rotate == 3) return PanelPosTypeFlags.侧板_x正方向朝上;
                        return PanelPosTypeFlags.侧板_x正方向朝下;
                    }
                    return oldType;
                case PanelPosTypeFlags.侧板_x正方向朝上:
                    if (isXVer) return PanelPosTypeFlags.横板_z正方向朝左;
                    if (isYVer) return PanelPosTypeFlags.横板_z正方向朝右;
                    if (isZVer)
                    {
                        if (rotate == 2) return PanelPosTypeFlags.侧板_x正方向朝下;
                        if (rotate == 3) return PanelPosTypeFlags.侧板_x正方向朝右;
                        return PanelPosTypeFlags.侧板_x正方向朝左;
                    }
                    return oldType;
                // The y-family cases follow the same pattern. For example, rotateAngle exactly
                // 3·HalfPI gives rotate 1, which skips both checks and returns 侧板_y正方向朝下.
                case PanelPosTypeFlags.侧板_y正方向朝前:
                    if (isXVer) return PanelPosTypeFlags.横板_z正方向朝下;
                    if (isYVer) return PanelPosTypeFlags.横板_z正方向朝上;
                    if (isZVer)
                    {
                        if (rotate == 2) return PanelPosTypeFlags.侧板_y正方向朝上;
                        if (rotate == 3) return PanelPosTypeFlags.侧板_y正方向朝后;
                        return PanelPosTypeFlags.侧板_y正方向朝下;
                    }
                    return oldType;
                case PanelPosTypeFlags.侧板_y正方向朝后:
                    if (isXVer) return PanelPosTypeFlags.横板_z正方向朝左;
                    if (isYVer) return PanelPosTypeFlags.横板_z正方向朝右;
                    if (isZVer)
                    {
                        if (rotate == 2) return PanelPosTypeFlags.侧板_y正方向朝下;
                        if (rotate == 3) return PanelPosTypeFlags.侧板_y正方向朝上;
                        return PanelPosTypeFlags.侧板_y正方向朝前;
                    }
                    return oldType;
                case PanelPosTypeFlags.侧板_y正方向朝上:
                    if (isXVer) return PanelPosTypeFlags.横板_z正方向朝上;
                    if (isYVer) return PanelPosTypeFlags.横板_z正方向朝下;
                    if (isZVer)
                    {
                        if (rotate == 2) return PanelPosTypeFlags.侧板_y正方向朝前;
                        if (rotate == 3) return PanelPosTypeFlags.侧板_y正方向朝下;
                        return PanelPosTypeFlags.侧板_y正方向朝后;
                    }
                    return oldType;
                case PanelPosTypeFlags.侧板_y正方向朝下:
                    if (isXVer) return PanelPosTypeFlags.横板_z正方向朝右;
                    if (isYVer) return PanelPosTypeFlags.横板_z正方向朝左;
                    if (isZVer)
                    {
                        if (rotate == 2) return PanelPosTypeFlags.侧板_y正方向朝后;
                        if (rotate == 3) return PanelPosTypeFlags.侧板_y正方向朝前;
                        return PanelPosTypeFlags.侧板_y正方向朝上;
                    }
                    return oldType;
                // Any value not listed, including combined flag values, comes back unchanged.
                default:
                    return oldType;
            }
        }


        /// <summary> 
        /// 移动单个工艺
        /// </summary> 
        public static void MoveCraft(CBasePanel panel, List<BaseCamObject> camObjects)
        {
            // The distances are logged before the zero check, so a call with no movement still
            // writes a log line.
            Log.Inner("X" + Localizer.LS("MatrixCtrl.UI.Move", "移动") + CHoleVar.MoveCraftParam.XPlusMoveDistance +
                      "，Y" + Localizer.LS("MatrixCtrl.UI.Move", "移动") + CHoleVar.MoveCraftParam.YPlusMoveDistance +
                        "，Z" + Localizer.LS("MatrixCtrl.UI.Move", "移动") + CHoleVar.MoveCraftParam.ZPlusMoveDistance, null);

            // Exact comparison with zero: a very small non-zero distance still goes on to the
            // move.
            if (CHoleVar.MoveCraftParam.XPlusMoveDistance == 0 &&
                CHoleVar.MoveCraftParam.YPlusMoveDistance == 0 &&
                CHoleVar.MoveCraftParam.ZPlusMoveDistance == 0)
                return;
            // The context receives the object list first and the panel second, the reverse of this
            // method's parameter order. The actual distances are not passed here, so the move
            // relies on whatever MoveCraftParam holds.
            strategyContext.Move(camObjects,panel);
        }
    }
}
