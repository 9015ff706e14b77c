/*
 * Lays out the bytes of each token in the binary instance format. A token opens with a TokenType
 * byte, and a token that carries data follows it with a value or count. That value's first byte is
 * either the whole value, when it is below 240, or a ValueType code naming which fixed-size
 * payload comes next. Count and CharContentValue overlay all their variants at offset 0, so one
 * buffer can be read as whichever variant that first byte selects. Fixed-size fields come first
 * and a variable Count comes last, so a token's used bytes are one run from its start.
 */
using System.Runtime.InteropServices;
using Bentley.Geometry;

namespace Bentley.ECObjects.XML
    {
    // The token layout of the binary instance format written by ECBinaryWriter and read by
    // ECBinaryReader. Every struct is packed to 1 byte, because the writer copies only the used
    // leading bytes of a token (type byte, type code and a variable-length count) to the stream.

    /// <summary>
    /// First byte of every token.
    /// </summary>
    internal enum TokenType : byte
        {
        /// <summary>
        /// These numbers are what the stream stores, so changing any of them makes existing binary
        /// data unreadable.
        /// </summary>
        StringTableCode             = 1,
        ContentElementCode          = 2,
        ContentElementWithAttrCode  = 3,
        AttributeStartCode          = 4,
        AttributeListEndCode        = 5,
        CharContentCode             = 6,
        CharContentRefCode          = 7,
        ElementEndCode              = 8,
        }

    /// <summary>
    /// Type code of a value. Bytes below 240 are small values (or small counts) that stand alone,
    /// which is why every code is 240 or more; 240..244 are also the count codes the reader knows.
    /// </summary>
    internal enum ValueType : byte
        {
        /// <summary>
        /// The order matters: the first five codes also serve as the codes of a Count, so they must
        /// keep their places and stay at 240 or more.
        /// </summary>
        BoolCode        = 240,
        ByteCode        = 241,
        Int16Code       = 242,
        Int32Code       = 243,
        Int64Code       = 244,
        DoubleCode      = 245,
        DateTimeCode    = 246,
        PointCode       = 247,
        Point2dCode     = 248,
        BinaryCode      = 249,
        String8Code     = 250,
        String16Code    = 251,
        StringRefCode   = 252,
        ArrayCode       = 253,
        StringArrayCode = 254,
        }

    /// <summary>
    /// Stream header: a signature and the format version.
    /// </summary>
    [StructLayout (LayoutKind.Sequential, Pack = 1)]
    internal struct Header
        {
        /// <summary>
        /// With Pack = 1 the header is 8 bytes: the signature and then the version.
        /// </summary>
        public uint signature;
        public int  version;

        /// <summary>
        /// Sets the signature, so headers differ only in their version.
        /// </summary>
        public Header (int version)
            {
            this.signature = 0x4E424345;    // "ECBN"
            this.version   = version;
            }
        }

    /// <summary>
    /// A value or count from 0 to 239, written as its own byte with no type code. For example, a
    /// count of 5 takes one byte instead of two.
    /// </summary>
    [StructLayout (LayoutKind.Sequential, Pack = 1)]
    internal struct SmallValue      { public byte value; }
    [StructLayout (LayoutKind.Sequential, Pack = 1)]
    internal struct ByteValue       { public ValueType typeCode; public byte value; }
    [StructLayout (LayoutKind.Sequential, Pack = 1)]
    internal struct Int16Value      { public ValueType typeCode; public short value; }
    [StructLayout (LayoutKind.Sequential, Pack = 1)]
    internal struct Int32Value      { public ValueType typeCode; public int value; }
    [StructLayout (LayoutKind.Sequential, Pack = 1)]
    internal struct Int64Value      { public ValueType typeCode; public long value; }
    [StructLayout (LayoutKind.Sequential, Pack = 1)]
    internal struct DoubleValue     { public ValueType typeCode; public double value; }
    /// <summary>
    /// Holds the moment as a 64-bit integer, the same shape as Int64Value, so only its type code
    /// tells the two apart.
    /// </summary>
    [StructLayout (LayoutKind.Sequential, Pack = 1)]
    internal struct DateTimeValue   { public ValueType typeCode; public long value; }
    [StructLayout (LayoutKind.Sequential, Pack = 1)]
    internal struct PointValue      { public ValueType typeCode; public DPoint3d value; }
    [StructLayout (LayoutKind.Sequential, Pack = 1)]
    internal struct Point2dValue    { public ValueType typeCode; public DPoint2d value; }

    /// <summary>
    /// A variable-length count: one byte below 240, else a type code and a byte, Int16 or Int32.
    /// </summary>
    [StructLayout (LayoutKind.Explicit, Pack = 1)]
    internal struct Count
        {
        /// <summary>
        /// The first byte decides which member is meant. A count of 1000 is too big for smallCount,
        /// so as int16Count it takes 3 bytes: code 242, then the short. The struct as a whole is 5
        /// bytes, the size of int32Count.
        /// </summary>
        [FieldOffset (0)] public SmallValue smallCount;
        [FieldOffset (0)] public ByteValue  byteCount;
        [FieldOffset (0)] public Int16Value int16Count;
        [FieldOffset (0)] public Int32Value int32Count;
        }

    /// <summary>
    /// Only the head of binary data: the type code and its byte count. The bytes themselves are not
    /// part of the struct.
    /// </summary>
    [StructLayout (LayoutKind.Sequential, Pack = 1)]
    internal struct BinaryValue     { public ValueType typeCode; public Count byteCount; }
    /// <summary>
    /// An array of three Int32 elements would start with 253, then 243, then the count 3 as a
    /// single small byte.
    /// </summary>
    [StructLayout (LayoutKind.Sequential, Pack = 1)]
    internal struct ArrayValue      { public ValueType typeCode; public ValueType elementTypeCode; public Count elementCount; }
    [StructLayout (LayoutKind.Sequential, Pack = 1)]
    internal struct String8Value    { public ValueType typeCode; public Count byteCount; }
    /// <summary>
    /// Same shape as String8Value; only the type code marks the string data as 16-bit.
    /// </summary>
    [StructLayout (LayoutKind.Sequential, Pack = 1)]
    internal struct String16Value   { public ValueType typeCode; public Count byteCount; }

    [StructLayout (LayoutKind.Explicit, Pack = 1)]
    internal struct CharContentValue
        {
        /// <summary>
        /// Every member starts at offset 0, so the byte after the token type picks the member to
        /// read.
        /// </summary>
        [FieldOffset (0)] public SmallValue    smallValue;
        [FieldOffset (0)] public ByteValue     byteValue;
        [FieldOffset (0)] public Int16Value    int16Value;
        [FieldOffset (0)] public Int32Value    int32Value;
        [FieldOffset (0)] public Int64Value    int64Value;
        [FieldOffset (0)] public DoubleValue   doubleValue;
        [FieldOffset (0)] public DateTimeValue dateTimeValue;
        [FieldOffset (0)] public PointValue    pointValue;
        [FieldOffset (0)] public Point2dValue  point2dValue;
        [FieldOffset (0)] public BinaryValue   binaryValue;
        [FieldOffset (0)] public ArrayValue    arrayValue;
        /// <summary>
        /// Shares ArrayValue's layout; it is told apart from arrayValue only by the StringArrayCode
        /// in its first byte.
        /// </summary>
        [FieldOffset (0)] public ArrayValue    stringArrayValue;
        }

    [StructLayout (LayoutKind.Sequential, Pack = 1)]
    internal struct CharContentToken                    { public TokenType type; public CharContentValue value; }
    /// <summary>
    /// stringIndex refers to a string already in the string table. Because it is a Count, any index
    /// below 240 costs one byte.
    /// </summary>
    [StructLayout (LayoutKind.Sequential, Pack = 1)]
    internal struct CharContentRefToken                 { public TokenType type; public Count stringIndex; }
    [StructLayout (LayoutKind.Sequential, Pack = 1)]
    internal struct ContentElementToken                 { public TokenType type; public Count stringTableIndex; }
    /// <summary>
    /// Same layout as ContentElementToken; only the type byte differs.
    /// </summary>
    [StructLayout (LayoutKind.Sequential, Pack = 1)]
    internal struct ContentElementWithAttributesToken   { public TokenType type; public Count stringTableIndex; }
    [StructLayout (LayoutKind.Sequential, Pack = 1)]
    internal struct AttributeStartToken                 { public TokenType type; public Count attrIndex; }
    /// <summary>
    /// A bare type byte with nothing after it, like ElementEndToken.
    /// </summary>
    [StructLayout (LayoutKind.Sequential, Pack = 1)]
    internal struct AttributeListEndToken               { public TokenType type; }
    [StructLayout (LayoutKind.Sequential, Pack = 1)]
    internal struct ElementEndToken                     { public TokenType type; }
    [StructLayout (LayoutKind.Sequential, Pack = 1)]
    internal struct StringTableToken                    { public TokenType type; public Count stringCount; }
    }
