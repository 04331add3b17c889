/*
 * Moves a lock by shifting its two face-relative distances with the shared steps in
 * CHoleVar.MoveCraftParam, plus a Z shift for side locks. It then rebuilds the lock and swaps it
 * into panel.Locks only when the builder reports success.
 */
using netDxf;
using netHole;
using netToolLib;
using Obledex.Phoenix.Localization;
using Obledex.Phoenix.LogService;

namespace netCore.Strategy.Impl
{
    class LockStrategy : AbstractStrategy
    {
        /// <summary>
        /// 移动
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="camObject"></param>
        public override void Move(CBasePanel panel, BaseCamObject camObject)
        {
            var hole = camObject as CBaseLock;

            // Oblique locks are logged on a line of their own with the not-supported text and are
            // not moved.
            if (hole.IsOblique)
            {
                Log.Information($"{hole}\r\n" + Localizer.LS("MatrixControl.UI.UnsupportMove", "不支持移动"));
                return;
            }

            // Each distance moves by the step for its face's axis: Back and Right add, while Front
            // and Left subtract. Up and Down are not cases here, so a non-side lock facing Up or
            // Down keeps its DistanceForDirectionFace.
            switch (hole.ParamObj.DirectionFace)
            {
                case OperatePlaneFlags.Back:
                    hole.ParamObj.DistanceForDirectionFace += CHoleVar.MoveCraftParam.YPlusMoveDistance;
                    break;
                case OperatePlaneFlags.Front:
                    hole.ParamObj.DistanceForDirectionFace -= CHoleVar.MoveCraftParam.YPlusMoveDistance;
                    break;
                case OperatePlaneFlags.Right:
                    hole.ParamObj.DistanceForDirectionFace += CHoleVar.MoveCraftParam.XPlusMoveDistance;
                    break;
                case OperatePlaneFlags.Left:
                    hole.ParamObj.DistanceForDirectionFace -= CHoleVar.MoveCraftParam.XPlusMoveDistance;
                    break;
            }
            // DistanceForArrowFace follows the same rule for ArrowFace. For example, ArrowFace
            // Front with a distance of 40 and a Y step of 3 gives 37.
            switch (hole.ParamObj.ArrowFace)
            {
                case OperatePlaneFlags.Back:
                    hole.ParamObj.DistanceForArrowFace += CHoleVar.MoveCraftParam.YPlusMoveDistance;
                    break;
                case OperatePlaneFlags.Front:
                    hole.ParamObj.DistanceForArrowFace -= CHoleVar.MoveCraftParam.YPlusMoveDistance;
                    break;
                case OperatePlaneFlags.Right:
                    hole.ParamObj.DistanceForArrowFace += CHoleVar.MoveCraftParam.XPlusMoveDistance;
                    break;
                case OperatePlaneFlags.Left:
                    hole.ParamObj.DistanceForArrowFace -= CHoleVar.MoveCraftParam.XPlusMoveDistance;
                    break;
            }

            if (hole.IsSide && !hole.IsOblique)
            {
                // For side locks, the Z step reaches DistanceForDirectionFace only when
                // DirectionFace is Up (subtracted) or Down (added).
                if (hole.ParamObj.DirectionFace == OperatePlaneFlags.Up)
                {
                    hole.ParamObj.DistanceForDirectionFace -= CHoleVar.MoveCraftParam.ZPlusMoveDistance;
                }
                else if (hole.ParamObj.DirectionFace == OperatePlaneFlags.Down)
                {
                    hole.ParamObj.DistanceForDirectionFace += CHoleVar.MoveCraftParam.ZPlusMoveDistance;
                }
            }

            // isProcessed starts true and is passed by ref. If GetLockFromParam leaves it true,
            // the new lock replaces the old one; otherwise panel.Locks keeps the old object, whose
            // ParamObj has already been shifted.
            var isProcessed = true;
            var newLamello = netCore.ParamHelper.ParamToLock.GetLockFromParam(panel, hole.ParamObj, hole, ref isProcessed);
            if (isProcessed)
            {
                panel.Locks.Remove(hole);
                panel.Locks.Add(newLamello);
            }
        }
    }
}
