/*
 * Declares drilling and milling entry points that take an IxneNia map, plus panels and parameter
 * objects for holes, slots, corners, millings, locks, door fittings and door-board shapes. Every
 * method body either does nothing or returns a fixed value: null for object and list results, and
 * true for SetVertexesCounterClockwise. No data passes from one method to another, so callers need
 * no particular call order. The class declares no fields, so its instances share no state, and its
 * instance methods behave the same as its static ones.
 */
using netDxf;
using netDxf.Entities;
using netCore;
using netCore.Model;
using netHole;
using netHoleModel;
using netModel;
using netModel.netHole;
using netModel.netHole.BasePanelHoleSlot;
using netToolLib;
using System;
using System.Collections.Generic;
using Obledex.Phoenix.Localization;
using Obledex.Phoenix.Log;

namespace netMap
{
    /// <summary>
    /// Holds no fields and declares no constructor, so it gets the compiler-supplied parameterless
    /// one. The internal instance methods can be called on any freshly created instance with the
    /// same results.
    /// </summary>
    public class CDrillEdit
    {
        #region 创建旁板

        /// <summary>
        /// 创建旁板
        /// </summary>
        internal netHole.CBasePanel CreatePlane(IxneNia map)
        {
            // Returns null for any map argument, so callers must test the panel for null before
            // they read its members.
            return null;
        }

        /// <summary>
        /// Overloads the seven-argument EditPlane below, and the two differ by parameter list.
        /// Passing a CPlaneParam selects this one. Both overloads return a null tuple, so reading
        /// Item1, Item2 or Item3 without a null check throws a NullReferenceException.
        /// </summary>
        public static System.Tuple<bool, bool, bool> EditPlane(IxneNia map, netHole.CBasePanel plane, netModel.netHole.CPlaneParam planeParam)
        {
            return null;
        }

        /// <summary>
        /// 编辑旁板
        /// </summary>
        /// <param name="plane">将要编辑的旁板</param>
        public static Tuple<bool, bool, bool> EditPlane(IxneNia map, netHole.CBasePanel plane, string pCode, string pName,
            double pLength,
            double pWidth, double pThickness)
        {

            // The panel and the code, name, length, width and thickness arguments are not read or
            // validated. Zero, negative or null values are accepted without error, and the method
            // returns null.
            return null;
        }

        /// <summary>
        /// 批量修改板件厚度
        /// </summary>
        public static void BatchEditPanelThick(List<netHole.CBasePanel> panelList, GlobalProcessParamUtil paramStation,
            double newThickness, int objChangeType)
        {
        }




        #endregion

        #region 添加侧孔

        /// <summary>
        /// Reads nothing from the map and changes nothing on it, so repeated calls have no
        /// cumulative effect.
        /// </summary>
        internal void CreateSideHole(IxneNia map)
        {
        }

        /// <summary>
        /// Returns null rather than an empty list, so any foreach over the result, or a Count on
        /// it, needs a null guard. The reference points in refPtVs are not inspected.
        /// </summary>
        private List<netModel.netHole.CBaseHole> GetSideHoleFeaturedFromParam(IxneNia map, netModel.netHole.CSideHoleParam sideHoleParam,
            List<Vector3> refPtVs)
        {
            return null;
        }

        /// <summary>
        /// Neither the panel nor the side hole is modified. The MoveLeftRightHole method below has
        /// the same empty body.
        /// </summary>
        private void MoveFrontBackHole(netHole.CBasePanel panel, netModel.netHole.CBaseHole sideHole)
        {
        }
        private void MoveLeftRightHole(netHole.CBasePanel panel, netModel.netHole.CBaseHole sideHole)
        {
        }

        internal void DrawSideHolesRealTime(IxneNia map)
        {
        }

        /// <summary>
        /// 修改侧孔
        /// </summary>
        internal void UpdateSideHole(IxneNia map, netModel.netHole.CBaseHole curHole)
        {
        }

        /// <summary>
        /// Returns null whatever the panel and current hole are, including when curHole is null.
        /// </summary>
        private List<netModel.netHole.CBaseHole> GetEditSideHolesFeatureFromParam(netHole.CBasePanel panel, netModel.netHole.CBaseHole curHole)
        {
            return null;
        }

        internal void DrawEditSideHolesRealTime(IxneNia map, netModel.netHole.CBaseHole curHole)
        {

        }
        #endregion

        #region 编辑后背板
        /// <summary>
        ///  编辑后背板
        /// </summary>
        public static void EditPanelBehindStatic(netHole.CBasePanel panel)
        {
        }

        #endregion

        #region 添加直孔
        /// <summary>
        /// 绘制直孔
        /// </summary>
        internal void CreateVerticalHole(IxneNia map)
        {
        }

        /// <summary>
        /// Returns null, like the side-hole feature builder. The vertical-hole parameter object and
        /// the reference point list are ignored.
        /// </summary>
        private List<netModel.netHole.CBaseHole> GetVerHoleFeaturesFromParam(IxneNia map, netModel.netHole.CVerticalHoleParam verHoleParam,
            List<Vector3> refPtVs)
        {
            return null;
        }

        /// <summary>
        /// Leaves curHole unchanged, so any state the caller expects to be updated stays as it was
        /// before the call.
        /// </summary>
        internal void UpdateVerticalHole(IxneNia map, netModel.netHole.CBaseHole curHole)
        {
        }

        internal void DrawVerHolesRealTime(IxneNia map)
        {
        }

        /// <summary>
        /// Returns null for every input, so a caller that merges this result into another list must
        /// skip the null.
        /// </summary>
        private List<netModel.netHole.CBaseHole> GetEditVerHolesFeatureFromParam(netHole.CBasePanel panel, netModel.netHole.CBaseHole curHole)
        {
            return null;
        }

        internal void DrawEditVerHolesRealTime(IxneNia map, netModel.netHole.CBaseHole curHole)
        {
        }

        #endregion

        #region 添加圆型排钉
        /// <summary>
        /// The isEdit flag and the lamello argument have no effect. Create mode and edit mode both
        /// return without changing the map.
        /// </summary>
        public static void CreateLamello(IxneNia map, bool isEdit, netHole.CBaseLamello lamello)
        {
        }

        /// <summary>
        /// Static and parameter-free beyond map and isEdit. It returns null, not an empty feature
        /// list.
        /// </summary>
        public static List<CFeature> GetDrawLamelloRealTimeFeatures(IxneNia map, bool isEdit)
        {
            return null;
        }

        public static void DrawLamelloRealTime(IxneNia map, bool isEdit)
        {
        }

        // 画夹板楔
        public static void DrawDovetail(IxneNia map, bool isEdit, BaseDoorDovetail oldObj)
        {
        }

        /// <summary>
        /// Has no body, as do the dovetail, knife and lamello drawing methods around it, so calling
        /// them in any order leaves the map unchanged.
        /// </summary>
        public static void DrawDovetailRealTime(IxneNia map, bool isEdit)
        {
        }

        // 画走刀
        public static void DrawTenonJointKnife(IxneNia map, bool isEdit, BaseTenonJointKnife oldObj)
        {
        }

        public static void DrawTenonJointKnifeRealTime(IxneNia map, bool isEdit)
        {
        }

        /// <summary>
        /// Instance counterpart to the static lamello methods. The lamello passed in is not
        /// modified.
        /// </summary>
        internal void UpdateLamello(IxneNia map, netHole.CBaseLamello lamello)
        {
        }
        internal void DrawEditLamelloRealTime(IxneNia map, netHole.CBaseLamello lamello)
        {
        }
        #endregion

        #region　添加横向长槽
        /// <summary>
        /// Reads no slot parameters from the map, so nothing is created.
        /// </summary>
        internal void CreateSlot(IxneNia map)
        {

        }
        internal void DrawSlotRealTime(IxneNia map)
        {

        }
        internal void DrawEditSlotRealTime(IxneNia map)
        {

        }
        /// <summary>
        /// 修改横向长槽
        /// </summary>
        internal void UpdateSlot(IxneNia map, netHole.CBaseSlot slot)
        {

        }
        #endregion

        #region 添加L角槽
        internal void CreateLCorner(IxneNia map)
        {
        }

        internal void DrawLCornerRealTime(IxneNia map)
        {

        }
        /// <summary>
        /// Returns null instead of a vertex list, so passing the result to InsertRCornerToVertexes
        /// or SetVertexesCounterClockwise would pass null.
        /// </summary>
        private List<LwPolylineVertex> GetLCornerNewVertexesFromParam(IxneNia map, netModel.netHole.CLRCornerParam lrCornerParam,
            Vector3 refPtV)
        {
            return null;
        }
        #endregion

        #region 添加R角槽
        internal void CreateRCorner(IxneNia map)
        {
        }

        internal void DrawRCornerRealTime(IxneNia map)
        {

        }

        /// <summary>
        /// The guid, panel and parameter arguments are not used, and the method returns a null
        /// milling.
        /// </summary>
        public static netHole.CBaseMilling GetSideRCornerMillingFromParam(netHole.CBasePanel panel, netHole.CSideRCornerParam millingParam, string guid)
        {
            return null;
        }
        // 创建R角槽
        public static netHole.CBaseMilling GetRCornerMillingFromParam(
            IxneNia map, netHole.CBasePanel panel, netModel.netHole.CLRCornerParam millingParam)
        {
            return null;
        }

        internal void UpdateRCorner(IxneNia map, netHole.CBaseMilling tmpMilling)
        {

        }

        /// <summary>
        /// Static, unlike the private L-corner vertex builder, but it returns null in the same way
        /// and ignores refPtV.
        /// </summary>
        private static List<LwPolylineVertex> GetRCornerNewVertexesFromParam(IxneNia map, netModel.netHole.CLRCornerParam lrCornerParam,
            Vector3 refPtV)
        {
            return null;
        }

        /// <summary>
        /// Clears nothing. Any L or R corner data held elsewhere stays in place after the call.
        /// </summary>
        internal void ClearLRCorner(IxneNia map)
        {


        }

        #endregion

        #region 添加虎眼槽
        internal void CreateGroove(IxneNia map)
        {
        }

        internal void DrawGrooveRealTime(IxneNia map)
        {
        }

        /// <summary>
        /// Ignores the groove parameters and the reference points, and returns null.
        /// </summary>
        private List<LwPolylineVertex> GetGrooveNewVertexesFromParam(IxneNia map, netHole.CGrooveParam grooveParam,
            List<Vector3> refPtVs)
        {
            return null;
        }
        #endregion

        #region 添加单包铣槽

        // 绘制单边铣槽
        public static void CreatePocketMilling(
            IxneNia map)
        {
        }
        /// <summary>
        /// Returns null instead of a copy or an edited version of originMilling, so callers must
        /// keep the original if they need it.
        /// </summary>
        private netHole.CBaseMilling GetEditMillingFromParam(IxneNia map, netHole.CBaseMilling originMilling, netHoleModel.CPocketMillingParam editMillingParam)
        {
            return null;
        }
        public static void DrawPocketMillingRealTime(IxneNia map)
        {
        }

        internal void DrawEditMillingRealTime(IxneNia map, netHole.CBaseMilling originMilling)
        {

        }

        /// <summary>
        /// Like UpdateEditMilling below, this leaves tmpMilling and the map unchanged.
        /// </summary>
        internal void UpdatePockMilling(IxneNia map, netHole.CBaseMilling tmpMilling)
        {

        }

        internal void UpdateEditMilling(IxneNia map, netHole.CBaseMilling tmpMilling)
        {

        }
        #endregion

        #region 添加锁件机孔
        /// <summary>
        /// The LockParam argument and the isEdit flag are not read.
        /// </summary>
        internal void CreeatLock(IxneNia map, bool isEdit, netHole.CLockParam LockParam)
        {
        }

        // 实时绘图
        internal static List<CFeature> DrawLockRealTime(IxneNia map, bool isEdit, netHole.CLockParam LockParam)
        {
            return null;
        }

        /// <summary>
        /// Returns null for any tmpParam and panel. The Y and XY mirror methods below behave the
        /// same way, so none of them produces a mirrored parameter object.
        /// </summary>
        static netHole.CLockParam GetMirrorXLockParamEntity(netHole.CLockParam tmpParam, netHole.CBasePanel panel)
        {
            return null;
        }
        static netHole.CLockParam GetMirrorYLockParamEntity(netHole.CLockParam tmpParam, netHole.CBasePanel panel)
        {
            return null;
        }
        static netHole.CLockParam GetMirrorXYLockParamEntity(netHole.CLockParam tmpParam, netHole.CBasePanel panel)
        {
            return null;
        }
        /// <summary>
        /// 获得镜面参数(共线)
        /// </summary>
        private netHole.CLockParam GetMirrorXLockParam(Vector3 planeCenter)
        {
            return null;
        }

        private netHole.CLockParam GetMirrorYLockParam(Vector3 planeCenter)
        {
            return null;
        }

        private netHole.CLockParam GetMirrorXYLockParam(Vector3 planeCenter)
        {
            return null;
        }
        #endregion

        #region 其他
        /// <summary>
        /// 在顶点列表插入一个R角顶点
        /// </summary>
        internal static void InsertRCornerToVertexes(List<LwPolylineVertex> vertexes, LwPolylineVertex insertPoint, double radius)
        {
        }

        internal void GetPlane(IxneNia map)
        {
        }

        /// <summary>
        /// Returns null even when the features list is non-empty. The features argument is never
        /// enumerated.
        /// </summary>
        internal List<netModel.netHole.CBaseHole> GetHoles(IList<CFeature> features)
        {
            return null;
        }

        /// <summary>
        /// Returns null rather than a list of slots.
        /// </summary>
        internal List<netHole.CBaseSlot> GetSlotLs(IxneNia map)
        {
            return null;
        }

        /// <summary>
        /// Returns true without reading or reordering the list. An empty, null or clockwise vertex
        /// list still yields true, so the result says nothing about the winding.
        /// </summary>
        public static bool SetVertexesCounterClockwise(List<LwPolylineVertex> vertexes)
        {
            return true;
        }

        public static void AddGeometry(IxneNia map)
        {
        }

        /**
        * 增加加工区域显示（1、开始，2、板件列表，3、等板件列表）
        */
        public static void AddGeometrySub(IxneNia map, netHole.CBasePanel cBasepanel, List<string> hasmachinedGuIds,
            List<string> curMachingGuIds,
            bool showpress)
        {
        }

        /// <summary>
        /// Private and static, and it returns null. None of the methods shown calls it.
        /// </summary>
        private static CFeature GetCanPressAreaFeatures(IxneNia map, netHole.CBasePanel cBasepanel)
        {
            return null;
        }

        #endregion

        #region 绘制斜槽
        /// <summary>
        /// The isEdit flag and slotOld are unused, so create and edit calls behave identically.
        /// </summary>
        public static void CreateObliqueSlot(IxneNia map, bool isEdit, netHole.CBaseObliqueSlot slotOld)
        {
        }

        public static List<CFeature> GetDrawObliqueSlotRealTimeFeatures(IxneNia map, bool isEdit)
        {
            return null;
        }

        public static void DrawObliqueSlotRealTime(IxneNia map, bool isEdit)
        {
        }
        #endregion

        #region 绘制斜滑锁件、斜花兰、长槽
        /// <summary>
        /// None of the five feature flags, the oblique hole parameters or isEdit changes the
        /// behaviour, because the body is empty.
        /// </summary>
        public static void DrawDoorBegoniaRealTime(IxneNia map, bool isAddObliqueSlot, bool isAddLamello, bool isAddObliqueHole, bool isAddObliquePlaneSlot, bool isAddObliquePlaneLock, netHole.CObliqueHoleParam obliqueHoleParam, bool isEdit)
        {

        }

        /// <summary>
        /// Returns null, like the other feature getters in the class.
        /// </summary>
        private static List<CFeature> GetDrawSlotRealTimeFeatures(IxneNia map)
        {
            return null;
        }
        #endregion

        #region 雕铣槽 创建、修改和实时绘制

        /// <summary>
        /// The universal-slot create, draw, edit-draw and update methods all have empty bodies, so
        /// any sequence of them leaves the map as it was.
        /// </summary>
        public static void CreateUniversalSlot(IxneNia map)
        {
        }

        public static void DrawUniversalSlotRealTime(
            IxneNia map)
        {
        }
        public static void DrawEditUniversalSlotRealTime(IxneNia map,
         netHole.CBaseUniversalSlot originUniversalSlot)
        {
        }

        public static void UpdateUniversalSlot(
            IxneNia map,
            netHole.CBaseUniversalSlot tmpUniversalSlot)
        {
        }
        #endregion

        #region 创建汤孔
        /// <summary>
        /// The doorHole argument and isEdit are ignored.
        /// </summary>
        public static void CreateDoorHole(IxneNia map, bool isEdit, netModel.netHole.CBaseDoorHole doorHole)
        {
        }

        // 实时绘图
        public static void DrawDoorHoleRealTime(IxneNia map, bool isEdit)
        {

        }

        #endregion

        #region 创建门把手孔
        /// <summary>
        /// The door handle methods ignore the map, and the update and edit-draw variants leave the
        /// handle objects passed in unchanged.
        /// </summary>
        public static void CreateDoorHandle(IxneNia map)
        {
        }

        // 实时绘图
        public static void DrawDoorHandleRealTime(IxneNia map)
        {

        }

        public static void DrawEditDoorHandleRealTime(IxneNia map,
            netHole.CBaseDoorHandle originDoorHandle)
        {

        }

        public static void UpdateDoorHandle(IxneNia map, netHole.CBaseDoorHandle tmpDoorHandle)
        {

        }
        #endregion

        #region 创建暗铰链
        /// <summary>
        /// Has an empty body, like the other door gemel methods, and reads nothing from the map.
        /// </summary>
        public static void CreateDoorGemel(IxneNia map)
        {
        }

        // 实时绘图
        public static void DrawDoorGemelRealTime(IxneNia map)
        {
        }
        public static void UpdateDoorGemel(IxneNia map, netHole.CBaseDoorGemel tmpDoorGemel)
        {
        }

        public static void DrawEditDoorGemelRealTime(IxneNia map,
            netHole.CBaseDoorGemel originDoorGemel)
        {

        }
        #endregion

        #region 创建暗合页
        // 创建暗合页
        public static void CreateDoorHinge(IxneNia map, bool isEdit, netHole.CBaseDoorHinge doorHinge)
        {
        }

        // 实时绘图
        public static void DrawDoorHingeRealTime(IxneNia map, bool isEdit)
        {
        }
        #endregion

        #region 创建闭门器
        /// <summary>
        /// Leaves tmpDoorCloser unchanged. The create and draw methods for door closers that follow
        /// are also empty.
        /// </summary>
        public static void UpdateDoorCloser(IxneNia map, netHole.CBaseDoorCloser tmpDoorCloser)
        {
        }
        public static void CreateDoorCloser(IxneNia map)
        {
        }

        public static void DrawDoorCloserRealTime(IxneNia map)
        {
        }

        public static void DrawEditDoorCloserRealTime(IxneNia map,
            netHole.CBaseDoorCloser originDoorCloser)
        {
        }
        #endregion

        #region 创建锁体
        public static void CreateDoorLock(IxneNia map)
        {
        }

        /// <summary>
        /// Reads nothing from the panel, even though it sits among the door lock methods.
        /// </summary>
        public static void CreateDxfMill(IxneNia map, netHole.CBasePanel panel)
        {
        }
        /// <summary>
        /// The guidCode string is not looked up or validated, so null or empty values are accepted.
        /// </summary>
        public static void DrawDoorLockRealTime(IxneNia map, string guidCode)
        {
        }
        public static void UpdateDoorLock(IxneNia map, netHole.CBaseDoorLock tmpDoorLock)
        {

        }
        #endregion

        #region 创建锁舌孔
        /// <summary>
        /// The key-hole create, draw, edit-draw and update methods all do nothing with their
        /// arguments.
        /// </summary>
        public static void CreateDoorKeyHole(IxneNia map)
        {
        }

        // 实时绘图
        public static void DrawDoorKeyHoleRealTime(IxneNia map)
        {

        }
        public static void DrawEditDoorKeyHoleRealTime(IxneNia map,
            netHole.CBaseDoorKeyHole originDoorKeyHole)
        {
        }

        public static void UpdateDoorKeyHole(IxneNia map, netHole.CBaseDoorKeyHole tmpDoorKeyHole)
        {
        }
        #endregion

        #region 创建腰头
        /// <summary>
        /// oldItem is not read, so a null value is accepted.
        /// </summary>
        public static void CreateDoorStraightener(IxneNia map, netHole.CBaseDoorStraightener oldItem)
        {
        }

        // 实时绘图
        public static void DrawDoorStraightenerRealTime(IxneNia map, netHole.CBaseDoorStraightener oldItem)
        {

        }

        #endregion

        #region 绘制天地元宝槽
        /// <summary>
        /// The isSideHeavenEarth flag does not select between the private side and up helpers,
        /// because the body calls neither of them.
        /// </summary>
        public static void DrawHeavenEarth(IxneNia map, bool isSideHeavenEarth, netHole.BaseCamObject oldSide)
        {
        }

        public static void DrawHeavenEarthRealTime(IxneNia map, bool isSideHeavenEarth, netHole.BaseCamObject oldCamObj)
        {
        }

        /// <summary>
        /// Private helpers taking the typed side or up object. The public entry points above do not
        /// call any of them.
        /// </summary>
        private static void DrawHeavenEarthSide(IxneNia map, CBaseHeavenEarthSide oldSide)
        {
        }

        private static void DrawHeavenEarthSideRealTime(IxneNia map, CBaseHeavenEarthSide oldCam)
        {
        }

        private static void DrawHeavenEarthUp(IxneNia map, CBaseHeavenEarthUp oldCam)
        {
        }

        private static void DrawHeavenEarthUpRealTime(IxneNia map, CBaseHeavenEarthUp oldSide)
        {
        }
        #endregion

        #region 绘制斜孔(棒棒糖)
        /// <summary>
        /// Ignores param and oldObliqueHole, so a null oldObliqueHole is accepted.
        /// </summary>
        public static void CreateObliqueHoles(IxneNia map, netHole.CObliqueHoleParam param, netHole.CBaseObliqueHole oldObliqueHole)
        {
        }

        public static void DrawObliqueHoleRealTime(IxneNia map, netHole.CObliqueHoleParam param, netHole.CBaseObliqueHole oldObliqueHole)
        {
        }

        /// <summary>
        /// Returns null for every parameter set.
        /// </summary>
        public static List<CFeature> GetDrawObliqueHoleRealTimeFeatures(IxneNia map, netHole.CObliqueHoleParam param, netHole.CBaseObliqueHole oldObliqueHole)
        {
            return null;
        }

        /// <summary>
        /// 绘制斜花兰和斜槽
        /// </summary>
        public static void DrawSkeletalLine(
            IxneNia map,
            bool isEdit,
            netModel.netHole.CSkeletalLineParam paramObj,
            netHole.BaseCamObject oldObj)
        {

        }

        /// <summary>
        /// Private overload of the public DrawSkeletalLine. A call with three arguments resolves
        /// here only from inside this class, and a call with a bool isEdit resolves to the public
        /// one. Neither overload calls the other.
        /// </summary>
        private static void DrawSkeletalLine(
            IxneNia map,
            netModel.netHole.CSkeletalLineParam cSkeletalLineParam,
                netModel.netHole.CBaseSkeletalLine oldObj)
        {
        }


        /// <summary>
        /// The cBasePanel argument is not read.
        /// </summary>
        public static void DrawSkeletalLineRealTime(
            IxneNia map,
            netModel.netHole.CSkeletalLineParam paramObj,
                netModel.netHole.CBaseSkeletalLine oldCam,
            netHole.CBasePanel cBasePanel)
        {
        }
        #endregion

        #region 绘制骨位造型１、L，造型３、L
        /// <summary>
        /// The public four-argument form, with isEdit and a BaseCamObject, and the private
        /// three-argument typed form below are separate overloads. Neither calls the other.
        /// </summary>
        public static void DrawSkeletonDoorBoardL(
            IxneNia map,
            bool isEdit,
            netModel.netHole.CSkeletonDoorBoardLParam paramObj,
            netHole.BaseCamObject oldObj)
        {

        }

        /// <summary>
        /// Private overload reached only by three-argument calls from inside the class.
        /// </summary>
        private static void DrawSkeletonDoorBoardL(
            IxneNia map,
            netModel.netHole.CSkeletonDoorBoardLParam cSkeletalLineParam,
                netModel.netHole.CBaseSkeletonDoorBoardL oldObj)
        {
        }

        /// <summary>
        /// Leaves oldCam and cBasePanel unchanged.
        /// </summary>
        public static void DrawSkeletonDoorBoardLRealTime(
            IxneNia map,
            netModel.netHole.CSkeletonDoorBoardLParam paramObj,
                netModel.netHole.CBaseSkeletonDoorBoardL oldCam,
            netHole.CBasePanel cBasePanel)
        {
        }

        /// <summary>
        /// The T-shape methods mirror the L-shape ones, with a public overload taking isEdit, a
        /// private typed overload and a real-time drawer, and all of them have empty bodies.
        /// </summary>
        public static void DrawSkeletonDoorBoardT(
            IxneNia map,
            bool isEdit,
            netModel.netHole.CSkeletonDoorBoardTParam paramObj,
            netHole.BaseCamObject oldObj)
        {

        }

        /// <summary>
        /// Private overload taking the typed T-shape object.
        /// </summary>
        private static void DrawSkeletonDoorBoardT(
            IxneNia map,
            netModel.netHole.CSkeletonDoorBoardTParam skeletonTParam,
                netModel.netHole.CBaseSkeletonDoorBoardT oldObj)
        {
        }


        public static void DrawSkeletonDoorBoardTRealTime(
            IxneNia map,
            netModel.netHole.CSkeletonDoorBoardTParam paramObj,
                netModel.netHole.CBaseSkeletonDoorBoardT oldCam,
            netHole.CBasePanel cBasePanel)
        {
        }


        #endregion

        #region 绘制百叶缺口
        /// <summary>
        /// oldObj and isEdit are ignored.
        /// </summary>
        public static void DrawWindowBlind(IxneNia map, bool isEdit, CBaseWindowBlind oldObj)
        {
        }

        // 实时绘图
        public static void DrawWindowBlindRealTime(IxneNia map, bool isEdit)
        {

        }


        #endregion

        #region 绘制腰间木棒
        /// <summary>
        /// Same shape as the window blind methods above, and both bodies are empty.
        /// </summary>
        public static void DrawWaistDowel(IxneNia map, bool isEdit, CBaseWaistDowel oldObj)
        {
        }

        // 实时绘图
        public static void DrawWaistDowelRealTime(IxneNia map, bool isEdit)
        {

        }
        #endregion

        #region 绘制自定图形
        /// <summary>
        /// Does not read oldObj, so edit mode and create mode behave alike.
        /// </summary>
        public static void DrawCustomDiagram(IxneNia map, bool isEdit, BaseCustomDiagram oldObj)
        {
        }

        // 实时绘图
        public static void DrawCustomDiagramRealTime(IxneNia map, bool isEdit)
        {

        }
        #endregion

        /// <summary>
        /// Updates no list. The map is passed in but never read.
        /// </summary>
        public static void UpdateCurrentPlaneList(IxneNia map)
        {
        }
    }
}
