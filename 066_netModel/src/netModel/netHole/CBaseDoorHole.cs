/*
 * Models a door hole CAM object: stored bounding extents, outline points and polyline vertices,
 * display vertices per machine style, and a ToString that builds a localized label from the hole's
 * parameter object. The object type comes from a public field, so changing that field changes both
 * ObjectType and what ToString prints; for any type other than DoorHole, ToString returns an empty
 * string.
 */
using System;
using System.Collections.Generic;
using netDxf;
using netDxf.Entities;
using netModel.Enum;
using netModel.netG;
using netHole;
using netToolLib;
using Obledex.Phoenix.Localization;

namespace netModel.netHole
{
    [Serializable]
    public partial class CBaseDoorHole : BaseCamObject
    {
        /// <summary>
        /// Typed as BaseParam3D, but ToString casts it through object to CDoorHoleParam. For a door
        /// hole it must therefore hold that type, or the cast throws InvalidCastException; if it is
        /// null, reading Length throws NullReferenceException.
        /// </summary>
        public BaseParam3D ParamObj;


        /// <summary>
        /// The extents are plain stored values. Nothing here recomputes them from Points or
        /// Vertexes, so code that edits the geometry must also set them.
        /// </summary>
        private double _xmax;
        public override double XMax {
            get => _xmax;
            set => _xmax = value;
        }

        private double _ymax;
        public override double YMax
        {
            get => _ymax;
            set => _ymax = value;
        }

        private double _xmin;
        public override double XMin
        {
            get => _xmin;
            set => _xmin = value;
        }

        private double _ymin;
        public override double YMin
        {
            get => _ymin;
            set => _ymin = value;
        }

        /// <summary>
        /// 主要用于道门结构判断使用
        /// </summary>
        public List<Vector3> MainPoints;
        public List<Vector3> Points = new List<Vector3>();
        public List<LwPolylineVertex> Vertexes = new List<LwPolylineVertex>();

        /// <summary>
        /// 骨骼线显示的专用顶点,3.5轴显示专用
        /// </summary>
        public Dictionary<MachineStyleEnum,Tuple<double, List<LwPolylineVertex>>> 
            DicVertexesForShow= new Dictionary<MachineStyleEnum, Tuple<double, List<LwPolylineVertex>>>();


        public CamObjectType _objectype = CamObjectType.DoorHole;

        public override CamObjectType ObjectType => _objectype;


        public override string ToString()
        {
            string s = "";
            switch (ObjectType)
            {
                case CamObjectType.DoorHole:
                    s += Localizer.LS("netG.DoorHoleName", "型孔");
                    var param =  (CDoorHoleParam)(object)ParamObj;
                    return (s + ": " + OperatePlane + " Length:" + param.Length +"mm Width:"+ param.Width + " Dia:" + param.Radius+"mm" );
            }
            return s;
        }
    }
}
