/*
 * Reads typed values out of an ECObjects instance by property name, returning null instead of
 * failing when the property is missing or holds a null value. Scalar readers check the value once
 * and then take DoubleValue, IntValue, StringValue or a cast of NativeValue. Every single-geometry
 * reader goes through ReadGeometryProperty, passes the native geometry and a PropertyGeometryType
 * to IsmGeometryHelper.ToIsmGeometry, and casts the result to the matching Ism type. Array readers
 * copy an EC array or a geometry group into a new List, and ReadNeverNullPoint2DArrayProperty
 * wraps the point-array chain so callers get an empty list instead of null. The class keeps no
 * state, so calls can come in any order.
 */
using Bentley.ECObjects.Instance;
using System;
using System.Collections.Generic;
using ECNET = Bentley.ECObjects.Instance;


namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// ecProperty에서 ISMDB 타입을 읽을 수 있는 Helper함수들 모음
    /// </summary>
    public static class IsmEcPropertyHelper
    {
        /// <summary>
        /// double 값을 읽어옵니다.
        /// </summary>
        public static Nullable<double> ReadDoubleProperty(IECInstance ecInstance, string propertyName)
        {
            // Looking up by name can give no value object at all, so both that case and an
            // explicit EC null are checked before any value is read.
            IECPropertyValue ecPropertyValue = ecInstance[propertyName];

            // A missing or null property becomes a null Nullable<double>, so callers can tell "not
            // set" apart from 0.0.
            if (ecPropertyValue == null || ecPropertyValue.IsNull)
                return null;
            else
                return ecPropertyValue.DoubleValue;
        }

        /// <summary>
        /// int 값을 읽어옵니다.
        /// </summary>
        public static Nullable<int> ReadIntProperty(IECInstance ecInstance, string propertyName)
        {
            // Same null handling as the double reader; a stored value is read through IntValue.
            IECPropertyValue ecPropertyValue = ecInstance[propertyName];

            if (ecPropertyValue == null || ecPropertyValue.IsNull)
                return null;
            else
                return ecPropertyValue.IntValue;
        }

        /// <summary>
        /// bool 값을 읽어옵니다.
        /// </summary>
        public static Nullable<bool> ReadBoolProperty(IECInstance ecInstance, string propertyName)
        {
            // The bool comes from casting NativeValue rather than from a typed accessor, so a
            // stored value that is not a boxed bool throws InvalidCastException here.
            IECPropertyValue ecPropertyValue = ecInstance[propertyName];

            if (ecPropertyValue == null || ecPropertyValue.IsNull)
                return null;
            else
                return (bool)ecPropertyValue.NativeValue;
        }

        /// <summary>
        /// string 값을 읽어옵니다.
        /// </summary>
        public static string ReadStringProperty(IECInstance ecInstance, string propertyName)
        {
            // A string result is already nullable, so missing, EC null and a real value all share
            // one return type.
            IECPropertyValue ecPropertyValue = ecInstance[propertyName];

            if (ecPropertyValue == null || ecPropertyValue.IsNull)
                return null;
            else
                return ecPropertyValue.StringValue;
        }

        /// <summary>
        /// double 값 배열을 읽어옵니다.
        /// </summary>
        public static List<double> ReadDoubleArrayProperty(IECInstance ecInstance, string propertyName)
        {
            // The property value is cast to IECArrayValue straight away, so a property that exists
            // but is not an array throws InvalidCastException; a missing property stays null and
            // falls to the else branch.
            IECArrayValue ecArrayValue = (IECArrayValue)ecInstance[propertyName];

            if (ecArrayValue != null && (!ecArrayValue.IsNull))
            {
                int count = ecArrayValue.Count;

                // An array with no elements returns null, not an empty list, so callers see the
                // same result for empty, null and missing arrays.
                if (count == 0) return null;

                // Capacity is sized to the full element count even though null elements are
                // dropped below.
                List<double> doubleList = new List<double>(count);

                for (int i = 0; i < count; i++)
                {
                    // Null elements are skipped, so the result can be shorter than Count and later
                    // values shift down; for example [1.5, null, 2.0] comes back as [1.5, 2.0].
                    IECPropertyValue element = ecArrayValue[i];

                    // Do not add a null value
                    if (element != null && !element.IsNull)
                        doubleList.Add(element.DoubleValue);
                }

                // Returned even when every element was null, which gives an empty list here,
                // unlike the count == 0 case above.
                return doubleList;
            }
            else
                return null;
        }

        /// <summary>
        /// Geometry 값을 읽어옵니다.
        /// </summary>
        public static Geometry.Common.IGeometry ReadGeometryProperty(IECInstance ecInstance, string propertyName)
        {
            // Shared by every single-geometry reader below, so a change to its null handling
            // applies to all of them.
            IECPropertyValue ecPropertyValue = ecInstance[propertyName];

            if (ecPropertyValue == null || ecPropertyValue.IsNull)
                return null;
            else
                return (Geometry.Common.IGeometry)ecPropertyValue.NativeValue;
        }

        /// <summary>
        /// 2D Point 값을 읽어옵니다.
        /// </summary>
        public static IsmPoint2D ReadPoint2DProperty(IECInstance ecInstance, string propertyName)
        {
            // A null from the shared reader is returned before conversion, so ToIsmGeometry is
            // only called with a geometry object.
            Geometry.Common.IGeometry geometry = ReadGeometryProperty(ecInstance, propertyName);

            if (geometry == null)
                return null;
            else
                return (IsmPoint2D)IsmGeometryHelper.ToIsmGeometry(geometry, PropertyGeometryType.Point2D);
        }

        /// <summary>
        /// 3D Point 값을 읽어옵니다.
        /// </summary>
        public static IsmPoint3D ReadPoint3DProperty(IECInstance ecInstance, string propertyName)
        {
            Geometry.Common.IGeometry geometry = ReadGeometryProperty(ecInstance, propertyName);

            if (geometry == null)
                return null;
            else
                return (IsmPoint3D)IsmGeometryHelper.ToIsmGeometry(geometry, PropertyGeometryType.Point3D);
        }

        /// <summary>
        /// 2D Curve 값을 읽어옵니다.
        /// </summary>
        public static IsmCurve2D ReadCurve2DProperty(IECInstance ecInstance, string propertyName)
        {
            Geometry.Common.IGeometry geometry = ReadGeometryProperty(ecInstance, propertyName);

            if (geometry == null)
                return null;
            else
                return (IsmCurve2D)IsmGeometryHelper.ToIsmGeometry(geometry, PropertyGeometryType.Curve2D);
        }

        /// <summary>
        /// 3D Curve 값을 읽어옵니다.
        /// </summary>
        public static IsmCurve3D ReadCurve3DProperty(IECInstance ecInstance, string propertyName)
        {
            Geometry.Common.IGeometry geometry = ReadGeometryProperty(ecInstance, propertyName);

            if (geometry == null)
                return null;
            else
                return (IsmCurve3D)IsmGeometryHelper.ToIsmGeometry(geometry, PropertyGeometryType.Curve3D);
        }

        /// <summary>
        /// 3D Surface 값을 읽어옵니다.
        /// </summary>
        public static IsmTrimmedSurface3D ReadSurface3DProperty(IECInstance ecInstance, string propertyName)
        {
            Geometry.Common.IGeometry geometry = ReadGeometryProperty(ecInstance, propertyName);

            if (geometry == null)
                return null;
            else
                return (IsmTrimmedSurface3D)IsmGeometryHelper.ToIsmGeometry(geometry, PropertyGeometryType.Surface3D);
        }

        /// <summary>
        /// 3D Space 값을 읽어옵니다.
        /// </summary>
        public static IsmSpace3D ReadSpace3DProperty(IECInstance ecInstance, string propertyName)
        {
            Geometry.Common.IGeometry geometry = ReadGeometryProperty(ecInstance, propertyName);

            if (geometry == null)
                return null;
            else
                return (IsmSpace3D)IsmGeometryHelper.ToIsmGeometry(geometry, PropertyGeometryType.Space3D);
        }

        /// <summary>
        /// 3D Volume 값을 읽어옵니다.
        /// </summary>
        public static IsmVolume3D ReadVolume3DProperty(IECInstance ecInstance, string propertyName)
        {
            Geometry.Common.IGeometry geometry = ReadGeometryProperty(ecInstance, propertyName);

            if (geometry == null)
                return null;
            else
                return (IsmVolume3D)IsmGeometryHelper.ToIsmGeometry(geometry, PropertyGeometryType.Volume3D);
        }

        /// <summary>
        /// Geometry 값 배열을 읽어옵니다.
        /// </summary>
        public static List<Bentley.Geometry.Common.IGeometry> ReadGeometryArrayProperty(IECInstance ecInstance, string propertyName)
        {
            // Unlike ReadDoubleArrayProperty, this reads a plain property value whose NativeValue
            // holds one geometry group rather than an EC array.
            IECPropertyValue ecValue = ecInstance[propertyName];

            if (ecValue == null || ecValue.IsNull)
                return null;


            // The whole array is stored as a single IGroup, and its Members() are the individual
            // geometries; a native value that is not an IGroup throws InvalidCastException.
            Bentley.Geometry.Common.IGroup allGroups = (Bentley.Geometry.Common.IGroup)ecValue.NativeValue;
            List<Bentley.Geometry.Common.IGeometry> geometryList = new List<Bentley.Geometry.Common.IGeometry>();
            // The members are copied in order into a new list, so an empty group gives an empty
            // list instead of null.
            foreach (var Geometry in allGroups.Members())
            {
                geometryList.Add(Geometry);
            }
            return geometryList;
        }

        /// <summary>
        /// 2D Point 값 배열을 읽어옵니다.
        /// </summary>
        public static List<IsmPoint2D> ReadPoint2DArrayProperty(IECInstance ecInstance, string propertyName)
        {
            // Null here means the property was missing or EC null; an empty group arrives as an
            // empty list and is converted to an empty point list.
            List<Bentley.Geometry.Common.IGeometry> geometryList = ReadGeometryArrayProperty(ecInstance, propertyName);

            if (geometryList == null)
                return null;

            List<IsmPoint2D> pointList = new List<IsmPoint2D>(geometryList.Count);

            foreach (Bentley.Geometry.Common.IGeometry geometry in geometryList)
            {
                // Each member is converted one by one and cast, so a member that does not convert
                // to IsmPoint2D throws and the rest of the list is lost.
                pointList.Add((IsmPoint2D)IsmGeometryHelper.ToIsmGeometry(geometry, PropertyGeometryType.Point2D));
            }

            return pointList;
        }

        /// <summary>
        /// 2D Point 값 배열을 읽습니다. 반환값은 null 이 아닙니다.
        /// </summary>
        public static List<IsmPoint2D> ReadNeverNullPoint2DArrayProperty(IECInstance ecInstance, string propertyName)
        {
            // Only the null result of the point-array read is replaced; the list it returns,
            // including any contents, is passed through as is.
            List<IsmPoint2D> pointList = ReadPoint2DArrayProperty(ecInstance, propertyName);

            // 반환하는 이 값은 NULL 값이 저장되지 않음
            if (pointList == null)
                pointList = new List<IsmPoint2D>();

            // Never null, so callers can enumerate it directly; a missing property and an empty
            // group both give an empty list.
            return pointList;
        }

    }
}
