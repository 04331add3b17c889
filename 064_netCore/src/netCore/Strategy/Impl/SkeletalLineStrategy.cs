/*
 * Moves a skeletal line by adjusting its FirstBias parameter, rebuilding the line from the edited
 * parameters and replacing the old object in panel.ObjCollection. Only straight lines, those with
 * ParamObj.IsLine set, are handled; for any other skeletal line Move changes nothing.
 */
using netCore.ParamHelper;
using netDxf.Entities;
using netDxf;
using netHole;
using netHoleModel;
using netModel.netHole;
using netToolLib;
using System.Collections.Generic;

namespace netCore.Strategy.Impl
{
    partial class SkeletalLineStrategy : AbstractStrategy
    {
        public override void Move(CBasePanel panel, BaseCamObject camObject)
        {
            CBaseSkeletalLine tempHole = camObject as CBaseSkeletalLine;
            if (tempHole.ParamObj.IsLine)
            {
                // FirstBias is measured from ArrowFace, so its sign depends on that face: with
                // ArrowFace RightFace and X 4, a bias of 30 becomes 26, while LeftFace makes it
                // 34. FrontFace and BackFace use the Y distance, and Z is never applied.
                if (tempHole.ParamObj.ArrowFace == OperatePlaneFlags.RightFace)
                {
                    tempHole.ParamObj.FirstBias -= CHoleVar.MoveCraftParam.XPlusMoveDistance;
                }
                else if (tempHole.ParamObj.ArrowFace == OperatePlaneFlags.FrontFace)
                {
                    tempHole.ParamObj.FirstBias += CHoleVar.MoveCraftParam.YPlusMoveDistance;
                }
                else if (tempHole.ParamObj.ArrowFace == OperatePlaneFlags.LeftFace)
                {
                    tempHole.ParamObj.FirstBias += CHoleVar.MoveCraftParam.XPlusMoveDistance;
                }
                else if (tempHole.ParamObj.ArrowFace == OperatePlaneFlags.BackFace)
                {
                    tempHole.ParamObj.FirstBias -= CHoleVar.MoveCraftParam.YPlusMoveDistance;
                }
                var hole = ParamToSkeletalLine.GetSkeletalLineFromParam(panel, tempHole.ParamObj, tempHole);
                panel.ObjCollection.Remove(tempHole);
                panel.ObjCollection.Add(hole);
            }
        }
    }
}
