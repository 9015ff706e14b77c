using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance; 
using Bentley.ECObjects.Standards;
using Bentley.ECObjects.Units;
using Bentley.Units.Core;
using Bentley.ECObjects.XML;
using Bentley.Exceptions;
using Bentley.Geometry;
using System.Globalization;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// Provides access to IECInstance's 
    /// </summary>
    public class ECAdhocProperties : IECAdhocProperties
        {
        #region private members
        /// <summary>
        /// Type codes stored in the container's type field; they must stay stable because
        /// GetKnownTypeForCode and GetCodeForKnownType map them both ways.
        /// </summary>
        private const int STRING_TYPE_CODE = 0;
        private const int INTEGER_TYPE_CODE = 1;
        private const int LONG_TYPE_CODE = 2;
        private const int DOUBLE_TYPE_CODE = 3;
        private const int DATE_TYPE_CODE = 4;
        private const int BOOL_TYPE_CODE = 5;
        private const int BINARY_TYPE_CODE = 6;
        private const int POINT2D_TYPE_CODE = 7;
        private const int POINT3D_TYPE_CODE = 8;

        private IECInstance m_instance;
        private AdhocPropertyContainerDefinition m_adhocDefinition;
        private IECArrayValue m_adhocContainer;
        private IDictionary<string, ECAdhocValue> m_cache;
        #endregion

        /// <summary>
        /// Keeps the name cache in step when the container array is emptied outside this class;
        /// only a drop to zero clears it, and other count changes leave cached entries alone.
        /// </summary>
        void instance_ECArrayCountChanged(object sender, ECArrayCountChangedEventArgs args)
            {
            if (args.Array == this.AdhocContainer)
                {
                if (args.Array.Count == 0)
                    {
                    this.m_cache.Clear();
                    }
                }
            }

        #region static methods
        /// <summary>
        /// Unknown codes fall back to the string type, so a record with an unrecognised code reads
        /// as a string and does not fail.
        /// </summary>
        internal static IECType GetKnownTypeForCode(int code)
            {
            IECType type = ECObjects.StringType;
            switch (code)
                {
                case INTEGER_TYPE_CODE:
                    type = ECObjects.IntegerType;
                    break;
                case LONG_TYPE_CODE:
                    type = ECObjects.LongType;
                    break;
                case DOUBLE_TYPE_CODE:
                    type = ECObjects.DoubleType;
                    break;
                case DATE_TYPE_CODE:
                    type = ECObjects.DateTimeType;
                    break;
                case BOOL_TYPE_CODE:
                    type = ECObjects.BooleanType;
                    break;
                case BINARY_TYPE_CODE:
                    type = ECObjects.BinaryType;
                    break;
                case POINT2D_TYPE_CODE:
                    type = ECObjects.Point2dType;
                    break;
                case POINT3D_TYPE_CODE:
                    type = ECObjects.PointType;
                    break;
                }
            return type;
            }
        /// <summary>
        /// Any type not listed here, including a null type, is stored as the string code 0.
        /// </summary>
        internal static int GetCodeForKnownType(IECType type)
            {
            int code = STRING_TYPE_CODE;
            if (ECObjects.IntegerType == type)
                code = INTEGER_TYPE_CODE;
            else if (ECObjects.LongType == type)
                code = LONG_TYPE_CODE;
            else if (ECObjects.DoubleType == type)
                code = DOUBLE_TYPE_CODE;
            else if (ECObjects.DateTimeType == type)
                code = DATE_TYPE_CODE;
            else if (ECObjects.BooleanType == type)
                code = BOOL_TYPE_CODE;
            else if (ECObjects.BinaryType == type)
                code = BINARY_TYPE_CODE;
            else if (ECObjects.Point2dType == type)
                code = POINT2D_TYPE_CODE;
            else if (ECObjects.PointType == type)
                code = POINT3D_TYPE_CODE;
            return code;
            }
        #endregion
        /// <summary>
        /// Constructs a ECAdhocProperties object for the specified IECInstance and container
        /// </summary>
        /// <param name="instance">An IECInstance that supports adhoc properties</param>
        /// <param name="containerName">The name of the adhoc property container.</param>
        /// <remarks><para>
        /// Gets an ECAdhocProperties object that can be used to read and write adhoc properties
        /// to the specified IECInstance. The container name should be a property name in the IECInstance
        /// that is a custom ECStructArray which meets these conditions:
        /// </para>
        /// <para>
        /// 1) The struct array is a custom struct array
        /// 2) It's item type is an extendent of ICustomAttributeContainer
        /// 3) The extendent has the 'AdhocPropertyContainerDefinition' ECCustomAttribute configured to describe how properties are stored in the struct array.
        /// </para>
        /// <para>
        /// To check whether the instance supports adhoc properties easily use
        /// <see cref="O:AdhocPropertyHelper.SupportsAdhocProperties(IECInstance)"/> or <see cref="O:AdhocPropertyHelper.SupportsAdhocContainer(IECInstance,System.String)"/>
        /// </para></remarks>
        public ECAdhocProperties(IECInstance instance, string containerName)
            {
            m_instance = instance;
            m_adhocContainer = null;
            m_adhocDefinition = null;
            // Sorted by name, so enumeration goes through the cache in name order, not in
            // container order.
            m_cache = new SortedDictionary<string, ECAdhocValue>();

            // Arrays are created if missing (fourth flag true), so a declared but empty container
            // still yields an array value.
            m_adhocContainer = m_instance.FindPropertyValue(containerName, false, false, true) as IECArrayValue;
            if (m_adhocContainer != null)
                {
                IECArrayType arrayType = m_adhocContainer.Type as IECArrayType;
                // The element class of the struct array must carry the container definition;
                // without it, the name, value and type fields cannot be located.
                m_adhocDefinition = EncapsulatedECCustomAttribute<IExtensibleMetadata, AdhocPropertyContainerDefinition>.Get(arrayType.ElementType as IECClass);
                if (m_adhocDefinition == null)
                    {
                    throw ThrowingPolicy.Apply(new ArgumentException(
                        String.Format(System.Globalization.CultureInfo.InvariantCulture, ECObjects.GetLocalizedString("AdhocContainerNotConfigured"), containerName), "containerName"));
                    }
                }
            else
                {
                throw ThrowingPolicy.Apply(new ECObjectsException.PropertyNotFound(containerName));
                }

            // Subscribes to the instance, so the instance keeps this object alive for as long as
            // the instance itself lives.
            m_instance.ECArrayCountChanged += new ECArrayCountChangedHandler(instance_ECArrayCountChanged);
            }

        /// <summary>
        /// Gets the AdhocPropertyContainerDefinition that describes how properties are stored in the container
        /// </summary>
        public AdhocPropertyContainerDefinition AdhocDefinition
            {
            get { return m_adhocDefinition; }
            }

        /// <summary>
        /// Gets the IECArrayValue instance holding the adhoc properties
        /// </summary>
        public IECArrayValue AdhocContainer
            {
            get { return m_adhocContainer; }
            }


        /// <summary>
        /// Inserts an adhoc property into the container, without checking the container for matching names.
        /// </summary>
        /// <param name="name">Value name for the adhoc property</param>
        /// <param name="displayLabel">Display label of the adhoc property (Optional)</param>
        /// <param name="value">String representation of the property value - can be left blank if the property should be empty (Optional)</param>
        /// <param name="type">What type the property should be defined as</param>
        /// <param name="unit">Optional unit declaration the property should have</param>
        private void Insert(string name, string displayLabel, string value, IECPrimitiveType type, Unit unit)
            {
            if (name == null)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("name"));
                }
            if (type == null)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("type"));
                }
            if (this.AdhocContainer != null)
                {
                // Drops an existing entry with the same name first, so a name never occupies two
                // records.
                if (m_cache.ContainsKey(name))
                    Remove(name);

                IECStructValue structValue = this.AdhocContainer.Add() as IECStructValue;
                // The name field is always written; the display label and value are written only
                // when given, so a null value leaves the field unset.
                IECPropertyValue tmp = structValue[this.AdhocDefinition.NameProperty];
                tmp.StringValue = name;
                if (displayLabel != null)
                    {
                    tmp = structValue[this.AdhocDefinition.DisplayLabelProperty];
                    tmp.StringValue = displayLabel;
                    }
                if (value != null)
                    {
                    tmp = structValue[this.AdhocDefinition.ValueProperty];
                    tmp.StringValue = value;
                    }
                tmp = structValue[this.AdhocDefinition.TypeProperty];
                // The type and unit fields are optional in a container definition, so a missing
                // field is skipped rather than dereferenced.
                if (tmp != null)
                    {
                    tmp.IntValue = GetCodeForKnownType(type);
                    }
                if (unit != null)
                    {
                    tmp = structValue[this.AdhocDefinition.UnitProperty];
                    if (tmp != null)
                        {
                        tmp.StringValue = unit.Name;
                        }
                    }
                }
            }

        /// <summary>
        /// Adds the Adhoc Value or sets the properties on an existing one.
        /// </summary>
        /// <param name="name">Value name for the adhoc property</param>
        /// <param name="displayLabel">Display label of the adhoc property (Optional)</param>
        /// <param name="value">String representation of the property value - can be left blank if the property should be empty (Optional)</param>
        /// <param name="type">What type the property should be defined as</param>
        /// <param name="unit">Optional unit declaration the property should have</param>
        private void AddWithStringValue(string name, string displayLabel, string value, IECPrimitiveType type, Unit unit)
            {
            if (name == null)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("name"));
                }
            if (type == null)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("type"));
                }
            bool newItem = true;
            // An existing entry with the same type is updated in place, keeping its position,
            // label and unit; with a different type it is removed and inserted again at the end.
            IECPropertyValue existingValue = GetValue(name);

            if (existingValue != null)
                {
                if (type == existingValue.Property.Type)
                    {
                    if (value != null)
                        {
                        existingValue.StringValue = value;
                        }
                    else
                        {
                        // A null value clears the stored value rather than writing an empty
                        // string.
                        existingValue.SetToNull();
                        }
                    newItem = false;
                    }
                else
                    {
                    Remove(name);
                    }
                }

            if (newItem)
                Insert(name, displayLabel, value, type, unit);
            }
        /// <summary>
        /// Adds the Adhoc Value as String with no unit specification.
        /// </summary>
        /// <param name="name">Value name for the adhoc property</param>
        /// <param name="displayLabel">Display label of the adhoc property (Optional)</param>
        /// <param name="value">String representation of the property value</param>
        public virtual void Add(string name, string displayLabel, string value)
            {
            if (name == null)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("name"));
                }
            if (value == null)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("value"));
                }
            AddWithStringValue(name, displayLabel, value, ECObjects.StringType, null);
            }

        /// <summary>
        /// Adds the Adhoc Value with the type and unit specification.
        /// </summary>
        /// <param name="name">Value name for the adhoc property</param>
        /// <param name="displayLabel">Display label of the adhoc property (Optional)</param>
        /// <param name="value">String representation of the property value - can be left blank if the property should be empty (Optional)</param>
        /// <param name="type">What type the property should be defined as</param>
        /// <param name="unit">Optional unit declaration the property should have</param>
        public virtual void Add(string name, string displayLabel, string value, IECPrimitiveType type, Unit unit)
            {
            if (name == null)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("name"));
                }
            if (type == null)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("type"));
                }
            AddWithStringValue(name, displayLabel, value, type, unit);
            }

        /// <summary>
        /// Adds the Adhoc Value with the type and unit specification as an integer.
        /// </summary>
        /// <param name="name">Value name for the adhoc property</param>
        /// <param name="displayLabel">Display label of the adhoc property (Optional)</param>
        /// <param name="value">int value of the property</param>
        /// <param name="unit">Optional unit declaration the property should have</param>
        public virtual void Add(string name, string displayLabel, int value, Unit unit)
            {
            if (name == null)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("name"));
                }
            // Invariant culture keeps stored text independent of the user's locale, so it parses
            // back the same everywhere, e.g. -1234 becomes "-1234".
            AddWithStringValue(name, displayLabel, value.ToString("d", NumberFormatInfo.InvariantInfo), ECObjects.IntegerType, unit);
            }

        /// <summary>
        /// Adds the Adhoc Value with the type and unit specification as a long.
        /// </summary>
        /// <param name="name">Value name for the adhoc property</param>
        /// <param name="displayLabel">Display label of the adhoc property (Optional)</param>
        /// <param name="value">long value of the property</param>
        /// <param name="unit">Optional unit declaration the property should have</param>
        public virtual void Add(string name, string displayLabel, long value, Unit unit)
            {
            if (name == null)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("name"));
                }
            AddWithStringValue(name, displayLabel, value.ToString("d", NumberFormatInfo.InvariantInfo), ECObjects.LongType, unit);
            }

        /// <summary>
        /// Adds the Adhoc Value with the type and unit specification as a double.
        /// </summary>
        /// <param name="name">Value name for the adhoc property</param>
        /// <param name="displayLabel">Display label of the adhoc property (Optional)</param>
        /// <param name="value">double value of the property</param>
        /// <param name="unit">Optional unit declaration the property should have</param>
        public virtual void Add(string name, string displayLabel, double value, Unit unit)
            {
            if (name == null)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("name"));
                }
            // The "g" format writes 0.1 as "0.1" with no group separators; some values may lose
            // precision in the round trip.
            AddWithStringValue(name, displayLabel, value.ToString("g", NumberFormatInfo.InvariantInfo), ECObjects.DoubleType, unit);
            }

        /// <summary>
        /// Adds the Adhoc Value with the type and unit specification as a bool.
        /// </summary>
        /// <param name="name">Value name for the adhoc property</param>
        /// <param name="displayLabel">Display label of the adhoc property (Optional)</param>
        /// <param name="value">bool value of the property</param>
        public virtual void Add(string name, string displayLabel, bool value)
            {
            if (name == null)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("name"));
                }
            AddWithStringValue(name, displayLabel, value.ToString(NumberFormatInfo.InvariantInfo), ECObjects.BooleanType, null);
            }

        /// <summary>
        /// Adds the Adhoc Value with the type and unit specification as a DateTime.
        /// </summary>
        /// <param name="name">Value name for the adhoc property</param>
        /// <param name="displayLabel">Display label of the adhoc property (Optional)</param>
        /// <param name="value">DateTime value of the property</param>
        public virtual void Add(string name, string displayLabel, DateTime value)
            {
            if (name == null)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("name"));
                }
            // Stored as a tick count, e.g. 0001-01-02 00:00 becomes "864000000000"; the DateTime
            // kind is not kept.
            AddWithStringValue(name, displayLabel, string.Format(CultureInfo.InvariantCulture, "{0:g}", value.Ticks), ECObjects.DateTimeType, null);
            }

        /// <summary>
        /// Adds the Adhoc Value as a Base64 string with the type and unit specification as a binary array.
        /// </summary>
        /// <param name="name">Value name for the adhoc property</param>
        /// <param name="displayLabel">Display label of the adhoc property (Optional)</param>
        /// <param name="value">binary value of the property as an array of bytes</param>
        public virtual void Add(string name, string displayLabel, byte[] value)
            {
            if (name == null)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("name"));
                }
            // Convert.ToBase64String throws ArgumentNullException on a null array.
            AddWithStringValue(name, displayLabel, Convert.ToBase64String(value), ECObjects.BinaryType, null);
            }

        /// <summary>
        /// Adds the Adhoc Value with the type and unit specification as a Point2D.
        /// </summary>
        /// <param name="name">Value name for the adhoc property</param>
        /// <param name="displayLabel">Display label of the adhoc property (Optional)</param>
        /// <param name="value">Point2D value of the property</param>
        public virtual void Add(string name, string displayLabel, DPoint2d value)
            {
            if (name == null)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("name"));
                }
            AddWithStringValue(name, displayLabel, ECObjects.Point2dToString(value), ECObjects.Point2dType, null);
            }

        /// <summary>
        /// Adds the Adhoc Value with the type and unit specification as a Point3D.
        /// </summary>
        /// <param name="name">Value name for the adhoc property</param>
        /// <param name="displayLabel">Display label of the adhoc property (Optional)</param>
        /// <param name="value">Point3D value of the property</param>
        public virtual void Add(string name, string displayLabel, DPoint3d value)
            {
            if (name == null)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("name"));
                }
            AddWithStringValue(name, displayLabel, ECObjects.PointToString(value), ECObjects.PointType, null);
            }

        /// <summary>
        /// Removes the property with the specified name if it exists in the instance.
        /// </summary>
        /// <param name="name">name of the property to remove</param>
        public virtual void Remove(string name)
            {
            if (name == null)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("name"));
                }

            if (this.AdhocContainer != null)
                {
                // The cache entry is removed before the record, so a later lookup scans the
                // container again.
                m_cache.Remove(name);

                for (int i = 0; i < AdhocContainer.Count; i++)
                    {
                    IECStructValue structValue = this.AdhocContainer[i] as IECStructValue;
                    if (structValue != null)
                        {
                        IECPropertyValue pv = structValue[this.AdhocDefinition.NameProperty];
                        if (name == pv.StringValue)
                            {
                            AdhocContainer.RemoveAt(i);
                            // Only the first record with a matching name is removed.
                            break;
                            }
                        }
                    }
                }
            }

        /// <summary>
        /// Removes all adhoc properties from the instance
        /// </summary>
        public virtual void Clear()
            {
            if (this.AdhocContainer != null)
                {
                m_cache.Clear();
                AdhocContainer.Clear();
                }
            }

        /// <summary>
        /// Gets the adhoc property as a string
        /// </summary>
        /// <param name="name">The name of the adhoc property</param>
        /// <returns>A string value or null if the property is not found</returns>
        public virtual string GetAsString(string name)
            {
            if (name == null)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("name"));
                }

            string value = null;

            IECPropertyValue valueRecord = GetValue(name);
            if (valueRecord != null)
                {
                value = valueRecord.StringValue;
                }
            return value;
            }

        /// <summary>
        /// Gets the adhoc property as an IECPropertyValue
        /// </summary>
        /// <param name="name">The name of the adhoc property</param>
        /// <returns>An IECPropertyValue value or null if the property is not found</returns>
        public virtual IECPropertyValue GetValue(string name)
            {
            return GetAdhocValue(name);
            }

        /// <summary>
        /// Retrieves a adhoc property by name
        /// </summary>
        /// <param name="name">Value name for the adhoc property - Required</param>
        /// <returns>IECPropertyValue, or null if the property was not found</returns>
        private ECAdhocValue GetAdhocValue(string name)
            {
            if (name == null)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("name"));
                }

            ECAdhocValue value = null;
            if (this.AdhocContainer != null)
                {
                // The cache also holds null for names already looked up and not found, so a miss
                // is remembered until Remove, Clear or the array emptying resets it.
                if (m_cache.ContainsKey(name))
                    {
                    value = m_cache[name];
                    }
                else
                    {
                    // Foreach casts each element to IECStructValue, so a non-struct element throws
                    // here, whereas Remove skips such elements.
                    foreach (IECStructValue structValue in AdhocContainer)
                        {
                        IECPropertyValue valueName = structValue[this.AdhocDefinition.NameProperty];
                        if (name == valueName.StringValue)
                            {
                            value = new ECAdhocValue(m_instance, m_adhocDefinition, structValue);
                            break;
                            }
                        }
                    m_cache.Add(name, value);
                    }
            }
            return value;
            }
        #region IEnumerable<IAdhocValue> Members

        /// <summary>
        /// Gets an enumerator for iterating through the adhoc container on the ECInstance
        /// </summary>
        /// <returns>An IEnumerator of IECAdhocValue items</returns>
        public virtual IEnumerator<IECPropertyValue> GetEnumerator()
            {
            if (this.AdhocContainer != null)
                {
                foreach (IECStructValue structValue in AdhocContainer)
                    {
                    IECPropertyValue name = structValue[AdhocDefinition.NameProperty];
                    // Fills the cache with every record, so the enumerator yields cached entries,
                    // skipping any remembered null misses, sorted by name.
                    if (!m_cache.ContainsKey(name.StringValue))
                        {
                        m_cache.Add(name.StringValue, new ECAdhocValue(m_instance, AdhocDefinition, structValue));
                        }
                    }
                }
            return m_cache.Values.Where(v => v != null).GetEnumerator();
            }

        #endregion

        System.Collections.IEnumerator IEnumerable.GetEnumerator()
            {
            return this.GetEnumerator();
            }
        }
    }
