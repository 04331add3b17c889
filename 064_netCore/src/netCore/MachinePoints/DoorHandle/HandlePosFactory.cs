/*
 * Turns a door handle type from the model into the matching handle position object, optionally
 * filled with the settings it needs. The one-argument overload only maps the type to a new
 * instance. The longer overload calls it and then copies the station parameters, handle base, cam
 * parameters, tool, simplified panel and machine style onto that instance. Both return the
 * abstract BaseHandlePos, so callers work with any handle shape through the same base members.
 */
using netModel.netHole.EnumFlags;
using System;

namespace netCore.MachinePoints.DoorHandle
{
    public class HandlePosFactory
    {
        /// <summary>
        /// Each call builds a new object, so two calls for the same type never share state; the
        /// switch is the only mapping from type to position class.
        /// </summary>
        public static BaseHandlePos GetHandlePos(DoorHandlesType handleType)
        {
            switch (handleType)
            {
                case DoorHandlesType.OxHorn:  //  1      ox_horn
                    return new OxHornPos();
                case DoorHandlesType.OxHornSmall:    // 2     ox_horn_small
                    return new OxHornSmallPos();
                case DoorHandlesType.UStyle:  //  8     U_style
                    return new UStylePos();
                case DoorHandlesType.OxHornLineCircle:  // 12     ox_horn_line_circle
                    return new OxHornLineCirclePos();
                case DoorHandlesType.OxHornSingleCircle: // 10    ox_horn_single_circle
                    return new OxHornSingleCirclePos();
                case DoorHandlesType.SmallMoon:          // 11   smallMoon
                    return new SmallMoonPos();
                // The model numbers these five by the codes in the comments (TriAngle = 17 ...);
                // the names beside them are the ones this factory was written with.
                case DoorHandlesType.TriAngle:
                // Stacked case labels fall through, so both enum members here give the same
                // TriAnglePos; the same pattern joins the paired names further down.
                case DoorHandlesType.Triangle:         // 17  triangle
                    return new TriAnglePos();
                case DoorHandlesType.SemiCircleMoon:  //  4    semiCircleMoon
                    return new SemiCircleMoonPos();
                case DoorHandlesType.OxHornCircle:       // 9   ox_horn_circle
                    return new OxHornCirclePos();
                case DoorHandlesType.ThroughOut:
                // Like the triangle pair, ThroughOut and Throughout both give ThroughOutPos.
                case DoorHandlesType.Throughout:       // 7   throughout
                    return new ThroughOutPos();
                case DoorHandlesType.InnerBuckle:   //  3            innerBuckle
                    return new InnerBucklePos();
                case DoorHandlesType.InnerRectangle:  // 18   innerRectangle
                    return new InnerRectanglePos();
                case DoorHandlesType.OxHornSmallTwo:  // 14   oxHornSmallTwo
                    return new OxHornSmallTwoPos();
                case DoorHandlesType.OxHornTwo:       // 13   oxHornTwo
                    return new OxHornTwoPos();
                case DoorHandlesType.OxHornThree:   // 15  oxHornThree
                    return new OxHornThreePos();
                case DoorHandlesType.OxHornThree2:
                case DoorHandlesType.OxHornThreeTwo: // 20    oxHornThreeTwo
                    return new OxHornThreeTwoPos();
                case DoorHandlesType.OxHornSmallThree2:
                case DoorHandlesType.OxHornSmallThreeTwo:  // 21   oxHornSmallThreeTwo
                    return new OxHornSmallThreeTwoPos();
                case DoorHandlesType.OxHornSmallThree:  // 16    oxHornSmallThree
                    return new OxHornSmallThreePos();
                case DoorHandlesType.HorizontalInner:
                // HorizontalInner and Horizontal both give HorizontalInnerPos, even though the
                // trailing comment names only horizontalInner.
                case DoorHandlesType.Horizontal:      //  19    horizontalInner
                    return new HorizontalInnerPos();
                case DoorHandlesType.SquareMoon:       //  6      squareMoon
                    return new SquareMoonPos();
                case DoorHandlesType.CircleMoon:     //  5    circleMoon
                    return new CircleMoonPos();

                // Any enum value without a case here, including one added to DoorHandlesType
                // later, gives null rather than an exception, so the caller has to check the
                // result.
                default:
                    return null;
            }
        }

        /// <summary>
        /// The parameters are stored as given and not checked or copied here; the object keeps
        /// whatever references the caller passes in.
        /// </summary>
        public static BaseHandlePos GetHandlePos(DoorHandlesType handleType,
             netCore.Model.GlobalProcessParamUtil paramStation,
             netHole.CBaseDoorHandle doorhandleBase, netModel.netHole.CDoorHandleParam camParamSource,
              netToolLib.CTool handleTool, netModel.PanelSimpleForRotate panelSimple, netModel.Enum.MachineStyleEnum machineStyle)
        {
            // The member assignments that follow need a non-null object, so handleType must be one
            // of the types the switch above maps.
            BaseHandlePos handlePos = GetHandlePos(handleType);
            handlePos.camParamSource = camParamSource;
            handlePos.paramStation = paramStation;
            handlePos.handleTool = handleTool;
            handlePos.doorhandleBase = doorhandleBase;
            handlePos.machineStyle = machineStyle;
            handlePos.panelSimple = panelSimple;
            // The returned object is the same one the first overload created, now holding the six
            // values copied onto it.
            return handlePos;
        }
    }
}
