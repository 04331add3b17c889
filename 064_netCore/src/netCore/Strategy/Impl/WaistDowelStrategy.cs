/*
 * Moves a waist dowel by editing the male and female tenon parameters it holds, rebuilding the
 * dowel and swapping it into panel.ObjCollection. ArrowFace decides the X or Y shift of
 * DistanceXUp, and ZDirDatumFace decides the Z shift of SideToDownPanel. Each half is touched only
 * when it is enabled.
 */
using netCore.ParamHelper;
using netHole;
using netHoleModel;
using netModel.netHole;
using netModel.netHole.BasePanelHoleSlot;
using netToolLib;
using System.Collections.Generic;

namespace netCore.Strategy.Impl
{
    partial class WaistDowelStrategy : AbstractStrategy
    {
        public override void Move(CBasePanel panel, BaseCamObject camObject)
        {
            CBaseWaistDowel tempHole = camObject as CBaseWaistDowel;
            // DistanceXUp is measured from ArrowFace: RightFace and BackFace subtract, LeftFace
            // and FrontFace add. With ArrowFace RightFace and X 6, a DistanceXUp of 40 becomes 34.
            // Any other ArrowFace leaves DistanceXUp unchanged.
            if (tempHole.ParamObj.ArrowFace == OperatePlaneFlags.RightFace)
            {
                // The male DistanceXUp is skipped when IsCreateSingleMale is set, even if the male
                // half is enabled; the female half needs only IsEnableForFemale.
                if (tempHole.ParamObj.IsEnableForMale && !tempHole.ParamObj.IsCreateSingleMale)
                {
                    tempHole.ParamObj.MaleTenonParam.DistanceXUp -= CHoleVar.MoveCraftParam.XPlusMoveDistance;
                }
                if (tempHole.ParamObj.IsEnableForFemale)
                {
                    tempHole.ParamObj.FemaleTenonParam.DistanceXUp -= CHoleVar.MoveCraftParam.XPlusMoveDistance;
                }
            }
            else if (tempHole.ParamObj.ArrowFace == OperatePlaneFlags.FrontFace)
            {
                if (tempHole.ParamObj.IsEnableForMale && !tempHole.ParamObj.IsCreateSingleMale)
                {
                    tempHole.ParamObj.MaleTenonParam.DistanceXUp += CHoleVar.MoveCraftParam.YPlusMoveDistance;
                }
                if (tempHole.ParamObj.IsEnableForFemale)
                {
                    tempHole.ParamObj.FemaleTenonParam.DistanceXUp += CHoleVar.MoveCraftParam.YPlusMoveDistance;
                }
            }
            else if (tempHole.ParamObj.ArrowFace == OperatePlaneFlags.LeftFace)
            {
                if (tempHole.ParamObj.IsEnableForMale && !tempHole.ParamObj.IsCreateSingleMale)
                {
                    tempHole.ParamObj.MaleTenonParam.DistanceXUp += CHoleVar.MoveCraftParam.XPlusMoveDistance;
                }
                if (tempHole.ParamObj.IsEnableForFemale)
                {
                    tempHole.ParamObj.FemaleTenonParam.DistanceXUp += CHoleVar.MoveCraftParam.XPlusMoveDistance;
                }
            }
            else if (tempHole.ParamObj.ArrowFace == OperatePlaneFlags.BackFace)
            {
                if (tempHole.ParamObj.IsEnableForMale && !tempHole.ParamObj.IsCreateSingleMale)
                {
                    tempHole.ParamObj.MaleTenonParam.DistanceXUp -= CHoleVar.MoveCraftParam.YPlusMoveDistance;
                }
                if (tempHole.ParamObj.IsEnableForFemale)
                {
                    tempHole.ParamObj.FemaleTenonParam.DistanceXUp -= CHoleVar.MoveCraftParam.YPlusMoveDistance;
                }
            }

            // SideToDownPanel is measured against ZDirDatumFace, so Z is subtracted for
            // UpDirection and added for DownDirection: with UpDirection and Z 2, a value of 9
            // becomes 7. Unlike DistanceXUp, this applies to an enabled male half regardless of
            // IsCreateSingleMale.
            if (tempHole.ParamObj.ZDirDatumFace == OperatePlaneFlags.UpDirection)
            {
                if (tempHole.ParamObj.IsEnableForMale)
                {
                    tempHole.ParamObj.MaleTenonParam.SideToDownPanel -= CHoleVar.MoveCraftParam.ZPlusMoveDistance;
                }
                if (tempHole.ParamObj.IsEnableForFemale)
                {
                    tempHole.ParamObj.FemaleTenonParam.SideToDownPanel -= CHoleVar.MoveCraftParam.ZPlusMoveDistance;
                }
            }
            else if (tempHole.ParamObj.ZDirDatumFace == OperatePlaneFlags.DownDirection)
            {
                if (tempHole.ParamObj.IsEnableForMale)
                {
                    tempHole.ParamObj.MaleTenonParam.SideToDownPanel += CHoleVar.MoveCraftParam.ZPlusMoveDistance;
                }
                if (tempHole.ParamObj.IsEnableForFemale)
                {
                    tempHole.ParamObj.FemaleTenonParam.SideToDownPanel += CHoleVar.MoveCraftParam.ZPlusMoveDistance;
                }
            }

            // Rebuilding uses the edited ParamObj and the old dowel while it is still in
            // ObjCollection; the old one is removed and the new one added afterwards.
            var dowel = ParamToWaistDowel.GetWaistDowelFromParam(panel, tempHole.ParamObj, tempHole);
            panel.ObjCollection.Remove(tempHole);
            panel.ObjCollection.Add(dowel);
        }
    }
}
