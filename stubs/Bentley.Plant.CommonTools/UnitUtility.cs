// Stands in for the plant host's unit conversions (Bentley.Plant.CommonTools.UnitUtility) that the plant modeller API
// (012) reads and writes EC property values through. Lengths are held in millimetres, angles in radians; the stand-in
// design files have one unit of resolution a millimetre, and spec, display and length units are millimetres. A getter
// leaves the value alone and answers false when the instance has no such property or it is null.
using System;
using Bentley.ECObjects.Instance;

namespace Bentley.Plant.CommonTools
{
    public static partial class UnitUtility
    {
        public static double GetActiveUorsPerMM() { return 1.0; }

        static bool Get(IECInstance instance, string propName, ref double value, double factor)
        {
            IECPropertyValue v = null == instance ? null : instance.FindPropertyValue(propName, false, false, false);
            if (null == v || v.IsNull)
                return false;
            value = Convert.ToDouble(v.NativeValue) * factor;
            return true;
        }

        static bool Set(IECInstance instance, string propName, double value)
        {
            IECPropertyValue v = null == instance ? null : instance.FindPropertyValue(propName, false, false, false);
            if (null == v)
                return false;
            v.DoubleValue = value;
            return true;
        }

        public static bool GetDoubleValueInMM(IECInstance instance, string propName, ref double value) { return Get(instance, propName, ref value, 1.0); }
        public static bool GetDoubleValueInUors(IECInstance instance, string propName, ref double value) { return Get(instance, propName, ref value, GetActiveUorsPerMM()); }
        public static bool GetDoubleValueInSQUors(IECInstance instance, string propName, ref double value) { return Get(instance, propName, ref value, GetActiveUorsPerMM() * GetActiveUorsPerMM()); }
        public static bool GetDoubleValueInSpecUnits(IECInstance instance, string propName, ref double value) { return Get(instance, propName, ref value, 1.0); }
        public static bool GetDoubleValueInSpecLengthUnits(IECInstance instance, string propName, ref double value) { return Get(instance, propName, ref value, 1.0); }
        public static bool GetDoubleValueInDisplayUnits(IECInstance instance, string propName, ref double value) { return Get(instance, propName, ref value, 1.0); }
        public static bool GetDoubleValueInRadians(IECInstance instance, string propName, ref double value) { return Get(instance, propName, ref value, 1.0); }
        public static bool GetDoubleValueInDegrees(IECInstance instance, string propName, ref double value) { return Get(instance, propName, ref value, 180.0 / Math.PI); }
        public static bool GetUnitlessDoubleValue(IECInstance instance, string propName, ref double value) { return Get(instance, propName, ref value, 1.0); }

        public static bool SetDoubleValueFromMM(ref IECInstance instance, string propName, double value) { return Set(instance, propName, value); }
        public static bool SetDoubleValueFromUors(ref IECInstance instance, string propName, double value) { return Set(instance, propName, value / GetActiveUorsPerMM()); }
        public static bool SetDoubleValueFromSQUors(ref IECInstance instance, string propName, double value) { return Set(instance, propName, value / (GetActiveUorsPerMM() * GetActiveUorsPerMM())); }
        public static bool SetDoubleValueFromSpecUnits(ref IECInstance instance, string propName, double value) { return Set(instance, propName, value); }
        public static bool SetDoubleValueFromSpecLengthUnits(ref IECInstance instance, string propName, double value) { return Set(instance, propName, value); }
        public static bool SetDoubleValueFromDisplayUnits(ref IECInstance instance, string propName, double value) { return Set(instance, propName, value); }
        public static bool SetDoubleValueFromDisplayUnits(IECInstance instance, string propName, double value) { return Set(instance, propName, value); }
        public static bool SetDoubleValueFromRadian(ref IECInstance instance, string propName, double value) { return Set(instance, propName, value); }
        public static bool SetDoubleValueFromDegree(ref IECInstance instance, string propName, double value) { return Set(instance, propName, value * Math.PI / 180.0); }
        public static bool SetUnitlessDoubleValue(ref IECInstance instance, string propName, double value) { return Set(instance, propName, value); }
    }
}
