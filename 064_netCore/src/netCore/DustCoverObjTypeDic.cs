/*
 * Builds static lookup tables, filled lazily, for the categorization ("分类收纳") feature. Two
 * dictionaries map a selected face type, or the oblique-hole depth mode, to the numeric object
 * categories that can take it. A list holds the CAM object types offered for selection, and a
 * collection holds their display names. Each property fills its backing collection on a read that
 * finds it empty, then returns that same instance on later reads. The type list starts from a
 * fixed set of entries and drops those whose menu switches in UICustomDoor.ini read "0". The name
 * collection is copied from that filtered list.
 */
using netModel.Attachment;
using netModel.netG;
using netToolLib;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Obledex.Phoenix.Localization;

namespace netCore
{
    /// <summary>
    /// Every member is static, so all callers in the process share one copy of each table.
    /// </summary>
    public class DustCoverObjTypeDic
    {
        /// <summary>
        /// 根据各类实体特征的选中面类型（全包为4种面类型，1-6五种工序面分别对应一种面类型，只有底面和非底面两种）可承接的对象类型
        /// “分类收纳”功能中，会根据选中对象的特征类型，显示可选择的对象列表，也使用此方法
        /// 例如：选中面类型为Back|Top,  对应List：双（0）、背侧（1）
        /// </summary>
        private static Dictionary<OperatePlaneFlags, List<int>> _DicFaceTypes=new Dictionary<OperatePlaneFlags, List<int>>();
        /// <summary>
        /// Lookups match the exact flag value used as the key. For example, OperatePlaneFlags.Side1
        /// returns {0, 2, 3}. Each of the six lists starts with 0.
        /// </summary>
        public static Dictionary<OperatePlaneFlags, List<int>> DicFaceTypes
        {
            get
            {
                // After the first fill the dictionary holds six entries, so later reads skip this
                // block and return the cached instance.
                if (_DicFaceTypes.Count == 0)
                {
                    // Back|Top is stored as one combined key. A lookup with Back alone or Top
                    // alone finds nothing; the caller must pass the same two flags together.
                    _DicFaceTypes.Add(OperatePlaneFlags.Back | OperatePlaneFlags.Top, new List<int>() { 0, 1 });
                    _DicFaceTypes.Add(OperatePlaneFlags.Bottom, new List<int>() { 0 });
                    _DicFaceTypes.Add(OperatePlaneFlags.Side1, new List<int>() { 0, 2, 3 });
                    _DicFaceTypes.Add(OperatePlaneFlags.Side2, new List<int>() { 0, 2, 4 });
                    _DicFaceTypes.Add(OperatePlaneFlags.Front, new List<int>() { 0, 2, 5 });
                    _DicFaceTypes.Add(OperatePlaneFlags.Other, new List<int>() { 0, 2, 6 });
                }
                return _DicFaceTypes;
            }
        }
        /// <summary>
        /// 根据斜孔的深度关系，显示可承接的对象 true：实孔包含虚孔（KeepInner=true）   false：实孔独立绘制（KeepInner=false）
        /// 主要“分类收纳”时使用。由于在2D视图-实体管理列表-斜孔项-右键菜单-分类收纳操作中，需要根据勾选或者未勾选-“使用里侧斜孔”选项 进行Obj分类情况不通
        /// 例如打开“使用里侧斜孔”后，实孔（效果上不可见的虚孔）与虚孔组合在一起，否则实孔单独显示
        /// </summary>
        private static Dictionary<bool, List<int>> _DicObliqueContainTypes=new Dictionary<bool, List<int>>();
        /// <summary>
        /// The key is the KeepInner setting. Both lists contain 0 and differ only in their second
        /// value: true adds 1 and false adds 2.
        /// </summary>
        public static Dictionary<bool, List<int>> DicObliqueContainTypes
        {
            get
            {
                if (_DicObliqueContainTypes.Count == 0)
                {
                    // With KeepInner=true, category 1 is offered; with false, category 2 is
                    // offered instead.
                    _DicObliqueContainTypes.Add(true, new List<int>() { 0, 1 });
                    _DicObliqueContainTypes.Add(false, new List<int>() { 0, 2 });
                }
                return _DicObliqueContainTypes;
            }
        }

        /// <summary>
        /// 用于过滤AllDustCoverTypes
        /// </summary>
        public static List<CamObjectType> camObjectForConfig = new List<CamObjectType>();

        /// <summary>
        /// 分类收纳功能可选择的Obj类型列表
        /// </summary>
        private static List<EnumItem> _AllDustCoverTypes=new List<EnumItem>();
        /// <summary>
        /// Code holds the CamObjectType name as a string and Name holds the localized label. The
        /// order of the Add calls sets the order users see, and DustCoverTypeList copies that
        /// order.
        /// </summary>
        public static List<EnumItem> AllDustCoverTypes
        {
            get {
                // Every entry below can be removed by some ini switch. If all are removed, the
                // list stays empty, and each later read rebuilds it and reads the ini again.
                if (_AllDustCoverTypes.Count == 0)
                {
                   // Each entry pairs CamObjectType.ToString() with a localized label. The
                   // RemoveAll filters below match on that same string, so the enum names must
                   // stay stable.
                   _AllDustCoverTypes.Add(new EnumItem(CamObjectType.Hole.ToString(), Localizer.LS("MatrixControl.UI.Hole","孔")));

                   _AllDustCoverTypes.Add(new EnumItem(CamObjectType.ObliqueHole.ToString(), Localizer.LS("MatrixControl.UI.ObliqueHole","斜孔")));

                   _AllDustCoverTypes.Add(new EnumItem(CamObjectType.Slot.ToString(), Localizer.LS("NcMatrix.UI.Slot","槽")));

                   _AllDustCoverTypes.Add(new EnumItem(CamObjectType.ObliqueCuttingPlane.ToString(), Localizer.LS("MatrixControl.UI.ObliquePlane","斜切面")));

                   _AllDustCoverTypes.Add(new EnumItem(CamObjectType.Insu.ToString(), Localizer.LS("MatrixControl.UI.Milling","铣型")));

                   _AllDustCoverTypes.Add(new EnumItem(CamObjectType.Locker.ToString(), Localizer.LS("NcMatrix.UI.Lock","乐扣")));

                   _AllDustCoverTypes.Add(new EnumItem(CamObjectType.Lamello.ToString(), Localizer.LS("NcMatrix.UI.Lamello","拉米诺")));

                   _AllDustCoverTypes.Add(new EnumItem(CamObjectType.DoorHandle.ToString(), Localizer.LS("NcMatrix.UI.DoorHandle","拉手")));

                   _AllDustCoverTypes.Add(new EnumItem(CamObjectType.DoorGemel.ToString(), Localizer.LS("NcMatrix.UI.DoorGemel","铰链")));

                   _AllDustCoverTypes.Add(new EnumItem(CamObjectType.DoorHenvenEarthDoorBoard.ToString(), Localizer.LS("MatrixControl.UI.CreateHenvenEarth_Title1","天地横梁（柜门）")));

                   _AllDustCoverTypes.Add(new EnumItem(CamObjectType.DoorHenvenEarth.ToString(), Localizer.LS("MatrixControl.UI.CreateHenvenEarth_Title","天地横梁（柜体）")));

                   _AllDustCoverTypes.Add(new EnumItem(CamObjectType.DoorStraightener.ToString(), Localizer.LS("MatrixControl.UI.DoorStraightener","拉直器")));

                   _AllDustCoverTypes.Add(new EnumItem(CamObjectType.DoorHinge.ToString(), Localizer.LS("MatrixControl.UI.CreateHinge_Title","合页")));

                   _AllDustCoverTypes.Add(new EnumItem(CamObjectType.DoorLock.ToString(), Localizer.LS("MatrixControl.UI.Title_DoorLock","门锁")));

                   _AllDustCoverTypes.Add(new EnumItem(CamObjectType.DoorCloser.ToString(), Localizer.LS("NcMatrix.UI.DoorCloser","闭门器")));

                   _AllDustCoverTypes.Add(new EnumItem(CamObjectType.SkeletalLine.ToString(), Localizer.LS("NcMatrix.UI.SkeletalLine", "骨骼线")));

                   //骨骼门板-L型,两道铣型
                   _AllDustCoverTypes.Add(new EnumItem(CamObjectType.SkeletonDoorBoard.ToString(), Localizer.LS("MatrixControl.UI.SkeletonDoorBoardTypeL", "L型") + Localizer.LS("MatrixControl.UI.SkeletonDoorBoard", "骨骼门板")));

                   // The L-type entry just above builds its label from two localized strings
                   // joined together. This T-type entry uses a single key.
                   _AllDustCoverTypes.Add(new EnumItem(CamObjectType.T_Skeleton_Door_Board.ToString(), Localizer.LS("MatrixControl.UI.SkeletonDoorBoardT","T型骨骼门板")));

                   _AllDustCoverTypes.Add(new EnumItem(CamObjectType.GraphicObj.ToString(), Localizer.LS("MatrixControl.UI.CustomDiagram","自定义图形")));

                   _AllDustCoverTypes.Add(new EnumItem(CamObjectType.WindowBlind.ToString(), Localizer.LS("MatrixControl.UI.WindowBlind","百叶窗")));

                   _AllDustCoverTypes.Add(new EnumItem(CamObjectType.Waist_dowel.ToString(), Localizer.LS("MatrixControl.UI.WaistDowel","腰圆榫")));

                   _AllDustCoverTypes.Add(new EnumItem(CamObjectType.Dovetail.ToString(), Localizer.LS("NcMatrix.UI.Dovetail","燕尾榫")));

                   _AllDustCoverTypes.Add(new EnumItem(CamObjectType.TenonJointKnife.ToString(), Localizer.LS("MatrixControl.UI.TenonJointKnife","榫合刀")));

                    // The ini is read from the application's base directory. A switch hides an
                    // entry only when its value is exactly the string "0". Any other value leaves
                    // the entry in place.
                    string iniPath = AppDomain.CurrentDomain.BaseDirectory + "UICustomDoor.ini";
                    
                    // Each check reads the [CreateTools] section. A RemoveAll for a code that is
                    // absent removes nothing, so overlapping checks are harmless and their order
                    // does not change the result.
                    if (IniHelper.IniReadValue("CreateTools", "MenuShowDoorHandle", iniPath) == "0")
                    {
                        _AllDustCoverTypes.RemoveAll(o => o.Code == CamObjectType.DoorHandle.ToString());
                    }
                    if (IniHelper.IniReadValue("CreateTools", "MenuShowDoorHinge", iniPath) == "0")
                    {
                        _AllDustCoverTypes.RemoveAll(o => o.Code == CamObjectType.DoorHinge.ToString());
                    }
                    // Hinges (DoorGemel) are removed only when both the normal and the big hinge
                    // switches are "0".
                    if (IniHelper.IniReadValue("CreateTools", "MenuShowDoorGemel", iniPath) == "0"
                        && IniHelper.IniReadValue("CreateTools", "MenuShowBigDoorGemel", iniPath) == "0")
                    {
                        _AllDustCoverTypes.RemoveAll(o => o.Code == CamObjectType.DoorGemel.ToString());
                    }
                    // One switch controls both heaven-earth beam variants, the door-board one and
                    // the cabinet one.
                    if (IniHelper.IniReadValue("CreateTools", "MenuShowBigHeavenEarth", iniPath) == "0")
                    {
                        _AllDustCoverTypes.RemoveAll(o => o.Code == CamObjectType.DoorHenvenEarth.ToString());
                        _AllDustCoverTypes.RemoveAll(o => o.Code == CamObjectType.DoorHenvenEarthDoorBoard.ToString());
                    }
                    if (IniHelper.IniReadValue("CreateTools", "MenuShowDoorStraightener", iniPath) == "0")
                    {
                        _AllDustCoverTypes.RemoveAll(o => o.Code == CamObjectType.DoorStraightener.ToString());
                    }
                    if (IniHelper.IniReadValue("CreateTools", "MenuShowDoorLock", iniPath) == "0")
                    {
                        _AllDustCoverTypes.RemoveAll(o => o.Code == CamObjectType.DoorLock.ToString());
                    }
                    // If the skeletal-line switch is "0", all three skeleton entries go. The L and
                    // T sub-switches in the else branch are then never read.
                    if (IniHelper.IniReadValue("CreateTools", "MenuShowSkeletalLine", iniPath) == "0")
                    {
                        _AllDustCoverTypes.RemoveAll(o => o.Code == CamObjectType.T_Skeleton_Door_Board.ToString());
                        _AllDustCoverTypes.RemoveAll(o => o.Code == CamObjectType.SkeletonDoorBoard.ToString());
                        _AllDustCoverTypes.RemoveAll(o => o.Code == CamObjectType.SkeletalLine.ToString());
                    }
                    else
                    {
                        // This branch runs only when skeletal lines are enabled, and lets the
                        // L-type and T-type boards be hidden one at a time.
                        if (IniHelper.IniReadValue("CreateTools", "MenuShowSkeletalLineL", iniPath) == "0")
                        {
                            _AllDustCoverTypes.RemoveAll(o => o.Code == CamObjectType.SkeletonDoorBoard.ToString());
                        }
                        if (IniHelper.IniReadValue("CreateTools", "MenuShowSkeletalLineT", iniPath) == "0")
                        {
                            _AllDustCoverTypes.RemoveAll(o => o.Code == CamObjectType.T_Skeleton_Door_Board.ToString());
                        }
                    }
                    if (IniHelper.IniReadValue("CreateTools", "MenuShowDoorCloser", iniPath) == "0")
                    {
                        _AllDustCoverTypes.RemoveAll(o => o.Code == CamObjectType.DoorCloser.ToString());
                    }
                    // A single mortise switch removes four entries together, including
                    // WindowBlind.
                    if (IniHelper.IniReadValue("CreateTools", "MenuShowMortise", iniPath) == "0")
                    {
                        _AllDustCoverTypes.RemoveAll(o => o.Code == CamObjectType.TenonJointKnife.ToString());
                        _AllDustCoverTypes.RemoveAll(o => o.Code == CamObjectType.Dovetail.ToString());
                        _AllDustCoverTypes.RemoveAll(o => o.Code == CamObjectType.Waist_dowel.ToString());
                        _AllDustCoverTypes.RemoveAll(o => o.Code == CamObjectType.WindowBlind.ToString());
                    }
                    // Lamello and Locker can also be removed by the checks further down. Either
                    // path is enough to hide them.
                    if (IniHelper.IniReadValue("CreateTools", "MenuShowHiddenParts", iniPath) == "0")
                    {
                        _AllDustCoverTypes.RemoveAll(o => o.Code == CamObjectType.Lamello.ToString());
                        _AllDustCoverTypes.RemoveAll(o => o.Code == CamObjectType.Locker.ToString());

                    }
                    if (IniHelper.IniReadValue("CreateTools", "MenuShowDoorCustom", iniPath) == "0")
                    {
                        _AllDustCoverTypes.RemoveAll(o => o.Code == CamObjectType.GraphicObj.ToString());
                    }
                    // MenuShowBegonia takes part in the checks for ObliqueHole, Slot,
                    // ObliqueCuttingPlane and Locker. While it is anything but "0", none of those
                    // four is removed by these checks.
                    if (IniHelper.IniReadValue("CreateTools", "MenuShowObliqueHole", iniPath) == "0"
                        && IniHelper.IniReadValue("CreateTools", "MenuShowBegonia", iniPath) == "0")
                    {
                        _AllDustCoverTypes.RemoveAll(o => o.Code == CamObjectType.ObliqueHole.ToString());
                    }
                    // Holes stay listed if either the horizontal or the vertical hole menu is
                    // shown.
                    if (IniHelper.IniReadValue("CreateTools", "MenuShowHorizontalHole", iniPath) == "0"
                        && IniHelper.IniReadValue("CreateTools", "MenuShowVerticalHole", iniPath) == "0")
                    {
                        _AllDustCoverTypes.RemoveAll(o => o.Code == CamObjectType.Hole.ToString());
                    }
                    if (IniHelper.IniReadValue("CreateTools", "MenuShowDoorHole", iniPath) == "0")
                    {
                        _AllDustCoverTypes.RemoveAll(o => o.Code == CamObjectType.DoorHole.ToString());
                    }
                    // Slot is removed only when all three switches are "0": slot, oblique slot and
                    // the shared Begonia switch.
                    if (IniHelper.IniReadValue("CreateTools", "MenuShowSlot", iniPath) == "0"
                        && IniHelper.IniReadValue("CreateTools", "MenuShowObliqueSlot", iniPath) == "0"
                        && IniHelper.IniReadValue("CreateTools", "MenuShowBegonia", iniPath) == "0")
                    {
                        _AllDustCoverTypes.RemoveAll(o => o.Code == CamObjectType.Slot.ToString());
                    }
                    if (IniHelper.IniReadValue("CreateTools", "ShowObliqueSlotTool", iniPath) == "0"
                        && IniHelper.IniReadValue("CreateTools", "MenuShowBegonia", iniPath) == "0")
                    {
                        _AllDustCoverTypes.RemoveAll(o => o.Code == CamObjectType.ObliqueCuttingPlane.ToString());
                    }
                    // Milling (Insu) stays if any one of pocket milling, left corner, right corner
                    // or clear corner is enabled.
                    if (IniHelper.IniReadValue("CreateTools", "MenuShowPocketMilling", iniPath) == "0"
                        && IniHelper.IniReadValue("CreateTools", "MenuShowLCornor", iniPath) == "0"
                        && IniHelper.IniReadValue("CreateTools", "MenuShowRCornor", iniPath) == "0"
                        && IniHelper.IniReadValue("CreateTools", "MenuShowClearCornor", iniPath) == "0"
                        )
                    {
                        _AllDustCoverTypes.RemoveAll(o => o.Code == CamObjectType.Insu.ToString());
                    }
                    if (IniHelper.IniReadValue("CreateTools", "MenuShowSideLamello", iniPath) == "0" 
                        && IniHelper.IniReadValue("CreateTools", "MenuShowFrontLamello", iniPath) == "0"
                        && IniHelper.IniReadValue("CreateTools", "MenuShowObliqueLamello", iniPath) == "0")
                    {
                        _AllDustCoverTypes.RemoveAll(o => o.Code == CamObjectType.Lamello.ToString());
                    }
                    // Locker is removed only when both the front-lock and the Begonia switches are
                    // "0".
                    if (IniHelper.IniReadValue("CreateTools", "MenuShowFrontLock", iniPath) == "0"
                        && IniHelper.IniReadValue("CreateTools", "MenuShowBegonia", iniPath) == "0"
                        )
                    {
                        _AllDustCoverTypes.RemoveAll(o => o.Code == CamObjectType.Locker.ToString());
                    }
                }
                return _AllDustCoverTypes;
            }
        }

        /// <summary>
        /// The backing collection is created with the class, so the Count check in the getter
        /// starts from an empty collection rather than null.
        /// </summary>
        private static ObservableCollection<string> _DustCoverTypeList { get; set; }= new ObservableCollection<string>();
        /// <summary>
        /// Exposes only the localized names, in AllDustCoverTypes order. The setter replaces the
        /// cached instance. A non-empty replacement is returned unchanged on later reads; an empty
        /// one is refilled from AllDustCoverTypes.
        /// </summary>
        public static ObservableCollection<string> DustCoverTypeList
        {
            get
            {
                // Filling only when empty means the names are copied once. Later ini changes or
                // edits to AllDustCoverTypes do not reach an already-filled collection.
                if (_DustCoverTypeList.Count==0)
                {
                    // Reading AllDustCoverTypes here triggers its own lazy build, including the
                    // ini reads, if it has not run yet.
                    foreach (var item in AllDustCoverTypes)
                    {
                        _DustCoverTypeList.Add(item.Name);
                    }
                }
                return _DustCoverTypeList;
            }
            set { _DustCoverTypeList = value; }
        }
    }
}
