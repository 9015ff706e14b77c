using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;

namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// Reads geometry back from the XML that each geometry class writes (ToXml), choosing the class
    /// by the element name, and writes and reads the user strings of geometry values: points as
    /// their comma-separated coordinates, other geometry as its XML.
    /// </summary>
    public static class IsmGeometryParser
    {
        /// <summary>Reads the geometry element the reader is on and moves past it.</summary>
        public static IsmGeometric ParseXml(XmlReader reader)
        {
            reader.MoveToContent();
            switch (reader.LocalName)
            {
                case "Point2D": return IsmPoint2D.New(reader);
                case "Point3D": return IsmPoint3D.New(reader);
                case "LineSegment2D": return IsmLineSegment2D.New(reader);
                case "LineSegment3D": return IsmLineSegment3D.New(reader);
                case "CircularArc2D": return IsmCircularArc2D.New(reader);
                case "CircularArc3D": return IsmCircularArc3D.New(reader);
                case "EllipticalArc2D": return IsmEllipticalArc2D.New(reader);
                case "EllipticalArc3D": return IsmEllipticalArc3D.New(reader);
                case "Polyline2D": return IsmPolyline2D.New(reader);
                case "Polyline3D": return IsmPolyline3D.New(reader);
                case "CurveChain2D": return IsmCurveChain2D.New(reader);
                case "CurveChain3D": return IsmCurveChain3D.New(reader);
                case "PerimeterSurface2D": return IsmPerimeterSurface2D.New(reader);
                case "MultiSurface2D": return IsmMultiSurface2D.New(reader);
                case "CoordinateSystem3D": return IsmCoordinateSystem3D.New(reader);
                case "IsmPlane3D": return IsmPlane3D.New(reader);
                case "CylinderSurface3D": return IsmCylinder3D.New(reader);
                case "EllipticalCylinderSurface3D": return IsmEllipticalCylinder3D.New(reader);
                case "TrimmedSurface3D": return IsmTrimmedSurface3D.New(reader);
                case "HalfPlaneSpace3D": return IsmHalfPlaneSpace3D.New(reader);
                case "SpaceDifference3D": return IsmSpaceDifference3D.New(reader);
                case "SpaceUnion3D": return IsmSpaceUnion3D.New(reader);
                case "SpaceIntersection3D": return IsmSpaceIntersection3D.New(reader);
                case "SolidExtrusion3D": return IsmSolidExtrusion3D.New(reader);
                case "VolumeExtrusion3D": return IsmVolumeExtrusion3D.New(reader);
                case "VolumeUnion3D": return IsmVolumeUnion3D.New(reader);
                case "VolumeDifference3D": return IsmVolumeDifference3D.New(reader);
                case "VolumeIntersection3D": return IsmVolumeIntersection3D.New(reader);
                case "GeometricList": return IsmGeometricList.New(reader);
            }
            throw new ArgumentException("Unknown geometry element \"" + reader.LocalName + "\".");
        }

        public static IsmGeometric ParseXml(string xml)
        {
            using (XmlReader reader = XmlReader.Create(new StringReader(xml), new XmlReaderSettings { IgnoreWhitespace = true }))
            {
                return ParseXml(reader);
            }
        }

        static T Parse<T>(string userValue) where T : IsmGeometric
        {
            IsmGeometric geometry = ParseXml(userValue);
            T result = geometry as T;
            if (result == null)
            {
                throw new ArgumentException("\"" + userValue + "\" is not a " + typeof(T).Name.Substring(3) + ".");
            }
            return result;
        }

        static double[] Coordinates(string userValue, int count)
        {
            string[] parts = userValue.Trim().TrimStart('(').TrimEnd(')').Split(',');
            if (parts.Length != count)
            {
                throw new FormatException("\"" + userValue + "\" does not hold " + count + " comma-separated coordinates.");
            }
            return parts.Select(p => double.Parse(p.Trim(), CultureInfo.InvariantCulture)).ToArray();
        }

        public static IsmPoint2D ParsePoint2D(string userValue)
        {
            if (userValue.TrimStart().StartsWith("<")) return Parse<IsmPoint2D>(userValue);
            double[] c = Coordinates(userValue, 2);
            return new IsmPoint2D(c[0], c[1]);
        }

        public static IsmPoint3D ParsePoint3D(string userValue)
        {
            if (userValue.TrimStart().StartsWith("<")) return Parse<IsmPoint3D>(userValue);
            double[] c = Coordinates(userValue, 3);
            return new IsmPoint3D(c[0], c[1], c[2]);
        }

        public static IsmCurve2D ParseCurve2D(string userValue) { return Parse<IsmCurve2D>(userValue); }
        public static IsmCurve3D ParseCurve3D(string userValue) { return Parse<IsmCurve3D>(userValue); }
        public static IsmShape2D ParseShape2D(string userValue) { return Parse<IsmShape2D>(userValue); }
        public static IsmTrimmedSurface3D ParseTrimmedSurface3D(string userValue) { return Parse<IsmTrimmedSurface3D>(userValue); }
        public static IsmSpace3D ParseSpace3DXml(string userValue) { return Parse<IsmSpace3D>(userValue); }
        public static IsmVolume3D ParseVolume3DXml(string userValue) { return Parse<IsmVolume3D>(userValue); }
        public static IsmGeometric3D ParseGeometric3DXml(string userValue) { return Parse<IsmGeometric3D>(userValue); }
        public static IsmGeometricList ParseGeometricListXml(string userValue) { return Parse<IsmGeometricList>(userValue); }

        static string Format(int significantFigures)
        {
            return "G" + Math.Max(1, Math.Min(16, significantFigures)).ToString(CultureInfo.InvariantCulture);
        }

        public static string ToUserString(double value, int significantFigures)
        {
            return value.ToString(Format(significantFigures), CultureInfo.InvariantCulture);
        }

        public static string ToUserString(IsmPoint2D point, int significantFigures)
        {
            return ToUserString(point.X, significantFigures) + "," + ToUserString(point.Y, significantFigures);
        }

        public static string ToUserString(IsmPoint3D point, int significantFigures)
        {
            return ToUserString(point.X, significantFigures) + "," + ToUserString(point.Y, significantFigures) + "," + ToUserString(point.Z, significantFigures);
        }

        /// <summary>Geometry other than points reads and writes as its XML.</summary>
        public static string ToUserString(IsmGeometric geometry, int significantFigures)
        {
            return geometry.ToXml(significantFigures);
        }
    }
}
