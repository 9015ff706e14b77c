/*
 * Helpers used by the IFC import code to read EC instances that model IFC entities. They test
 * class membership, read EC property values as strings, integers, enum names, doubles, points and
 * vectors, and dump an instance to the trace. Each reader accepts a property value that may be
 * null or hold a null value, and returns the caller's default in that case, so callers can pass
 * instance["Name"] lookups straight in. GetIsmVector and GetVector build on GetUndimPoint.
 * GetGlobalID turns the stored GlobalId into Guid text when the conversion succeeds.
 */
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Geometry;
using Bentley.Structural.Ism.ApiImp;
using Bentley.Structural.Ism.SynchronizerSupport;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Bentley.Structural.Ism.IfcIO
{
    /// <summary>
    /// IFC specific stuff
    /// </summary>
    static class IfcSchema
    {
        //alias names of supported schemas:
        public const string IFC1x5 = "IFC1x5";
        public const string IFC2x = "IFC2x";
        public const string IFC2x2 = "IFC2x2";
        public const string IFC2x3 = "IFC2x3";
        public const string IFC2x4 = "IFC2x4";
        public const string IFC4 = "IFC4";

        public const string STRUCTURAL_FRAME = "structural_frame_schema";

        /// <summary>
        /// Checks if the instance is of the class with given name or is derived from the class
        /// </summary>
        /// <param name="ifcClass">Class name with version included, ex: IfcReinforcingBar.IFC2X3</param>
        public static bool isa(IECInstance instance, string ifcClass, bool assert2x3ClassName = true)
        {
            IECClass ifc = instance.ClassDefinition;

            // The class is looked up in the instance's own schema, so a name that schema lacks
            // gives false instead of throwing. Is also accepts subclasses, so "IfcCurve" matches
            // any curve subtype.
            IECClass cls = ifc.Schema.GetClass(ifcClass);
            if (cls == null)
            {
                return false;
            }

            return ifc.Is(cls);
        }

        public static string GetGlobalID(IECInstance instance)
        {
            String guidvalue = null;
            // A failure while reading is only traced, which leaves guidvalue null, so the method
            // returns null.
            try
            {
                IECPropertyValue val = instance.GetPropertyValue("GlobalId");
                if (val != null && !val.IsNull)
                {
                    guidvalue = val.StringValue;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
            if (guidvalue != null)
            {
                // When GuidFromString64 yields a value, the result is that Guid's standard
                // hyphenated text. Otherwise the raw GlobalId text is returned unchanged.
                Guid? guideval = Bentley.Structural.Ism.IfcIO.GuidIFC.GuidFromString64(guidvalue);
                if (guideval.HasValue)
                {
                    guidvalue = guideval.ToString();
                }
            }
            return guidvalue;
        }

        public static string GetString(IECPropertyValue val, string def = null)
        {
            if (val == null  ||  val.IsNull)
            {
                return def;
            }

            // A string value is checked for IsNull again before it is read. Any other kind of
            // value falls back to its own StringValue text.
            ECStringValue s = val as ECStringValue;
            if (s != null)
            {
                return s.IsNull ? def : s.StringValue;
            }
            return val.StringValue;

        }

        public static Int32? GetInt(IECPropertyValue val, Int32? def = null)
        {
            if (val == null || val.IsNull)
            {
                return def;
            }

            return val.IntValue;
        }

        /// <summary>
        /// Maps the integer in val to the DisplayString of the matching entry in the property's
        /// StandardValues ValueMap attribute. It first probes the entry at the index equal to the
        /// value, which matches when the map is ordered 0,1,2 and so on. If that entry's Value
        /// differs, or the index is out of range, it scans the whole list. For example, value 3
        /// stored at index 1 fails the probe and is found by the scan. Any failure, such as a null
        /// val or a missing attribute, returns def.
        /// </summary>
        public static string GetEnum(IECPropertyValue val, string def = "NULL_ENUM") //IFC2X3
        {
            string result;
            try
            {
                int value = val.IntValue;
                IECInstance std = val.Property.GetCustomAttributes("StandardValues");
                ECArrayValue list = std["ValueMap"] as ECArrayValue;
                try
                {
                    // Fast path. An exception here, such as an index past the end, is traced and
                    // the scan below still runs.
                    IECPropertyValue v = list[value];
                    IECStructValue v2 = v as IECStructValue;
                    int valloc = v2["Value"].IntValue;
                    if (valloc == value)
                    {
                        // this should be it
                        string name = v2["DisplayString"].StringValue;
                        return name;
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex);
                }

                foreach (IECPropertyValue v in list)
                {
                    IECStructValue v2 = v as IECStructValue;
                    int valloc = v2["Value"].IntValue;
                    if (valloc == value)
                    {
                        string name = v2["DisplayString"].StringValue;
                        return name;
                    }
                }
                result = def;
            }
            catch (Exception ex)
            {
                Trace.WriteLine("can not get standard value");
                Trace.WriteLine(ex);
                result = def;
            }

            return result;
        }

        public static double? GetUndimDouble(IECPropertyValue val, double? def = null)
        {
            if (val == null || val.IsNull)
            {
                return def;
            }

            return val.DoubleValue;
        }

        /// <summary>
        /// Accepts either a 3D or a 2D point value, and a 2D point is converted through the
        /// DPoint3d cast. A null val, any other kind of value, or a null value gives def.
        /// </summary>
        public static DPoint3d? GetUndimPoint(IECPropertyValue val, DPoint3d? def = null)
        {
            DPoint3d? p = null;
            ECDPoint3dValue p3 = val as ECDPoint3dValue;
            if (p3 != null && !val.IsNull)
            {
                p = p3.DPoint3dValue;
            }
            if (p == null)
            {
                ECDPoint2dValue p2 = val as ECDPoint2dValue;
                if (p2 != null && !p2.IsNull)
                {
                    p = (DPoint3d)p2.DPoint2dValue;
                }
            }
            if (p == null)
            {
                p = def;
            }
            return p;
        }

        public static IsmPoint3D GetIsmVector(IECPropertyValue val, IsmPoint3D def = null)
        {
            DPoint3d? p = GetUndimPoint(val);
            return p == null ? def : new IsmPoint3D(p.Value);
        }

        public static DVector3d? GetVector(IECPropertyValue val, DVector3d? def = null)
        {
            DPoint3d? p = GetUndimPoint(val);
            if (p != null)
            {
                // Copies the point's coordinates one by one, so the stored direction (1,0,0)
                // becomes the vector (1,0,0).
                DVector3d v = DVector3d.Zero;
                v.Init(p.Value.x, p.Value.y, p.Value.z);
                return v;
            }
            return def;
        }

        /// <summary>
        /// Because of Conditional("TRACE"), calls to this method are removed at compile time unless
        /// the caller is compiled with TRACE defined.
        /// </summary>
        [Conditional("TRACE")]
        public static void TraceInfo(IECInstance instance)
        {
            Trace.WriteLine("Intsance ID = " + instance.InstanceId);

            IECClass cls = instance.ClassDefinition;
            Trace.WriteLine("Class name " + cls.Name);
            if (cls.BaseClasses == null)
            {
                Trace.WriteLine("No base classes");
            }
            else
            {
                Trace.WriteLine("Base classes:");
                // The list grows while it is walked by index, so ancestors are visited
                // breadth-first: the direct bases first, then their bases as they are appended.
                List<IECClass> bases = new List<IECClass>();
                bases.AddRange(cls.BaseClasses);
                for (var i = 0; i < bases.Count; i++)
                {
                    IECClass b = bases[i];
                    Trace.WriteLine("   " + b.Name);
                    if (b.BaseClasses != null)
                    {
                        bases.AddRange(b.BaseClasses);
                    }
                }
            }
            Trace.WriteLine("Properties:");

            // Each property of the class is printed along with the value looked up by that name on
            // the instance.
            foreach (IECProperty p in cls)
            {
                Trace.Write("   Name " + p.Name);
                IECPropertyValue val = instance[p.Name];
                Trace.WriteLine(", value " + val.ToString());
            }

            Trace.WriteLine("Relations:");
            IEnumerable<IECRelationshipInstance> rels = instance.GetRelationshipInstances();
            foreach (IECRelationshipInstance r in rels)
            {
                Trace.Write("  name " + r.ClassDefinition.Name);
                Trace.Write("  source " + r.Source.ToString());
                Trace.Write("  target " + r.Target.ToString());
                Trace.WriteLine("");
            }
        }
    }
}
