using System;
using System.Collections.Generic;
using netDxf;
using netDxf.Entities;
using netModel.Enum;
using netModel.netG;
using netToolLib;
using Obledex.Phoenix.Localization;
using netHole;

namespace netModel.netHole
{
    /// <summary>
    /// Models an L-shaped skeleton door board CAM object: stored bounding extents, outline
    /// vertices, display vertices keyed by an integer, and a localized label. Unlike the T board,
    /// its extents are not derived from the display vertices.
    /// </summary>
    [Serializable]
    public class CBaseSkeletonDoorBoardL : BaseCamObject
    {
        public CSkeletonDoorBoardLParam ParamObj;

        /// <summary>
        /// Plain stored extents; nothing here recomputes them, so code that changes Vertexes or
        /// DicVertexesForShow must also set them.
        /// </summary>
        private double _xMax;
        public override double XMax {
            get => _xMax;
            set => _xMax = value;
        }

        private double _xMin;
        public override double XMin
        {
            get => _xMin;
            set => _xMin = value;
        }

        private double _yMax;
        public override double YMax
        {
            get => _yMax;
            set => _yMax = value;
        }

        private double _yMin;
        public override double YMin
        {
            get => _yMin;
            set => _yMin = value;
        }

        public bool BindParentCamObj;


        public override CamObjectType ObjectType => CamObjectType.SkeletonDoorBoardL;

        /// <summary>
        /// Concatenates the L-type and skeleton door board strings and the operate plane label,
        /// then appends OperatePlane as text.
        /// </summary>
        public override string ToString()
        {
            return (Localizer.LS("MatrixControl.UI.SkeletonDoorBoardTypeL", "L型")+ Localizer.LS("MatrixControl.UI.SkeletonDoorBoard", "骨骼门板") +
                    Localizer.LS("netG.OperatePlane", "操作面：") + OperatePlane);
        }

        public List<LwPolylineVertex> Vertexes = new List<LwPolylineVertex>();

        /// <summary>
        /// 骨骼门板(L)显示的专用顶点
        /// </summary>
        public Dictionary<int, Tuple<double,List<LwPolylineVertex>>> DicVertexesForShow = new Dictionary<int, Tuple<double, List<LwPolylineVertex>>>();
    }
}
