// Bentley.Rules: the access strings that rules use to name classes ("Schema:Class" or "Class") and properties
// ("Schema:Class.Property", "Class.Property" or "Property"), resolved against the located schemas and cached.
using System;
using System.Collections.Generic;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.Rules
    {
    /// <summary>A resolved class access string: the class, or null when the string names none.</summary>
    public class ClassContainer
        {
        public ClassContainer (IECClass ecClass) { Class = ecClass; }
        public IECClass Class { get; private set; }
        }

    /// <summary>A resolved property access string: the class (null when the string names only a property) and the property name.</summary>
    public class PropertyContainer : ClassContainer
        {
        public PropertyContainer (IECClass ecClass, string propertyName) : base (ecClass) { PropertyName = propertyName; }
        public string PropertyName { get; private set; }
        }

    public class ClassAccessHelper
        {
        static readonly ClassAccessHelper s_current = new ClassAccessHelper ();
        readonly Dictionary<string, ClassContainer> m_cache = new Dictionary<string, ClassContainer> ();

        public static ClassAccessHelper Current { get { return s_current; } }

        /// <summary>The class that the access string names, in the given schema or the located one ("Schema:Class"); null when none.</summary>
        public ClassContainer GetOrCreateClassContainer (IECSchema schema, string classAccessString, object context)
            {
            if (string.IsNullOrEmpty (classAccessString))
                return null;
            string key = (null == schema ? "" : schema.FullName) + "|" + classAccessString;
            ClassContainer container;
            lock (m_cache)
                if (m_cache.TryGetValue (key, out container))
                    return container;
            IECClass ecClass = FindClass (schema, classAccessString, context);
            container = null == ecClass ? null : new ClassContainer (ecClass);
            lock (m_cache)
                m_cache[key] = container;
            return container;
            }

        internal static IECClass FindClass (IECSchema schema, string classAccessString, object context)
            {
            int colon = classAccessString.IndexOf (':');
            string className = colon < 0 ? classAccessString : classAccessString.Substring (colon + 1);
            if (colon >= 0)
                {
                string schemaName = classAccessString.Substring (0, colon);
                schema = ECObjects.ECObjects.LocateSchema (schemaName, 1, 0, SchemaMatchType.Latest, null, context) ?? schema;
                }
            return null == schema ? null : schema.GetClass (className);
            }
        }

    public class PropertyAccessHelper
        {
        static readonly PropertyAccessHelper s_current = new PropertyAccessHelper ();
        public static PropertyAccessHelper Current { get { return s_current; } }

        /// <summary>The class and property of the access string; the class is null for a bare property name.</summary>
        public PropertyContainer GetOrCreatePropertyContainer (IECSchema schema, string propertyAccessString, object context)
            {
            if (string.IsNullOrEmpty (propertyAccessString))
                return null;
            int dot = propertyAccessString.LastIndexOf ('.');
            if (dot < 0)
                return new PropertyContainer (null, propertyAccessString);
            IECClass ecClass = ClassAccessHelper.FindClass (schema, propertyAccessString.Substring (0, dot), context);
            return null == ecClass ? null : new PropertyContainer (ecClass, propertyAccessString.Substring (dot + 1));
            }
        }

    public static class PropertyValueHelper
        {
        public static IECPropertyValue GetPropertyValueFromInstance (IECInstance instance, PropertyContainer property)
            {
            if (null == instance || null == property)
                return null;
            return instance.GetPropertyValue (property.PropertyName);
            }

        public static IECPropertyValue GetPropertyValueFromInstance (object context, IECInstance instance, string propertyAccessString)
            {
            return GetPropertyValueFromInstance (instance, PropertyAccessHelper.Current.GetOrCreatePropertyContainer (null, propertyAccessString, context));
            }
        }
    }
