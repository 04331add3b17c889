/*
 * Converts the machining parameter objects for small tenon cutters, custom diagrams and waist
 * dowels into XmlElement nodes, and reads the first two back out of XML. Each writer builds its
 * element from the given XmlDocument and returns it without inserting it, so the caller must
 * append it. Each reader takes a node in the layout the matching writer produces and always
 * returns a new parameter object. Most scalar fields are written with ToString and read with
 * TryParse, so an absent or malformed attribute leaves the constructor default in place, while
 * nested point, rectangle and hole entries use Parse and throw on bad text. The custom-diagram
 * writer also moves every coordinate by an offset vector and, for coordinate method 1, re-encodes
 * the points as deltas; its reader keeps the stored values as they are.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using netModel.netTask;
using netDxf;
using netModel.netHole.CreatingEditingParam;
using Microsoft.JScript;
using Microsoft.JScript.Vsa;
using netCore.ParamHelper;

namespace netHole.OrderHelper
{
    public partial class COrderHelper
    {
        #region 小榫加工
        /// <summary>
        /// 将小榫在线编程刀具参数实例转为xml节点，
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="tenonJointKnifeParam"></param>
        /// <returns></returns>
        public static XmlElement GetTenonJointKnifeParamXmlElementFromParam(XmlDocument xmlDoc, TenonJointKnifeParam tenonJointKnifeParam)
        {
            // CreateElement only makes a node owned by xmlDoc and does not attach it anywhere. The
            // caller must append the returned element to a node of that same document, because
            // appending it to a node of another document throws ArgumentException.
            XmlElement xeOneKnifeParam = xmlDoc.CreateElement("TenonJointKnifeParam");
            // MachineId is always written, but the reader restores it only when its needMachineId
            // argument is true.
            xeOneKnifeParam.SetAttribute("MachineId", tenonJointKnifeParam.MachineId);
            // Enum values are written as their names through ToString. Enum.TryParse in the reader
            // accepts that name text, including comma-joined names for combined values, so
            // renaming an enum member stops stored data from parsing back to it.
            xeOneKnifeParam.SetAttribute("CurFace", tenonJointKnifeParam.CurFace.ToString());
            xeOneKnifeParam.SetAttribute("Direction", tenonJointKnifeParam.Direction.ToString());
            xeOneKnifeParam.SetAttribute("ZDirDatumFace", tenonJointKnifeParam.ZDirDatumFace.ToString());

            // Numbers use culture-sensitive ToString and the reader uses culture-sensitive
            // TryParse. A value such as 12.5 therefore round-trips only when both sides use the
            // same decimal separator; under a comma culture the text is "12,5".
            xeOneKnifeParam.SetAttribute("Width", tenonJointKnifeParam.Width.ToString());
            xeOneKnifeParam.SetAttribute("Depth", tenonJointKnifeParam.Depth.ToString());
            // The reader restores ToolNo as raw attribute text. Calling ToString here needs ToolNo
            // to be non-null.
            xeOneKnifeParam.SetAttribute("ToolNo", tenonJointKnifeParam.ToolNo.ToString());
            // Booleans are written as "True" or "False", and bool.TryParse reads these without
            // regard to case.
            xeOneKnifeParam.SetAttribute("IsProcess", tenonJointKnifeParam.IsProcess.ToString());
            xeOneKnifeParam.SetAttribute("SingleFeedRate", tenonJointKnifeParam.SingleFeedRate.ToString());
            // ProcessingMethod is read back with int.TryParse, so it has to stay integer text to
            // survive the round trip.
            xeOneKnifeParam.SetAttribute("ProcessingMethod", tenonJointKnifeParam.ProcessingMethod.ToString());
            xeOneKnifeParam.SetAttribute("BrokenSkinThickness", tenonJointKnifeParam.BrokenSkinThickness.ToString());
            xeOneKnifeParam.SetAttribute("BrokenSkinSpeed", tenonJointKnifeParam.BrokenSkinSpeed.ToString());
            xeOneKnifeParam.SetAttribute("MachiningSpeed", tenonJointKnifeParam.MachiningSpeed.ToString());
            return xeOneKnifeParam;
        }
        /// <summary>
        /// 将小榫xml节点，转为小榫在线编程刀具实例，
        /// </summary>
        /// <param name="nodeTenonJointKnife"></param>
        /// <param name="needMachineId"></param>
        /// <returns></returns>
        public static TenonJointKnifeParam GetTenonJointKnifeParamFromXmlElement(XmlNode nodeTenonJointKnife, bool needMachineId)
        {
            // For a null node the cast gives null, which the next check handles. A node that is
            // not an element, such as a text or comment node, makes the cast throw
            // InvalidCastException.
            XmlElement eleTenonJointKnife = (XmlElement)nodeTenonJointKnife;//获取小榫xml节点
            // Any field whose attribute is missing or does not parse keeps the value this
            // constructor set, so the result is never null.
            TenonJointKnifeParam tenonJointKnifeParam = new TenonJointKnifeParam();
            if (eleTenonJointKnife == null)
            {
                // A null node therefore gives an all-default instance instead of an exception.
                return tenonJointKnifeParam;
            }
            // When needMachineId is false or the attribute is absent, MachineId keeps its default.
            if (needMachineId && eleTenonJointKnife.HasAttribute("MachineId"))
            {
                tenonJointKnifeParam.MachineId = eleTenonJointKnife.GetAttribute("MachineId");
            }
            netToolLib.OperatePlaneFlags curface;
            // GetAttribute returns an empty string for a missing attribute and TryParse fails on
            // it, so a missing face keeps its default. Enum.TryParse also accepts numeric text, so
            // a number outside the defined members still parses.
            if (Enum.TryParse<netToolLib.OperatePlaneFlags>(eleTenonJointKnife.GetAttribute("CurFace"), out curface))
            {
                tenonJointKnifeParam.CurFace = curface;
            }
            netToolLib.OperatePlaneFlags direction;
            if (Enum.TryParse<netToolLib.OperatePlaneFlags>(eleTenonJointKnife.GetAttribute("Direction"), out direction))
            {
                tenonJointKnifeParam.Direction = direction;
            }
            netToolLib.OperatePlaneFlags zDirDatumFace;
            if (Enum.TryParse<netToolLib.OperatePlaneFlags>(eleTenonJointKnife.GetAttribute("ZDirDatumFace"), out zDirDatumFace))
            {
                tenonJointKnifeParam.ZDirDatumFace = zDirDatumFace;
            }

            double width;
            // Every number follows the same pattern. Width="" or Width="abc" leaves Width at its
            // default, while Width="8" sets it to 8.
            if (double.TryParse(eleTenonJointKnife.GetAttribute("Width"), out width))
            {
                tenonJointKnifeParam.Width = width;
            }
            double depth;
            if (double.TryParse(eleTenonJointKnife.GetAttribute("Depth"), out depth))
            {
                tenonJointKnifeParam.Depth = depth;
            }
            bool isProcess;
            if (bool.TryParse(eleTenonJointKnife.GetAttribute("IsProcess"), out isProcess))
            {
                tenonJointKnifeParam.IsProcess = isProcess;
            }
            double singleFeedRate;
            if (double.TryParse(eleTenonJointKnife.GetAttribute("SingleFeedRate"), out singleFeedRate))
            {
                tenonJointKnifeParam.SingleFeedRate = singleFeedRate;
            }
            int processingMethod;
            if (int.TryParse(eleTenonJointKnife.GetAttribute("ProcessingMethod"), out processingMethod))
            {
                tenonJointKnifeParam.ProcessingMethod = processingMethod;
            }
            double brokenSkinThickness;
            if (double.TryParse(eleTenonJointKnife.GetAttribute("BrokenSkinThickness"), out brokenSkinThickness))
            {
                tenonJointKnifeParam.BrokenSkinThickness = brokenSkinThickness;
            }
            double brokenSkinSpeed;
            if (double.TryParse(eleTenonJointKnife.GetAttribute("BrokenSkinSpeed"), out brokenSkinSpeed))
            {
                tenonJointKnifeParam.BrokenSkinSpeed = brokenSkinSpeed;
            }
            double machiningSpeed;
            if (double.TryParse(eleTenonJointKnife.GetAttribute("MachiningSpeed"), out machiningSpeed))
            {
                tenonJointKnifeParam.MachiningSpeed = machiningSpeed;
            }
            // ToolNo is taken as raw text with no parsing. A missing attribute gives an empty
            // string, not the constructor default.
            tenonJointKnifeParam.ToolNo = eleTenonJointKnife.GetAttribute("ToolNo");
            return tenonJointKnifeParam;
        }
        #endregion

        #region 自定义孔
        /// <summary>
        /// 将自定义孔实例转为xml节点，
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="customDiagramParam"></param>
        /// <returns></returns>
        public static XmlElement GetCustomDiagramParamXmlElementFromParam(XmlDocument xmlDoc, CCustomDiagramParam customDiagramParam, Vector3 deltPtV)
        {
            // deltPtV moves every stored X and Y by its X and Y: position points, rectangle
            // centers and corner points, and hole centers. Its Z is ignored, and lengths, depths
            // and diameters are written unchanged.
            XmlElement xeCustomDiagram = xmlDoc.CreateElement("CustomDiagramParam");
            xeCustomDiagram.SetAttribute("MachineId", customDiagramParam.MachineId);
            // ParentMachineId is left out when null or empty, and the reader then keeps its
            // default.
            if (!string.IsNullOrEmpty(customDiagramParam.ParentMachineId))
            {
                xeCustomDiagram.SetAttribute("ParentMachineId", customDiagramParam.ParentMachineId);
            }
            xeCustomDiagram.SetAttribute("CurFace", customDiagramParam.CurFace.ToString());
            xeCustomDiagram.SetAttribute("IsProcess", customDiagramParam.IsProcess.ToString());
            xeCustomDiagram.SetAttribute("MachiningMethod", customDiagramParam.MachiningMethod.ToString());
            xeCustomDiagram.SetAttribute("Depth", customDiagramParam.Depth.ToString());
            xeCustomDiagram.SetAttribute("ToolNo", customDiagramParam.ToolNo.ToString());
            // The reader takes ToolNoClearEdge, like ToolNo, as raw text.
            xeCustomDiagram.SetAttribute("ToolNoClearEdge", customDiagramParam.ToolNoClearEdge.ToString());
            // CoordinateMethod tells how the CustomerPosCoors list below is encoded: when it is 1,
            // the entries after the first are deltas between successive points.
            xeCustomDiagram.SetAttribute("CoordinateMethod", customDiagramParam.CoordinateMethod.ToString());

            XmlElement eleCustomerPosCoors = xmlDoc.CreateElement("CustomerPosCoors");
            // The points are first brought to absolute form so that the offset can be added to
            // each one. Adding deltPtV to every relative delta would change the spacing between
            // points instead of moving the shape.
            List<CustomPosition> customPositionAbsolute = ParamToCustomDiagram.ConvertToAbsolutePosition(customDiagramParam.CustomerPosCoors, customDiagramParam.CoordinateMethod);
            foreach (CustomPosition customPosition in customPositionAbsolute)
            {
                // Example: the absolute points (10,0), (15,5) and (15,20) with deltPtV (2,3)
                // become (12,3), (17,8) and (17,23).
                customPosition.X += deltPtV.X;
                customPosition.Y += deltPtV.Y;
            }
            // For method 1 the moved points are re-encoded. The first point stays absolute, and
            // each later point becomes its difference from the absolute point before it.
            // Continuing the example, the list becomes (12,3), (5,5), (0,15). Only the first entry
            // carries the offset, because the deltas do not change under a shift.
            if (customDiagramParam.CoordinateMethod == 1)
            {
                Vector2 prePt = Vector2.Zero;
                for (int i = 0; i < customPositionAbsolute.Count; i++)
                {
                    if (i == 0)
                    {
                        // prePt holds the previous point's absolute position and starts at the
                        // first point's Position.
                        prePt = customPositionAbsolute[i].Position;
                        continue; ;
                    }
                    // After these two subtractions the entry holds the delta. Adding that delta
                    // back to prePt gives this point's absolute position, which is the base for
                    // the next point. Trace: with prePt (12,3) and the point (17,8), the delta is
                    // (5,5) and prePt becomes (17,8).
                    customPositionAbsolute[i].X = customPositionAbsolute[i].X - prePt.X;
                    customPositionAbsolute[i].Y = customPositionAbsolute[i].Y - prePt.Y;
                    prePt.X += customPositionAbsolute[i].X;
                    prePt.Y += customPositionAbsolute[i].Y;
                }
            }
            // Points are written in list order. This order matters for delta encoding, because
            // moving one entry changes the absolute position of every point that follows it.
            foreach (CustomPosition customPosition in customPositionAbsolute)
            {
                XmlElement eleCustomerPosCoor = xmlDoc.CreateElement("CustomerPosCoor");
                eleCustomerPosCoor.SetAttribute("ID", customPosition.ID.ToString());
                eleCustomerPosCoor.SetAttribute("X", customPosition.X.ToString());
                eleCustomerPosCoor.SetAttribute("Y", customPosition.Y.ToString());
                eleCustomerPosCoor.SetAttribute("R", customPosition.R.ToString());
                eleCustomerPosCoors.AppendChild(eleCustomerPosCoor);
            }
            xeCustomDiagram.AppendChild(eleCustomerPosCoors);

            XmlElement eleCustomerRectangles = xmlDoc.CreateElement("CustomerRectangles");
            // Rectangles do not go through the coordinate conversion; their centers and corner
            // points only get the plain offset.
            foreach (CustomRectangle customerRectangle in customDiagramParam.CustomerRectangles)
            {
                XmlElement eleCustomerRectangle = xmlDoc.CreateElement("CustomerRectangle");
                eleCustomerRectangle.SetAttribute("ID", customerRectangle.ID.ToString());
                eleCustomerRectangle.SetAttribute("XLength", customerRectangle.XLength.ToString());
                eleCustomerRectangle.SetAttribute("YLength", customerRectangle.YLength.ToString());
                // For example, a center of (100,50) with deltPtV (2,3) is stored as (102,53),
                // while XLength and YLength stay as they are.
                eleCustomerRectangle.SetAttribute("CenterPointX", (customerRectangle.CenterPointX + deltPtV.X).ToString());
                eleCustomerRectangle.SetAttribute("CenterPointY", (customerRectangle.CenterPointY + deltPtV.Y).ToString());
                eleCustomerRectangle.SetAttribute("Depth", customerRectangle.Depth.ToString());
                eleCustomerRectangle.SetAttribute("ToolNo", customerRectangle.ToolNo.ToString());
                eleCustomerRectangle.SetAttribute("ClearAngleToolNo", customerRectangle.ClearAngleToolNo.ToString());
                XmlElement eleRectanglePoints = xmlDoc.CreateElement("RectanglePoints");
                // Each point in Points becomes a RectanglePoint child inside a RectanglePoints
                // wrapper, in list order. The reader walks them with the path
                // RectanglePoints/RectanglePoint.
                foreach (Vector2 pt in customerRectangle.Points)
                {
                    XmlElement eleRectanglePoint = xmlDoc.CreateElement("RectanglePoint");
                    eleRectanglePoint.SetAttribute("X", (pt.X + deltPtV.X).ToString());
                    eleRectanglePoint.SetAttribute("Y", (pt.Y + deltPtV.Y).ToString());
                    eleRectanglePoints.AppendChild(eleRectanglePoint);
                }
                eleCustomerRectangle.AppendChild(eleRectanglePoints);
                eleCustomerRectangles.AppendChild(eleCustomerRectangle);
            }
            xeCustomDiagram.AppendChild(eleCustomerRectangles);

            // The wrapper is named CustomHoles and its children CustomHole. The reader selects the
            // same names, so both sides must change together.
            XmlElement eleCustomerHoles = xmlDoc.CreateElement("CustomHoles");
            foreach (CustomHole customHole in customDiagramParam.CustomerHoles)
            {
                XmlElement xeCustomHole = xmlDoc.CreateElement("CustomHole");
                xeCustomHole.SetAttribute("ID", customHole.ID.ToString());
                // Hole centers get the offset, but Diameter and Depth do not.
                xeCustomHole.SetAttribute("CenterPointX", (customHole.CenterPointX + deltPtV.X).ToString());
                xeCustomHole.SetAttribute("CenterPointY", (customHole.CenterPointY + deltPtV.Y).ToString());
                xeCustomHole.SetAttribute("Diameter", customHole.Diameter.ToString());
                xeCustomHole.SetAttribute("Depth", customHole.Depth.ToString());
                xeCustomHole.SetAttribute("ToolNo", customHole.ToolNo.ToString());
                eleCustomerHoles.AppendChild(xeCustomHole);
            }
            xeCustomDiagram.AppendChild(eleCustomerHoles);

            // These attributes are set after the children are appended. XML attribute order
            // carries no meaning, so placing them here does not affect the reader.
            xeCustomDiagram.SetAttribute("NeedBrokenSide", customDiagramParam.NeedBrokenSide.ToString());
            xeCustomDiagram.SetAttribute("BrokenSkinThickness", customDiagramParam.BrokenSkinThickness.ToString());
            xeCustomDiagram.SetAttribute("BrokenSkinSpeed", customDiagramParam.BrokenSkinSpeed.ToString());
            xeCustomDiagram.SetAttribute("NeedClearEdge", customDiagramParam.NeedClearEdge.ToString());
            xeCustomDiagram.SetAttribute("ClearEdgeThickness", customDiagramParam.ClearEdgeThickness.ToString());
            xeCustomDiagram.SetAttribute("ClearEdgeSpeed", customDiagramParam.ClearEdgeSpeed.ToString());
            xeCustomDiagram.SetAttribute("ClearEdgeDirection", customDiagramParam.ClearEdgeDirection.ToString());
            xeCustomDiagram.SetAttribute("MachiningDirection", customDiagramParam.MachiningDirection.ToString());

            return xeCustomDiagram;
        }
        /// <summary>
        /// 将自定义孔xml节点，转为自定义孔实例，
        /// </summary>
        /// <param name="nodeCustomDiagram"></param>
        /// <param name="needMachineId"></param>
        /// <returns></returns>
        public static CCustomDiagramParam GetCustomDiagramFromXmlElement(XmlNode nodeCustomDiagram, bool needMachineId)
        {
            // The same cast rule applies here: a null node gives defaults and a node that is not
            // an element throws.
            XmlElement eleCustomDiagram = (XmlElement)nodeCustomDiagram;//获取自定义孔xml节点
            CCustomDiagramParam customDiagramParam = new CCustomDiagramParam();
            if (eleCustomDiagram == null)
            {
                return customDiagramParam;
            }
            //是否解析机器Id
            if (needMachineId)
            {
                // With needMachineId true, MachineId and ParentMachineId are each taken only if
                // present; otherwise the constructor defaults remain.
                if (eleCustomDiagram.HasAttribute("MachineId"))
                {
                    customDiagramParam.MachineId = eleCustomDiagram.GetAttribute("MachineId");
                }
                if (eleCustomDiagram.HasAttribute("ParentMachineId"))
                {
                    customDiagramParam.ParentMachineId = eleCustomDiagram.GetAttribute("ParentMachineId");
                }
            }

            netToolLib.OperatePlaneFlags curface;
            if (Enum.TryParse<netToolLib.OperatePlaneFlags>(eleCustomDiagram.GetAttribute("CurFace"), out curface))
            {
                customDiagramParam.CurFace = curface;
            }
            bool isProcess;
            if (bool.TryParse(eleCustomDiagram.GetAttribute("IsProcess"), out isProcess))
            {
                customDiagramParam.IsProcess = isProcess;
            }
            int machiningMethod;
            if (int.TryParse(eleCustomDiagram.GetAttribute("MachiningMethod"), out machiningMethod))
            {
                customDiagramParam.MachiningMethod = machiningMethod;
            }
            double depth;
            if (double.TryParse(eleCustomDiagram.GetAttribute("Depth"), out depth))
            {
                customDiagramParam.Depth = depth;
            }
            // The tool numbers are raw strings, and missing attributes give empty strings.
            customDiagramParam.ToolNo = eleCustomDiagram.GetAttribute("ToolNo");
            customDiagramParam.ToolNoClearEdge = eleCustomDiagram.GetAttribute("ToolNoClearEdge");
            int coordinateMethod;
            if (int.TryParse(eleCustomDiagram.GetAttribute("CoordinateMethod"), out coordinateMethod))
            {
                customDiagramParam.CoordinateMethod = coordinateMethod;
            }
            // The list is cleared first so that entries the constructor may have put there do not
            // mix with the stored ones.
            customDiagramParam.CustomerPosCoors.Clear();
            //读取自定义坐标点
            XmlElement eleCustomerPosCoors = (XmlElement)eleCustomDiagram.SelectSingleNode("CustomerPosCoors");
            // A missing wrapper leaves the list empty. Stored values are kept as written: they
            // still include the writer's deltPtV offset and, for method 1, stay delta-encoded.
            if (eleCustomerPosCoors != null)
            {
                foreach (XmlElement eleCustomerPosCoor in eleCustomerPosCoors.SelectNodes("CustomerPosCoor"))
                {
                    // Unlike the top-level fields, child coordinates use double.Parse. A missing
                    // or malformed X, Y or R becomes empty or bad text, which throws
                    // FormatException and ends the whole read instead of falling back to a
                    // default.
                    CustomPosition customPosition = new CustomPosition()
                    {
                        ID = eleCustomerPosCoor.GetAttribute("ID"),
                        X = double.Parse(eleCustomerPosCoor.GetAttribute("X")),
                        Y = double.Parse(eleCustomerPosCoor.GetAttribute("Y")),
                        R = double.Parse(eleCustomerPosCoor.GetAttribute("R")),
                    };
                    customDiagramParam.CustomerPosCoors.Add(customPosition);
                }
            }
            customDiagramParam.CustomerRectangles.Clear();
            XmlElement eleCustomerRectangles = (XmlElement)eleCustomDiagram.SelectSingleNode("CustomerRectangles");
            if (eleCustomerRectangles != null)
            {
                // Rectangle lengths, centers and Depth also use Parse, so each of them must be
                // present and numeric.
                foreach (XmlElement eleCustomerRectangle in eleCustomerRectangles.SelectNodes("CustomerRectangle"))
                {
                    CustomRectangle customerRectangle = new CustomRectangle()
                    {
                        ID = eleCustomerRectangle.GetAttribute("ID"),
                        XLength = double.Parse(eleCustomerRectangle.GetAttribute("XLength")),
                        YLength = double.Parse(eleCustomerRectangle.GetAttribute("YLength")),
                        CenterPointX = double.Parse(eleCustomerRectangle.GetAttribute("CenterPointX")),
                        CenterPointY = double.Parse(eleCustomerRectangle.GetAttribute("CenterPointY")),
                        Depth = double.Parse(eleCustomerRectangle.GetAttribute("Depth")),
                        ToolNo = eleCustomerRectangle.GetAttribute("ToolNo"),
                        ClearAngleToolNo = eleCustomerRectangle.GetAttribute("ClearAngleToolNo")
                    };
                    // This relative XPath selects the RectanglePoint elements two levels below the
                    // current rectangle, in document order, so the written corner order is kept.
                    foreach (XmlElement eleRectanglePoint in eleCustomerRectangle.SelectNodes("RectanglePoints/RectanglePoint"))
                    {
                        customerRectangle.Points.Add(new Vector2(double.Parse(eleRectanglePoint.GetAttribute("X")), double.Parse(eleRectanglePoint.GetAttribute("Y"))));
                    }
                    customDiagramParam.CustomerRectangles.Add(customerRectangle);
                }
            }

            // The same clear-then-fill rule applies, and a missing CustomHoles wrapper gives an
            // empty hole list.
            customDiagramParam.CustomerHoles.Clear();
            XmlElement eleCustomerHoles = (XmlElement)eleCustomDiagram.SelectSingleNode("CustomHoles");
            if (eleCustomerHoles != null)
            {
                foreach (XmlElement eleCustomHole in eleCustomerHoles.SelectNodes("CustomHole"))
                {
                    // Diameter is read back as the writer stored it.
                    CustomHole customHole = new CustomHole()
                    {
                        ID = eleCustomHole.GetAttribute("ID"),
                        CenterPointX = double.Parse(eleCustomHole.GetAttribute("CenterPointX")),
                        CenterPointY = double.Parse(eleCustomHole.GetAttribute("CenterPointY")),
                        Diameter = double.Parse(eleCustomHole.GetAttribute("Diameter")),
                        Depth = double.Parse(eleCustomHole.GetAttribute("Depth")),
                        ToolNo = eleCustomHole.GetAttribute("ToolNo"),
                    };
                    customDiagramParam.CustomerHoles.Add(customHole);
                }
            }
            // The trailing options go back to TryParse, so any of them that is missing keeps its
            // default.
            bool needBrokenSide;
            if (bool.TryParse(eleCustomDiagram.GetAttribute("NeedBrokenSide"), out needBrokenSide))
            {
                customDiagramParam.NeedBrokenSide = needBrokenSide;
            }
            double brokenSkinThickness;
            if (double.TryParse(eleCustomDiagram.GetAttribute("BrokenSkinThickness"), out brokenSkinThickness))
            {
                customDiagramParam.BrokenSkinThickness = brokenSkinThickness;
            }
            double brokenSkinSpeed;
            if (double.TryParse(eleCustomDiagram.GetAttribute("BrokenSkinSpeed"), out brokenSkinSpeed))
            {
                customDiagramParam.BrokenSkinSpeed = brokenSkinSpeed;
            }
            bool needClearEdge;
            if (bool.TryParse(eleCustomDiagram.GetAttribute("NeedClearEdge"), out needClearEdge))
            {
                customDiagramParam.NeedClearEdge = needClearEdge;
            }
            double clearEdgeThickness;
            if (double.TryParse(eleCustomDiagram.GetAttribute("ClearEdgeThickness"), out clearEdgeThickness))
            {
                customDiagramParam.ClearEdgeThickness = clearEdgeThickness;
            }
            double clearEdgeSpeed;
            if (double.TryParse(eleCustomDiagram.GetAttribute("ClearEdgeSpeed"), out clearEdgeSpeed))
            {
                customDiagramParam.ClearEdgeSpeed = clearEdgeSpeed;
            }
            int clearEdgeDirection;
            // ClearEdgeDirection and MachiningDirection are parsed as integers, so the text the
            // writer produced for them must be integer text.
            if (int.TryParse(eleCustomDiagram.GetAttribute("ClearEdgeDirection"), out clearEdgeDirection))
            {
                customDiagramParam.ClearEdgeDirection = clearEdgeDirection;
            }
            int machiningDirection;
            if (int.TryParse(eleCustomDiagram.GetAttribute("MachiningDirection"), out machiningDirection))
            {
                customDiagramParam.MachiningDirection = machiningDirection;
            }
            return customDiagramParam;
        }
        #endregion

        #region 腰稍加工
        /// <summary>
        /// 将腰稍实例转为xml节点，
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="waistDowelParam"></param>
        /// <returns></returns>
        public static XmlElement GetWaistDowelsParamXmlElementFromParam(XmlDocument xmlDoc, CWaistDowelParam waistDowelParam)
        {
            // Writes one element that holds the shared settings as attributes and has two
            // children, MaleTenonParam and FemaleTenonParam, with nearly the same attributes. No
            // coordinate offset is applied in this method.
            XmlElement xeWaistDowelParam = xmlDoc.CreateElement("WaistDowelParam");
            xeWaistDowelParam.SetAttribute("MachineId", waistDowelParam.MachineId);
            if (!string.IsNullOrEmpty(waistDowelParam.ParentMachineId))
            {
                xeWaistDowelParam.SetAttribute("ParentMachineId", waistDowelParam.ParentMachineId);
            }
            xeWaistDowelParam.SetAttribute("IsEnableForMale", waistDowelParam.IsEnableForMale.ToString());
            xeWaistDowelParam.SetAttribute("IsEnableForFemale", waistDowelParam.IsEnableForFemale.ToString());
            xeWaistDowelParam.SetAttribute("IsProcess", waistDowelParam.IsProcess.ToString());
            xeWaistDowelParam.SetAttribute("ZDirDatumFace", waistDowelParam.ZDirDatumFace.ToString());
            xeWaistDowelParam.SetAttribute("ArrowFace", waistDowelParam.ArrowFace.ToString());
            xeWaistDowelParam.SetAttribute("Direction", waistDowelParam.Direction.ToString());
            xeWaistDowelParam.SetAttribute("CurFace", waistDowelParam.CurFace.ToString());
            xeWaistDowelParam.SetAttribute("ObliquePlaneFace", waistDowelParam.ObliquePlaneFace.ToString());
            // As in the other writers, ParentMachineId is left out above when empty, while all of
            // these flags and faces are always written.
            xeWaistDowelParam.SetAttribute("IsCreateSingleMale", waistDowelParam.IsCreateSingleMale.ToString());

            //公榫
            XmlElement eleMaleTenonParam = xmlDoc.CreateElement("MaleTenonParam");
            // The male settings are copied field by field with ToString, so each of these members
            // must be non-null.
            eleMaleTenonParam.SetAttribute("DistanceXUp", waistDowelParam.MaleTenonParam.DistanceXUp.ToString());
            eleMaleTenonParam.SetAttribute("DistanceXDown", waistDowelParam.MaleTenonParam.DistanceXDown.ToString());
            eleMaleTenonParam.SetAttribute("CreateType", waistDowelParam.MaleTenonParam.CreateType.ToString());
            eleMaleTenonParam.SetAttribute("SpaceBetweenHole", waistDowelParam.MaleTenonParam.SpaceBetweenHole.ToString());
            eleMaleTenonParam.SetAttribute("Amount", waistDowelParam.MaleTenonParam.Amount.ToString());
            eleMaleTenonParam.SetAttribute("Depth", waistDowelParam.MaleTenonParam.Depth.ToString());
            eleMaleTenonParam.SetAttribute("Length", waistDowelParam.MaleTenonParam.Length.ToString());
            eleMaleTenonParam.SetAttribute("Width", waistDowelParam.MaleTenonParam.Width.ToString());
            eleMaleTenonParam.SetAttribute("SideToDownPanel", waistDowelParam.MaleTenonParam.SideToDownPanel.ToString());
            eleMaleTenonParam.SetAttribute("RotateAngle", waistDowelParam.MaleTenonParam.RotateAngle.ToString());
            eleMaleTenonParam.SetAttribute("ToolNo", waistDowelParam.MaleTenonParam.ToolNo.ToString());
            eleMaleTenonParam.SetAttribute("Radius", waistDowelParam.MaleTenonParam.Radius.ToString());
            eleMaleTenonParam.SetAttribute("FeedSpeed", waistDowelParam.MaleTenonParam.FeedSpeed.ToString());
            eleMaleTenonParam.SetAttribute("MachiningSpeed", waistDowelParam.MaleTenonParam.MachiningSpeed.ToString());
            eleMaleTenonParam.SetAttribute("MachiningDirection", waistDowelParam.MaleTenonParam.MachiningDirection.ToString());

            // Up positions become PositionCoor children with Index and Position. Down positions
            // become PositionCoorDown children with PositionDown, so the two lists differ by child
            // element and attribute names, not only by wrapper.
            XmlElement xeCustomerUpPosCoors = xmlDoc.CreateElement("CustomerUpPosCoors");
            foreach (var customerPointCoors in waistDowelParam.MaleTenonParam.CustomerUpPosCoors)
            {
                XmlElement xePositionCoor = xmlDoc.CreateElement("PositionCoor");
                xePositionCoor.SetAttribute("Index", customerPointCoors.Index.ToString());
                xePositionCoor.SetAttribute("Position", customerPointCoors.Position.ToString());
                xeCustomerUpPosCoors.AppendChild(xePositionCoor);
            }
            XmlElement xeCustomerDownPosCoors = xmlDoc.CreateElement("CustomerDownPosCoors");
            foreach (var customerPointCoors in waistDowelParam.MaleTenonParam.CustomerDownPosCoors)
            {
                XmlElement xePositionCoor = xmlDoc.CreateElement("PositionCoorDown");
                xePositionCoor.SetAttribute("Index", customerPointCoors.Index.ToString());
                xePositionCoor.SetAttribute("PositionDown", customerPointCoors.PositionDown.ToString());
                xeCustomerDownPosCoors.AppendChild(xePositionCoor);
            }
            // Both wrappers are appended even when their lists are empty, leaving empty elements
            // in the output.
            eleMaleTenonParam.AppendChild(xeCustomerUpPosCoors);
            eleMaleTenonParam.AppendChild(xeCustomerDownPosCoors);

            //母榫
            XmlElement eleFemaleTenonParam = xmlDoc.CreateElement("FemaleTenonParam");
            eleFemaleTenonParam.SetAttribute("DistanceXUp", waistDowelParam.FemaleTenonParam.DistanceXUp.ToString());
            eleFemaleTenonParam.SetAttribute("DistanceXDown", waistDowelParam.FemaleTenonParam.DistanceXDown.ToString());
            eleFemaleTenonParam.SetAttribute("CreateType", waistDowelParam.FemaleTenonParam.CreateType.ToString());
            eleFemaleTenonParam.SetAttribute("SpaceBetweenHole", waistDowelParam.FemaleTenonParam.SpaceBetweenHole.ToString());
            eleFemaleTenonParam.SetAttribute("Amount", waistDowelParam.FemaleTenonParam.Amount.ToString());
            eleFemaleTenonParam.SetAttribute("Depth", waistDowelParam.FemaleTenonParam.Depth.ToString());
            eleFemaleTenonParam.SetAttribute("Length", waistDowelParam.FemaleTenonParam.Length.ToString());
            eleFemaleTenonParam.SetAttribute("Width", waistDowelParam.FemaleTenonParam.Width.ToString());
            eleFemaleTenonParam.SetAttribute("SideToDownPanel", waistDowelParam.FemaleTenonParam.SideToDownPanel.ToString());
            eleFemaleTenonParam.SetAttribute("RotateAngle", waistDowelParam.FemaleTenonParam.RotateAngle.ToString());
            eleFemaleTenonParam.SetAttribute("ToolNo", waistDowelParam.FemaleTenonParam.ToolNo.ToString());
            // ToolNoObliqueSlot is written only for the female side.
            eleFemaleTenonParam.SetAttribute("ToolNoObliqueSlot", waistDowelParam.FemaleTenonParam.ToolNoObliqueSlot.ToString());
            eleFemaleTenonParam.SetAttribute("Radius", waistDowelParam.FemaleTenonParam.Radius.ToString());
            eleFemaleTenonParam.SetAttribute("FeedSpeed", waistDowelParam.FemaleTenonParam.FeedSpeed.ToString());
            eleFemaleTenonParam.SetAttribute("MachiningSpeed", waistDowelParam.FemaleTenonParam.MachiningSpeed.ToString());
            eleFemaleTenonParam.SetAttribute("MachiningDirection", waistDowelParam.FemaleTenonParam.MachiningDirection.ToString());

            // The female element uses the same wrapper and child names as the male one, so only
            // the parent element tells the two position sets apart.
            XmlElement femaleCustomerUpPosCoors = xmlDoc.CreateElement("CustomerUpPosCoors");
            foreach (var customerPointCoors in waistDowelParam.FemaleTenonParam.CustomerUpPosCoors)
            {
                XmlElement xePositionCoor = xmlDoc.CreateElement("PositionCoor");
                xePositionCoor.SetAttribute("Index", customerPointCoors.Index.ToString());
                xePositionCoor.SetAttribute("Position", customerPointCoors.Position.ToString());
                femaleCustomerUpPosCoors.AppendChild(xePositionCoor);
            }
            XmlElement femalexeCustomerDownPosCoors = xmlDoc.CreateElement("CustomerDownPosCoors");
            foreach (var customerPointCoors in waistDowelParam.FemaleTenonParam.CustomerDownPosCoors)
            {
                XmlElement xePositionCoor = xmlDoc.CreateElement("PositionCoorDown");
                xePositionCoor.SetAttribute("Index", customerPointCoors.Index.ToString());
                xePositionCoor.SetAttribute("PositionDown", customerPointCoors.PositionDown.ToString());
                femalexeCustomerDownPosCoors.AppendChild(xePositionCoor);
            }
            eleFemaleTenonParam.AppendChild(femaleCustomerUpPosCoors);
            eleFemaleTenonParam.AppendChild(femalexeCustomerDownPosCoors);

            // The male element is appended before the female one, so they appear in that order
            // under WaistDowelParam.
            xeWaistDowelParam.AppendChild(eleMaleTenonParam);
            xeWaistDowelParam.AppendChild(eleFemaleTenonParam);
            return xeWaistDowelParam;
        }
        #endregion
    }
}
