// The auto-fitting helper functions of the plant modeller API's native half (not shipped), written from their
// callers in AutoFittingManager: property reads and writes on instances ("insert_" reads a value, "set_" writes
// one), the discipline of a discipline name, whether an end is premium (its component carries a specification),
// and the symbolic line number filter of a fitting query.
using System;
using System.Collections;
using Bentley.Building.Mechanical.Components;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.OpenPlant.Modeler.Api
    {
    internal static partial class AutoFittingHelperFunctions
        {
        static IECPropertyValue Value (IECInstance instance, string propertyName)
            {
            IECPropertyValue v = null == instance ? null : instance.FindPropertyValue (propertyName, false, false, false);
            return null == v || v.IsNull ? null : v;
            }

        internal static double insert_dVal (IECInstance instance, string propertyName)
            {
            IECPropertyValue v = Value (instance, propertyName);
            return null == v ? 0.0 : Convert.ToDouble (v.NativeValue);
            }

        /// <summary>An angle property's value (degrees, as stored).</summary>
        internal static double insert_angle (IECInstance instance, string propertyName) { return insert_dVal (instance, propertyName); }

        internal static string insert_szVal (IECInstance instance, string propertyName)
            {
            IECPropertyValue v = Value (instance, propertyName);
            return null == v ? "" : v.StringValue;
            }

        internal static void set_iVal (IECInstance instance, string propertyName, int value) { Set (instance, propertyName, value); }
        internal static void set_szVal (IECInstance instance, string propertyName, string value) { Set (instance, propertyName, value); }

        static void Set (IECInstance instance, string propertyName, object value)
            {
            IECPropertyValue v = null == instance ? null : instance.FindPropertyValue (propertyName, true, false, false);
            if (null != v)
                v.NativeValue = value;
            }

        internal static BMdDiscipline GetDisciplineFromString (string discipline)
            {
            BMdDiscipline d;
            return Enum.TryParse (discipline, true, out d) ? d : BMdDiscipline.BMdDiscipline_Unknown;
            }

        /// <summary>An end is premium when its component carries a specification.</summary>
        internal static bool IsPremium (AutoFittingInfo info)
            {
            return null != info && null != info.Object && !string.IsNullOrEmpty (insert_szVal (info.Object.Instance, "SPECIFICATION"));
            }

        /// <summary>The where-clause entries that keep a fitting query to the class's symbolic line number, when it has one.</summary>
        internal static Hashtable GetFitting_SymbolicLineNumberFilter (IECClass ecClass)
            {
            Hashtable filter = new Hashtable ();
            if (null != ecClass && null != ecClass["SYMBOLIC_LINE_NUMBER"])
                filter["SYMBOLIC_LINE_NUMBER"] = "";
            return filter;
            }

        /// <summary>The fitting instance with its angle set to the inserted angle (a copy of the catalogue instance); null when it has no angle.</summary>
        internal static IECInstance GetAngleAdjustedInstance (IECInstance instance, string className, double ruleAngle, double insertedAngle)
            {
            if (null == instance || null == instance.FindPropertyValue ("ANGLE", false, false, false))
                return null;
            IECInstance copy = instance.ClassDefinition.CreateInstance ();
            foreach (IECPropertyValue v in instance)
                if (null != v && !v.IsNull && !v.IsReadOnly)
                    copy[v.Property.Name].NativeValue = v.NativeValue;
            copy["ANGLE"].DoubleValue = insertedAngle;
            return copy;
            }
        }
    }
