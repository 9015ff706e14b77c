/*
 * Stores a TimeSpan property in the EC instance as a decimal string of its tick count and converts
 * it back on read. Writes format Ticks as a plain integer string, reads parse it with
 * long.TryParse, and user strings use the TimeSpan text format in both directions. Bad stored text
 * is handled differently by each path: the user-string read reports an internal error, while
 * GetProperty logs it, clears the value and returns null.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Geometry.Common;
using Bentley.GeometryNET;
using Bentley.Structural.PropertyCatalog;

namespace Bentley.Structural.Ism.ApiImp {
    
    internal class IsmEcTimeSpanPropertyInfo : IsmEcPropertyInfo {

        public IsmEcTimeSpanPropertyInfo (string propertyName,
                                          Api firstApiSupported, 
                                          Api lastApiSupported, 
                                          IECClass ecClass,
                                          PropertyEditability editability)
            : base (propertyName,
                    firstApiSupported, 
                    lastApiSupported, 
                    ecClass,
                    typeof (TimeSpan),
                    editability,
                    null) {
        }

        protected override string InternalGetUserValueString (IECPropertyValue ecValue, int significantFigures) {

            if (ecValue.IsNull) {
                return IsmTranslation.PropertyNotSetString;
                }

            // The stored value is text; for one second the text is the tick count 10000000, which
            // becomes the TimeSpan 00:00:01.
            string rawString = (string) ecValue.NativeValue;
            long rawTicks;

            if (long.TryParse (rawString, out rawTicks)) {
                TimeSpan span = new TimeSpan (rawTicks);
                return span.ToString ();
                }

            IsmExceptionHelper.ThrowInternalError ("Invalid TimeSpan data \"" + rawString + "\"");

            return null;
            }

        protected override void InternalSetUserValueString (IECInstance ecInstance, string userValue) {

            if (userValue.Equals ("") || userValue.Equals (IsmTranslation.PropertyNotSetString)) {
                ClearProperty (ecInstance);
                return;
                }

            // TimeSpan.Parse reads text such as 1.02:03:04 and throws FormatException on text it
            // cannot read, before anything is set.
            TimeSpan theSpan = TimeSpan.Parse (userValue);
            SetProperty (ecInstance, theSpan);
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
        /// Returns null when the stored string is null, without logging.
        /// </summary>
        public override object GetProperty (IECInstance ecInstance) {

            string rawString = (string) base.GetProperty (ecInstance);

            if (rawString == null) {
                return null;
                }

            long rawTicks;

            if (long.TryParse (rawString, out rawTicks)) {
                return new TimeSpan (rawTicks);
                }

            string msg = String.Format ("Detected bad TimeSpan \"{0}\" in IsmObject \"{1}\" and property \"{2}\". Clearing that value",
                                        rawString, ecInstance ["Id"].StringValue, PropertyName);
            IsmLogger.error (msg);

            // Because the bad value is cleared, it is reported only once; later reads see an unset
            // property.
            ForceClearProperty (ecInstance);
            return null;
            }

        protected override void InternalForceSetProperty (IECInstance ecInstance, object newValue) {

            if (newValue == null) {
                InternalForceClearProperty (ecInstance);
                return;
                }

            // We know newValue is TimeSpan

            CheckLegalType (newValue);

            TimeSpan ts = (TimeSpan) newValue;

            // The g format of a long writes the plain integer, so ninety minutes is stored as
            // 54000000000.
            string rawString = String.Format ("{0:g}", ts.Ticks);

            InternalForceSetPropertyDontCheckType (ecInstance, rawString);
            return;
            }

        public override void Debug_CheckConsistency (IECClass ecClass) {

            IECProperty prop = FindPropertyInClassOrBaseClass (PropertyName, ecClass);
            string ecTypeName = prop.Type.Name;
            }
        }
    }
