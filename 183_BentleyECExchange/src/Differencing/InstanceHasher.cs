using System;
using System.Text;
using System.IO;
using System.Globalization;
using System.Runtime.CompilerServices;

using Bentley.ECObjects;
using Bentley.ECObjects.UI;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.XML;
using System.Collections.Generic;
using Bentley.EC.Persistence;

namespace Bentley.ECExchange.Differencing
{
    /// <summary>
    /// This class can be used to calculate a hash of an ECInstance.
    /// </summary>
    /// <remarks>
    /// This class will generate a hash of an ECInstance based on a predefined
    /// set of rules defined in the class.
    /// 
    /// The hash algorithm is as follows:
    /// 
    /// A. All properties of the ECInstance that are not ignored are gathered into a prioritized list....
    ///
    /// 1. If the optional IgnoredProperties list contains a property, that property is ignored.
    /// 2. The standard date created, date modified and file size properties of file and folder classes are ignored.
    /// 
    /// The properties are ordered by their access string.
    /// 
    /// B. Next the properties are evaluated according to the following rules...
    /// 
    /// 1. If a PropertyHash EventHandler is registered, it is called.
    /// 2. If the called EventHandler did not hash the value of the property the property hashed as folowing:
    ///    A. Each non-null property is written in the following format ..
    ///       &lt;accessString&gt;&lt;propertyValue&gt;
    ///    B. StringProperty values are evaluated case sensitively unless the
    ///       'StringsCaseSensitive' property is set to false.
    ///    C. DoubleProperty values are rounded to 'DoublePrecision' digits when it is not negative.
    /// </remarks>
    public class InstanceHasher
    {
        #region Fields
        /// <summary>
        /// Flag indicating whether strings are compared case sensitively.
        /// </summary>
        private bool _caseSensitivity = true;

        /// <summary>
        /// Controls rounding of double precision floating point property values
        /// before being hashed.
        /// </summary>
        private int _doublePrecision = -1;

        /// <summary>
        /// List of property identifiers to not include when calculating the
        /// the hash.
        /// </summary>
        private PropertyIdentifierList _ignoredProperties = null;

        /// <summary>
        /// Event handler list.
        /// </summary>
        private EventHandler<PropertyHashEventArgs> _eventHandler;
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets the StringsCaseSensitive property.
        /// </summary>
        /// <value>The StringsCaseSensitive property.</value>
        public bool StringsCaseSensitive
        {
            get { return _caseSensitivity; }
            set { _caseSensitivity = value; }
        }

        /// <summary>
        /// Gets or sets the DoublePrecision property.
        /// </summary>
        /// <value>The DoublePrecision property.</value>
        public int DoublePrecision
        {
            get { return _doublePrecision; }
            set { _doublePrecision = value; }
        }

        /// <summary>
        /// Gets or sets the IgnoredProperties property.
        /// </summary>
        /// <value>The IgnoredProperties property.</value>
        public PropertyIdentifierList IgnoredProperties
        {
            get { return _ignoredProperties; }
            set { _ignoredProperties = value; }
        }

        #endregion

        #region Public Methods and Events

        /// <summary>
        /// Gets the hash value for the given instance based on the runtime properties of this instance.
        /// </summary>
        /// <param name="instance">The instance to get a hash value for.</param>
        /// <returns>A string containing the hash value.</returns>
        public virtual string GetHashValue(IECInstance instance)
        {
            if (null == instance)
                throw new ArgumentNullException("instance");

            // File and folder timestamp and size properties are dropped so the same content stored
            // at different times or sizes hashes the same.
            List<string> ignoredByAttributeProperties = GetIgnoredByAttributeProperties(instance.ClassDefinition);

            // An empty property name gives the class prefix ending in the separator, for example
            // "S:C:". Appending an access string makes "S:C:Prop", which matches entries built by
            // GetPropertyIdentifier.
            string instanceClassIdentifier = PropertyIdentifierList.GetPropertyIdentifier(instance.ClassDefinition, "");

            //Get a Stable ordered List of accessors based on the IECClass of instance.
            //PRIORITY: Non-Ignored
            List<String> accessorKeys = new List<string>();
            foreach (IECPropertyValue propertyValue in instance)
            {
                // A full access string is matched, so an ignored entry for a struct member must
                // name the nested access string.
                if (null == _ignoredProperties || !_ignoredProperties.Contains( instanceClassIdentifier + propertyValue.AccessString ) )
                {
                    if (!ignoredByAttributeProperties.Contains(propertyValue.AccessString))
                        accessorKeys.Add(propertyValue.AccessString);
                }
            }
            // Sorting makes the hash independent of the order the instance enumerates its
            // properties. Changing the sort would change every stored hash.
            accessorKeys.Sort();

            //Hash each property value in order. These are sorted by an ever increasing priority
            using (StringWriter sw = new StringWriter(CultureInfo.InvariantCulture))
            {
                foreach (string accessor in accessorKeys)
                {
                    bool overridden = false;

                    //Get hash from eventhandler if available.
                    if (null != _eventHandler)
                    {
                        PropertyHashEventArgs e = new PropertyHashEventArgs(instance, accessor);
                        _eventHandler(this, e);
                        // A handler that sets Processed replaces the default writing. If it leaves
                        // StringValue null, the property contributes nothing, not even its access
                        // string.
                        if (e.Processed)
                        {
                            if (null != e.StringValue)
                                sw.Write(accessor + e.StringValue);
                                
                            overridden = true;
                        }
                    }

                    if (!overridden)
                        this.WritePropertyValue(sw, accessor, instance);                       
                }

                // The invariant culture keeps number formatting, such as rounded doubles, the same
                // across machines, so equal instances hash equally everywhere.
                return Hasher.GetHashValue(sw.Encoding.GetBytes(sw.ToString()));
            }
        }

        public static List<string> GetIgnoredByAttributeProperties(IECClass ecClass)
        {
            if (null == ecClass)
                throw new ArgumentNullException("ecClass");

            List<string> ignoredProperties = new List<string>();

            // A file descriptor takes precedence, and folder properties are checked only when the
            // class has none.
            FilePropertiesDescriptor fileProps =FilePropertiesHelper.GetStandardProperties(ecClass);

            if (null != fileProps)
            {
                ignoredProperties.Add(fileProps.DateCreated);
                ignoredProperties.Add(fileProps.DateModified);
                ignoredProperties.Add(fileProps.FileSize);
            }
            else
            {
                FolderPropertiesDescriptor folderProps = FolderPropertiesHelper.GetStandardProperties(ecClass);

                if (null != folderProps)
                {
                    ignoredProperties.Add(folderProps.DateCreated);
                    ignoredProperties.Add(folderProps.DateModified);
                }
            }

            return ignoredProperties;
        }

        /// <summary>
        /// Event raised for each property which is being evaluated in the instance.
        /// </summary>
        public event EventHandler<PropertyHashEventArgs> PropertyHash 
        {
            // Synchronized accessors lock on the instance, so handlers can be added and removed
            // from several threads without losing updates.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _eventHandler += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _eventHandler -= value; }
        }
        #endregion

        #region Protected Methods

        protected virtual void WritePropertyValue(StringWriter sw, string accessor, IECInstance instance)
        {
            IECPropertyValue pValue = instance.GetPropertyValue(accessor);

            // Null values write nothing at all, so a null property and an absent property hash the
            // same.
            if (null != pValue && !pValue.IsNull)
            {
                // The access string is written before each value so that values moving between
                // properties change the hash.
                sw.Write(accessor);
                if (pValue.IsPrimitive)
                {
                    //Additional Handing for Types
                    if (pValue is ECStringValue && !this.StringsCaseSensitive)
                        sw.Write(pValue.StringValue.ToUpper(CultureInfo.InvariantCulture));
                    else if (pValue is ECDoubleValue && DoublePrecision >= 0)
                        sw.Write(Math.Round(pValue.DoubleValue, DoublePrecision));
                    else
                        sw.Write(pValue.StringValue);
                }
                else if (pValue.IsArray)
                {
                    IECArrayValue arrayValue = (IECArrayValue)pValue;
                    for (int i = 0; i < arrayValue.Count; i++)
                    {
                        // Each element is written under an indexed access string such as "A[0]",
                        // so element order affects the hash.
                        this.WritePropertyValue(sw, accessor + "[" + i + "]", instance);
                    }
                }
                else if (pValue.IsStruct)
                {
                    //NOTE we will be unordered (by default)
                    IECStructValue structValue = (IECStructValue)pValue;

                    //Explicitly access the child properties.
                    List<String> structAccessors = new List<string>(10);
                    foreach (IECPropertyValue embeddedValue in structValue)
                    {
                        structAccessors.Add(embeddedValue.Property.Name);
                    }
                    // Struct members are sorted by name so the hash does not depend on member
                    // enumeration order.
                    structAccessors.Sort();

                    foreach (string structAccessor in structAccessors)
                    {
                        IECPropertyValue embeddedValue = structValue[structAccessor];
                        WritePropertyValue(sw, embeddedValue.AccessString, instance);
                    }                    
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Event Args for PropertyHash EventHandler.
    /// </summary>
    public class PropertyHashEventArgs : EventArgs
    {
        #region Fields
        private IECInstance _instance;
        private string _propertyName;
        private string _stringValue;
        private bool _processed;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyHashEventArgs"/> class.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <param name="propertyName">Name of the property.</param>
        public PropertyHashEventArgs(IECInstance instance, string propertyName)
        {
            _instance = instance;
            _propertyName = propertyName;
        }

        #region Public Properties
        /// <summary>
        /// Gets the Instance.
        /// </summary>
        /// <value>The Instance.</value>
        public IECInstance Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Gets the name of the property.
        /// </summary>
        /// <value>The name of the property.</value>
        public string Property
        {
            get { return _propertyName; }
        }

        /// <summary>
        /// Gets or sets the string value.
        /// </summary>
        /// <value>The string value.</value>
        public string StringValue
        {
            get { return _stringValue; }
            set { _stringValue = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="PropertyHashEventArgs"/> is processed.
        /// </summary>
        /// <value><c>true</c> if processed; otherwise, <c>false</c>.</value>
        public bool Processed
        {
            get { return _processed; }
            set { _processed = value; }
        }
        #endregion
    }
}
