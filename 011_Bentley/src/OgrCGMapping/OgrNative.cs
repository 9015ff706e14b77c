// The native OGR calls this assembly makes on geometry collections, over the OGR engine (its stand-in is stubs/gdal).
namespace Bentley.OgrCGMapping
    {
    public static unsafe class OgrNative
        {
        public static int GetNumGeometries(OGRGeometryCollection* collection)
            {
            return collection->nGeomCount;
            }

        /// <summary>Null for an index outside the collection.</summary>
        public static OGRGeometry* GetGeometryRef(OGRGeometryCollection* collection, int index)
            {
            return (index < 0 || index >= collection->nGeomCount) ? null : collection->papoGeoms[index];
            }
        }
    }
