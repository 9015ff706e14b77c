/// <summary>
/// Formats a name and up to three numbers as a one-line XML-like element appended to a
/// StringBuilder, and tests whether geometry objects are particular region or curve kinds. The type
/// tests are independent of each other and of the formatter; each returns false for null and
/// marshals its result as a single byte.
/// </summary>
internal class Module1 {
    /// <summary>
    /// Both pointers must point to null-terminated 8-bit strings, which the string constructor
    /// reads using the system default code page. For spaces "  ", name "Pt" and values 1, 2.5,
    /// double.MaxValue, the builder gets "  &lt;Pt&gt;1,2.5&lt;/Pt&gt;" plus a newline.
    /// </summary>
    internal static unsafe void AppendValueElement(System.Text.StringBuilder builder, sbyte* startSpaces, sbyte* name, double value1, double value2, double value3) {
        string str = new string(startSpaces);
        string str2 = new string(name);
        // Values are formatted with the invariant culture, so the decimal point never clashes with
        // the "," separator.
        builder.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}<{1}>{2}", str, str2, value1));
        if (value2 != double.MaxValue) {
            builder.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, ",{0}", value2));
        }
        // double.MaxValue marks a value to omit, and value3 is checked separately from value2, so
        // 1, MaxValue, 3 yields "1,3".
        if (value3 != double.MaxValue) {
            builder.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, ",{0}", value3));
        }
        builder.Append(string.Format("</{0}>\n", str2));
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsRegion(Bentley.Structural.Ism.ApiImp.IIsmRegion r)
    {
        return r is Bentley.Structural.Ism.GeometryUtils.Region;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsLineSegment(Bentley.Geometry.Common.ICurve r)
    {
        return r is Bentley.Geometry.Common.ILineSegment;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsLineString(Bentley.Geometry.Common.ICurve r)
    {
        return r is Bentley.Geometry.Common.ILineString;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsCircularArc(Bentley.Geometry.Common.ICurve r)
    {
        return r is Bentley.Geometry.Common.ICircularArc;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsEllipticArc(Bentley.Geometry.Common.ICurve r)
    {
        return r is Bentley.Geometry.Common.IEllipticArc;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsCurveChain(Bentley.Geometry.Common.ICurve r)
    {
        return r is Bentley.Geometry.Common.ICurveChain;
    }
}
