/*
 * Models a skeletal line CAM object whose bounds depend on ParamObj.IsLine. For a line they are
 * measured over Vertexes; otherwise they are read from the linked back handle. ToString builds a
 * localized label from the same flag and the operate plane.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using netDxf;
using netDxf.Entities;
using netModel.Enum;
using netModel.netG;
using netToolLib;
using Obledex.Phoenix.Localization;
using netHole;

namespace netModel.netHole
{
    [Serializable]
    public class CBaseSkeletalLine : BaseCamObject
    {
        public CSkeletalLineParam ParamObj;

        private double _xMax;

        /// <summary>
        /// The getters need a non-null ParamObj. When IsLine is true, Vertexes must be non-empty,
        /// since Max and Min throw InvalidOperationException on an empty sequence; when it is
        /// false, ThroughHandleBack must be set. For example, vertices at X 0, 50 and 120 give XMax
        /// 120 and XMin 0.
        /// </summary>
        public override double XMax
        {
            get => ParamObj.IsLine ? Vertexes.Max(o=>o.Position.X):ThroughHandleBack.XMax;
            set => _xMax = value;
        }

        private double _xMin;

        public override double XMin
        {
            get => ParamObj.IsLine ? Vertexes.Min(o => o.Position.X) : ThroughHandleBack.XMin;
            set => _xMin = value;
        }

        private double _yMax;

        public override double YMax
        {
            get => ParamObj.IsLine ? Vertexes.Max(o => o.Position.Y) : ThroughHandleBack.YMax;
            set => _yMax = value;
        }

        private double _yMin;

        public override double YMin
        {
            get => ParamObj.IsLine ? Vertexes.Min(o => o.Position.Y) : ThroughHandleBack.YMin;
            set => _yMin = value;
        }

        /// <summary>
        /// 关联前把手
        /// </summary>
        public CBaseDoorHandle ThroughHandleFront;
        public CBaseDoorHandle ThroughHandleBack;
        public CBaseDoorHandle ThroughHandleLeft;
        public CBaseDoorHandle ThroughHandleRight;


        public bool BindParentCamObj;


        public override CamObjectType ObjectType => CamObjectType.SkeletalLine;

        public override string ToString()
        {
            string s = "";
            // Both labels share the skeletal line prefix; IsLine picks the line suffix or the
            // board suffix.
            if (ParamObj.IsLine)
            {
                s += (Localizer.LS("NcMatrix.UI.SkeletalLine", "骨骼线") + Localizer.LS("NcMatrix.UI.SkeletalLineForLines", "线条"));
            }
            else
            {
                s += (Localizer.LS("NcMatrix.UI.SkeletalLine", "骨骼线") + Localizer.LS("NcMatrix.UI.SkeletalLineBoard", "底板"));
            }
            s += (Localizer.LS("netG.OperatePlane", "操作面：") + OperatePlane);

            return s;
        }

        public List<LwPolylineVertex> Vertexes = new List<LwPolylineVertex>();

        public Dictionary<int, Tuple<double, List<LwPolylineVertex>>> DicVertexesForShow = new Dictionary<int, Tuple<double, List<LwPolylineVertex>>>();
    }
}
