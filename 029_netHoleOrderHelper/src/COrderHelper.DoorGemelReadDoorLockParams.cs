/*
 * Converts door parameter objects to and from XML elements: one reader builds a CDoorGemelParam
 * from an element, one writer turns a CDoorLockParam into a DoorLockParam element with one child
 * element per hole, key hole, circle slot and rectangular inner slot, and a matching reader
 * rebuilds the CDoorLockParam from such an element. The lock writer and lock reader use the same
 * element and attribute names. Both readers pass the parsed Direction and ArrowFace through
 * CheckArrowFace. Both readers also take a needMachineId flag that decides whether machine-id
 * attributes are restored or left at the object's defaults. The methods are static and share no
 * state, so they can be called in any order.
 */
#region

using System;
using System.Xml;
using netHole.LogManager;
using netModel.model;
using netModel.netHole.EnumFlags;
using netTool.ToolHelper;
using netToolLib;

#endregion

namespace netHole.OrderHelper
{
    public partial class COrderHelper
    {
        /// <summary>
        /// Builds a CDoorGemelParam from one element's attributes and its three optional child
        /// lists. Attributes read with Parse are required: a missing or malformed one makes Parse
        /// throw FormatException, so the call fails instead of returning a partly filled object.
        /// Attributes guarded by HasAttribute are optional and otherwise keep the constructor's
        /// values.
        /// </summary>
        public static CDoorGemelParam GetDoorGemelParamFromXmlElement(XmlNode nodeObliqueSlot, bool needMachineId)
        {
            // The explicit cast turns a null node into null, which is handled below, but throws
            // InvalidCastException for a node that is not an element, such as a text or comment
            // node.
            var eachSlot = (XmlElement) nodeObliqueSlot;
            var doorGemelParam = new CDoorGemelParam();
            // A null node yields a fresh parameter object with constructor defaults instead of an
            // exception.
            if (eachSlot == null) return doorGemelParam;

            // double.Parse uses the current thread culture, so a value such as 12.5 reads back
            // correctly only when its decimal separator matches that culture.
            doorGemelParam.XCoor = double.Parse(eachSlot.GetAttribute("XCoor"));
            doorGemelParam.YCoor = double.Parse(eachSlot.GetAttribute("YCoor"));
            // CreateType and HolesAmount use int.Parse, so a decimal text such as 3.0 throws
            // FormatException.
            doorGemelParam.CreateType = int.Parse(eachSlot.GetAttribute("CreateType"));
            doorGemelParam.DepthScrew = double.Parse(eachSlot.GetAttribute("DepthScrew"));
            doorGemelParam.Depth = double.Parse(eachSlot.GetAttribute("Depth"));
            doorGemelParam.Diameter = double.Parse(eachSlot.GetAttribute("Diameter"));
            // Tool numbers are copied as text without parsing, so these two lines never throw on a
            // missing attribute.
            doorGemelParam.ToolNo = eachSlot.GetAttribute("ToolNo");
            doorGemelParam.GuidedHoleToolNo = eachSlot.GetAttribute("GuidedHoleToolNo");
            OperatePlaneFlags eachSlotDirection;
            // Enum.TryParse sets the out value to the enum default when the text is missing or
            // unknown. Direction is assigned only on success, so a bad value leaves the
            // constructor's Direction in place.
            if (Enum.TryParse(eachSlot.GetAttribute("Direction"), out eachSlotDirection))
                doorGemelParam.Direction = eachSlotDirection;
            OperatePlaneFlags eachSlotArrow;
            if (Enum.TryParse(eachSlot.GetAttribute("ArrowFace"), out eachSlotArrow))
                doorGemelParam.ArrowFace = eachSlotArrow;
            // The ArrowFace assigned just above is replaced by whatever CheckArrowFace returns for
            // the parsed direction and arrow face. When a parse failed, the argument passed is the
            // enum default, not the object's current value.
            doorGemelParam.ArrowFace = CheckArrowFace(eachSlotDirection, eachSlotArrow);
            OperatePlaneFlags eachSlotCurFace;
            // CurFace is read after the arrow check and is not passed to it.
            if (Enum.TryParse(eachSlot.GetAttribute("CurFace"), out eachSlotCurFace))
                doorGemelParam.CurFace = eachSlotCurFace;

            // bool.Parse accepts only True or False, in any letter case, so a present attribute
            // with other text throws FormatException.
            if (eachSlot.HasAttribute("CreateScrewHoles"))
                doorGemelParam.CreateScrewHoles = bool.Parse(eachSlot.GetAttribute("CreateScrewHoles"));
            if (eachSlot.HasAttribute("isDownPos"))
                doorGemelParam.isDownPos = bool.Parse(eachSlot.GetAttribute("isDownPos"));

            // When needMachineId is false, the four machine-id attributes are ignored even if
            // present, and the object keeps its constructor values for them.
            if (needMachineId)
            {
                if (eachSlot.HasAttribute("MachineId"))
                    doorGemelParam.MachineId = eachSlot.GetAttribute("MachineId");
                if (eachSlot.HasAttribute("BigHoleMachineId"))
                    doorGemelParam.BigHoleMachineId = eachSlot.GetAttribute("BigHoleMachineId");
                if (eachSlot.HasAttribute("SmallHole1MachineId"))
                    doorGemelParam.SmallHole1MachineId = eachSlot.GetAttribute("SmallHole1MachineId");
                if (eachSlot.HasAttribute("SmallHole2MachineId"))
                    doorGemelParam.SmallHole2MachineId = eachSlot.GetAttribute("SmallHole2MachineId");
            }

            // These distance and count attributes are required. They are read after the optional
            // ones, so a missing one throws only after the earlier fields are set, on an object
            // that is then never returned.
            doorGemelParam.DistanceScrewX1 = double.Parse(eachSlot.GetAttribute("DistanceScrewX1"));
            doorGemelParam.DistanceY = double.Parse(eachSlot.GetAttribute("DistanceY"));
            doorGemelParam.DistanceScrewX2 = double.Parse(eachSlot.GetAttribute("DistanceScrewX2"));
            doorGemelParam.DistanceScrewY = double.Parse(eachSlot.GetAttribute("DistanceScrewY"));
            doorGemelParam.DistanceXDown = double.Parse(eachSlot.GetAttribute("DistanceXDown"));
            doorGemelParam.DistanceXUp = double.Parse(eachSlot.GetAttribute("DistanceXUp"));
            doorGemelParam.HolesAmount = int.Parse(eachSlot.GetAttribute("HolesAmount"));
            doorGemelParam.ScrewDiameter = double.Parse(eachSlot.GetAttribute("ScrewDiameter"));
            doorGemelParam.SpaceBetweenHole = double.Parse(eachSlot.GetAttribute("SpaceBetweenHole"));
            // GuId is filled from the ParentGuIdCode attribute, not from an attribute of its own
            // name.
            doorGemelParam.GuId = eachSlot.GetAttribute("ParentGuIdCode");

            // Clearing first makes the list hold only the entries read from this element, whatever
            // the constructor put in it.
            doorGemelParam.CustomerPosCoors.Clear();
            // Only the first CustomerPosCoors child is used, and a missing child leaves the list
            // empty.
            var nodeCustPos = (XmlElement) eachSlot.SelectSingleNode("CustomerPosCoors");
            if (nodeCustPos != null)
                foreach (XmlElement pos in nodeCustPos.SelectNodes("PositionCoor"))
                {
                    // Each PositionCoor element adds one entry, in document order, with Index and
                    // Position set. For example, Index="2" Position="300" adds an entry with Index
                    // 2 and Position 300, leaving PositionDown at its default.
                    var newCustomerPositionInfo = new BaseCustomerPositionInfo
                    {
                        Index = int.Parse(pos.GetAttribute("Index")),
                        Position = double.Parse(pos.GetAttribute("Position"))
                    };
                    doorGemelParam.CustomerPosCoors.Add(newCustomerPositionInfo);
                }

            doorGemelParam.CustomerDownPosCoors.Clear();
            // The down list comes from a CustomerPosDownCoors container with PositionCoorDown
            // children. Its entries set PositionDown instead of Position, so the same entry type
            // serves both lists with a different field filled.
            var nodeCustDownPos = (XmlElement) eachSlot.SelectSingleNode("CustomerPosDownCoors");
            if (nodeCustDownPos != null)
                foreach (XmlElement pos in nodeCustDownPos.SelectNodes("PositionCoorDown"))
                {
                    var newCustomerPositionInfo = new BaseCustomerPositionInfo
                    {
                        Index = int.Parse(pos.GetAttribute("Index")),
                        PositionDown = double.Parse(pos.GetAttribute("PositionDown"))
                    };
                    doorGemelParam.CustomerDownPosCoors.Add(newCustomerPositionInfo);
                }
            doorGemelParam.LengthSetBox.Clear();
            // Each LengthSetBox child under LengthSetBoxs adds one CDoorGemelLengthSetParam with
            // LengthMin, LengthMax and Num. The values are stored as read, with no check that
            // LengthMin is below LengthMax.
            var nodeLengthSetBox = (XmlElement) eachSlot.SelectSingleNode("LengthSetBoxs");
            if (nodeLengthSetBox != null)
                foreach (XmlElement pos in nodeLengthSetBox.SelectNodes("LengthSetBox"))
                {
                    var newDoorGemelLengthSetParam = new CDoorGemelLengthSetParam
                    {
                        LengthMax = double.Parse(pos.GetAttribute("LengthMax")),
                        LengthMin = double.Parse(pos.GetAttribute("LengthMin")),
                        Num = int.Parse(pos.GetAttribute("Num"))
                    };
                    doorGemelParam.LengthSetBox.Add(newDoorGemelLengthSetParam);
                }
            return doorGemelParam;
        }


        /// <summary>
        /// 序列化门锁参数,需要序列化门锁的时候调用
        /// </summary>
        /// <param name="doorLockParam"></param>
        /// <returns></returns>
        public static XmlElement GetDoorLockParamXmlElementFromParam(XmlDocument xmlDoc,
            CDoorLockParam doorLockParam)
        {
            // The element is created by xmlDoc but not appended to it. The caller must insert the
            // returned element, and only into that same document.
            var nodeDoorLockParam = xmlDoc.CreateElement("DoorLockParam");
            // Enums are written with ToString, so they become their names, which the lock reader's
            // Enum.TryParse accepts. Doubles are formatted in the current culture.
            nodeDoorLockParam.SetAttribute("CurFace", doorLockParam.CurFace.ToString());
            nodeDoorLockParam.SetAttribute("ArrowFace", doorLockParam.ArrowFace.ToString());
            nodeDoorLockParam.SetAttribute("Direction", doorLockParam.Direction.ToString());
            nodeDoorLockParam.SetAttribute("ZReferenceFace", doorLockParam.ZReferenceFace.ToString());
            nodeDoorLockParam.SetAttribute("LockShapeType", doorLockParam.LockShapeType.ToString());
            nodeDoorLockParam.SetAttribute("DistanceOutXDown", doorLockParam.DistanceOutXDown.ToString());
            nodeDoorLockParam.SetAttribute("InsideDepth", doorLockParam.InsideDepth.ToString());
            nodeDoorLockParam.SetAttribute("InsideDownDistance", doorLockParam.InsideDownDistance.ToString());
            nodeDoorLockParam.SetAttribute("InsideLength", doorLockParam.InsideLength.ToString());
            nodeDoorLockParam.SetAttribute("InsideLengthExt", doorLockParam.InsideLengthExt.ToString());
            nodeDoorLockParam.SetAttribute("InsideRadius", doorLockParam.InsideRadius.ToString());
            nodeDoorLockParam.SetAttribute("InsideWidth", doorLockParam.InsideWidth.ToString());
            // Machine-id strings are written as they are, with no flag. The reader restores them
            // only when its needMachineId is true.
            nodeDoorLockParam.SetAttribute("InsideMachineId", doorLockParam.InsideMachineId);
            nodeDoorLockParam.SetAttribute("OutDepth", doorLockParam.OutDepth.ToString());
            nodeDoorLockParam.SetAttribute("IsInMiddleZ", doorLockParam.IsInMiddleZ.ToString());
            nodeDoorLockParam.SetAttribute("OutDownDistanceZ", doorLockParam.OutDownDistanceZ.ToString());
            nodeDoorLockParam.SetAttribute("OutLength", doorLockParam.OutLength.ToString());
            nodeDoorLockParam.SetAttribute("OutLengthExt", doorLockParam.OutLengthExt.ToString());
            nodeDoorLockParam.SetAttribute("OutRadius", doorLockParam.OutRadius.ToString());
            nodeDoorLockParam.SetAttribute("InnerToOutDistance", doorLockParam.InnerToOutDistance.ToString());
            nodeDoorLockParam.SetAttribute("IsNotSymmetry", doorLockParam.IsNotSymmetry.ToString());
            nodeDoorLockParam.SetAttribute("OutWidth", doorLockParam.OutWidth.ToString());
            nodeDoorLockParam.SetAttribute("OutMachineId", doorLockParam.OutMachineId);
            // ForwardOrBackwardMilling and LabelHoleShapeType are read back with int.Parse in the
            // reader, so their written text must stay integral.
            nodeDoorLockParam.SetAttribute("ForwardOrBackwardMilling", doorLockParam.ForwardOrBackwardMilling.ToString());
            nodeDoorLockParam.SetAttribute("LabelHoleShapeType", doorLockParam.LabelHoleShapeType.ToString());
            nodeDoorLockParam.SetAttribute("ToolNoClearEdge", doorLockParam.ToolNoClearEdge.ToString());
            nodeDoorLockParam.SetAttribute("ToolHole", doorLockParam.ToolHole.ToString());
            // The reader fills ToolNo, ToolHole and ToolNoClearEdge from attribute strings, so
            // ToString here is called on those string values as they are.
            nodeDoorLockParam.SetAttribute("ToolNo", doorLockParam.ToolNo.ToString());
            nodeDoorLockParam.SetAttribute("MachineId", doorLockParam.MachineId);
            nodeDoorLockParam.SetAttribute("IsClearAnglePrior", doorLockParam.IsClearAnglePrior.ToString());

            // Each hole becomes a DoorLockHoleParam child in list order, and the reader rebuilds
            // Holes from those children in the same order.
            if (doorLockParam.Holes.Count > 0) //门锁孔信息
                foreach (var hd in doorLockParam.Holes) //门锁孔信息
                {
                    var doorLockHoleParam = xmlDoc.CreateElement("DoorLockHoleParam");
                    doorLockHoleParam.SetAttribute("DistanceD1", hd.DistanceD1.ToString());
                    doorLockHoleParam.SetAttribute("DistanceD2", hd.DistanceD2.ToString());
                    doorLockHoleParam.SetAttribute("Diameter", hd.Diameter.ToString());
                    doorLockHoleParam.SetAttribute("ToolNo", hd.ToolNo.ToString());
                    doorLockHoleParam.SetAttribute("CurFace", hd.CurFace.ToString());
                    doorLockHoleParam.SetAttribute("Depth", hd.Depth.ToString());
                    doorLockHoleParam.SetAttribute("MachineId", hd.MachineId);
                    // Children are appended in the order holes, key holes, circle slots, then
                    // rectangular inner slots. The reader accepts them in any order because it
                    // switches on each element's name.
                    nodeDoorLockParam.AppendChild(doorLockHoleParam);
                }

            // Key holes go into DoorLockKeyHoleParam children, which add big and small diameters,
            // centre distance and placement direction to the fields that holes have.
            if (doorLockParam.KeyHoles.Count > 0) //门锁孔信息
                foreach (var hd in doorLockParam.KeyHoles) //门锁孔信息
                {
                    var doorLockHoleParam = xmlDoc.CreateElement("DoorLockKeyHoleParam");
                    doorLockHoleParam.SetAttribute("DiameterBig", hd.DiameterBig.ToString());
                    doorLockHoleParam.SetAttribute("DiameterSmall", hd.DiameterSmall.ToString());
                    doorLockHoleParam.SetAttribute("LengthBetweenCenter", hd.LengthBetweenCenter.ToString());
                    doorLockHoleParam.SetAttribute("PlacementDirection", hd.PlacementDirection.ToString());
                    doorLockHoleParam.SetAttribute("DistanceD1", hd.DistanceD1.ToString());
                    doorLockHoleParam.SetAttribute("DistanceD2", hd.DistanceD2.ToString());
                    doorLockHoleParam.SetAttribute("ToolNo", hd.ToolNo.ToString());
                    doorLockHoleParam.SetAttribute("CurFace", hd.CurFace.ToString());
                    doorLockHoleParam.SetAttribute("Depth", hd.Depth.ToString());
                    doorLockHoleParam.SetAttribute("MachineId", hd.MachineId);
                    nodeDoorLockParam.AppendChild(doorLockHoleParam);
                }


            // The reader tells the four child kinds apart only by their element names, so renaming
            // DoorLockCircleSlotParam or RectInnerSlotsParam here stops the reader from finding
            // them.
            if (doorLockParam.CircleSlots.Count > 0)
                foreach (var hd in doorLockParam.CircleSlots) //门锁孔信息
                {
                    var doorLockHoleParam = xmlDoc.CreateElement("DoorLockCircleSlotParam");
                    doorLockHoleParam.SetAttribute("Diameter", hd.Diameter.ToString());
                    doorLockHoleParam.SetAttribute("DistanceD1", hd.DistanceD1.ToString());
                    doorLockHoleParam.SetAttribute("DistanceD2", hd.DistanceD2.ToString());
                    doorLockHoleParam.SetAttribute("LengthBetweenCenter", hd.LengthBetweenCenter.ToString());
                    doorLockHoleParam.SetAttribute("PlacementDirection", hd.PlacementDirection.ToString());
                    doorLockHoleParam.SetAttribute("ToolNo", hd.ToolNo.ToString());
                    doorLockHoleParam.SetAttribute("CurFace", hd.CurFace.ToString());
                    doorLockHoleParam.SetAttribute("Depth", hd.Depth.ToString());
                    doorLockHoleParam.SetAttribute("MachineId", hd.MachineId);
                    nodeDoorLockParam.AppendChild(doorLockHoleParam);
                }
            if (doorLockParam.RectInnerSlots.Count > 0)
                // 主铣轮镂空
                foreach (var hd in doorLockParam.RectInnerSlots) //门锁孔信息
                {
                    // Rectangular inner slots also carry Length, Width and Radius, a second
                    // machine id, a tool-number string and the four InnerSlot H and S values.
                    var doorLockHoleParam = xmlDoc.CreateElement("RectInnerSlotsParam");
                    doorLockHoleParam.SetAttribute("Diameter", hd.Diameter.ToString());
                    doorLockHoleParam.SetAttribute("DistanceD1", hd.DistanceD1.ToString());
                    doorLockHoleParam.SetAttribute("DistanceD2", hd.DistanceD2.ToString());
                    doorLockHoleParam.SetAttribute("LengthBetweenCenter", hd.LengthBetweenCenter.ToString());
                    doorLockHoleParam.SetAttribute("PlacementDirection", hd.PlacementDirection.ToString());
                    doorLockHoleParam.SetAttribute("ToolNo", hd.ToolNo.ToString());
                    doorLockHoleParam.SetAttribute("CurFace", hd.CurFace.ToString());
                    doorLockHoleParam.SetAttribute("Length", hd.Length.ToString());
                    doorLockHoleParam.SetAttribute("Width", hd.Width.ToString());
                    doorLockHoleParam.SetAttribute("Radius", hd.Radius.ToString());
                    doorLockHoleParam.SetAttribute("Depth", hd.Depth.ToString());
                    doorLockHoleParam.SetAttribute("MachineId", hd.MachineId);
                    doorLockHoleParam.SetAttribute("InnerSlotMachineId", hd.InnerSlotMachineId);
                    doorLockHoleParam.SetAttribute("InnerSlotToolsNo", hd.InnerSlotToolsNo);
                    doorLockHoleParam.SetAttribute("InnerSlotH1", hd.InnerSlotH1.ToString());
                    doorLockHoleParam.SetAttribute("InnerSlotH2", hd.InnerSlotH2.ToString());
                    doorLockHoleParam.SetAttribute("InnerSlotS1", hd.InnerSlotS1.ToString());
                    doorLockHoleParam.SetAttribute("InnerSlotS2", hd.InnerSlotS2.ToString());

                    nodeDoorLockParam.AppendChild(doorLockHoleParam);
                }

            // The label-hole attributes are set after the children are appended. XML keeps
            // attributes apart from child nodes, so this order does not change the result.
            // LabelHoleEnable is always written, and it is the attribute the reader checks before
            // reading any other label-hole value.
            nodeDoorLockParam.SetAttribute("LabelHoleEnable", doorLockParam.LabelHoleEnable.ToString());
            nodeDoorLockParam.SetAttribute("IsLabelHoleMiddle", doorLockParam.IsLabelHoleMiddle.ToString());
            nodeDoorLockParam.SetAttribute("LabelHoleToolNumber", doorLockParam.LabelHoleToolNumber.ToString());
            nodeDoorLockParam.SetAttribute("LabelHoleLength", doorLockParam.LabelHoleLength.ToString());
            nodeDoorLockParam.SetAttribute("LabelHoleWidth", doorLockParam.LabelHoleWidth.ToString());
            nodeDoorLockParam.SetAttribute("LabelHoleDepth", doorLockParam.LabelHoleDepth.ToString());
            nodeDoorLockParam.SetAttribute("LabelHoleRadius", doorLockParam.LabelHoleRadius.ToString());
            nodeDoorLockParam.SetAttribute("LabelHoleDistanceXDown", doorLockParam.LabelHoleDistanceXDown.ToString());
            nodeDoorLockParam.SetAttribute("LabelHoleOutDownDistanceZ",
                doorLockParam.LabelHoleOutDownDistanceZ.ToString());
            nodeDoorLockParam.SetAttribute("LabelHoleMachineId", doorLockParam.LabelHoleMachineId);
            return nodeDoorLockParam;
        }

        /// <summary>
        /// Rebuilds a CDoorLockParam from a DoorLockParam element in stages. Faces and shape type
        /// go through Enum.TryParse, and machining sizes go through ParseSavedDouble, with optional
        /// ones guarded by HasAttribute. Each recognised child element then adds one list entry.
        /// Last come the label-hole values, read only when LabelHoleEnable is present.
        /// </summary>
        public static CDoorLockParam GetDoorLockParamFromXmlElement(XmlNode nodeDoorLock, bool needMachineId)
        {
            // Unlike the gemel reader there is no null check: a null node passes the cast but
            // fails at the first GetAttribute call, and a non-element node throws
            // InvalidCastException here.
            var eachLock = (XmlElement) nodeDoorLock;

            //第一段读取锁参数
            var doorLockParam = new CDoorLockParam();

            //方向
            OperatePlaneFlags eachLockDirection;
            if (Enum.TryParse(eachLock.GetAttribute("Direction"), out eachLockDirection))
                doorLockParam.Direction = eachLockDirection;
            //箭头面
            OperatePlaneFlags eachLockArrow;
            // As in the gemel reader, the ArrowFace just assigned is then replaced by
            // CheckArrowFace's result for the parsed direction and arrow. Either argument is the
            // enum default if its parse failed.
            if (Enum.TryParse(eachLock.GetAttribute("ArrowFace"), out eachLockArrow))
                doorLockParam.ArrowFace = eachLockArrow;
            //检面
            doorLockParam.ArrowFace = CheckArrowFace(eachLockDirection, eachLockArrow);

            // eachLockCurFace is kept as a local because every child element without its own
            // CurFace attribute copies it. If the lock's CurFace fails to parse, those children
            // get the enum default rather than the object's CurFace.
            OperatePlaneFlags eachLockCurFace;
            if (Enum.TryParse(eachLock.GetAttribute("CurFace"), out eachLockCurFace))
                doorLockParam.CurFace = eachLockCurFace;
            // TryParse always overwrites its out argument, so the initial Right is never used.
            // ZReferenceFace changes only when the attribute parses.
            OperatePlaneFlags eachLockZReferenceFace = OperatePlaneFlags.Right;
            if (Enum.TryParse(eachLock.GetAttribute("ZReferenceFace"), out eachLockZReferenceFace))
                doorLockParam.ZReferenceFace = eachLockZReferenceFace;
            DoorLockShapeType eachLockShapeType;
            if (Enum.TryParse(eachLock.GetAttribute("LockShapeType"), out eachLockShapeType))
                doorLockParam.LockShapeType = eachLockShapeType;

            #region 门锁加工参数

            // Attributes read without a HasAttribute check are expected in every saved lock. Those
            // behind a check are optional and otherwise keep the constructor's values.
            doorLockParam.DistanceOutXDown = ParseSavedDouble(eachLock.GetAttribute("DistanceOutXDown"));
            doorLockParam.InsideDepth = ParseSavedDouble(eachLock.GetAttribute("InsideDepth"));
            doorLockParam.InsideDownDistance = ParseSavedDouble(eachLock.GetAttribute("InsideDownDistance"));
            doorLockParam.InsideLength = ParseSavedDouble(eachLock.GetAttribute("InsideLength"));
            if (eachLock.HasAttribute("InsideLengthExt")) //内锁附加长度
                doorLockParam.InsideLengthExt = ParseSavedDouble(eachLock.GetAttribute("InsideLengthExt"));
            // The two integer settings use int.Parse, so a present attribute with non-numeric text
            // throws FormatException.
            if (eachLock.HasAttribute("LabelHoleShapeType")) //贴孔形状
                doorLockParam.LabelHoleShapeType = int.Parse(eachLock.GetAttribute("LabelHoleShapeType"));
            if (eachLock.HasAttribute("ForwardOrBackwardMilling")) //正铣反铣
                doorLockParam.ForwardOrBackwardMilling = int.Parse(eachLock.GetAttribute("ForwardOrBackwardMilling"));

            doorLockParam.InsideWidth = ParseSavedDouble(eachLock.GetAttribute("InsideWidth"));
            doorLockParam.OutDepth = ParseSavedDouble(eachLock.GetAttribute("OutDepth"));
            doorLockParam.OutDownDistanceZ = ParseSavedDouble(eachLock.GetAttribute("OutDownDistanceZ"));
            doorLockParam.OutLength = ParseSavedDouble(eachLock.GetAttribute("OutLength"));
            if (eachLock.HasAttribute("OutLengthExt")) //外锁附加长度
                doorLockParam.OutLengthExt = ParseSavedDouble(eachLock.GetAttribute("OutLengthExt"));
            doorLockParam.OutWidth = ParseSavedDouble(eachLock.GetAttribute("OutWidth"));
            if (eachLock.HasAttribute("OutRadius")) //外锁半径
                doorLockParam.OutRadius = ParseSavedDouble(eachLock.GetAttribute("OutRadius"));

            if (eachLock.HasAttribute("InsideRadius")) //内锁半径
                doorLockParam.InsideRadius = ParseSavedDouble(eachLock.GetAttribute("InsideRadius"));

            if (eachLock.HasAttribute("InnerToOutDistance")) //内锁外锁的距离
                doorLockParam.InnerToOutDistance = ParseSavedDouble(eachLock.GetAttribute("InnerToOutDistance"));
            // These flags use bool.Parse, so a present value other than True or False throws.
            if (eachLock.HasAttribute("IsNotSymmetry")) //假单头锁
                doorLockParam.IsNotSymmetry = bool.Parse(eachLock.GetAttribute("IsNotSymmetry"));
            if (eachLock.HasAttribute("IsInMiddleZ")) //是否中心布锁
                doorLockParam.IsInMiddleZ = bool.Parse(eachLock.GetAttribute("IsInMiddleZ"));

            // As in the gemel reader, machine ids are restored only when requested, although the
            // writer always emits them.
            if (needMachineId)
            {
                if (eachLock.HasAttribute("MachineId"))
                    doorLockParam.MachineId = eachLock.GetAttribute("MachineId");
                if (eachLock.HasAttribute("InsideMachineId"))
                    doorLockParam.InsideMachineId = eachLock.GetAttribute("InsideMachineId");
                if (eachLock.HasAttribute("OutMachineId"))
                    doorLockParam.OutMachineId = eachLock.GetAttribute("OutMachineId");
            }
            // Tool numbers are copied as text for every lock, whatever needMachineId is.
            doorLockParam.ToolNo = eachLock.GetAttribute("ToolNo");
            doorLockParam.ToolHole = eachLock.GetAttribute("ToolHole");
            doorLockParam.ToolNoClearEdge = eachLock.GetAttribute("ToolNoClearEdge");
            if (eachLock.HasAttribute("IsClearAnglePrior")) //是否清角优先
                doorLockParam.IsClearAnglePrior = bool.Parse(eachLock.GetAttribute("IsClearAnglePrior"));
            #endregion

            // The foreach casts every child node to XmlElement, so a comment or other non-element
            // child throws InvalidCastException. Element children with other names are skipped.
            // Entries are added in document order: for two DoorLockHoleParam children and one
            // DoorLockKeyHoleParam child, Holes gets 2 entries and KeyHoles gets 1.
            foreach (XmlElement eachChild in eachLock.ChildNodes)
            {
                if (eachChild.Name == "DoorLockHoleParam")
                {
                    //门锁孔信息
                    var doorLockHoleParam = new CDoorLockHoleParam
                    {
                        DistanceD1 = ParseSavedDouble(eachChild.GetAttribute("DistanceD1")),
                        DistanceD2 = ParseSavedDouble(eachChild.GetAttribute("DistanceD2")),
                        Diameter = ParseSavedDouble(eachChild.GetAttribute("Diameter")),
                        ToolNo = eachChild.GetAttribute("ToolNo")
                    };
                    // A child's own CurFace takes precedence; without the attribute, the child
                    // inherits the lock-level face parsed above.
                    if (eachChild.HasAttribute("CurFace")) //有该属性,读出来
                    {
                        OperatePlaneFlags OperatePlaneFlags;
                        // The TryParse result is ignored, so an unrecognised CurFace text sets the
                        // enum default instead of falling back to the lock's face.
                        Enum.TryParse(eachChild.GetAttribute("CurFace"), out OperatePlaneFlags);
                        doorLockHoleParam.CurFace = OperatePlaneFlags;
                    }
                    else //没有该属性, 把门的算出来
                    {
                        doorLockHoleParam.CurFace = eachLockCurFace;
                    }

                    // Depth is optional; without it the entry keeps its constructor depth.
                    if (eachChild.HasAttribute("Depth")) //有该属性,读出来
                        doorLockHoleParam.Depth = ParseSavedDouble(eachChild.GetAttribute("Depth"));
                    // The child's MachineId follows the same needMachineId rule as the lock's
                    // machine ids.
                    if (needMachineId)
                        if (eachChild.HasAttribute("MachineId"))
                            doorLockHoleParam.MachineId = eachChild.GetAttribute("MachineId");
                    doorLockParam.Holes.Add(doorLockHoleParam);
                }
                else if (eachChild.Name == "DoorLockKeyHoleParam")
                {
                    // PlacementDirection uses int.Parse and is required, while the sizes go
                    // through ParseSavedDouble.
                    var doorLockKeyHoleParam = new CDoorLockKeyHoleParam
                    {
                        DistanceD1 = ParseSavedDouble(eachChild.GetAttribute("DistanceD1")),
                        DistanceD2 = ParseSavedDouble(eachChild.GetAttribute("DistanceD2")),
                        DiameterBig = ParseSavedDouble(eachChild.GetAttribute("DiameterBig")),
                        DiameterSmall = ParseSavedDouble(eachChild.GetAttribute("DiameterSmall")),
                        LengthBetweenCenter = ParseSavedDouble(eachChild.GetAttribute("LengthBetweenCenter")),
                        PlacementDirection = int.Parse(eachChild.GetAttribute("PlacementDirection")),
                        ToolNo = eachChild.GetAttribute("ToolNo")
                    };
                    // Key holes use the same CurFace fallback as plain holes: own attribute first,
                    // lock face otherwise.
                    if (eachChild.HasAttribute("CurFace")) //有该属性,读出来
                    {
                        OperatePlaneFlags OperatePlaneFlags;
                        Enum.TryParse(eachChild.GetAttribute("CurFace"), out OperatePlaneFlags);
                        doorLockKeyHoleParam.CurFace = OperatePlaneFlags;
                    }
                    else
                    {
                        doorLockKeyHoleParam.CurFace = eachLockCurFace;
                    }

                    if (eachChild.HasAttribute("Depth")) //有该属性,读出来
                        doorLockKeyHoleParam.Depth = ParseSavedDouble(eachChild.GetAttribute("Depth"));
                    if (needMachineId)
                        if (eachChild.HasAttribute("MachineId"))
                            doorLockKeyHoleParam.MachineId = eachChild.GetAttribute("MachineId");
                    doorLockParam.KeyHoles.Add(doorLockKeyHoleParam);
                }
                else if (eachChild.Name == "DoorLockCircleSlotParam")
                {
                    //门锁孔信息
                    var doorLockCricleSlotParam = new CDoorLockCircleSlotParam
                    {
                        DistanceD1 = ParseSavedDouble(eachChild.GetAttribute("DistanceD1")),
                        DistanceD2 = ParseSavedDouble(eachChild.GetAttribute("DistanceD2")),
                        Diameter = ParseSavedDouble(eachChild.GetAttribute("Diameter")),
        
                        LengthBetweenCenter = ParseSavedDouble(eachChild.GetAttribute("LengthBetweenCenter")),
                        PlacementDirection = int.Parse(eachChild.GetAttribute("PlacementDirection")),
                        ToolNo = eachChild.GetAttribute("ToolNo")
                    };
                    // Circle slots share this CurFace fallback, the optional Depth and the
                    // machine-id gating with the other child kinds.
                    if (eachChild.HasAttribute("CurFace")) //有该属性,读出来
                    {
                        OperatePlaneFlags OperatePlaneFlags;
                        Enum.TryParse(eachChild.GetAttribute("CurFace"), out OperatePlaneFlags);
                        doorLockCricleSlotParam.CurFace = OperatePlaneFlags;
                    }
                    else
                    {
                        doorLockCricleSlotParam.CurFace = eachLockCurFace;
                    }

                    if (eachChild.HasAttribute("Depth")) //有该属性,读出来
                        doorLockCricleSlotParam.Depth = ParseSavedDouble(eachChild.GetAttribute("Depth"));
                    if (needMachineId)
                        if (eachChild.HasAttribute("MachineId"))
                            doorLockCricleSlotParam.MachineId = eachChild.GetAttribute("MachineId");
                    doorLockParam.CircleSlots.Add(doorLockCricleSlotParam);
                }

                else if (eachChild.Name == "RectInnerSlotsParam")
                {
                    //门锁孔信息
                    var rectInnerSlotsParam = new CDoorLockCircleSlotParam
                    {
                        DistanceD1 = ParseSavedDouble(eachChild.GetAttribute("DistanceD1")),
                        DistanceD2 = ParseSavedDouble(eachChild.GetAttribute("DistanceD2")),
                        Diameter = ParseSavedDouble(eachChild.GetAttribute("Diameter")),

                        LengthBetweenCenter = ParseSavedDouble(eachChild.GetAttribute("LengthBetweenCenter")),
                        PlacementDirection = int.Parse(eachChild.GetAttribute("PlacementDirection")),
                        ToolNo = eachChild.GetAttribute("ToolNo")
                    };
                    // Rectangular inner slots are built as CDoorLockCircleSlotParam, the same type
                    // as circle slots, but they go into RectInnerSlots, and their rectangle-only
                    // fields are filled further down.
                    if (eachChild.HasAttribute("CurFace")) //有该属性,读出来
                    {
                        OperatePlaneFlags OperatePlaneFlags;
                        Enum.TryParse(eachChild.GetAttribute("CurFace"), out OperatePlaneFlags);
                        rectInnerSlotsParam.CurFace = OperatePlaneFlags;
                    }
                    else
                    {
                        rectInnerSlotsParam.CurFace = eachLockCurFace;
                    }
                    if (eachChild.HasAttribute("Depth")) //有该属性,读出来
                        rectInnerSlotsParam.Depth = ParseSavedDouble(eachChild.GetAttribute("Depth"));
                    // Both the slot's MachineId and its InnerSlotMachineId depend on
                    // needMachineId.
                    if (needMachineId)
                    {
                        if (eachChild.HasAttribute("MachineId"))
                            rectInnerSlotsParam.MachineId = eachChild.GetAttribute("MachineId");
                        if (eachChild.HasAttribute("InnerSlotMachineId"))
                            rectInnerSlotsParam.InnerSlotMachineId = eachChild.GetAttribute("InnerSlotMachineId");
                    }
                    // The rectangle sizes and the four InnerSlot values are read without a
                    // HasAttribute check, so each saved RectInnerSlotsParam is expected to carry
                    // them.
                    rectInnerSlotsParam.Length = ParseSavedDouble(eachChild.GetAttribute("Length"));
                    rectInnerSlotsParam.Width = ParseSavedDouble(eachChild.GetAttribute("Width"));
                    rectInnerSlotsParam.Radius = ParseSavedDouble(eachChild.GetAttribute("Radius"));
                    rectInnerSlotsParam.InnerSlotH1 = ParseSavedDouble(eachChild.GetAttribute("InnerSlotH1"));
                    rectInnerSlotsParam.InnerSlotH2 = ParseSavedDouble(eachChild.GetAttribute("InnerSlotH2"));
                    rectInnerSlotsParam.InnerSlotS1 = ParseSavedDouble(eachChild.GetAttribute("InnerSlotS1"));
                    rectInnerSlotsParam.InnerSlotS2 = ParseSavedDouble(eachChild.GetAttribute("InnerSlotS2"));
                    // InnerSlotToolsNo is restored on every call, unlike the inner-slot machine
                    // id.
                    rectInnerSlotsParam.InnerSlotToolsNo = eachChild.GetAttribute("InnerSlotToolsNo");
                    doorLockParam.RectInnerSlots.Add(rectInnerSlotsParam);
                }
            }
            // The whole label-hole group is read only when LabelHoleEnable exists. Without it,
            // every label-hole field, including IsLabelHoleMiddle, keeps its constructor value
            // even if its own attribute is present.
            if (eachLock.HasAttribute("LabelHoleEnable"))
            {bool labelHoleEnable;
                // The bool.TryParse results are ignored, so missing or unreadable text yields
                // false. The same local then carries the IsLabelHoleMiddle value.
                bool.TryParse(eachLock.GetAttribute("LabelHoleEnable"), out labelHoleEnable);
               doorLockParam.LabelHoleEnable = labelHoleEnable;
               bool.TryParse(eachLock.GetAttribute("IsLabelHoleMiddle"), out labelHoleEnable);
               doorLockParam.IsLabelHoleMiddle = labelHoleEnable;

               // The label-hole tool number is copied as text and needs no parse.
               doorLockParam.LabelHoleToolNumber = eachLock.GetAttribute("LabelHoleToolNumber");
               double result;
               // result is reused for every label-hole size. Each field is assigned whatever
               // TryParseSavedDouble leaves in result, whether or not that call succeeded.
               TryParseSavedDouble(eachLock.GetAttribute("LabelHoleLength"), out result);
               doorLockParam.LabelHoleLength = result;
               TryParseSavedDouble(eachLock.GetAttribute("LabelHoleWidth"), out result);
               doorLockParam.LabelHoleWidth = result;
               TryParseSavedDouble(eachLock.GetAttribute("LabelHoleDepth"), out result);
               doorLockParam.LabelHoleDepth = result;
                TryParseSavedDouble(eachLock.GetAttribute("LabelHoleRadius"), out result);
               doorLockParam.LabelHoleRadius = result;
               TryParseSavedDouble(eachLock.GetAttribute("LabelHoleDistanceXDown"), out result);
               doorLockParam.LabelHoleDistanceXDown = result;
               TryParseSavedDouble(eachLock.GetAttribute("LabelHoleOutDownDistanceZ"), out result);
               doorLockParam.LabelHoleOutDownDistanceZ = result;
               // LabelHoleMachineId follows the same needMachineId rule as the other machine ids.
               if (needMachineId)
               {
                   if (eachLock.HasAttribute("LabelHoleMachineId"))
                       doorLockParam.LabelHoleMachineId = eachLock.GetAttribute("LabelHoleMachineId");

               }


            }
            return doorLockParam;
        }
    }
}
