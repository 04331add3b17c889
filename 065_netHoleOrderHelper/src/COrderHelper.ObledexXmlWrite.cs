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
		/// Builds the whole order document in memory and then writes it to filePath. The result is
		/// true only if the file was saved. Exceptions raised while building the document, before
		/// the try block, are not caught here.
		/// </summary>
		public static bool WriteObledexXml(string filePath, List<CBasePanel> panels, GlobalProcessParamUtil paramStation)
		{
			bool result = false;
			XmlDocument xmlDocument = new XmlDocument();
			XmlElement xmlElement = xmlDocument.CreateElement("Root");
			xmlElement.SetAttribute("Name", "OBLEDEX");
			xmlElement.SetAttribute("ContentType", "Cabinets");
			XmlElement xmlElement2 = xmlDocument.CreateElement("Cabinets");
			XmlElement xmlElement3 = xmlDocument.CreateElement("Cabinet");
			XmlElement xmlElement4 = xmlDocument.CreateElement("Panels");
			// A null panel list throws here, before the try block.
			using (List<CBasePanel>.Enumerator enumerator = panels.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					CBasePanel panel = enumerator.Current;
					XmlElement xmlElement5 = xmlDocument.CreateElement("Panel");
					xmlElement5.SetAttribute("Id", panel.PID);
					xmlElement5.SetAttribute("Name", panel.Name);
					// -1 remains when DoublePanelExportType is not 0, 1 or 2. Type 0 uses the
					// station-wide mode, 1 the panel's own mode, and 2 maps the panel's mode
					// through the station settings.
					int num = -1;
					if (paramStation.DoublePanelExportType == 0)
					{
						num = paramStation.DoublePanelModeType;
					}
					else if (paramStation.DoublePanelExportType == 1)
					{
						num = panel.DoublePanelModeType;
					}
					else if (paramStation.DoublePanelExportType == 2)
					{
						num = CommonHelper.GetDoublePanelMachingType(panel.DoublePanelModeType, paramStation);
					}
					xmlElement5.SetAttribute("DoublePanelModeType", num.ToString());
					// Sizes are written as absolute values with two decimals. The quadrant offset
					// below uses the signed Length and Width.
					xmlElement5.SetAttribute("Width", Math.Abs(panel.Width).ToString("0.00"));
					xmlElement5.SetAttribute("Length", Math.Abs(panel.Length).ToString("0.00"));
					xmlElement5.SetAttribute("Thickness", Math.Abs(panel.Thickness).ToString("0.00"));
					// GrainTypeFlags has several names for one value, so H and V are written by the
					// names the ObleDex reader compares with.
					xmlElement5.SetAttribute("Grain", panel.Grain == GrainTypeFlags.H ? "H" : panel.Grain == GrainTypeFlags.V ? "V" : panel.Grain.ToString());
					xmlElement5.SetAttribute("HasSetSort", panel.HasSetSort.ToString());
					xmlElement5.SetAttribute("DxfPanel3D", panel.DxfPanel3D.ToString());
					// Vertex data for 3D panels is written only when the flag, the info and its
					// polyline are all present.
					if (panel.DxfPanel3D && panel.DxfInfoForPanel3D != null && panel.DxfInfoForPanel3D.DxfLwPolyline != null)
					{
						XmlElement xmlElement6 = xmlDocument.CreateElement("DxfLineVertexList");
						xmlElement6.SetAttribute("CloseDirection", panel.DxfInfoForPanel3D.DxfPanelPointCloseDirection.ToString());
						foreach (LwPolylineVertex lwPolylineVertex in panel.DxfInfoForPanel3D.DxfLwPolyline)
						{
							XmlElement xmlElement7 = xmlDocument.CreateElement("DxfLineVertex");
							xmlElement7.SetAttribute("X", lwPolylineVertex.Position.X.ToString("0.00"));
							xmlElement7.SetAttribute("Y", lwPolylineVertex.Position.Y.ToString("0.00"));
							xmlElement7.SetAttribute("B", lwPolylineVertex.Bulge.ToString("0.00"));
							xmlElement6.AppendChild(xmlElement7);
						}
						xmlElement5.AppendChild(xmlElement6);
					}
					// vector is the quadrant offset; vector2 is the outline centre used to choose
					// it.
					Vector3 vector = new Vector3(0.0);
					Vector2 vector2 = new Vector2(0.0);
					// panel.Vertexes must hold at least one vertex. Enumerable.Min throws on an
					// empty sequence, and because this runs before the try block the exception
					// reaches the caller instead of producing a false result.
					double num2 = Enumerable.Min<LwPolylineVertex>(panel.Vertexes, (LwPolylineVertex v) => v.Position.X);
					double num3 = Enumerable.Max<LwPolylineVertex>(panel.Vertexes, (LwPolylineVertex v) => v.Position.X);
					double num4 = Enumerable.Min<LwPolylineVertex>(panel.Vertexes, (LwPolylineVertex v) => v.Position.Y);
					double num5 = Enumerable.Max<LwPolylineVertex>(panel.Vertexes, (LwPolylineVertex v) => v.Position.Y);
					// Centre of the outline's bounding box. Only its signs matter, because they
					// pick the quadrant. Vertices spanning X -800..0 and Y 0..600 give a centre of
					// (-400, 300).
					vector2.X = (num2 + num3) / 2.0;
					vector2.Y = (num4 + num5) / 2.0;
					// First is the default, so a centre lying exactly on an axis (X or Y equal to
					// 0) or with both coordinates positive gets no offset. A centre of (-400, 0)
					// stays First.
					Quadrant quadrant = Quadrant.First;
					if (vector2.X < 0.0 && vector2.Y > 0.0)
					{
						quadrant = Quadrant.Second;
					}
					else if (vector2.X < 0.0 && vector2.Y < 0.0)
					{
						quadrant = Quadrant.Third;
					}
					else if (vector2.X > 0.0 && vector2.Y < 0.0)
					{
						quadrant = Quadrant.Fourth;
					}
					// The offset is added to the X/Y of every hole, slot, milling, lamello,
					// oblique hole, custom diagram and outline vertex below. Second adds Length to
					// X, Third adds Length to X and Width to Y, and Fourth adds Width to Y. With
					// Length 800, a hole at X -750 in the Second quadrant is written as 50.00. Z
					// of the offset stays 0, so Z values are never shifted.
					if (quadrant == Quadrant.Second)
					{
						vector.X = panel.Length;
					}
					else if (quadrant == Quadrant.Third)
					{
						vector.X = panel.Length;
						vector.Y = panel.Width;
					}
					else if (quadrant == Quadrant.Fourth)
					{
						vector.Y = panel.Width;
					}
					XmlElement xmlElement8 = xmlDocument.CreateElement("EdgeGroup");
					List<Tuple<int, string>> list6 = new List<Tuple<int, string>>();
					// An empty EdgeFBLR writes thickness "0" on all four faces. A null value
					// throws here.
					bool flag = panel.EdgeFBLR.Length > 0;
					if (flag)
					{
						string[] array = panel.EdgeFBLR.Split(new char[]
						{
						','
						});
						// A non-empty EdgeFBLR that does not split into exactly four parts leaves
						// the list empty, so the EdgeGroup element gets no Edge children at all.
						bool flag2 = array.Length == 4;
						if (flag2)
						{
							// Parts of EdgeFBLR are remapped to faces by position: face 1 takes
							// part 1, face 2 part 0, face 3 part 3 and face 4 part 2.
							// "0.5,1,2,0.8" gives face1 "1", face2 "0.5", face3 "0.8", face4 "2".
							// The text is written as is, without number formatting.
							list6.Add(new Tuple<int, string>(1, array[1]));
							list6.Add(new Tuple<int, string>(2, array[0]));
							list6.Add(new Tuple<int, string>(3, array[3]));
							list6.Add(new Tuple<int, string>(4, array[2]));
						}
					}
					else
					{
						list6.Add(new Tuple<int, string>(1, "0"));
						list6.Add(new Tuple<int, string>(2, "0"));
						list6.Add(new Tuple<int, string>(3, "0"));
						list6.Add(new Tuple<int, string>(4, "0"));
					}
					// If any face in GetFacesNoGap is false, the edge group is marked not
					// four-sided and the panel IsAccurate is "1". When every face is true the
					// values flip to "true" and "0".
					bool flag3 = Enumerable.Contains(RotateCommon.GetFacesNoGap(panel).Values, false);
					if (flag3)
					{
						xmlElement8.SetAttribute("Is4Sides", "false");
						xmlElement5.SetAttribute("IsAccurate", "1");
					}
					else
					{
						xmlElement8.SetAttribute("Is4Sides", "true");
						xmlElement5.SetAttribute("IsAccurate", "0");
					}
					for (int i = 0; i < list6.Count; i++)
					{
						XmlElement xmlElement9 = xmlDocument.CreateElement("Edge");
						xmlElement9.SetAttribute("Face", list6[i].Item1.ToString());
						xmlElement9.SetAttribute("Thickness", list6[i].Item2);
						xmlElement8.AppendChild(xmlElement9);
					}
					xmlElement5.AppendChild(xmlElement8);
					XmlElement xmlElement10 = xmlDocument.CreateElement("Machines");
					foreach (CBaseHole baseHole in panel.Holes)
					{
						Vector3 point = baseHole.CenterPoint + vector;
						XmlElement xmlElement11 = xmlDocument.CreateElement("Machining");
						xmlElement11.SetAttribute("ID", baseHole.GuIdCode.ToString());
						// Front and Back holes are Type 2 and carry no Z attribute. Holes on every
						// other plane are Type 1 and write Z.
						bool flag4 = baseHole.OperatePlane == OperatePlaneFlags.Front || baseHole.OperatePlane == OperatePlaneFlags.Back;
						if (flag4)
						{
							xmlElement11.SetAttribute("Type", "2");
						}
						else
						{
							xmlElement11.SetAttribute("Type", "1");
							xmlElement11.SetAttribute("Z", point.Z.ToString("0.00"));
						}
						// IsGenCode is "0" for unprocessed items and "2" otherwise. The same rule
						// applies to every machining element below.
						xmlElement11.SetAttribute("IsGenCode", baseHole.IsUnprocessed ? "0" : "2");
						SetXmlFaceInfomation(xmlElement11, baseHole.OperatePlane);
						xmlElement11.SetAttribute("X", point.X.ToString("0.00"));
						xmlElement11.SetAttribute("Y", point.Y.ToString("0.00"));
						xmlElement11.SetAttribute("Depth", baseHole.Depth.ToString("0.00"));
						xmlElement11.SetAttribute("Diameter", baseHole.Diameter.ToString("0.00"));
						// ToolNo is written empty unless a tool was explicitly set on the hole.
						xmlElement11.SetAttribute("ToolNo", baseHole.IsSetTool ? baseHole.ToolNo : "");
						xmlElement11.SetAttribute("IsLamelloRelated", baseHole.IsLamelloRelated.ToString());
						xmlElement11.SetAttribute("RelatedId", baseHole.RelatedId);
						xmlElement11.SetAttribute("ParentMainGuIdCode", baseHole.ParentMainGuIdCode);
						xmlElement11.SetAttribute("IsImportWoodenPin", baseHole.IsImportWoodenPin.ToString());

						xmlElement11.SetAttribute("IsZMiddle", baseHole.IsZMiddle.ToString());
						SetXmlCustomerFaceInfomation(xmlElement11, "AnchorFace", baseHole.AnchorFace);
						xmlElement11.SetAttribute("IsHypotenuseCustomize", baseHole.IsHypotenuseCustomize.ToString());
						bool flag7 = baseHole.IsHypotenuseCustomize;
						if (flag7)
						{
							xmlElement11.SetAttribute("HypotenuseVectorX", baseHole.HypotenuseVector.X.ToString("0.00"));
							xmlElement11.SetAttribute("HypotenuseVectorY", baseHole.HypotenuseVector.Y.ToString("0.00"));
						}
						// The milling direction and both speeds are written only when positive.
						// Zero or negative values leave the attribute out rather than writing 0.
						bool flag8 = baseHole.ForwardOrBackwardMilling > 0;
						if (flag8)
						{
							xmlElement11.SetAttribute("ForwardOrBackwardMilling", baseHole.ForwardOrBackwardMilling.ToString());
						}
						bool flag9 = baseHole.ProcessingSpeed > 0.0;
						if (flag9)
						{
							// Speeds use default ToString, not "0.00", so they keep full
							// precision.
							xmlElement11.SetAttribute("ProcessingSpeed", baseHole.ProcessingSpeed.ToString());
						}
						bool flag10 = baseHole.DownSpeed > 0.0;
						if (flag10)
						{
							xmlElement11.SetAttribute("DownSpeed", baseHole.DownSpeed.ToString());
						}
						xmlElement11.SetAttribute("LabelName", baseHole.LabelName);
						xmlElement11.SetAttribute("LabelBaseDir", baseHole.LabelBaseDir);
						xmlElement11.SetAttribute("RAngle", baseHole.RAngle.ToString("0.00"));
						xmlElement11.SetAttribute("LabelIndex", baseHole.LabelIndex.ToString());
						xmlElement10.AppendChild(xmlElement11);
					}
					foreach (CBaseSlot baseSlot in panel.Slots)
					{
						// Both slot ends get the same offset, so the slot's direction and length
						// are unchanged.
						Vector3 startPoint = baseSlot.StartPoint + vector;
						Vector3 vector3 = baseSlot.EndPoint + vector;
						XmlElement xmlElement12 = xmlDocument.CreateElement("Machining");
						xmlElement12.SetAttribute("ID", baseSlot.GuIdCode.ToString());
						xmlElement12.SetAttribute("Type", "4");
						xmlElement12.SetAttribute("IsGenCode", baseSlot.IsUnprocessed ? "0" : "2");
						SetXmlFaceInfomation(xmlElement12, baseSlot.OperatePlane);
						// A slot writes ObliqueFace only when it is nonzero, whereas lamellos and
						// oblique holes always write it.
						bool flag12 = baseSlot.ObliqueFace != 0;
						if (flag12)
						{
							SetXmlCustomerFaceInfomation(xmlElement12, "ObliqueFace", baseSlot.ObliqueFace);
						}
						// Slot parameters are written only when ParamObj exists. Without it the
						// element keeps just its geometry.
						bool flag14 = baseSlot.ParamObj != null;
						if (flag14)
						{
							XmlElement slotParamXmlElementFromParam = GetSlotParamXmlElementFromParam(xmlDocument, baseSlot.ParamObj, baseSlot.ParentGuIdCode);
							xmlElement12.AppendChild(slotParamXmlElementFromParam);
							xmlElement12.SetAttribute("ChangeableFactor", baseSlot.ParamObj.ChangeableFactor.ToString());
							xmlElement12.SetAttribute("SlotLen", baseSlot.ParamObj.SlotLen.ToString());
							xmlElement12.SetAttribute("IsDistanceMiddle", baseSlot.ParamObj.IsDistanceMiddle.ToString());
							xmlElement12.SetAttribute("DepthLeave", baseSlot.ParamObj.DepthLeave.ToString());
						}
						xmlElement12.SetAttribute("X", startPoint.X.ToString("0.00"));
						xmlElement12.SetAttribute("Y", startPoint.Y.ToString("0.00"));
						xmlElement12.SetAttribute("Z", startPoint.Z.ToString("0.00"));
						xmlElement12.SetAttribute("Depth", baseSlot.Depth.ToString("0.00"));
						xmlElement12.SetAttribute("Width", baseSlot.Width.ToString("0.00"));
						xmlElement12.SetAttribute("EndX", vector3.X.ToString("0.00"));
						xmlElement12.SetAttribute("EndY", vector3.Y.ToString("0.00"));
						xmlElement12.SetAttribute("EndZ", vector3.Z.ToString("0.00"));
						// Radii of 0.1 or less are treated as square corners and left out.
						bool flag17 = baseSlot.CornerRadius > 0.1;
						if (flag17)
						{
							xmlElement12.SetAttribute("CornerRadius", baseSlot.CornerRadius.ToString("0.00"));
						}
						bool flag18 = baseSlot.ForwardOrBackwardMilling > 0;
						if (flag18)
						{
							xmlElement12.SetAttribute("ForwardOrBackwardMilling", baseSlot.ForwardOrBackwardMilling.ToString());
						}
						xmlElement12.SetAttribute("ToolNo", baseSlot.ToolNo);
						xmlElement10.AppendChild(xmlElement12);
					}
					foreach (CBaseMilling baseMilling in panel.Millings)
					{
						XmlElement xmlElement13 = xmlDocument.CreateElement("Machining");
						xmlElement13.SetAttribute("ID", baseMilling.GuIdCode.ToString());
						xmlElement13.SetAttribute("Type", "3");
						xmlElement13.SetAttribute("IsGenCode", baseMilling.IsUnprocessed ? "0" : "2");
						SetXmlFaceInfomation(xmlElement13, baseMilling.OperatePlane);
						bool flag19 = baseMilling.PocketRadius > 0.0;
						if (flag19)
						{
							xmlElement13.SetAttribute("PocketRadius", baseMilling.PocketRadius.ToString("0.00"));
						}
						xmlElement13.SetAttribute("Pocket", baseMilling.Pocket.ToString().ToLower());
						xmlElement13.SetAttribute("IsClosed", baseMilling.IsClosed.ToString().ToLower());
						// The first vertex is the milling's start point, so a milling with no
						// vertices throws here. Each following vertex becomes one Line.
						xmlElement13.SetAttribute("X", (baseMilling.Vertexes[0].Position.X + vector.X).ToString("0.00"));
						xmlElement13.SetAttribute("Y", (baseMilling.Vertexes[0].Position.Y + vector.Y).ToString("0.00"));
						xmlElement13.SetAttribute("Depth", baseMilling.Depth.ToString("0.00"));
						xmlElement13.SetAttribute("Width", baseMilling.Width.ToString("0.00"));
						xmlElement13.SetAttribute("ToolNo", baseMilling.ToolNo);
						xmlElement13.SetAttribute("ToolNoClearEdge", baseMilling.ToolNoClearEdge);
						xmlElement13.SetAttribute("FinishCutToolNo", baseMilling.FinishCutToolNo);
						// Any ToolOffset other than Left or Right is written as Middle.
						bool flag23 = baseMilling.ToolOffset == ToolOffset.Left;
						if (flag23)
						{
							xmlElement13.SetAttribute("ToolOffset", "Left");
						}
						else if (baseMilling.ToolOffset == ToolOffset.Right)
						{
							xmlElement13.SetAttribute("ToolOffset", "Right");
						}
						else
						{
							xmlElement13.SetAttribute("ToolOffset", "Middle");
						}
						// IsRouteLine appears only as "true". Its absence means the vertices are
						// not a route line.
						bool flag26 = baseMilling.VertexesType > 0;
						if (flag26)
						{
							xmlElement13.SetAttribute("IsRouteLine", "true");
						}
						xmlElement13.SetAttribute("ClosedPocketNCMode", baseMilling.ClosedPocketNCMode.ToString());
						XmlElement xmlElement14 = xmlDocument.CreateElement("Lines");
						for (int j = 1; j < baseMilling.Vertexes.Count; j++)
						{
							XmlElement xmlElement15 = xmlDocument.CreateElement("Line");
							xmlElement15.SetAttribute("LineID", j.ToString());
							xmlElement15.SetAttribute("EndX", (baseMilling.Vertexes[j].Position.X + vector.X).ToString("0.00"));
							xmlElement15.SetAttribute("EndY", (baseMilling.Vertexes[j].Position.Y + vector.Y).ToString("0.00"));
							// Angle is the arc's sweep in whole degrees, taken from the bulge of
							// the segment's starting vertex: -4·atan(bulge) converted to degrees
							// and rounded. Bulge 1 gives atan 0.7854, times 4 is π, so "-180.00".
							// Bulge -0.414214 gives "90.00". Bulge 0 gives "0.00" for a straight
							// line. The sign is the reverse of the bulge's sign.
							xmlElement15.SetAttribute("Angle", Math.Round(-Math.Atan(baseMilling.Vertexes[j - 1].Bulge) * 4.0 * 57.29577951308232, 0).ToString("0.00"));
							xmlElement14.AppendChild(xmlElement15);
						}
						xmlElement13.SetAttribute("FromParamType", baseMilling.FromParamType.ToString());
						// Type 1 exports MillingParam and type 5 exports SideRCornerParam. Any
						// other FromParamType writes only the type number. For type 1,
						// MillingParam must be non-null.
						bool flag29 = baseMilling.FromParamType == 1;
						if (flag29)
						{
							xmlElement13.SetAttribute("MachineId", baseMilling.MillingParam.MachineId);
							xmlElement13.SetAttribute("SubParamCurFace", baseMilling.MillingParam.CurFace.ToString());
							xmlElement13.SetAttribute("SubParamArrowFace", baseMilling.MillingParam.ArrowFace.ToString());
							xmlElement13.SetAttribute("SubParamDirection", baseMilling.MillingParam.Direction.ToString());
							xmlElement13.SetAttribute("SubParamAngle", baseMilling.MillingParam.Angle.ToString());
							xmlElement13.SetAttribute("SubParamDepth", baseMilling.MillingParam.Depth.ToString());
							xmlElement13.SetAttribute("SubParamCurFace", baseMilling.MillingParam.CurFace.ToString());
							xmlElement13.SetAttribute("SubParamIsProcess", baseMilling.MillingParam.IsProcess.ToString());
							xmlElement13.SetAttribute("SubParamLength", baseMilling.MillingParam.Length.ToString());
							xmlElement13.SetAttribute("SubParamPocketMillingType", baseMilling.MillingParam.PocketMillingType.ToString());
							xmlElement13.SetAttribute("SubParamRadius", baseMilling.MillingParam.Radius.ToString());
							xmlElement13.SetAttribute("SubParamSetToolNum", baseMilling.MillingParam.SetToolNum);
							xmlElement13.SetAttribute("SubParamProcessingSpeed", baseMilling.MillingParam.ProcessingSpeed.ToString());
							xmlElement13.SetAttribute("SubParamDownSpeed", baseMilling.MillingParam.DownSpeed.ToString());
							xmlElement13.SetAttribute("SubParamToolNoClearEdge", baseMilling.MillingParam.ToolNoClearEdge);
							xmlElement13.SetAttribute("SubParamWidth", baseMilling.MillingParam.Width.ToString());
							xmlElement13.SetAttribute("SubParamXCoor", baseMilling.MillingParam.XCoor.ToString());
							xmlElement13.SetAttribute("SubParamYCoor", baseMilling.MillingParam.YCoor.ToString());
							xmlElement13.SetAttribute("SideOffset", baseMilling.MillingParam.SideOffset.ToString());
							xmlElement13.SetAttribute("ZCoor", baseMilling.MillingParam.ZCoor.ToString());
							bool flag32 = baseMilling.MillingParam.ForwardOrBackwardMilling > 0;
							if (flag32)
							{
								xmlElement13.SetAttribute("ForwardOrBackwardMilling", baseMilling.MillingParam.ForwardOrBackwardMilling.ToString());
							}
							xmlElement13.SetAttribute("IsDistanceMiddle", baseMilling.MillingParam.IsDistanceMiddle.ToString());
							xmlElement13.SetAttribute("IsInnerCraftEnable", baseMilling.MillingParam.IsInnerCraftEnable.ToString());
							xmlElement13.SetAttribute("InnerDepth", baseMilling.MillingParam.InnerDepth.ToString());
							xmlElement13.SetAttribute("InnerHeight", baseMilling.MillingParam.InnerHeight.ToString());
							xmlElement13.SetAttribute("MachiningSpeed", baseMilling.MillingParam.MachiningSpeed.ToString());
							xmlElement13.SetAttribute("InnerCraftToolNo", baseMilling.MillingParam.InnerCraftToolNo.ToString());
							xmlElement13.SetAttribute("IsSinglySet", baseMilling.MillingParam.IsSinglySet.ToString());
							xmlElement13.SetAttribute("Radius1", baseMilling.MillingParam.Radius1.ToString());
							xmlElement13.SetAttribute("Radius2", baseMilling.MillingParam.Radius2.ToString());
							xmlElement13.SetAttribute("Radius3", baseMilling.MillingParam.Radius3.ToString());
							xmlElement13.SetAttribute("Radius4", baseMilling.MillingParam.Radius4.ToString());
							
							// The lead-in/lead-out attributes exist only when an AutoLine object
							// is present.
							bool flag41 = baseMilling.MillingParam.AutoLine != null;
							if (flag41)
							{
								xmlElement13.SetAttribute("NeedAutoLine", baseMilling.MillingParam.AutoLine.NeedAutoLine.ToString());
								xmlElement13.SetAttribute("AutoLineDistance", baseMilling.MillingParam.AutoLine.AutoLineDistance.ToString());
								xmlElement13.SetAttribute("InLineAngle", baseMilling.MillingParam.AutoLine.InLineAngle.ToString());
								xmlElement13.SetAttribute("InLineLen", baseMilling.MillingParam.AutoLine.InLineLen.ToString());
								xmlElement13.SetAttribute("OutLineAngle", baseMilling.MillingParam.AutoLine.OutLineAngle.ToString());
								xmlElement13.SetAttribute("OutLineLen", baseMilling.MillingParam.AutoLine.OutLineLen.ToString());
							}
						}
						else
						{
							bool flag42 = baseMilling.FromParamType == 5;
							if (flag42)
							{
								xmlElement13.SetAttribute("SubParamZDirDatumFace", baseMilling.SideRCornerParam.ZDirDatumFace.ToString());
								xmlElement13.SetAttribute("SubParamDirection", baseMilling.SideRCornerParam.Direction.ToString());
								xmlElement13.SetAttribute("SubParamRadius", baseMilling.SideRCornerParam.Radius.ToString());
								xmlElement13.SetAttribute("SubParamDepth", baseMilling.SideRCornerParam.Depth.ToString());
								xmlElement13.SetAttribute("SubParamCornerStyle", baseMilling.SideRCornerParam.CornerStyle.ToString());
								xmlElement13.SetAttribute("SubParamToolNo", baseMilling.SideRCornerParam.ToolNo.ToString());
								// Only X and Y of the side corner position are offset, and they
								// are written without "0.00" formatting.
								xmlElement13.SetAttribute("SubParamPositionX", (baseMilling.SideRCornerParam.Position.X + vector.X).ToString());
								xmlElement13.SetAttribute("SubParamPositionY", (baseMilling.SideRCornerParam.Position.Y + vector.Y).ToString());
								xmlElement13.SetAttribute("SubParamPositionZ", baseMilling.SideRCornerParam.Position.Z.ToString());
								xmlElement13.SetAttribute("SubParamMillingDirction", baseMilling.SideRCornerParam.MillingDirction.ToString());
								xmlElement13.SetAttribute("SubParamIsProcess", baseMilling.SideRCornerParam.IsProcess.ToString());
							}
						}
						// Lines is appended after all attributes are set. A milling with a single
						// vertex gets an empty Lines element.
						xmlElement13.AppendChild(xmlElement14);
						xmlElement10.AppendChild(xmlElement13);
					}
					foreach (CBaseLamello baseLamello in panel.Lamellos)
					{
						Vector3 vector4 = baseLamello.CenterPoint + vector;
						XmlElement xmlElement16 = xmlDocument.CreateElement("Machining");
						xmlElement16.SetAttribute("ID", baseLamello.GuIdCode.ToString());
						xmlElement16.SetAttribute("Type", "1002");
						xmlElement16.SetAttribute("IsGenCode", baseLamello.IsUnprocessed ? "0" : "2");
						SetXmlFaceInfomation(xmlElement16, baseLamello.OperatePlane);
						SetXmlCustomerFaceInfomation(xmlElement16, "ObliqueFace", baseLamello.ObliqueFace);
						xmlElement16.SetAttribute("X", vector4.X.ToString("0.00"));
						xmlElement16.SetAttribute("Y", vector4.Y.ToString("0.00"));
						xmlElement16.SetAttribute("Z", vector4.Z.ToString("0.00"));
						xmlElement16.SetAttribute("MaxDepth", baseLamello.Depth.ToString("0.00"));
						xmlElement16.SetAttribute("Length", baseLamello.Length.ToString("0.00"));
						xmlElement16.SetAttribute("Width", baseLamello.Width.ToString("0.00"));
						xmlElement16.SetAttribute("JumpingDistance", baseLamello.JumpingDistance.ToString("0.00"));
						// Any direction other than X is written as "Y".
						xmlElement16.SetAttribute("Direction", (baseLamello.Direction == LamelloDirType.X) ? "X" : "Y");
						xmlElement16.SetAttribute("ToolNo", baseLamello.ToolNo);
						xmlElement16.SetAttribute("ObliqueSurfaceHeight", baseLamello.ObliqueSurfaceHeight.ToString("0.00"));
						

						xmlElement16.SetAttribute("ParentMainGuIdCode", baseLamello.ParentMainGuIdCode);
						bool flag43 = baseLamello.ParamObj != null;
						if (flag43)
						{
							XmlElement lamelloParamXmlElementFromParam = GetLamelloParamXmlElementFromParam(xmlDocument, baseLamello.ParamObj, baseLamello.ParentGuIdCode);
							xmlElement16.AppendChild(lamelloParamXmlElementFromParam);
						}
						xmlElement10.AppendChild(xmlElement16);
					}
					foreach (CBaseLock lockj in panel.Locks)
					{
						XmlElement xmlElement17 = xmlDocument.CreateElement("Machining");
						xmlElement17.SetAttribute("ID", lockj.GuIdCode.ToString());
						xmlElement17.SetAttribute("Type", "1001");
						xmlElement17.SetAttribute("IsGenCode", lockj.IsUnprocessed ? "0" : "2");
						// Lock positions are not written as coordinates; X, Y and Z are fixed at
						// -1 and no quadrant offset applies.
						xmlElement17.SetAttribute("X", "-1");
						xmlElement17.SetAttribute("Y", "-1");
						xmlElement17.SetAttribute("Z", "-1");
						SetXmlFaceInfomation(xmlElement17, lockj.OperatePlane);
						// The lock's ParamObj is passed on without a null check, unlike slots and
						// lamellos.
						XmlElement lockParamXmlElementFromParam = GetLockParamXmlElementFromParam(xmlDocument, lockj.ParamObj);
						xmlElement17.AppendChild(lockParamXmlElementFromParam);
						xmlElement10.AppendChild(xmlElement17);
					}
					// ObjCollection is dispatched on ObjectType. Types not matched by any branch
					// are skipped without output. Of these objects, only CustomDiagram receives
					// the quadrant offset.
					foreach (BaseCamObject baseCamObject in panel.ObjCollection)
					{
						bool flag44 = baseCamObject.ObjectType == CamObjectType.SkeletalLine;
						if (flag44)
						{
							CBaseSkeletalLine cbaseSkeletalLine = (CBaseSkeletalLine)baseCamObject;
							XmlElement xmlElement18 = xmlDocument.CreateElement("Machining");
							xmlElement18.SetAttribute("ID", cbaseSkeletalLine.GuIdCode.ToString());
							xmlElement18.SetAttribute("Type", "1015");
							xmlElement18.SetAttribute("IsGenCode", cbaseSkeletalLine.IsUnprocessed ? "0" : "2");
							SetXmlFaceInfomation(xmlElement18, cbaseSkeletalLine.OperatePlane);
							XmlElement skeletalProcessingParamXmlElementFromParam = GetSkeletalProcessingParamXmlElementFromParam(xmlDocument, cbaseSkeletalLine.ParamObj);
							xmlElement18.AppendChild(skeletalProcessingParamXmlElementFromParam);
							xmlElement10.AppendChild(xmlElement18);
						}
						else
						{
							bool flag45 = baseCamObject.ObjectType == CamObjectType.SkeletonDoorBoardT;
							if (flag45)
							{
								CBaseSkeletonDoorBoardT cbaseSkeletonDoorBoardT = (CBaseSkeletonDoorBoardT)baseCamObject;
								XmlElement xmlElement19 = xmlDocument.CreateElement("Machining");
								xmlElement19.SetAttribute("ID", cbaseSkeletonDoorBoardT.GuIdCode.ToString());
								xmlElement19.SetAttribute("Type", "1022");
								xmlElement19.SetAttribute("IsGenCode", cbaseSkeletonDoorBoardT.IsUnprocessed ? "0" : "2");
								SetXmlFaceInfomation(xmlElement19, cbaseSkeletonDoorBoardT.OperatePlane);
								XmlElement skeletonDoorBoardTParamXmlElementFromParam = GetSkeletonDoorBoardTParamXmlElementFromParam(xmlDocument, cbaseSkeletonDoorBoardT.ParamObj);
								xmlElement19.AppendChild(skeletonDoorBoardTParamXmlElementFromParam);
								xmlElement10.AppendChild(xmlElement19);
							}
							else
							{
								bool flag46 = baseCamObject.ObjectType == CamObjectType.SkeletonDoorBoardL;
								if (flag46)
								{
									CBaseSkeletonDoorBoardL cbaseSkeletonDoorBoardL = (CBaseSkeletonDoorBoardL)baseCamObject;
									XmlElement xmlElement20 = xmlDocument.CreateElement("Machining");
									xmlElement20.SetAttribute("ID", cbaseSkeletonDoorBoardL.GuIdCode.ToString());
									xmlElement20.SetAttribute("Type", "1021");
									xmlElement20.SetAttribute("IsGenCode", cbaseSkeletonDoorBoardL.IsUnprocessed ? "0" : "2");
									SetXmlFaceInfomation(xmlElement20, cbaseSkeletonDoorBoardL.OperatePlane);
									XmlElement processingParamXmlElementFromParam = ParamToSkeletalBoardL.GetProcessingParamXmlElementFromParam(xmlDocument, cbaseSkeletonDoorBoardL.ParamObj);
									xmlElement20.AppendChild(processingParamXmlElementFromParam);
									xmlElement10.AppendChild(xmlElement20);
								}
								else
								{
									bool flag47 = baseCamObject.ObjectType == CamObjectType.DoorHole;
									if (flag47)
									{
										CBaseDoorHole cbaseDoorHole = (CBaseDoorHole)baseCamObject;
										XmlElement xmlElement21 = xmlDocument.CreateElement("Machining");
										xmlElement21.SetAttribute("ID", cbaseDoorHole.GuIdCode.ToString());
										xmlElement21.SetAttribute("Type", "1023");
										xmlElement21.SetAttribute("IsGenCode", cbaseDoorHole.IsUnprocessed ? "0" : "2");
										SetXmlFaceInfomation(xmlElement21, cbaseDoorHole.OperatePlane);
										XmlElement doorHoleParamXmlElementFromParam = GetDoorHoleParamXmlElementFromParam(xmlDocument, cbaseDoorHole.ParamObj);
										xmlElement21.AppendChild(doorHoleParamXmlElementFromParam);
										xmlElement10.AppendChild(xmlElement21);
									}
									else
									{
										bool flag48 = baseCamObject.ObjectType == CamObjectType.DoorHandle;
										if (flag48)
										{
											CBaseDoorHandle cbaseDoorHandle = (CBaseDoorHandle)baseCamObject;
											XmlElement xmlElement22 = xmlDocument.CreateElement("Machining");
											xmlElement22.SetAttribute("ID", cbaseDoorHandle.GuIdCode.ToString());
											xmlElement22.SetAttribute("Type", "1003");
											xmlElement22.SetAttribute("IsGenCode", cbaseDoorHandle.IsUnprocessed ? "0" : "2");
											SetXmlFaceInfomation(xmlElement22, cbaseDoorHandle.OperatePlane);
											XmlElement doorHandleParamXmlElementFromParam = GetDoorHandleParamXmlElementFromParam(xmlDocument, cbaseDoorHandle.ParamObj);
											xmlElement22.AppendChild(doorHandleParamXmlElementFromParam);
											xmlElement10.AppendChild(xmlElement22);
										}
										else
										{
											bool flag49 = baseCamObject.ObjectType == CamObjectType.UniversalSlot;
											if (flag49)
											{
												CBaseUniversalSlot cbaseUniversalSlot = (CBaseUniversalSlot)baseCamObject;
												XmlElement xmlElement23 = xmlDocument.CreateElement("Machining");
												xmlElement23.SetAttribute("ID", cbaseUniversalSlot.GuIdCode.ToString());
												xmlElement23.SetAttribute("Type", "1013");
												xmlElement23.SetAttribute("IsGenCode", cbaseUniversalSlot.IsUnprocessed ? "0" : "2");
												SetXmlFaceInfomation(xmlElement23, cbaseUniversalSlot.OperatePlane);
												XmlElement universalSlotParamXmlElementFromParam = GetUniversalSlotParamXmlElementFromParam(xmlDocument, cbaseUniversalSlot.ParamObj);
												xmlElement23.AppendChild(universalSlotParamXmlElementFromParam);
												xmlElement10.AppendChild(xmlElement23);
											}
											else
											{
												bool flag50 = baseCamObject.ObjectType == CamObjectType.DoorStraightener;
												if (flag50)
												{
													CBaseDoorStraightener cbaseDoorStraightener = (CBaseDoorStraightener)baseCamObject;
													XmlElement xmlElement24 = xmlDocument.CreateElement("Machining");
													xmlElement24.SetAttribute("ID", cbaseDoorStraightener.GuIdCode.ToString());
													xmlElement24.SetAttribute("Type", "1008");
													xmlElement24.SetAttribute("IsGenCode", cbaseDoorStraightener.IsUnprocessed ? "0" : "2");
													SetXmlFaceInfomation(xmlElement24, cbaseDoorStraightener.OperatePlane);
													XmlElement doorStraightenerParamXmlElementFromParam = GetDoorStraightenerParamXmlElementFromParam(xmlDocument, cbaseDoorStraightener.ParamObj);
													xmlElement24.AppendChild(doorStraightenerParamXmlElementFromParam);
													xmlElement10.AppendChild(xmlElement24);
												}
												else
												{
													bool flag51 = baseCamObject.ObjectType == CamObjectType.DoorLock;
													if (flag51)
													{
														CBaseDoorLock cbaseDoorLock = (CBaseDoorLock)baseCamObject;
														XmlElement xmlElement25 = xmlDocument.CreateElement("Machining");
														xmlElement25.SetAttribute("ID", cbaseDoorLock.GuIdCode.ToString());
														xmlElement25.SetAttribute("Type", "1009");
														xmlElement25.SetAttribute("IsGenCode", cbaseDoorLock.IsUnprocessed ? "0" : "2");
														SetXmlFaceInfomation(xmlElement25, cbaseDoorLock.OperatePlane);
														XmlElement doorLockParamXmlElementFromParam = GetDoorLockParamXmlElementFromParam(xmlDocument, cbaseDoorLock.ParamObj);
														xmlElement25.AppendChild(doorLockParamXmlElementFromParam);
														xmlElement10.AppendChild(xmlElement25);
													}
													else
													{
														bool flag52 = baseCamObject.ObjectType == CamObjectType.DoorCloser;
														if (flag52)
														{
															CBaseDoorCloser cbaseDoorCloser = (CBaseDoorCloser)baseCamObject;
															XmlElement xmlElement26 = xmlDocument.CreateElement("Machining");
															xmlElement26.SetAttribute("ID", cbaseDoorCloser.GuIdCode.ToString());
															xmlElement26.SetAttribute("Type", "1014");
															xmlElement26.SetAttribute("IsGenCode", cbaseDoorCloser.IsUnprocessed ? "0" : "2");
															SetXmlFaceInfomation(xmlElement26, cbaseDoorCloser.OperatePlane);
															XmlElement doorCloserParamXmlElementFromParam = GetDoorCloserParamXmlElementFromParam(xmlDocument, cbaseDoorCloser.ParamObj);
															xmlElement26.AppendChild(doorCloserParamXmlElementFromParam);
															xmlElement10.AppendChild(xmlElement26);
														}
														else
														{
															bool flag53 = baseCamObject.ObjectType == CamObjectType.HeavenEarthSide;
															if (flag53)
															{
																CBaseHeavenEarthSide cbaseHeavenEarthSide = (CBaseHeavenEarthSide)baseCamObject;
																XmlElement xmlElement27 = xmlDocument.CreateElement("Machining");
																xmlElement27.SetAttribute("ID", cbaseHeavenEarthSide.GuIdCode.ToString());
																xmlElement27.SetAttribute("Type", "1010");
																xmlElement27.SetAttribute("IsGenCode", cbaseHeavenEarthSide.IsUnprocessed ? "0" : "2");
																SetXmlFaceInfomation(xmlElement27, cbaseHeavenEarthSide.OperatePlane);
																XmlElement heavenEarthSideParamXmlElementFromParam = GetHeavenEarthSideParamXmlElementFromParam(xmlDocument, cbaseHeavenEarthSide.ParamObj);
																xmlElement27.AppendChild(heavenEarthSideParamXmlElementFromParam);
																xmlElement10.AppendChild(xmlElement27);
															}
															else
															{
																bool flag54 = baseCamObject.ObjectType == CamObjectType.HeavenEarthUp;
																if (flag54)
																{
																	CBaseHeavenEarthUp cbaseHeavenEarthUp = (CBaseHeavenEarthUp)baseCamObject;
																	XmlElement xmlElement28 = xmlDocument.CreateElement("Machining");
																	xmlElement28.SetAttribute("ID", cbaseHeavenEarthUp.GuIdCode.ToString());
																	xmlElement28.SetAttribute("Type", "1011");
																	xmlElement28.SetAttribute("IsGenCode", cbaseHeavenEarthUp.IsUnprocessed ? "0" : "2");
																	SetXmlFaceInfomation(xmlElement28, cbaseHeavenEarthUp.OperatePlane);
																	XmlElement heavenEarthUpParamXmlElementFromParam = GetHeavenEarthUpParamXmlElementFromParam(xmlDocument, cbaseHeavenEarthUp.ParamObj);
																	xmlElement28.AppendChild(heavenEarthUpParamXmlElementFromParam);
																	xmlElement10.AppendChild(xmlElement28);
																}
																else
																{
																	bool flag55 = baseCamObject.ObjectType == CamObjectType.WindowBlind;
																	if (flag55)
																	{
																		CBaseWindowBlind cbaseWindowBlind = (CBaseWindowBlind)baseCamObject;
																		XmlElement xmlElement29 = xmlDocument.CreateElement("Machining");
																		xmlElement29.SetAttribute("ID", cbaseWindowBlind.GuIdCode.ToString());
																		xmlElement29.SetAttribute("Type", "1016");
																		xmlElement29.SetAttribute("IsGenCode", cbaseWindowBlind.IsUnprocessed ? "0" : "2");
																		SetXmlFaceInfomation(xmlElement29, cbaseWindowBlind.OperatePlane);
																		XmlElement windowBlindsParamXmlElementFromParam = GetWindowBlindsParamXmlElementFromParam(xmlDocument, cbaseWindowBlind.ParamObj);
																		xmlElement29.AppendChild(windowBlindsParamXmlElementFromParam);
																		xmlElement10.AppendChild(xmlElement29);
																	}
																	else
																	{
																		bool flag56 = baseCamObject.ObjectType == CamObjectType.WaistDowel;
																		if (flag56)
																		{
																			CBaseWaistDowel cbaseWaistDowel = (CBaseWaistDowel)baseCamObject;
																			XmlElement xmlElement30 = xmlDocument.CreateElement("Machining");
																			xmlElement30.SetAttribute("ID", cbaseWaistDowel.GuIdCode.ToString());
																			xmlElement30.SetAttribute("Type", "1017");
																			xmlElement30.SetAttribute("IsGenCode", cbaseWaistDowel.IsUnprocessed ? "0" : "2");
																			SetXmlFaceInfomation(xmlElement30, cbaseWaistDowel.OperatePlane);
																			XmlElement waistDowelsParamXmlElementFromParam = GetWaistDowelsParamXmlElementFromParam(xmlDocument, cbaseWaistDowel.ParamObj);
																			xmlElement30.AppendChild(waistDowelsParamXmlElementFromParam);
																			xmlElement10.AppendChild(xmlElement30);
																		}
																		else
																		{
																			bool flag57 = baseCamObject.ObjectType == CamObjectType.DoorDovetail;
																			if (flag57)
																			{
																				BaseDoorDovetail baseDoorDovetail = (BaseDoorDovetail)baseCamObject;
																				XmlElement xmlElement31 = xmlDocument.CreateElement("Machining");
																				xmlElement31.SetAttribute("ID", baseDoorDovetail.GuIdCode.ToString());
																				xmlElement31.SetAttribute("Type", "1018");
																				xmlElement31.SetAttribute("IsGenCode", baseDoorDovetail.IsUnprocessed ? "0" : "2");
																				SetXmlFaceInfomation(xmlElement31, baseDoorDovetail.OperatePlane);
																				XmlElement dovetailParamXmlElementFromParam = GetDovetailParamXmlElementFromParam(xmlDocument, baseDoorDovetail.ParamObj);
																				xmlElement31.AppendChild(dovetailParamXmlElementFromParam);
																				xmlElement10.AppendChild(xmlElement31);
																			}
																			else
																			{
																				bool flag58 = baseCamObject.ObjectType == CamObjectType.TenonJointKnife;
																				if (flag58)
																				{
																					BaseTenonJointKnife baseTenonJointKnife = (BaseTenonJointKnife)baseCamObject;
																					XmlElement xmlElement32 = xmlDocument.CreateElement("Machining");
																					xmlElement32.SetAttribute("ID", baseTenonJointKnife.GuIdCode.ToString());
																					xmlElement32.SetAttribute("Type", "1019");
																					xmlElement32.SetAttribute("IsGenCode", baseTenonJointKnife.IsUnprocessed ? "0" : "2");
																					SetXmlFaceInfomation(xmlElement32, baseTenonJointKnife.OperatePlane);
																					XmlElement tenonJointKnifeParamXmlElementFromParam = GetTenonJointKnifeParamXmlElementFromParam(xmlDocument, baseTenonJointKnife.ParamObj);
																					xmlElement32.AppendChild(tenonJointKnifeParamXmlElementFromParam);
																					xmlElement10.AppendChild(xmlElement32);
																				}
																				else
																				{
																					bool flag59 = baseCamObject.ObjectType == CamObjectType.CustomDiagram;
																					if (flag59)
																					{
																						BaseCustomDiagram baseCustomDiagram = (BaseCustomDiagram)baseCamObject;
																						XmlElement xmlElement33 = xmlDocument.CreateElement("Machining");
																						xmlElement33.SetAttribute("ID", baseCustomDiagram.GuIdCode.ToString());
																						xmlElement33.SetAttribute("Type", "1020");
																						xmlElement33.SetAttribute("IsGenCode", baseCustomDiagram.IsUnprocessed ? "0" : "2");
																						SetXmlFaceInfomation(xmlElement33, baseCustomDiagram.OperatePlane);
																						// The offset vector is passed on so the diagram's
																						// coordinates can be shifted the same way as the
																						// outline.
																						XmlElement customDiagramParamXmlElementFromParam = GetCustomDiagramParamXmlElementFromParam(xmlDocument, baseCustomDiagram.ParamObj, vector);
																						xmlElement33.AppendChild(customDiagramParamXmlElementFromParam);
																						xmlElement10.AppendChild(xmlElement33);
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
					// Handles from this list are written with the same Type 1003 as DoorHandle
					// objects in ObjCollection, so a handle present in both is written twice.
					foreach (CBaseDoorHandle baseDoorHandle in panel.DoorHandles)
					{
						XmlElement xmlElement34 = xmlDocument.CreateElement("Machining");
						xmlElement34.SetAttribute("ID", baseDoorHandle.GuIdCode.ToString());
						xmlElement34.SetAttribute("Type", "1003");
						xmlElement34.SetAttribute("IsGenCode", baseDoorHandle.IsUnprocessed ? "0" : "2");
						SetXmlFaceInfomation(xmlElement34, baseDoorHandle.OperatePlane);
						XmlElement doorHandleParamXmlElementFromParam = GetDoorHandleParamXmlElementFromParam(xmlDocument, baseDoorHandle.ParamObj);
						xmlElement34.AppendChild(doorHandleParamXmlElementFromParam);
						xmlElement10.AppendChild(xmlElement34);
					}
					// Hinges are grouped by ParentMainGuIdCode and only the first of each group is
					// written, so several hinges sharing a parent produce one Type 1004 machining.
					// GroupBy keeps the order in which parents first appear.
					foreach (CBaseDoorHinge baseDoorHinge in from it in panel.DoorHinges
															 group it by it.ParentMainGuIdCode into it
															 select Enumerable.First<CBaseDoorHinge>(it))
					{
						XmlElement xmlElement35 = xmlDocument.CreateElement("Machining");
						xmlElement35.SetAttribute("ID", baseDoorHinge.GuIdCode.ToString());
						xmlElement35.SetAttribute("Type", "1004");
						xmlElement35.SetAttribute("IsGenCode", baseDoorHinge.IsUnprocessed ? "0" : "2");
						SetXmlFaceInfomation(xmlElement35, baseDoorHinge.OperatePlane);
						XmlElement doorHingesParamXmlElementFromParam = GetDoorHingesParamXmlElementFromParam(xmlDocument, baseDoorHinge.ParamObj);
						xmlElement35.AppendChild(doorHingesParamXmlElementFromParam);
						xmlElement10.AppendChild(xmlElement35);
					}
					foreach (CBaseDoorGemel baseDoorGemel in panel.DoorGemels)
					{
						XmlElement xmlElement36 = xmlDocument.CreateElement("Machining");
						xmlElement36.SetAttribute("ID", baseDoorGemel.GuIdCode.ToString());
						xmlElement36.SetAttribute("Type", "1005");
						xmlElement36.SetAttribute("IsGenCode", baseDoorGemel.IsUnprocessed ? "0" : "2");
						SetXmlFaceInfomation(xmlElement36, baseDoorGemel.OperatePlane);
						XmlElement cdoorGemelParamXmlElementFromParam = GetCDoorGemelParamXmlElementFromParam(xmlDocument, baseDoorGemel.ParamObj, baseDoorGemel.ParentGuIdCode);
						xmlElement36.AppendChild(cdoorGemelParamXmlElementFromParam);
						xmlElement10.AppendChild(xmlElement36);
					}
					foreach (CBaseObliqueSlot baseObliqueSlot in panel.ObliqueSlots)
					{
						XmlElement xmlElement37 = xmlDocument.CreateElement("Machining");
						xmlElement37.SetAttribute("ID", baseObliqueSlot.GuIdCode.ToString());
						xmlElement37.SetAttribute("Type", "1006");
						xmlElement37.SetAttribute("IsGenCode", baseObliqueSlot.IsUnprocessed ? "0" : "2");
						SetXmlFaceInfomation(xmlElement37, baseObliqueSlot.OperatePlane);
						XmlElement obliqueSlotParamXmlElementFromParam = GetObliqueSlotParamXmlElementFromParam(xmlDocument, baseObliqueSlot.ParamObj);
						xmlElement37.AppendChild(obliqueSlotParamXmlElementFromParam);
						xmlElement10.AppendChild(xmlElement37);
					}
					foreach (CBaseObliqueHole cbaseObliqueHole in panel.ObliqueHoles)
					{
						// Oblique holes always write Z, whatever their operate plane, unlike
						// ordinary holes.
						Vector3 point2 = cbaseObliqueHole.CenterPoint + vector;
						XmlElement xmlElement38 = xmlDocument.CreateElement("Machining");
						xmlElement38.SetAttribute("ID", cbaseObliqueHole.GuIdCode.ToString());
						xmlElement38.SetAttribute("Type", "1012");
						xmlElement38.SetAttribute("Z", point2.Z.ToString("0.00"));
						xmlElement38.SetAttribute("IsGenCode", cbaseObliqueHole.IsUnprocessed ? "0" : "2");
						SetXmlFaceInfomation(xmlElement38, cbaseObliqueHole.OperatePlane);
						SetXmlCustomerFaceInfomation(xmlElement38, "ObliqueFace", cbaseObliqueHole.ObliqueFace);
						xmlElement38.SetAttribute("X", point2.X.ToString("0.00"));
						xmlElement38.SetAttribute("Y", point2.Y.ToString("0.00"));
						xmlElement38.SetAttribute("Depth", cbaseObliqueHole.Depth.ToString("0.00"));
						xmlElement38.SetAttribute("Diameter", cbaseObliqueHole.Diameter.ToString("0.00"));
						xmlElement38.SetAttribute("IsLamelloRelated", cbaseObliqueHole.IsLamelloRelated.ToString());
						xmlElement38.SetAttribute("RelatedId", cbaseObliqueHole.RelatedId);
						xmlElement38.SetAttribute("ParentMainGuIdCode", cbaseObliqueHole.ParentMainGuIdCode);
						xmlElement38.SetAttribute("IsFromObliquePlane", cbaseObliqueHole.IsFromObliquePlane.ToString());
						xmlElement38.SetAttribute("DepthLeave", cbaseObliqueHole.DepthLeave.ToString());
						xmlElement38.SetAttribute("ToolNo", cbaseObliqueHole.ToolNo.ToString());
						xmlElement10.AppendChild(xmlElement38);
					}
					foreach (CBaseDoorKeyHole baseDoorKeyHole in panel.DoorKeyHoles)
					{
						XmlElement xmlElement39 = xmlDocument.CreateElement("Machining");
						xmlElement39.SetAttribute("ID", baseDoorKeyHole.GuIdCode.ToString());
						xmlElement39.SetAttribute("Type", "1007");
						xmlElement39.SetAttribute("IsGenCode", baseDoorKeyHole.IsUnprocessed ? "0" : "2");
						SetXmlFaceInfomation(xmlElement39, baseDoorKeyHole.OperatePlane);
						XmlElement doorKeyHoleParamXmlElementFromParam = GetDoorKeyHoleParamXmlElementFromParam(xmlDocument, baseDoorKeyHole.ParamObj);
						xmlElement39.AppendChild(doorKeyHoleParamXmlElementFromParam);
						xmlElement10.AppendChild(xmlElement39);
					}
					// The panel outline is exported last as its own Type 3 contour on face 5 with
					// ID "0". It starts at the first outline vertex, shifted by the quadrant
					// offset.
					XmlElement xmlElement40 = xmlDocument.CreateElement("Machining");
					xmlElement40.SetAttribute("ID", "0");
					xmlElement40.SetAttribute("Type", "3");
					xmlElement40.SetAttribute("Face", "5");
					xmlElement40.SetAttribute("X", (panel.Vertexes[0].Position.X + vector.X).ToString("0.00"));
					xmlElement40.SetAttribute("Y", (panel.Vertexes[0].Position.Y + vector.Y).ToString("0.00"));
					xmlElement40.SetAttribute("GrooveType", "0");
					// IsClosed is "false" and only the listed vertices produce lines, so no extra
					// segment back to the start is written.
					xmlElement40.SetAttribute("IsClosed", "false");
					XmlElement xmlElement41 = xmlDocument.CreateElement("Lines");
					for (int k = 1; k < panel.Vertexes.Count; k++)
					{	
						// Z here is the offset's Z, which is always 0. Only X and Y are written.
						Vector3 point3 = new Vector3(panel.Vertexes[k].Position.X + vector.X, panel.Vertexes[k].Position.Y + vector.Y, vector.Z);

						XmlElement xmlElement42 = xmlDocument.CreateElement("Line");
						xmlElement42.SetAttribute("LineID", k.ToString());
						xmlElement42.SetAttribute("EndX", point3.X.ToString("0.00"));
						xmlElement42.SetAttribute("EndY", point3.Y.ToString("0.00"));
						// Same bulge-to-angle rule as for millings: the segment from vertex k-1 to
						// vertex k uses vertex k-1's bulge, so the last vertex's bulge is never
						// read.
						xmlElement42.SetAttribute("Angle", Math.Round(-Math.Atan(panel.Vertexes[k - 1].Bulge) * 4.0 * 57.29577951308232, 0).ToString("0.00"));
						xmlElement41.AppendChild(xmlElement42);
					}
					xmlElement40.AppendChild(xmlElement41);
					xmlElement10.AppendChild(xmlElement40);
					xmlElement5.AppendChild(xmlElement10);
					// The sort element is appended after Machines, so it follows all machining
					// entries of the panel.
					xmlElement5.AppendChild(GetMachineSortXMLFParam(xmlDocument, panel));
					xmlElement4.AppendChild(xmlElement5);
				}
			}
				
			// Every panel goes into a single Cabinet. An empty panel list still writes the full
			// Root/Cabinets/Cabinet/Panels chain with no Panel children.
			xmlElement3.AppendChild(xmlElement4);
			xmlElement2.AppendChild(xmlElement3);
			xmlElement.AppendChild(xmlElement2);
			xmlDocument.AppendChild(xmlElement);
            
			try
			{
				// The target directory is created first. StreamWriter with append false replaces
				// an existing file.
				FileHelper.CreateDirectory(FileHelper.GetFileDirByPath(filePath));
				// UTF8Encoding(false) writes UTF-8 without a byte-order mark.
				using (StreamWriter textWriter = new StreamWriter(filePath, false, new UTF8Encoding(false)))
				{
					xmlDocument.Save(textWriter);
				}
				// Set only after Save has finished and the writer has been disposed.
				result = true;
			}
			catch (Exception ex)
			{
				// Any directory or write failure is logged by message only, and the method returns
				// false.
				Log.Error(ex.Message, null);
			}
			return result;
		}
    }
}
