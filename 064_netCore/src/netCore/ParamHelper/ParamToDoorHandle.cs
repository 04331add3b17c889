/*
 * Turns a door-handle parameter set into a machinable handle entity on a panel, and also recovers
 * such a parameter set from a milled outline. GetDoorHandleFromParam deep-copies the parameters
 * and places the handle centre with GetXYCoor, which relies on GetSpecialLength and
 * GetSpecialDistanceX for the panel-adaptive size and offset. It then asks a HandlePosFactory
 * position object for outlines per machining style and view, and builds the narrow, wide,
 * side-slot and inner-slot child entities that some handle types need. Last, it copies identifiers
 * over from a previous handle so that a rebuilt handle keeps its ids. The other public helpers
 * report which machine types and styles a handle needs and whether its tools are chosen, compute
 * side-slot and extension-slot geometry, and insert a filleted corner into a vertex list. Several
 * helpers write derived values back into the parameter object they are given, so the order of
 * calls matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using netModel;
using netDxf;
using netCore.Geo;
using netModel.Enum;
using netModel.netG;
using netCore.MachinePoints.DoorHandle;
using netDxf.Entities;

using netHole;
using netHoleModel;
using netToolLib;
using netCore.netMap;
using netModel.netHole;
using netCore.Model;
using DoorHandlesType = netModel.netHole.EnumFlags.DoorHandlesType;

namespace netCore.ParamHelper
{
    /// <summary>
    /// Static helpers with no fields of their own. All state lives in the CBasePanel,
    /// CDoorHandleParam and CBaseDoorHandle objects passed in, and several of these are changed in
    /// place.
    /// </summary>
    public class ParamToDoorHandle
    {
        /// <summary>
        /// 根据板件[垂直于小面方向上的两个顶点坐标]，把板件参数转为拉手实体[使用参数小面方向(z)，其余两个轴方向(x,y)按照门板实体图形给出]
        /// </summary>
        /// <param name="doorhandleP">拉手2.0参数</param>
        public static CBaseDoorHandle GetDoorHandleFromParam(CBasePanel panel, CDoorHandleParam doorhandleP, CBaseDoorHandle oldhandle = null)
        {
            // Panel bounds and sizes are read once at the start. height is the panel thickness,
            // and later steps use it as the depth of through-cut parts such as narrow sub-handles
            // and bottom outlines.
            double minx = panel.MinX;
            double miny = panel.MinY;
            double maxx = panel.MaxX;
            double maxy = panel.MaxY;
            double height = panel.Thickness;
            double length = panel.Length;
            double width = panel.Width;

            CBaseDoorHandle doorHandle = new CBaseDoorHandle();
            // Later steps write into this copy: ids, MachineIdDic entries, centre coordinates, and
            // any Length or Width that GetXYCoor derives. The handle keeps the copy as ParamObj.
            // doorhandleP itself is read again only for tool numbers near the end of some
            // branches.
            CDoorHandleParam doorHandleParam = ObjectHelper.DeepCopy(doorhandleP);

            // The face named by CurFace is both the operating plane and the Z reference. GetXYCoor
            // measures the centre Z from this same face.
            doorHandle.OperatePlane = doorHandleParam.CurFace;
            doorHandle.ZReferenceFace = doorHandleParam.CurFace;
            doorHandle.ParamObj = doorHandleParam;
            doorHandle.Depth = doorHandleParam.Depth;
            // The two process flags are set together from IsProcess. When IsProcess is false the
            // handle is marked unprocessed and gets ProcessFlags.NotProcess. When it is true the
            // status is left as NotSet for later steps to decide.
            doorHandle.IsUnprocessed = !doorHandleParam.IsProcess;
            doorHandle.ProcessStatus = doorHandleParam.IsProcess ? netHoleModel.ProcessFlags.NotSet : netHoleModel.ProcessFlags.NotProcess;
            doorHandle.ToolNo = doorHandleParam.ToolNo;
            // ToolsList takes each tool number at most once, and empty numbers are skipped. The
            // main tool and the inner tool are registered whenever they are set.
            if (!string.IsNullOrEmpty(doorHandleParam.ToolNo) && !doorHandle.ToolsList.Contains(doorHandleParam.ToolNo))
                doorHandle.ToolsList.Add(doorHandleParam.ToolNo);
            if (!string.IsNullOrEmpty(doorHandleParam.ToolNoInner) && !doorHandle.ToolsList.Contains(doorHandleParam.ToolNoInner))
                doorHandle.ToolsList.Add(doorHandleParam.ToolNoInner);
            // The clear-edge tool is registered only when IsClearEdgeToolValid is true. An entered
            // but disabled clear-edge tool number therefore does not appear in ToolsList.
            if (doorHandleParam.IsClearEdgeToolValid && !string.IsNullOrEmpty(doorHandleParam.ToolNoClearEdge) && !doorHandle.ToolsList.Contains(doorHandleParam.ToolNoClearEdge))
                doorHandle.ToolsList.Add(doorHandleParam.ToolNoClearEdge);
            // Handles whose parameters come from a panel keep the machining style given in the
            // parameters. Every other source starts as DoorHandleTop. The restore step near the
            // end can override this again for handles whose old parent was a DrillGun.
            if (doorHandleParam.SourceType == CamObjectType.Panel)
            {                
                doorHandle.MachineStyle = doorHandleParam.MachineStyle;//如果加工工艺是钻孔 ; 2022-10-19因为后面会用到，不然在拉手判断的时候不清楚是在上面还是钻孔
            }
            else
            {
                doorHandle.MachineStyle = MachineStyleEnum.DoorHandleTop;//默认门板之后的造型是上面，后面加工再根据material判断在上还是下
            }

            // The main handle is not bound to a parent, and it is recorded as its own parent and
            // main parent. The child entities built below point at this GuIdCode.
            doorHandle.BindParentCamObj = false;
            // The id is chosen in this order: the old handle's id, then the MachineId stored in
            // the parameters, then whatever id the new CBaseDoorHandle was created with. Reusing
            // the id keeps a rebuilt handle linked to the same entity.
            if (oldhandle != null)
            {
                doorHandle.GuIdCode = oldhandle.GuIdCode;                         
            }
            else if (!String.IsNullOrEmpty(doorHandleParam.MachineId))
            {
                doorHandle.GuIdCode = doorHandleParam.MachineId;                
            }
            // The chosen id is written back into the parameters. A later rebuild from the same
            // parameters without an old handle then reaches the same id through the MachineId
            // branch above.
            doorHandleParam.MachineId = doorHandle.GuIdCode;
            doorHandle.ParentGuIdCode = doorHandle.GuIdCode;
            doorHandle.ParentMainGuIdCode = doorHandle.GuIdCode;
            // Only the top-level entity is Main. The children created below are tagged Narrow,
            // Wide or Slot.
            doorHandle.SubHandleType = HandleSubType.Main;
            #region 拉手中心X,Y坐标正方向下的坐标[没有正负的]
            GetXYCoor(doorHandle, minx,miny,maxx,maxy, height, length,width, doorHandleParam);
            #endregion
            // Only the boolean is kept here. It decides below whether a side-slot child is built,
            // and GetMachineTypeList reads it later through HasSideSlot.
            Tuple<bool, double> slotcompareresult = GetSideSlotLength(doorHandleParam, length, width);            
            // The placed centre is mirrored into the parameters, so code that holds only the
            // parameter object can still find the handle position.
            doorHandleParam.CenterVectorMapXY = doorHandle.CenterPoint;
            doorHandle.HasSideSlot = slotcompareresult.Item1;

            // These dictionaries are filled with Add below. They have to exist first, and Add
            // throws on a duplicate key, so each branch adds each style key at most once per call.
            if(doorHandleParam.MachineIdDic==null)
            {
                doorHandleParam.MachineIdDic = new Dictionary<MachineStyleEnum, string>();
            }
            if(doorHandle.DicVertexesForShow==null)
            {
                doorHandle.DicVertexesForShow = new Dictionary<MachineStyleEnum, Tuple<double,List<LwPolylineVertex >> >();
            }
            //获取顶点坐标值
            if (doorHandleParam.DoorHandleType == DoorHandlesType.TopFluteStraightCutSide || doorHandleParam.DoorHandleType == DoorHandlesType.BottomFluteStraightCutSide)
            {
                // For the straight-flute cut-side types, the top style maps to the main handle id.
                // A clear-edge id is generated only when a clear-edge tool number is set and no id
                // is stored for that style yet, so existing entries survive a rebuild.
                if (!doorHandleParam.MachineIdDic.ContainsKey(MachineStyleEnum.DoorHandleTop))
                {
                    doorHandleParam.MachineIdDic.Add(MachineStyleEnum.DoorHandleTop, doorHandle.GuIdCode);                    
                }
                if (!string.IsNullOrEmpty(doorHandleParam.ToolNoClearEdge) && !doorHandleParam.MachineIdDic.ContainsKey(MachineStyleEnum.DoorHandleClearEdge))
                {
                    doorHandleParam.MachineIdDic.Add(MachineStyleEnum.DoorHandleClearEdge, Guid.NewGuid().ToString("N"));
                }
                
                // newvertexes is replaced by the PreSide outline below before it is used; it ends
                // up as the main handle's machining outline.
                List<LwPolylineVertex> newvertexes = new List<LwPolylineVertex>();
                PanelSimpleForRotate panelS = new PanelSimpleForRotate(panel.Length, panel.Width, panel.Thickness, panel.MaxX, panel.MinX, panel.MaxY, panel.MinY);
                // The flute outline is taken twice. The front view is shown under the clear-edge
                // key and the back view under the top key, and both carry InnerSlotHeight as their
                // depth value.
                var fluteOutline = GetOxhornTwoFromParamInBack(doorHandleParam, panelS, false, MachineStyleEnum.DoorHandleFlute, HandleViewType.FrontView);
                doorHandle.DicVertexesForShow.Add(MachineStyleEnum.DoorHandleClearEdge, new Tuple<double, List<LwPolylineVertex>>(doorHandleParam.InnerSlotHeight, fluteOutline.Item2));
                fluteOutline = GetOxhornTwoFromParamInBack(doorHandleParam, panelS, false, MachineStyleEnum.DoorHandleFlute, HandleViewType.BackView);
                doorHandle.DicVertexesForShow.Add(MachineStyleEnum.DoorHandleTop, new Tuple<double, List<LwPolylineVertex>>(doorHandleParam.InnerSlotHeight, fluteOutline.Item2));
                // The PreSide front outline is the only one added to doorHandle.Vertexes, so it is
                // the geometry that the main entity machines. Its shown depth is the parameter
                // Depth.
                var result = GetOxhornTwoFromParamInBack(doorHandleParam, panelS, false,MachineStyleEnum.DoorHandlePreSide,HandleViewType.FrontView);
                newvertexes = result.Item2;
                doorHandle.DicVertexesForShow.Add(MachineStyleEnum.DoorHandlePreSide, new Tuple<double, List<LwPolylineVertex>>(doorHandleParam.Depth, result.Item2));
                doorHandle.Vertexes.AddRange(newvertexes);            
                // The bottom outline is kept for display only, with the full panel thickness as
                // its depth.
                result = GetOxhornTwoFromParamInBack(doorHandleParam, panelS, false, MachineStyleEnum.DoorHandleBottom, HandleViewType.FrontView);
                doorHandle.DicVertexesForShow.Add(MachineStyleEnum.DoorHandleBottom, new Tuple<double, List<LwPolylineVertex>>(height, result.Item2));

            }
            else if (doorHandleParam.DoorHandleType == DoorHandlesType.FluteStickCutSide || doorHandleParam.DoorHandleType == DoorHandlesType.FluteStickSourceCutSide || doorHandleParam.DoorHandleType == DoorHandlesType.FluteRingCutSide || doorHandleParam.DoorHandleType == DoorHandlesType.FluteRingSourceCutSide)
            {
                // Flute stick and flute ring cut-side handles are split into a narrow child for
                // the bottom cut and a wide child for the PreSide cut. Both are deep copies of the
                // main handle, so they start with its tools, status, style and parameters, and are
                // then retargeted.
                CBaseDoorHandle narrowHandle = new CBaseDoorHandle();
                CBaseDoorHandle wideHandle = new CBaseDoorHandle();
                
                // The copies are taken before any outline is added in this branch, so each child
                // receives only the vertices added to it explicitly further down.
                narrowHandle = ObjectHelper.DeepCopy(doorHandle);
                wideHandle = ObjectHelper.DeepCopy(doorHandle);

                // In both families the narrow cut goes through the full panel thickness. For
                // example, an 18 thick panel gives the narrow child Depth 18, whatever the
                // parameter Depth says.
                if (doorHandleParam.DoorHandleType== DoorHandlesType.FluteStickCutSide || doorHandleParam.DoorHandleType == DoorHandlesType.FluteStickSourceCutSide)
                {
                    narrowHandle.Depth = height;
                    narrowHandle.ParamObj.Depth = height;
                }
                else if (doorHandleParam.DoorHandleType == DoorHandlesType.FluteRingCutSide || doorHandleParam.DoorHandleType== DoorHandlesType.FluteRingSourceCutSide)
                {
                    // Ring types cut the narrow part with the inner tool and the wide part with
                    // the main tool. Stick types leave both children with the main tool copied
                    // from the handle.
                    narrowHandle.Depth = height;
                    narrowHandle.ParamObj.Depth = height;
                    narrowHandle.ToolNo = doorHandleParam.ToolNoInner;
                    wideHandle.ToolNo = doorHandleParam.ToolNo;
                }
                // Each child is bound to the main handle through ParentGuIdCode and
                // ParentMainGuIdCode and gets a fresh 32-digit GUID, which the next steps may
                // replace. The narrow child cuts as DoorHandleBottom, the wide child as
                // DoorHandlePreSide.
                narrowHandle.BindParentCamObj = true;
                narrowHandle.ParentGuIdCode = doorHandle.GuIdCode;
                narrowHandle.ParentMainGuIdCode = doorHandle.GuIdCode;
                narrowHandle.MachineStyle = MachineStyleEnum.DoorHandleBottom;
                narrowHandle.GuIdCode = Guid.NewGuid().ToString("N");                
                narrowHandle.SubHandleType = HandleSubType.Narrow;
                narrowHandle.ParentSourceType = CamObjectType.DoorHandle;
                wideHandle.BindParentCamObj = true;
                wideHandle.ParentGuIdCode = doorHandle.GuIdCode;
                wideHandle.GuIdCode = Guid.NewGuid().ToString("N");
                wideHandle.ParentSourceType = CamObjectType.DoorHandle;
                wideHandle.SubHandleType = HandleSubType.Wide;
                wideHandle.ParentMainGuIdCode = doorHandle.GuIdCode;
                wideHandle.MachineStyle = MachineStyleEnum.DoorHandlePreSide;
                // A child id is chosen the same way as the main id: first the old handle's
                // matching child, then the id stored in the parameters, else the fresh GUID. The
                // result is written back to NarrowMachineId or WideMachineId.
                if (oldhandle != null && oldhandle.NarrowHandle != null)
                {
                    narrowHandle.GuIdCode = oldhandle.NarrowHandle.GuIdCode;
                }
                else if (!string.IsNullOrEmpty(doorHandleParam.NarrowMachineId))
                {
                    narrowHandle.GuIdCode = doorHandleParam.NarrowMachineId;
                }
                doorHandleParam.NarrowMachineId = narrowHandle.GuIdCode;
                if (oldhandle != null && oldhandle.WideHandle != null)
                {
                    wideHandle.GuIdCode = oldhandle.WideHandle.GuIdCode;
                }
                else if (!string.IsNullOrEmpty(doorHandleParam.WideMachineId))
                {
                    wideHandle.GuIdCode = doorHandleParam.WideMachineId;
                }
                doorHandleParam.WideMachineId = wideHandle.GuIdCode;
                //获取顶点坐标值   
                PanelSimpleForRotate panelS = new PanelSimpleForRotate(panel.Length, panel.Width, panel.Thickness, panel.MaxX, panel.MinX, panel.MaxY, panel.MinY);
                // The PreSide front outline is added both to the main handle and to the wide
                // child, so the two machine the same contour. The clear-edge display entry uses
                // the wide child's depth.
                var result = GetOxhornTwoFromParamInBack(doorHandleParam, panelS, false, MachineStyleEnum.DoorHandlePreSide, HandleViewType.FrontView);
                doorHandle.Vertexes.AddRange(result.Item2);
                wideHandle.Vertexes.AddRange(result.Item2);
                doorHandle.DicVertexesForShow.Add(MachineStyleEnum.DoorHandleClearEdge, new Tuple<double,List<LwPolylineVertex>>(wideHandle.Depth,result.Item2));
                // The back-view PreSide outline is used only for display, under the top key.
                result = GetOxhornTwoFromParamInBack(doorHandleParam, panelS, false, MachineStyleEnum.DoorHandlePreSide, HandleViewType.BackView);
                doorHandle.DicVertexesForShow.Add(MachineStyleEnum.DoorHandleTop, new Tuple<double,List<LwPolylineVertex>>(wideHandle.Depth, result.Item2));
                // The bottom outline goes to the narrow child, and its display entry uses the
                // narrow depth, which is the panel thickness.
                result = GetOxhornTwoFromParamInBack(doorHandleParam, panelS, false, MachineStyleEnum.DoorHandleBottom, HandleViewType.FrontView);                
                narrowHandle.Vertexes.AddRange(result.Item2);
                doorHandle.DicVertexesForShow.Add(MachineStyleEnum.DoorHandleBottom, new Tuple<double, List<LwPolylineVertex>>(narrowHandle.Depth, result.Item2));
                // The children are attached only after they have their outlines. The restore step
                // near the end relies on both references being set for these four types.
                doorHandle.NarrowHandle = narrowHandle;
                doorHandle.WideHandle = wideHandle;

                // Ring types already have the inner tool from the start of the method, and the
                // Contains check keeps it from being added twice.
                if (!string.IsNullOrEmpty(doorhandleP.ToolNoInner) && !doorHandle.ToolsList.Contains(doorhandleP.ToolNoInner))
                    doorHandle.ToolsList.Add(doorhandleP.ToolNoInner);
                

            }
            else if (doorHandleParam.DoorHandleType == DoorHandlesType.EmbeddedSideSlot)
            {
                // Embedded side-slot handles register their top and clear-edge ids the same way as
                // the flute types, and then take their outlines from the generic vertex helper.
                if (!doorHandleParam.MachineIdDic.ContainsKey(MachineStyleEnum.DoorHandleTop))
                {
                    doorHandleParam.MachineIdDic.Add(MachineStyleEnum.DoorHandleTop, doorHandle.GuIdCode);
                }
                if (!string.IsNullOrEmpty(doorHandleParam.ToolNoClearEdge) && !doorHandleParam.MachineIdDic.ContainsKey(MachineStyleEnum.DoorHandleClearEdge))
                {
                    doorHandleParam.MachineIdDic.Add(MachineStyleEnum.DoorHandleClearEdge, Guid.NewGuid().ToString("N"));
                }
                // depth is the parameter depth captured here. It labels the clear-edge display
                // entry only when there is no narrow part.
                double depth = doorHandleParam.Depth;
                PanelSimpleForRotate panelS = new PanelSimpleForRotate(panel.Length, panel.Width, panel.Thickness, panel.MaxX, panel.MinX, panel.MaxY, panel.MinY);
                var result = GetDoorHandleVertexesFromParamInBack(doorHandleParam, panelS, 0,false, MachineStyleEnum.DoorHandleTop, HandleViewType.FrontView);
                // When NarrowWidth is positive, the clear-edge outline is shown at full panel
                // height and an extra SpecialCorner outline is shown at the handle depth.
                // Otherwise a single clear-edge entry at the parameter depth is shown. In both
                // cases the front outline becomes the machining outline.
                if (doorHandleParam.NarrowWidth > 0)
                {
                    doorHandle.DicVertexesForShow.Add(MachineStyleEnum.DoorHandleClearEdge, new Tuple<double, List<LwPolylineVertex>>(height, result.Item2));
                    doorHandle.Vertexes.AddRange(result.Item2);
                    result = GetDoorHandleVertexesFromParamInBack(doorHandleParam, panelS, 0, false, MachineStyleEnum.SpecialCorner,HandleViewType.FrontView);
                    doorHandle.DicVertexesForShow.Add(MachineStyleEnum.SpecialCorner, new Tuple<double, List<LwPolylineVertex>>(doorHandle.Depth, result.Item2));
                }
                else
                {
                    doorHandle.DicVertexesForShow.Add(MachineStyleEnum.DoorHandleClearEdge, new Tuple<double, List<LwPolylineVertex>>(depth, result.Item2));
                    doorHandle.Vertexes.AddRange(result.Item2);
                }
                // The back-view outline is always labelled with the full panel height under the
                // top key.
                result = GetDoorHandleVertexesFromParamInBack(doorHandleParam, panelS, 0,false, MachineStyleEnum.DoorHandleTop, HandleViewType.BackView);
                doorHandle.DicVertexesForShow.Add(MachineStyleEnum.DoorHandleTop, new Tuple<double, List<LwPolylineVertex>>(height, result.Item2));
                // The inner rectangular slot is built only when the embedded slot is switched on.
                // GetSlotForInnerRectangle also stores the slot on the handle itself, so the
                // assignment here sets the same value again.
                if (doorHandleParam.IsEmbeddedSideSlotActive == true)
                {                    
                    doorHandle.HandleInnerSlot = GetSlotForInnerRectangle(panel, doorHandle);
                }
                // The slot's inner tool is added to the handle's tool list even when the inner
                // slot is switched off, as long as a tool number is set.
                if (!string.IsNullOrEmpty(doorhandleP.ToolNoSlotInner) && !doorHandle.ToolsList.Contains(doorhandleP.ToolNoSlotInner))
                    doorHandle.ToolsList.Add(doorhandleP.ToolNoSlotInner);


            }
            else if (doorHandleParam.DoorHandleType == DoorHandlesType.BottomStraight || doorHandleParam.DoorHandleType == DoorHandlesType.OxhornTwo || doorHandleParam.DoorHandleType == DoorHandlesType.OxhornTwoSource)
            {
                // Bottom-straight and ox-horn types follow the same id registration. They take
                // every outline from the PreSide and Bottom position styles with the parameter
                // depth.
                if (!doorHandleParam.MachineIdDic.ContainsKey(MachineStyleEnum.DoorHandleTop))
                {
                    doorHandleParam.MachineIdDic.Add(MachineStyleEnum.DoorHandleTop, doorHandle.GuIdCode);
                }
                if (!string.IsNullOrEmpty(doorHandleParam.ToolNoClearEdge) && !doorHandleParam.MachineIdDic.ContainsKey(MachineStyleEnum.DoorHandleClearEdge))
                {
                    doorHandleParam.MachineIdDic.Add(MachineStyleEnum.DoorHandleClearEdge, Guid.NewGuid().ToString("N"));
                }
                PanelSimpleForRotate panelS = new PanelSimpleForRotate(panel.Length, panel.Width, panel.Thickness, panel.MaxX, panel.MinX, panel.MaxY, panel.MinY);
                var result = GetOxhornTwoFromParamInBack(doorHandleParam, panelS, false, MachineStyleEnum.DoorHandlePreSide, HandleViewType.FrontView);                
                doorHandle.Vertexes.AddRange(result.Item2);
                doorHandle.DicVertexesForShow.Add(MachineStyleEnum.DoorHandleClearEdge, new Tuple<double, List<LwPolylineVertex>>(doorHandleParam.Depth, result.Item2));
                result = GetOxhornTwoFromParamInBack(doorHandleParam, panelS, false, MachineStyleEnum.DoorHandlePreSide, HandleViewType.BackView);
                doorHandle.DicVertexesForShow.Add(MachineStyleEnum.DoorHandleTop, new Tuple<double, List<LwPolylineVertex>>(doorHandleParam.Depth, result.Item2));
                result = GetOxhornTwoFromParamInBack(doorHandleParam, panelS, false, MachineStyleEnum.DoorHandleBottom, HandleViewType.FrontView);
                // The bottom outline is shown only when the position object returns more than one
                // vertex. A single point or an empty result adds no entry.
                if (result.Item2.Count > 1)
                    doorHandle.DicVertexesForShow.Add(MachineStyleEnum.DoorHandleBottom, new Tuple<double, List<LwPolylineVertex>>(panel.Thickness, result.Item2));
            }
            else if (doorHandleParam.DoorHandleType == DoorHandlesType.ReverseFilletBottomStraightCutSide)
            {
                // For the reverse-fillet cut-side type, the wide child cuts to NarrowDepth and the
                // narrow child cuts through the full thickness. Both are copies of the main handle
                // made before any outline is added, and each gets a fresh GUID.
                CBaseDoorHandle wideHandle = new CBaseDoorHandle();
                CBaseDoorHandle narrowHandle = new CBaseDoorHandle();

                wideHandle = ObjectHelper.DeepCopy(doorHandle);
                wideHandle.ParamObj.Depth = wideHandle.ParamObj.NarrowDepth;                
                wideHandle.BindParentCamObj = true;
                wideHandle.ParentGuIdCode = doorHandle.GuIdCode;
                wideHandle.GuIdCode = Guid.NewGuid().ToString("N");                
                wideHandle.SubHandleType = HandleSubType.Wide;

                narrowHandle = ObjectHelper.DeepCopy(doorHandle);
                narrowHandle.ParamObj.Depth = height;
                narrowHandle.BindParentCamObj = true;
                narrowHandle.ParentGuIdCode = doorHandle.GuIdCode;                
                narrowHandle.GuIdCode = Guid.NewGuid().ToString("N");                
                narrowHandle.SubHandleType = HandleSubType.Narrow;
              
                //获取顶点坐标值   
                PanelSimpleForRotate panelS = new PanelSimpleForRotate(panel.Length, panel.Width, panel.Thickness, panel.MaxX, panel.MinX, panel.MaxY, panel.MinY);
                // A single position object from the factory serves all four outline requests. Only
                // the style and the view passed to GetVertexesFromParam change between the calls.
                var handlePos = HandlePosFactory.GetHandlePos(doorHandleParam.DoorHandleType);
                handlePos.camParamSource = doorHandleParam;
                handlePos.machineStyle = MachineStyleEnum.Unknow;
                handlePos.panelSimple = panelS;                
                // The whole outline, requested with style Unknow, becomes the main handle's
                // machining outline and its clear-edge and top display entries. The PreSide and
                // Bottom parts go to the wide and narrow children.
                var wholeOutline = handlePos.GetVertexesFromParam(false, MachineStyleEnum.Unknow, HandleViewType.FrontView);                
                doorHandle.Vertexes.AddRange(wholeOutline.Item2);
                doorHandle.DicVertexesForShow.Add(MachineStyleEnum.DoorHandleClearEdge, new Tuple<double, List<LwPolylineVertex>>(doorHandleParam.Depth,wholeOutline.Item2));
                wholeOutline = handlePos.GetVertexesFromParam(false, MachineStyleEnum.Unknow, HandleViewType.BackView);
                doorHandle.DicVertexesForShow.Add(MachineStyleEnum.DoorHandleTop, new Tuple<double, List<LwPolylineVertex>>(doorHandleParam.Depth, wholeOutline.Item2));
                var partOutline = handlePos.GetVertexesFromParam(false, MachineStyleEnum.DoorHandlePreSide, HandleViewType.FrontView);
                wideHandle.Vertexes.AddRange(partOutline.Item2);
                doorHandle.DicVertexesForShow.Add(MachineStyleEnum.DoorHandlePreSide, new Tuple<double, List<LwPolylineVertex>>(wideHandle.ParamObj.NarrowDepth, partOutline.Item2));                
                partOutline = handlePos.GetVertexesFromParam(false, MachineStyleEnum.DoorHandleBottom, HandleViewType.FrontView);
                narrowHandle.Vertexes.AddRange(partOutline.Item2);
                doorHandle.DicVertexesForShow.Add(MachineStyleEnum.DoorHandleBottom, new Tuple<double, List<LwPolylineVertex>>(height, partOutline.Item2));
                doorHandle.NarrowHandle = narrowHandle;
                doorHandle.WideHandle = wideHandle;

            }
            else
            {//不是铣件，不需要加工上面和两角拉手孔中心,关键没有设相关加工刀具                
                // All other handle types get only a front outline, which is used for machining and
                // clear-edge display, and a back outline for top display. Both are shown at the
                // parameter depth.
                PanelSimpleForRotate panelS = new PanelSimpleForRotate(panel.Length, panel.Width, panel.Thickness, panel.MaxX, panel.MinX, panel.MaxY, panel.MinY);
                var frontOutline = GetDoorHandleVertexesFromParamInBack(doorHandleParam, panelS, 0,false, MachineStyleEnum.Unknow, HandleViewType.FrontView);
                doorHandle.Vertexes.AddRange(frontOutline.Item2);
                doorHandle.DicVertexesForShow.Add(MachineStyleEnum.DoorHandleClearEdge, new Tuple<double, List<LwPolylineVertex>>(doorHandleParam.Depth, frontOutline.Item2));                
                // A fresh panel object is built for the back view, so the second call does not
                // depend on any state the first call may have left in panelS.
                panelS = new PanelSimpleForRotate(panel.Length, panel.Width, panel.Thickness, panel.MaxX, panel.MinX, panel.MaxY, panel.MinY);
                var backOutline = GetDoorHandleVertexesFromParamInBack(doorHandleParam, panelS, 0,false, MachineStyleEnum.Unknow, HandleViewType.BackView);
                doorHandle.DicVertexesForShow.Add(MachineStyleEnum.DoorHandleTop, new Tuple<double, List<LwPolylineVertex>>(doorHandleParam.Depth, backOutline.Item2));
            }

            #region 侧面槽
            // A side-slot child is built only when GetSideSlotLength found the slot active and at
            // least as long as the handle.
            if (doorHandle.HasSideSlot)
            {
                CBaseDoorHandle slotside = new CBaseDoorHandle();
                // The side slot starts as a deep copy of the finished main handle, so it inherits
                // its outlines and child references until Vertexes is replaced below. It then gets
                // the side-slot tool, a fresh GUID, the Slot sub-type and the DoorHandleSide
                // style.
                slotside = ObjectHelper.DeepCopy(doorHandle);
                slotside.ToolNo = doorHandleParam.ToolNoSlotSide;
                slotside.BindParentCamObj = true;
                slotside.ParentGuIdCode = doorHandle.GuIdCode;
                slotside.GuIdCode = Guid.NewGuid().ToString("N");                
                slotside.SubHandleType = HandleSubType.Slot;                
                slotside.ParentSourceType = CamObjectType.DoorHandle;
                PanelSimpleForRotate panelS = new PanelSimpleForRotate(panel.Length, panel.Width, panel.Thickness, panel.MaxX, panel.MinX, panel.MaxY, panel.MinY);
                // The side slot uses HandlePreSidePos directly rather than the factory, so its
                // outline is the same for every handle type.
                HandlePreSidePos hps = new HandlePreSidePos();
                hps.camParamSource = doorHandleParam;
                hps.machineStyle = MachineStyleEnum.Unknow;
                hps.panelSimple = panelS;
                var slotOutline = hps.GetVertexesFromParam(false,MachineStyleEnum.Unknow,HandleViewType.FrontView);
                slotside.Vertexes = slotOutline.Item2;
                slotside.MachineStyle = MachineStyleEnum.DoorHandleSide;
                // The side-slot tool is recorded only if it is not already in ToolsList. When the
                // slot has an outline, the tool is limited to the outline's bounding box through
                // ToolsRangeList. Otherwise it is added to ToolsList as a tool for the whole
                // handle.
                if (!string.IsNullOrEmpty(doorhandleP.ToolNoSlotSide) && !doorHandle.ToolsList.Contains(doorhandleP.ToolNoSlotSide))
                {
                    if (slotside.Vertexes != null && slotside.Vertexes.Count > 0)
                    {                        
                        // The range is the axis-aligned box of the slot vertices. For example,
                        // vertices at (0,100), (12,100), (12,400) and (0,400) give X 0 to 12 and Y
                        // 100 to 400.
                        ToolMachineRangeEntity range = new ToolMachineRangeEntity() {
                        ToolNo = doorhandleP.ToolNoSlotSide,
                        MinY = slotside.Vertexes.Min(o => o.Position.Y),
                        MaxY = slotside.Vertexes.Max(o => o.Position.Y),
                        MinX= slotside.Vertexes.Min(o => o.Position.X),
                        MaxX=slotside.Vertexes.Max(o=>o.Position.X)

                        } ;
                        doorHandle.ToolsRangeList.Add(range);
                    }
                    else
                    {
                        doorHandle.ToolsList.Add(doorhandleP.ToolNoSlotSide);
                    }
                }
                doorHandle.HandleSideSlot = slotside;
                // The top view of the side slot is shown with SlotSideThickness as its depth
                // value.
                var slotTopOutline = hps.GetVertexesFromParam(false, MachineStyleEnum.Unknow, HandleViewType.TopView);
                doorHandle.DicVertexesForShow.Add(MachineStyleEnum.DoorHandleSide, new Tuple<double, List<LwPolylineVertex>>(doorHandleParam.SlotSideThickness, slotTopOutline.Item2));
            }
            #endregion

            #region 侧面延长槽
            // These checks repeat the guards inside GetSlotSideExtendVexForMaching, so the display
            // entry is added only when that helper can return geometry. For types other than the
            // three source types the helper returns an empty list, and the entry is then added
            // with no vertices.
            if (doorHandleParam.SlotSideExtendIsActive
                && doorHandleParam.SlotSideLengthExtend > 0
                && doorHandleParam.SlotSideThicknessExtend > 0
                && doorHandleParam.SlotSideWidthExtend > 0
                )
            {
                // BackView makes the helper append the fourth corner, which closes the rectangle
                // for display. The display depth is SlotSideWidthExtend.
                List<LwPolylineVertex> newvertexes = GetSlotSideExtendVexForMaching(doorHandleParam, panel.MaxX, panel.MinX, panel.MaxY, panel.MinY, HandleViewType.BackView);
                doorHandle.DicVertexesForShow.Add(MachineStyleEnum.DoorHandleSlotSideExtend, new Tuple<double, List<LwPolylineVertex>>(doorHandleParam.SlotSideWidthExtend, newvertexes));
            }
            #endregion

            // When an old handle exists, its identity and parent binding replace what was built
            // above, so the rebuilt handle can take the old one's place. This runs after all
            // children exist, because the children are re-parented next.
            if(oldhandle!=null)
            {
                doorHandle.GuIdCode = oldhandle.GuIdCode;
                doorHandle.ParentGuIdCode = oldhandle.ParentGuIdCode;
                doorHandle.ParentMainGuIdCode = oldhandle.ParentMainGuIdCode;
                doorHandle.BindParentCamObj = oldhandle.BindParentCamObj;
                doorHandle.ParentSourceType = oldhandle.ParentSourceType;
                // A handle that came from a DrillGun keeps the old machining style instead of the
                // one chosen at the start of the method.
                if(oldhandle.ParentSourceType== CamObjectType.DrillGun)
                {
                    doorHandle.MachineStyle = oldhandle.MachineStyle;
                }

                // Flute stick and ring children are first re-pointed at the restored main id and
                // source type and bound to it. If the old handle had matching children, their ids
                // and parent fields are copied over these values.
                if (doorHandleParam.DoorHandleType == DoorHandlesType.FluteStickCutSide || doorHandleParam.DoorHandleType == DoorHandlesType.FluteStickSourceCutSide || doorHandleParam.DoorHandleType == DoorHandlesType.FluteRingCutSide || doorHandleParam.DoorHandleType == DoorHandlesType.FluteRingSourceCutSide)
                {
                    doorHandle.NarrowHandle.ParentGuIdCode = doorHandle.GuIdCode;
                    doorHandle.WideHandle.ParentGuIdCode = doorHandle.GuIdCode;
                    doorHandle.NarrowHandle.ParentMainGuIdCode = doorHandle.GuIdCode;
                    doorHandle.WideHandle.ParentMainGuIdCode = doorHandle.GuIdCode;
                    doorHandle.NarrowHandle.ParentSourceType = doorHandle.ParentSourceType;
                    doorHandle.WideHandle.ParentSourceType = doorHandle.ParentSourceType;
                    doorHandle.NarrowHandle.BindParentCamObj = true;
                    doorHandle.WideHandle.BindParentCamObj = true;
                    
                    if (doorHandle!=null&& doorHandle.NarrowHandle != null&&oldhandle!=null&&oldhandle.NarrowHandle!=null)
                    {
                        doorHandle.NarrowHandle.GuIdCode = oldhandle.NarrowHandle.GuIdCode;
                        doorHandle.NarrowHandle.ParentGuIdCode = oldhandle.NarrowHandle.ParentGuIdCode;
                        doorHandle.NarrowHandle.ParentMainGuIdCode = oldhandle.NarrowHandle.ParentMainGuIdCode;
                        doorHandle.NarrowHandle.ParentSourceType = oldhandle.NarrowHandle.ParentSourceType;
                        doorHandle.NarrowHandle.BindParentCamObj = oldhandle.NarrowHandle.BindParentCamObj;                       
                    }
                    if (doorHandle != null && doorHandle.WideHandle != null && oldhandle != null && oldhandle.WideHandle != null)
                    {
                        doorHandle.WideHandle.GuIdCode = oldhandle.WideHandle.GuIdCode;
                        doorHandle.WideHandle.ParentGuIdCode = oldhandle.WideHandle.ParentGuIdCode;
                        doorHandle.WideHandle.ParentMainGuIdCode = oldhandle.WideHandle.ParentMainGuIdCode;
                        doorHandle.WideHandle.ParentSourceType = oldhandle.WideHandle.ParentSourceType;
                        doorHandle.WideHandle.BindParentCamObj = oldhandle.WideHandle.BindParentCamObj;
                       
                    }
                }
                else if (doorHandleParam.DoorHandleType == DoorHandlesType.TopFluteStraightCutSide || doorHandleParam.DoorHandleType == DoorHandlesType.BottomFluteStraightCutSide)
                {
                    // For the straight-flute cut-side types, ids already present in the new
                    // MachineIdDic are replaced by the old handle's ids for the top and clear-edge
                    // styles. Keys that exist only on one side are left alone.
                    doorHandle.GuIdCode = oldhandle.GuIdCode;
                    doorHandle.ParentGuIdCode = oldhandle.ParentGuIdCode;
                    doorHandle.ParentMainGuIdCode = oldhandle.ParentMainGuIdCode;
                    doorHandle.BindParentCamObj = oldhandle.BindParentCamObj;
                    doorHandle.ParentSourceType = oldhandle.ParentSourceType;

                    // The copy runs only when the old parameters have a non-empty MachineIdDic.
                    // Otherwise the freshly generated clear-edge id stays.
                    if (oldhandle.ParamObj.MachineIdDic != null && oldhandle.ParamObj.MachineIdDic.Count > 0)
                    {
                        if (doorHandleParam.MachineIdDic.ContainsKey(MachineStyleEnum.DoorHandleTop) && oldhandle.ParamObj.MachineIdDic.ContainsKey(MachineStyleEnum.DoorHandleTop))
                        {
                            doorHandleParam.MachineIdDic[MachineStyleEnum.DoorHandleTop] = oldhandle.ParamObj.MachineIdDic[MachineStyleEnum.DoorHandleTop];
                        }
                        if (doorHandleParam.MachineIdDic.ContainsKey(MachineStyleEnum.DoorHandleClearEdge) && oldhandle.ParamObj.MachineIdDic.ContainsKey(MachineStyleEnum.DoorHandleClearEdge))
                        {
                            doorHandleParam.MachineIdDic[MachineStyleEnum.DoorHandleClearEdge] = oldhandle.ParamObj.MachineIdDic[MachineStyleEnum.DoorHandleClearEdge];
                        }
                    }
                }
                else if(doorHandleParam.DoorHandleType==DoorHandlesType.EmbeddedSideSlot)
                {
                    // The embedded inner slot is re-parented to the restored main handle. Its ids
                    // are then taken from the old handle's inner slot when one exists, and the
                    // MachineIdDic ids are copied as for the flute types.
                    if(doorHandle!=null&&doorHandle.HandleInnerSlot!=null)
                    {
                        doorHandle.HandleInnerSlot.ParentGuIdCode = doorHandle.GuIdCode;
                        doorHandle.HandleInnerSlot.ParentMainGuIdCode = doorHandle.ParentMainGuIdCode;
                        doorHandle.HandleInnerSlot.ParentSourceType = doorHandle.ParentSourceType;
                        doorHandle.HandleInnerSlot.BindParentCamObj = true;
                    }
                    if (oldhandle.ParamObj.MachineIdDic != null && oldhandle.ParamObj.MachineIdDic.Count > 0)
                    {
                        if (doorHandleParam.MachineIdDic.ContainsKey(MachineStyleEnum.DoorHandleTop) && oldhandle.ParamObj.MachineIdDic.ContainsKey(MachineStyleEnum.DoorHandleTop))
                        {
                            doorHandleParam.MachineIdDic[MachineStyleEnum.DoorHandleTop] = oldhandle.ParamObj.MachineIdDic[MachineStyleEnum.DoorHandleTop];
                        }
                        if (doorHandleParam.MachineIdDic.ContainsKey(MachineStyleEnum.DoorHandleClearEdge) && oldhandle.ParamObj.MachineIdDic.ContainsKey(MachineStyleEnum.DoorHandleClearEdge))
                        {
                            doorHandleParam.MachineIdDic[MachineStyleEnum.DoorHandleClearEdge] = oldhandle.ParamObj.MachineIdDic[MachineStyleEnum.DoorHandleClearEdge];
                        }
                    }
                    if(doorHandle!=null&&doorHandle.HandleInnerSlot!=null&&oldhandle!=null&&oldhandle.HandleInnerSlot!=null)
                    {
                        doorHandle.HandleInnerSlot.GuIdCode = oldhandle.HandleInnerSlot.GuIdCode;
                        doorHandle.HandleInnerSlot.ParentGuIdCode = oldhandle.HandleInnerSlot.ParentGuIdCode;
                        doorHandle.HandleInnerSlot.ParentMainGuIdCode = oldhandle.HandleInnerSlot.ParentMainGuIdCode;
                        doorHandle.HandleInnerSlot.ParentSourceType = oldhandle.HandleInnerSlot.ParentSourceType;
                        doorHandle.HandleInnerSlot.BindParentCamObj = oldhandle.HandleInnerSlot.BindParentCamObj;
                    }                   

                }

            }

            // The returned handle owns the parameter copy, and its child entities refer to it
            // through their parent ids.
            return doorHandle;
        }
        /// <summary>
        /// 获取拉手槽
        /// </summary>
        private static CBaseSlot GetSlotForInnerRectangle(CBasePanel panel,CBaseDoorHandle doorhandle, CBaseDoorHandle oldhandle = null)
        {
            // Builds a straight slot on the side named by Direction. It runs parallel to the
            // handle's long axis and is offset half the handle width from the handle centre. The
            // slot's Depth is taken from InnerSlotWidth and its Width from InnerSlotHeight, and
            // its corners are not rounded.
            CDoorHandleParam camParamSource = doorhandle.ParamObj;
            CBaseSlot slot = new CBaseSlot();
            slot.OperatePlane = camParamSource.Direction;
            slot.Depth = camParamSource.InnerSlotWidth;
            slot.Width = camParamSource.InnerSlotHeight;
            slot.CornerRadius = 0;
            // Z is measured from the face being machined. On the bottom face it is InnerSlotZCoor
            // as given. On any other face it is measured down from the top, so thickness 18 and
            // InnerSlotZCoor 5 give Z 13.
            if (camParamSource.CurFace == OperatePlaneFlags.Bottom)
            {
                slot.StartPoint.Z = camParamSource.InnerSlotZCoor;
                slot.EndPoint.Z = camParamSource.InnerSlotZCoor;
            }
            else
            {
                slot.StartPoint.Z = panel.Thickness - camParamSource.InnerSlotZCoor;
                slot.EndPoint.Z = panel.Thickness - camParamSource.InnerSlotZCoor;
            }
            Vector3 doorCenter = doorhandle.CenterPoint;
            double halfWidth = camParamSource.Width / 2.0;

            // The slot length follows the panel-adapted handle length plus InnerSlotLengthen at
            // each end. A length of 300 with InnerSlotLengthen 10 gives halflen 160, so the slot
            // spans 320.
            double handleLength = GetSpecialLength(camParamSource, panel.Length, panel.Width);
            double halflen = handleLength * 0.5 + camParamSource.InnerSlotLengthen;

            // Left and Right handles run along Y, so the slot runs from centre Y + halflen to
            // centre Y - halflen, shifted by +halfWidth or -halfWidth in X. Front and Back run
            // along X instead. For any other Direction the start and end points keep their
            // defaults.
            if (camParamSource.Direction == OperatePlaneFlags.Left)
            {
                slot.StartPoint.X = doorCenter.X + halfWidth;
                slot.StartPoint.Y = doorCenter.Y + halflen;
                slot.EndPoint.X = doorCenter.X + halfWidth;
                slot.EndPoint.Y = doorCenter.Y - halflen;
                slot.SlotType = SlotTypeFlags.W;
            }
            else if (camParamSource.Direction == OperatePlaneFlags.Right)
            {
                slot.StartPoint.X = doorCenter.X - halfWidth;
                slot.StartPoint.Y = doorCenter.Y + halflen;
                slot.EndPoint.X = doorCenter.X - halfWidth;
                slot.EndPoint.Y = doorCenter.Y - halflen;
                slot.SlotType = SlotTypeFlags.W;
            }
            else if (camParamSource.Direction == OperatePlaneFlags.Front)
            {
                slot.StartPoint.X = doorCenter.X + halflen;
                slot.StartPoint.Y = doorCenter.Y + halfWidth;
                slot.EndPoint.X = doorCenter.X - halflen;
                slot.EndPoint.Y = doorCenter.Y + halfWidth;
                slot.SlotType = SlotTypeFlags.L;
            }
            else if (camParamSource.Direction == OperatePlaneFlags.Back)
            {
                slot.StartPoint.X = doorCenter.X + halflen;
                slot.StartPoint.Y = doorCenter.Y - halfWidth;
                slot.EndPoint.X = doorCenter.X - halflen;
                slot.EndPoint.Y = doorCenter.Y - halfWidth;
                slot.SlotType = SlotTypeFlags.L;
            }

            // The slot's points and vertices are regenerated from the start and end points, so the
            // slot geometry depends only on the values set above.
            slot.Points.Clear();
            slot.Points = CamObjectHelper.GetSlotPoints(slot.OperatePlane, slot.SlotType, slot.StartPoint, slot.EndPoint, slot.Width);
            slot.Vertexes = GeoMapHelper.GetSlotCircleCornerVertexesFromParam(slot, false);
            // The process status follows IsProcess in the same way as on the handle. The
            // inner-slot tool is added to ToolsList only when it is set.
            slot.ProcessStatus = camParamSource.IsProcess ? netHoleModel.ProcessFlags.NotSet : netHoleModel.ProcessFlags.NotProcess;
            slot.ToolNo = camParamSource.ToolNoSlotInner;
            if (!string.IsNullOrEmpty(camParamSource.ToolNoSlotInner))
                slot.ToolsList.Add(camParamSource.ToolNoSlotInner);
            slot.ParentGuIdCode = doorhandle.GuIdCode;
            slot.BindParentCamObj = true;
            slot.ParentSourceType = CamObjectType.DoorHandle;
            slot.MachineStyle = MachineStyleEnum.DoorHandleInner;
            slot.ParamSourceObj = camParamSource;
            // The slot id is chosen from the old handle's inner slot, then from
            // RectInnerSlotMachineId, otherwise the new slot's own id is kept. The choice is
            // written back so that later rebuilds find it.
            if (oldhandle!=null&&oldhandle.HandleInnerSlot!=null)
            {
                slot.GuIdCode = oldhandle.HandleInnerSlot.GuIdCode;
            }
            else if(!string.IsNullOrEmpty(camParamSource.RectInnerSlotMachineId))
            {
                slot.GuIdCode = camParamSource.RectInnerSlotMachineId;
            }
            camParamSource.RectInnerSlotMachineId = slot.GuIdCode;
            // The slot is stored on the handle here as well as returned.
            doorhandle.HandleInnerSlot = slot;
            return slot;
        }

        /// <summary>
        /// 获取侧面延伸槽的顶点
        /// </summary>
        public static List<LwPolylineVertex> GetSlotSideExtendVexForMaching(CDoorHandleParam doorHandleParam, double panelMaxX, double panelMinX, double panelMaxY, double panelMinY,HandleViewType handleVertexType=HandleViewType.All)
        {
            // Returns an empty list unless the extension slot is active, all three extension sizes
            // are positive, and the handle is one of the three source types.
            if (!doorHandleParam.SlotSideExtendIsActive)
            {
                return new List<LwPolylineVertex>();
            }

            if (doorHandleParam.SlotSideLengthExtend <= 0 ||
                doorHandleParam.SlotSideThicknessExtend <= 0 ||
                 doorHandleParam.SlotSideWidthExtend <= 0)
            {
                return new List<LwPolylineVertex>();
            }

            if (doorHandleParam.DoorHandleType != DoorHandlesType.FluteRingSourceCutSide
                 && doorHandleParam.DoorHandleType != DoorHandlesType.OxhornTwoSource
                 && doorHandleParam.DoorHandleType != DoorHandlesType.FluteStickSource)
            {
                return new List<LwPolylineVertex>();
            }

            #region 分情况取值
            // The slot is an axis-aligned rectangle anchored at the panel corner where the
            // handle's source end lies. Length runs along the handle edge and thickness runs into
            // the panel. If the Direction and ArrowFace pair matches no case, the vertices keep
            // their default values.
            List<LwPolylineVertex> newVexList = new List<LwPolylineVertex>();
            LwPolylineVertex vex5 = new LwPolylineVertex();
            LwPolylineVertex vex6 = new LwPolylineVertex();
            LwPolylineVertex vex7 = new LwPolylineVertex();
            LwPolylineVertex vex8 = new LwPolylineVertex();

            double SlotSideLengthExtend = doorHandleParam.SlotSideLengthExtend;
            double SlotSideThicknessExtend = doorHandleParam.SlotSideThicknessExtend;


            // With Front and Right on a panel whose minimum corner is (0,0), length 80 and
            // thickness 10 give vex6 (0,80), vex7 (10,80), vex8 (10,0) and corner vex5 (0,0).
            if (doorHandleParam.Direction == OperatePlaneFlags.Front && doorHandleParam.ArrowFace == OperatePlaneFlags.Right)
            {

                vex6 = new LwPolylineVertex(panelMinX, panelMinY + SlotSideLengthExtend);
                vex7 = new LwPolylineVertex(panelMinX + SlotSideThicknessExtend, panelMinY + SlotSideLengthExtend);
                vex8 = new LwPolylineVertex(panelMinX + SlotSideThicknessExtend, panelMinY);
                vex5 = new LwPolylineVertex(panelMinX, panelMinY);

            }
            else if (doorHandleParam.Direction == OperatePlaneFlags.Back && doorHandleParam.ArrowFace == OperatePlaneFlags.Right)
            {
                vex6 = new LwPolylineVertex(panelMinX, panelMaxY - SlotSideLengthExtend);
                vex7 = new LwPolylineVertex(panelMinX + SlotSideThicknessExtend, panelMaxY - SlotSideLengthExtend);
                vex8 = new LwPolylineVertex(panelMinX + SlotSideThicknessExtend, panelMaxY);
                vex5 = new LwPolylineVertex(panelMinX, panelMaxY);
            }
            else if (doorHandleParam.Direction == OperatePlaneFlags.Front && doorHandleParam.ArrowFace == OperatePlaneFlags.Left)
            {
                vex6 = new LwPolylineVertex(panelMaxX, panelMinY + SlotSideLengthExtend);
                vex7 = new LwPolylineVertex(panelMaxX - SlotSideThicknessExtend, panelMinY + SlotSideLengthExtend);
                vex8 = new LwPolylineVertex(panelMaxX - SlotSideThicknessExtend, panelMinY);
                vex5 = new LwPolylineVertex(panelMaxX, panelMinY);
            }
            else if (doorHandleParam.Direction == OperatePlaneFlags.Back && doorHandleParam.ArrowFace == OperatePlaneFlags.Left)
            {
                vex6 = new LwPolylineVertex(panelMaxX, panelMaxY - SlotSideLengthExtend);
                vex7 = new LwPolylineVertex(panelMaxX - SlotSideThicknessExtend, panelMaxY - SlotSideLengthExtend);
                vex8 = new LwPolylineVertex(panelMaxX - SlotSideThicknessExtend, panelMaxY);
                vex5 = new LwPolylineVertex(panelMaxX, panelMaxY);
            }
            else if (doorHandleParam.Direction == OperatePlaneFlags.Left && doorHandleParam.ArrowFace == OperatePlaneFlags.Front)
            {
                // For Left and Right handles the length runs along X from the top or bottom corner
                // and the thickness runs along Y. The axes are swapped compared with the Front and
                // Back cases above.
                vex6 = new LwPolylineVertex(panelMinX + SlotSideLengthExtend, panelMaxY);
                vex7 = new LwPolylineVertex(panelMinX + SlotSideLengthExtend, panelMaxY - SlotSideThicknessExtend);
                vex8 = new LwPolylineVertex(panelMinX, panelMaxY - SlotSideThicknessExtend);
                vex5 = new LwPolylineVertex(panelMinX, panelMaxY);
            }
            else if (doorHandleParam.Direction == OperatePlaneFlags.Left && doorHandleParam.ArrowFace == OperatePlaneFlags.Back)
            {
                vex6 = new LwPolylineVertex(panelMinX, panelMinY + SlotSideThicknessExtend);
                vex7 = new LwPolylineVertex(panelMinX + SlotSideLengthExtend, panelMinY + SlotSideThicknessExtend);
                vex8 = new LwPolylineVertex(panelMinX + SlotSideLengthExtend, panelMinY);
                vex5 = new LwPolylineVertex(panelMinX, panelMinY);
            }
            else if (doorHandleParam.Direction == OperatePlaneFlags.Right && doorHandleParam.ArrowFace == OperatePlaneFlags.Front)
            {
                vex6 = new LwPolylineVertex(panelMaxX - SlotSideLengthExtend, panelMaxY);
                vex7 = new LwPolylineVertex(panelMaxX - SlotSideLengthExtend, panelMaxY - SlotSideThicknessExtend);
                vex8 = new LwPolylineVertex(panelMaxX, panelMaxY - SlotSideThicknessExtend);
                vex5 = new LwPolylineVertex(panelMaxX, panelMaxY);
            }
            else if (doorHandleParam.Direction == OperatePlaneFlags.Right && doorHandleParam.ArrowFace == OperatePlaneFlags.Back)
            {
                vex6 = new LwPolylineVertex(panelMaxX, panelMinY + SlotSideThicknessExtend);
                vex7 = new LwPolylineVertex(panelMaxX - SlotSideLengthExtend, panelMinY + SlotSideThicknessExtend);
                vex8 = new LwPolylineVertex(panelMaxX - SlotSideLengthExtend, panelMinY);
                vex5 = new LwPolylineVertex(panelMaxX, panelMinY);
            }
            #endregion

            // Only the three inner vertices are returned by default, giving an open path that
            // starts and ends on the panel edges. BackView also appends the panel corner vex5 so
            // that the rectangle is complete.
            newVexList.Add(vex6); newVexList.Add(vex7); newVexList.Add(vex8);
            if(handleVertexType==HandleViewType.BackView)
            {
                newVexList.Add(vex5);
            }
            return newVexList;
        }

        /// <summary>
        /// 这里是返回了里向的板件box顶点
        /// </summary>
        private static Tuple<PanelSimpleForRotate, List<LwPolylineVertex>,CDoorHandleParam> GetOxhornTwoFromParamInBack(CDoorHandleParam camParamSource, PanelSimpleForRotate panelSimple, bool backDirection = false, MachineStyleEnum styleEnum = MachineStyleEnum.Unknow, HandleViewType handleVertexType=HandleViewType.FrontView)
        {
            // The position object comes from HandlePosFactory for the handle type. It is given the
            // parameters, the panel and the requested style, and then returns a tuple whose second
            // item is the outline the callers use.
            var handlePos = HandlePosFactory.GetHandlePos(camParamSource.DoorHandleType);
            handlePos.camParamSource = camParamSource;
            handlePos.machineStyle = styleEnum;
            handlePos.panelSimple = panelSimple;
            return handlePos.GetVertexesFromParam(backDirection, styleEnum, handleVertexType);
        }
        
        /// <summary>
        /// 计算拉手中心位置距离左下角点的极坐标系位置
        /// </summary>
        private static Vector3 GetXYCoor(CBaseDoorHandle doorHandle, double panelMinX, double panelMinY, double panelMaxX, double panelMaxY, double panelHeight, double panelLength, double panelWidth, CDoorHandleParam doorHandleParam)
        {
            // The centre starts as NaN. X and Y are always overwritten from the parameter
            // coordinates, but Z keeps NaN when CurFace is neither Top nor Bottom.
            Vector3 point = Vector3.NaN;
            double halfLength = 0, halfWidth = 0;

            // halfLength is the distance along the edge from the reference corner to the handle
            // centre, and halfWidth is the distance in from the edge. Both depend on the
            // panel-adapted length and offset.
            var specialLength = GetSpecialLength(doorHandleParam, panelLength, panelWidth);
            var specialDis = GetSpecialDistanceX(doorHandleParam, panelLength, panelWidth);

            if (doorHandleParam.DoorHandleType == DoorHandlesType.ObliqueHandle)
            {
                // The oblique width is derived from the two bevel angles and written back into
                // Width. With length 100, DistanceY 10 and both angles 45°, (100 - 10/1) * 1 * 1 /
                // (1 + 1) + 10 gives 55, so halfWidth is 27.5.
                halfLength = specialDis + specialLength / 2;
                double distanceY = doorHandleParam.DistanceY;
                double sideAngle = doorHandleParam.SideAngle * (Math.PI / 180);
                double sideDownAngle = doorHandleParam.SideDownAngle * (Math.PI / 180);
                double obliqueWidth = (specialLength - distanceY / (Math.Tan(sideAngle))) * (Math.Tan(sideAngle)) * Math.Tan(sideDownAngle) / (Math.Tan(sideAngle) + Math.Tan(sideDownAngle)) + distanceY;

                doorHandleParam.Width = obliqueWidth;
                halfWidth = doorHandleParam.Width / 2;

            }
            else if (doorHandleParam.DoorHandleType == DoorHandlesType.FluteStick)
            {
                halfLength = specialDis + specialLength / 2;
                halfWidth = doorHandleParam.Width / 2;
            }
            else if (doorHandleParam.DoorHandleType == DoorHandlesType.FluteStickSource)//FluteStickSource[拉手源] 2021-12-08 update //拉手源当作直槽
            {
                // Source types sit against the panel corner, so halfLength leaves out DistanceX
                // and is simply half the length.
                halfLength = specialLength / 2;
                halfWidth = doorHandleParam.Width / 2;
            }
            else if (doorHandleParam.DoorHandleType == DoorHandlesType.BottomStraight || doorHandleParam.DoorHandleType == DoorHandlesType.EmbeddedSideSlot)
            {
                halfLength = specialDis + specialLength / 2;
                halfWidth = doorHandleParam.Width / 2;
            }
            else if (doorHandleParam.DoorHandleType == DoorHandlesType.Oxhorn)
            {
                // For Oxhorn the centre lies exactly DistanceX from the corner and halfWidth stays
                // 0, so the centre is on the panel edge.
                halfLength = specialDis;
            }
            else if (doorHandleParam.DoorHandleType == DoorHandlesType.RightSlotBottomStraight)
            {
                // RightSlotBottomStraight also places the centre at DistanceX, and uses DistanceY
                // as its inward distance without halving.
                halfLength = specialDis;
                halfWidth = doorHandleParam.DistanceY;
            }
            else if (doorHandleParam.DoorHandleType == DoorHandlesType.LShape)
            {
                // LShape adds DistanceY to half the width, which moves the centre further in from
                // the edge.
                halfLength = specialDis + specialLength / 2;
                halfWidth = doorHandleParam.DistanceY + doorHandleParam.Width / 2;
            }
            else if (doorHandleParam.DoorHandleType == DoorHandlesType.FluteRingSource)
            {
                halfLength = specialLength / 2;
                halfWidth = doorHandleParam.Width / 2;
            }
            else if (doorHandleParam.DoorHandleType == DoorHandlesType.FluteRing)
            {
                halfLength = specialDis + specialLength / 2;
                halfWidth = doorHandleParam.Width / 2;
            }
            else if (doorHandleParam.DoorHandleType == DoorHandlesType.TopStraight)
            {
                halfLength = specialDis + specialLength / 2;
                halfWidth = doorHandleParam.Width / 2;
            }
            else if (doorHandleParam.DoorHandleType == DoorHandlesType.OxhornTwo) //双牛角
            {
                // OxhornTwo uses half the radius as its inward distance. The two reverse-fillet
                // and source variants use half of Radius + Width.
                halfLength = specialDis + specialLength / 2;
                halfWidth = doorHandleParam.Radius / 2;
            }
            else if (doorHandleParam.DoorHandleType == DoorHandlesType.ReverseFilletBottomStraight)
            {
                halfLength = specialDis + specialLength / 2;
                halfWidth = (doorHandleParam.Radius + doorHandleParam.Width) / 2;
            }
            else if (doorHandleParam.DoorHandleType == DoorHandlesType.OxhornTwoSource)
            {
                halfLength = specialLength / 2;
                halfWidth = (doorHandleParam.Radius + doorHandleParam.Width) / 2;
            }
            else if (doorHandleParam.DoorHandleType == DoorHandlesType.FluteStickCutSide || doorHandleParam.DoorHandleType == DoorHandlesType.FluteRingCutSide || doorHandleParam.DoorHandleType == DoorHandlesType.TopFluteStraightCutSide)
            {
                halfLength = specialDis + specialLength / 2;
                halfWidth = doorHandleParam.Width / 2;
            }
            else if (doorHandleParam.DoorHandleType == DoorHandlesType.FluteStickSourceCutSide || doorHandleParam.DoorHandleType == DoorHandlesType.FluteRingSourceCutSide || doorHandleParam.DoorHandleType == DoorHandlesType.BottomFluteStraightCutSide)
            {
                halfLength = specialLength / 2;
                halfWidth = doorHandleParam.Width / 2;
            }
            else if (doorHandleParam.DoorHandleType == DoorHandlesType.ReverseFilletBottomStraightCutSide)
            {
                halfLength = specialDis + specialLength / 2;
                halfWidth = doorHandleParam.Width / 2;
            }
            // A panel-sourced BottomStraight handle is pushed further in by a positive
            // OffsetDistance. A zero or negative offset is ignored.
            if(doorHandleParam.DoorHandleType == DoorHandlesType.BottomStraight)
            {
                if(doorHandleParam.SourceType==netModel.netG.CamObjectType.Panel)
                {
                    if(doorHandleParam.OffsetDistance>0)
                    {
                        halfWidth = halfWidth + doorHandleParam.OffsetDistance;
                    }
                }
                
            }
            // Direction names the panel edge the handle sits on, and ArrowFace names the end that
            // DistanceX is measured from. Front with Right, DistanceX 50, length 100 and width 20
            // on a panel from (0,0) gives X 100 and Y 10. Unmatched pairs leave XCoor and YCoor
            // unchanged.
            if (doorHandleParam.Direction == OperatePlaneFlags.Front && doorHandleParam.ArrowFace == OperatePlaneFlags.Right)
            {
                doorHandleParam.XCoor = panelMinX + halfLength;
                doorHandleParam.YCoor = panelMinY + halfWidth;
            }
            else if (doorHandleParam.Direction == OperatePlaneFlags.Front && doorHandleParam.ArrowFace == OperatePlaneFlags.Left)
            {
                doorHandleParam.XCoor = panelMaxX - halfLength;
                doorHandleParam.YCoor = panelMinY + halfWidth;
            }
            else if (doorHandleParam.Direction == OperatePlaneFlags.Back && doorHandleParam.ArrowFace == OperatePlaneFlags.Right)
            {
                doorHandleParam.XCoor = panelMinX + halfLength;
                doorHandleParam.YCoor = panelMaxY - halfWidth;
            }
            else if (doorHandleParam.Direction == OperatePlaneFlags.Back && doorHandleParam.ArrowFace == OperatePlaneFlags.Left)
            {
                doorHandleParam.XCoor = panelMaxX - halfLength;
                doorHandleParam.YCoor = panelMaxY - halfWidth;

            }
            else if (doorHandleParam.Direction == OperatePlaneFlags.Left && doorHandleParam.ArrowFace == OperatePlaneFlags.Front)
            {
                // Left and Right handles measure their length along Y, from MaxY for ArrowFace
                // Front or from MinY for Back. Their width is measured along X from the matching
                // side.
                doorHandleParam.YCoor = panelMaxY - halfLength;
                doorHandleParam.XCoor = panelMinX + halfWidth;
            }
            else if (doorHandleParam.Direction == OperatePlaneFlags.Left && doorHandleParam.ArrowFace == OperatePlaneFlags.Back)
            {
                doorHandleParam.YCoor = panelMinY + halfLength;
                doorHandleParam.XCoor = panelMinX + halfWidth;
            }
            else if (doorHandleParam.Direction == OperatePlaneFlags.Right && doorHandleParam.ArrowFace == OperatePlaneFlags.Front)
            {
                doorHandleParam.YCoor = panelMaxY - halfLength;
                doorHandleParam.XCoor = panelMaxX - halfWidth;
            }
            else if (doorHandleParam.Direction == OperatePlaneFlags.Right && doorHandleParam.ArrowFace == OperatePlaneFlags.Back)
            {
                doorHandleParam.YCoor = panelMinY + halfLength;
                doorHandleParam.XCoor = panelMaxX - halfWidth;
            }
            point.X = doorHandleParam.XCoor;
            point.Y = doorHandleParam.YCoor;
            // Z is the middle of the cut depth below the machined face. A thickness of 18 and
            // depth 6 give 15 on the top face and 3 on the bottom face.
            if (doorHandleParam.CurFace == OperatePlaneFlags.Top)
            {
                point.Z = panelHeight - doorHandleParam.Depth * 0.5;
            }
            else if (doorHandleParam.CurFace == OperatePlaneFlags.Bottom)
            {
                point.Z = doorHandleParam.Depth * 0.5;
            }
            doorHandle.CenterPoint = point;
            if(doorHandleParam.DoorHandleType==DoorHandlesType.ReverseFilletBottomStraightCutSide)
            {
                point.Z = panelHeight - doorHandleParam.Depth * 0.5;
            }
            return point;
        }



        /// <summary>
        /// 这里是板件内部硬发数据，要返回里向的参数值的顶点值
        /// </summary>
        private static Tuple<PanelSimpleForRotate, List<LwPolylineVertex>,CDoorHandleParam> GetDoorHandleVertexesFromParamInBack(CDoorHandleParam doorHandleParam, PanelSimpleForRotate panelSimple, double toolradius = 0f, bool backDirection = false, MachineStyleEnum styleEnum = MachineStyleEnum.Unknow, HandleViewType handleVertexType = HandleViewType.FrontView)
        {
            // Same as GetOxhornTwoFromParamInBack, except that the position object's own
            // machineStyle stays Unknow. The requested style reaches it only as an argument to
            // GetVertexesFromParam.
            var handlePos = HandlePosFactory.GetHandlePos(doorHandleParam.DoorHandleType);
            handlePos.camParamSource = doorHandleParam;
            handlePos.machineStyle = MachineStyleEnum.Unknow;
            handlePos.panelSimple = panelSimple;
            
            return handlePos.GetVertexesFromParam(backDirection, styleEnum, handleVertexType);

        }

        /// <summary>
        /// 侧面槽是否包围拉手
        /// </summary>
        private static bool GetHasSideSlot(CDoorHandleParam doorHandleParam,double panelLength,double panelWidth, ref double halflen)
        {
            // Returns true when an active side slot is at least as long as the handle, within 0.1.
            // halflen is set to the slot's half-reach from the handle reference.
            if (doorHandleParam.SlotSideIsActive && doorHandleParam.SlotSideLength > 0 && doorHandleParam.SlotSideThickness > 0 && doorHandleParam.SlotSideWidth > 0)
            {
                var specialLength = GetSpecialLength(doorHandleParam, panelLength, panelWidth);
                var specialSideSlotLength = GetSpecialSlotSideLength(doorHandleParam, panelLength, panelWidth);
                // maxlen is the handle extent that the slot has to cover. For Oxhorn it is the
                // diameter. For the listed types it is the adapted length. Any other type leaves
                // it at 0.
                double maxlen = 0;
                if (doorHandleParam.DoorHandleType == DoorHandlesType.FluteStick)
                {
                    maxlen = specialLength;
                }
                else if (doorHandleParam.DoorHandleType == DoorHandlesType.FluteStickSource)
                {
                    maxlen = specialLength;
                }
                else if (doorHandleParam.DoorHandleType == DoorHandlesType.BottomStraight || doorHandleParam.DoorHandleType == DoorHandlesType.EmbeddedSideSlot)
                {
                    maxlen = specialLength;
                }
                else if (doorHandleParam.DoorHandleType == DoorHandlesType.Oxhorn)
                {
                    maxlen = doorHandleParam.Radius * 2;
                }
                else if (doorHandleParam.DoorHandleType == DoorHandlesType.FluteRing)
                {
                    maxlen = specialLength;
                }
                else if (doorHandleParam.DoorHandleType == DoorHandlesType.OxhornTwo || doorHandleParam.DoorHandleType == DoorHandlesType.ReverseFilletBottomStraight || doorHandleParam.DoorHandleType == DoorHandlesType.OxhornTwoSource || doorHandleParam.DoorHandleType == DoorHandlesType.TopStraight)
                {
                    maxlen = specialLength;
                }
                else if (doorHandleParam.DoorHandleType == DoorHandlesType.FluteRingCutSide)
                {
                    maxlen = specialLength;
                }
                else if (doorHandleParam.DoorHandleType == DoorHandlesType.FluteRingSourceCutSide)
                {
                    maxlen = specialLength;
                }
                else if (doorHandleParam.DoorHandleType == DoorHandlesType.ObliqueHandle)
                {
                    maxlen = specialLength;
                }
                else
                {
                    // For unlisted types the slot length and thickness in the parameters are
                    // cleared. The rest of the method still runs with maxlen 0 and the slot length
                    // computed before the clearing.
                    doorHandleParam.SlotSideLength = 0;
                    doorHandleParam.SlotSideThickness = 0;
                }

                // The 0.1 tolerance lets the slot be slightly shorter than the handle. For
                // example, a 300 handle is covered by a slot of 299.95 but not by one of 299.8.
                if (maxlen > (specialSideSlotLength + 0.1))
                    return false;

                // For source types the slot is measured from the corner, so halflen is slot -
                // maxlen + half the handle. A slot of 400 with a handle of 300 gives 250. For the
                // other types it is half the slot, 200.
                if (doorHandleParam.DoorHandleType == DoorHandlesType.FluteStickSource || doorHandleParam.DoorHandleType == DoorHandlesType.OxhornTwoSource || doorHandleParam.DoorHandleType == DoorHandlesType.FluteRingSourceCutSide)
                {
                    halflen = specialSideSlotLength - maxlen + specialLength * 0.5;
                }
                else
                {
                    halflen = specialSideSlotLength * 0.5;
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// 是否设置了侧面槽且大小不为0
        /// </summary>
        public static Tuple< bool,double> GetSideSlotLength(CDoorHandleParam doorHandleParam, double panelLength, double panelWidth)
        {
            // The slot counts only when it is active and its length, thickness and width are all
            // positive. Otherwise the result is (false, 0).
            if (doorHandleParam.SlotSideIsActive 
                && doorHandleParam.SlotSideLength > 0 
                && doorHandleParam.SlotSideThickness > 0 
                && doorHandleParam.SlotSideWidth > 0)
            {
                var specialLength = GetSpecialLength(doorHandleParam, panelLength, panelWidth);
                var specialSideSlotLength = GetSpecialSlotSideLength(doorHandleParam, panelLength, panelWidth);
                // Note that GetSpecialLength may write a corrected Length back into the parameters
                // for the ox-horn types, so this check can change the parameter object it is
                // given.
                double maxlen = 0;
                if (doorHandleParam.DoorHandleType == DoorHandlesType.FluteStick 
                    || doorHandleParam.DoorHandleType == DoorHandlesType.FluteStickSource 
                    || doorHandleParam.DoorHandleType == DoorHandlesType.BottomStraight 
                    || doorHandleParam.DoorHandleType == DoorHandlesType.EmbeddedSideSlot 
                    || doorHandleParam.DoorHandleType == DoorHandlesType.FluteRing
                    || doorHandleParam.DoorHandleType == DoorHandlesType.OxhornTwo
                    || doorHandleParam.DoorHandleType == DoorHandlesType.OxhornTwoSource 
                    || doorHandleParam.DoorHandleType == DoorHandlesType.TopStraight
                    || doorHandleParam.DoorHandleType == DoorHandlesType.FluteRingCutSide
                    || doorHandleParam.DoorHandleType == DoorHandlesType.FluteRingSourceCutSide
                    || doorHandleParam.DoorHandleType == DoorHandlesType.ObliqueHandle
                   )
                {
                    maxlen = specialLength;
                }
                else if (doorHandleParam.DoorHandleType == DoorHandlesType.Oxhorn)
                {
                    maxlen = doorHandleParam.Radius * 2;
                }
                else if (doorHandleParam.DoorHandleType == DoorHandlesType.ReverseFilletBottomStraight)
                {
                    // For a reverse-fillet bottom-straight handle the second radius extends both
                    // ends. Length 300 with Radius2 5 gives maxlen 310. Types not listed keep
                    // maxlen 0 and so pass whenever the slot length is positive.
                    maxlen = specialLength;
                    if (doorHandleParam.Radius2 > 0)
                    {
                        maxlen += doorHandleParam.Radius2 * 2;
                    }
                }

                // On success the second item is the adapted slot length, not the handle length.
                if (maxlen > (specialSideSlotLength + 0.1))
                {
                    return new Tuple<bool, double>(false, 0);
                }
                else
                {
                    return new Tuple<bool, double>(true, specialSideSlotLength);
                }
            }
            return new Tuple<bool, double>(false, 0);
        }

        /// <summary>
        /// 获取机枪头的Machine类型
        /// </summary>
        public static List<CamObjectMachineType> GetMachineTypeList(CBaseDoorHandle baseobjEntity, GlobalProcessParamUtil paramStation, List<MachineStyleEnum> listMachineStyle)
        {
            // Returns the machine types and, in the same order, appends the matching machining
            // styles to listMachineStyle. That list is owned by the caller and is appended to, not
            // cleared, so repeated calls accumulate entries.
            List<CamObjectMachineType> machineTypes = new List<CamObjectMachineType>();
            // Handles produced from a panel's side machining use the panel-side styles. A
            // clear-edge tool adds a clear-edge pass. A DoorHandleSideHole style keeps its own
            // style. Everything else is PanelSideInner.
            if (baseobjEntity.ParentSourceType == CamObjectType.Panel)
            {
                #region 设置了清角和小面槽的拉手清角和清角刀作为清角刀处理
                if (!string.IsNullOrEmpty(baseobjEntity.ParamObj.ToolNoClearEdge))
                {
                    machineTypes.Add(CamObjectMachineType.DoorHandle);
                    machineTypes.Add(CamObjectMachineType.DoorHandleClearEdge);

                    listMachineStyle.Add(MachineStyleEnum.PanelSideInner);
                    listMachineStyle.Add(MachineStyleEnum.PanelSideClearEdge);
                }
                #region 打枪造型和侧向孔
                
                else if(baseobjEntity.MachineStyle==MachineStyleEnum.DoorHandleSideHole)
                {
                    machineTypes.Add(CamObjectMachineType.DoorHandle);                    
                    listMachineStyle.Add(MachineStyleEnum.DoorHandleSideHole);
                }
                #endregion
                // 板件小面造型和拉手小面造型是同一个加工工艺
                else
                {
                    machineTypes.Add(CamObjectMachineType.DoorHandle);
                    listMachineStyle.Add(MachineStyleEnum.PanelSideInner);
                }
                #endregion
            }
            else
            {
                #region 判断一下拉手类型需不需要小面槽功能
                // For these types the inner tool decides the layout. Without an inner tool the
                // handle is cut as DoorHandleTop. With one, it is cut as an inner rectangle plus
                // an inner-rectangle clear pass.
                if (baseobjEntity.ParamObj.DoorHandleType == DoorHandlesType.BottomStraight
                    || baseobjEntity.ParamObj.DoorHandleType == DoorHandlesType.EmbeddedSideSlot
                    || baseobjEntity.ParamObj.DoorHandleType == DoorHandlesType.FluteStick
                    || baseobjEntity.ParamObj.DoorHandleType == DoorHandlesType.FluteStickSource
                    || baseobjEntity.ParamObj.DoorHandleType == DoorHandlesType.Oxhorn
                    || baseobjEntity.ParamObj.DoorHandleType == DoorHandlesType.FluteRing
                    || baseobjEntity.ParamObj.DoorHandleType == DoorHandlesType.TopStraight
                    || baseobjEntity.ParamObj.DoorHandleType == DoorHandlesType.OxhornTwo
                    || baseobjEntity.ParamObj.DoorHandleType == DoorHandlesType.ReverseFilletBottomStraight
                    || baseobjEntity.ParamObj.DoorHandleType == DoorHandlesType.OxhornTwoSource
                    || baseobjEntity.ParamObj.DoorHandleType == DoorHandlesType.ObliqueHandle
                    )
                {
                    #region  不牵涉到刀程单----清角设置完能设置小面错，在此位置先考虑清角

                    if (string.IsNullOrEmpty(baseobjEntity.ParamObj.ToolNoInner))//合理的刀具设置
                    {
                        // A side slot that covers the handle adds the DoorHandleSide pass in front
                        // of the main pass. A clear-edge tool adds a clear-edge pass after the
                        // main pass.
                        if (baseobjEntity.HasSideSlot)
                        {
                            machineTypes.Add(CamObjectMachineType.DoorHandleSide);
                            machineTypes.Add(CamObjectMachineType.DoorHandle);
                            listMachineStyle.Add(MachineStyleEnum.DoorHandleSide);
                            listMachineStyle.Add(MachineStyleEnum.DoorHandleTop);
                            #region 原来小面槽设置后，小面拉手造型用清角刀
                            if (!string.IsNullOrEmpty(baseobjEntity.ParamObj.ToolNoClearEdge))
                            {
                                machineTypes.Add(CamObjectMachineType.DoorHandleClearEdge);
                                listMachineStyle.Add(MachineStyleEnum.DoorHandleClearEdge);
                            }
                            #endregion
                        }
                        else
                        {
                            machineTypes.Add(CamObjectMachineType.DoorHandle);
                            listMachineStyle.Add(MachineStyleEnum.DoorHandleTop);
                            #region
                            if (!string.IsNullOrEmpty(baseobjEntity.ParamObj.ToolNoClearEdge))
                            {
                                machineTypes.Add(CamObjectMachineType.DoorHandleClearEdge);
                                listMachineStyle.Add(MachineStyleEnum.DoorHandleClearEdge);
                            }
                            #endregion

                        }
                    }
                    else
                    {
                        //如果设置了包围顶面槽的小面槽
                        if (baseobjEntity.HasSideSlot)
                        {
                            // With an inner tool and a covering side slot, the order is side slot,
                            // inner rectangle, inner-rectangle clear, and then the optional clear
                            // edge.
                            machineTypes.Add(CamObjectMachineType.DoorHandleSide);//单个小面机枪头造型
                            machineTypes.Add(CamObjectMachineType.DoorHandleInnerRec);
                            machineTypes.Add(CamObjectMachineType.DoorHandleInnerRecClear);
                            listMachineStyle.Add(MachineStyleEnum.DoorHandleSide);//单个小面机枪头造型
                            listMachineStyle.Add(MachineStyleEnum.DoorHandleInnerRec);
                            listMachineStyle.Add(MachineStyleEnum.DoorHandleInnerRecClear);
                            if (!string.IsNullOrEmpty(baseobjEntity.ParamObj.ToolNoClearEdge))
                            {
                                machineTypes.Add(CamObjectMachineType.DoorHandleClearEdge);
                                listMachineStyle.Add(MachineStyleEnum.DoorHandleClearEdge);
                            }
                        }
                        else
                        {
                            machineTypes.Add(CamObjectMachineType.DoorHandleInnerRec);
                            machineTypes.Add(CamObjectMachineType.DoorHandleInnerRecClear);
                            listMachineStyle.Add(MachineStyleEnum.DoorHandleInnerRec);
                            listMachineStyle.Add(MachineStyleEnum.DoorHandleInnerRecClear);
                            if (!string.IsNullOrEmpty(baseobjEntity.ParamObj.ToolNoClearEdge))
                            {
                                machineTypes.Add(CamObjectMachineType.DoorHandleClearEdge);
                                listMachineStyle.Add(MachineStyleEnum.DoorHandleClearEdge);
                            }
                        }
                    }
                    #endregion
                    // An active embedded slot adds the inner-slot pass, which matches the
                    // DoorHandleInner style given to the slot by GetSlotForInnerRectangle.
                    if (baseobjEntity.ParamObj.DoorHandleType == DoorHandlesType.EmbeddedSideSlot && baseobjEntity.ParamObj.IsEmbeddedSideSlotActive)
                    {
                        machineTypes.Add(CamObjectMachineType.DoorHandleInnerSlot);
                        listMachineStyle.Add(MachineStyleEnum.DoorHandleInner);
                    }
                }

                else if(baseobjEntity.ParamObj.DoorHandleType == DoorHandlesType.FluteRingSourceCutSide 
                    || baseobjEntity.ParamObj.DoorHandleType == DoorHandlesType.FluteRingCutSide)
                {
                    // The ring cut-side types always cut an inner rectangle and its clear pass,
                    // preceded by the side slot when one exists.
                    if (baseobjEntity.HasSideSlot)
                    {
                        machineTypes.Add(CamObjectMachineType.DoorHandleSide);
                        listMachineStyle.Add(MachineStyleEnum.DoorHandleSide);
                    }
                    machineTypes.Add(CamObjectMachineType.DoorHandleInnerRec);
                    machineTypes.Add(CamObjectMachineType.DoorHandleInnerRecClear);
                    listMachineStyle.Add(MachineStyleEnum.DoorHandleInnerRec);
                    listMachineStyle.Add(MachineStyleEnum.DoorHandleInnerRecClear);
                    if (!string.IsNullOrEmpty(baseobjEntity.ParamObj.ToolNoClearEdge))
                    {
                        machineTypes.Add(CamObjectMachineType.DoorHandleClearEdge);
                        listMachineStyle.Add(MachineStyleEnum.DoorHandleClearEdge);
                    }
                }
                else if(baseobjEntity.ParamObj.DoorHandleType == DoorHandlesType.ReverseFilletBottomStraightCutSide)
                {
                    // The reverse-fillet cut-side type, and every type not covered above, is cut
                    // as DoorHandleTop, plus a clear-edge pass when a clear-edge tool is set.
                    machineTypes.Add(CamObjectMachineType.DoorHandle);
                    listMachineStyle.Add(MachineStyleEnum.DoorHandleTop);
                    if (!string.IsNullOrEmpty(baseobjEntity.ParamObj.ToolNoClearEdge))
                    {
                        machineTypes.Add(CamObjectMachineType.DoorHandleClearEdge);
                        listMachineStyle.Add(MachineStyleEnum.DoorHandleClearEdge);
                    }
                }
                else
                {
                    machineTypes.Add(CamObjectMachineType.DoorHandle);//初步判断采用门板机枪头
                    listMachineStyle.Add(MachineStyleEnum.DoorHandleTop);
                    if (!string.IsNullOrEmpty(baseobjEntity.ParamObj.ToolNoClearEdge))
                    {
                        machineTypes.Add(CamObjectMachineType.DoorHandleClearEdge);
                        listMachineStyle.Add(MachineStyleEnum.DoorHandleClearEdge);
                    }
                }
                #endregion
            }
            return machineTypes;

        }

        /// <summary>
        /// 是否设置过刀具
        /// </summary>
        public static bool HasSelectedTools(CBaseDoorHandle doorhandle)
        {
            // For an entity, a non-empty main tool number is enough.
            if (string.IsNullOrEmpty(doorhandle.ToolNo))
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        /// <summary>
        /// 系统参数间标识是否选择有效刀具
        /// </summary>
        public static bool HasSelectedTools(CDoorHandleParam doorhandleParam)
        {
            // For parameters, every tool that the settings make necessary must be set. The main
            // tool is always needed, and the inner tool is needed for ring cut-side types or when
            // IsInnerToolValid is true.
            if (string.IsNullOrEmpty(doorhandleParam.ToolNo))
            {
                return false;
            }
            if (doorhandleParam.DoorHandleType == DoorHandlesType.FluteRingSourceCutSide 
                ||doorhandleParam.DoorHandleType== DoorHandlesType.FluteRingCutSide 
                ||doorhandleParam.IsInnerToolValid)
            {                
                if (string.IsNullOrEmpty(doorhandleParam.ToolNoInner))
                    return false;
            }
            // An enabled clear-edge tool must have a tool number, and an active embedded slot
            // needs the slot's inner tool.
            if (doorhandleParam.IsClearEdgeToolValid)
            {                
                if (string.IsNullOrEmpty(doorhandleParam.ToolNoClearEdge))
                    return false;
            }


            if (doorhandleParam.DoorHandleType == DoorHandlesType.EmbeddedSideSlot)
            {
                if (doorhandleParam.IsEmbeddedSideSlotActive)
                {
                    if (string.IsNullOrEmpty(doorhandleParam.ToolNoSlotInner))
                        return false;
                }
            }

            // An active side slot with all sizes positive needs the side-slot tool. These are the
            // same conditions under which GetSideSlotLength can report a side slot.
            if (doorhandleParam.SlotSideIsActive
                && doorhandleParam.SlotSideLength > 0
                && doorhandleParam.SlotSideThickness > 0
                && doorhandleParam.SlotSideWidth > 0
                )
            {
                if (string.IsNullOrEmpty(doorhandleParam.ToolNoSlotSide))//如果是侧面槽，但没选侧面槽刀具[根据 CamObjectMachineType 设计]
                    return false;
            }

            // Reached only when no required tool number is missing.
            return true;
        }
        /// <summary>
        /// 获取修改后的侧面槽长度，包含指定面板短边对齐排手
        /// </summary>
        public static double GetSpecialSlotSideLength(CDoorHandleParam camParam, double panelLength, double panelWidth)
        {
            // With short-edge alignment, the slot keeps the same overhang over the handle after
            // the handle is stretched. Slot 540 with handle Length 500 and adapted length 520
            // gives 560. Other modes return SlotSideLength unchanged.
            double slotSideLength = camParam.SlotSideLength;
            if (camParam.AdaptForPanel == (int)DoorhandleAdaptPanelType.ShortAligned)
            {
               var specialLen = GetSpecialLength(camParam, panelLength, panelWidth);

                slotSideLength = specialLen + (slotSideLength - camParam.Length);
            }
            return slotSideLength;
        }
        /// <summary>
        /// 指定与排手长度包边共同作用于左右排手的情况
        /// </summary>
        public static double GetSpecialLength(CDoorHandleParam camParam, double panelLength, double panelWidth)
        {
            // Starts from the configured Length. Only the types below change it, and the ox-horn
            // branches also write the new value back into camParam.Length.
            double outLen = camParam.Length;

            #region 动态改变拉手的长度
            if (camParam.DoorHandleType == DoorHandlesType.BottomStraight
                || camParam.DoorHandleType == DoorHandlesType.EmbeddedSideSlot)
            {
                // Short-edge alignment stretches the handle to fill the edge minus both end
                // distances. Panel length 600 with DistanceX 50 and DistanceX2 30 on a Front
                // handle gives 520. A result of zero or less keeps the configured length.
                if (camParam.AdaptForPanel == (int)DoorhandleAdaptPanelType.ShortAligned)
                {
                    if (camParam.Direction == OperatePlaneFlags.Left || camParam.Direction == OperatePlaneFlags.Right)
                    {
                        var len = panelWidth - camParam.DistanceX - camParam.DistanceX2;
                        if (len > 0)
                            outLen = len;
                    }
                    else if (camParam.Direction == OperatePlaneFlags.Back || camParam.Direction == OperatePlaneFlags.Front)
                    {
                        var len = panelLength - camParam.DistanceX - camParam.DistanceX2;
                        if (len > 0)
                            outLen = len;
                    }
                }
            }
            else if (camParam.DoorHandleType == DoorHandlesType.OxhornTwo)
            {
                // OxhornTwo and ReverseFilletBottomStraight must be at least one diameter long.
                // Radius 40 with Length 60 becomes Length 80.
                if (camParam.Radius * 2 > outLen)
                {                    
                    camParam.Length = camParam.Radius * 2;
                    outLen = camParam.Length;
                }
            }
            else if (camParam.DoorHandleType == DoorHandlesType.ReverseFilletBottomStraight)
            {
                if (camParam.Radius * 2 > camParam.Length)
                {                    
                    camParam.Length = camParam.Radius * 2;
                    outLen = camParam.Length;
                }
            }
            else if (camParam.DoorHandleType == DoorHandlesType.OxhornTwoSource)
            {
                // OxhornTwoSource must be at least one radius long, because only half of the shape
                // lies inside the panel.
                if (camParam.Radius > camParam.Length)
                {
                    camParam.Length = camParam.Radius;
                    outLen = camParam.Length;
                }
            }
            else if (camParam.DoorHandleType == DoorHandlesType.Oxhorn)
            {
                // For Oxhorn, any positive radius sets Length to the diameter, whatever Length was
                // configured.
                if (camParam.Radius > 0)
                {                    
                    camParam.Length = camParam.Radius * 2;
                    outLen = camParam.Length;
                }
            }

            #endregion

            return outLen;
        }
        /// <summary>
        /// 获取修改后X距离,指定面板长边对齐排手
        /// </summary>
        public static double GetSpecialDistanceX(CDoorHandleParam camParam, double panelLength, double panelWidth)
        {
            // Starts from DistanceX. Long-edge alignment moves the handle so that its far end sits
            // DistanceX2 from the opposite corner.
            double dis = camParam.DistanceX;

            #region 动态改变拉手的距离,指定面板长边对齐排手
            if (camParam.DoorHandleType == DoorHandlesType.BottomStraight
                || camParam.DoorHandleType == DoorHandlesType.EmbeddedSideSlot)
            {
                // Panel length 600, handle length 200 and DistanceX2 30 give an offset of 370. A
                // result of exactly 0 is accepted, but a negative result keeps DistanceX.
                if (camParam.AdaptForPanel == (int)DoorhandleAdaptPanelType.LongAligned)
                {
                    if (camParam.Direction == OperatePlaneFlags.Left || camParam.Direction == OperatePlaneFlags.Right)
                    {
                        var len = panelWidth - camParam.Length - camParam.DistanceX2;
                        if (len >= 0)
                            dis = len;
                    }
                    else if (camParam.Direction == OperatePlaneFlags.Back || camParam.Direction == OperatePlaneFlags.Front)
                    {
                        var len = panelLength - camParam.Length - camParam.DistanceX2;
                        if (len >= 0)
                            dis = len;
                    }
                }
            }
            else if(camParam.DoorHandleType == DoorHandlesType.FluteStickSource)
            {
                // Source handles start at the panel corner, so their offset is always 0.
                dis = 0;
                return dis;
            }
            #endregion

            return dis;
        }


        /// <summary>
        /// 获取Panle上的拉手
        /// </summary>
        public static CDoorHandleParam GetHandleParamByVertexs(CBasePanel panel, CBaseMilling milling)
        {
            // Recovers a flute-stick parameter set from a rectangular milling outline. It returns
            // null unless the outline closes on itself with exactly five vertices, that is four
            // corners plus a repeat of the first.
            List<Vector2> outline = new List<Vector2>();
            #region 转换顶点，将顶点修整为和板件边线平齐，保持5个顶点
            // The vertices are visited in reverse and each coordinate is clamped to the panel
            // bounds, so a cutter path that overruns an edge is treated as lying on that edge.
            for (int i = milling.Vertexes.Count - 1; i >= 0; i--)
            {
                var vertex = milling.Vertexes[i];

                Vector2 clamped = new Vector2(vertex.Position.X, vertex.Position.Y);
                if (vertex.Position.X < panel.MinX)
                {
                    clamped = new Vector2(panel.MinX, clamped.Y);
                }
                if (vertex.Position.Y < panel.MinY)
                {
                    clamped = new Vector2(clamped.X, panel.MinY);
                }
                if (vertex.Position.X > panel.MaxX)
                {
                    clamped = new Vector2(panel.MaxX, clamped.Y);
                }
                if (vertex.Position.Y > panel.MaxY)
                {
                    clamped = new Vector2(clamped.X, panel.MaxY);
                }

                outline.Add(clamped);
            }
            #endregion



            #region 判断顶点方向
            // The outline is forced to counter-clockwise order, so the neighbour indices used for
            // corner handles below always step the same way around the rectangle.
            if (!GeoMathUtil.IsPolygonAntiClockWise(outline))
            {
                outline.Reverse();
            }
            #endregion

            #region 计算拉手参数
            if (outline.Count == 5)
            {
                // The closing check compares the first and last points exactly, while the checks
                // against panel bounds use CMathHelper.CompareDouble.
                if (outline[0].X == outline[outline.Count - 1].X)
                {
                    if (outline[0].Y == outline[outline.Count - 1].Y)
                    {
                        CDoorHandleParam doorHandleParam = new CDoorHandleParam();
                        doorHandleParam.Depth = milling.Depth;
                        double len = 0, width = 0;
                        // A vertex on a panel corner marks the handle as a corner-anchored source
                        // type. If several vertices sit on corners, the last one found is kept as
                        // istartpoint. FluteStick is set only while no corner has been seen.
                        int istartpoint = -1;
                        //先判斷是否為兩角
                        for (int i = 0; i < outline.Count - 1; i++)
                        {
                            if ((CMathHelper.CompareDouble(outline[i].X, panel.MinX)
                                && CMathHelper.CompareDouble(outline[i].Y, panel.MinY))
                                || (CMathHelper.CompareDouble(outline[i].X, panel.MinX)
                                && CMathHelper.CompareDouble(outline[i].Y, panel.MaxY))
                                || (CMathHelper.CompareDouble(outline[i].X, panel.MaxX)
                                && CMathHelper.CompareDouble(outline[i].Y, panel.MinY))
                                || (CMathHelper.CompareDouble(outline[i].X, panel.MaxX)
                                && CMathHelper.CompareDouble(outline[i].Y, panel.MaxY)))

                            {
                                istartpoint = i;
                                doorHandleParam.DoorHandleType = DoorHandlesType.FluteStickSource;
                            }
                            else if (istartpoint < 0)
                            {
                                doorHandleParam.DoorHandleType = DoorHandlesType.FluteStick;
                            }
                        }
                        // SideAngle and DistanceY are fixed defaults. Depth comes from the
                        // milling, and all the other fields are derived from the outline geometry.
                        doorHandleParam.SideAngle = 45;
                        doorHandleParam.DistanceY = 0;
                        if (doorHandleParam.DoorHandleType == DoorHandlesType.FluteStick)
                        {
                            //获得长度
                            for (int i = 0; i < outline.Count - 1; i++)
                            {
                                // Length and DistanceX come from the first edge that lies on a
                                // panel side. Both of its ends must be on the same side, and the
                                // loop stops at the first match.
                                if (CMathHelper.CompareDouble(outline[i].X, panel.MinX))
                                {
                                    if (CMathHelper.CompareDouble(outline[i + 1].X, panel.MinX))
                                    {
                                        len = Math.Abs(outline[i].Y - outline[i + 1].Y);
                                        doorHandleParam.Length = len;

                                        doorHandleParam.Direction = OperatePlaneFlags.Left;
                                        doorHandleParam.ArrowFace = OperatePlaneFlags.Front;
                                        if (outline[i].Y > outline[i + 1].Y)


                                        {
                                            // DistanceX is measured from MaxY to the edge's upper
                                            // end. An edge from (0,300) to (0,200) on a panel with
                                            // MaxY 1000 gives Length 100 and DistanceX 700.
                                            doorHandleParam.DistanceX = panel.MaxY - outline[i].Y;
                                            break;
                                        }
                                        else
                                        {
                                            doorHandleParam.DistanceX = panel.MaxY - outline[i + 1].Y;
                                            break;
                                        }
                                    }
                                }
                                if (CMathHelper.CompareDouble(outline[i].X, panel.MaxX))
                                {
                                    if (CMathHelper.CompareDouble(outline[i + 1].X, panel.MaxX))
                                    {
                                        len = Math.Abs(outline[i].Y - outline[i + 1].Y);
                                        doorHandleParam.Length = len;

                                        doorHandleParam.Direction = OperatePlaneFlags.Right;
                                        doorHandleParam.ArrowFace = OperatePlaneFlags.Front;
                                        if (outline[i].Y > outline[i + 1].Y)
                                        {
                                            doorHandleParam.DistanceX = panel.MaxY - outline[i].Y;
                                            break;
                                        }
                                        else
                                        {
                                            doorHandleParam.DistanceX = panel.MaxY - outline[i + 1].Y;
                                            break;
                                        }
                                    }
                                }
                                // For edges along the top or bottom, the offset is measured from
                                // MaxX to the end with the larger X, and ArrowFace is Left.
                                if (CMathHelper.CompareDouble(outline[i].Y, panel.MaxY))
                                {
                                    if (CMathHelper.CompareDouble(outline[i + 1].Y, panel.MaxY))
                                    {

                                        len = Math.Abs(outline[i].X - outline[i + 1].X);
                                        doorHandleParam.Length = len;

                                        doorHandleParam.Direction = OperatePlaneFlags.Back;
                                        doorHandleParam.ArrowFace = OperatePlaneFlags.Left;

                                        if (outline[i].X > outline[i + 1].X)
                                        {
                                            doorHandleParam.DistanceX = panel.MaxX - outline[i].X;
                                            break;
                                        }
                                        else
                                        {
                                            doorHandleParam.DistanceX = panel.MaxX - outline[i + 1].X;
                                            break;
                                        }
                                    }
                                }
                                if (CMathHelper.CompareDouble(outline[i].Y, panel.MinY))
                                {
                                    if (CMathHelper.CompareDouble(outline[i + 1].Y, panel.MinY))
                                    {

                                        len = Math.Abs(outline[i].X - outline[i + 1].X);
                                        doorHandleParam.Length = len;

                                        doorHandleParam.Direction = OperatePlaneFlags.Front;
                                        doorHandleParam.ArrowFace = OperatePlaneFlags.Left;

                                        if (outline[i].X > outline[i + 1].X)
                                        {
                                            doorHandleParam.DistanceX = panel.MaxX - outline[i].X;
                                            break;
                                        }
                                        else
                                        {
                                            doorHandleParam.DistanceX = panel.MaxX - outline[i + 1].X;

                                            break;
                                        }
                                    }
                                }
                            }
                            //获得宽度
                            for (int i = 0; i < outline.Count - 1; i++)
                            {
                                // Width comes from the first edge that starts on a panel side and
                                // leaves it. Its length across the side is the depth of the handle
                                // into the panel.
                                if (CMathHelper.CompareDouble(outline[i].X, panel.MinX))
                                {
                                    if (!CMathHelper.CompareDouble(outline[i + 1].X, panel.MinX))
                                    {
                                        width = Math.Abs(outline[i].X - outline[i + 1].X);
                                        doorHandleParam.Width = width;
                                        break;
                                    }
                                }
                                if (CMathHelper.CompareDouble(outline[i].X, panel.MaxX))
                                {
                                    if (!CMathHelper.CompareDouble(outline[i + 1].X, panel.MaxX))
                                    {
                                        width = Math.Abs(outline[i].X - outline[i + 1].X);
                                        doorHandleParam.Width = width;
                                        break;
                                    }
                                }
                                if (CMathHelper.CompareDouble(outline[i].Y, panel.MinY))
                                {
                                    if (!CMathHelper.CompareDouble(outline[i + 1].Y, panel.MinY))
                                    {
                                        width = Math.Abs(outline[i].Y - outline[i + 1].Y);
                                        doorHandleParam.Width = width;
                                        break;
                                    }
                                }
                                if (CMathHelper.CompareDouble(outline[i].Y, panel.MaxY))
                                {
                                    if (!CMathHelper.CompareDouble(outline[i + 1].Y, panel.MaxY))
                                    {
                                        width = Math.Abs(outline[i].Y - outline[i + 1].Y);
                                        doorHandleParam.Width = width;
                                        break;
                                    }
                                }
                            }
                            // The recovered FluteStick parameters are returned without any check
                            // that a length or width was found. Fields that were not found keep
                            // their defaults.
                            return doorHandleParam;
                        }
                        else if (doorHandleParam.DoorHandleType == DoorHandlesType.FluteStickSource)
                        {
                            // Neighbours of the corner vertex, wrapping over the 4 distinct entries. For
                            // example, with a start of 3: idis = 2, iwid = 0, innermost = 1.
                            var idis = (istartpoint + 3) % 4;
                            var iwid = (istartpoint + 1) % 4;
                            var innermost = (istartpoint + 2) % 4;
                            // For a handle at the minimum corner, an iwid-to-innermost edge
                            // parallel to Y means the edge from the corner to iwid runs along the
                            // bottom. That edge gives Width, the edge to idis gives Length, and
                            // the handle runs up the left side. Otherwise the roles swap.
                            if (CMathHelper.CompareDouble(outline[istartpoint].X, panel.MinX))
                            {
                                if (CMathHelper.CompareDouble(outline[istartpoint].Y, panel.MinY))
                                {
                                    if (CMathHelper.CompareDouble(outline[iwid].X, outline[innermost].X))
                                    {
                                        doorHandleParam.Direction = OperatePlaneFlags.Left;
                                        doorHandleParam.ArrowFace = OperatePlaneFlags.Back;
                                        doorHandleParam.Width = Math.Abs(outline[istartpoint].X - outline[iwid].X);
                                        doorHandleParam.Length = Math.Abs(outline[istartpoint].Y - outline[idis].Y);
                                    }
                                    else
                                    {
                                        doorHandleParam.Direction = OperatePlaneFlags.Front;
                                        doorHandleParam.ArrowFace = OperatePlaneFlags.Right;
                                        doorHandleParam.Width = Math.Abs(outline[istartpoint].Y - outline[idis].Y);
                                        doorHandleParam.Length = Math.Abs(outline[istartpoint].X - outline[iwid].X);
                                    }
                                    return doorHandleParam;
                                }

                            }
                            // At the top-left corner the test uses Y instead. When iwid and
                            // innermost share Y, the edge to iwid is vertical and gives Width, and
                            // the handle runs along the back edge.
                            if (CMathHelper.CompareDouble(outline[istartpoint].X, panel.MinX))
                            {
                                if (CMathHelper.CompareDouble(outline[istartpoint].Y, panel.MaxY))
                                {
                                    if (CMathHelper.CompareDouble(outline[iwid].Y, outline[innermost].Y))
                                    {
                                        doorHandleParam.Direction = OperatePlaneFlags.Back;
                                        doorHandleParam.ArrowFace = OperatePlaneFlags.Right;
                                        doorHandleParam.Width = Math.Abs(outline[istartpoint].Y - outline[iwid].Y);
                                        doorHandleParam.Length = Math.Abs(outline[istartpoint].X - outline[idis].X);
                                    }
                                    else
                                    {
                                        doorHandleParam.Direction = OperatePlaneFlags.Left;
                                        doorHandleParam.ArrowFace = OperatePlaneFlags.Front;
                                        doorHandleParam.Width = Math.Abs(outline[istartpoint].X - outline[idis].X);
                                        doorHandleParam.Length = Math.Abs(outline[istartpoint].Y - outline[iwid].Y);
                                    }
                                    return doorHandleParam;
                                }
                            }

                            // The top-right and bottom-right cases mirror the two left corners,
                            // with Length and Width taken from whichever corner edge is parallel
                            // to the handle.
                            if (CMathHelper.CompareDouble(outline[istartpoint].X, panel.MaxX))
                            {
                                if (CMathHelper.CompareDouble(outline[istartpoint].Y, panel.MinY))
                                {
                                    if (CMathHelper.CompareDouble(outline[iwid].Y, outline[innermost].Y))
                                    {
                                        doorHandleParam.Direction = OperatePlaneFlags.Front;
                                        doorHandleParam.ArrowFace = OperatePlaneFlags.Left;
                                        doorHandleParam.Width = Math.Abs(outline[istartpoint].Y - outline[iwid].Y);
                                        doorHandleParam.Length = Math.Abs(outline[istartpoint].X - outline[idis].X);
                                    }
                                    else
                                    {
                                        doorHandleParam.Direction = OperatePlaneFlags.Right;
                                        doorHandleParam.ArrowFace = OperatePlaneFlags.Back;
                                        doorHandleParam.Width = Math.Abs(outline[istartpoint].X - outline[idis].X);
                                        doorHandleParam.Length = Math.Abs(outline[istartpoint].Y - outline[iwid].Y);
                                    }
                                    return doorHandleParam;
                                }
                            }

                            if (CMathHelper.CompareDouble(outline[istartpoint].X, panel.MaxX))
                            {
                                if (CMathHelper.CompareDouble(outline[istartpoint].Y, panel.MaxY))
                                {
                                    if (CMathHelper.CompareDouble(outline[iwid].X, outline[innermost].X))
                                    {
                                        doorHandleParam.Direction = OperatePlaneFlags.Right;
                                        doorHandleParam.ArrowFace = OperatePlaneFlags.Front;
                                        doorHandleParam.Width = Math.Abs(outline[istartpoint].X - outline[iwid].X);
                                        doorHandleParam.Length = Math.Abs(outline[istartpoint].Y - outline[idis].Y);
                                    }
                                    else
                                    {
                                        doorHandleParam.Direction = OperatePlaneFlags.Back;
                                        doorHandleParam.ArrowFace = OperatePlaneFlags.Left;
                                        doorHandleParam.Width = Math.Abs(outline[istartpoint].Y - outline[idis].Y);
                                        doorHandleParam.Length = Math.Abs(outline[istartpoint].X - outline[iwid].X);
                                    }
                                }
                            }
                            // Also reached when the corner vertex matches none of the four cases.
                            // Direction, Length and Width then keep their defaults.
                            return doorHandleParam;
                        }
                    }
                }

            }

            #endregion



            // Outlines without exactly five points, or whose last point differs from the first,
            // give no parameters.
            return null;
        }

        /// <summary>
        /// Replaces the corner vertex rCornerPosition.Item1 in newVertexes with an arc of the given
        /// radius. Item2 and Item3 give the neighbouring directions. If the lists are missing, the
        /// corner is not found, or no fillet fits, newVertexes is left unchanged.
        /// </summary>
        public static void InsertRCorner(List<LwPolylineVertex> newVertexes, Tuple<LwPolylineVertex, LwPolylineVertex, LwPolylineVertex> rCornerPosition, bool isClockwise, double radius)
        {
            if(newVertexes==null||rCornerPosition==null)
            {
                return;
            }
            // The corner is located with the == operator, so the vertex passed in must compare
            // equal to an entry of the list itself.
            var index = newVertexes.FindIndex(p => p == rCornerPosition.Item1);
            if (index < 0)
                return;
            var points = new List<LwPolylineVertex>();
            // The fillet helper returns the two tangent points and an arc value. A NaN tangent
            // point means the radius cannot be fitted between the two edges.
            var rcornervertexes = GeoMapHelper.GetRCornerPointsFromLineToLine(rCornerPosition.Item1.Position, rCornerPosition.Item2.Position, rCornerPosition.Item3.Position, radius);
            if (Vector2.IsNaN(rcornervertexes.Item1) || Vector2.IsNaN(rcornervertexes.Item2))
                return;
            // The first tangent point carries the arc as its bulge. It is positive for a clockwise
            // outline and negative otherwise, so the arc bends the same way as the outline turns.
            // The second tangent point ends the arc with no bulge.
            points.Add(new LwPolylineVertex(rcornervertexes.Item1, (isClockwise ? 1 : -1) * rcornervertexes.Item3));
            points.Add(new LwPolylineVertex(rcornervertexes.Item2));
            var t = index;
            // After the corner is removed, the next vertex moves to index. It is dropped when it
            // already sits at the second tangent point with no bulge, so the arc end is not
            // duplicated.
            newVertexes.RemoveAt(index);
            if (newVertexes.Count > index &&  newVertexes[index].Position == rcornervertexes.Item2 && newVertexes[index].Bulge == 0)
            {
                newVertexes.RemoveAt(index);
            }
            // Likewise, a straight previous vertex at the first tangent point is dropped and the
            // insertion point moves back by one. With [T1, C, B], removing C and T1 leaves [B],
            // and the result is [T1 with bulge, T2, B].
            if (newVertexes.Count > (index - 1) && (index - 1) >= 0 && newVertexes[index - 1].Position == rcornervertexes.Item1 && newVertexes[index - 1].Bulge == 0)
            {
                newVertexes.RemoveAt(index - 1);
                t = index - 1;
            }
            // The two arc vertices go in where the corner was, which keeps the order of the
            // outline.
            newVertexes.InsertRange(t, points);
        }
    }
}
