/*
 * Wraps one PreviousName custom-attribute instance from the standard custom-attributes schema and
 * exposes its OldName, SchemaFullNameKey, Date and IsNewInThisVersion values as typed properties.
 * The constructor checks the instance's class against the cached PreviousName class and keeps the
 * instance as the backing store. Each accessor then resolves its property value through
 * GetProperty and a per-property field, and reads with a typed fallback when nothing is stored.
 * AreEqual compares two wrappers by those four values and treats two nulls as equal.
 */
using System;
using Bentley.Exceptions;
using Bentley.ECObjects.Schema;
using BI = Bentley.ECObjects.Instance;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Standards;
using System.Globalization;

namespace Bentley.ECObjects.Transformation
    {
    /// <summary>
    /// Uses StandardSchemas.Bentley_Standard_CustomAttributes to mark a class/property with a past name, the schema full name key
    /// and date at which that name was used, and whether the element is new in this version.
    /// </summary>
    public class PreviousName : ECInstanceBackedObject
        {
        /// <summary>
        /// Resolved once, when the type is initialized, by indexing the standard custom-attributes
        /// schema with the class name. The explicit cast fails at that point if the entry is not an
        /// IECClass, and the constructor check, ECClass and ECClassName all depend on this value.
        /// </summary>
        private static IECClass s_previousNameAttribute = (IECClass)StandardSchemas.Bentley_Standard_CustomAttributes ["PreviousName"];

        /// <summary>
        /// Each field starts null and is passed by reference to GetProperty together with its
        /// property name, one field per wrapped property.
        /// </summary>
        private IECPropertyValue m_oldNameProp;
        private IECPropertyValue m_schemaFullNameKeyProp;
        private IECPropertyValue m_dateProp;
        private IECPropertyValue m_isNewInThisVersionProp;

        internal static IECClass ECClass
            {
            get
                {
                return s_previousNameAttribute;
                }
            }
        internal static string ECClassName
            {
            get
                {
                return s_previousNameAttribute.Name;
                }
            }

        /// <summary>
        /// Creates the little instrument from the Bentley_Standard_CustomAttributes Schema.
        /// </summary>
        public PreviousName (IECNamedValueContainer previousNameEntry)
            {
            if (null == previousNameEntry)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("previousNameEntry"));
            // Rejects an instance of any other class, because the accessors below read properties
            // by the names this class defines.
            if (!ECClassHelper.AreEqual (s_previousNameAttribute, previousNameEntry.ClassDefinition))
                {
                throw ThrowingPolicy.Apply (new ProgrammerException (string.Format (CultureInfo.CurrentCulture, "Expected the class '{0}' but got '{1}'",
                s_previousNameAttribute.Name,
                previousNameEntry.ClassDefinition.Name)));
                }
            m_backingInstance = previousNameEntry;
            }

        /// <summary>
        /// The past name of the element, or null if none is set.
        /// </summary>
        public string OldName
            {
            get
                {
                return ECInstanceHelper.GetPropertyStringValue (GetProperty (ref m_oldNameProp, "OldName"), null);
                }
            set
                {
                GetProperty (ref m_oldNameProp, "OldName").StringValue = value;
                }
            }

        /// <summary>
        /// The full name key of the schema in which the past name was used, or null if none is set.
        /// </summary>
        public string SchemaFullNameKey
            {
            get
                {
                return ECInstanceHelper.GetPropertyStringValue (GetProperty (ref m_schemaFullNameKeyProp, "SchemaFullNameKey"), null);
                }
            set
                {
                GetProperty (ref m_schemaFullNameKeyProp, "SchemaFullNameKey").StringValue = value;
                }
            }

        public DateTime Date
            {
            get
                {
                // When no date is stored, the getter falls back to DateTime.MinValue, so AreEqual
                // treats an unset date and an explicit MinValue as the same.
                return ECInstanceHelper.GetPropertyDateTimeValue (GetProperty (ref m_dateProp, "Date"), DateTime.MinValue);
                }
            set
                {
                GetProperty (ref m_dateProp, "Date").NativeValue = value;
                }
            }

        public bool IsNewInThisVersion
            {
            get
                {
                return ECInstanceHelper.GetPropertyBoolValue (GetProperty (ref m_isNewInThisVersionProp, "IsNewInThisVersion"), false);
                }
            set
                {
                GetProperty (ref m_isNewInThisVersionProp, "IsNewInThisVersion").NativeValue = value;
                }
            }

        public static bool AreEqual (PreviousName nameA, PreviousName nameB)
            {
            if (null == nameA && null == nameB)
                {
                return true;
                }
            if (null == nameA || null == nameB)
                {
                return false;
                }
            // The boolean check comes first, and any difference returns false at once. The method
            // returns true only when all four values match.
            if (nameA.IsNewInThisVersion != nameB.IsNewInThisVersion)
                {
                return false;
                }
            if (nameA.Date != nameB.Date)
                {
                return false;
                }
            // The C# == operator on strings compares content ordinally and treats two nulls as
            // equal, so two entries whose keys are both unset match.
            if (nameA.SchemaFullNameKey != nameB.SchemaFullNameKey)
                {
                return false;
                }
            if (nameA.OldName != nameB.OldName)
                {
                return false;
                }

            return true;
            }
        }
    }
