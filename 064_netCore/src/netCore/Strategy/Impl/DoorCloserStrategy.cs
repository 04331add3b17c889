/*
 * Moves a door-closer fitting on a panel by turning the globally configured X, Y and Z move
 * distances into changes to its offset parameters. Which move component is used, and its sign,
 * depends on the face the arrow points to and on the Z datum face. The optional extension slot's
 * bias is shifted by the same amount as the main position. After the parameters are edited in
 * place, ParamToDoorCloser rebuilds the object, which then replaces the old one in
 * panel.ObjCollection. Every operation other than Move throws NotSupportedException.
 */
using System;
using netDxf;
using netHole;
using netHoleModel;
using netToolLib;

namespace netCore.Strategy.Impl
{
    /// <summary>
    /// 门顶铰策略
    /// </summary>
    internal class DoorCloserStrategy : AbstractStrategy
    {
        public override void Collect()
        {
            throw new NotSupportedException();
        }

        public override void DrawRealTime()
        {
            throw new NotSupportedException();
        }

        public override object GetParam()
        {
            throw new NotSupportedException();
        }

        public override void Mirror(CBasePanel panel, BaseCamObject oldBaseCamObject, MirrorPlane mirrorPlane, Vector3 delPtV)
        {
            throw new NotSupportedException();
        }

        public override void Move(CBasePanel panel, BaseCamObject camObject)
        {
            // A direct cast, so an object of the wrong type throws InvalidCastException before any
            // parameter is touched.
            var castObj = (CBaseDoorCloser)camObject;

            // Each arrow face maps one move component onto DistanceXUp. FORWARDFACE_Y subtracts X,
            // BASEFACE_X adds Y, FORWARDFACE_X adds X, and BASEFACE_Y subtracts Y. Example: with
            // XPlusMoveDistance 10 and DistanceXUp 200, FORWARDFACE_Y gives 190 and FORWARDFACE_X
            // gives 210. Any other arrow face leaves these values unchanged.
            if (castObj.ParamObj.ArrowFace == OperatePlaneFlags.FORWARDFACE_Y)
            {
                castObj.ParamObj.DistanceXUp -= CHoleVar.MoveCraftParam.XPlusMoveDistance;
                if (castObj.ParamObj.HasExtSlot)
                {
                    // The extension slot's long-side bias gets the same delta as DistanceXUp, so
                    // the slot keeps its position relative to the closer.
                    castObj.ParamObj.ExtSlotBiasLong -= CHoleVar.MoveCraftParam.XPlusMoveDistance;
                }
            }
            else if (castObj.ParamObj.ArrowFace == OperatePlaneFlags.BASEFACE_X)
            {
                castObj.ParamObj.DistanceXUp += CHoleVar.MoveCraftParam.YPlusMoveDistance;
                if (castObj.ParamObj.HasExtSlot)
                {
                    castObj.ParamObj.ExtSlotBiasLong += CHoleVar.MoveCraftParam.YPlusMoveDistance;
                }
            }
            else if (castObj.ParamObj.ArrowFace == OperatePlaneFlags.FORWARDFACE_X)
            {
                castObj.ParamObj.DistanceXUp += CHoleVar.MoveCraftParam.XPlusMoveDistance;
                if (castObj.ParamObj.HasExtSlot)
                {
                    castObj.ParamObj.ExtSlotBiasLong += CHoleVar.MoveCraftParam.XPlusMoveDistance;
                }
            }
            else if (castObj.ParamObj.ArrowFace == OperatePlaneFlags.BASEFACE_Y)
            {
                castObj.ParamObj.DistanceXUp -= CHoleVar.MoveCraftParam.YPlusMoveDistance;
                if (castObj.ParamObj.HasExtSlot)
                {
                    castObj.ParamObj.ExtSlotBiasLong -= CHoleVar.MoveCraftParam.YPlusMoveDistance;
                }
            }

            // On SIDEFACE, the Z move lowers SideToDownPanel but raises ExtSlotBiasWidth. Every
            // other datum face does the opposite. Example: with ZPlusMoveDistance 4,
            // SideToDownPanel drops from 20 to 16 on SIDEFACE, or rises to 24 otherwise.
            if (castObj.ParamObj.ZDirDatumFace == OperatePlaneFlags.SIDEFACE)
            {
                // When the fitting is centered in Z, SideToDownPanel is not shifted, although the
                // extension slot's width bias still changes.
                if (!castObj.ParamObj.IsInMiddleZ)
                {
                    castObj.ParamObj.SideToDownPanel -= CHoleVar.MoveCraftParam.ZPlusMoveDistance;
                }

                if (castObj.ParamObj.HasExtSlot)
                {
                    castObj.ParamObj.ExtSlotBiasWidth += CHoleVar.MoveCraftParam.ZPlusMoveDistance;
                }
            }
            else
            {
                if (!castObj.ParamObj.IsInMiddleZ)
                {
                    castObj.ParamObj.SideToDownPanel += CHoleVar.MoveCraftParam.ZPlusMoveDistance;
                }

                if (castObj.ParamObj.HasExtSlot)
                {
                    castObj.ParamObj.ExtSlotBiasWidth -= CHoleVar.MoveCraftParam.ZPlusMoveDistance;
                }
            }

            // Rebuilds the closer from the edited parameters. castObj.ParamObj was already changed
            // in place, so the old object carries the new values too.
            var result = netCore.ParamHelper.ParamToDoorCloser.GetDoorClosersFromParamSub(castObj.ParamObj, panel, castObj);
            // Removes the old object before adding the rebuilt one, so the panel does not keep
            // both.
            panel.ObjCollection.Remove(castObj);
            panel.ObjCollection.Add(result);
        }

        public override void Rotate(CBasePanel panel, BaseCamObject oldBaseCamObject, Vector3 normal, double rAngle, Vector3 delPtV)
        {
            throw new NotSupportedException();
        }

        public override void SaveParam(object param)
        {
            throw new NotSupportedException();
        }

        public override void Simu()
        {
            throw new NotSupportedException();
        }
    }
}
