// Stands in for the GDAL/OGR engine's C++ classes (geometries, field and feature definitions, features, layers, data
// sources) that the OGR mapping's (011) mixed-mode assembly reaches through native pointers. No file format is read or
// written and no spatial reference is kept: a data source is built in memory (Create, CreateLayer, AddField,
// CreateFeature, SetField and the geometry makers), read through the members below and freed whole by
// DestroyDataSource. Every geometry starts with its type, so a pointer to one can be read as any other's header.
using System;
using System.Runtime.InteropServices;

public enum OGRwkbGeometryType
{
    wkbUnknown = 0, wkbPoint = 1, wkbLineString = 2, wkbPolygon = 3, wkbMultiPoint = 4, wkbMultiLineString = 5,
    wkbMultiPolygon = 6, wkbGeometryCollection = 7, wkbNone = 100, wkbLinearRing = 101
}

public enum OGRFieldType
{
    OFTInteger = 0, OFTIntegerList = 1, OFTReal = 2, OFTRealList = 3, OFTString = 4, OFTStringList = 5,
    OFTWideString = 6, OFTWideStringList = 7, OFTBinary = 8, OFTDate = 9, OFTTime = 10, OFTDateTime = 11
}

public partial struct OGRGeometry { public OGRwkbGeometryType eType; }

public partial struct OGRPoint { public OGRwkbGeometryType eType; public double x, y, z; }

/// <summary>A line string; a linear ring (a polygon's boundary) has the same shape.</summary>
public unsafe partial struct OGRLineString { public OGRwkbGeometryType eType; public int nPointCount; public OGRPoint* paoPoints; }

public unsafe partial struct OGRLinearRing { public OGRwkbGeometryType eType; public int nPointCount; public OGRPoint* paoPoints; }

/// <summary>Ring 0 is the exterior, the others are holes.</summary>
public unsafe partial struct OGRPolygon { public OGRwkbGeometryType eType; public int nRingCount; public OGRLinearRing** papoRings; }

public unsafe partial struct OGRGeometryCollection { public OGRwkbGeometryType eType; public int nGeomCount; public OGRGeometry** papoGeoms; }

public unsafe partial struct OGRMultiPoint { public OGRGeometryCollection collection; }

public unsafe partial struct OGRMultiPolygon { public OGRGeometryCollection collection; }

public unsafe partial struct OGRFieldDefn { public sbyte* pszName; public OGRFieldType eType; }

/// <summary>v7 is the definition's (layer's) name.</summary>
public unsafe partial struct OGRFeatureDefn
{
    public sbyte* v7;
    public int nFieldCount;
    public OGRFieldDefn* papoFieldDefn;
    public OGRwkbGeometryType eGeomType;
}

public unsafe partial struct OGRField { public int IsSet; public int Integer; public double Real; public sbyte* String; }

public unsafe partial struct OGRFeature
{
    public OGRFeatureDefn* poDefn;
    public long nFID;
    public OGRField* pauFields;
    public OGRGeometry* geomVal;

    public static int GetFieldIndex(OGRFeatureDefn* defn, string name)
    {
        for (int i = 0; i < defn->nFieldCount; i++)
            if (new string(defn->papoFieldDefn[i].pszName) == name) return i;
        return -1;
    }

    /// <summary>Sets field iField from an int, a double or a string (a date as text); null unsets it.</summary>
    public static void SetField(OGRFeature* feature, int iField, object value)
    {
        OGRField* f = feature->pauFields + iField;
        Ogr.FreeString(f->String);
        *f = new OGRField();
        if (value == null) return;
        f->IsSet = 1;
        switch (feature->poDefn->papoFieldDefn[iField].eType)
        {
            case OGRFieldType.OFTInteger: f->Integer = Convert.ToInt32(value); break;
            case OGRFieldType.OFTReal: f->Real = Convert.ToDouble(value); break;
            default: f->String = Ogr.NewString(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture)); break;
        }
    }

    /// <summary>The feature takes the geometry; one it held before is freed.</summary>
    public static void SetGeometryDirectly(OGRFeature* feature, OGRGeometry* geometry)
    {
        Ogr.DestroyGeometry(feature->geomVal);
        feature->geomVal = geometry;
    }
}

public unsafe partial struct OGRLayer
{
    public OGRFeatureDefn* poDefn;
    public int nFeatureCount;
    public OGRFeature** papoFeatures;
    public int iNextFeature;

    public static void ResetReading(OGRLayer* layer) { layer->iNextFeature = 0; }

    /// <summary>Null past the last feature.</summary>
    public static OGRFeature* GetNextFeature(OGRLayer* layer)
    {
        return layer->iNextFeature < layer->nFeatureCount ? layer->papoFeatures[layer->iNextFeature++] : null;
    }

    public static OGRFeature* GetFeature(OGRLayer* layer, long fid)
    {
        for (int i = 0; i < layer->nFeatureCount; i++)
            if (layer->papoFeatures[i]->nFID == fid) return layer->papoFeatures[i];
        return null;
    }

    public static void AddField(OGRLayer* layer, string name, OGRFieldType type)
    {
        OGRFeatureDefn* defn = layer->poDefn;
        defn->papoFieldDefn = (OGRFieldDefn*)Ogr.Grow(defn->papoFieldDefn, defn->nFieldCount, sizeof(OGRFieldDefn));
        defn->papoFieldDefn[defn->nFieldCount].pszName = Ogr.NewString(name);
        defn->papoFieldDefn[defn->nFieldCount++].eType = type;
    }

    /// <summary>A new feature at the layer's end, its id the next number from 0, all fields unset.</summary>
    public static OGRFeature* CreateFeature(OGRLayer* layer)
    {
        OGRFeature* feature = (OGRFeature*)Ogr.Alloc(sizeof(OGRFeature));
        feature->poDefn = layer->poDefn;
        feature->nFID = layer->nFeatureCount;
        feature->pauFields = (OGRField*)Ogr.Alloc(Math.Max(1, layer->poDefn->nFieldCount) * sizeof(OGRField));
        layer->papoFeatures = (OGRFeature**)Ogr.Grow(layer->papoFeatures, layer->nFeatureCount, sizeof(OGRFeature*));
        layer->papoFeatures[layer->nFeatureCount++] = feature;
        return feature;
    }
}

public unsafe partial struct OGRDataSource { public sbyte* pszName; public int nLayers; public OGRLayer** papoLayers; }

public static unsafe partial class OGRDataSourceMethods
{
    public static OGRDataSource* Create(string name)
    {
        OGRDataSource* ds = (OGRDataSource*)Ogr.Alloc(sizeof(OGRDataSource));
        ds->pszName = Ogr.NewString(name);
        return ds;
    }

    public static OGRLayer* CreateLayer(OGRDataSource* ds, string name, OGRwkbGeometryType geomType)
    {
        OGRLayer* layer = (OGRLayer*)Ogr.Alloc(sizeof(OGRLayer));
        layer->poDefn = (OGRFeatureDefn*)Ogr.Alloc(sizeof(OGRFeatureDefn));
        layer->poDefn->v7 = Ogr.NewString(name);
        layer->poDefn->eGeomType = geomType;
        ds->papoLayers = (OGRLayer**)Ogr.Grow(ds->papoLayers, ds->nLayers, sizeof(OGRLayer*));
        ds->papoLayers[ds->nLayers++] = layer;
        return layer;
    }

    /// <summary>Null when no layer has that name.</summary>
    public static OGRLayer* GetLayerByName(OGRDataSource* ds, string name)
    {
        for (int i = 0; i < ds->nLayers; i++)
            if (new string(ds->papoLayers[i]->poDefn->v7) == name) return ds->papoLayers[i];
        return null;
    }

    /// <summary>Frees the source with its layers, features, fields and geometries.</summary>
    public static void DestroyDataSource(OGRDataSource* ds)
    {
        for (int i = 0; i < ds->nLayers; i++)
        {
            OGRLayer* layer = ds->papoLayers[i];
            OGRFeatureDefn* defn = layer->poDefn;
            for (int j = 0; j < layer->nFeatureCount; j++)
            {
                OGRFeature* feature = layer->papoFeatures[j];
                for (int k = 0; k < defn->nFieldCount; k++) Ogr.FreeString(feature->pauFields[k].String);
                Ogr.DestroyGeometry(feature->geomVal);
                Ogr.Free(feature->pauFields);
                Ogr.Free(feature);
            }
            for (int k = 0; k < defn->nFieldCount; k++) Ogr.FreeString(defn->papoFieldDefn[k].pszName);
            Ogr.Free(defn->papoFieldDefn);
            Ogr.FreeString(defn->v7);
            Ogr.Free(defn);
            Ogr.Free(layer->papoFeatures);
            Ogr.Free(layer);
        }
        Ogr.Free(ds->papoLayers);
        Ogr.FreeString(ds->pszName);
        Ogr.Free(ds);
    }
}

/// <summary>The engine's geometry makers and its native memory.</summary>
public static unsafe partial class Ogr
{
    public static OGRPoint* NewPoint(double x, double y, double z)
    {
        OGRPoint* p = (OGRPoint*)Alloc(sizeof(OGRPoint));
        p->eType = OGRwkbGeometryType.wkbPoint;
        p->x = x; p->y = y; p->z = z;
        return p;
    }

    /// <summary>xyz holds x, y, z of each point in turn; type is wkbLineString or wkbLinearRing.</summary>
    public static OGRLineString* NewLineString(OGRwkbGeometryType type, params double[] xyz)
    {
        OGRLineString* ls = (OGRLineString*)Alloc(sizeof(OGRLineString));
        ls->eType = type;
        ls->nPointCount = xyz.Length / 3;
        ls->paoPoints = (OGRPoint*)Alloc(Math.Max(1, ls->nPointCount) * sizeof(OGRPoint));
        for (int i = 0; i < ls->nPointCount; i++)
        {
            ls->paoPoints[i].eType = OGRwkbGeometryType.wkbPoint;
            ls->paoPoints[i].x = xyz[3 * i]; ls->paoPoints[i].y = xyz[3 * i + 1]; ls->paoPoints[i].z = xyz[3 * i + 2];
        }
        return ls;
    }

    public static OGRPolygon* NewPolygon(params IntPtr[] rings)
    {
        OGRPolygon* poly = (OGRPolygon*)Alloc(sizeof(OGRPolygon));
        poly->eType = OGRwkbGeometryType.wkbPolygon;
        poly->nRingCount = rings.Length;
        poly->papoRings = (OGRLinearRing**)Alloc(Math.Max(1, rings.Length) * sizeof(IntPtr));
        for (int i = 0; i < rings.Length; i++) poly->papoRings[i] = (OGRLinearRing*)rings[i];
        return poly;
    }

    public static OGRGeometryCollection* NewCollection(OGRwkbGeometryType type, params IntPtr[] members)
    {
        OGRGeometryCollection* c = (OGRGeometryCollection*)Alloc(sizeof(OGRGeometryCollection));
        c->eType = type;
        c->nGeomCount = members.Length;
        c->papoGeoms = (OGRGeometry**)Alloc(Math.Max(1, members.Length) * sizeof(IntPtr));
        for (int i = 0; i < members.Length; i++) c->papoGeoms[i] = (OGRGeometry*)members[i];
        return c;
    }

    /// <summary>Frees a geometry with all it holds; null is let pass.</summary>
    public static void DestroyGeometry(OGRGeometry* g)
    {
        if (g == null) return;
        switch (g->eType)
        {
            case OGRwkbGeometryType.wkbLineString:
            case OGRwkbGeometryType.wkbLinearRing:
                Free(((OGRLineString*)g)->paoPoints); break;
            case OGRwkbGeometryType.wkbPolygon:
                OGRPolygon* poly = (OGRPolygon*)g;
                for (int i = 0; i < poly->nRingCount; i++) DestroyGeometry((OGRGeometry*)poly->papoRings[i]);
                Free(poly->papoRings); break;
            case OGRwkbGeometryType.wkbMultiPoint:
            case OGRwkbGeometryType.wkbMultiLineString:
            case OGRwkbGeometryType.wkbMultiPolygon:
            case OGRwkbGeometryType.wkbGeometryCollection:
                OGRGeometryCollection* c = (OGRGeometryCollection*)g;
                for (int i = 0; i < c->nGeomCount; i++) DestroyGeometry(c->papoGeoms[i]);
                Free(c->papoGeoms); break;
        }
        Free(g);
    }

    internal static void* Alloc(int size)
    {
        IntPtr p = Marshal.AllocHGlobal(size);
        for (int i = 0; i < size; i++) ((byte*)p)[i] = 0;
        return (void*)p;
    }

    internal static void* Grow(void* old, int count, int itemSize)
    {
        byte* p = (byte*)Alloc((count + 1) * itemSize);
        for (int i = 0; i < count * itemSize; i++) p[i] = ((byte*)old)[i];
        Free(old);
        return p;
    }

    internal static void Free(void* p) { if (p != null) Marshal.FreeHGlobal((IntPtr)p); }

    internal static sbyte* NewString(string s) { return (sbyte*)Marshal.StringToHGlobalAnsi(s); }

    internal static void FreeString(sbyte* s) { Free(s); }
}
