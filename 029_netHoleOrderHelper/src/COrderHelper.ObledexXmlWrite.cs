/*
 * Serializes a list of panels and their machining data into one XML tree and writes it to a file.
 * Each panel first gets its own attributes, an optional DXF outline and edge banding. It then gets
 * a Machines element, filled in a fixed order from the panel's machining collections and ending
 * with the panel contour, and finally a sort element. A per-panel point offset, worked out from
 * the contour's bounding box before any machining is written, is added to the coordinates this
 * method writes itself. Most parameter-driven items pass their child elements to helper builders
 * that use the same XmlDocument. The finished tree is attached to the document only after the
 * loop, and saving is the only step guarded by a try block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using netDxf;
using netDxf.Entities;
using netHole.SortHelper;
using netToolLib;
using netCore;
using netCore.Common.OptiBiz;
using netCore.ConstructHelper;
using netCore.ExtendHelper;
using static netCore.ParamHelper.Param24MillingSide;
using netCore.DxfHelper;
using netCore.LabelHelper;
using netCore.Model;
using netCore.ParamHelper;
using netCore.RotatePanel;
using netDxf.Blocks;
using netDxf.Collections;
using netDxf.Header;
using netDxf.Objects;
using netDxf.Tables;
using netDxf.Units;
using netHole.PanelParam;
using netHole.PanelParam.Base;
using netHole.PanelParam.Base.Common;
using netHole.PanelParam.Base.ParamKits;
using netHoleModel;
using netModel;
using netModel.netG;
using netModel.netG.GcodeInfo;
using netModel.netG.NcContent;
using netModel.netHole;
using netModel.netHole.BasePanelHoleSlot;
using Obledex.Phoenix.LogService;
using netModel.netElec;
using netCore.ExportHelper;
using netModel.ModelWH;
using Obledex.Phoenix.Localization;
using netCore.TeconParseHelper;
using netCore.MachineHepler;
using netCore.OptiBiz.Models;

namespace netHole.OrderHelper
{
    public partial class COrderHelper
    {
        #region xml导出

        /// <summary>
        /// Builds one Root/Cabinets/Cabinet/Panels tree holding every panel in list order and
        /// writes it to filePath. It returns false only when creating the directory or saving the
        /// file throws. Exceptions thrown while building the tree are not caught here.
        /// </summary>
        public static bool WriteObledexXml(string filePath, List<CBasePanel> panels, GlobalProcessParamUtil paramStation)
        {

            // Starts as false and becomes true only once the save block has finished. Any failure,
            // whether in creating the directory, opening the stream or writing, leaves it false.
            var result = false;
            // Every element below is created from this one document. XmlNode.AppendChild rejects
            // nodes created by a different XmlDocument, so the parameter helpers receive this same
            // instance.
            var document = new XmlDocument();
            // The root's Name and ContentType are fixed strings and do not depend on the panels or
            // on the station parameters.
            var rootNode = document.CreateElement("Root");
            rootNode.SetAttribute("Name", "OBLEDEX");
            rootNode.SetAttribute("ContentType", "Cabinets");
            // Cabinets, Cabinet and Panels are created once and wrap all panels. So a run always
            // yields exactly one Cabinet element, however many panels are passed.
            var cabinets = document.CreateElement("Cabinets");
            var cabinet = document.CreateElement("Cabinet");
            var panelsNode = document.CreateElement("Panels");

            // With an empty list the loop body never runs. The file then holds
            // Root/Cabinets/Cabinet with an empty Panels element, and the method still returns
            // true if the save succeeds.
            foreach (var panel in panels)
            {
                var panelNode = document.CreateElement("Panel");
                // The element for this panel is filled with attributes first and gets its children
                // in order: outline, EdgeGroup, Machines, then the sort element.
                panelNode.SetAttribute("Id", panel.PID);
                panelNode.SetAttribute("Name", panel.Name);
                // Stays -1 when DoublePanelExportType is anything other than 0, 1 or 2, and -1 is
                // then written as is.
                int panelDoublePanelMode = -1;
                // The branch is re-evaluated for every panel even though paramStation is the same
                // for the whole call. Only modes 1 and 2 can differ from panel to panel.
                if (paramStation.DoublePanelExportType == 0)//根据工位参数
                {
                    // In mode 0 every panel in the file gets the same station-wide
                    // DoublePanelModeType, and the panel's own value is ignored.
                    panelDoublePanelMode = paramStation.DoublePanelModeType;
                }
                else if (paramStation.DoublePanelExportType == 1)//根据板件参数
                {
                    panelDoublePanelMode = panel.DoublePanelModeType;
                }
                else if (paramStation.DoublePanelExportType == 2)//根据RFID
                {
                    // The RFID mode does not write the panel value directly. It passes the panel
                    // value together with the station parameters to
                    // CommonHelper.GetDoublePanelMachingType and writes whatever integer that
                    // returns.
                    panelDoublePanelMode = CommonHelper.GetDoublePanelMachingType(panel.DoublePanelModeType, paramStation);
                }

                // The integer is written with its default ToString, so the -1 fallback appears as
                // "-1".
                panelNode.SetAttribute("DoublePanelModeType", panelDoublePanelMode.ToString());
                // Math.Abs writes a size stored as negative as positive, for example -600 becomes
                // "600.00". All "0.00" formats follow the current thread culture's decimal
                // separator.
                panelNode.SetAttribute(nameof(panel.Width), Math.Abs(panel.Width).ToString("0.00"));
                panelNode.SetAttribute(nameof(panel.Length), Math.Abs(panel.Length).ToString("0.00"));
                panelNode.SetAttribute(nameof(panel.Thickness), Math.Abs(panel.Thickness).ToString("0.00"));
                // Grain, HasSetSort and DxfPanel3D use their default ToString. The two booleans
                // therefore come out as "True" or "False" with a capital first letter.
                panelNode.SetAttribute(nameof(panel.Grain), panel.Grain.ToString());
                panelNode.SetAttribute(nameof(panel.HasSetSort), panel.HasSetSort.ToString());
                panelNode.SetAttribute(nameof(panel.DxfPanel3D), panel.DxfPanel3D.ToString());

                //1.异形板
                if (panel.DxfPanel3D && panel.DxfInfoForPanel3D != null && panel.DxfInfoForPanel3D.DxfLwPolyline != null)
                {
                    // Outline vertices are written in their own coordinates. The quadrant offset
                    // computed below is not added to them.
                    var dxfLineVertexListNode = document.CreateElement("DxfLineVertexList");
                    // The outline is written only when DxfPanel3D is true and both
                    // DxfInfoForPanel3D and its polyline are non-null. If any of these fails, no
                    // DxfLineVertexList element exists for the panel.
                    dxfLineVertexListNode.SetAttribute("CloseDirection", panel.DxfInfoForPanel3D.DxfPanelPointCloseDirection.ToString());
                    // Vertices are written in polyline order, one DxfLineVertex each. An empty
                    // polyline still produces an empty DxfLineVertexList carrying CloseDirection.
                    foreach (var lwVertex in panel.DxfInfoForPanel3D.DxfLwPolyline)
                    {
                        var dxfLineVertexNode = document.CreateElement("DxfLineVertex");
                        dxfLineVertexNode.SetAttribute("X", lwVertex.Position.X.ToString("0.00"));
                        dxfLineVertexNode.SetAttribute("Y", lwVertex.Position.Y.ToString("0.00"));
                        // B is the DXF bulge of the segment that starts at this vertex, rounded to
                        // two decimals.
                        dxfLineVertexNode.SetAttribute("B", lwVertex.Bulge.ToString("0.00"));
                        dxfLineVertexListNode.AppendChild(dxfLineVertexNode);
                    }
                    panelNode.AppendChild(dxfLineVertexListNode);
                }

                //2.坐标转换
                var pointOffset = new Vector3();
                // The centre of the contour's bounding box decides which quadrant the panel lies
                // in. Every exported position is then shifted so that the panel ends up in the
                // first quadrant.
                var pointParseCenter = new Vector2();
                // These four LINQ passes need panel.Vertexes to be non-empty. Enumerable.Min and
                // Max throw on an empty sequence of doubles, and because this runs outside the try
                // block the exception leaves the method without a file being written.
                var xMin = panel.Vertexes.Min(v => v.Position.X);
                var xMax = panel.Vertexes.Max(v => v.Position.X);
                var yMin = panel.Vertexes.Min(v => v.Position.Y);
                var yMax = panel.Vertexes.Max(v => v.Position.Y);
                // Worked example: vertices spanning X -800..0 and Y -400..0 give xMin -800, xMax
                // 0, yMin -400, yMax 0, so the centre is (-400, -200). That centre falls in the
                // Third branch below.
                pointParseCenter.X = (xMin + xMax) / 2;
                pointParseCenter.Y = (yMin + yMax) / 2;
                // First is the default and also the result for a centre with both coordinates
                // positive. In that case pointOffset stays (0, 0, 0) and coordinates are written
                // unchanged.
                var quadrant = Quadrant.First;
                // A centre that lies exactly on an axis, for example X == 0, matches no branch and
                // stays First, so it gets no offset.
                if (pointParseCenter.X < 0 && pointParseCenter.Y > 0)
                    quadrant = Quadrant.Second;
                else if (pointParseCenter.X < 0 && pointParseCenter.Y < 0)
                    quadrant = Quadrant.Third;
                else if (pointParseCenter.X > 0 && pointParseCenter.Y < 0)
                    quadrant = Quadrant.Fourth;

                // Worked example: a Length 800 panel spanning X -800..0 and Y 0..400 has its
                // centre at (-400, 200). That is Second, so X is shifted by +800 and the panel now
                // spans 0..800. Z is never shifted because the offset's Z stays 0.
                if (quadrant == Quadrant.Second)
                {
                    // The shift is the panel's stored Length, not the measured xMax - xMin. It
                    // matches the contour span only when the two agree, and it is taken without
                    // the Math.Abs applied to the written Length attribute.
                    pointOffset.X = panel.Length;
                }
                else if (quadrant == Quadrant.Third)
                {
                    // Third quadrant shifts both axes. In the example with centre (-400, -200) and
                    // Length 800, Width 400, the offset becomes (800, 400, 0), moving the contour
                    // to X 0..800 and Y 0..400.
                    pointOffset.X = panel.Length;
                    pointOffset.Y = panel.Width;
                }
                else if (quadrant == Quadrant.Fourth)
                {
                    // Fourth quadrant shifts only Y, by the stored Width. For example, Y -400..0
                    // with Width 400 becomes 0..400 while X is left as is.
                    pointOffset.Y = panel.Width;
                }

                //3.封边
                var edgeNode = document.CreateElement("EdgeGroup");
                // Each tuple is (face number, edge thickness text). The texts are passed through
                // as written, with no number parsing.
                var edgeFBLR = new List<Tuple<int, string>>();
                // EdgeFBLR is read through Length with no null check, so it must be a string. An
                // empty string takes the else branch, and a non-empty one is split on commas.
                if (panel.EdgeFBLR.Length > 0)
                {
                    // The input order is remapped to faces. For "a,b,c,d" this gives face 1 = b,
                    // face 2 = a, face 3 = d, face 4 = c. A non-empty string that does not split
                    // into exactly four parts produces no Edge elements at all.
                    var edgeTexts = panel.EdgeFBLR.Split(',');
                    // A string such as "1,2" or "1,2,3,4,5" fails this count check. edgeFBLR then
                    // stays empty, yet the EdgeGroup element is still written with its Is4Sides
                    // flag below.
                    if (edgeTexts.Length == 4)
                    {
                        // The tuples are added in face order 1 to 4, and the loop below writes
                        // them in list order. So the Edge elements always appear as Face 1, 2, 3,
                        // 4.
                        edgeFBLR.Add(new Tuple<int, string>(1, edgeTexts[1]));
                        edgeFBLR.Add(new Tuple<int, string>(2, edgeTexts[0]));
                        edgeFBLR.Add(new Tuple<int, string>(3, edgeTexts[3]));
                        edgeFBLR.Add(new Tuple<int, string>(4, edgeTexts[2]));
                    }
                }
                else
                {
                    // An empty EdgeFBLR means all four faces are written with thickness "0".
                    edgeFBLR.Add(new Tuple<int, string>(1, "0"));
                    edgeFBLR.Add(new Tuple<int, string>(2, "0"));
                    edgeFBLR.Add(new Tuple<int, string>(3, "0"));
                    edgeFBLR.Add(new Tuple<int, string>(4, "0"));
                }

                //4.计算是否是真4边封
                var panelFaces = RotateCommon.GetFacesNoGap(panel);
                // If any face returned by GetFacesNoGap is false, the panel is flagged as not
                // four-sided and as IsAccurate 1. Only when all faces are true do the flags become
                // "true" and 0.
                if (panelFaces.Values.Contains(false))
                {
                    // Is4Sides is set on the EdgeGroup element, while IsAccurate is set on the
                    // Panel element. Both come from the same single check, so they always change
                    // together.
                    edgeNode.SetAttribute("Is4Sides", "false");
                    panelNode.SetAttribute("IsAccurate", "1");
                }
                else
                {
                    edgeNode.SetAttribute("Is4Sides", "true");
                    panelNode.SetAttribute("IsAccurate", "0");
                }

                // One Edge element is written per tuple. For a well-formed or empty EdgeFBLR that
                // is four, and for a malformed one it is zero.
                for (var i = 0; i < edgeFBLR.Count; i++)
                {
                    var edgeItemNode = document.CreateElement("Edge");
                    edgeItemNode.SetAttribute("Face", edgeFBLR[i].Item1.ToString());
                    edgeItemNode.SetAttribute("Thickness", edgeFBLR[i].Item2);
                    edgeNode.AppendChild(edgeItemNode);
                }
                // EdgeGroup is appended after the optional DxfLineVertexList, which fixes the
                // order of the panel's children.
                panelNode.AppendChild(edgeNode);

                //5.孔、排孔、侧槽、板件轮廓、铣槽
                var machinesNode = document.CreateElement("Machines");
                //----------------7.孔------------
                foreach (var hole in panel.Holes)
                {
                    // Adding pointOffset moves X and Y by the quadrant shift only, because the
                    // offset's Z is always 0. The hole centre's Z therefore reaches the file
                    // unchanged.
                    var p = hole.CenterPoint + pointOffset;
                    var holeNode = document.CreateElement("Machining");
                    // The GUID is written with the default ToString, so every Machining element
                    // below carries the hole's, slot's or item's own identifier, except the
                    // contour, which is written as "0".
                    holeNode.SetAttribute("ID", hole.GuIdCode.ToString());
                    // Side holes get Type 2 and no Z attribute. Only face holes (Type 1) carry Z.
                    if (hole.OperatePlane == OperatePlaneFlags.TwoSideDrill_X || hole.OperatePlane == OperatePlaneFlags.TwoSideDrill_Y)
                    {
                        // Only the two TwoSideDrill planes count as side holes. Any other
                        // OperatePlane value, including None, is treated as a face hole.
                        holeNode.SetAttribute("Type", "2");   //侧孔
                    }
                    else
                    {
                        holeNode.SetAttribute("Type", "1");  //面孔
                        holeNode.SetAttribute("Z", p.Z.ToString("0.00"));
                    }
                    // IsGenCode is "0" for unprocessed items and "2" otherwise. Every machining
                    // type below follows the same rule.
                    holeNode.SetAttribute("IsGenCode", hole.IsUnprocessed ? "0" : "2");
                    // Face attributes come from SetXmlFaceInfomation, fed by the hole's
                    // OperatePlane. Every machining kind below goes through the same helper,
                    // except the contour element, which writes Face directly.
                    SetXmlFaceInfomation(holeNode, hole.OperatePlane);
                    holeNode.SetAttribute("X", p.X.ToString("0.00"));
                    holeNode.SetAttribute("Y", p.Y.ToString("0.00"));
                    // Depth and Diameter are sizes rather than positions, so the quadrant offset
                    // is not added to them.
                    holeNode.SetAttribute(nameof(hole.Depth), hole.Depth.ToString("0.00"));
                    holeNode.SetAttribute(nameof(hole.Diameter), hole.Diameter.ToString("0.00"));
                    // The tool number is written only when a tool was explicitly set. Otherwise
                    // the attribute is present but empty.
                    holeNode.SetAttribute(nameof(hole.ToolNo), hole.IsSetTool ? hole.ToolNo : "");
                    holeNode.SetAttribute(nameof(hole.IsLamelloRelated), hole.IsLamelloRelated.ToString());
                    // RelatedId and ParentMainGuIdCode are strings passed through as they are.
                    // They are what a reader uses to link this hole to other machining entries.
                    holeNode.SetAttribute(nameof(hole.RelatedId), hole.RelatedId);
                    holeNode.SetAttribute(nameof(hole.ParentMainGuIdCode), hole.ParentMainGuIdCode);
                    holeNode.SetAttribute(nameof(hole.IsImportWoodenPin), hole.IsImportWoodenPin.ToString());
                    holeNode.SetAttribute(nameof(hole.IsZMiddle), hole.IsZMiddle.ToString());
                    // Unlike SetXmlFaceInfomation, this helper also receives the attribute name,
                    // here "AnchorFace", so the same helper can write differently named face
                    // attributes.
                    SetXmlCustomerFaceInfomation(holeNode, nameof(hole.AnchorFace), hole.AnchorFace);
                    holeNode.SetAttribute(nameof(hole.IsHypotenuseCustomize), hole.IsHypotenuseCustomize.ToString());
                    // The hypotenuse vector is written only for customized holes, so readers must
                    // treat its absence as "not customized".
                    if (hole.IsHypotenuseCustomize)
                    {
                        holeNode.SetAttribute("HypotenuseVectorX", hole.HypotenuseVector.X.ToString("0.00"));
                        holeNode.SetAttribute("HypotenuseVectorY", hole.HypotenuseVector.Y.ToString("0.00"));
                    }
                    // Speeds and the milling direction are optional attributes, emitted only when
                    // greater than zero. A zero value therefore means the attribute is left out.
                    if (hole.ForwardOrBackwardMilling > 0)
                    {
                        // The milling direction and the two speeds use default integer-style
                        // ToString, not the "0.00" format used for geometry.
                        holeNode.SetAttribute(nameof(hole.ForwardOrBackwardMilling), hole.ForwardOrBackwardMilling.ToString());
                    }
                    if (hole.ProcessingSpeed > 0)
                    {
                        holeNode.SetAttribute(nameof(hole.ProcessingSpeed), hole.ProcessingSpeed.ToString());
                    }
                    if (hole.DownSpeed > 0)
                    {
                        holeNode.SetAttribute(nameof(hole.DownSpeed), hole.DownSpeed.ToString());
                    }
                    // Label fields are written for every hole. LabelIndex uses default ToString,
                    // while RAngle uses two decimals.
                    holeNode.SetAttribute(nameof(hole.LabelName), hole.LabelName);
                    holeNode.SetAttribute(nameof(hole.LabelBaseDir), hole.LabelBaseDir);
                    holeNode.SetAttribute(nameof(hole.RAngle), hole.RAngle.ToString("0.00"));
                    holeNode.SetAttribute(nameof(hole.LabelIndex), hole.LabelIndex.ToString());
                    // Holes are appended first, so they come before all other Machining elements
                    // inside Machines.
                    machinesNode.AppendChild(holeNode);
                }
                //----------------8.侧槽------------
                foreach (var slot in panel.Slots)
                {
                    // Start and end points are shifted by the same quadrant offset as the holes,
                    // which keeps the slot geometry consistent with the contour.
                    var s = slot.StartPoint + pointOffset;
                    // Both ends of the slot receive the same offset, so the slot keeps its length
                    // and direction after the shift. For example, start (-700, 50) and end (-100,
                    // 50) with an X offset of 800 become (100, 50) and (700, 50).
                    var e = slot.EndPoint + pointOffset;

                    var slotNode = document.CreateElement("Machining");
                    slotNode.SetAttribute("ID", slot.GuIdCode.ToString());
                    // Side slots use Type 4 and milling grooves use Type 3. A reader tells them
                    // apart by this attribute alone, since both are Machining elements.
                    slotNode.SetAttribute("Type", "4");
                    slotNode.SetAttribute("IsGenCode", slot.IsUnprocessed ? "0" : "2");
                    SetXmlFaceInfomation(slotNode, slot.OperatePlane);

                    // ObliqueFace is written only when it is set, whereas lamellos and oblique
                    // holes always write it.
                    if (slot.ObliqueFace != OperatePlaneFlags.None)
                    {
                        SetXmlCustomerFaceInfomation(slotNode, nameof(slot.ObliqueFace), slot.ObliqueFace);
                    }

                    //侧槽参数信息
                    if (slot.ParamObj != null)
                    {
                        // The parameter child is built from ParamObj and the slot's
                        // ParentGuIdCode. It is appended before the geometry attributes are set,
                        // which does not matter because attributes and child nodes are kept
                        // separately.
                        var slotParamXmlNode = GetSlotParamXmlElementFromParam(document, slot.ParamObj, slot.ParentGuIdCode);
                        slotNode.AppendChild(slotParamXmlNode);
                        // These four parameter values are also copied onto the slot element
                        // itself, but only when ParamObj exists.
                        slotNode.SetAttribute(nameof(slot.ParamObj.ChangeableFactor), slot.ParamObj.ChangeableFactor.ToString());
                        slotNode.SetAttribute(nameof(slot.ParamObj.SlotLen), slot.ParamObj.SlotLen.ToString());
                        slotNode.SetAttribute(nameof(slot.ParamObj.IsDistanceMiddle), slot.ParamObj.IsDistanceMiddle.ToString());
                        slotNode.SetAttribute(nameof(slot.ParamObj.DepthLeave), slot.ParamObj.DepthLeave.ToString());
                    }

                    // nameof(slot.StartPoint.X) evaluates to just "X", so the start point is
                    // written as X, Y and Z. The end point uses explicit EndX, EndY and EndZ
                    // names.
                    slotNode.SetAttribute(nameof(slot.StartPoint.X), s.X.ToString("0.00"));
                    slotNode.SetAttribute(nameof(slot.StartPoint.Y), s.Y.ToString("0.00"));
                    slotNode.SetAttribute(nameof(slot.StartPoint.Z), s.Z.ToString("0.00"));
                    slotNode.SetAttribute(nameof(slot.Depth), slot.Depth.ToString("0.00"));
                    slotNode.SetAttribute(nameof(slot.Width), slot.Width.ToString("0.00"));
                    slotNode.SetAttribute("EndX", e.X.ToString("0.00"));
                    slotNode.SetAttribute("EndY", e.Y.ToString("0.00"));
                    slotNode.SetAttribute("EndZ", e.Z.ToString("0.00"));
                    // Radii of 0.1 or smaller are treated as "no corner radius" and are not
                    // written.
                    if (slot.CornerRadius > 0.1)
                    {
                        // Example: a CornerRadius of 0.1 is not written, while 0.15 is written as
                        // "0.15".
                        slotNode.SetAttribute(nameof(slot.CornerRadius), slot.CornerRadius.ToString("0.00"));
                    }                    
                    if (slot.ForwardOrBackwardMilling > 0)
                    {
                        slotNode.SetAttribute(nameof(slot.ForwardOrBackwardMilling), slot.ForwardOrBackwardMilling.ToString());
                    }
                    // The slot's ToolNo is always written, even when empty. Holes are different,
                    // because they write their tool only when IsSetTool is true.
                    slotNode.SetAttribute(nameof(slot.ToolNo), slot.ToolNo);
                    machinesNode.AppendChild(slotNode);
                }

                //9.铣槽
                foreach (var groove in panel.Millings)
                {
                    // Milling grooves share Type 3 with the contour element at the end of
                    // Machines. They differ in their ID, since the contour always has ID "0", and
                    // in the attributes they carry.
                    var grooveNode = document.CreateElement("Machining");
                    grooveNode.SetAttribute("ID", groove.GuIdCode.ToString());
                    grooveNode.SetAttribute("Type", "3");
                    grooveNode.SetAttribute("IsGenCode", groove.IsUnprocessed ? "0" : "2");
                    SetXmlFaceInfomation(grooveNode, groove.OperatePlane);
                    // PocketRadius is written only when it is positive, so a zero or negative
                    // radius leaves the attribute out.
                    if (groove.PocketRadius > 0)
                    {
                        grooveNode.SetAttribute(nameof(groove.PocketRadius), groove.PocketRadius.ToString("0.00"));
                    }
                    // Pocket and IsClosed are lowercased to "true"/"false", unlike most other
                    // boolean attributes, which keep .NET's "True"/"False".
                    grooveNode.SetAttribute(nameof(groove.Pocket), groove.Pocket.ToString().ToLower());
                    grooveNode.SetAttribute(nameof(groove.IsClosed), groove.IsClosed.ToString().ToLower());
                    // The first milling vertex becomes the start X/Y. Each Line element then gives
                    // the end of one segment, so N vertices produce N-1 lines, numbered from 1.
                    grooveNode.SetAttribute("X", (groove.Vertexes[0].Position.X + pointOffset.X).ToString("0.00"));
                    grooveNode.SetAttribute("Y", (groove.Vertexes[0].Position.Y + pointOffset.Y).ToString("0.00"));
                    grooveNode.SetAttribute(nameof(groove.Depth), groove.Depth.ToString("0.00"));
                    grooveNode.SetAttribute(nameof(groove.Width), groove.Width.ToString("0.00"));
                    grooveNode.SetAttribute(nameof(groove.ToolNo), groove.ToolNo);
                    grooveNode.SetAttribute(nameof(groove.ToolNoClearEdge), groove.ToolNoClearEdge);
                    grooveNode.SetAttribute(nameof(groove.FinishCutToolNo), groove.FinishCutToolNo);
                    // Only Left and Right are mapped by name. Every other ToolOffset value is
                    // written as "Middle".
                    if (groove.ToolOffset == ToolOffset.Left)
                        grooveNode.SetAttribute(nameof(groove.ToolOffset), "Left");
                    else if (groove.ToolOffset == ToolOffset.Right)
                        grooveNode.SetAttribute(nameof(groove.ToolOffset), "Right");
                    else
                        grooveNode.SetAttribute(nameof(groove.ToolOffset), "Middle");
                    // IsRouteLine is only ever written as "true" and is omitted otherwise.
                    if (groove.VertexesType > 0)
                    {
                        grooveNode.SetAttribute("IsRouteLine", "true");
                    }
                    // ClosedPocketNCMode is written for every milling, not only for closed
                    // pockets.
                    grooveNode.SetAttribute(nameof(groove.ClosedPocketNCMode), groove.ClosedPocketNCMode.ToString());
                    var linesNode = document.CreateElement("Lines");
                    // The loop starts at 1 because vertex 0 is already the start point. A
                    // single-vertex milling therefore gets an empty Lines element.
                    for (var i = 1; i < groove.Vertexes.Count; i++)
                    {
                        var lineNode = document.CreateElement("Line");
                        lineNode.SetAttribute("LineID", i.ToString());
                        lineNode.SetAttribute("EndX", (groove.Vertexes[i].Position.X + pointOffset.X).ToString("0.00"));
                        lineNode.SetAttribute("EndY", (groove.Vertexes[i].Position.Y + pointOffset.Y).ToString("0.00"));
                        // A bulge is tan(θ/4), so the arc angle is 4·atan(bulge) in degrees,
                        // sign-flipped and rounded to a whole degree. Example: bulge 1 gives 4·45
                        // = 180, written as "-180.00", and bulge 0 (a straight line) gives "0.00".
                        // The bulge comes from vertex i-1 because it describes the segment ending
                        // at vertex i.
                        lineNode.SetAttribute("Angle", Math.Round(-Math.Atan((groove.Vertexes[i - 1]).Bulge) * 4 * (180 / Math.PI), 0).ToString("0.00"));
                        linesNode.AppendChild(lineNode);
                    }
                    // FromParamType is always written. The blocks below add parameter attributes
                    // only for the values 1 and 5.
                    grooveNode.SetAttribute(nameof(groove.FromParamType), groove.FromParamType.ToString());
                    // The SubParam attributes are written only for parametric millings of type 1
                    // or 5. For other types only the geometry above is written.
                    if (groove.FromParamType == 1)
                    {
                        // This branch reads MillingParam and its MachineId. Type-5 millings read
                        // SideRCornerParam instead, so each parameter object only has to be
                        // present for its own type.
                        grooveNode.SetAttribute("MachineId", groove.MillingParam.MachineId);
                        grooveNode.SetAttribute("SubParamCurFace", groove.MillingParam.CurFace.ToString());
                        grooveNode.SetAttribute("SubParamArrowFace", groove.MillingParam.ArrowFace.ToString());
                        grooveNode.SetAttribute("SubParamDirection", groove.MillingParam.Direction.ToString());
                        grooveNode.SetAttribute("SubParamAngle", groove.MillingParam.Angle.ToString());
                        grooveNode.SetAttribute("SubParamDepth", groove.MillingParam.Depth.ToString());
                        grooveNode.SetAttribute("SubParamCurFace", groove.MillingParam.CurFace.ToString());
                        grooveNode.SetAttribute("SubParamIsProcess", groove.MillingParam.IsProcess.ToString());
                        grooveNode.SetAttribute("SubParamLength", groove.MillingParam.Length.ToString());
                        grooveNode.SetAttribute("SubParamPocketMillingType", groove.MillingParam.PocketMillingType.ToString());
                        grooveNode.SetAttribute("SubParamRadius", groove.MillingParam.Radius.ToString());
                        grooveNode.SetAttribute("SubParamSetToolNum", groove.MillingParam.SetToolNum);
                        grooveNode.SetAttribute("SubParamProcessingSpeed", groove.MillingParam.ProcessingSpeed.ToString());
                        grooveNode.SetAttribute("SubParamDownSpeed", groove.MillingParam.DownSpeed.ToString());
                        grooveNode.SetAttribute("SubParamToolNoClearEdge", groove.MillingParam.ToolNoClearEdge);
                        grooveNode.SetAttribute("SubParamWidth", groove.MillingParam.Width.ToString());
                        grooveNode.SetAttribute("SubParamXCoor", groove.MillingParam.XCoor.ToString());
                        grooveNode.SetAttribute("SubParamYCoor", groove.MillingParam.YCoor.ToString());
                        // From here on the attribute names come from nameof and carry no
                        // "SubParam" prefix. For example, this one is written as "SideOffset"
                        // rather than "SubParamSideOffset".
                        grooveNode.SetAttribute(nameof(groove.MillingParam.SideOffset), groove.MillingParam.SideOffset.ToString());
                        grooveNode.SetAttribute(nameof(groove.MillingParam.ZCoor), groove.MillingParam.ZCoor.ToString());
                        if (groove.MillingParam.ForwardOrBackwardMilling > 0)
                        {
                            grooveNode.SetAttribute(nameof(groove.MillingParam.ForwardOrBackwardMilling), groove.MillingParam.ForwardOrBackwardMilling.ToString());
                        }
                        grooveNode.SetAttribute(nameof(groove.MillingParam.IsDistanceMiddle), groove.MillingParam.IsDistanceMiddle.ToString());
                        //-----内部加工---------
                        grooveNode.SetAttribute(nameof(groove.MillingParam.IsInnerCraftEnable), groove.MillingParam.IsInnerCraftEnable.ToString());
                        grooveNode.SetAttribute(nameof(groove.MillingParam.InnerDepth), groove.MillingParam.InnerDepth.ToString());
                        grooveNode.SetAttribute(nameof(groove.MillingParam.InnerHeight), groove.MillingParam.InnerHeight.ToString());
                        grooveNode.SetAttribute(nameof(groove.MillingParam.MachiningSpeed), groove.MillingParam.MachiningSpeed.ToString());
                        grooveNode.SetAttribute(nameof(groove.MillingParam.InnerCraftToolNo), groove.MillingParam.InnerCraftToolNo.ToString());
                        grooveNode.SetAttribute(nameof(groove.MillingParam.IsSinglySet), groove.MillingParam.IsSinglySet.ToString());
                        // The four corner radii use default ToString, so a whole value is written
                        // without decimals, for example "5" rather than "5.00".
                        grooveNode.SetAttribute(nameof(groove.MillingParam.Radius1), groove.MillingParam.Radius1.ToString());
                        grooveNode.SetAttribute(nameof(groove.MillingParam.Radius2), groove.MillingParam.Radius2.ToString());
                        grooveNode.SetAttribute(nameof(groove.MillingParam.Radius3), groove.MillingParam.Radius3.ToString());
                        grooveNode.SetAttribute(nameof(groove.MillingParam.Radius4), groove.MillingParam.Radius4.ToString());
                    }
                    else if (groove.FromParamType == 5)
                    {
                        // The SideRCornerParam values reuse some attribute names of the type-1
                        // block, such as SubParamDirection and SubParamDepth. A reader must check
                        // FromParamType to know which parameter set they come from.
                        grooveNode.SetAttribute("SubParamZDirDatumFace", groove.SideRCornerParam.ZDirDatumFace.ToString());
                        grooveNode.SetAttribute("SubParamDirection", groove.SideRCornerParam.Direction.ToString());
                        grooveNode.SetAttribute("SubParamRadius", groove.SideRCornerParam.Radius.ToString());
                        grooveNode.SetAttribute("SubParamDepth", groove.SideRCornerParam.Depth.ToString());
                        grooveNode.SetAttribute("SubParamCornerStyle", groove.SideRCornerParam.CornerStyle.ToString());
                        grooveNode.SetAttribute("SubParamToolNo", groove.SideRCornerParam.ToolNo.ToString());
                        // Only X and Y of the side R-corner position are shifted by the quadrant
                        // offset. Z is passed through, and these values use default ToString
                        // rather than "0.00".
                        grooveNode.SetAttribute("SubParamPositionX", (groove.SideRCornerParam.Position.X + pointOffset.X).ToString());
                        grooveNode.SetAttribute("SubParamPositionY", (groove.SideRCornerParam.Position.Y + pointOffset.Y).ToString());
                        grooveNode.SetAttribute("SubParamPositionZ", groove.SideRCornerParam.Position.Z.ToString());
                        grooveNode.SetAttribute("SubParamMillingDirction", groove.SideRCornerParam.MillingDirction.ToString());
                        grooveNode.SetAttribute("SubParamIsProcess", groove.SideRCornerParam.IsProcess.ToString());
                    }
                    // Lines is appended after all attributes and for every FromParamType, so each
                    // milling carries its path geometry whether or not it is parametric.
                    grooveNode.AppendChild(linesNode);
                    machinesNode.AppendChild(grooveNode);
                }
                //----------10.锁扣------------
                foreach (var lamello in panel.Lamellos)
                {
                    // The lamello centre is shifted like the hole centres, and its depth is
                    // written under the name MaxDepth.
                    var p = lamello.CenterPoint + pointOffset;
                    var lamelloNode = document.CreateElement("Machining");
                    lamelloNode.SetAttribute("ID", lamello.GuIdCode.ToString());
                    // Lamellos are written with Type 1002, and their ObliqueFace attribute is
                    // always present, even when it is None.
                    lamelloNode.SetAttribute("Type", "1002");
                    lamelloNode.SetAttribute("IsGenCode", lamello.IsUnprocessed ? "0" : "2");
                    SetXmlFaceInfomation(lamelloNode, lamello.OperatePlane);
                    SetXmlCustomerFaceInfomation(lamelloNode, nameof(lamello.ObliqueFace), lamello.ObliqueFace);
                    lamelloNode.SetAttribute("X", p.X.ToString("0.00"));
                    lamelloNode.SetAttribute("Y", p.Y.ToString("0.00"));
                    lamelloNode.SetAttribute("Z", p.Z.ToString("0.00"));
                    // Lamello depth goes out under MaxDepth. Length, Width and JumpingDistance
                    // keep their own property names.
                    lamelloNode.SetAttribute("MaxDepth", lamello.Depth.ToString("0.00"));
                    lamelloNode.SetAttribute(nameof(lamello.Length), lamello.Length.ToString("0.00"));
                    lamelloNode.SetAttribute(nameof(lamello.Width), lamello.Width.ToString("0.00"));
                    lamelloNode.SetAttribute(nameof(lamello.JumpingDistance), lamello.JumpingDistance.ToString("0.00"));
                    // Only LamelloDirType.XDir is written as "X". Any other direction value is
                    // written as "Y".
                    lamelloNode.SetAttribute("Direction", lamello.Direction == LamelloDirType.XDir ? "X" : "Y");
                    lamelloNode.SetAttribute(nameof(lamello.ToolNo), lamello.ToolNo);
                    lamelloNode.SetAttribute(nameof(lamello.ObliqueSurfaceHeight), lamello.ObliqueSurfaceHeight.ToString("0.00"));
                    lamelloNode.SetAttribute(nameof(lamello.ParentMainGuIdCode), lamello.ParentMainGuIdCode);

                    //锁扣参数信息
                    if (lamello.ParamObj != null)
                    {
                        // The lamello parameter child is added only when ParamObj is not null, and
                        // it also receives ParentGuIdCode.
                        var lamelloParamXmlNode = GetLamelloParamXmlElementFromParam(document, lamello.ParamObj, lamello.ParentGuIdCode);
                        lamelloNode.AppendChild(lamelloParamXmlNode);
                    }
                    machinesNode.AppendChild(lamelloNode);
                }
                //-------11.隔离锁扣----------
                foreach (var locker in panel.Locks)
                {
                    var lockerNode = document.CreateElement("Machining");
                    lockerNode.SetAttribute("ID", locker.GuIdCode.ToString());
                    // Lock elements use Type 1001, and unlike lamellos they get no ParentGuIdCode.
                    lockerNode.SetAttribute("Type", "1001");
                    lockerNode.SetAttribute("IsGenCode", locker.IsUnprocessed ? "0" : "2");
                    // Lock elements carry placeholder coordinates of -1. Their position data is
                    // expected inside the child parameter element.
                    lockerNode.SetAttribute("X", "-1");
                    lockerNode.SetAttribute("Y", "-1");
                    lockerNode.SetAttribute("Z", "-1");
                    SetXmlFaceInfomation(lockerNode, locker.OperatePlane);

                    //隔离销参数信息
                    var lockParamXmlNode = GetLockParamXmlElementFromParam(document, locker.ParamObj);
                    // The lock's parameter element is appended for every lock without checking
                    // ParamObj. Every lock element therefore gets exactly one child.
                    lockerNode.AppendChild(lockParamXmlNode);

                    machinesNode.AppendChild(lockerNode);
                }
                //--------13.音箱中骨架直线
                //------------------音箱-骨架直线
                foreach (var obj in panel.ObjCollection)
                {
                    // Each object type is matched by a separate if. Objects of any type not listed
                    // here are skipped without output.
                    if (obj.ObjectType == CamObjectType.BaseSkeletalLine)
                    {
                        // The cast relies on ObjectType matching the runtime class. An object
                        // whose ObjectType says BaseSkeletalLine but which is another class would
                        // throw InvalidCastException, and that would abort the whole export.
                        var item = (CBaseSkeletalLine)obj;
                        var skeletalLineXmlNode = document.CreateElement("Machining");
                        skeletalLineXmlNode.SetAttribute("ID", item.GuIdCode.ToString());
                        skeletalLineXmlNode.SetAttribute("Type", "1015");
                        skeletalLineXmlNode.SetAttribute("IsGenCode", item.IsUnprocessed ? "0" : "2");
                        SetXmlFaceInfomation(skeletalLineXmlNode, item.OperatePlane);

                        // The skeletal-line parameters are written as a child element. Apart from
                        // ID, Type, IsGenCode and face data, the Machining element carries none of
                        // the item's values as attributes.
                        var skeletalLineParamXmlNode = GetSkeletalProcessingParamXmlElementFromParam(document,
                            item.ParamObj);
                        skeletalLineXmlNode.AppendChild(skeletalLineParamXmlNode);

                        machinesNode.AppendChild(skeletalLineXmlNode);
                    }
                    //-----------------板件-骨架门板-T件
                    if (obj.ObjectType == CamObjectType.BaseSkeletonDoorBoardT)
                    {
                        var item = (CBaseSkeletonDoorBoardT)obj;
                        var skeletalLineXmlNode = document.CreateElement("Machining");
                        skeletalLineXmlNode.SetAttribute("ID", item.GuIdCode.ToString());
                        // T-shaped door-board parts are written as Type 1022 and L-shaped ones as
                        // Type 1021. Otherwise the two blocks differ only in the parameter builder
                        // they call.
                        skeletalLineXmlNode.SetAttribute("Type", "1022");
                        skeletalLineXmlNode.SetAttribute("IsGenCode", item.IsUnprocessed ? "0" : "2");
                        SetXmlFaceInfomation(skeletalLineXmlNode, item.OperatePlane);

                        var skeletalLineParamXmlNode = GetSkeletonDoorBoardTParamXmlElementFromParam(document,
                            item.ParamObj);
                        skeletalLineXmlNode.AppendChild(skeletalLineParamXmlNode);

                        machinesNode.AppendChild(skeletalLineXmlNode);
                    }

                    //-----------------板件-骨架门板-L件
                    if (obj.ObjectType == CamObjectType.BaseSkeletonDoorBoardL)
                    {
                        var item = (CBaseSkeletonDoorBoardL)obj;
                        var skeletalLineXmlNode = document.CreateElement("Machining");
                        skeletalLineXmlNode.SetAttribute("ID", item.GuIdCode.ToString());
                        skeletalLineXmlNode.SetAttribute("Type", "1021");
                        skeletalLineXmlNode.SetAttribute("IsGenCode", item.IsUnprocessed ? "0" : "2");
                        SetXmlFaceInfomation(skeletalLineXmlNode, item.OperatePlane);

                        // The L-part parameter element is built by the static
                        // ParamToSkeletalBoardL class, unlike the neighbouring cases, which call
                        // builders of this class.
                        var skeletalLineParamXmlNode = ParamToSkeletalBoardL.GetProcessingParamXmlElementFromParam(document,
                            item.ParamObj);
                        skeletalLineXmlNode.AppendChild(skeletalLineParamXmlNode);

                        machinesNode.AppendChild(skeletalLineXmlNode);
                    }

                    if (obj.ObjectType == CamObjectType.BaseDoorHole)
                    {
                        var item = (CBaseDoorHole)obj;
                        var xmlNode = document.CreateElement("Machining");
                        xmlNode.SetAttribute("ID", item.GuIdCode.ToString());
                        // Door holes taken from ObjCollection use Type 1023. Like the other
                        // collection items, they receive no quadrant offset.
                        xmlNode.SetAttribute("Type", "1023");
                        xmlNode.SetAttribute("IsGenCode", item.IsUnprocessed ? "0" : "2");
                        SetXmlFaceInfomation(xmlNode, item.OperatePlane);

                        var xmlParamNode = GetDoorHoleParamXmlElementFromParam(document, item.ParamObj);
                        xmlNode.AppendChild(xmlParamNode);

                        machinesNode.AppendChild(xmlNode);
                    }

                    //板件-拉手
                    if (obj.ObjectType == CamObjectType.DoorHandle)
                    {
                        // Door handles can come both from ObjCollection and from
                        // panel.DoorHandles. Both paths write Type 1003 with the same parameter
                        // builder, so a handle present in both lists would appear twice.
                        var handle = (CBaseDoorHandle)obj;
                        var xmlHandleNode = document.CreateElement("Machining");
                        xmlHandleNode.SetAttribute("ID", handle.GuIdCode.ToString());
                        xmlHandleNode.SetAttribute("Type", "1003");
                        xmlHandleNode.SetAttribute("IsGenCode", handle.IsUnprocessed ? "0" : "2");
                        SetXmlFaceInfomation(xmlHandleNode, handle.OperatePlane);

                        var doorHandleParamXmlNode = GetDoorHandleParamXmlElementFromParam(document, handle.ParamObj);
                        xmlHandleNode.AppendChild(doorHandleParamXmlNode);

                        machinesNode.AppendChild(xmlHandleNode);
                    }

                    if (obj.ObjectType == CamObjectType.UniversalSlot)
                    {
                        var item = (CBaseUniversalSlot)obj;
                        var xmlNode = document.CreateElement("Machining");
                        xmlNode.SetAttribute("ID", item.GuIdCode.ToString());
                        // Universal slots use Type 1013 and write all their geometry through
                        // GetUniversalSlotParamXmlElementFromParam.
                        xmlNode.SetAttribute("Type", "1013");
                        xmlNode.SetAttribute("IsGenCode", item.IsUnprocessed ? "0" : "2");
                        SetXmlFaceInfomation(xmlNode, item.OperatePlane);

                        var xmlParamNode = GetUniversalSlotParamXmlElementFromParam(document, item.ParamObj);
                        xmlNode.AppendChild(xmlParamNode);

                        machinesNode.AppendChild(xmlNode);
                    }
                        
                    if (obj.ObjectType == CamObjectType.DoorStraightener)//--------顺直器
                    {
                        var item = (CBaseDoorStraightener)obj;
                        var xmlNode = document.CreateElement("Machining");
                        xmlNode.SetAttribute("ID", item.GuIdCode.ToString());
                        // Door straighteners use Type 1008. Like the other collection items, their
                        // element holds only identification and face data, with the values in the
                        // child element.
                        xmlNode.SetAttribute("Type", "1008");
                        xmlNode.SetAttribute("IsGenCode", item.IsUnprocessed ? "0" : "2");
                        SetXmlFaceInfomation(xmlNode, item.OperatePlane);
                        var xmlParamNode = GetDoorStraightenerParamXmlElementFromParam(document, item.ParamObj);
                        xmlNode.AppendChild(xmlParamNode);
                        machinesNode.AppendChild(xmlNode);
                    }
                    if (obj.ObjectType == CamObjectType.DoorLock)
                    {
                        var item = (CBaseDoorLock)obj;
                        var xmlNode = document.CreateElement("Machining");
                        xmlNode.SetAttribute("ID", item.GuIdCode.ToString());
                        // Door locks from ObjCollection use Type 1009 and are separate from the
                        // Type 1001 isolation locks written from panel.Locks.
                        xmlNode.SetAttribute("Type", "1009");
                        xmlNode.SetAttribute("IsGenCode", item.IsUnprocessed ? "0" : "2");
                        SetXmlFaceInfomation(xmlNode, item.OperatePlane);
                        var xmlParamNode = GetDoorLockParamXmlElementFromParam(document, item.ParamObj);
                        xmlNode.AppendChild(xmlParamNode);
                        machinesNode.AppendChild(xmlNode);
                    }
                    if (obj.ObjectType == CamObjectType.DoorCloser)
                    {
                        var item = (CBaseDoorCloser)obj;
                        var xmlNode = document.CreateElement("Machining");
                        xmlNode.SetAttribute("ID", item.GuIdCode.ToString());
                        // Door closers use Type 1014.
                        xmlNode.SetAttribute("Type", "1014");
                        xmlNode.SetAttribute("IsGenCode", item.IsUnprocessed ? "0" : "2");
                        SetXmlFaceInfomation(xmlNode, item.OperatePlane);
                        var xmlParamNode = GetDoorCloserParamXmlElementFromParam(document, item.ParamObj);
                        xmlNode.AppendChild(xmlParamNode);
                        machinesNode.AppendChild(xmlNode);
                    }
                    if (obj.ObjectType == CamObjectType.CBaseHeavenEarthSide)
                    {
                        var item = (CBaseHeavenEarthSide)obj;
                        var xmlNode = document.CreateElement("Machining");
                        xmlNode.SetAttribute("ID", item.GuIdCode.ToString());
                        // These parts use Type 1010, and the related CBaseHeavenEarthUp items
                        // below use 1011, each with its own parameter builder.
                        xmlNode.SetAttribute("Type", "1010");
                        xmlNode.SetAttribute("IsGenCode", item.IsUnprocessed ? "0" : "2");
                        SetXmlFaceInfomation(xmlNode, item.OperatePlane);
                        var xmlParamNode = GetHeavenEarthSideParamXmlElementFromParam(document, item.ParamObj);
                        xmlNode.AppendChild(xmlParamNode);
                        machinesNode.AppendChild(xmlNode);
                    }
                    if (obj.ObjectType == CamObjectType.CBaseHeavenEarthUp)
                    {
                        var item = (CBaseHeavenEarthUp)obj;
                        var xmlNode = document.CreateElement("Machining");
                        xmlNode.SetAttribute("ID", item.GuIdCode.ToString());
                        xmlNode.SetAttribute("Type", "1011");
                        xmlNode.SetAttribute("IsGenCode", item.IsUnprocessed ? "0" : "2");
                        SetXmlFaceInfomation(xmlNode, item.OperatePlane);
                        var xmlParamNode = GetHeavenEarthUpParamXmlElementFromParam(document, item.ParamObj);
                        xmlNode.AppendChild(xmlParamNode);
                        machinesNode.AppendChild(xmlNode);
                    }
                    if (obj.ObjectType == CamObjectType.CBaseWindowBlind)
                    {
                        var item = (CBaseWindowBlind)obj;
                        var xmlNode = document.CreateElement("Machining");
                        xmlNode.SetAttribute("ID", item.GuIdCode.ToString());
                        // Window-blind items use Type 1016.
                        xmlNode.SetAttribute("Type", "1016");
                        xmlNode.SetAttribute("IsGenCode", item.IsUnprocessed ? "0" : "2");
                        SetXmlFaceInfomation(xmlNode, item.OperatePlane);
                        var xmlParamNode = GetWindowBlindsParamXmlElementFromParam(document, item.ParamObj);
                        xmlNode.AppendChild(xmlParamNode);
                        machinesNode.AppendChild(xmlNode);
                    }
                    if (obj.ObjectType == CamObjectType.CBaseWaistDowel)
                    {
                        var item = (CBaseWaistDowel)obj;
                        var xmlNode = document.CreateElement("Machining");
                        xmlNode.SetAttribute("ID", item.GuIdCode.ToString());
                        // CBaseWaistDowel items use Type 1017.
                        xmlNode.SetAttribute("Type", "1017");
                        xmlNode.SetAttribute("IsGenCode", item.IsUnprocessed ? "0" : "2");
                        SetXmlFaceInfomation(xmlNode, item.OperatePlane);
                        var xmlParamNode = GetWaistDowelsParamXmlElementFromParam(document, item.ParamObj);
                        xmlNode.AppendChild(xmlParamNode);
                        machinesNode.AppendChild(xmlNode);
                    }
                    if (obj.ObjectType == CamObjectType.BaseDoorDovetail)
                    {
                        var item = (BaseDoorDovetail)obj;
                        var xmlNode = document.CreateElement("Machining");
                        xmlNode.SetAttribute("ID", item.GuIdCode.ToString());
                        // Dovetails use Type 1018 and BaseTenonJointKnife items use 1019. Both are
                        // matched by a separate if, like every other collection type.
                        xmlNode.SetAttribute("Type", "1018");
                        xmlNode.SetAttribute("IsGenCode", item.IsUnprocessed ? "0" : "2");
                        SetXmlFaceInfomation(xmlNode, item.OperatePlane);
                        var xmlParamNode = GetDovetailParamXmlElementFromParam(document, item.ParamObj);
                        xmlNode.AppendChild(xmlParamNode);
                        machinesNode.AppendChild(xmlNode);
                    }
                    if (obj.ObjectType == CamObjectType.BaseTenonJointKnife)
                    {
                        var item = (BaseTenonJointKnife)obj;
                        var xmlNode = document.CreateElement("Machining");
                        xmlNode.SetAttribute("ID", item.GuIdCode.ToString());
                        xmlNode.SetAttribute("Type", "1019");
                        xmlNode.SetAttribute("IsGenCode", item.IsUnprocessed ? "0" : "2");
                        SetXmlFaceInfomation(xmlNode, item.OperatePlane);
                        var xmlParamNode = GetTenonJointKnifeParamXmlElementFromParam(document, item.ParamObj);
                        xmlNode.AppendChild(xmlParamNode);
                        machinesNode.AppendChild(xmlNode);
                    }

                    if (obj.ObjectType == CamObjectType.BaseCustomDiagram)
                    {
                        var item = (BaseCustomDiagram)obj;
                        var xmlNode = document.CreateElement("Machining");
                        xmlNode.SetAttribute("ID", item.GuIdCode.ToString());
                        // Custom diagrams use Type 1020.
                        xmlNode.SetAttribute("Type", "1020");
                        xmlNode.SetAttribute("IsGenCode", item.IsUnprocessed ? "0" : "2");
                        SetXmlFaceInfomation(xmlNode, item.OperatePlane);
                        // Custom diagrams are the only ObjCollection items that receive the
                        // quadrant offset, which is passed to their parameter builder.
                        var xmlParamNode = GetCustomDiagramParamXmlElementFromParam(document, item.ParamObj, pointOffset);
                        // Because the builder receives pointOffset, a custom diagram's internal
                        // coordinates can line up with the shifted contour, while the other
                        // collection items are written without any shift.
                        xmlNode.AppendChild(xmlParamNode);
                        machinesNode.AppendChild(xmlNode);
                    }
                }

                //--------12.拉手--------
                foreach (var handle in panel.DoorHandles)
                {
                    // Handles in panel.DoorHandles are written after all ObjCollection items.
                    // Their elements are built the same way as in the DoorHandle branch above.
                    var xmlHandleNode = document.CreateElement("Machining");
                    xmlHandleNode.SetAttribute("ID", handle.GuIdCode.ToString());
                    xmlHandleNode.SetAttribute("Type", "1003");
                    xmlHandleNode.SetAttribute("IsGenCode", handle.IsUnprocessed ? "0" : "2");
                    SetXmlFaceInfomation(xmlHandleNode, handle.OperatePlane);

                    var doorHandleParamXmlNode = GetDoorHandleParamXmlElementFromParam(document, handle.ParamObj);
                    xmlHandleNode.AppendChild(doorHandleParamXmlNode);

                    machinesNode.AppendChild(xmlHandleNode);
                }

                //12.门铰
                foreach (var hinge in panel.DoorHinges.GroupBy(it => it.ParentMainGuIdCode).Select(it => it.First()))
                {
                    // Only the first hinge of each ParentMainGuIdCode group reaches this point, in
                    // order of first appearance. For example, hinges with parents A, A, B produce
                    // two elements, for the first A and for B. A null ParentMainGuIdCode forms its
                    // own group.
                    var xmlHingeNode = document.CreateElement("Machining");
                    xmlHingeNode.SetAttribute("ID", hinge.GuIdCode.ToString());
                    xmlHingeNode.SetAttribute("Type", "1004");
                    xmlHingeNode.SetAttribute("IsGenCode", hinge.IsUnprocessed ? "0" : "2");
                    SetXmlFaceInfomation(xmlHingeNode, hinge.OperatePlane);

                    // Each written hinge's parameters come only from that first hinge's ParamObj.
                    // The other hinges in the group add nothing to the file.
                    var doorHingesParamXmlNode = GetDoorHingesParamXmlElementFromParam(document, hinge.ParamObj);
                    xmlHingeNode.AppendChild(doorHingesParamXmlNode);

                    machinesNode.AppendChild(xmlHingeNode);
                }

                //13.蘑菇头
                foreach (var gemel in panel.DoorGemels)
                {
                    var gemelNode = document.CreateElement("Machining");
                    gemelNode.SetAttribute("ID", gemel.GuIdCode.ToString());
                    gemelNode.SetAttribute("Type", "1005");
                    gemelNode.SetAttribute("IsGenCode", gemel.IsUnprocessed ? "0" : "2");
                    SetXmlFaceInfomation(gemelNode, gemel.OperatePlane);

                    //暗铰参数信息
                    var gemelParamXmlNode = GetCDoorGemelParamXmlElementFromParam(document, gemel.ParamObj, gemel.ParentGuIdCode);
                    gemelNode.AppendChild(gemelParamXmlNode);

                    machinesNode.AppendChild(gemelNode);
                }

                //--------14.斜槽--------
                foreach (var obliqueSlot in panel.ObliqueSlots)
                {
                    var obliqueSlotNode = document.CreateElement("Machining");
                    obliqueSlotNode.SetAttribute("ID", obliqueSlot.GuIdCode.ToString());
                    // Oblique slots use Type 1006 and keep all their geometry in the child
                    // parameter element.
                    obliqueSlotNode.SetAttribute("Type", "1006");
                    obliqueSlotNode.SetAttribute("IsGenCode", obliqueSlot.IsUnprocessed ? "0" : "2");
                    SetXmlFaceInfomation(obliqueSlotNode, obliqueSlot.OperatePlane);

                    //斜槽参数信息
                    var obliqueSlotParamXmlNode = GetObliqueSlotParamXmlElementFromParam(document, obliqueSlot.ParamObj);
                    obliqueSlotNode.AppendChild(obliqueSlotParamXmlNode);

                    machinesNode.AppendChild(obliqueSlotNode);
                }

                //--------15.斜孔--------
                foreach (var obliqueHole in panel.ObliqueHoles)
                {
                    // The oblique hole always writes Z, regardless of its plane, unlike ordinary
                    // side holes.
                    var p = obliqueHole.CenterPoint + pointOffset;
                    var obliqueHoleNode = document.CreateElement("Machining");
                    obliqueHoleNode.SetAttribute("ID", obliqueHole.GuIdCode.ToString());
                    obliqueHoleNode.SetAttribute("Type", "1012");
                    // Z is set before IsGenCode. XmlElement keeps attributes in the order they are
                    // set, so this element lists Z earlier than the hole elements do.
                    obliqueHoleNode.SetAttribute("Z", p.Z.ToString("0.00"));
                    obliqueHoleNode.SetAttribute("IsGenCode", obliqueHole.IsUnprocessed ? "0" : "2");
                    SetXmlFaceInfomation(obliqueHoleNode, obliqueHole.OperatePlane);
                    SetXmlCustomerFaceInfomation(obliqueHoleNode, nameof(obliqueHole.ObliqueFace), obliqueHole.ObliqueFace);
                    obliqueHoleNode.SetAttribute("X", p.X.ToString("0.00"));
                    obliqueHoleNode.SetAttribute("Y", p.Y.ToString("0.00"));
                    obliqueHoleNode.SetAttribute(nameof(obliqueHole.Depth), obliqueHole.Depth.ToString("0.00"));
                    obliqueHoleNode.SetAttribute(nameof(obliqueHole.Diameter), obliqueHole.Diameter.ToString("0.00"));
                    obliqueHoleNode.SetAttribute(nameof(obliqueHole.IsLamelloRelated), obliqueHole.IsLamelloRelated.ToString());
                    obliqueHoleNode.SetAttribute(nameof(obliqueHole.RelatedId), obliqueHole.RelatedId);
                    obliqueHoleNode.SetAttribute(nameof(obliqueHole.ParentMainGuIdCode), obliqueHole.ParentMainGuIdCode);
                    // DepthLeave and ToolNo use default ToString rather than the "0.00" format
                    // used for Depth and Diameter.
                    obliqueHoleNode.SetAttribute(nameof(obliqueHole.IsFromObliquePlane), obliqueHole.IsFromObliquePlane.ToString());
                    obliqueHoleNode.SetAttribute(nameof(obliqueHole.DepthLeave), obliqueHole.DepthLeave.ToString());
                    obliqueHoleNode.SetAttribute(nameof(obliqueHole.ToolNo), obliqueHole.ToolNo.ToString());
                    machinesNode.AppendChild(obliqueHoleNode);
                }
                //--------16.钥匙孔--------
                foreach (var doorKeyHole in panel.DoorKeyHoles)
                {
                    var doorKeyHoleNode = document.CreateElement("Machining");
                    doorKeyHoleNode.SetAttribute("ID", doorKeyHole.GuIdCode.ToString());
                    // Key holes use Type 1007 and are the last parameter-driven item written
                    // before the contour.
                    doorKeyHoleNode.SetAttribute("Type", "1007");
                    doorKeyHoleNode.SetAttribute("IsGenCode", doorKeyHole.IsUnprocessed ? "0" : "2");
                    SetXmlFaceInfomation(doorKeyHoleNode, doorKeyHole.OperatePlane);

                    //钥匙孔参数信息
                    var doorKeyHoleParamXmlNode = GetDoorKeyHoleParamXmlElementFromParam(document, doorKeyHole.ParamObj);
                    doorKeyHoleNode.AppendChild(doorKeyHoleParamXmlNode);

                    machinesNode.AppendChild(doorKeyHoleNode);
                }

                //-------19.外形----------
                var grooveNode2 = document.CreateElement("Machining");
                // The contour is always the last Machining element of the panel, with fixed ID "0"
                // and Type 3. Face is written as the literal "5" instead of going through
                // SetXmlFaceInfomation.
                grooveNode2.SetAttribute("ID", "0");
                grooveNode2.SetAttribute("Type", "3");
                grooveNode2.SetAttribute("Face", "5");
                // The contour starts at vertex 0 plus the offset. panel.Vertexes must be
                // non-empty, which the bounding-box step above already requires.
                grooveNode2.SetAttribute("X", (panel.Vertexes[0].Position.X + pointOffset.X).ToString("0.00"));
                grooveNode2.SetAttribute("Y", (panel.Vertexes[0].Position.Y + pointOffset.Y).ToString("0.00"));
                grooveNode2.SetAttribute("GrooveType", "0");
                // IsClosed is written as the literal "false" and GrooveType as "0", whatever the
                // contour's shape.
                grooveNode2.SetAttribute("IsClosed", "false");
                var linesNode1 = document.CreateElement("Lines");
                // Line angles use the same bulge formula as the millings above. Rounding to whole
                // degrees absorbs the precision lost on arcs.
                for (var i = 1; i < panel.Vertexes.Count; i++)
                {
                    var lineNode = document.CreateElement("Line");
                    lineNode.SetAttribute("LineID", i.ToString());
                    lineNode.SetAttribute("EndX", (panel.Vertexes[i].Position.X + pointOffset.X).ToString("0.00"));
                    lineNode.SetAttribute("EndY", (panel.Vertexes[i].Position.Y + pointOffset.Y).ToString("0.00"));
                    // Example: a vertex with bulge -0.4142, about -tan(22.5°), gives
                    // -atan(-0.4142)·4·57.2958, which is about 90. The result is written as
                    // "90.00".
                    lineNode.SetAttribute("Angle", Math.Round(-Math.Atan((panel.Vertexes[i - 1]).Bulge) * 4 * (180 / Math.PI), 0).ToString("0.00"));
                    //------------(由于弧线存在损失精度，最后角度需要做模糊处理)
                    linesNode1.AppendChild(lineNode);
                }
                // The contour is closed off and added to Machines, and Machines is then appended
                // to the panel after EdgeGroup.
                grooveNode2.AppendChild(linesNode1);
                machinesNode.AppendChild(grooveNode2);
                panelNode.AppendChild(machinesNode);

                //6.排序
                panelNode.AppendChild(GetMachineSortXMLFParam(document, panel));
                // The sort element from GetMachineSortXMLFParam is the panel's last child. The
                // panel is added to Panels only after all its children are built, so the output
                // keeps the input list order.
                panelsNode.AppendChild(panelNode);
            }

            // The tree is joined from the inside out only after the loop. rootNode becomes the
            // document's single root element.
            cabinet.AppendChild(panelsNode);
            cabinets.AppendChild(cabinet);
            rootNode.AppendChild(cabinets);
            document.AppendChild(rootNode);

            try
            {
                // The target directory is created first so that the StreamWriter does not fail on
                // a missing folder.
                FileHelper.CreateDirectory(FileHelper.GetFileDirByPath(filePath));
                // The file is overwritten rather than appended to, and is written as UTF-8 without
                // a byte order mark.
                using (var sw = new StreamWriter(filePath, false, new UTF8Encoding(false)))
                {
                    // Saving through the StreamWriter means the UTF-8 encoding set above decides
                    // the bytes written.
                    document.Save(sw);
                }
                // This line runs only after the using block has disposed the writer. Errors from
                // flushing the last buffered data are therefore caught too and leave result false.
                result = true;
            }
            catch (Exception ex)
            {
                // Only the message is logged. The caller learns of the failure solely through the
                // false return value.
                Log.Error(ex.Message);
            }

            // The return value reports only whether the save step completed. Errors raised while
            // building the tree propagate as exceptions instead.
            return result;
        }
        #endregion
    }
}
