// Stand-in for netDxf (not served): EntityObject, the base of the drawing entities.
using System;
using netDxf.Tables;

namespace netDxf.Entities
{
    [Serializable]
    public abstract class EntityObject : DxfObject
    {
        private Vector3 normal = Vector3.UnitZ;

        protected EntityObject(string codeName) : base(codeName)
        {
            Layer = Layer.Default;
        }

        public Layer Layer { get; set; }

        /// <summary>The kind of entity, from the entity's class.</summary>
        public EntityType Type
        {
            get { return EntityTypes.Of(this); }
        }

        /// <summary>Extrusion direction of the entity (DXF groups 210/220/230), a unit vector.</summary>
        public Vector3 Normal
        {
            get { return normal; }
            set
            {
                if (Vector3.IsNaNOrZero(value)) throw new ArgumentException("The normal can not be zero or NaN.", nameof(value));
                normal = Vector3.Normalize(value);
            }
        }
    }
}
