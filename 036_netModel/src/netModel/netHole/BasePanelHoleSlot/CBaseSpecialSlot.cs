/*
 * Models a special slot on a panel as a CAM object whose type is always SpecialSlot. The slot is
 * either a label hole described by a CDoorLockParam or a step hinge described by another parameter
 * object. Its X, Y and ZMax bounds are computed from MainPoints on each read, so MainPoints must
 * be filled before any bound is requested. ToString chooses its text by the runtime type of
 * ParamObj and builds a localized summary of the face, the depth and the first main point. Outline
 * vertices, outlines for each machine style and 3D display points are public lists that other code
 * fills.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using netDxf;
using netDxf.Entities;
using netHole;
using netModel.Enum;
using netModel.netG;
using netToolLib;
using Obledex.Phoenix.Localization;

namespace netModel.netHole.BasePanelHoleSlot
{
    /// <summary>
    /// 基孔槽 Model
    /// </summary>
    [Serializable]
    public class CBaseSpecialSlot : BaseCamObject
    {
        #region 成员变量
        private double _xMax = 0;
        private double _xMin = 0;
        private double _yMax = 0;
        private double _yMin = 0;
        private double _zMax = 0;
        /// <summary>
        /// ParamObj is dynamic so that ToString can read CurMachiningFace, Direction and Depth from
        /// an object that is not a CDoorLockParam. Those members are looked up at run time, so an
        /// object without them fails only when ToString runs.
        /// </summary>
        public dynamic ParamObj;
        /// <summary>
        /// MainPoints supplies all five bound values and the start point that ToString prints.
        /// </summary>
        public List<Vector3> MainPoints;
        /// <summary>
        /// 绑定父物件CADOBJ，尤其是非板孔、槽类，绑定后板加工时一起牵连
        /// </summary>
        public bool BindParentCamObj = false;
        /// <summary>清角优先, taken from the hinge parameters.</summary>
        public bool IsClearAnglePrior { get; set; }

        #endregion
        #region  继承方法属性
        /// <summary>
        /// 最大X位置
        /// </summary>
        public override double XMax
        {
            // The bound is recomputed over every main point on each read, and Max and Min throw if
            // MainPoints is null or empty. For points (1,2,0) and (5,-1,3), XMax is 5, XMin is 1,
            // YMin is -1 and ZMax is 3.
            get { return MainPoints.Max(o => o.X); }
            set { _xMax = value; }
        }
        /// <summary>
        /// 最小X位置
        /// </summary>
        public override double XMin
        {
            get { return MainPoints.Min(o => o.X); }
            set { _xMin = value; }
        }
        /// <summary>
        /// 最大Y位置
        /// </summary>
        public override double YMax
        {
            get { return MainPoints.Max(o => o.Y); }
            set { _yMax = value; }
        }
        /// <summary>
        /// 最小Y位置
        /// </summary>
        public override double YMin
        {
            get { return MainPoints.Min(o => o.Y); }
            set { _yMin = value; }
        }
        /// <summary>
        /// 最大Z位置
        /// </summary>
        public override double ZMax
        {
            get { return MainPoints.Max(o => o.Z); }
            set { _zMax = value; }
        }

        public override CamObjectType ObjectType
        {
            get { return  CamObjectType.SpecialSlot; }
        }
        /// <summary>
        /// 特殊功能槽类型
        /// </summary>
        public SpecialSlotEnum SlotType { get; set; }

        /// <summary>
        /// 重写ToString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            string Ret = "";

            //商标孔
            CDoorLockParam door = null;
            // The as-cast picks the branch: a CDoorLockParam produces the label-hole text, and any
            // other object falls to the step-hinge branch.
            if ((door = ParamObj as CDoorLockParam) != null)
            {
                Ret += Localizer.LS("NcMatrix.UI.LabelHole", "商标孔") + " ";
                Ret += Localizer.LS("netG.OperatePlane", "操作面：") + door.Direction.ToString() + " ";
                Ret += Localizer.LS("netMap.UI.Depth", "深度") + ":" + door.LabelHoleDepth.ToString("0.00") + " ";
                // Unlike the bound properties, the start point is guarded here, so an empty
                // MainPoints just leaves it out of the text.
                if (MainPoints != null && MainPoints.Count > 0)
                {
                    Ret += Localizer.LS("netG.StartPoint", "起点:") + ":" + MainPoints[0].ToString() + " ";
                }
            }//台阶合页
            else
            {
                Ret += Localizer.LS("NcMatrix.UI.DoorHingeStep", "台阶合页") + " ";
                // For the Up or Down face the current machining face is shown; for any other face
                // the Direction value is shown instead.
                if (ParamObj.CurMachiningFace == OperatePlaneFlags.Up || ParamObj.CurMachiningFace == OperatePlaneFlags.Down)
                {
                    Ret += Localizer.LS("netG.OperatePlane", "操作面：") + ParamObj.CurMachiningFace.ToString() + " ";
                }
                else
                {
                    Ret += Localizer.LS("netG.OperatePlane", "操作面：") + ParamObj.Direction.ToString() + " ";
                }
                // Depth is printed with two decimals, so a depth of 3.5 appears as "3.50".
                Ret += Localizer.LS("netMap.UI.Depth", "深度") + ":" + ParamObj.Depth.ToString("0.00") + " ";
                if (MainPoints != null && MainPoints.Count > 0)
                {
                    Ret += Localizer.LS("netG.StartPoint", "起点:") + ":" + MainPoints[0].ToString() + " ";
                }
            }


            return Ret;
        }

        #endregion
        /// <summary>
        /// 槽轮廓线段集合
        /// </summary>
        public List<LwPolylineVertex> Vertexes = new List<LwPolylineVertex>();

        /// <summary>
        /// 轮廓线段集合，需要根据机型显示不同形状的用这个属性
        /// 目前只有 “台阶合页” 功能使用。
        /// </summary>
        public Dictionary<MachineStyleEnum, Tuple<double, List<LwPolylineVertex>>> DicVertexesForShow = new Dictionary<MachineStyleEnum, Tuple<double, List<LwPolylineVertex>>>();
        /// <summary>
        /// 槽的可见位置，3D显示时开槽部分拆分为点阵显示
        /// </summary>
        public List<Vector3> Points = new List<Vector3>();
    }
}
