/*
 * Turns heaven-earth parameters into the machining objects placed on a panel: side features become
 * two slots, and top features become two closed L-shaped pocket millings. Each builder first takes
 * a DeepCopy of the parameter and reads the panel outline's bounding box. It then builds a shallow
 * (outer) and a deep (inner) child and settles keys, reusing an earlier feature's GuIdCodes when
 * one is given. Finally it writes the chosen keys back into the copy, which becomes the feature's
 * ParamObj. The side path also replaces the contents of the shared CHoleVar.Points list when it
 * finds the clicked edge.
 */
using netCore.netMap;
using netDxf;
using netDxf.Entities;
using netHole;
using netHoleModel;
using netModel;
using netModel.Enum;
using netModel.netG;
using netModel.netHole;
using netModel.netHole.BasePanelHoleSlot;
using netModel.netHole.CreatingEditingParam;
using netToolLib;
using System;
using System.Collections.Generic;
using System.Linq;

namespace netCore.ParamHelper
{
    /// <summary>
    /// Stateless static helpers; the two-argument builders are the same as the three-argument ones
    /// with no earlier feature.
    /// </summary>
    public class ParamToHeavenEarth
    {
        /// <summary>
        /// Each HasSelectedTools overload returns false when the tool number is null or empty and
        /// true otherwise; whitespace counts as a selected tool.
        /// </summary>
        public static bool HasSelectedTools(CBaseHeavenEarthSide doorEarthSide)
        {
            if (string.IsNullOrEmpty(doorEarthSide.ToolNo)){
                return false;
            }
            return true;
        }

        public static bool HasSelectedTools(CHeavenEarthSideParam doorParam)
        {
            if (string.IsNullOrEmpty(doorParam.ToolNum))
            {
                return false;
            }
            return true;
        }

        public static bool HasSelectedTools(CHeavenEarthUpParam doorEarthSide)
        {
            if (string.IsNullOrEmpty(doorEarthSide.ToolNum))
            {
                return false;
            }
            return true;
        }

        public static bool HasSelectedTools(CBaseHeavenEarthUp doorEarthUp)
        {
            if (string.IsNullOrEmpty(doorEarthUp.ToolNo)){
                return false;
            }
            return true;
        }

        /// <summary>A new side heaven-earth feature from its parameter (no earlier feature to keep keys from).</summary>
        public static CBaseHeavenEarthSide GetHeavenEarthSideFromParam(CBasePanel mapPlane, CHeavenEarthSideParam heavenEarthSide)
        {
            return GetHeavenEarthSideFromParam(mapPlane, heavenEarthSide, null);
        }

        /// <summary>
        /// When oldSide is given, the new feature and both slots take over its GuIdCodes, and the
        /// outer slot takes over DustCoverDisabled; otherwise keys come from the non-empty machine
        /// ids in the parameter.
        /// </summary>
        public static CBaseHeavenEarthSide GetHeavenEarthSideFromParam(CBasePanel mapPlane, CHeavenEarthSideParam heavenEarthSide, CBaseHeavenEarthSide oldSide)
        {
            // Bounding box of the outline vertices (left, right, bottom, top); it is used to place
            // the point at the middle of the chosen face.
            var l = mapPlane.Vertexes.Min(o => o.Position.X);
            var r = mapPlane.Vertexes.Max(o => o.Position.X);
            var b = mapPlane.Vertexes.Min(o => o.Position.Y);
            var t = mapPlane.Vertexes.Max(o => o.Position.Y);
            // Width is used for the remaining buckle length on X faces and Length on Y faces.
            double width = mapPlane.Width;
            double length = mapPlane.Length;
            var thickness = mapPlane.Thickness;
            // All later writes, including the key write-back, go to this copy, and the copy is
            // stored as ParamObj.
            CHeavenEarthSideParam heavenEarthSideParam = (CHeavenEarthSideParam)heavenEarthSide.DeepCopy();
            // The outer slot takes the shallow depth and machine id and is the only slot that gets
            // the clear-edge tool.
            netModel.netHole.CSlotParam outerSlot = new netModel.netHole.CSlotParam();
            outerSlot.Depth = heavenEarthSideParam.ShallowDepth;
            outerSlot.MachineId = heavenEarthSideParam.ShallowMachineId;
            outerSlot.Face = heavenEarthSideParam.Direction;
            outerSlot.CurFace = heavenEarthSideParam.Direction;
            outerSlot.Direction = heavenEarthSideParam.ZMidFace;
            outerSlot.ArrowFace = heavenEarthSideParam.ArrowFace;
            outerSlot.IsProcess = heavenEarthSideParam.IsProcess;
            outerSlot.Offset = heavenEarthSideParam.CenterZCoor;
            outerSlot.Width = heavenEarthSideParam.Width;
            outerSlot.Radius = heavenEarthSideParam.Radius;
            outerSlot.ToolNum = heavenEarthSideParam.ToolNum;
            outerSlot.ToolNoClearEdge = heavenEarthSideParam.ToolNumClearEdge;
            // The inner slot repeats the outer slot's setup with the deep depth and deep machine
            // id.
            netModel.netHole.CSlotParam inSlot = new netModel.netHole.CSlotParam();
            inSlot.Depth = heavenEarthSideParam.DeepDepth;
            inSlot.MachineId = heavenEarthSideParam.DeepMachineId;
            inSlot.Face = heavenEarthSideParam.Direction;
            inSlot.CurFace = heavenEarthSideParam.Direction;
            inSlot.Direction = heavenEarthSideParam.ZMidFace;
            inSlot.ArrowFace = heavenEarthSideParam.ArrowFace;
            inSlot.IsProcess = heavenEarthSideParam.IsProcess;
            inSlot.Offset = outerSlot.Offset;
            inSlot.Width = heavenEarthSideParam.Width;
            inSlot.Radius = heavenEarthSideParam.Radius;
            inSlot.ToolNum = heavenEarthSideParam.ToolNum;
            #region
            // Both slots start SideDistance from the edge start, and BuckleLenR is what remains of
            // the edge. For example, on an X face with width 600, SideDistance 50, ShallowLength
            // 400 and DeepLength 300, the outer slot gets 150 and the inner slot gets 250.
            outerSlot.BuckleLenL = heavenEarthSideParam.SideDistance;
            inSlot.BuckleLenL = heavenEarthSideParam.SideDistance;
            // A Direction other than the four faces leaves BuckleLenR and IsVertical at their
            // defaults.
            if (heavenEarthSideParam.Direction == OperatePlaneFlags.CPlaneX2 || heavenEarthSideParam.Direction == OperatePlaneFlags.CPlaneX1)
            {
                outerSlot.BuckleLenR = width - heavenEarthSideParam.SideDistance - heavenEarthSideParam.ShallowLength;
                outerSlot.IsVertical = true;
                inSlot.BuckleLenR = width - inSlot.BuckleLenL - heavenEarthSideParam.DeepLength;
                inSlot.IsVertical = true;
            }
            else if (heavenEarthSideParam.Direction == OperatePlaneFlags.CPlaneY1 || heavenEarthSideParam.Direction == OperatePlaneFlags.CPlaneY2)
            {
                outerSlot.BuckleLenR = length - heavenEarthSideParam.SideDistance - heavenEarthSideParam.ShallowLength;
                outerSlot.IsVertical = false;
                inSlot.BuckleLenR = length - inSlot.BuckleLenL - heavenEarthSideParam.DeepLength;
                inSlot.IsVertical = false;
            }
            #endregion
            // The midpoint of the chosen face on the bounding box; for example, Y2 gives (mid X,
            // top) and X1 gives (left, mid Y). Any other face leaves it at (0,0).
            var sidePoint = new Vector2();
            if (heavenEarthSideParam.Direction == OperatePlaneFlags.CPlaneY2)
            {
                sidePoint.X = (r + l) / 2;
                sidePoint.Y = t;
            }
            else if (heavenEarthSideParam.Direction == OperatePlaneFlags.CPlaneY1)
            {
                sidePoint.X = (r + l) / 2;
                sidePoint.Y = b;
            }
            else if (heavenEarthSideParam.Direction == OperatePlaneFlags.CPlaneX2)
            {
                sidePoint.X = r;
                sidePoint.Y = (t + b) / 2;
            }
            else if (heavenEarthSideParam.Direction == OperatePlaneFlags.CPlaneX1)
            {
                sidePoint.X = l;
                sidePoint.Y = (t + b) / 2;
            }
            // Looks for the outline segment from vertex i-1 to i that carries sidePoint. The
            // segment must be straight (bulge within 0.0001), sidePoint must lie within 0.0001 of
            // its line, and PointInSegment must return 0. The loop stops at the first match. The
            // segment from the last vertex back to the first is never tested.
            for (int i = 1; i < mapPlane.Vertexes.Count; ++i)
            {
                var p0 = mapPlane.Vertexes[i - 1].Position;
                var p1 = mapPlane.Vertexes[i].Position;
                if (Math.Abs(mapPlane.Vertexes[i - 1].Bulge) <= 0.0001f &&
                    MathHelper.PointLineDistance(sidePoint, p0, Vector2.Normalize(p1 - p0)) < 0.0001f
                    && MathHelper.PointInSegment(sidePoint, p0, p1) == 0)
                {
                    // Both slots record the start vertex index of the matched edge; with no match
                    // the index keeps its default and CHoleVar.Points is left untouched.
                    outerSlot.SideSlotClickIndexForCreate = i - 1;
                    inSlot.SideSlotClickIndexForCreate = i - 1;
                    // CHoleVar.Points is a shared static list, and after a match it holds exactly
                    // this one point at z = 0.
                    CHoleVar.Points.Clear();
                    CHoleVar.Points.Add(new Vector3(sidePoint.X, sidePoint.Y, 0));
                    break;
                }
            }
            var heavenEarthSideCam = new CBaseHeavenEarthSide();
            #region
            // The feature key must be settled before the slots are created, because both slots
            // copy it as their parent keys.
            if (oldSide != null)
            {
                heavenEarthSideCam.GuIdCode = oldSide.GuIdCode;
            }
            else
            {
                if (!string.IsNullOrEmpty(heavenEarthSideParam.MachineId))
                {
                    heavenEarthSideCam.GuIdCode = heavenEarthSideParam.MachineId;
                }
            }
            heavenEarthSideParam.MachineId = heavenEarthSideCam.GuIdCode;
            heavenEarthSideCam.ParentMainGuIdCode=heavenEarthSideCam.ParentMainGuIdCode;
            heavenEarthSideCam.ParentGuIdCode = heavenEarthSideCam.ParentGuIdCode;
            // Both GetSlotFromParam calls share this ref flag, so the inner call sees whatever
            // value the outer call left.
            bool isSingleBuckle = true;
            // The matching old slot is passed when editing, and null is passed when there is none.
            var outDoor = ParamToSlot.GetSlotFromParam(outerSlot, oldSide==null?null:oldSide.SideOutSlot,mapPlane, ref isSingleBuckle);
            var inDoor = ParamToSlot.GetSlotFromParam(inSlot,oldSide==null?null:oldSide.SideInSlot, mapPlane, ref isSingleBuckle);
            // Ties the slot to the feature as parent and main parent, under the BaseEarthSide
            // source type.
            outDoor.BindParentCamObj = true;
            outDoor.ParentSourceType = CamObjectType.BaseEarthSide;
            outDoor.ParentGuIdCode = heavenEarthSideCam.GuIdCode;
            outDoor.ParentMainGuIdCode = heavenEarthSideCam.GuIdCode;
            // An old outer slot gives its key and dust-cover setting; otherwise a non-empty
            // ShallowMachineId is used, and failing that the slot keeps the key GetSlotFromParam
            // gave it.
            if (oldSide != null && oldSide.SideOutSlot!=null)
            {
                outDoor.GuIdCode = oldSide.SideOutSlot.GuIdCode;
                outDoor.DustCoverDisabled = oldSide.SideOutSlot.DustCoverDisabled;
            }
            else
            {
                if (!string.IsNullOrEmpty(heavenEarthSideParam.ShallowMachineId))
                {
                    outDoor.GuIdCode = heavenEarthSideParam.ShallowMachineId;
                }
            }
            // The inner slot takes over only the old key; it does not copy DustCoverDisabled.
            if (oldSide != null && oldSide.SideInSlot!=null)
            {
                inDoor.GuIdCode = oldSide.SideInSlot.GuIdCode;
            }
            else
            {
                if (!string.IsNullOrEmpty(heavenEarthSideParam.DeepMachineId))
                {
                    inDoor.GuIdCode = heavenEarthSideParam.DeepMachineId;
                }
            }
            outDoor.MachineStyle = MachineStyleEnum.BaseEarthSideOutSlot;
            inDoor.BindParentCamObj = true;
            inDoor.ParentSourceType = CamObjectType.BaseEarthSide;
            inDoor.ParentGuIdCode = heavenEarthSideCam.GuIdCode;
            inDoor.ParentMainGuIdCode = heavenEarthSideCam.GuIdCode;
            inDoor.MachineStyle = MachineStyleEnum.BaseEarthSideInSlot;
            // The slots and the feature all take Processed or UnProc from the same IsProcess flag.
            inDoor.ProcessStatus = heavenEarthSideParam.IsProcess ? ProcessFlags.Processed :  ProcessFlags.UnProc;
            outDoor.ProcessStatus = heavenEarthSideParam.IsProcess ? ProcessFlags.Processed : ProcessFlags.UnProc;
            inDoor.ToolNo = heavenEarthSideParam.ToolNum;
            outDoor.ToolNo = heavenEarthSideParam.ToolNum;
            // The main tool goes into the tool lists of both slots and the feature.
            if (!string.IsNullOrEmpty(heavenEarthSideParam.ToolNum))
            {
                inDoor.ToolsList.Add(heavenEarthSideParam.ToolNum);
                outDoor.ToolsList.Add(heavenEarthSideParam.ToolNum);
                heavenEarthSideCam.ToolsList.Add(heavenEarthSideParam.ToolNum);
            }
            // The clear-edge tool goes only to the outer slot and the feature, and only if the
            // outer slot's list lacks it. For example, if it equals ToolNum it is not added a
            // second time.
            if (!string.IsNullOrEmpty(heavenEarthSideParam.ToolNumClearEdge))
            {
                if (!outDoor.ToolsList.Contains(heavenEarthSideParam.ToolNumClearEdge))
                {
                    outDoor.ToolsList.Add(heavenEarthSideParam.ToolNumClearEdge);
                    heavenEarthSideCam.ToolsList.Add(heavenEarthSideParam.ToolNumClearEdge);
                }
            }
            // Writes the final keys back so that ParamObj names the feature and both slots exactly
            // as created.
            heavenEarthSideParam.MachineId = heavenEarthSideCam.GuIdCode;
            heavenEarthSideParam.DeepMachineId = inDoor.GuIdCode;
            heavenEarthSideParam.ShallowMachineId = outDoor.GuIdCode;
            #endregion
            heavenEarthSideCam.SideOutSlot = outDoor;
            heavenEarthSideCam.SideInSlot = inDoor;


            // The feature keeps the modified copy, not the caller's parameter object.
            heavenEarthSideCam.ParamObj = heavenEarthSideParam;
            heavenEarthSideCam.ProcessStatus = heavenEarthSideParam.IsProcess ? ProcessFlags.Processed :   ProcessFlags.UnProc;
            heavenEarthSideCam.OperatePlane = heavenEarthSideParam.Direction;
            heavenEarthSideCam.ToolNo = heavenEarthSideParam.ToolNum;
            return heavenEarthSideCam;
        }

        /// <summary>A new top heaven-earth feature from its parameter (no earlier feature to keep keys from).</summary>
        public static CBaseHeavenEarthUp GetHeavenEarthUpFromParam(CBasePanel mapPlane, CHeavenEarthUpParam heavenEarthUp)
        {
            return GetHeavenEarthUpFromParam(mapPlane, heavenEarthUp, null);
        }

        /// <summary>
        /// Same flow as the side builder, except that the two children are closed pocket millings
        /// whose outlines come from GetHeavenEarthUpVertext; oldCam plays the role of oldSide.
        /// </summary>
        public static CBaseHeavenEarthUp GetHeavenEarthUpFromParam(CBasePanel mapPlane, CHeavenEarthUpParam heavenEarthUp, CBaseHeavenEarthUp oldCam)
        {
            // The feature is created first so the millings can be linked to its key; that key may
            // change further down, and the links are set again once it is final.
            var heavenEarthUpCam = new CBaseHeavenEarthUp();
            var l = mapPlane.Vertexes.Min(o => o.Position.X);
            var r = mapPlane.Vertexes.Max(o => o.Position.X);
            var b = mapPlane.Vertexes.Min(o => o.Position.Y);
            var t = mapPlane.Vertexes.Max(o => o.Position.Y);
            double width = mapPlane.Width;
            double length = mapPlane.Length;
            var thickness = mapPlane.Thickness;
            CHeavenEarthUpParam heavenEarthUpParam =(CHeavenEarthUpParam)heavenEarthUp.DeepCopy();
            // BaseLocation must be set before the outlines are built, because it picks both the
            // panel corner and the shape orientation.
            TransferDirectionArrowToBaseLocation(heavenEarthUpParam);
            // The outer outline uses the shallow lengths and widths, and the inner one (built
            // next) uses the deep ones. Both share the same corner distances, radius and
            // orientation.
            var vertexes = GetHeavenEarthUpVertext(heavenEarthUpParam.XDistance, heavenEarthUpParam.YDistance,
                                                   heavenEarthUpParam.YShallowLength,
                                                   heavenEarthUpParam.YShallowWidth,
                                                   heavenEarthUpParam.XShallowLength,
                                                   heavenEarthUpParam.XShallowWidth,
                                                   heavenEarthUpParam.Radius,
                                                   heavenEarthUpParam.BaseLocation,
                                                   heavenEarthUpParam.IsXShallowXDir,
                                                   l,r,b,t);

            CBaseMilling milling = new CBaseMilling();
            #region
            milling.BindParentCamObj = true;
            milling.ParentSourceType = CamObjectType.BaseEarthUp;
            milling.ParentGuIdCode = heavenEarthUpCam.GuIdCode;
            milling.ParentMainGuIdCode = heavenEarthUpCam.GuIdCode;
            milling.Depth = heavenEarthUpParam.ShallowDepth;
            if (!string.IsNullOrEmpty(heavenEarthUpParam.ShallowMachineId))
            {
                milling.GuIdCode = heavenEarthUpParam.ShallowMachineId;
            }
            milling.IsClosed = true;
            milling.OperatePlane = heavenEarthUpParam.CurFace;
            milling.Pocket = 1;
            milling.ToolOffset = ToolOffset.Outline;
            milling.Vertexes = vertexes;
            milling.ToolNo = heavenEarthUpParam.ToolNum;
            milling.ToolNoClearEdge = heavenEarthUpParam.ToolNumClearEdge;
            #endregion
            var vertexes_in = GetHeavenEarthUpVertext(heavenEarthUpParam.XDistance, heavenEarthUpParam.YDistance,
                                                       heavenEarthUpParam.YDeepLength,
                                                       heavenEarthUpParam.YDeepWidth,
                                                       heavenEarthUpParam.XDeepLength,
                                                       heavenEarthUpParam.XDeepWidth,
                                                       heavenEarthUpParam.Radius,
                                                       heavenEarthUpParam.BaseLocation,
                                                       heavenEarthUpParam.IsXShallowXDir,
                                                       l, r, b, t
                                                      );
            CBaseMilling milling_in = new CBaseMilling();
            #region
            milling_in.BindParentCamObj = true;
            milling_in.ParentSourceType = CamObjectType.BaseEarthUp;
            milling_in.ParentGuIdCode = heavenEarthUpCam.GuIdCode;
            milling_in.ParentMainGuIdCode = heavenEarthUpCam.GuIdCode;
            if (!string.IsNullOrEmpty(heavenEarthUpParam.DeepMachineId))
            {
                milling_in.GuIdCode = heavenEarthUpParam.DeepMachineId;
            }
            milling_in.Depth = heavenEarthUpParam.DeepDepth;
            milling_in.IsClosed = true;
            milling_in.OperatePlane = heavenEarthUpParam.CurFace;
            milling_in.Pocket = 1;
            milling_in.ToolOffset = ToolOffset.Outline;
            milling_in.Vertexes = vertexes_in;
            milling_in.ToolNo = heavenEarthUpParam.ToolNum;

            // Only the not-processed case is written here; otherwise the millings keep the status
            // given by their constructor.
            if (!heavenEarthUpParam.IsProcess)
            {
                milling_in.ProcessStatus = ProcessFlags.UnProc;
                milling.ProcessStatus = ProcessFlags.UnProc;
            }
            #endregion
            #region
            // Key resolution for the feature: the old feature's key first, else a non-empty
            // MachineId, else the constructor's key.
            if (oldCam != null) {
                heavenEarthUpCam.GuIdCode = oldCam.GuIdCode;
            }else
            {
                if (!string.IsNullOrEmpty(heavenEarthUpParam.MachineId))
                {
                    heavenEarthUpCam.GuIdCode = heavenEarthUpParam.MachineId;
                }
            }

            // These key choices for the inner and outer millings override the ShallowMachineId and
            // DeepMachineId assignments made above.
            if (oldCam != null && oldCam.VerInMiling != null)
            {
                milling_in.GuIdCode = oldCam.VerInMiling.GuIdCode;
            }
            else
            {
                if (!string.IsNullOrEmpty(heavenEarthUpParam.DeepMachineId))
                {
                    milling_in.GuIdCode = heavenEarthUpParam.DeepMachineId;
                }
            }
         
            if (oldCam != null && oldCam.VerOutMiling != null)
            {
                milling.GuIdCode = oldCam.VerOutMiling.GuIdCode;
            }
            else
            {
                if (!string.IsNullOrEmpty(heavenEarthUpParam.ShallowMachineId))
                {
                    milling.GuIdCode = heavenEarthUpParam.ShallowMachineId;
                }
            }
            heavenEarthUpParam.MachineId = heavenEarthUpCam.GuIdCode;
            // The feature's parent keys point to its own key.
            heavenEarthUpCam.ParentMainGuIdCode = heavenEarthUpCam.GuIdCode;
            heavenEarthUpCam.ParentGuIdCode = heavenEarthUpCam.GuIdCode;
            // Parent links are set again here with the now-final feature key.
            milling_in.BindParentCamObj = true;
            milling_in.ParentSourceType = CamObjectType.BaseEarthUp;
            milling_in.ParentGuIdCode = heavenEarthUpCam.GuIdCode;
            milling_in.ParentMainGuIdCode = heavenEarthUpCam.GuIdCode;
            milling_in.MachineStyle = MachineStyleEnum.BaseEarthUpInSlot; 
            milling.BindParentCamObj = true;
            milling.ParentSourceType =CamObjectType.BaseEarthUp;
            milling.ParentGuIdCode = heavenEarthUpCam.GuIdCode;
            milling.ParentMainGuIdCode = heavenEarthUpCam.GuIdCode;
            milling.MachineStyle = MachineStyleEnum.BaseEarthUpOutSlot;

            // Same tool-list rule as the side feature: the clear-edge tool is added only to the
            // outer milling and the feature, and never twice.
            if (!string.IsNullOrEmpty(heavenEarthUpParam.ToolNum))
            {
                milling_in.ToolsList.Add(heavenEarthUpParam.ToolNum);
                milling.ToolsList.Add(heavenEarthUpParam.ToolNum);
                heavenEarthUpCam.ToolsList.Add(heavenEarthUpParam.ToolNum);
            }
            if (!string.IsNullOrEmpty(heavenEarthUpParam.ToolNumClearEdge))
            {
                if (!milling.ToolsList.Contains(heavenEarthUpParam.ToolNumClearEdge))
                {
                    milling.ToolsList.Add(heavenEarthUpParam.ToolNumClearEdge);
                    heavenEarthUpCam.ToolsList.Add(heavenEarthUpParam.ToolNumClearEdge);
                }
            }
            // Writes the final milling keys back into the copy stored as ParamObj.
            heavenEarthUpParam.DeepMachineId = milling_in.GuIdCode;
            heavenEarthUpParam.ShallowMachineId = milling.GuIdCode;

            #endregion
            heavenEarthUpCam.VerOutMiling = milling;
            heavenEarthUpCam.VerInMiling = milling_in;

            heavenEarthUpCam.ParamObj = heavenEarthUpParam;
            heavenEarthUpCam.ProcessStatus =heavenEarthUpParam.IsProcess ? ProcessFlags.Processed : ProcessFlags.UnProc;
            // The plane comes from CurFace, while the side builder uses Direction.
            heavenEarthUpCam.OperatePlane = heavenEarthUpParam.CurFace;
            heavenEarthUpCam.ToolNo = heavenEarthUpParam.ToolNum;
            return heavenEarthUpCam;
        }


        /// <summary>
        /// Builds an L-shaped closed outline in corner-local coordinates, then shifts it to a panel
        /// corner moved inward by the distances. For example, with baseLocation 0, a panel maximum
        /// of (600,400), distances 10/20, yLength 100, yWidth 30, xLength 80 and xWidth 25, the
        /// points are (590,380),(490,380),(490,350),(565,350),(565,300),(590,300),(590,380).
        /// </summary>
        private static List<LwPolylineVertex> GetHeavenEarthUpVertext(double xDistance, double yDistance, double yLength, double yWidth,
                                                                      double xLength, double xWidth, double radius, int baseLocation,bool isXShallowXDir,
                                                                      double minXpanel, double maxXpanel, double minYpanel,double maxYpanel
                                                                    )
        {
            Vector2 offset = Vector2.Zero;
            // Corner choice: 0 is max X and max Y, 1 is max X and min Y, 2 is min X and min Y, and
            // 3 is min X and max Y. Any other value leaves the offset at zero.
            if (baseLocation == 0)
            {

                offset.X = maxXpanel - xDistance;
                offset.Y = maxYpanel - yDistance;
            }
            else if (baseLocation == 1)
            {

                offset.X = maxXpanel - xDistance;
                offset.Y = minYpanel + yDistance;
            }
            else if (baseLocation == 2)
            {

                offset.X = minXpanel + xDistance;
                offset.Y = minYpanel + yDistance;
            }
            else if (baseLocation == 3)
            {

                offset.X = minXpanel + xDistance;
                offset.Y = maxYpanel - yDistance;
            }
            var p1 = new LwPolylineVertex(Vector2.Zero);
            var p2 = new LwPolylineVertex(Vector2.Zero);
            // The default shape puts the y-named arm along -X and the x-named arm along -Y. It is
            // used for baseLocation 0 without isXShallowXDir and for any value not listed below.
            var p3 = new LwPolylineVertex(new Vector2(-yLength, 0));
            var p4 = new LwPolylineVertex(new Vector2(-yLength, -yWidth));
            var p5 = new LwPolylineVertex(new Vector2(-xWidth, -yWidth));
            var p6 = new LwPolylineVertex(new Vector2(-xWidth, -xLength));
            var p7 = new LwPolylineVertex(new Vector2(0, -xLength));
            // Each branch mirrors the L so both arms run from the corner into the panel; when
            // isXShallowXDir is true the x-named length and width lie along the X axis.
            if (baseLocation == 0 && isXShallowXDir)
            {
                p3 = new LwPolylineVertex(new Vector2(-xLength, 0));
                p4 = new LwPolylineVertex(new Vector2(-xLength, -xWidth));
                p5 = new LwPolylineVertex(new Vector2(-yWidth, -xWidth));
                p6 = new LwPolylineVertex(new Vector2(-yWidth, -yLength));
                p7 = new LwPolylineVertex(new Vector2(0, -yLength));
            }
            else if (baseLocation == 1 && isXShallowXDir)
            {
                p3 = new LwPolylineVertex(new Vector2(0, yLength));
                p4 = new LwPolylineVertex(new Vector2(- yWidth, yLength));
                p5 = new LwPolylineVertex(new Vector2(-yWidth, xWidth));
                p6 = new LwPolylineVertex(new Vector2(-xLength, xWidth));
                p7 = new LwPolylineVertex(new Vector2(-xLength, 0));

            }
            else if (baseLocation == 1 && !isXShallowXDir)
            {
                p3 = new LwPolylineVertex(new Vector2(0, xLength));
                p4 = new LwPolylineVertex(new Vector2(-xWidth, xLength));
                p5 = new LwPolylineVertex(new Vector2(-xWidth, yWidth));
                p6 = new LwPolylineVertex(new Vector2(-yLength, yWidth));
                p7 = new LwPolylineVertex(new Vector2(-yLength, 0));
            }
            else if (baseLocation == 2 && isXShallowXDir)
            {
                p3 = new LwPolylineVertex(new Vector2(xLength, 0));
                p4 = new LwPolylineVertex(new Vector2(xLength, xWidth));
                p5 = new LwPolylineVertex(new Vector2(yWidth, xWidth));
                p6 = new LwPolylineVertex(new Vector2(yWidth, yLength));
                p7 = new LwPolylineVertex(new Vector2(0, yLength));
            }
            else if (baseLocation == 2 && !isXShallowXDir)
            {
                p3 = new LwPolylineVertex(new Vector2(yLength, 0));
                p4 = new LwPolylineVertex(new Vector2(yLength, yWidth));
                p5 = new LwPolylineVertex(new Vector2(xWidth, yWidth));
                p6 = new LwPolylineVertex(new Vector2(xWidth, xLength));
                p7 = new LwPolylineVertex(new Vector2(0, xLength));
            }
            else if (baseLocation == 3 && isXShallowXDir)
            {
                p3 = new LwPolylineVertex(new Vector2(0, -yLength));
                p4 = new LwPolylineVertex(new Vector2(yWidth, -yLength));
                p5 = new LwPolylineVertex(new Vector2(yWidth, -xWidth));
                p6 = new LwPolylineVertex(new Vector2(xLength, -xWidth));
                p7 = new LwPolylineVertex(new Vector2(xLength, 0));
            }
            else if (baseLocation == 3 && !isXShallowXDir)
            {
                p3 = new LwPolylineVertex(new Vector2(0, -xLength));
                p4 = new LwPolylineVertex(new Vector2(xWidth, -xLength));
                p5 = new LwPolylineVertex(new Vector2(xWidth, -yWidth));
                p6 = new LwPolylineVertex(new Vector2(yLength, -yWidth));
                p7 = new LwPolylineVertex(new Vector2(yLength,0));
            }
            // The loop starts at p1 and ends at p2, two separate vertices at the corner point, so
            // the outline returns to where it began.
            List<LwPolylineVertex> vertexes = new List<LwPolylineVertex>();
            vertexes.Add(p1);
            vertexes.Add(p3);
            vertexes.Add(p4);
            vertexes.Add(p5);
            vertexes.Add(p6);
            vertexes.Add(p7);
            vertexes.Add(p2);
            // With a positive radius, corners p1, p3, p4, p6 and p7 are rounded and the inner
            // corner p5 stays sharp; a radius of zero or less keeps every corner sharp.
            if (radius > 0)
            {
                vertexes.InsertRCornerToVertexes(p1, radius);
                vertexes.InsertRCornerToVertexes(p3, radius);
                vertexes.InsertRCornerToVertexes(p4, radius);
                vertexes.InsertRCornerToVertexes(p6, radius);
                vertexes.InsertRCornerToVertexes(p7, radius);
            }
            //移动加工带
            vertexes.ForEach(v => { v.Position = v.Position + offset; });
            return vertexes;
        }

        /// <summary>
        /// Maps a (Direction, ArrowFace) pair to a corner index, with two pairs per index: Y2/X1
        /// and X2/Y1 give 0, Y1/X1 and X2/Y2 give 1, Y1/X2 and X1/Y2 give 2, and Y2/X2 and X1/Y1
        /// give 3. Any other pair leaves BaseLocation as it was.
        /// </summary>
        private static void TransferDirectionArrowToBaseLocation(CHeavenEarthUpParam objParam)
        {
            if (objParam.Direction == OperatePlaneFlags.CPlaneY2 && objParam.ArrowFace == OperatePlaneFlags.CPlaneX1)
            {
                objParam.BaseLocation = 0;
            }
            else if (objParam.Direction == OperatePlaneFlags.CPlaneX2 && objParam.ArrowFace == OperatePlaneFlags.CPlaneY1)
            {
                objParam.BaseLocation = 0;
            }
            else if (objParam.Direction == OperatePlaneFlags.CPlaneY1 && objParam.ArrowFace == OperatePlaneFlags.CPlaneX1)
            {
                objParam.BaseLocation = 1;
            }
            else if (objParam.Direction == OperatePlaneFlags.CPlaneX2 && objParam.ArrowFace == OperatePlaneFlags.CPlaneY2)
            {
                objParam.BaseLocation = 1;
            }
            else if (objParam.Direction == OperatePlaneFlags.CPlaneY1 && objParam.ArrowFace == OperatePlaneFlags.CPlaneX2)
            {
                objParam.BaseLocation = 2;
            }
            else if (objParam.Direction == OperatePlaneFlags.CPlaneX1 && objParam.ArrowFace == OperatePlaneFlags.CPlaneY2)
            {
                objParam.BaseLocation = 2;
            }
            else if (objParam.Direction == OperatePlaneFlags.CPlaneY2 && objParam.ArrowFace == OperatePlaneFlags.CPlaneX2)
            {
                objParam.BaseLocation = 3;
            }
            else if (objParam.Direction == OperatePlaneFlags.CPlaneX1 && objParam.ArrowFace == OperatePlaneFlags.CPlaneY1)
            {
                objParam.BaseLocation = 3;
            }
        }
    }
}
