/*
 * Serialises a list of panels and all their machining operations into one XML document, then
 * writes it to a file. WriteObledexXml builds the nesting Root, Cabinets, a single Cabinet and
 * Panels. For each panel it adds size and grain attributes, an optional DXF vertex list, an
 * EdgeGroup, a Machines element and a trailing sort element from GetMachineSortXMLFParam. Most
 * coordinates are shifted by a per-panel offset chosen from the quadrant of the outline centre,
 * and per-type parameter children come from the Get...ParamXmlElementFromParam helpers it calls.
 * Only the save step is guarded: it returns true when the file is written and false after logging
 * a save failure.
 */
using netCore;
using netCore.Model;
using netCore.ParamHelper;
using netCore.RotatePanel;
using netDxf;
using netDxf.Entities;
using netDxf.Header;
using netDxf.Tables;
using netHoleModel;
using netModel.netG;
using netModel.netHole;
using netModel.netHole.BasePanelHoleSlot;
using netToolLib;
using NceCrcHelper;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Obledex.Phoenix.LogService;
namespace netHole.OrderHelper
{
    public partial class COrderHelper
    {
		/// <summary>
		/// The whole document is built in memory before the file system is touched, so an exception
		/// while building leaves the method uncaught and no file is written. Such exceptions
		/// include an empty Vertexes list or an ObjCollection item whose ObjectType does not match
		/// its class. An empty panels list still writes a file with an empty Panels element and
		/// returns true.
		/// </summary>
		public static bool WriteObledexXml(string filePath, List<CBasePanel> panels, GlobalProcessParamUtil paramStation)
		{
			// Stays false unless directory creation and Save both complete; it is the only value
			// returned.
			bool result = false;
			XmlDocument xmlDocument = new XmlDocument();
			// Name and ContentType on the root are fixed strings and do not depend on the panels
			// or the station parameters.
			XmlElement rootElement = xmlDocument.CreateElement("Root");
			rootElement.SetAttribute("Name", "OBLEDEX");
			rootElement.SetAttribute("ContentType", "Cabinets");
			// Every panel goes into this one Cabinet element. These three container elements are
			// only linked into the tree after the panel loop has finished.
			XmlElement cabinetsElement = xmlDocument.CreateElement("Cabinets");
			XmlElement cabinetElement = xmlDocument.CreateElement("Cabinet");
			XmlElement panelsElement = xmlDocument.CreateElement("Panels");
			// Panels are written in list order, one Panel element each; the using block disposes
			// the enumerator when the loop ends.
			using (List<CBasePanel>.Enumerator enumerator = panels.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					CBasePanel panel = enumerator.Current;
					XmlElement panelElement = xmlDocument.CreateElement("Panel");
					panelElement.SetAttribute("Id", panel.PID);
					panelElement.SetAttribute("Name", panel.Name);
					// -1 is what gets written when DoublePanelExportType is none of 0, 1 or 2.
					int doublePanelModeType = -1;
					// Mode 0 applies one station-wide value to every panel, mode 1 uses each
					// panel's own value, and mode 2 maps the panel's value through CommonHelper
					// using the station parameters.
					if (paramStation.DoublePanelExportType == 0)
					{
						doublePanelModeType = paramStation.DoublePanelModeType;
					}
					else if (paramStation.DoublePanelExportType == 1)
					{
						doublePanelModeType = panel.DoublePanelModeType;
					}
					else if (paramStation.DoublePanelExportType == 2)
					{
						doublePanelModeType = CommonHelper.GetDoublePanelMachingType(panel.DoublePanelModeType, paramStation);
					}
					panelElement.SetAttribute("DoublePanelModeType", doublePanelModeType.ToString());
					// Sizes are written as absolute values with two decimals, so a stored -600
					// becomes 600.00. Formatting with ToString and a pattern follows the current
					// culture's decimal separator.
					panelElement.SetAttribute("Width", Math.Abs(panel.Width).ToString("0.00"));
					panelElement.SetAttribute("Length", Math.Abs(panel.Length).ToString("0.00"));
					panelElement.SetAttribute("Thickness", Math.Abs(panel.Thickness).ToString("0.00"));
					// GrainTypeFlags has several names for one value, so H and V are written by the
					// names the ObleDex reader compares with.
					panelElement.SetAttribute("Grain", panel.Grain == GrainTypeFlags.H ? "H" : panel.Grain == GrainTypeFlags.V ? "V" : panel.Grain.ToString());
					// HasSetSort and DxfPanel3D use bool.ToString and come out as True or False,
					// unlike the lower-cased Pocket and IsClosed values of millings.
					panelElement.SetAttribute("HasSetSort", panel.HasSetSort.ToString());
					panelElement.SetAttribute("DxfPanel3D", panel.DxfPanel3D.ToString());
					// The vertex list is written only for 3D DXF panels whose polyline data is
					// present. Its coordinates are the raw DXF positions, without the quadrant
					// offset computed below.
					if (panel.DxfPanel3D && panel.DxfInfoForPanel3D != null && panel.DxfInfoForPanel3D.DxfLwPolyline != null)
					{
						XmlElement vertexListElement = xmlDocument.CreateElement("DxfLineVertexList");
						// CloseDirection is written with its default ToString, not as a number
						// with a fixed format.
						vertexListElement.SetAttribute("CloseDirection", panel.DxfInfoForPanel3D.DxfPanelPointCloseDirection.ToString());
						foreach (LwPolylineVertex lwPolylineVertex in panel.DxfInfoForPanel3D.DxfLwPolyline)
						{
							XmlElement vertexElement = xmlDocument.CreateElement("DxfLineVertex");
							vertexElement.SetAttribute("X", lwPolylineVertex.Position.X.ToString("0.00"));
							vertexElement.SetAttribute("Y", lwPolylineVertex.Position.Y.ToString("0.00"));
							// B carries the DXF bulge of the vertex, rounded to two decimals; here
							// it is not converted to an angle as it is for millings and the
							// outline.
							vertexElement.SetAttribute("B", lwPolylineVertex.Bulge.ToString("0.00"));
							vertexListElement.AppendChild(vertexElement);
						}
						panelElement.AppendChild(vertexListElement);
					}
					// quadrantOffset is the quadrant offset; outlineCenter is the outline centre used to
					// choose it.
					Vector3 quadrantOffset = new Vector3(0.0);
					Vector2 outlineCenter = new Vector2(0.0);
					// Bounds come from panel.Vertexes, which must hold at least one vertex. Min
					// and Max throw InvalidOperationException on an empty sequence, and that
					// happens outside the try.
					double minX = Enumerable.Min<LwPolylineVertex>(panel.Vertexes, (LwPolylineVertex v) => v.Position.X);
					double maxX = Enumerable.Max<LwPolylineVertex>(panel.Vertexes, (LwPolylineVertex v) => v.Position.X);
					double minY = Enumerable.Min<LwPolylineVertex>(panel.Vertexes, (LwPolylineVertex v) => v.Position.Y);
					double maxY = Enumerable.Max<LwPolylineVertex>(panel.Vertexes, (LwPolylineVertex v) => v.Position.Y);
					// Example: vertices spanning X from -600 to 0 and Y from 0 to 400 give a
					// centre of (-300, 200).
					outlineCenter.X = (minX + maxX) / 2.0;
					outlineCenter.Y = (minY + maxY) / 2.0;
					// A centre lying on an axis, with X or Y exactly 0, matches none of the
					// branches and stays First, which leaves the offset at zero.
					Quadrant quadrant = Quadrant.First;
					if (outlineCenter.X < 0.0 && outlineCenter.Y > 0.0)
					{
						quadrant = Quadrant.Second;
					}
					else if (outlineCenter.X < 0.0 && outlineCenter.Y < 0.0)
					{
						// Continuing the idea, a centre of (-300, -200) is Third, and a centre of
						// (300, -200) is Fourth.
						quadrant = Quadrant.Third;
					}
					else if (outlineCenter.X > 0.0 && outlineCenter.Y < 0.0)
					{
						quadrant = Quadrant.Fourth;
					}
					// In the example, Second adds panel.Length to X, so with Length 600 an X of
					// -600 is written as 0.00 and 0 as 600.00, while Y is unchanged. The shifted
					// outline only lands exactly on the positive axes when Length and Width equal
					// the X and Y extents.
					if (quadrant == Quadrant.Second)
					{
						quadrantOffset.X = panel.Length;
					}
					else if (quadrant == Quadrant.Third)
					{
						// Third shifts both axes; Fourth shifts only Y by panel.Width. The
						// offset's Z is never assigned and stays 0.
						quadrantOffset.X = panel.Length;
						quadrantOffset.Y = panel.Width;
					}
					else if (quadrant == Quadrant.Fourth)
					{
						quadrantOffset.Y = panel.Width;
					}
					// Faces 1 to 4 take the comma-separated EdgeFBLR values at indexes 1, 0, 3 and
					// 2. For example, "1,2,3,4" gives Face 1 = 2, Face 2 = 1, Face 3 = 4 and Face
					// 4 = 3. The values are copied as text and never parsed.
					XmlElement edgeGroupElement = xmlDocument.CreateElement("EdgeGroup");
					List<Tuple<int, string>> edgeThicknesses = new List<Tuple<int, string>>();
					if (panel.EdgeFBLR.Length > 0)
					{
						string[] edgeParts = panel.EdgeFBLR.Split(new char[]
						{
						','
						});
						// A non-empty EdgeFBLR that does not split into exactly four parts adds
						// nothing, so the EdgeGroup is written with no Edge children.
						if (edgeParts.Length == 4)
						{
							edgeThicknesses.Add(new Tuple<int, string>(1, edgeParts[1]));
							edgeThicknesses.Add(new Tuple<int, string>(2, edgeParts[0]));
							edgeThicknesses.Add(new Tuple<int, string>(3, edgeParts[3]));
							edgeThicknesses.Add(new Tuple<int, string>(4, edgeParts[2]));
						}
					}
					else
					{
						// An empty EdgeFBLR writes thickness 0 for all four faces.
						edgeThicknesses.Add(new Tuple<int, string>(1, "0"));
						edgeThicknesses.Add(new Tuple<int, string>(2, "0"));
						edgeThicknesses.Add(new Tuple<int, string>(3, "0"));
						edgeThicknesses.Add(new Tuple<int, string>(4, "0"));
					}
					// If any value from RotateCommon.GetFacesNoGap is false, Is4Sides is false and
					// the panel gets IsAccurate 1. When every value is true, or there are no
					// values, Is4Sides is true and IsAccurate is 0.
					if (Enumerable.Contains(RotateCommon.GetFacesNoGap(panel).Values, false))
					{
						edgeGroupElement.SetAttribute("Is4Sides", "false");
						panelElement.SetAttribute("IsAccurate", "1");
					}
					else
					{
						edgeGroupElement.SetAttribute("Is4Sides", "true");
						panelElement.SetAttribute("IsAccurate", "0");
					}
					// Edges keep the order in which they were added, faces 1 to 4.
					for (int i = 0; i < edgeThicknesses.Count; i++)
					{
						XmlElement edgeElement = xmlDocument.CreateElement("Edge");
						edgeElement.SetAttribute("Face", edgeThicknesses[i].Item1.ToString());
						edgeElement.SetAttribute("Thickness", edgeThicknesses[i].Item2);
						edgeGroupElement.AppendChild(edgeElement);
					}
					panelElement.AppendChild(edgeGroupElement);
					// Machining elements are added to Machines in a fixed order: holes, slots,
					// millings, lamellos, locks, ObjCollection items, door handles, hinges,
					// gemels, oblique slots, oblique holes, key holes, and finally the panel
					// outline.
					XmlElement machinesElement = xmlDocument.CreateElement("Machines");
					foreach (CBaseHole baseHole in panel.Holes)
					{
						// The offset is added to the full 3D centre; since its Z is 0, only X and
						// Y actually move.
						Vector3 point = baseHole.CenterPoint + quadrantOffset;
						XmlElement holeElement = xmlDocument.CreateElement("Machining");
						// ID is the operation's GuIdCode as text, so each Machining element can be
						// matched back to its source object.
						holeElement.SetAttribute("ID", baseHole.GuIdCode.ToString());
						// Front and Back holes get Type 2 and no Z attribute; a hole on any other
						// plane gets Type 1 and carries the shifted Z.
						if (baseHole.OperatePlane == OperatePlaneFlags.Front || baseHole.OperatePlane == OperatePlaneFlags.Back)
						{
							holeElement.SetAttribute("Type", "2");
						}
						else
						{
							holeElement.SetAttribute("Type", "1");
							holeElement.SetAttribute("Z", point.Z.ToString("0.00"));
						}
						// IsGenCode is 0 for unprocessed operations and 2 otherwise. Every
						// Machining element below follows the same rule except the outline, which
						// has no IsGenCode.
						holeElement.SetAttribute("IsGenCode", baseHole.IsUnprocessed ? "0" : "2");
						// Face information is delegated to SetXmlFaceInfomation from the operate
						// plane for every Machining element except the outline, which writes Face
						// directly.
						SetXmlFaceInfomation(holeElement, baseHole.OperatePlane);
						holeElement.SetAttribute("X", point.X.ToString("0.00"));
						holeElement.SetAttribute("Y", point.Y.ToString("0.00"));
						holeElement.SetAttribute("Depth", baseHole.Depth.ToString("0.00"));
						holeElement.SetAttribute("Diameter", baseHole.Diameter.ToString("0.00"));
						// Without a set tool, ToolNo is written as an empty attribute rather than
						// being left out.
						holeElement.SetAttribute("ToolNo", baseHole.IsSetTool ? baseHole.ToolNo : "");
						holeElement.SetAttribute("IsLamelloRelated", baseHole.IsLamelloRelated.ToString());
						holeElement.SetAttribute("RelatedId", baseHole.RelatedId);
						holeElement.SetAttribute("ParentMainGuIdCode", baseHole.ParentMainGuIdCode);
						holeElement.SetAttribute("IsImportWoodenPin", baseHole.IsImportWoodenPin.ToString());

						holeElement.SetAttribute("IsZMiddle", baseHole.IsZMiddle.ToString());
						// AnchorFace goes through SetXmlCustomerFaceInfomation with its attribute
						// name passed in, the same helper used for ObliqueFace further down.
						SetXmlCustomerFaceInfomation(holeElement, "AnchorFace", baseHole.AnchorFace);
						holeElement.SetAttribute("IsHypotenuseCustomize", baseHole.IsHypotenuseCustomize.ToString());
						// The hypotenuse vector components are only written when
						// IsHypotenuseCustomize is true; otherwise only the flag appears.
						if (baseHole.IsHypotenuseCustomize)
						{
							holeElement.SetAttribute("HypotenuseVectorX", baseHole.HypotenuseVector.X.ToString("0.00"));
							holeElement.SetAttribute("HypotenuseVectorY", baseHole.HypotenuseVector.Y.ToString("0.00"));
						}
						// This attribute and the two speed attributes are left out when their
						// value is zero or negative, so a reader sees no attribute at all rather
						// than 0.
						if (baseHole.ForwardOrBackwardMilling > 0)
						{
							holeElement.SetAttribute("ForwardOrBackwardMilling", baseHole.ForwardOrBackwardMilling.ToString());
						}
						if (baseHole.ProcessingSpeed > 0.0)
						{
							holeElement.SetAttribute("ProcessingSpeed", baseHole.ProcessingSpeed.ToString());
						}
						if (baseHole.DownSpeed > 0.0)
						{
							holeElement.SetAttribute("DownSpeed", baseHole.DownSpeed.ToString());
						}
						holeElement.SetAttribute("LabelName", baseHole.LabelName);
						holeElement.SetAttribute("LabelBaseDir", baseHole.LabelBaseDir);
						// RAngle uses two decimals, while LabelIndex uses its default text form.
						holeElement.SetAttribute("RAngle", baseHole.RAngle.ToString("0.00"));
						holeElement.SetAttribute("LabelIndex", baseHole.LabelIndex.ToString());
						machinesElement.AppendChild(holeElement);
					}
					foreach (CBaseSlot baseSlot in panel.Slots)
					{
						// Start and end get the same offset; unlike holes, slots always write Z
						// and EndZ whatever their plane.
						Vector3 startPoint = baseSlot.StartPoint + quadrantOffset;
						Vector3 endPoint = baseSlot.EndPoint + quadrantOffset;
						XmlElement slotElement = xmlDocument.CreateElement("Machining");
						slotElement.SetAttribute("ID", baseSlot.GuIdCode.ToString());
						// Every slot is Type 4 regardless of its plane.
						slotElement.SetAttribute("Type", "4");
						slotElement.SetAttribute("IsGenCode", baseSlot.IsUnprocessed ? "0" : "2");
						SetXmlFaceInfomation(slotElement, baseSlot.OperatePlane);
						// For slots, ObliqueFace is only written when it is non-zero, whereas
						// lamellos and oblique holes below always pass it on.
						if (baseSlot.ObliqueFace != 0)
						{
							SetXmlCustomerFaceInfomation(slotElement, "ObliqueFace", baseSlot.ObliqueFace);
						}
						// Without a ParamObj, the slot gets neither the parameter child nor the
						// ChangeableFactor, SlotLen, IsDistanceMiddle and DepthLeave attributes.
						if (baseSlot.ParamObj != null)
						{
							// The slot's ParentGuIdCode is passed along with its parameters to
							// build the child element.
							XmlElement slotParamXmlElementFromParam = GetSlotParamXmlElementFromParam(xmlDocument, baseSlot.ParamObj, baseSlot.ParentGuIdCode);
							slotElement.AppendChild(slotParamXmlElementFromParam);
							slotElement.SetAttribute("ChangeableFactor", baseSlot.ParamObj.ChangeableFactor.ToString());
							slotElement.SetAttribute("SlotLen", baseSlot.ParamObj.SlotLen.ToString());
							slotElement.SetAttribute("IsDistanceMiddle", baseSlot.ParamObj.IsDistanceMiddle.ToString());
							slotElement.SetAttribute("DepthLeave", baseSlot.ParamObj.DepthLeave.ToString());
						}
						slotElement.SetAttribute("X", startPoint.X.ToString("0.00"));
						slotElement.SetAttribute("Y", startPoint.Y.ToString("0.00"));
						slotElement.SetAttribute("Z", startPoint.Z.ToString("0.00"));
						slotElement.SetAttribute("Depth", baseSlot.Depth.ToString("0.00"));
						slotElement.SetAttribute("Width", baseSlot.Width.ToString("0.00"));
						slotElement.SetAttribute("EndX", endPoint.X.ToString("0.00"));
						slotElement.SetAttribute("EndY", endPoint.Y.ToString("0.00"));
						slotElement.SetAttribute("EndZ", endPoint.Z.ToString("0.00"));
						// CornerRadius is only written above 0.1, so a radius of 0.05 is dropped
						// entirely.
						if (baseSlot.CornerRadius > 0.1)
						{
							slotElement.SetAttribute("CornerRadius", baseSlot.CornerRadius.ToString("0.00"));
						}
						if (baseSlot.ForwardOrBackwardMilling > 0)
						{
							slotElement.SetAttribute("ForwardOrBackwardMilling", baseSlot.ForwardOrBackwardMilling.ToString());
						}
						slotElement.SetAttribute("ToolNo", baseSlot.ToolNo);
						machinesElement.AppendChild(slotElement);
					}
					// Each milling needs at least one vertex, because Vertexes[0] is read as the
					// start point.
					foreach (CBaseMilling baseMilling in panel.Millings)
					{
						XmlElement millingElement = xmlDocument.CreateElement("Machining");
						millingElement.SetAttribute("ID", baseMilling.GuIdCode.ToString());
						millingElement.SetAttribute("Type", "3");
						millingElement.SetAttribute("IsGenCode", baseMilling.IsUnprocessed ? "0" : "2");
						SetXmlFaceInfomation(millingElement, baseMilling.OperatePlane);
						// PocketRadius is omitted unless it is positive.
						if (baseMilling.PocketRadius > 0.0)
						{
							millingElement.SetAttribute("PocketRadius", baseMilling.PocketRadius.ToString("0.00"));
						}
						// Pocket and IsClosed are lower-cased, giving true or false instead of
						// True or False.
						millingElement.SetAttribute("Pocket", baseMilling.Pocket.ToString().ToLower());
						millingElement.SetAttribute("IsClosed", baseMilling.IsClosed.ToString().ToLower());
						// The start point gets only the X and Y offset and has no Z attribute.
						millingElement.SetAttribute("X", (baseMilling.Vertexes[0].Position.X + quadrantOffset.X).ToString("0.00"));
						millingElement.SetAttribute("Y", (baseMilling.Vertexes[0].Position.Y + quadrantOffset.Y).ToString("0.00"));
						millingElement.SetAttribute("Depth", baseMilling.Depth.ToString("0.00"));
						millingElement.SetAttribute("Width", baseMilling.Width.ToString("0.00"));
						millingElement.SetAttribute("ToolNo", baseMilling.ToolNo);
						millingElement.SetAttribute("ToolNoClearEdge", baseMilling.ToolNoClearEdge);
						millingElement.SetAttribute("FinishCutToolNo", baseMilling.FinishCutToolNo);
						// Any ToolOffset other than Left or Right is written as Middle.
						if (baseMilling.ToolOffset == ToolOffset.Left)
						{
							millingElement.SetAttribute("ToolOffset", "Left");
						}
						else if (baseMilling.ToolOffset == ToolOffset.Right)
						{
							millingElement.SetAttribute("ToolOffset", "Right");
						}
						else
						{
							millingElement.SetAttribute("ToolOffset", "Middle");
						}
						// IsRouteLine is only added, and then always as true, when VertexesType is
						// positive.
						if (baseMilling.VertexesType > 0)
						{
							millingElement.SetAttribute("IsRouteLine", "true");
						}
						millingElement.SetAttribute("ClosedPocketNCMode", baseMilling.ClosedPocketNCMode.ToString());
						XmlElement linesElement = xmlDocument.CreateElement("Lines");
						// Line j runs from vertex j-1 to vertex j, so n vertices give n-1 Line
						// elements with LineID 1 to n-1. A single vertex gives an empty Lines
						// element.
						for (int j = 1; j < baseMilling.Vertexes.Count; j++)
						{
							XmlElement lineElement = xmlDocument.CreateElement("Line");
							lineElement.SetAttribute("LineID", j.ToString());
							lineElement.SetAttribute("EndX", (baseMilling.Vertexes[j].Position.X + quadrantOffset.X).ToString("0.00"));
							lineElement.SetAttribute("EndY", (baseMilling.Vertexes[j].Position.Y + quadrantOffset.Y).ToString("0.00"));
							// The bulge of the segment's start vertex becomes an angle in degrees
							// as -4·atan(bulge), rounded to a whole number. For example, bulge 1
							// gives atan 45°, times 4 is 180, written as -180.00, while bulge 0 is
							// a straight segment with angle 0.
							lineElement.SetAttribute("Angle", Math.Round(-Math.Atan(baseMilling.Vertexes[j - 1].Bulge) * 4.0 * MathHelper.RadToDeg, 0).ToString("0.00"));
							linesElement.AppendChild(lineElement);
						}
						millingElement.SetAttribute("FromParamType", baseMilling.FromParamType.ToString());
						// FromParamType 1 writes the MillingParam values and 5 writes the
						// SideRCornerParam values; any other type writes only the vertex path.
						// These parameter values use default ToString, so they keep full precision
						// instead of two decimals.
						if (baseMilling.FromParamType == 1)
						{
							millingElement.SetAttribute("MachineId", baseMilling.MillingParam.MachineId);
							millingElement.SetAttribute("SubParamCurFace", baseMilling.MillingParam.CurFace.ToString());
							millingElement.SetAttribute("SubParamArrowFace", baseMilling.MillingParam.ArrowFace.ToString());
							millingElement.SetAttribute("SubParamDirection", baseMilling.MillingParam.Direction.ToString());
							millingElement.SetAttribute("SubParamAngle", baseMilling.MillingParam.Angle.ToString());
							millingElement.SetAttribute("SubParamDepth", baseMilling.MillingParam.Depth.ToString());
							millingElement.SetAttribute("SubParamCurFace", baseMilling.MillingParam.CurFace.ToString());
							millingElement.SetAttribute("SubParamIsProcess", baseMilling.MillingParam.IsProcess.ToString());
							millingElement.SetAttribute("SubParamLength", baseMilling.MillingParam.Length.ToString());
							millingElement.SetAttribute("SubParamPocketMillingType", baseMilling.MillingParam.PocketMillingType.ToString());
							millingElement.SetAttribute("SubParamRadius", baseMilling.MillingParam.Radius.ToString());
							millingElement.SetAttribute("SubParamSetToolNum", baseMilling.MillingParam.SetToolNum);
							millingElement.SetAttribute("SubParamProcessingSpeed", baseMilling.MillingParam.ProcessingSpeed.ToString());
							millingElement.SetAttribute("SubParamDownSpeed", baseMilling.MillingParam.DownSpeed.ToString());
							millingElement.SetAttribute("SubParamToolNoClearEdge", baseMilling.MillingParam.ToolNoClearEdge);
							millingElement.SetAttribute("SubParamWidth", baseMilling.MillingParam.Width.ToString());
							millingElement.SetAttribute("SubParamXCoor", baseMilling.MillingParam.XCoor.ToString());
							millingElement.SetAttribute("SubParamYCoor", baseMilling.MillingParam.YCoor.ToString());
							// SideOffset and ZCoor are written without the SubParam prefix that
							// the neighbouring values carry.
							millingElement.SetAttribute("SideOffset", baseMilling.MillingParam.SideOffset.ToString());
							millingElement.SetAttribute("ZCoor", baseMilling.MillingParam.ZCoor.ToString());
							if (baseMilling.MillingParam.ForwardOrBackwardMilling > 0)
							{
								millingElement.SetAttribute("ForwardOrBackwardMilling", baseMilling.MillingParam.ForwardOrBackwardMilling.ToString());
							}
							millingElement.SetAttribute("IsDistanceMiddle", baseMilling.MillingParam.IsDistanceMiddle.ToString());
							millingElement.SetAttribute("IsInnerCraftEnable", baseMilling.MillingParam.IsInnerCraftEnable.ToString());
							millingElement.SetAttribute("InnerDepth", baseMilling.MillingParam.InnerDepth.ToString());
							millingElement.SetAttribute("InnerHeight", baseMilling.MillingParam.InnerHeight.ToString());
							millingElement.SetAttribute("MachiningSpeed", baseMilling.MillingParam.MachiningSpeed.ToString());
							millingElement.SetAttribute("InnerCraftToolNo", baseMilling.MillingParam.InnerCraftToolNo.ToString());
							millingElement.SetAttribute("IsSinglySet", baseMilling.MillingParam.IsSinglySet.ToString());
							millingElement.SetAttribute("Radius1", baseMilling.MillingParam.Radius1.ToString());
							millingElement.SetAttribute("Radius2", baseMilling.MillingParam.Radius2.ToString());
							millingElement.SetAttribute("Radius3", baseMilling.MillingParam.Radius3.ToString());
							millingElement.SetAttribute("Radius4", baseMilling.MillingParam.Radius4.ToString());
							
							// The auto-line attributes are only written when AutoLine is set; with
							// no AutoLine, none of the six appear.
							if (baseMilling.MillingParam.AutoLine != null)
							{
								millingElement.SetAttribute("NeedAutoLine", baseMilling.MillingParam.AutoLine.NeedAutoLine.ToString());
								millingElement.SetAttribute("AutoLineDistance", baseMilling.MillingParam.AutoLine.AutoLineDistance.ToString());
								millingElement.SetAttribute("InLineAngle", baseMilling.MillingParam.AutoLine.InLineAngle.ToString());
								millingElement.SetAttribute("InLineLen", baseMilling.MillingParam.AutoLine.InLineLen.ToString());
								millingElement.SetAttribute("OutLineAngle", baseMilling.MillingParam.AutoLine.OutLineAngle.ToString());
								millingElement.SetAttribute("OutLineLen", baseMilling.MillingParam.AutoLine.OutLineLen.ToString());
							}
						}
						else
						{
							if (baseMilling.FromParamType == 5)
							{
								millingElement.SetAttribute("SubParamZDirDatumFace", baseMilling.SideRCornerParam.ZDirDatumFace.ToString());
								millingElement.SetAttribute("SubParamDirection", baseMilling.SideRCornerParam.Direction.ToString());
								millingElement.SetAttribute("SubParamRadius", baseMilling.SideRCornerParam.Radius.ToString());
								millingElement.SetAttribute("SubParamDepth", baseMilling.SideRCornerParam.Depth.ToString());
								millingElement.SetAttribute("SubParamCornerStyle", baseMilling.SideRCornerParam.CornerStyle.ToString());
								millingElement.SetAttribute("SubParamToolNo", baseMilling.SideRCornerParam.ToolNo.ToString());
								// Only X and Y of the side corner position get the quadrant
								// offset; Z is written as stored.
								millingElement.SetAttribute("SubParamPositionX", (baseMilling.SideRCornerParam.Position.X + quadrantOffset.X).ToString());
								millingElement.SetAttribute("SubParamPositionY", (baseMilling.SideRCornerParam.Position.Y + quadrantOffset.Y).ToString());
								millingElement.SetAttribute("SubParamPositionZ", baseMilling.SideRCornerParam.Position.Z.ToString());
								millingElement.SetAttribute("SubParamMillingDirction", baseMilling.SideRCornerParam.MillingDirction.ToString());
								millingElement.SetAttribute("SubParamIsProcess", baseMilling.SideRCornerParam.IsProcess.ToString());
							}
						}
						// Lines is attached even when it is empty, so every milling element has a
						// Lines child.
						millingElement.AppendChild(linesElement);
						machinesElement.AppendChild(millingElement);
					}
					foreach (CBaseLamello baseLamello in panel.Lamellos)
					{
						// The lamello centre is shifted in all three axes, in the same way as hole
						// centres.
						Vector3 lamelloCenter = baseLamello.CenterPoint + quadrantOffset;
						XmlElement lamelloElement = xmlDocument.CreateElement("Machining");
						lamelloElement.SetAttribute("ID", baseLamello.GuIdCode.ToString());
						lamelloElement.SetAttribute("Type", "1002");
						lamelloElement.SetAttribute("IsGenCode", baseLamello.IsUnprocessed ? "0" : "2");
						SetXmlFaceInfomation(lamelloElement, baseLamello.OperatePlane);
						SetXmlCustomerFaceInfomation(lamelloElement, "ObliqueFace", baseLamello.ObliqueFace);
						lamelloElement.SetAttribute("X", lamelloCenter.X.ToString("0.00"));
						lamelloElement.SetAttribute("Y", lamelloCenter.Y.ToString("0.00"));
						lamelloElement.SetAttribute("Z", lamelloCenter.Z.ToString("0.00"));
						// The lamello's Depth is written under the name MaxDepth.
						lamelloElement.SetAttribute("MaxDepth", baseLamello.Depth.ToString("0.00"));
						lamelloElement.SetAttribute("Length", baseLamello.Length.ToString("0.00"));
						lamelloElement.SetAttribute("Width", baseLamello.Width.ToString("0.00"));
						lamelloElement.SetAttribute("JumpingDistance", baseLamello.JumpingDistance.ToString("0.00"));
						// Any direction other than LamelloDirType.X is written as Y.
						lamelloElement.SetAttribute("Direction", (baseLamello.Direction == LamelloDirType.X) ? "X" : "Y");
						lamelloElement.SetAttribute("ToolNo", baseLamello.ToolNo);
						lamelloElement.SetAttribute("ObliqueSurfaceHeight", baseLamello.ObliqueSurfaceHeight.ToString("0.00"));
						

						lamelloElement.SetAttribute("ParentMainGuIdCode", baseLamello.ParentMainGuIdCode);
						// The parameter child is only added when ParamObj is set, and the helper
						// also receives the lamello's ParentGuIdCode.
						if (baseLamello.ParamObj != null)
						{
							XmlElement lamelloParamXmlElementFromParam = GetLamelloParamXmlElementFromParam(xmlDocument, baseLamello.ParamObj, baseLamello.ParentGuIdCode);
							lamelloElement.AppendChild(lamelloParamXmlElementFromParam);
						}
						machinesElement.AppendChild(lamelloElement);
					}
					foreach (CBaseLock baseLock in panel.Locks)
					{
						XmlElement lockElement = xmlDocument.CreateElement("Machining");
						lockElement.SetAttribute("ID", baseLock.GuIdCode.ToString());
						lockElement.SetAttribute("Type", "1001");
						lockElement.SetAttribute("IsGenCode", baseLock.IsUnprocessed ? "0" : "2");
						// Locks write X, Y and Z as a fixed -1 and get no quadrant offset; only
						// their ParamObj is serialised, into the child element.
						lockElement.SetAttribute("X", "-1");
						lockElement.SetAttribute("Y", "-1");
						lockElement.SetAttribute("Z", "-1");
						SetXmlFaceInfomation(lockElement, baseLock.OperatePlane);
						XmlElement lockParamXmlElementFromParam = GetLockParamXmlElementFromParam(xmlDocument, baseLock.ParamObj);
						lockElement.AppendChild(lockParamXmlElementFromParam);
						machinesElement.AppendChild(lockElement);
					}
					// Each item is written according to its ObjectType, and each kind gets its own
					// Type code; a type that matches none of the branches produces no element.
					// Each cast relies on ObjectType matching the object's class, and a mismatch
					// throws InvalidCastException outside the try.
					foreach (BaseCamObject baseCamObject in panel.ObjCollection)
					{
						if (baseCamObject.ObjectType == CamObjectType.SkeletalLine)
						{
							CBaseSkeletalLine cbaseSkeletalLine = (CBaseSkeletalLine)baseCamObject;
							XmlElement skeletalLineElement = xmlDocument.CreateElement("Machining");
							skeletalLineElement.SetAttribute("ID", cbaseSkeletalLine.GuIdCode.ToString());
							skeletalLineElement.SetAttribute("Type", "1015");
							skeletalLineElement.SetAttribute("IsGenCode", cbaseSkeletalLine.IsUnprocessed ? "0" : "2");
							SetXmlFaceInfomation(skeletalLineElement, cbaseSkeletalLine.OperatePlane);
							// ObjCollection kinds share one pattern: fixed Type, IsGenCode, face
							// information, and one parameter child built from ParamObj.
							XmlElement skeletalProcessingParamXmlElementFromParam = GetSkeletalProcessingParamXmlElementFromParam(xmlDocument, cbaseSkeletalLine.ParamObj);
							skeletalLineElement.AppendChild(skeletalProcessingParamXmlElementFromParam);
							machinesElement.AppendChild(skeletalLineElement);
						}
						else
						{
							if (baseCamObject.ObjectType == CamObjectType.SkeletonDoorBoardT)
							{
								CBaseSkeletonDoorBoardT cbaseSkeletonDoorBoardT = (CBaseSkeletonDoorBoardT)baseCamObject;
								XmlElement skeletonDoorBoardTElement = xmlDocument.CreateElement("Machining");
								skeletonDoorBoardTElement.SetAttribute("ID", cbaseSkeletonDoorBoardT.GuIdCode.ToString());
								skeletonDoorBoardTElement.SetAttribute("Type", "1022");
								skeletonDoorBoardTElement.SetAttribute("IsGenCode", cbaseSkeletonDoorBoardT.IsUnprocessed ? "0" : "2");
								SetXmlFaceInfomation(skeletonDoorBoardTElement, cbaseSkeletonDoorBoardT.OperatePlane);
								XmlElement skeletonDoorBoardTParamXmlElementFromParam = GetSkeletonDoorBoardTParamXmlElementFromParam(xmlDocument, cbaseSkeletonDoorBoardT.ParamObj);
								skeletonDoorBoardTElement.AppendChild(skeletonDoorBoardTParamXmlElementFromParam);
								machinesElement.AppendChild(skeletonDoorBoardTElement);
							}
							else
							{
								if (baseCamObject.ObjectType == CamObjectType.SkeletonDoorBoardL)
								{
									CBaseSkeletonDoorBoardL cbaseSkeletonDoorBoardL = (CBaseSkeletonDoorBoardL)baseCamObject;
									XmlElement skeletonDoorBoardLElement = xmlDocument.CreateElement("Machining");
									skeletonDoorBoardLElement.SetAttribute("ID", cbaseSkeletonDoorBoardL.GuIdCode.ToString());
									skeletonDoorBoardLElement.SetAttribute("Type", "1021");
									skeletonDoorBoardLElement.SetAttribute("IsGenCode", cbaseSkeletonDoorBoardL.IsUnprocessed ? "0" : "2");
									SetXmlFaceInfomation(skeletonDoorBoardLElement, cbaseSkeletonDoorBoardL.OperatePlane);
									// For this kind the parameter child comes from
									// ParamToSkeletalBoardL, not from a helper called without
									// qualification.
									XmlElement processingParamXmlElementFromParam = ParamToSkeletalBoardL.GetProcessingParamXmlElementFromParam(xmlDocument, cbaseSkeletonDoorBoardL.ParamObj);
									skeletonDoorBoardLElement.AppendChild(processingParamXmlElementFromParam);
									machinesElement.AppendChild(skeletonDoorBoardLElement);
								}
								else
								{
									if (baseCamObject.ObjectType == CamObjectType.DoorHole)
									{
										CBaseDoorHole cbaseDoorHole = (CBaseDoorHole)baseCamObject;
										XmlElement doorHoleElement = xmlDocument.CreateElement("Machining");
										doorHoleElement.SetAttribute("ID", cbaseDoorHole.GuIdCode.ToString());
										doorHoleElement.SetAttribute("Type", "1023");
										doorHoleElement.SetAttribute("IsGenCode", cbaseDoorHole.IsUnprocessed ? "0" : "2");
										SetXmlFaceInfomation(doorHoleElement, cbaseDoorHole.OperatePlane);
										XmlElement doorHoleParamXmlElementFromParam = GetDoorHoleParamXmlElementFromParam(xmlDocument, cbaseDoorHole.ParamObj);
										doorHoleElement.AppendChild(doorHoleParamXmlElementFromParam);
										machinesElement.AppendChild(doorHoleElement);
									}
									else
									{
										if (baseCamObject.ObjectType == CamObjectType.DoorHandle)
										{
											// A door handle found here gets Type 1003, the same
											// code as the handles from panel.DoorHandles below, so
											// a reader cannot tell which source an element came
											// from.
											CBaseDoorHandle cbaseDoorHandle = (CBaseDoorHandle)baseCamObject;
											XmlElement doorHandleElement = xmlDocument.CreateElement("Machining");
											doorHandleElement.SetAttribute("ID", cbaseDoorHandle.GuIdCode.ToString());
											doorHandleElement.SetAttribute("Type", "1003");
											doorHandleElement.SetAttribute("IsGenCode", cbaseDoorHandle.IsUnprocessed ? "0" : "2");
											SetXmlFaceInfomation(doorHandleElement, cbaseDoorHandle.OperatePlane);
											XmlElement doorHandleParamXmlElementFromParam = GetDoorHandleParamXmlElementFromParam(xmlDocument, cbaseDoorHandle.ParamObj);
											doorHandleElement.AppendChild(doorHandleParamXmlElementFromParam);
											machinesElement.AppendChild(doorHandleElement);
										}
										else
										{
											if (baseCamObject.ObjectType == CamObjectType.UniversalSlot)
											{
												CBaseUniversalSlot cbaseUniversalSlot = (CBaseUniversalSlot)baseCamObject;
												XmlElement universalSlotElement = xmlDocument.CreateElement("Machining");
												universalSlotElement.SetAttribute("ID", cbaseUniversalSlot.GuIdCode.ToString());
												universalSlotElement.SetAttribute("Type", "1013");
												universalSlotElement.SetAttribute("IsGenCode", cbaseUniversalSlot.IsUnprocessed ? "0" : "2");
												SetXmlFaceInfomation(universalSlotElement, cbaseUniversalSlot.OperatePlane);
												XmlElement universalSlotParamXmlElementFromParam = GetUniversalSlotParamXmlElementFromParam(xmlDocument, cbaseUniversalSlot.ParamObj);
												universalSlotElement.AppendChild(universalSlotParamXmlElementFromParam);
												machinesElement.AppendChild(universalSlotElement);
											}
											else
											{
												if (baseCamObject.ObjectType == CamObjectType.DoorStraightener)
												{
													CBaseDoorStraightener cbaseDoorStraightener = (CBaseDoorStraightener)baseCamObject;
													XmlElement doorStraightenerElement = xmlDocument.CreateElement("Machining");
													doorStraightenerElement.SetAttribute("ID", cbaseDoorStraightener.GuIdCode.ToString());
													doorStraightenerElement.SetAttribute("Type", "1008");
													doorStraightenerElement.SetAttribute("IsGenCode", cbaseDoorStraightener.IsUnprocessed ? "0" : "2");
													SetXmlFaceInfomation(doorStraightenerElement, cbaseDoorStraightener.OperatePlane);
													XmlElement doorStraightenerParamXmlElementFromParam = GetDoorStraightenerParamXmlElementFromParam(xmlDocument, cbaseDoorStraightener.ParamObj);
													doorStraightenerElement.AppendChild(doorStraightenerParamXmlElementFromParam);
													machinesElement.AppendChild(doorStraightenerElement);
												}
												else
												{
													if (baseCamObject.ObjectType == CamObjectType.DoorLock)
													{
														CBaseDoorLock cbaseDoorLock = (CBaseDoorLock)baseCamObject;
														XmlElement doorLockElement = xmlDocument.CreateElement("Machining");
														doorLockElement.SetAttribute("ID", cbaseDoorLock.GuIdCode.ToString());
														doorLockElement.SetAttribute("Type", "1009");
														doorLockElement.SetAttribute("IsGenCode", cbaseDoorLock.IsUnprocessed ? "0" : "2");
														SetXmlFaceInfomation(doorLockElement, cbaseDoorLock.OperatePlane);
														XmlElement doorLockParamXmlElementFromParam = GetDoorLockParamXmlElementFromParam(xmlDocument, cbaseDoorLock.ParamObj);
														doorLockElement.AppendChild(doorLockParamXmlElementFromParam);
														machinesElement.AppendChild(doorLockElement);
													}
													else
													{
														if (baseCamObject.ObjectType == CamObjectType.DoorCloser)
														{
															CBaseDoorCloser cbaseDoorCloser = (CBaseDoorCloser)baseCamObject;
															XmlElement doorCloserElement = xmlDocument.CreateElement("Machining");
															doorCloserElement.SetAttribute("ID", cbaseDoorCloser.GuIdCode.ToString());
															doorCloserElement.SetAttribute("Type", "1014");
															doorCloserElement.SetAttribute("IsGenCode", cbaseDoorCloser.IsUnprocessed ? "0" : "2");
															SetXmlFaceInfomation(doorCloserElement, cbaseDoorCloser.OperatePlane);
															XmlElement doorCloserParamXmlElementFromParam = GetDoorCloserParamXmlElementFromParam(xmlDocument, cbaseDoorCloser.ParamObj);
															doorCloserElement.AppendChild(doorCloserParamXmlElementFromParam);
															machinesElement.AppendChild(doorCloserElement);
														}
														else
														{
															if (baseCamObject.ObjectType == CamObjectType.HeavenEarthSide)
															{
																CBaseHeavenEarthSide cbaseHeavenEarthSide = (CBaseHeavenEarthSide)baseCamObject;
																XmlElement heavenEarthSideElement = xmlDocument.CreateElement("Machining");
																heavenEarthSideElement.SetAttribute("ID", cbaseHeavenEarthSide.GuIdCode.ToString());
																heavenEarthSideElement.SetAttribute("Type", "1010");
																heavenEarthSideElement.SetAttribute("IsGenCode", cbaseHeavenEarthSide.IsUnprocessed ? "0" : "2");
																SetXmlFaceInfomation(heavenEarthSideElement, cbaseHeavenEarthSide.OperatePlane);
																XmlElement heavenEarthSideParamXmlElementFromParam = GetHeavenEarthSideParamXmlElementFromParam(xmlDocument, cbaseHeavenEarthSide.ParamObj);
																heavenEarthSideElement.AppendChild(heavenEarthSideParamXmlElementFromParam);
																machinesElement.AppendChild(heavenEarthSideElement);
															}
															else
															{
																if (baseCamObject.ObjectType == CamObjectType.HeavenEarthUp)
																{
																	CBaseHeavenEarthUp cbaseHeavenEarthUp = (CBaseHeavenEarthUp)baseCamObject;
																	XmlElement heavenEarthUpElement = xmlDocument.CreateElement("Machining");
																	heavenEarthUpElement.SetAttribute("ID", cbaseHeavenEarthUp.GuIdCode.ToString());
																	heavenEarthUpElement.SetAttribute("Type", "1011");
																	heavenEarthUpElement.SetAttribute("IsGenCode", cbaseHeavenEarthUp.IsUnprocessed ? "0" : "2");
																	SetXmlFaceInfomation(heavenEarthUpElement, cbaseHeavenEarthUp.OperatePlane);
																	XmlElement heavenEarthUpParamXmlElementFromParam = GetHeavenEarthUpParamXmlElementFromParam(xmlDocument, cbaseHeavenEarthUp.ParamObj);
																	heavenEarthUpElement.AppendChild(heavenEarthUpParamXmlElementFromParam);
																	machinesElement.AppendChild(heavenEarthUpElement);
																}
																else
																{
																	if (baseCamObject.ObjectType == CamObjectType.WindowBlind)
																	{
																		CBaseWindowBlind cbaseWindowBlind = (CBaseWindowBlind)baseCamObject;
																		XmlElement windowBlindElement = xmlDocument.CreateElement("Machining");
																		windowBlindElement.SetAttribute("ID", cbaseWindowBlind.GuIdCode.ToString());
																		windowBlindElement.SetAttribute("Type", "1016");
																		windowBlindElement.SetAttribute("IsGenCode", cbaseWindowBlind.IsUnprocessed ? "0" : "2");
																		SetXmlFaceInfomation(windowBlindElement, cbaseWindowBlind.OperatePlane);
																		XmlElement windowBlindsParamXmlElementFromParam = GetWindowBlindsParamXmlElementFromParam(xmlDocument, cbaseWindowBlind.ParamObj);
																		windowBlindElement.AppendChild(windowBlindsParamXmlElementFromParam);
																		machinesElement.AppendChild(windowBlindElement);
																	}
																	else
																	{
																		if (baseCamObject.ObjectType == CamObjectType.WaistDowel)
																		{
																			CBaseWaistDowel cbaseWaistDowel = (CBaseWaistDowel)baseCamObject;
																			XmlElement waistDowelElement = xmlDocument.CreateElement("Machining");
																			waistDowelElement.SetAttribute("ID", cbaseWaistDowel.GuIdCode.ToString());
																			waistDowelElement.SetAttribute("Type", "1017");
																			waistDowelElement.SetAttribute("IsGenCode", cbaseWaistDowel.IsUnprocessed ? "0" : "2");
																			SetXmlFaceInfomation(waistDowelElement, cbaseWaistDowel.OperatePlane);
																			XmlElement waistDowelsParamXmlElementFromParam = GetWaistDowelsParamXmlElementFromParam(xmlDocument, cbaseWaistDowel.ParamObj);
																			waistDowelElement.AppendChild(waistDowelsParamXmlElementFromParam);
																			machinesElement.AppendChild(waistDowelElement);
																		}
																		else
																		{
																			if (baseCamObject.ObjectType == CamObjectType.DoorDovetail)
																			{
																				BaseDoorDovetail baseDoorDovetail = (BaseDoorDovetail)baseCamObject;
																				XmlElement dovetailElement = xmlDocument.CreateElement("Machining");
																				dovetailElement.SetAttribute("ID", baseDoorDovetail.GuIdCode.ToString());
																				dovetailElement.SetAttribute("Type", "1018");
																				dovetailElement.SetAttribute("IsGenCode", baseDoorDovetail.IsUnprocessed ? "0" : "2");
																				SetXmlFaceInfomation(dovetailElement, baseDoorDovetail.OperatePlane);
																				XmlElement dovetailParamXmlElementFromParam = GetDovetailParamXmlElementFromParam(xmlDocument, baseDoorDovetail.ParamObj);
																				dovetailElement.AppendChild(dovetailParamXmlElementFromParam);
																				machinesElement.AppendChild(dovetailElement);
																			}
																			else
																			{
																				if (baseCamObject.ObjectType == CamObjectType.TenonJointKnife)
																				{
																					BaseTenonJointKnife baseTenonJointKnife = (BaseTenonJointKnife)baseCamObject;
																					XmlElement tenonJointKnifeElement = xmlDocument.CreateElement("Machining");
																					tenonJointKnifeElement.SetAttribute("ID", baseTenonJointKnife.GuIdCode.ToString());
																					tenonJointKnifeElement.SetAttribute("Type", "1019");
																					tenonJointKnifeElement.SetAttribute("IsGenCode", baseTenonJointKnife.IsUnprocessed ? "0" : "2");
																					SetXmlFaceInfomation(tenonJointKnifeElement, baseTenonJointKnife.OperatePlane);
																					XmlElement tenonJointKnifeParamXmlElementFromParam = GetTenonJointKnifeParamXmlElementFromParam(xmlDocument, baseTenonJointKnife.ParamObj);
																					tenonJointKnifeElement.AppendChild(tenonJointKnifeParamXmlElementFromParam);
																					machinesElement.AppendChild(tenonJointKnifeElement);
																				}
																				else
																				{
																					if (baseCamObject.ObjectType == CamObjectType.CustomDiagram)
																					{
																						BaseCustomDiagram baseCustomDiagram = (BaseCustomDiagram)baseCamObject;
																						XmlElement customDiagramElement = xmlDocument.CreateElement("Machining");
																						customDiagramElement.SetAttribute("ID", baseCustomDiagram.GuIdCode.ToString());
																						customDiagramElement.SetAttribute("Type", "1020");
																						customDiagramElement.SetAttribute("IsGenCode", baseCustomDiagram.IsUnprocessed ? "0" : "2");
																						SetXmlFaceInfomation(customDiagramElement, baseCustomDiagram.OperatePlane);
																						// The custom diagram is the only ObjCollection kind
																						// whose parameter helper receives quadrantOffset; no
																						// other kind in this chain gets an offset in this
																						// method.
																						XmlElement customDiagramParamXmlElementFromParam = GetCustomDiagramParamXmlElementFromParam(xmlDocument, baseCustomDiagram.ParamObj, quadrantOffset);
																						customDiagramElement.AppendChild(customDiagramParamXmlElementFromParam);
																						machinesElement.AppendChild(customDiagramElement);
																					}
																				}
																			}
																		}
																	}
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
					// These are the door handles from the panel's own list. They are written with
					// the same Type and helper as those in ObjCollection, and no offset is passed.
					foreach (CBaseDoorHandle baseDoorHandle in panel.DoorHandles)
					{
						XmlElement panelDoorHandleElement = xmlDocument.CreateElement("Machining");
						panelDoorHandleElement.SetAttribute("ID", baseDoorHandle.GuIdCode.ToString());
						panelDoorHandleElement.SetAttribute("Type", "1003");
						panelDoorHandleElement.SetAttribute("IsGenCode", baseDoorHandle.IsUnprocessed ? "0" : "2");
						SetXmlFaceInfomation(panelDoorHandleElement, baseDoorHandle.OperatePlane);
						XmlElement doorHandleParamXmlElementFromParam = GetDoorHandleParamXmlElementFromParam(xmlDocument, baseDoorHandle.ParamObj);
						panelDoorHandleElement.AppendChild(doorHandleParamXmlElementFromParam);
						machinesElement.AppendChild(panelDoorHandleElement);
					}
					// Hinges are grouped by ParentMainGuIdCode, and only the first hinge of each
					// group is written, with groups in order of first appearance. For example,
					// hinges A and B with parent P and C with parent Q write only A and C.
					foreach (CBaseDoorHinge baseDoorHinge in from it in panel.DoorHinges
															 group it by it.ParentMainGuIdCode into it
															 select Enumerable.First<CBaseDoorHinge>(it))
					{
						XmlElement doorHingeElement = xmlDocument.CreateElement("Machining");
						doorHingeElement.SetAttribute("ID", baseDoorHinge.GuIdCode.ToString());
						doorHingeElement.SetAttribute("Type", "1004");
						doorHingeElement.SetAttribute("IsGenCode", baseDoorHinge.IsUnprocessed ? "0" : "2");
						SetXmlFaceInfomation(doorHingeElement, baseDoorHinge.OperatePlane);
						XmlElement doorHingesParamXmlElementFromParam = GetDoorHingesParamXmlElementFromParam(xmlDocument, baseDoorHinge.ParamObj);
						doorHingeElement.AppendChild(doorHingesParamXmlElementFromParam);
						machinesElement.AppendChild(doorHingeElement);
					}
					foreach (CBaseDoorGemel baseDoorGemel in panel.DoorGemels)
					{
						XmlElement doorGemelElement = xmlDocument.CreateElement("Machining");
						doorGemelElement.SetAttribute("ID", baseDoorGemel.GuIdCode.ToString());
						doorGemelElement.SetAttribute("Type", "1005");
						doorGemelElement.SetAttribute("IsGenCode", baseDoorGemel.IsUnprocessed ? "0" : "2");
						SetXmlFaceInfomation(doorGemelElement, baseDoorGemel.OperatePlane);
						// The gemel parameter helper also receives the gemel's ParentGuIdCode.
						XmlElement cdoorGemelParamXmlElementFromParam = GetCDoorGemelParamXmlElementFromParam(xmlDocument, baseDoorGemel.ParamObj, baseDoorGemel.ParentGuIdCode);
						doorGemelElement.AppendChild(cdoorGemelParamXmlElementFromParam);
						machinesElement.AppendChild(doorGemelElement);
					}
					foreach (CBaseObliqueSlot baseObliqueSlot in panel.ObliqueSlots)
					{
						XmlElement obliqueSlotElement = xmlDocument.CreateElement("Machining");
						obliqueSlotElement.SetAttribute("ID", baseObliqueSlot.GuIdCode.ToString());
						obliqueSlotElement.SetAttribute("Type", "1006");
						obliqueSlotElement.SetAttribute("IsGenCode", baseObliqueSlot.IsUnprocessed ? "0" : "2");
						SetXmlFaceInfomation(obliqueSlotElement, baseObliqueSlot.OperatePlane);
						// Oblique slots get no quadrant offset here; their child element is built
						// only from ParamObj.
						XmlElement obliqueSlotParamXmlElementFromParam = GetObliqueSlotParamXmlElementFromParam(xmlDocument, baseObliqueSlot.ParamObj);
						obliqueSlotElement.AppendChild(obliqueSlotParamXmlElementFromParam);
						machinesElement.AppendChild(obliqueSlotElement);
					}
					foreach (CBaseObliqueHole cbaseObliqueHole in panel.ObliqueHoles)
					{
						// Oblique hole centres are shifted in all three axes and, unlike plain
						// holes, always write Z whatever their plane.
						Vector3 obliqueHoleCenter = cbaseObliqueHole.CenterPoint + quadrantOffset;
						XmlElement obliqueHoleElement = xmlDocument.CreateElement("Machining");
						obliqueHoleElement.SetAttribute("ID", cbaseObliqueHole.GuIdCode.ToString());
						obliqueHoleElement.SetAttribute("Type", "1012");
						obliqueHoleElement.SetAttribute("Z", obliqueHoleCenter.Z.ToString("0.00"));
						obliqueHoleElement.SetAttribute("IsGenCode", cbaseObliqueHole.IsUnprocessed ? "0" : "2");
						SetXmlFaceInfomation(obliqueHoleElement, cbaseObliqueHole.OperatePlane);
						SetXmlCustomerFaceInfomation(obliqueHoleElement, "ObliqueFace", cbaseObliqueHole.ObliqueFace);
						obliqueHoleElement.SetAttribute("X", obliqueHoleCenter.X.ToString("0.00"));
						obliqueHoleElement.SetAttribute("Y", obliqueHoleCenter.Y.ToString("0.00"));
						obliqueHoleElement.SetAttribute("Depth", cbaseObliqueHole.Depth.ToString("0.00"));
						obliqueHoleElement.SetAttribute("Diameter", cbaseObliqueHole.Diameter.ToString("0.00"));
						obliqueHoleElement.SetAttribute("IsLamelloRelated", cbaseObliqueHole.IsLamelloRelated.ToString());
						obliqueHoleElement.SetAttribute("RelatedId", cbaseObliqueHole.RelatedId);
						obliqueHoleElement.SetAttribute("ParentMainGuIdCode", cbaseObliqueHole.ParentMainGuIdCode);
						obliqueHoleElement.SetAttribute("IsFromObliquePlane", cbaseObliqueHole.IsFromObliquePlane.ToString());
						obliqueHoleElement.SetAttribute("DepthLeave", cbaseObliqueHole.DepthLeave.ToString());
						// ToolNo is written through ToString, and unlike plain holes there is no
						// IsSetTool check.
						obliqueHoleElement.SetAttribute("ToolNo", cbaseObliqueHole.ToolNo.ToString());
						machinesElement.AppendChild(obliqueHoleElement);
					}
					foreach (CBaseDoorKeyHole baseDoorKeyHole in panel.DoorKeyHoles)
					{
						XmlElement doorKeyHoleElement = xmlDocument.CreateElement("Machining");
						doorKeyHoleElement.SetAttribute("ID", baseDoorKeyHole.GuIdCode.ToString());
						doorKeyHoleElement.SetAttribute("Type", "1007");
						doorKeyHoleElement.SetAttribute("IsGenCode", baseDoorKeyHole.IsUnprocessed ? "0" : "2");
						SetXmlFaceInfomation(doorKeyHoleElement, baseDoorKeyHole.OperatePlane);
						// Key holes follow the same pattern as the door fittings, with one
						// parameter child and no offset.
						XmlElement doorKeyHoleParamXmlElementFromParam = GetDoorKeyHoleParamXmlElementFromParam(xmlDocument, baseDoorKeyHole.ParamObj);
						doorKeyHoleElement.AppendChild(doorKeyHoleParamXmlElementFromParam);
						machinesElement.AppendChild(doorKeyHoleElement);
					}
					// The panel outline is appended last as a Type 3 Machining with fixed ID 0,
					// Face 5 and IsClosed false, and no IsGenCode. It reuses panel.Vertexes with
					// the same offset and bulge-to-angle conversion as millings.
					XmlElement outlineElement = xmlDocument.CreateElement("Machining");
					outlineElement.SetAttribute("ID", "0");
					outlineElement.SetAttribute("Type", "3");
					outlineElement.SetAttribute("Face", "5");
					outlineElement.SetAttribute("X", (panel.Vertexes[0].Position.X + quadrantOffset.X).ToString("0.00"));
					outlineElement.SetAttribute("Y", (panel.Vertexes[0].Position.Y + quadrantOffset.Y).ToString("0.00"));
					outlineElement.SetAttribute("GrooveType", "0");
					outlineElement.SetAttribute("IsClosed", "false");
					XmlElement outlineLinesElement = xmlDocument.CreateElement("Lines");
					// Vertex k closes segment k from vertex k-1, as for millings. The bulge of the
					// last vertex is never read, so no segment from the last vertex back to the
					// first is emitted.
					for (int k = 1; k < panel.Vertexes.Count; k++)
					{	
						Vector3 outlinePoint = new Vector3(panel.Vertexes[k].Position.X + quadrantOffset.X, panel.Vertexes[k].Position.Y + quadrantOffset.Y, quadrantOffset.Z);

						XmlElement outlineLineElement = xmlDocument.CreateElement("Line");
						outlineLineElement.SetAttribute("LineID", k.ToString());
						outlineLineElement.SetAttribute("EndX", outlinePoint.X.ToString("0.00"));
						outlineLineElement.SetAttribute("EndY", outlinePoint.Y.ToString("0.00"));
						// Example: a start vertex with bulge 1 turns into Angle -180.00 on the
						// segment it begins.
						outlineLineElement.SetAttribute("Angle", Math.Round(-Math.Atan(panel.Vertexes[k - 1].Bulge) * 4.0 * MathHelper.RadToDeg, 0).ToString("0.00"));
						outlineLinesElement.AppendChild(outlineLineElement);
					}
					outlineElement.AppendChild(outlineLinesElement);
					machinesElement.AppendChild(outlineElement);
					panelElement.AppendChild(machinesElement);
					// The sort element built from the panel comes after Machines inside each
					// Panel.
					panelElement.AppendChild(GetMachineSortXMLFParam(xmlDocument, panel));
					panelsElement.AppendChild(panelElement);
				}
			}
				
			// The tree is linked bottom-up only once every panel is complete; the root is the
			// document's only child.
			cabinetElement.AppendChild(panelsElement);
			cabinetsElement.AppendChild(cabinetElement);
			rootElement.AppendChild(cabinetsElement);
			xmlDocument.AppendChild(rootElement);
            
			// Only directory creation and saving are guarded. Any exception here is logged with
			// its message, and the method returns false.
			try
			{
				// The target directory is created first so that opening the StreamWriter does not
				// fail because a folder is missing.
				FileHelper.CreateDirectory(FileHelper.GetFileDirByPath(filePath));
				// The file is overwritten rather than appended, and encoded as UTF-8 without a
				// byte order mark.
				using (StreamWriter textWriter = new StreamWriter(filePath, false, new UTF8Encoding(false)))
				{
					xmlDocument.Save(textWriter);
				}
				// Set only after Save has returned and the writer has been disposed, which flushes
				// the file.
				result = true;
			}
			catch (Exception ex)
			{
				// Only the exception message is logged; the stack trace and the file path are not
				// passed to the log.
				Log.Error(ex.Message, null);
			}
			return result;
		}
    }
}
