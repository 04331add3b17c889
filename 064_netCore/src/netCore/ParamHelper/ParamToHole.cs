/*
 * Declares an internal class ParamToHole in the parameter helper namespace, with no members.
 */
using netCore.netMap;
using netDxf;
using netDxf.Entities;
using netHole;
using netHoleModel;
using netModel;
using netModel.Enum;
using netModel.netG;
using netModel.netHole;
using netModel.netHole.BasePanelHoleSlot;
using netModel.netHole.CreatingEditingParam;
using netToolLib;

namespace netCore.ParamHelper
{
    class ParamToHole
    {
    }
}
