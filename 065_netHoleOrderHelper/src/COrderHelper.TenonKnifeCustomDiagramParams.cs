/*
 * Converts TenonJointKnifeParam, CCustomDiagramParam and CWaistDowelParam objects to XmlElement
 * nodes, and reads the first two back into new objects. Each writer creates its elements from the
 * caller's XmlDocument and returns them without a parent, so the caller decides where they go.
 * Each reader starts from a freshly constructed object and overwrites a top-level field only when
 * its attribute is present and parses. The custom diagram writer shifts every coordinate by a
 * caller-supplied offset, and its reader does not remove that offset. The waist dowel has a writer
 * only.
 */
using netCore.ParamHelper;
using netModel.netHole.CreatingEditingParam;
using netDxf;
using System;
using System.Collections.Generic;
using System.Xml;
using netToolLib;

namespace netHole.OrderHelper {
  /// <summary>
  /// COrderHelper功能说明：封装排序等方法，如封装通用排序算法、特殊暗铰位置排序等
  /// </summary>
  public partial class COrderHelper {
    #region 获取【暗铰刀孔参数】的相关Xml节点
    /// <summary>
    ///  根据参数对象【暗铰刀孔参数】，获取XmlElement对象
    /// </summary>
    /// <param name="xmlDoc">Xml文档对象</param>
    /// <param name="tenonJointKnifeParam">暗铰刀孔参数</param>
    /// <returns>XmlElement对象：暗铰刀孔参数的Xml节点</returns>
    public static XmlElement GetTenonJointKnifeParamXmlElementFromParam(XmlDocument xmlDoc, TenonJointKnifeParam tenonJointKnifeParam) {
      // 创建Xml节点
      XmlElement nodeTenonJointKnife = xmlDoc.CreateElement("TenonJointKnifeParam");
      // 设置Xml节点的属性（参数）
      nodeTenonJointKnife.SetAttribute("MachineId", tenonJointKnifeParam.MachineId);
      // Every value goes through ToString, so enums appear by member name, booleans as True or
      // False, and doubles in the current culture's number format. The reader's TryParse calls
      // also use the current culture, so the two sides agree when both run under the same culture.
      nodeTenonJointKnife.SetAttribute("CurFace", tenonJointKnifeParam.CurFace.ToString());
      nodeTenonJointKnife.SetAttribute("Direction", tenonJointKnifeParam.Direction.ToString());
      nodeTenonJointKnife.SetAttribute("ZDirDatumFace", tenonJointKnifeParam.ZDirDatumFace.ToString());
      // Width and Depth are doubles. ToString writes the shortest text that round-trips, so a
      // width of 12.5 is stored as "12.5" under a culture that uses a period as its decimal
      // separator.
      nodeTenonJointKnife.SetAttribute("Width", tenonJointKnifeParam.Width.ToString());
      nodeTenonJointKnife.SetAttribute("Depth", tenonJointKnifeParam.Depth.ToString());
      // ToolNo is read back as a raw string with no parsing, so the reader stores exactly the text
      // written here.
      nodeTenonJointKnife.SetAttribute("ToolNo", tenonJointKnifeParam.ToolNo.ToString());
      nodeTenonJointKnife.SetAttribute("IsProcess", tenonJointKnifeParam.IsProcess.ToString());
      nodeTenonJointKnife.SetAttribute("SingleFeedRate", tenonJointKnifeParam.SingleFeedRate.ToString());
      // ProcessingMethod is written as its integer value, not its name, because the reader parses
      // it with int.TryParse and casts it back. If the name were written, that parse would fail
      // and the default would be kept.
      nodeTenonJointKnife.SetAttribute("ProcessingMethod", ((int)tenonJointKnifeParam.ProcessingMethod).ToString());
      nodeTenonJointKnife.SetAttribute("BrokenSkinThickness", tenonJointKnifeParam.BrokenSkinThickness.ToString());
      nodeTenonJointKnife.SetAttribute("BrokenSkinSpeed", tenonJointKnifeParam.BrokenSkinSpeed.ToString());
      nodeTenonJointKnife.SetAttribute("MachiningSpeed", tenonJointKnifeParam.MachiningSpeed.ToString());

      // The element belongs to xmlDoc but has no parent. Appending it to a node of a different
      // XmlDocument throws, so it must be inserted into xmlDoc.
      return nodeTenonJointKnife;
    }

    /// <summary>
    /// 根据Xml节点对象获取【暗铰刀孔参数】对象
    /// </summary>
    /// <param name="nodeTenonJointKnife">Xml节点对象</param>
    /// <param name="needMachineId">是否需要获取机械Id</param>
    /// <returns>TenonJointKnifeParam对象：暗铰刀孔参数</returns>
    public static TenonJointKnifeParam GetTenonJointKnifeParamFromXmlElement(XmlNode nodeTenonJointKnife, bool needMachineId) {
      // 获取Xml节点对象
      XmlElement element = (XmlElement)nodeTenonJointKnife;

      // 根据Xml节点对象的属性（参数）设值
      TenonJointKnifeParam tenonJointKnifeParam = new TenonJointKnifeParam();
      // The cast above turns a null node into null, and it throws InvalidCastException for a node
      // that is not an element, such as a text or comment node. A null node gives back an object
      // holding only constructor defaults.
      if (element == null) {
        return tenonJointKnifeParam;
      }
      // 获取机械ID
      if (needMachineId) {
        // MachineId is copied only when the caller asks for it and the attribute exists. When
        // needMachineId is false, the new object keeps the id its constructor assigned.
        if (element.HasAttribute("MachineId")) {
          tenonJointKnifeParam.MachineId = element.GetAttribute("MachineId");
        }
      }
      // 加工面
      if (Enum.TryParse(element.GetAttribute("CurFace"), out OperatePlaneFlags curFace)) {
        // GetAttribute returns an empty string for a missing attribute, and every TryParse fails
        // on empty text. A missing or unreadable value therefore leaves the field at its
        // constructor default, here and in each guarded field below. Enum.TryParse accepts either
        // the member name the writer produces or a numeric string.
        tenonJointKnifeParam.CurFace = curFace;
      }
      // 加工方向
      if (Enum.TryParse(element.GetAttribute("Direction"), out OperatePlaneFlags direction)) {
        tenonJointKnifeParam.Direction = direction;
      }
      // Z向基准面
      if (Enum.TryParse(element.GetAttribute("ZDirDatumFace"), out OperatePlaneFlags zDirDatumFace)) {
        tenonJointKnifeParam.ZDirDatumFace = zDirDatumFace;
      }
      // 槽宽
      if (double.TryParse(element.GetAttribute("Width"), out double width)) {
        tenonJointKnifeParam.Width = width;
      }
      // 槽深
      if (double.TryParse(element.GetAttribute("Depth"), out double depth)) {
        tenonJointKnifeParam.Depth = depth;
      }
      // 暗铰刀类型
      tenonJointKnifeParam.ToolNo = element.GetAttribute("ToolNo");
      // 是否加工破边
      if (bool.TryParse(element.GetAttribute("IsProcess"), out bool isProcess)) {
        // bool.TryParse ignores case, so the True and False text written by bool.ToString parses
        // back in either case.
        tenonJointKnifeParam.IsProcess = isProcess;
      }
      // 单刀进给
      if (double.TryParse(element.GetAttribute("SingleFeedRate"), out double singleFeedRate)) {
        tenonJointKnifeParam.SingleFeedRate = singleFeedRate;
      }
      // 加工方式
      if (int.TryParse(element.GetAttribute("ProcessingMethod"), out int processingMethod)) {
        // C# allows this cast for any int. A number that matches no named member of
        // TenonJointKnifeProcessingMethodEnum is stored as that raw value.
        tenonJointKnifeParam.ProcessingMethod = (TenonJointKnifeProcessingMethodEnum)processingMethod;
      }
      // 破边厚度
      if (double.TryParse(element.GetAttribute("BrokenSkinThickness"), out double brokenSkinThickness)) {
        tenonJointKnifeParam.BrokenSkinThickness = brokenSkinThickness;
      }
      // 破边速度
      if (double.TryParse(element.GetAttribute("BrokenSkinSpeed"), out double brokenSkinSpeed)) {
        tenonJointKnifeParam.BrokenSkinSpeed = brokenSkinSpeed;
      }
      // 加工速度
      if (double.TryParse(element.GetAttribute("MachiningSpeed"), out double machiningSpeed)) {
        tenonJointKnifeParam.MachiningSpeed = machiningSpeed;
      }

      // ToolNo was assigned without a presence check, unlike the guarded fields. A node without
      // that attribute returns ToolNo as an empty string rather than its default.
      return tenonJointKnifeParam;
    }
    #endregion

    #region 获取【定制图形参数】的Xml节点
    /// <summary>
    ///  根据参数对象【定制图形参数】，获取XmlElement对象
    /// </summary>
    /// <param name="xmlDoc">Xml文档对象</param>
    /// <param name="customDiagramParam">定制图形参数</param>
    /// <param name="deltPtV">要叠加的坐标差</param>
    /// <returns>XmlElement对象：定制图形参数的Xml节点</returns>
    public static XmlElement GetCustomDiagramParamXmlElementFromParam(XmlDocument xmlDoc, CCustomDiagramParam customDiagramParam, Vector3 deltPtV) {
      // 创建【定制图形参数】XMl节点
      XmlElement nodeCustomDiagramParam = xmlDoc.CreateElement("CustomDiagramParam");
      // 赋值【定制图形参数】的属性
      nodeCustomDiagramParam.SetAttribute("MachineId", customDiagramParam.MachineId);
      // MachineIdClearEdge is written unconditionally. ParentMachineId is written only when it has
      // text, so an empty ParentMachineId leaves no attribute, and the reader then keeps the
      // default instead of storing an empty string.
      nodeCustomDiagramParam.SetAttribute("MachineIdClearEdge", customDiagramParam.MachineIdClearEdge);
      if (!String.IsNullOrEmpty(customDiagramParam.ParentMachineId)) {
        nodeCustomDiagramParam.SetAttribute("ParentMachineId", customDiagramParam.ParentMachineId);
      }
      nodeCustomDiagramParam.SetAttribute("CurFace", customDiagramParam.CurFace.ToString());
      nodeCustomDiagramParam.SetAttribute("IsReverse", customDiagramParam.IsReverse.ToString());
      nodeCustomDiagramParam.SetAttribute("IsProcess", customDiagramParam.IsProcess.ToString());
      // MachiningMethod and CoordinateMethod are integers that come back through int.TryParse.
      // ToolNo and ToolNoClearEdge come back as raw strings.
      nodeCustomDiagramParam.SetAttribute("MachiningMethod", customDiagramParam.MachiningMethod.ToString());
      nodeCustomDiagramParam.SetAttribute("Depth", customDiagramParam.Depth.ToString());
      nodeCustomDiagramParam.SetAttribute("ToolNo", customDiagramParam.ToolNo.ToString());
      nodeCustomDiagramParam.SetAttribute("ToolNoClearEdge", customDiagramParam.ToolNoClearEdge.ToString());
      // CoordinateMethod is stored before the points are written. The same value decides below
      // whether the points are written as plain positions or as a start point followed by
      // differences.
      nodeCustomDiagramParam.SetAttribute("CoordinateMethod", customDiagramParam.CoordinateMethod.ToString());
      // 创建【定制点椭圆】XMl节点
      XmlElement nodeCustomerPosCoors = xmlDoc.CreateElement("CustomerPosCoors");
      // 处理实际坐标该加上的坐标差
      List<CustomPosition> tempPositionInfos = ParamToCustomDiagram.ConvertToAbsolutePosition(customDiagramParam.CustomerPosCoors, customDiagramParam.CoordinateMethod);
      // 处理坐标
      foreach (CustomPosition customerPosInfo in tempPositionInfos) {
        // Every position in the list returned by ConvertToAbsolutePosition is moved by the
        // offset's X and Y. The Z component of deltPtV is not used anywhere in this method.
        customerPosInfo.X += deltPtV.X;
        customerPosInfo.Y += deltPtV.Y;
      }
      // 处理前判断坐标方式
      if (customDiagramParam.CoordinateMethod == 1) {
        // When CoordinateMethod is 1, the shifted points are rewritten as a start point followed
        // by step differences, and lastPositionInfo tracks the previous point. Example: shifted
        // points (10,5), (13,9), (20,9) are written as (10,5), (3,4), (7,0). Each difference is
        // taken between two points shifted by the same offset, so the offset cancels out and
        // survives only in the first point.
        Vector2 lastPositionInfo = Vector2.Zero;
        for (int i = 0; i < tempPositionInfos.Count; i++) {
          if (i == 0) {
            lastPositionInfo = tempPositionInfos[i].Position;
          } else {
            // The order matters. The difference must be taken while lastPositionInfo still holds
            // the previous point, and adding the difference back afterwards moves it onto this
            // point. Reversing the steps would produce zero differences.
            tempPositionInfos[i].X -= lastPositionInfo.X;
            tempPositionInfos[i].Y -= lastPositionInfo.Y;
            lastPositionInfo.X += tempPositionInfos[i].X;
            lastPositionInfo.Y += tempPositionInfos[i].Y;
          }
        }
      }
      // 构建【定制点椭圆】XMl节点
      foreach (CustomPosition customerPosInfo in tempPositionInfos) {
        // 创建【定制点椭圆】Node
        XmlElement nodeCustomerPosCoor = xmlDoc.CreateElement("CustomerPosCoor");
        // ID is written as text and read back verbatim. X and Y already include the offset, and
        // when CoordinateMethod is 1 they hold differences for every point after the first.
        nodeCustomerPosCoor.SetAttribute("ID", customerPosInfo.ID.ToString());
        nodeCustomerPosCoor.SetAttribute("X", customerPosInfo.X.ToString());
        nodeCustomerPosCoor.SetAttribute("Y", customerPosInfo.Y.ToString());
        // R is written unchanged; no offset or coordinate-method handling applies to it.
        nodeCustomerPosCoor.SetAttribute("R", customerPosInfo.R.ToString());
        // 节点加到【定制点椭圆】集合XMl节点
        nodeCustomerPosCoors.AppendChild(nodeCustomerPosCoor);
      }
      // 节点【定制点椭圆】集合Xml节点加到【定制图形参数】Xml节点
      nodeCustomDiagramParam.AppendChild(nodeCustomerPosCoors);
      // 创建【方槽】XMl节点
      XmlElement nodeCustomerRectangles = xmlDoc.CreateElement("CustomerRectangles");
      // 构建【方槽】XMl节点
      foreach (CustomRectangle customerRectanglInfo in customDiagramParam.CustomerRectangles) {
        // 创建【方槽】Node
        XmlElement nodeCustomerRectangle = xmlDoc.CreateElement("CustomerRectangle");
        // Rectangles are taken directly from CustomerRectangles, with no coordinate-method
        // conversion. Only the centre and the points are shifted; lengths and depth are written as
        // given.
        nodeCustomerRectangle.SetAttribute("ID", customerRectanglInfo.ID.ToString());
        nodeCustomerRectangle.SetAttribute("MachineIdClearEdge", customerRectanglInfo.MachineIdClearEdge.ToString());
        nodeCustomerRectangle.SetAttribute("MachineId", customerRectanglInfo.MachineId.ToString());
        nodeCustomerRectangle.SetAttribute("XLength", customerRectanglInfo.XLength.ToString());
        nodeCustomerRectangle.SetAttribute("YLength", customerRectanglInfo.YLength.ToString());
        // Example: a centre of (100, 50) with deltPtV of (20, -10, 0) is written as CenterPointX
        // 120 and CenterPointY 40.
        nodeCustomerRectangle.SetAttribute("CenterPointX", (customerRectanglInfo.CenterPointX + deltPtV.X).ToString());
        nodeCustomerRectangle.SetAttribute("CenterPointY", (customerRectanglInfo.CenterPointY + deltPtV.Y).ToString());
        nodeCustomerRectangle.SetAttribute("Depth", customerRectanglInfo.Depth.ToString());
        nodeCustomerRectangle.SetAttribute("ToolNo", customerRectanglInfo.ToolNo.ToString());
        nodeCustomerRectangle.SetAttribute("ClearAngleToolNo", customerRectanglInfo.ClearAngleToolNo.ToString());
        // 创建【方槽点】XMl节点
        XmlElement nodeRectanglePoints = xmlDoc.CreateElement("RectanglePoints");
        // 构建【方槽点】XMl节点
        foreach (Vector2 rectanglPt in customerRectanglInfo.Points) {
          // 创建【方槽点】Node
          XmlElement nodeRectanglePoint = xmlDoc.CreateElement("RectanglePoint");
          // Each point gets the same offset as the centre, so the rectangle moves as a whole and
          // keeps its shape. The points are written in list order, which the reader preserves.
          nodeRectanglePoint.SetAttribute("X", (rectanglPt.X + deltPtV.X).ToString());
          nodeRectanglePoint.SetAttribute("Y", (rectanglPt.Y + deltPtV.Y).ToString());
          // 节点加到【方槽点】集合XMl节点
          nodeRectanglePoints.AppendChild(nodeRectanglePoint);
        }
        // 节点【方槽点】集合Xml节点加到【方槽】Xml节点
        nodeCustomerRectangle.AppendChild(nodeRectanglePoints);
        // 节点【方槽】节点加到【方槽】集合XMl节点
        nodeCustomerRectangles.AppendChild(nodeCustomerRectangle);
      }
      // 节点【方槽】集合Xml节点加到【定制图形参数】Xml节点
      nodeCustomDiagramParam.AppendChild(nodeCustomerRectangles);
      // 创建【孔】XMl节点
      XmlElement nodeCustomerHoles = xmlDoc.CreateElement("CustomHoles");
      // 构建【孔】XMl节点
      foreach (CustomHole diamondInfo in customDiagramParam.CustomerHoles) {
        // 创建【孔】Node
        XmlElement nodeCustomHole = xmlDoc.CreateElement("CustomHole");
        // Holes are treated like rectangles: the centre is shifted, and diameter, depth and tool
        // number are copied unchanged.
        nodeCustomHole.SetAttribute("ID", diamondInfo.ID.ToString());
        nodeCustomHole.SetAttribute("MachineId", diamondInfo.MachineId.ToString());
        nodeCustomHole.SetAttribute("CenterPointX", (diamondInfo.CenterPointX + deltPtV.X).ToString());
        nodeCustomHole.SetAttribute("CenterPointY", (diamondInfo.CenterPointY + deltPtV.Y).ToString());
        nodeCustomHole.SetAttribute("Diameter", diamondInfo.Diameter.ToString());
        nodeCustomHole.SetAttribute("Depth", diamondInfo.Depth.ToString());
        nodeCustomHole.SetAttribute("ToolNo", diamondInfo.ToolNo.ToString());
        // 节点【孔】节点加到【孔】集合XMl节点
        nodeCustomerHoles.AppendChild(nodeCustomHole);
      }
      // 节点【孔】集合Xml节点加到【定制图形参数】Xml节点
      nodeCustomDiagramParam.AppendChild(nodeCustomerHoles);
      // These attributes are set after the child elements are appended. The order has no effect,
      // because XML attributes are unordered and the reader fetches them by name.
      nodeCustomDiagramParam.SetAttribute("NeedBrokenSide", customDiagramParam.NeedBrokenSide.ToString());
      nodeCustomDiagramParam.SetAttribute("BrokenSkinThickness", customDiagramParam.BrokenSkinThickness.ToString());
      nodeCustomDiagramParam.SetAttribute("BrokenSkinSpeed", customDiagramParam.BrokenSkinSpeed.ToString());
      nodeCustomDiagramParam.SetAttribute("NeedClearEdge", customDiagramParam.NeedClearEdge.ToString());
      nodeCustomDiagramParam.SetAttribute("ClearEdgeThickness", customDiagramParam.ClearEdgeThickness.ToString());
      nodeCustomDiagramParam.SetAttribute("ClearEdgeSpeed", customDiagramParam.ClearEdgeSpeed.ToString());
      nodeCustomDiagramParam.SetAttribute("ClearEdgeDirection", customDiagramParam.ClearEdgeDirection.ToString());
      nodeCustomDiagramParam.SetAttribute("MachiningDirection", customDiagramParam.MachiningDirection.ToString());

      // The reader stores coordinates exactly as written, so reading this element back yields
      // positions that still include deltPtV.
      return nodeCustomDiagramParam;
    }
    /// <summary>
    /// 根据Xml节点对象获取【定制图形参数】对象
    /// </summary>
    /// <param name="nodeCustomDiagram">Xml节点对象</param>
    /// <param name="needMachineId">是否需要获取机械Id</param>
    /// <returns>CCustomDiagramParam对象：定制路径参数</returns>
    public static CCustomDiagramParam GetCustomDiagramFromXmlElement(XmlNode nodeCustomDiagram, bool needMachineId) {
      // 获取Xml节点对象
      XmlElement element = (XmlElement)nodeCustomDiagram;

      // 根据Xml节点对象的属性（参数）设值
      CCustomDiagramParam customDiagramParam = new CCustomDiagramParam();
      // As in the other reader, a null node yields an object holding only defaults, and a
      // non-element node fails in the cast above.
      if (element == null) {
        return customDiagramParam;
      }
      // 获取机械ID
      if (needMachineId) {
        // Each of the three ids is copied only when it is requested and present. ParentMachineId
        // is absent whenever the writer found it empty.
        if (element.HasAttribute("MachineId")) {
          customDiagramParam.MachineId = element.GetAttribute("MachineId");
        }
        if (element.HasAttribute("MachineIdClearEdge")) {
          customDiagramParam.MachineIdClearEdge = element.GetAttribute("MachineIdClearEdge");
        }
        if (element.HasAttribute("ParentMachineId")) {
          customDiagramParam.ParentMachineId = element.GetAttribute("ParentMachineId");
        }
      }
      // 加工面
      if (Enum.TryParse(element.GetAttribute("CurFace"), out OperatePlaneFlags curFace)) {
        customDiagramParam.CurFace = curFace;
      }
      // 正反面
      if (bool.TryParse(element.GetAttribute("IsReverse"), out bool isReverse)) {
        customDiagramParam.IsReverse = isReverse;
      }
      // 是否加工
      if (bool.TryParse(element.GetAttribute("IsProcess"), out bool isProcess)) {
        customDiagramParam.IsProcess = isProcess;
      }
      // 加工方式
      if (int.TryParse(element.GetAttribute("MachiningMethod"), out int machiningMethod)) {
        customDiagramParam.MachiningMethod = machiningMethod;
      }
      // 加工深度
      if (double.TryParse(element.GetAttribute("Depth"), out double depth)) {
        customDiagramParam.Depth = depth;
      }
      // Both tool numbers are assigned without a presence check, so a missing attribute yields an
      // empty string.
      customDiagramParam.ToolNo = element.GetAttribute("ToolNo");
      customDiagramParam.ToolNoClearEdge = element.GetAttribute("ToolNoClearEdge");
      // 坐标方式
      if (int.TryParse(element.GetAttribute("CoordinateMethod"), out int coordinateMethod)) {
        // CoordinateMethod is restored, but the points below are stored as found. With a value of
        // 1, they stay in the start-point-plus-differences form the writer produced.
        customDiagramParam.CoordinateMethod = coordinateMethod;
      }

      // 获取【定制点椭圆】集合的Xml节点对象
      XmlElement nodeCustomerPosCoors = (XmlElement)element.SelectSingleNode("CustomerPosCoors");
      // 将【定制点椭圆】的Xml节点存储到【定制图形参数】对象
      customDiagramParam.CustomerPosCoors.Clear();
      // The list is cleared even when the container element is missing. A node without
      // CustomerPosCoors therefore yields an empty list, not whatever the constructor placed
      // there.
      if (nodeCustomerPosCoors != null) {
        // Point attributes use double.Parse, not TryParse. A missing or malformed X, Y or R throws
        // FormatException and ends the whole read, and the caller receives no partly filled
        // object.
        foreach (XmlElement nodeCustomerPosCoor in nodeCustomerPosCoors.SelectNodes("CustomerPosCoor")) {
          // 存储【定制点椭圆】的Xml节点
          CustomPosition customPosition = new CustomPosition {
            ID = nodeCustomerPosCoor.GetAttribute("ID"),
            X = double.Parse(nodeCustomerPosCoor.GetAttribute("X")),
            Y = double.Parse(nodeCustomerPosCoor.GetAttribute("Y")),
            R = double.Parse(nodeCustomerPosCoor.GetAttribute("R")),
          };
          customDiagramParam.CustomerPosCoors.Add(customPosition);
        }
      }
      // 获取【定制矩形】集合的Xml节点对象
      XmlElement nodeCustomerRectangles = (XmlElement)element.SelectSingleNode("CustomerRectangles");
      // 将【定制矩形】的Xml节点存储到【定制图形参数】对象
      customDiagramParam.CustomerRectangles.Clear();
      // Rectangles follow the same rule: the list is cleared first, and it stays empty when the
      // container element is absent.
      if (nodeCustomerRectangles != null) {
        // The rectangle's MachineId and MachineIdClearEdge fall back to an empty string when
        // absent, and they are read whether or not needMachineId is set. The length, centre and
        // depth fields use double.Parse and throw on bad or missing text.
        foreach (XmlElement nodeCustomerRectangle in nodeCustomerRectangles.SelectNodes("CustomerRectangle")) {
          // 存储【定制矩形】的Xml节点
          CustomRectangle customRectangle = new CustomRectangle {
            ID = nodeCustomerRectangle.GetAttribute("ID"),
            MachineId = nodeCustomerRectangle.HasAttribute("MachineId") ? nodeCustomerRectangle.GetAttribute("MachineId") : "",
            MachineIdClearEdge = nodeCustomerRectangle.HasAttribute("MachineIdClearEdge") ? nodeCustomerRectangle.GetAttribute("MachineIdClearEdge") : "",
            XLength = double.Parse(nodeCustomerRectangle.GetAttribute("XLength")),
            YLength = double.Parse(nodeCustomerRectangle.GetAttribute("YLength")),
            CenterPointX = double.Parse(nodeCustomerRectangle.GetAttribute("CenterPointX")),
            CenterPointY = double.Parse(nodeCustomerRectangle.GetAttribute("CenterPointY")),
            Depth = double.Parse(nodeCustomerRectangle.GetAttribute("Depth")),
            ToolNo = nodeCustomerRectangle.GetAttribute("ToolNo"),
            ClearAngleToolNo = nodeCustomerRectangle.GetAttribute("ClearAngleToolNo")
          };

          // The relative path selects only the points under this rectangle, in document order, so
          // the point order written earlier is kept.
          foreach (XmlElement nodeRectanglePoint in nodeCustomerRectangle.SelectNodes("RectanglePoints/RectanglePoint")) {
            customRectangle.Points.Add(new Vector2(double.Parse(nodeRectanglePoint.GetAttribute("X")), double.Parse(nodeRectanglePoint.GetAttribute("Y"))));
          }
          customDiagramParam.CustomerRectangles.Add(customRectangle);
        }
      }

      // 获取【孔】集合的Xml节点对象
      XmlElement nodeCustomHoles = (XmlElement)element.SelectSingleNode("CustomHoles");
      // 将【孔】的Xml节点存储到【定制图形参数】对象
      customDiagramParam.CustomerHoles.Clear();
      if (nodeCustomHoles != null) {
        // Holes follow the rectangle pattern. A missing MachineId becomes an empty string, and the
        // centre, diameter and depth must all parse, or the read throws.
        foreach (XmlElement nodeCustomerDiamond in nodeCustomHoles.SelectNodes("CustomHole")) {
          // 存储【孔】的Xml节点
          CustomHole customDiamond = new CustomHole {
            ID = nodeCustomerDiamond.GetAttribute("ID"),
            MachineId = nodeCustomerDiamond.HasAttribute("MachineId") ? nodeCustomerDiamond.GetAttribute("MachineId") : "",
            CenterPointX = double.Parse(nodeCustomerDiamond.GetAttribute("CenterPointX")),
            CenterPointY = double.Parse(nodeCustomerDiamond.GetAttribute("CenterPointY")),
            Diameter = double.Parse(nodeCustomerDiamond.GetAttribute("Diameter")),
            Depth = double.Parse(nodeCustomerDiamond.GetAttribute("Depth")),
            ToolNo = nodeCustomerDiamond.GetAttribute("ToolNo")
          };
          customDiagramParam.CustomerHoles.Add(customDiamond);
        }
      }
      // 是否破边
      if (bool.TryParse(element.GetAttribute("NeedBrokenSide"), out bool needBrokenSide)) {
        // The trailing fields return to the TryParse-with-default rule, so any of them may be
        // missing from the node without causing an error.
        customDiagramParam.NeedBrokenSide = needBrokenSide;
      }
      // 破边厚度
      if (double.TryParse(element.GetAttribute("BrokenSkinThickness"), out double brokenSkinThickness)) {
        customDiagramParam.BrokenSkinThickness = brokenSkinThickness;
      }
      // 破边速度
      if (double.TryParse(element.GetAttribute("BrokenSkinSpeed"), out double brokenSkinSpeed)) {
        customDiagramParam.BrokenSkinSpeed = brokenSkinSpeed;
      }
      // 是否清角
      if (bool.TryParse(element.GetAttribute("NeedClearEdge"), out bool needClearEdge)) {
        customDiagramParam.NeedClearEdge = needClearEdge;
      }
      // 清角厚度
      if (double.TryParse(element.GetAttribute("ClearEdgeThickness"), out double clearEdgeThickness)) {
        customDiagramParam.ClearEdgeThickness = clearEdgeThickness;
      }
      // 清角速度
      if (double.TryParse(element.GetAttribute("ClearEdgeSpeed"), out double clearEdgeSpeed)) {
        customDiagramParam.ClearEdgeSpeed = clearEdgeSpeed;
      }
      // 清角方向
      if (int.TryParse(element.GetAttribute("ClearEdgeDirection"), out int clearEdgeDirection)) {
        // ClearEdgeDirection and MachiningDirection are plain integers, written by int ToString
        // and parsed back the same way.
        customDiagramParam.ClearEdgeDirection = clearEdgeDirection;
      }
      // 加工方向
      if (int.TryParse(element.GetAttribute("MachiningDirection"), out int machiningDirection)) {
        customDiagramParam.MachiningDirection = machiningDirection;
      }
      return customDiagramParam;
    }
    #endregion

    #region 获取【腰型销孔参数】的相关Xml节点
    /// <summary>
    ///  根据参数对象【腰型销孔参数】，获取XmlElement对象
    /// </summary>
    /// <param name="xmlDoc">Xml文档对象</param>
    /// <param name="waistDowelParam">【腰型销孔参数】</param>
    /// <returns>XmlElement对象：腰型销孔参数的Xml节点</returns>
    public static XmlElement GetWaistDowelsParamXmlElementFromParam(XmlDocument xmlDoc, CWaistDowelParam waistDowelParam) {
      // 创建【腰型销孔参数】XMl节点
      XmlElement nodeWaistDowelParam = xmlDoc.CreateElement("WaistDowelParam");
      // 赋值【腰型销孔参数】的属性
      nodeWaistDowelParam.SetAttribute("MachineId", waistDowelParam.MachineId);
      // ParentMachineId follows the same rule as in the custom diagram: it is written only when
      // non-empty.
      if (!String.IsNullOrEmpty(waistDowelParam.ParentMachineId)) {
        nodeWaistDowelParam.SetAttribute("ParentMachineId", waistDowelParam.ParentMachineId);
      }
      // Flags and faces are written with ToString, so enums appear by member name and booleans as
      // True or False.
      nodeWaistDowelParam.SetAttribute("IsEnableForMale", waistDowelParam.IsEnableForMale.ToString());
      nodeWaistDowelParam.SetAttribute("IsEnableForFemale", waistDowelParam.IsEnableForFemale.ToString());
      nodeWaistDowelParam.SetAttribute("IsProcess", waistDowelParam.IsProcess.ToString());
      nodeWaistDowelParam.SetAttribute("ZDirDatumFace", waistDowelParam.ZDirDatumFace.ToString());
      nodeWaistDowelParam.SetAttribute("ArrowFace", waistDowelParam.ArrowFace.ToString());
      nodeWaistDowelParam.SetAttribute("Direction", waistDowelParam.Direction.ToString());
      nodeWaistDowelParam.SetAttribute("CurFace", waistDowelParam.CurFace.ToString());
      nodeWaistDowelParam.SetAttribute("ObliquePlaneFace", waistDowelParam.ObliquePlaneFace.ToString());
      nodeWaistDowelParam.SetAttribute("IsCreateSingleMale", waistDowelParam.IsCreateSingleMale.ToString());
      // 创建【腰型销孔参数】的子元素
      XmlElement nodeMaleTenonParam = xmlDoc.CreateElement("MaleTenonParam");
      // The male and female children carry the same attribute set, except that only the female
      // side writes ToolNoObliqueSlot.
      nodeMaleTenonParam.SetAttribute("DistanceXUp", waistDowelParam.MaleTenonParam.DistanceXUp.ToString());
      nodeMaleTenonParam.SetAttribute("DistanceXDown", waistDowelParam.MaleTenonParam.DistanceXDown.ToString());
      nodeMaleTenonParam.SetAttribute("CreateType", waistDowelParam.MaleTenonParam.CreateType.ToString());
      nodeMaleTenonParam.SetAttribute("SpaceBetweenHole", waistDowelParam.MaleTenonParam.SpaceBetweenHole.ToString());
      nodeMaleTenonParam.SetAttribute("Amount", waistDowelParam.MaleTenonParam.Amount.ToString());
      nodeMaleTenonParam.SetAttribute("Depth", waistDowelParam.MaleTenonParam.Depth.ToString());
      nodeMaleTenonParam.SetAttribute("Length", waistDowelParam.MaleTenonParam.Length.ToString());
      nodeMaleTenonParam.SetAttribute("Width", waistDowelParam.MaleTenonParam.Width.ToString());
      nodeMaleTenonParam.SetAttribute("SideToDownPanel", waistDowelParam.MaleTenonParam.SideToDownPanel.ToString());
      nodeMaleTenonParam.SetAttribute("RotateAngle", waistDowelParam.MaleTenonParam.RotateAngle.ToString());
      nodeMaleTenonParam.SetAttribute("ToolNo", waistDowelParam.MaleTenonParam.ToolNo.ToString());
      nodeMaleTenonParam.SetAttribute("Radius", waistDowelParam.MaleTenonParam.Radius.ToString());
      nodeMaleTenonParam.SetAttribute("FeedSpeed", waistDowelParam.MaleTenonParam.FeedSpeed.ToString());
      nodeMaleTenonParam.SetAttribute("MachiningSpeed", waistDowelParam.MaleTenonParam.MachiningSpeed.ToString());
      nodeMaleTenonParam.SetAttribute("MachiningDirection", waistDowelParam.MaleTenonParam.MachiningDirection.ToString());
      // 构建雄榫参数的自定义位置（上面）相关Xml节点
      XmlElement nodeCustomerUpPosCoors = xmlDoc.CreateElement("CustomerUpPosCoors");
      // Up positions become PositionCoor elements carrying Index and Position. Down positions
      // become PositionCoorDown elements carrying PositionDown. The two lists therefore differ in
      // element and attribute names as well as in their container, and both loops read from the
      // same BaseCustomerPositionInfo type.
      foreach (BaseCustomerPositionInfo posInfo in waistDowelParam.MaleTenonParam.CustomerUpPosCoors) {
        // 创建自定义位置Node
        XmlElement nodeCustomerPosCoor = xmlDoc.CreateElement("PositionCoor");
        // Index is written as stored, and entries are appended in list order, so document order
        // matches list order even when the Index values do not.
        nodeCustomerPosCoor.SetAttribute("Index", posInfo.Index.ToString());
        nodeCustomerPosCoor.SetAttribute("Position", posInfo.Position.ToString());
        // 将自定义位置的Node添加到自定义位置的子节点
        nodeCustomerUpPosCoors.AppendChild(nodeCustomerPosCoor);
      }
      // 构建雄榫参数的自定义位置（下面）相关Xml节点
      XmlElement nodeCustomerDownPosCoors = xmlDoc.CreateElement("CustomerDownPosCoors");
      foreach (BaseCustomerPositionInfo posInfo in waistDowelParam.MaleTenonParam.CustomerDownPosCoors) {
        // 创建自定义位置Node
        XmlElement nodeCustomerPosCoor = xmlDoc.CreateElement("PositionCoorDown");
        nodeCustomerPosCoor.SetAttribute("Index", posInfo.Index.ToString());
        nodeCustomerPosCoor.SetAttribute("PositionDown", posInfo.PositionDown.ToString());
        // 将自定义位置的Node添加到自定义位置的子节点
        nodeCustomerDownPosCoors.AppendChild(nodeCustomerPosCoor);
      }
      // 将雄榫参数的自定义坐标的Xml节点加到雄榫参数的子节点
      nodeMaleTenonParam.AppendChild(nodeCustomerUpPosCoors);
      // Both containers are appended even when their lists are empty, which produces empty
      // CustomerUpPosCoors and CustomerDownPosCoors elements.
      nodeMaleTenonParam.AppendChild(nodeCustomerDownPosCoors);
      XmlElement nodeFemaleTenonParam = xmlDoc.CreateElement("FemaleTenonParam");
      nodeFemaleTenonParam.SetAttribute("DistanceXUp", waistDowelParam.FemaleTenonParam.DistanceXUp.ToString());
      nodeFemaleTenonParam.SetAttribute("DistanceXDown", waistDowelParam.FemaleTenonParam.DistanceXDown.ToString());
      nodeFemaleTenonParam.SetAttribute("CreateType", waistDowelParam.FemaleTenonParam.CreateType.ToString());
      nodeFemaleTenonParam.SetAttribute("SpaceBetweenHole", waistDowelParam.FemaleTenonParam.SpaceBetweenHole.ToString());
      nodeFemaleTenonParam.SetAttribute("Amount", waistDowelParam.FemaleTenonParam.Amount.ToString());
      nodeFemaleTenonParam.SetAttribute("Depth", waistDowelParam.FemaleTenonParam.Depth.ToString());
      nodeFemaleTenonParam.SetAttribute("Length", waistDowelParam.FemaleTenonParam.Length.ToString());
      nodeFemaleTenonParam.SetAttribute("Width", waistDowelParam.FemaleTenonParam.Width.ToString());
      nodeFemaleTenonParam.SetAttribute("SideToDownPanel", waistDowelParam.FemaleTenonParam.SideToDownPanel.ToString());
      nodeFemaleTenonParam.SetAttribute("RotateAngle", waistDowelParam.FemaleTenonParam.RotateAngle.ToString());
      nodeFemaleTenonParam.SetAttribute("ToolNo", waistDowelParam.FemaleTenonParam.ToolNo.ToString());
      nodeFemaleTenonParam.SetAttribute("ToolNoObliqueSlot", waistDowelParam.FemaleTenonParam.ToolNoObliqueSlot.ToString());
      nodeFemaleTenonParam.SetAttribute("Radius", waistDowelParam.FemaleTenonParam.Radius.ToString());
      nodeFemaleTenonParam.SetAttribute("FeedSpeed", waistDowelParam.FemaleTenonParam.FeedSpeed.ToString());
      nodeFemaleTenonParam.SetAttribute("MachiningSpeed", waistDowelParam.FemaleTenonParam.MachiningSpeed.ToString());
      nodeFemaleTenonParam.SetAttribute("MachiningDirection", waistDowelParam.FemaleTenonParam.MachiningDirection.ToString());

      // 构建雌榫参数的自定义位置（上面）相关Xml节点
      XmlElement nodeCustomerUpPosCoorsAF = xmlDoc.CreateElement("CustomerUpPosCoors");
      // These containers reuse the male side's element names, so up and down positions for the two
      // sides can be told apart only by their parent element.
      foreach (BaseCustomerPositionInfo posInfo in waistDowelParam.FemaleTenonParam.CustomerUpPosCoors) {
        // 创建自定义位置Node
        XmlElement nodeCustomerPosCoor = xmlDoc.CreateElement("PositionCoor");
        nodeCustomerPosCoor.SetAttribute("Index", posInfo.Index.ToString());
        nodeCustomerPosCoor.SetAttribute("Position", posInfo.Position.ToString());
        // 将自定义位置的Node添加到自定义位置的子节点
        nodeCustomerUpPosCoorsAF.AppendChild(nodeCustomerPosCoor);
      }
      // 构建雌榫参数的自定义位置（下面）相关Xml节点
      XmlElement nodeCustomerDownPosCoorsAF = xmlDoc.CreateElement("CustomerDownPosCoors");
      foreach (BaseCustomerPositionInfo posInfo in waistDowelParam.FemaleTenonParam.CustomerDownPosCoors) {
        // 创建自定义位置Node
        XmlElement nodeCustomerPosCoor = xmlDoc.CreateElement("PositionCoorDown");
        nodeCustomerPosCoor.SetAttribute("Index", posInfo.Index.ToString());
        nodeCustomerPosCoor.SetAttribute("PositionDown", posInfo.PositionDown.ToString());
        // 将自定义位置的Node添加到自定义位置的子节点
        nodeCustomerDownPosCoorsAF.AppendChild(nodeCustomerPosCoor);
      }
      // 将腰型销孔参数的自定义坐标的Xml节点加到雌榫参数的子节点
      nodeFemaleTenonParam.AppendChild(nodeCustomerUpPosCoorsAF);
      nodeFemaleTenonParam.AppendChild(nodeCustomerDownPosCoorsAF);

      // 将雄榫参数和雌榫参数添加到【腰型销孔参数】节点
      nodeWaistDowelParam.AppendChild(nodeMaleTenonParam);
      // The male element is appended before the female one, so they appear in that order under
      // WaistDowelParam.
      nodeWaistDowelParam.AppendChild(nodeFemaleTenonParam);

      // Like the other writers, this returns an element that belongs to xmlDoc but has not yet
      // been inserted anywhere.
      return nodeWaistDowelParam;
    }
    #endregion
  }
}
