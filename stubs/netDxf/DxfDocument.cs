// Stand-in for netDxf (not served): DxfDocument, a drawing that loads from and saves to ASCII DXF.
using System;
using System.Collections.Generic;
using System.Globalization;
using netDxf.Collections;
using netDxf.Entities;
using netDxf.Header;
using netDxf.IO;
using netDxf.Tables;

namespace netDxf
{
    public class DxfDocument
    {
        private readonly Dictionary<string, DxfObject> addedObjects = new Dictionary<string, DxfObject>();
        private readonly Dictionary<string, Layer> layers = new Dictionary<string, Layer>(StringComparer.OrdinalIgnoreCase);
        private long nextHandle = 1;

        public DxfDocument()
        {
            DrawingVariables = new HeaderVariables();
            Entities = new DrawingEntities(this);
        }

        public HeaderVariables DrawingVariables { get; }

        /// <summary>The drawing's entities in the order they were added or read.</summary>
        public DrawingEntities Entities { get; }

        /// <summary>Every object of the document by handle (its entities and their layers), in the order they were added.</summary>
        public IReadOnlyDictionary<string, DxfObject> AddedObjects
        {
            get { return addedObjects; }
        }

        internal void AddObject(DxfObject obj)
        {
            if (obj is EntityObject entity)
            {
                // entities on layers of one name share the document's layer of that name
                Layer layer = entity.Layer ?? Layer.Default;
                if (!layers.TryGetValue(layer.Name, out Layer known))
                {
                    known = layer;
                    layers.Add(layer.Name, layer);
                    AddObject(layer);
                }
                entity.Layer = known;
            }
            if (obj.Handle != null && addedObjects.TryGetValue(obj.Handle, out DxfObject existing) && ReferenceEquals(existing, obj))
                return;
            obj.Handle = (nextHandle++).ToString("X", CultureInfo.InvariantCulture);
            addedObjects.Add(obj.Handle, obj);
        }

        /// <summary>Reads an ASCII DXF file. Throws when the file is missing or not a DXF file.</summary>
        public static DxfDocument Load(string file)
        {
            return DxfReader.Read(file);
        }

        /// <summary>Writes the drawing as ASCII DXF; false when the file can't be written.</summary>
        public bool Save(string file)
        {
            try
            {
                DxfWriter.Write(this, file);
                return true;
            }
            catch (System.IO.IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }
    }
}
