// Stand-in for the native ICM import/export library's data structs (the Dex* value types and AEChars text) that
// 194_geometry (BentleyICMParser) walks through pointers. The native library is not shipped: these are plain
// value types holding the called members only; no native file is read or written here.
using System.Runtime.InteropServices;

namespace belleno_text
{
    /// <summary>The native library's text: a pointer to a zero-ended UTF-16 string.</summary>
    public unsafe partial struct AEChars
    {
        public char* m_text;
        public string toGCString() { return m_text == null ? null : new string(m_text); }
    }
}

namespace belleno.ie
{
    using belleno_text;

    public unsafe partial struct DexJobInfo { public fixed byte m_fields[32]; }
    public partial struct DexLayer { public int m_id; }
    public partial struct DexDrawDictionary { public int m_count; }
    public partial struct IDexAlignmentPart { public int m_kind; }
    public partial struct DexHorizontalAlignment { public IDexAlignmentPart m_part; }
    public partial struct DexVerticalAlignment { public IDexAlignmentPart m_part; }
    public unsafe partial struct DexAlignmentList
    {
        public int m_count;
        public void append(IDexAlignmentPart* part) { m_count++; }
    }
    public unsafe partial struct DexAlignment
    {
        public int m_parts;
        public void appendAlignmentPart(IDexAlignmentPart* part) { m_parts++; }
    }
    public unsafe partial struct DexDocument
    {
        public int m_alignments;
        public void addAlignment(DexAlignment* al) { m_alignments++; }
    }
    public unsafe partial struct DexData
    {
        public DexAlignmentList m_alignments;
        public DexDocument m_document;
        public DexAlignmentList* Alignments() { fixed (DexAlignmentList* p = &m_alignments) return p; }
        public DexDocument* Document() { fixed (DexDocument* p = &m_document) return p; }
    }
    public unsafe partial struct DexDataset
    {
        public int m_tinCount;
        public tps.ie.DexSurface* m_tins;
        public int TINCount() { return m_tinCount; }
        public tps.ie.DexSurface* GetTIN(int i) { return m_tins + i; }
    }
    public partial struct DexTextLabel
    {
        public AEChars m_text, m_font;
        public tps.ie.DexPosition3D m_origin;
        public double m_charX, m_charY, m_rotation;
        public uint m_insertion;
        public byte m_bold, m_italic, m_underline, m_box, m_opaque;
        public AEChars GetText() { return m_text; }
        public AEChars GetFont() { return m_font; }
        public tps.ie.DexPosition3D GetOrigin() { return m_origin; }
        public double GetCharXSize() { return m_charX; }
        public double GetCharYSize() { return m_charY; }
        public uint GetInsertionPoint() { return m_insertion; }
        public double GetRotationAngle() { return m_rotation; }
        public bool GetBoldFlag() { return m_bold != 0; }
        public bool GetItalicFlag() { return m_italic != 0; }
        public bool GetUnderlineFlag() { return m_underline != 0; }
        public bool GetShowAsBox() { return m_box != 0; }
        public bool GetOpacity() { return m_opaque != 0; }
    }
    public partial struct DexDrawPointProperties
    {
        public enum EMarkStyleType
        {
            EMarkStyleType_None, EMarkStyleType_Plus, EMarkStyleType_Ex, EMarkStyleType_Asterisk, EMarkStyleType_Circle,
            EMarkStyleType_Square, EMarkStyleType_Diamond, EMarkStyleType_TriangleAbove, EMarkStyleType_TriangleBelow,
            EMarkStyleType_V, EMarkStyleType_InvertedV, EMarkStyleType_Pentagon, EMarkStyleType_Hexagon,
            EMarkStyleType_Octagon, EMarkStyleType_Trapezoid, EMarkStyleType_Paralellogram
        }
        public EMarkStyleType m_style;
    }
    public partial struct DexDrawLineProperties
    {
        public enum EDashStyleType { EDashStyleType_Solid, EDashStyleType_Dash, EDashStyleType_Dot, EDashStyleType_DashDot, EDashStyleType_DashDotDot }
        public EDashStyleType m_style;
    }
    public partial struct DexDrawAreaProperties
    {
        public enum EFillStyleType { eFillStyle_None, eFillStyle_Solid, eFillStyle_Outlined, eFillStyle_Pattern, eFillStyle_Custom, eFillStyle_PatternReverse }
        public EFillStyleType m_style;
    }
}

namespace tps.ie
{
    public partial struct DexPosition2D { public double m_dX, m_dY; }
    public partial struct DexPosition3D { public double m_dX, m_dY, m_dZ; }
    public partial struct DexStation { public double m_dX, m_dY, m_dZ; }
    public partial struct DexTriangle
    {
        public enum EPositionNumber { First, Second, Third }
        public int m_first, m_second, m_third;
        public byte m_visible;
    }
    public unsafe partial struct DexSurface
    {
        public int m_triangles;
        public DexTriangle* m_triangleData;
        public int m_positionCount;
        public DexPosition3D* m_positions;
        public int TotalTriangles() { return m_triangles; }
    }
    public unsafe partial struct DexArea
    {
        public int m_stations;
        public DexStation* m_points;
        public int GetStations() { return m_stations; }
        public DexStation* GetStationDes(int i) { return m_points + i; }
    }
    public unsafe partial struct DexCurve
    {
        public enum ECurveDataType { CURVE_CVR, CURVE_FROMDIR, CURVE_CDV }
        public enum ECurvePositionType { CURVE_CENTER }
        public fixed double m_values[3];
        public byte m_turn;
        public DexPosition2D m_center;
    }
}

namespace boost
{
    /// <summary>The native library's handle table. The stand-in holds no native objects, so releasing frees nothing.</summary>
    public static class NativeMethods
    {
        public static void ReleaseHandle(uint index)
        {
        }
    }
}
