/*
 * Turns a hinge parameter set into door hinge objects on a panel, each made of one large hinge
 * hole and up to two screw guide holes. GetDoorGemelsFromParam works out how many hinges to place
 * and at which distances along an edge, then calls GetEditDoorGemelFromParamSub once per position.
 * GetEditDoorGemelFromParam rebuilds existing hinges after an edit, either alone or as the whole
 * group that shares a parent code. The sub method computes the geometry from the bounding box of
 * the panel's vertices. It also writes the ids it settles on back into the parameter object it
 * receives, so callers hand it a separate object whenever parameters must serve several hinges.
 * HasSelectedTools is a separate check on the tool numbers.
 */
using netModel;
using netHole;
using netDxf;
using System;
using System.Collections.Generic;
using System.Linq;
using netToolLib;
using netModel.Enum;
using netHoleModel;
using netCore.netMap;
using netModel.netG;
using netModel.netHole;

namespace netCore.ParamHelper
{
    /// <summary>
    /// Stateless helper: every member is static and works only on the panel and parameter objects
    /// passed in.
    /// </summary>
    public class ParamToDoorGemel
    {
        /// <summary>
        /// Returns false when no main tool is set, or when screw holes are requested without a
        /// guide hole tool, and true otherwise. Null and empty strings both count as missing.
        /// </summary>
        public static bool HasSelectedTools(CDoorGemelParam doorGemelParam)
        {
            if (string.IsNullOrEmpty(doorGemelParam.ToolNo))
            {
                return false;
            }
            if (doorGemelParam.CreateScrewHoles == true && string.IsNullOrEmpty(doorGemelParam.GuidedHoleToolNo))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 根据参数集获取铰链集的列表
        /// 这里是新建铰链集时调用
        /// 这里不用编辑铰链集时换进去的panel和gemelParam
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="gemelPar"></param>
        /// <param name="parentCode"></param>
        /// <returns></returns>
        public static List<CBaseDoorGemel> GetDoorGemelsFromParam(CBasePanel panel, CDoorGemelParam gemelPar, string parentCode = "")
        {
            // Works on the object returned by ObjectHelper.DeepCopy rather than on gemelPar. That
            // object is then changed per position and handed to the sub method, which also writes
            // ids into it.
            CDoorGemelParam gemelParam = ObjectHelper.DeepCopy(gemelPar);
            // index counts hinge positions attempted, not hinges produced. It still advances when
            // the sub method drops a position that lies off the panel, so MachineListForCreate
            // entries stay matched to position slots.
            int index = 0;
            // Slot 0 of MachineListForCreate supplies the hinge, big hole and two small hole ids
            // for the first position, so recreating hinges reuses their ids. Without an entry, all
            // four are cleared and the sub method keeps the ids its new objects start with.
            if (gemelParam.MachineListForCreate != null && gemelParam.MachineListForCreate.Count > index)
            {
                Tuple<string, string, string, string> tu = gemelParam.MachineListForCreate[index];
                gemelParam.MachineId = tu.Item1;
                gemelParam.BigHoleMachineId = tu.Item2;
                gemelParam.SmallHole1MachineId = tu.Item3;
                gemelParam.SmallHole2MachineId = tu.Item4;
            }
            else
            {
                gemelParam.MachineId = "";
                gemelParam.BigHoleMachineId = "";
                gemelParam.SmallHole1MachineId = "";
                gemelParam.SmallHole2MachineId = "";
            }

            List<CBaseDoorGemel> result = new List<CBaseDoorGemel>();
            // The count stays 0 for create types other than 1 and 4. In that case only the first
            // hinge is placed, plus any spacing-driven ones for type 2.
            int gemelCount = 0;

            if (gemelParam.CreateType == 1)
            {
                gemelCount = gemelParam.HolesAmount;
            }
            else if (gemelParam.CreateType == 4)
            {
                // Type 4 defaults to two hinges and looks the count up in LengthSetBox by the
                // panel length, or by the width when Direction is Left or Right.
                gemelCount = 2;
                if (gemelParam.LengthSetBox != null && gemelParam.LengthSetBox.Count > 0)
                {
                    double length = panel.Length;
                    if (gemelParam.Direction == OperatePlaneFlags.Left || gemelParam.Direction == OperatePlaneFlags.Right)
                    {
                        length = panel.Width;
                    }
                    // A range matches when LengthMin < length <= LengthMax, and the first match
                    // wins. If none matches, the last range lying wholly below the length is used.
                    // Example: ranges (0,1000]→2 and (1000,1600]→3 with length 1800 give no match,
                    // so 3 is taken; a length below every range keeps the default 2.
                    if (gemelParam.LengthSetBox.Exists(o => o.LengthMin < length && o.LengthMax >= length))
                    {
                        gemelCount = gemelParam.LengthSetBox.Find(o => o.LengthMin < length && o.LengthMax >= length).Num;
                    }
                    else if (gemelParam.LengthSetBox.Exists(o => o.LengthMax < length))
                    {
                        gemelCount = gemelParam.LengthSetBox.FindLast(o => o.LengthMax < length).Num;
                    }
                }
            }

            // Every hinge from one call shares this parent code, which GetEditDoorGemelFromParam
            // later uses to find the group. A new code is a 32-digit hex GUID without hyphens.
            if (string.IsNullOrEmpty(parentCode))
            {
                parentCode = Guid.NewGuid().ToString("N");
            }

            // Type 3 places hinges at user-given positions. It first uses distances from the start
            // of the edge (DistanceXUp), then distances from its opposite end (DistanceXDown). It
            // returns before the shared id list that other types build at the end.
            if (gemelParam.CreateType == 3)
            {
                foreach (var pos in gemelParam.CustomerPosCoors)
                {
                    // isDownPos and the distance persist on gemelParam across iterations, so each
                    // pass sets them before handing over an object.
                    gemelParam.isDownPos = false;
                    gemelParam.DistanceXUp = pos.Position;
                    if (gemelParam.MachineListForCreate != null && gemelParam.MachineListForCreate.Count > index)
                    {
                        Tuple<string, string, string, string> tu = gemelParam.MachineListForCreate[index];
                        gemelParam.MachineId = tu.Item1;
                        gemelParam.BigHoleMachineId = tu.Item2;
                        gemelParam.SmallHole1MachineId = tu.Item3;
                        gemelParam.SmallHole2MachineId = tu.Item4;
                    }
                    else
                    {
                        gemelParam.MachineId = "";
                        gemelParam.BigHoleMachineId = "";
                        gemelParam.SmallHole1MachineId = "";
                        gemelParam.SmallHole2MachineId = "";
                    }
                    // A separate object is handed over for each hinge because the sub method keeps
                    // what it receives as ParamObj and writes ids into it. Passing gemelParam
                    // itself would make the hinges share one parameter object.
                    CDoorGemelParam tempGemelParam = ObjectHelper.DeepCopy(gemelParam);
                    result.AddRange(GetEditDoorGemelFromParamSub(panel, tempGemelParam, null, parentCode));
                    index++;
                }

                // Down positions continue the same index, so their ids follow all up positions in
                // MachineListForCreate.
                foreach (var pos in gemelParam.CustomerDownPosCoors)
                {
                    gemelParam.isDownPos = true;
                    gemelParam.DistanceXDown = pos.PositionDown;
                    if (gemelParam.MachineListForCreate != null && gemelParam.MachineListForCreate.Count > index)
                    {
                        Tuple<string, string, string, string> tu = gemelParam.MachineListForCreate[index];
                        gemelParam.MachineId = tu.Item1;
                        gemelParam.BigHoleMachineId = tu.Item2;
                        gemelParam.SmallHole1MachineId = tu.Item3;
                        gemelParam.SmallHole2MachineId = tu.Item4;
                    }
                    else
                    {
                        gemelParam.MachineId = "";
                        gemelParam.BigHoleMachineId = "";
                        gemelParam.SmallHole1MachineId = "";
                        gemelParam.SmallHole2MachineId = "";
                    }
                    CDoorGemelParam tempGemelParam = ObjectHelper.DeepCopy(gemelParam);
                    result.AddRange(GetEditDoorGemelFromParamSub(panel, tempGemelParam, null, parentCode));
                    index++;
                }
                return result;
            }

            // Positions run along the panel length, or along the width when the arrow face is Top
            // or Down. This matches how the sub method turns a distance into a coordinate.
            double panelLen = panel.Length;
            if (gemelParam.ArrowFace == OperatePlaneFlags.Top || gemelParam.ArrowFace == OperatePlaneFlags.Down)
            {
                panelLen = panel.Width;
            }
            // The first hinge is always attempted at DistanceXUp, even when the count is 0 or 1.
            result.AddRange(GetEditDoorGemelFromParamSub(panel, gemelParam, null, parentCode));
            index++;
            double spaceBetweenHole = gemelPar.SpaceBetweenHole;
            double actualEdgeTop = panelLen - gemelPar.DistanceXUp - gemelParam.DistanceXDown;

            // With three or more hinges, the spacing is recomputed so the hinges spread evenly
            // between the two edge distances. Example: panelLen 2000, DistanceXUp 100,
            // DistanceXDown 100 and count 4 give a span of 1800 and spacing 600.
            if (gemelCount >= 3)
            {
                spaceBetweenHole = actualEdgeTop / (gemelCount - 1);
            }

            double newDistance = gemelPar.DistanceXUp + spaceBetweenHole;

            // Type 2 ignores DistanceXDown and fills the edge up to its end at fixed spacing.
            // Other types stop at the far-end distance.
            double distance = gemelParam.CreateType == 2 ? 0 : gemelParam.DistanceXDown;
            double rightMaxDistance = panelLen - distance;

            // Middle hinges are added while the next distance is strictly below the limit; a
            // spacing of zero or less would never advance, so it is excluded. Continuing the
            // example: the limit is 1900, hinges go at 700 and 1300, then 1900 stops the loop with
            // index 3. For type 2 with panelLen 1000, DistanceXUp 100 and spacing 300, it adds 400
            // and 700, because 1000 is not below 1000.
            if (spaceBetweenHole > 0 && (gemelCount >= 3 || gemelParam.CreateType == 2))
            {
                while (newDistance < rightMaxDistance)
                {
                    // Each middle hinge gets its own object built from the caller's gemelPar; only
                    // the distance and ids differ between them.
                    CDoorGemelParam newGemelParam = ObjectHelper.DeepCopy(gemelPar);
                    newGemelParam.DistanceXUp = newDistance;
                    if (newGemelParam.MachineListForCreate != null && newGemelParam.MachineListForCreate.Count > index)
                    {
                        Tuple<string, string, string, string> tu = newGemelParam.MachineListForCreate[index];
                        newGemelParam.MachineId = tu.Item1;
                        newGemelParam.BigHoleMachineId = tu.Item2;
                        newGemelParam.SmallHole1MachineId = tu.Item3;
                        newGemelParam.SmallHole2MachineId = tu.Item4;
                    }
                    else
                    {
                        newGemelParam.MachineId = "";
                        newGemelParam.BigHoleMachineId = "";
                        newGemelParam.SmallHole1MachineId = "";
                        newGemelParam.SmallHole2MachineId = "";
                    }
                    result.AddRange(GetEditDoorGemelFromParamSub(panel, newGemelParam, null, parentCode));
                    newDistance += spaceBetweenHole;
                    index++;
                }
            }
            // The far-end hinge is added only while fewer positions than gemelCount have been
            // used. In the example, index 3 < 4 places it at 2000 - 100 = 1900. For type 1 with
            // two holes the loop is skipped, and this puts the second hinge at panelLen -
            // DistanceXDown. Type 2 never reaches it because its count is 0.
            if (gemelCount > 0 && gemelCount > index)
            {
                CDoorGemelParam newGemelParam = ObjectHelper.DeepCopy(gemelPar);
                newGemelParam.DistanceXUp = panelLen - distance;
                if (newGemelParam.MachineListForCreate != null && newGemelParam.MachineListForCreate.Count > index)
                {
                    Tuple<string, string, string, string> tu = newGemelParam.MachineListForCreate[index];
                    newGemelParam.MachineId = tu.Item1;
                    newGemelParam.BigHoleMachineId = tu.Item2;
                    newGemelParam.SmallHole1MachineId = tu.Item3;
                    newGemelParam.SmallHole2MachineId = tu.Item4;
                }
                else
                {
                    newGemelParam.MachineId = "";
                    newGemelParam.BigHoleMachineId = "";
                    newGemelParam.SmallHole1MachineId = "";
                    newGemelParam.SmallHole2MachineId = "";
                }
                result.AddRange(GetEditDoorGemelFromParamSub(panel, newGemelParam, null, parentCode));
                index++;
            }

            //新创建铰链孔时，将所有铰链的Id加入进去，用于铰链修改 偏移上下孔用
            List<Tuple<string, string, string, string>> tulist = new List<Tuple<string, string, string, string>>();
            // These are the ids the sub method settled on and wrote back, so the list holds the
            // real ids of every hinge produced, in result order.
            for (int i = 0; i < result.Count; i++)
            {
                CDoorGemelParam tempGemelParam1 = result[i].ParamObj;
                tulist.Add(new Tuple<string, string, string, string>(tempGemelParam1.MachineId,
                    tempGemelParam1.BigHoleMachineId, tempGemelParam1.SmallHole1MachineId, tempGemelParam1.SmallHole2MachineId));
            }

            // Every hinge gets the same list instance, so a change to it made through one hinge is
            // seen by all of them.
            for (int i = 0; i < result.Count; i++)
            {
                result[i].ParamObj.MachineListForCreate = tulist;
            }
            return result;
        }

        //编辑铰链孔孔
        //改变铰链编辑的参数，重新生成panel的铰链孔集合
        public static List<CBaseDoorGemel> GetEditDoorGemelFromParam(CBasePanel panel, CDoorGemelParam gemelParam, CBaseDoorGemel orginDoorGemel)
        {
            // Old objects' ids are reused through the sub method. The returned list holds the new
            // hinges, and panel.DoorGemels is only read here.
            List<CBaseDoorGemel> result = new List<CBaseDoorGemel>();
            //修改组孔则做偏移操作
            if (gemelParam.IsModifySameParent)
            {
                //找出组编码
                var gemelList = panel.DoorGemels.FindAll(o => o.ParentGuIdCode == orginDoorGemel.ParentGuIdCode);
                // The group includes the edited hinge itself. editParam holds that hinge's
                // parameters from before the edit and is the reference for offsets.
                CDoorGemelParam editParam = orginDoorGemel.ParamObj;
                foreach (var dp in gemelList)
                {
                    CDoorGemelParam newGemelParam = ObjectHelper.DeepCopy(gemelParam);

                    // Hinges on the same side keep their spacing, because each moves by the change
                    // made to the edited one. Example: the edited hinge moves from 100 to 150, so
                    // another at 700 becomes 150 + 700 - 100 = 750.
                    if (editParam.isDownPos == dp.ParamObj.isDownPos)
                    {
                        if (editParam.isDownPos == false)
                        {
                            newGemelParam.DistanceXUp = newGemelParam.DistanceXUp + dp.ParamObj.DistanceXUp - editParam.DistanceXUp;
                        }
                        else if(editParam.isDownPos == true)
                        { 
                            newGemelParam.DistanceXDown = newGemelParam.DistanceXDown + dp.ParamObj.DistanceXDown - editParam.DistanceXDown; 
                        }
                    }
                    else
                    {
                        // Hinges measured from the other end keep their own side and distance and
                        // take only the other edited settings.
                        newGemelParam.isDownPos = dp.ParamObj.isDownPos;
                        if (dp.ParamObj.isDownPos == false)
                        {
                            newGemelParam.DistanceXUp = dp.ParamObj.DistanceXUp;
                        }
                        else if (dp.ParamObj.isDownPos == true)
                        {
                            newGemelParam.DistanceXDown = dp.ParamObj.DistanceXDown;
                        }
                    }
                    // Passing dp as the old object keeps its hinge, main hole and screw hole ids,
                    // and its parent code keeps it in the group.
                    result.AddRange(GetEditDoorGemelFromParamSub(panel, newGemelParam, dp, dp.ParentGuIdCode));
                }
            }
            else
            {
                result.AddRange(GetEditDoorGemelFromParamSub(panel, gemelParam, orginDoorGemel, orginDoorGemel.ParentGuIdCode));
            }

            return result;
        }

        /// <summary>
        /// 根据选项生成新的铰链集
        /// </summary>
        /// <param name="gemelParam"></param>
        /// <returns>返回新的铰链集</returns>
        public static List<CBaseDoorGemel> GetEditDoorGemelFromParamSub(CBasePanel panel, CDoorGemelParam gemelParam, CBaseDoorGemel oldCamObj, string parentGuioCode)
        {
            // Builds one hinge for one position and returns it in a list. The list is empty when
            // the main hole falls outside the panel.
            List<CBaseDoorGemel> result = new List<CBaseDoorGemel>();
            CBaseDoorGemel gemel = new CBaseDoorGemel();
            // Id precedence: the old object's id when editing, else the id carried in the
            // parameters, else whatever a new CBaseDoorGemel starts with. The chosen id is written
            // back so callers can collect it.
            if (oldCamObj != null)
            {
                gemel.GuIdCode = oldCamObj.GuIdCode;
            }
            else if (!string.IsNullOrEmpty(gemelParam.MachineId))
            {
                gemel.GuIdCode = gemelParam.MachineId;
            }
            gemelParam.MachineId = gemel.GuIdCode;
            gemel.ToolNo = gemelParam.ToolNo;
            if (!string.IsNullOrEmpty(gemelParam.ToolNo)) { gemel.ToolsList.Add(gemelParam.ToolNo); }
            // IsProcess true queues the hinge as not yet processed; any other value disables its
            // processing.
            gemel.ProcessStatus = gemelParam.IsProcess == true ? ProcessFlags.NotProcessed : ProcessFlags.IsDisableProcessed;
            gemel.ParentGuIdCode = parentGuioCode;
            // The hinge is its own main parent, and its holes point to it through ParentGuIdCode
            // and ParentMainGuIdCode.
            gemel.ParentMainGuIdCode = gemel.GuIdCode;

            CBaseHole gemelHole = new CBaseHole();
            gemelHole.ParentGuIdCode = gemel.GuIdCode;
            gemelHole.ParentSourceType = CamObjectType.DoorGemel;
            gemelHole.ParentMainGuIdCode = gemel.GuIdCode;
            gemelHole.MachineStyle = MachineStyleEnum.WoodBoardHole;
            gemelHole.BindParentCamObj = true;
            gemelHole.ToolNo = gemelParam.ToolNo;
            // The big hole id follows the same precedence as the hinge id and is written back into
            // BigHoleMachineId.
            if (oldCamObj != null && oldCamObj.GemelHole != null)
            {
                gemelHole.GuIdCode = oldCamObj.GemelHole.GuIdCode;
            }
            else if (!string.IsNullOrEmpty(gemelParam.BigHoleMachineId))
            {
                gemelHole.GuIdCode = gemelParam.BigHoleMachineId;
            }
            gemelParam.BigHoleMachineId = gemelHole.GuIdCode;
            if (!string.IsNullOrEmpty(gemelParam.ToolNo))
            {
                gemelHole.ToolsList.Add(gemelParam.ToolNo);
            }
            // A tool number beginning with T or t marks the hole as having a set tool.
            gemelHole.IsSetTool = gemelHole.ToolNo.ToUpper().StartsWith("T");
            gemelHole.ProcessStatus = gemelParam.IsProcess == true ? ProcessFlags.NotProcessed : ProcessFlags.IsDisableProcessed;
            // Coordinates are taken from the axis-aligned bounding box of the panel's vertices; an
            // empty vertex list makes Min throw.
            double minX = panel.Vertexes.Min(o => o.Position.X);
            double maxX = panel.Vertexes.Max(o => o.Position.X);
            double minY = panel.Vertexes.Min(o => o.Position.Y);
            double maxY = panel.Vertexes.Max(o => o.Position.Y);

            //顶部 左右
            double posY = 0;
            // posY is the distance along the edge from the start point used in the placement table
            // below. A far-end hinge converts its distance, so Length 2000 and DistanceXDown 150
            // give 1850. For an arrow face other than the four handled ones, posY stays 0.
            if (gemelParam.isDownPos == true)
            {
                if (gemelParam.ArrowFace == OperatePlaneFlags.Right || gemelParam.ArrowFace == OperatePlaneFlags.Left)
                {
                    posY = panel.Length - gemelParam.DistanceXDown;
                }
                else if (gemelParam.ArrowFace == OperatePlaneFlags.Top || gemelParam.ArrowFace == OperatePlaneFlags.Down)
                {
                    posY = panel.Width - gemelParam.DistanceXDown;
                }
            }
            else
            {
                posY = gemelParam.DistanceXUp;
            }

            // ArrowFace picks where posY starts (Right from maxX, Left from minX, Top from minY,
            // Down from maxY). Direction picks the side that DistanceY is measured from. Example:
            // Right with Down, maxX 2000, maxY 600, posY 100 and DistanceY 22 give (1900, 578).
            // Any other pairing leaves X and Y as the new hole started with.
            if (gemelParam.ArrowFace == OperatePlaneFlags.Right && gemelParam.Direction == OperatePlaneFlags.Down)
            {
                gemelHole.CenterPoint.X = maxX - posY;
                gemelHole.CenterPoint.Y = maxY - gemelParam.DistanceY;
            }
            else if (gemelParam.ArrowFace == OperatePlaneFlags.Right && gemelParam.Direction == OperatePlaneFlags.Top)
            {
                gemelHole.CenterPoint.X = maxX - posY;
                gemelHole.CenterPoint.Y = minY + gemelParam.DistanceY;
            }
            else if (gemelParam.ArrowFace == OperatePlaneFlags.Left && gemelParam.Direction == OperatePlaneFlags.Top)
            {
                gemelHole.CenterPoint.X = minX + posY;
                gemelHole.CenterPoint.Y = minY + gemelParam.DistanceY;
            }
            else if (gemelParam.ArrowFace == OperatePlaneFlags.Left && gemelParam.Direction == OperatePlaneFlags.Down)
            {
                gemelHole.CenterPoint.X = minX + posY;
                gemelHole.CenterPoint.Y = maxY - gemelParam.DistanceY;
            }
            else if (gemelParam.ArrowFace == OperatePlaneFlags.Top && gemelParam.Direction == OperatePlaneFlags.Left)
            {
                gemelHole.CenterPoint.X = maxX - gemelParam.DistanceY;
                gemelHole.CenterPoint.Y = minY + posY;
            }
            else if (gemelParam.ArrowFace == OperatePlaneFlags.Top && gemelParam.Direction == OperatePlaneFlags.Right)
            {
                gemelHole.CenterPoint.X = minX + gemelParam.DistanceY;
                gemelHole.CenterPoint.Y = minY + posY;
            }
            else if (gemelParam.ArrowFace == OperatePlaneFlags.Down && gemelParam.Direction == OperatePlaneFlags.Right)
            {
                gemelHole.CenterPoint.X = minX + gemelParam.DistanceY;
                gemelHole.CenterPoint.Y = maxY - posY;
            }
            else if (gemelParam.ArrowFace == OperatePlaneFlags.Down && gemelParam.Direction == OperatePlaneFlags.Left)
            {
                gemelHole.CenterPoint.X = maxX - gemelParam.DistanceY;
                gemelHole.CenterPoint.Y = maxY - posY;
            }
            gemelHole.HoleType = HoleTypeFlags.OneProcessing;
            gemelHole.OperatePlane = gemelParam.CurFace;
            // Z is the panel thickness, made positive and rounded, for holes on the back face, and
            // 0 for any other face.
            gemelHole.CenterPoint.Z = gemelHole.OperatePlane == OperatePlaneFlags.Back ? Math.Round(Math.Abs(panel.Thickness), 3) : 0;
            // A main hole outside the panel drops the whole hinge, screw holes included, though
            // the ids already written into gemelParam remain.
            if (GeoMapHelper.IsPtFInActualPlaneXY(panel, gemelHole.CenterPoint, gemelHole.OperatePlane) == false)
            {
                return result;
            }
            gemelHole.Diameter = Math.Round(gemelParam.Diameter, 3);
            gemelHole.Depth = Math.Round(gemelParam.Depth, 3);
            double xChange1 = 0;
            double xChange2 = 0;
            double yChange1 = 0;
            double yChange2 = 0;

            // ArrowFace spreads the two screw holes along the edge in opposite directions, and
            // Direction, applied second, moves both by DistanceScrewY and replaces any offset on
            // the same axis. Example: Right with Down, X1 and X2 of 24 and DistanceScrewY 9.5
            // around (1900, 578) give (1924, 587.5) and (1876, 587.5).
            if (gemelParam.CreateScrewHoles == true)
            {
                if (gemelParam.ArrowFace == OperatePlaneFlags.Right)
                {
                    xChange1 = gemelParam.DistanceScrewX1;
                    xChange2 = -gemelParam.DistanceScrewX2;
                }
                else if (gemelParam.ArrowFace == OperatePlaneFlags.Left)
                {
                    xChange1 = -gemelParam.DistanceScrewX1;
                    xChange2 = gemelParam.DistanceScrewX2;
                }
                else if (gemelParam.ArrowFace == OperatePlaneFlags.Top)
                {
                    yChange1 = -gemelParam.DistanceScrewX1;
                    yChange2 = gemelParam.DistanceScrewX2;
                }
                else if (gemelParam.ArrowFace == OperatePlaneFlags.Down)
                {
                    yChange1 = gemelParam.DistanceScrewX1;
                    yChange2 = -gemelParam.DistanceScrewX2;
                }

                if (gemelParam.Direction == OperatePlaneFlags.Down)
                {
                    yChange1 = gemelParam.DistanceScrewY;
                    yChange2 = yChange1;
                }
                else if (gemelParam.Direction == OperatePlaneFlags.Top)
                {
                    yChange1 = -gemelParam.DistanceScrewY;
                    yChange2 = yChange1;
                }
                else if (gemelParam.Direction == OperatePlaneFlags.Right)
                {
                    xChange1 = gemelParam.DistanceScrewY;
                    xChange2 = xChange1;
                }
                else if (gemelParam.Direction == OperatePlaneFlags.Left)
                {
                    xChange1 = -gemelParam.DistanceScrewY;
                    xChange2 = xChange1;
                }
            }
            if (gemelParam.CreateScrewHoles == true)
            {
                // The guide hole tool is added to the hinge's tool list only once, even when it
                // equals the main tool.
                if (!string.IsNullOrEmpty(gemelParam.GuidedHoleToolNo))
                {
                    if (!gemel.ToolsList.Contains(gemelParam.GuidedHoleToolNo))
                    {
                        gemel.ToolsList.Add(gemelParam.GuidedHoleToolNo);
                    }
                }
                // Both screw holes start from ObjectHelper.DeepCopy of the main hole. They then
                // get their own ids, parent links, style, size, tool and shifted center.
                CBaseHole smallHole1 = ObjectHelper.DeepCopy(gemelHole);
                CBaseHole smallHole2 = ObjectHelper.DeepCopy(gemelHole);

                // The new GUID ids are replaced below by ids from the parameters when those are
                // set, and later by the old hinge's screw hole ids.
                smallHole1.GuIdCode = Guid.NewGuid().ToString("N");
                smallHole1.ParentGuIdCode = gemel.GuIdCode;
                smallHole1.BindParentCamObj = true;
                smallHole1.ParentSourceType = CamObjectType.DoorGemel;
                smallHole1.ParentMainGuIdCode = gemel.GuIdCode;
                smallHole1.MachineStyle = MachineStyleEnum.WoodBoardSmallGuideHole;
                smallHole1.IsUnprocessed = gemelHole.IsUnprocessed;
                smallHole1.ProcessStatus = gemelHole.ProcessStatus;
                smallHole1.SortShowIndex = 1;
                smallHole1.Diameter = gemelParam.ScrewDiameter;
                smallHole1.Depth = gemelParam.DepthScrew;
                smallHole1.CenterPoint.X = smallHole1.CenterPoint.X + xChange1;
                smallHole1.CenterPoint.Y = smallHole1.CenterPoint.Y + yChange1;

                smallHole2.GuIdCode = Guid.NewGuid().ToString("N");
                smallHole2.ParentGuIdCode = gemel.GuIdCode;
                smallHole2.BindParentCamObj = true;
                smallHole2.ParentSourceType = CamObjectType.DoorGemel;
                smallHole2.ParentMainGuIdCode = gemel.GuIdCode;
                smallHole2.MachineStyle = MachineStyleEnum.WoodBoardSmallGuideHole;
                smallHole2.IsUnprocessed = gemelHole.IsUnprocessed;
                smallHole2.ProcessStatus = gemelHole.ProcessStatus;
                smallHole2.SortShowIndex = 2;
                smallHole2.Diameter = gemelParam.ScrewDiameter;
                smallHole2.Depth = gemelParam.DepthScrew;
                smallHole2.CenterPoint.X = smallHole2.CenterPoint.X + xChange2;
                smallHole2.CenterPoint.Y = smallHole2.CenterPoint.Y + yChange2;

                smallHole1.ToolNo = gemelParam.GuidedHoleToolNo;
                smallHole2.ToolNo = gemelParam.GuidedHoleToolNo;
                smallHole1.IsSetTool = gemelHole.ToolNo.ToUpper().StartsWith("T");
                smallHole2.IsSetTool = gemelHole.ToolNo.ToUpper().StartsWith("T");
                // After clearing, each ToolsList holds only the guide hole tool, if there is one.
                smallHole1.ToolsList.Clear();
                smallHole2.ToolsList.Clear();
                if (!string.IsNullOrEmpty(gemelParam.SmallHole1MachineId))
                {
                    smallHole1.GuIdCode = gemelParam.SmallHole1MachineId;
                }
                if (!string.IsNullOrEmpty(gemelParam.SmallHole2MachineId))
                {
                    smallHole2.GuIdCode = gemelParam.SmallHole2MachineId;
                }
                if (!string.IsNullOrEmpty(gemelParam.GuidedHoleToolNo))
                {
                    smallHole1.ToolsList.Add(gemelParam.GuidedHoleToolNo);
                    smallHole2.ToolsList.Add(gemelParam.GuidedHoleToolNo);
                }

                // Each screw hole is kept only if its own center lies on the panel, so the list
                // can hold 0, 1 or 2 holes. If only the second one survives, it sits at index 0.
                if (GeoMapHelper.IsPtFInActualPlaneXY(panel, smallHole1.CenterPoint, gemelHole.OperatePlane))
                {
                    gemel.ScrewHoleList.Add(smallHole1);
                }
                if (GeoMapHelper.IsPtFInActualPlaneXY(panel, smallHole2.CenterPoint, gemelHole.OperatePlane))
                {
                    gemel.ScrewHoleList.Add(smallHole2);
                }
            }
            gemel.GemelHole = gemelHole;

            // When editing, screw hole ids are copied from the old hinge by list position,
            // overriding the ids set above.
            if (oldCamObj != null)
            {
                if (oldCamObj.ScrewHoleList != null && oldCamObj.ScrewHoleList.Count > 0)
                {
                    for (int i = 0; i < gemel.ScrewHoleList.Count; i++)
                    {
                        if (oldCamObj.ScrewHoleList.Count > i)
                        {
                            gemel.ScrewHoleList[i].GuIdCode = oldCamObj.ScrewHoleList[i].GuIdCode;
                        }
                    }
                }
            }

            // The write-back follows list position, so a lone surviving second hole's id lands in
            // SmallHole1MachineId.
            if (gemel.ScrewHoleList.Count > 0)
            {
                gemelParam.SmallHole1MachineId = gemel.ScrewHoleList[0].GuIdCode;
            }
            if (gemel.ScrewHoleList.Count > 1)
            {
                gemelParam.SmallHole2MachineId = gemel.ScrewHoleList[1].GuIdCode;
            }
            gemel.OperatePlane = gemelHole.OperatePlane;
            gemel.IsUnprocessed = gemelHole.IsUnprocessed;
            gemel.ProcessStatus = gemelHole.ProcessStatus;

            // The hinge's own DistanceXUp is measured from the placed center. With a Right arrow
            // face, maxX 2000 and minX 0, a far-end hinge at posY 1850 sits at X = 150 and stores
            // 2000 - 150 = 1850.
            if (gemelParam.ArrowFace == OperatePlaneFlags.Right)
            {
                gemel.DistanceXUp = maxX - gemelHole.CenterPoint.X;
            }
            else if (gemelParam.ArrowFace == OperatePlaneFlags.Left)
            {
                gemel.DistanceXUp = gemelHole.CenterPoint.X - minX;
            }
            else if (gemelParam.ArrowFace == OperatePlaneFlags.Top)
            {
                gemel.DistanceXUp = gemelHole.CenterPoint.Y - minY;
            }
            else if (gemelParam.ArrowFace == OperatePlaneFlags.Down)
            {
                gemel.DistanceXUp = maxY - gemelHole.CenterPoint.Y;
            }

            // The parameter object itself, with its ids written back, becomes ParamObj;
            // GetDoorGemelsFromParam reads the ids from it afterwards.
            gemel.ParamObj = gemelParam;

            result.Add(gemel);

            return result;
        }
    }
}
