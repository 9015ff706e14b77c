using System;
using System.Globalization;

namespace Bentley.Geometry.Common
{
    /// <summary>
    /// Text content of the struct values in common-geometry XML (CGToXml writes it, XmlToCG reads
    /// it back): the numbers of the value in order (x,y or x,y,z; a transform as its three rows
    /// xx,xy,xz,xw then y.. then z..), comma separated, invariant culture with round-trip
    /// precision. TryParse accepts commas and/or white space between the numbers and needs exactly
    /// the count of the value; on failure the value is zero (identity for a transform).
    /// </summary>
    internal static class XmlFormatter
    {
        static string Join (params double[] values)
        {
            string[] text = new string[values.Length];
            for (int i = 0; i < values.Length; i++)
                text[i] = values[i].ToString ("R", CultureInfo.InvariantCulture);
            return string.Join (",", text);
        }

        public static string ContentStringOf (DPoint2d value) { return Join (value.x, value.y); }
        public static string ContentStringOf (DVector2d value) { return Join (value.x, value.y); }
        public static string ContentStringOf (DPoint3d value) { return Join (value.x, value.y, value.z); }
        public static string ContentStringOf (DVector3d value) { return Join (value.x, value.y, value.z); }
        public static string ContentStringOf (DTransform3d value)
        {
            DVector3d x = value.RowX, y = value.RowY, z = value.RowZ;
            DPoint3d t = value.Translation;
            return Join (x.x, x.y, x.z, t.x, y.x, y.y, y.z, t.y, z.x, z.y, z.z, t.z);
        }

        static bool TryParseNumbers (string text, int count, out double[] values)
        {
            values = new double[count];
            string[] parts = text.Split (new char[] { ',', ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length != count)
                return false;
            for (int i = 0; i < count; i++)
            {
                if (!double.TryParse (parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out values[i]))
                {
                    values = new double[count];
                    return false;
                }
            }
            return true;
        }

        public static bool TryParse (string text, ref DPoint2d value)
        {
            double[] v;
            bool ok = TryParseNumbers (text, 2, out v);
            value.x = v[0];
            value.y = v[1];
            return ok;
        }
        public static bool TryParse (string text, out DPoint3d value)
        {
            double[] v;
            bool ok = TryParseNumbers (text, 3, out v);
            value = new DPoint3d (v[0], v[1], v[2]);
            return ok;
        }
        public static bool TryParse (string text, out DVector3d value)
        {
            double[] v;
            bool ok = TryParseNumbers (text, 3, out v);
            value = new DVector3d (v[0], v[1], v[2]);
            return ok;
        }
        public static bool TryParse (string text, out DTransform3d value)
        {
            double[] v;
            value = DTransform3d.Identity;
            if (!TryParseNumbers (text, 12, out v))
                return false;
            value = new DTransform3d (v[0], v[1], v[2], v[3], v[4], v[5], v[6], v[7], v[8], v[9], v[10], v[11]);
            return true;
        }
    }
}
