/*
 * Converts native EC values into plain .NET objects and maps a managed EC type to a PrimitiveType
 * by comparing the CLR type it reports against a fixed set of types.
 */
using System;

using Bentley.StandardCpp;
using Bentley.DgnPlatformNET;

namespace Bentley.DgnPlatformNET.DgnEC
    {
    /// <summary> An internal helper class to convert ECValues to "plain" .NET objects. </summary> 
    internal sealed partial class ECHelper
        {
        /// <summary>
        /// The private constructor keeps the class from being instantiated, so its members are only
        /// reached statically.
        /// </summary>
        private ECHelper ()
            {
            }

        internal static unsafe Object ConvertECValueToObject (ECN.ECValue* v)
            {
            // Forwards to the two-argument overload, passing false as the second argument.
            return ConvertECValueToObject (v, false);
            }

        internal static ECObjects.Instance.PrimitiveType GetPrimitiveType (ECObjects.Schema.IECType type)
            {
            ECObjects.Schema.IECPrimitiveType prim = type as ECObjects.Schema.IECPrimitiveType;
            if (null != prim)
                {
                // Each branch compares the type's NativeCLRType with one CLR type, so System.Int32
                // gives Integer. The ECGeometryType test runs only when none of the CLR types
                // match.
                if (typeof (System.Int32) == prim.NativeCLRType)
                    return ECObjects.Instance.PrimitiveType.Integer;
                else if (typeof (String) == prim.NativeCLRType)
					return ECObjects.Instance.PrimitiveType.String;
                else if (typeof (Double) == prim.NativeCLRType)
					return ECObjects.Instance.PrimitiveType.Double;
                else if (typeof (GeometryNET.DPoint3d) == prim.NativeCLRType)
					return ECObjects.Instance.PrimitiveType.Point3D;
                else if (typeof (GeometryNET.DPoint2d) == prim.NativeCLRType)
					return ECObjects.Instance.PrimitiveType.Point2D;
                else if (typeof (Int64) == prim.NativeCLRType)
					return ECObjects.Instance.PrimitiveType.Long;
                else if (typeof (Boolean) == prim.NativeCLRType)
					return ECObjects.Instance.PrimitiveType.Boolean;
                else if (typeof (DateTime) == prim.NativeCLRType)
					return ECObjects.Instance.PrimitiveType.DateTime;
                else if (typeof (Byte[]) == prim.NativeCLRType)
					return ECObjects.Instance.PrimitiveType.Binary;
                else if (type is ECObjects.Schema.ECGeometryType)
					return ECObjects.Instance.PrimitiveType.IGeometry;
                }

            // Reached for any type that is not an IECPrimitiveType and for a primitive type that
            // no branch matched.
            return ECObjects.Instance.PrimitiveType.Unknown;
            }
        }   // class ECHelper
    }
