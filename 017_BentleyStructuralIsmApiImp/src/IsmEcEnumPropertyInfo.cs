/*
 * Maps a .NET enum onto an EC property that stores the enum's integer value, and exposes Nullable
 * of the enum type at the API. Reads turn the stored int back into the enum with Enum.ToObject,
 * and writes unbox the enum to an int. User strings use enum names through ToString and
 * Enum.Parse. A null value clears the property, and IsValidValue accepts only nonzero values that
 * are defined members.
 */
using Bentley.Structural.PropertyCatalog;

using System;
using System.Diagnostics.CodeAnalysis;
using Bentley.Geometry.Common;
using Bentley.GeometryNET;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;


namespace Bentley.Structural.Ism.ApiImp {
    internal class IsmEcEnumPropertyInfo : IsmEcPropertyInfo {

        private readonly Type m_enumType;

        public Type EnumType {
            get {
                return m_enumType;
                }
            }

        /// <summary>
        /// The enum type is wrapped as Nullable&lt;enumType&gt; so an unset property can be
        /// returned as null, as InternalForceGetProperty does.
        /// </summary>
        public IsmEcEnumPropertyInfo (string propertyName,
                                      Api firstApiSupported, 
                                      Api lastApiSupported, 
                                      IECClass ecClass, 
                                      Type enumType,
                                      PropertyEditability editability)
            : base (propertyName,
                    firstApiSupported, 
                    lastApiSupported, 
                    ecClass,
                    typeof (Nullable<>).MakeGenericType (enumType), // The value type "Nullable<enumType>"
                    editability,
                    null) {

            m_enumType = enumType;
            }

        protected override string InternalGetUserValueString (IECPropertyValue ecValue, int significantFigures) {

            if (ecValue.IsNull) {
                return IsmTranslation.PropertyNotSetString;
                }

            // An integer with no matching member still converts, and ToString then yields the
            // number rather than a name.
            int rawValue = (int) ecValue.NativeValue;
            object enumValue = Enum.ToObject (EnumType, rawValue);
            return enumValue.ToString ();
            }

        protected override void InternalSetUserValueString (IECInstance ecInstance, string userValue) {

            if (userValue.Equals ("") || userValue.Equals (IsmTranslation.PropertyNotSetString)) {
                ClearProperty (ecInstance);
                return;
                }

            // Enum.Parse accepts member names and numeric strings and throws ArgumentException for
            // text it cannot match, so a bad user string fails before SetProperty is reached.
            object parsedEnum = Enum.Parse (EnumType, userValue);
            SetProperty (ecInstance, parsedEnum);
        }

        protected override void InternalForceClearProperty (IECInstance ecInstance) {
            base.InternalForceClearProperty (ecInstance);
            return;
            }

        public override bool IsPropertyDefined (IECInstance ecInstance) {

            bool retVal = base.IsPropertyDefined (ecInstance);
            return retVal;
            }

        /// <summary>
        /// The base returns the stored int, or null when unset; only a non-null value is turned
        /// into an enum.
        /// </summary>
        protected override object InternalForceGetProperty (IECInstance ecInstance) {

            Nullable<int> rawValue = (Nullable<int>) base.InternalForceGetProperty (ecInstance);

            if (rawValue == null) {
                return null;
                }

            return Enum.ToObject (EnumType, rawValue);
            }

        protected override void InternalForceSetProperty (IECInstance ecInstance, object newValue) {

            if (newValue == null) {
                InternalForceClearProperty (ecInstance);
                return;
                }

            // We know newValue is an enumValue of type EnumType

            CheckLegalType (newValue);

            // The int value can legitimately be negative
            int raw = (int) newValue;

            // CheckLegalType has already vetted newValue, so the converted int is written without
            // a second type check.
            InternalForceSetPropertyDontCheckType (ecInstance, raw);
            return;
            }

        /// <summary>
        /// Zero is rejected outright, even if the enum defines a member for it. Any other value
        /// must be a named member, so with members 1 and 2 only, the combined value 3 fails.
        /// </summary>
        protected override bool IsValidValue (object valueInEcUnits) {

            int rawValue = (int) valueInEcUnits;

            if (rawValue == 0) {
                return false;
                }

            return Enum.IsDefined (EnumType, valueInEcUnits);
            }

        public override void Debug_CheckConsistency (IECClass ecClass) {

            IECProperty prop = FindPropertyInClassOrBaseClass (PropertyName, ecClass);
            string ecTypeName = prop.Type.Name;
            }
        }
    }
