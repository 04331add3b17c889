// Stand-in for netDxf (not served): DrawingEntities, the entity list of a DxfDocument.
using System;
using System.Collections;
using System.Collections.Generic;
using netDxf.Entities;

namespace netDxf.Collections
{
    /// <summary>The entities of a drawing, in the order they were added; adding one registers it with the document.</summary>
    public class DrawingEntities : IEnumerable<EntityObject>
    {
        private readonly DxfDocument document;
        private readonly List<EntityObject> entities = new List<EntityObject>();

        internal DrawingEntities(DxfDocument document)
        {
            this.document = document;
        }

        public int Count
        {
            get { return entities.Count; }
        }

        public void Add(EntityObject entity)
        {
            if (entity == null) throw new ArgumentNullException(nameof(entity));
            if (entities.Contains(entity)) return;
            entities.Add(entity);
            document.AddObject(entity);
        }

        public IEnumerator<EntityObject> GetEnumerator()
        {
            return entities.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
