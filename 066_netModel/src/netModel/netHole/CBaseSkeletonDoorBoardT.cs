/*
 * Models a T-shaped skeleton door board CAM object. Its bounds are measured from the vertex list
 * stored under key 1 of DicVertexesForShow, and its localized label is built from its type and
 * operate plane.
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
    public class CBaseSkeletonDoorBoardT : BaseCamObject
    {
        public CSkeletonDoorBoardTParam ParamObj;

        private double _xMax;
        /// <summary>
        /// The getters need key 1 to be present, or they throw KeyNotFoundException, and its list
        /// to be non-empty, or they throw InvalidOperationException; the Item1 number plays no
        /// part. For example, vertices at Y 10 and 90 give YMin 10 and YMax 90.
        /// </summary>
        public override double XMax { 
            get => DicVertexesForShow[1].Item2.Max(o => o.Position.X);
            set => _xMax = value; }

        private double _xMin;
        public override double XMin { 
            get => DicVertexesForShow[1].Item2.Min(o => o.Position.X);
            set => _xMin = value; }

        private double _yMax;
        public override double YMax { 
            get => DicVertexesForShow[1].Item2.Max(o => o.Position.Y);
            set => _yMax = value; }

        private double _yMin;
        public override double YMin { 
            get => DicVertexesForShow[1].Item2.Min(o => o.Position.Y);
            set => _yMin = value; }

        public bool BindParentCamObj;


        public override CamObjectType ObjectType => CamObjectType.SkeletonDoorBoardT;
        
        public override string ToString()
        {
            return (Localizer.LS("MatrixControl.UI.SkeletonDoorBoardT", "T型骨骼门板")+ Localizer.LS("netG.OperatePlane", "操作面：") +
                    OperatePlane);

        }

        /// <summary>
        /// 骨骼门板(T)显示的专用顶点
        /// </summary>
        public Dictionary<int, Tuple<double, List<LwPolylineVertex>>>
            DicVertexesForShow = new Dictionary<int, Tuple<double, List<LwPolylineVertex>>>();


    }
}
