using netCore.Model;
using netCore.netMap;
using netCore.ParamHelper;
using netCore.Util;
using netDxf;
using netDxf.Entities;
using netG;
using netHole;
using netHoleModel;
using netModel.Attachment;
using netModel.netG;
using netModel.netHole;
using netToolLib;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using netModel.netHole.CreatingEditingParam;
using static NceCrcHelper.NceCrcApi;

namespace netCore
{
    /// <summary>
    /// Callers of one version write as extension calls what the built helpers declare as static
    /// methods taking the object first: these hand each call on to that helper unchanged.
    /// </summary>
    public static class CoreExtensions
    {
        /// <summary>DeviceTypeHelper.IsPTPAndDoorWallDevice as callers of one version write it.</summary>
        public static bool IsPTPAndDoorWallDevice(this DeviceTypeEnum deviceType)
        {
            return DeviceTypeHelper.IsPTPAndDoorWallDevice(deviceType);
        }

        public static List<CustomPosition> ConvertToAbsolutePosition(this ObservableCollection<CustomPosition> customerPosCoors, int coordinateMethod)
        {
            return ParamToCustomDiagram.ConvertToAbsolutePosition(customerPosCoors, coordinateMethod);
        }

        /// <summary>A deep copy of the object (ObjectHelper.DeepCopy).</summary>
        public static object DeepCopy(this object obj)
        {
            // As an extension on object, this is offered on every value, and value types are
            // boxed. The result is object and needs a cast.
            return ObjectHelper.DeepCopy(obj);
        }

        public static List<Vector3> LwPolylineToPolyline(this List<LwPolylineVertex> vertexes, bool isClosed, bool isProcesDir)
        {
            return GeoMapHelper.LwPolylineToPolyline(vertexes, isClosed, isProcesDir);
        }

        /// <summary>One argument: whether the outline is closed; the points run in machining direction.</summary>
        public static List<Vector3> LwPolylineToPolyline(this List<LwPolylineVertex> vertexes, bool isClosed)
        {
            // This overload fixes isProcesDir to true. Overload resolution picks it whenever the
            // third argument is left out.
            return GeoMapHelper.LwPolylineToPolyline(vertexes, isClosed, true);
        }

        public static void InsertRCornerToVertexes(this List<LwPolylineVertex> vertexes, LwPolylineVertex insertPoint, double radius)
        {
            GeoMapHelper.InsertRCornerToVertexes(vertexes, insertPoint, radius);
        }

        public static bool IsPolygonAntiClockWise(this List<Vector3> points)
        {
            return GeoMathUtil.IsPolygonAntiClockWise(points);
        }

        /// <summary>
        /// The defaults are set here and passed on explicitly. A caller that omits them always
        /// sends insert_sharpline and false.
        /// </summary>
        public static List<Vector3> PoylinePtVsDoCrc(this List<Vector3> points, crc_t crcType, double radius, insert_t insertType = insert_t.insert_sharpline, bool isKeepSame = false)
        {
            return GeoMathUtil.PoylinePtVsDoCrc(points, crcType, radius, insertType, isKeepSame);
        }

        /// <summary>
        /// Omitted values default here: no base milling, ToolMachineFaceEnum.All, advanced settings
        /// off and null, and hasCutDepth 0. They are passed on explicitly, so the helper's own
        /// defaults never apply.
        /// </summary>
        public static List<MachiningSpeedPoint> GetMillingMachiningPoints(this List<Vector3> millingVertexs, ToolOffset toolOffset, bool isPocket, double depth, bool isCornerOrEdgeMilling, bool isSingleClamp, double panelMaxX, double panelMinX, double panelMaxY, double panelMinY, GlobalProcessParamUtil paramStation, bool IsNeedReverse, bool CanReverse, double panelheight, bool isoutmilling, CTool machineTool, CamObjectType objSouceType, CBaseMilling baseMilling = null, ToolMachineFaceEnum machineFace = ToolMachineFaceEnum.All, bool advanceSettingEnble = false, AdvanceSettingEntity advanceSetting = null, double hasCutDepth = 0)
        {
            return DeviceHelper.GetMillingMachiningPoints(millingVertexs, toolOffset, isPocket, depth, isCornerOrEdgeMilling, isSingleClamp, panelMaxX, panelMinX, panelMaxY, panelMinY, paramStation, IsNeedReverse, CanReverse, panelheight, isoutmilling, machineTool, objSouceType, baseMilling, machineFace, advanceSettingEnble, advanceSetting, hasCutDepth);
        }

        public static List<MachiningSpeedPoint> GetMillingSpiralCutMachiningPoints(this List<Vector3> millingVertexs, ToolOffset toolOffset, double depth, GlobalProcessParamUtil paramStation, CTool machineTool, double panelHeight, CamObjectType objSouceType, Vector2 firstPoint, bool advanceSettingEnble = false, AdvanceSettingEntity advanceSetting = null)
        {
            // Advanced settings default to off and null here, and are passed on explicitly.
            return DeviceHelper.GetMillingSpiralCutMachiningPoints(millingVertexs, toolOffset, depth, paramStation, machineTool, panelHeight, objSouceType, firstPoint, advanceSettingEnble, advanceSetting);
        }

        public static void HasUnderZPoints(this List<MachiningSpeedPoint> machinePoints, CTool tool, GlobalProcessParamUtil paramStation, OperatePlaneFlags machineFace)
        {
            PointHelper.HasUnderZPoints(machinePoints, tool, paramStation, machineFace);
        }

        public static double GetSpecialLength(this CDoorHandleParam camParam, double panelLength, double panelWidth)
        {
            return ParamToDoorHandle.GetSpecialLength(camParam, panelLength, panelWidth);
        }

        public static CSlotParam GetParamFromBaseSlot(this CBaseSlot originSlot, CBasePanel panel)
        {
            return ParamToSlot.GetParamFromBaseSlot(originSlot, panel);
        }

        public static CBaseSlot GetSlotFromParam(this CSlotParam slotParamSource, CBaseSlot oldCam, CBasePanel panel, ref bool canCreate)
        {
            // canCreate is passed by ref, so the value the helper leaves in it reaches the caller.
            return ParamToSlot.GetSlotFromParam(slotParamSource, oldCam, panel, ref canCreate);
        }

        public static CBaseDoorCloser GetDoorClosersFromParamSub(this CDoorCloserParam closerPar, CBasePanel plane, CBaseDoorCloser itemOld = null)
        {
            return ParamToDoorCloser.GetDoorClosersFromParamSub(closerPar, plane, itemOld);
        }

        public static CBaseObliqueSlot GetObliqueSlotBasicInfoFromParam(this CObliqueSlotParam paramSlot, CBasePanel panel, ref bool canCreate, CBaseObliqueSlot oldslot = null)
        {
            // canCreate is by ref. The optional oldslot comes last, after canCreate, unlike the
            // slot overload where oldCam precedes panel.
            return ParamToObliqueSlot.GetObliqueSlotBasicInfoFromParam(paramSlot, panel, ref canCreate, oldslot);
        }
    }
}
