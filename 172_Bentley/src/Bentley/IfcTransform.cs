using System;
using System.Collections.Generic;
using System.Xml;
using System.Collections;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;
using System.IO;
using System.Runtime.InteropServices;
using Bentley.ECObjects;
using Bentley.ECXAttributes;

namespace Bentley
{
    /// <summary>
    /// This class handles parsing the IFC transform files. It holds the EXPRESS schema names,
    /// and default external mappings for those elements which cannot be directly mapped back.
    /// </summary>
    public sealed class IfcTransform
    {
        private const int ClassWhereSuccess = 0;
        private const int ClassWhereError = 32768;

        private IntPtr m_pModelRef;
        private List<string> m_schemas = new List<string>();

        private Dictionary<string, int> m_dimMap = new Dictionary<string, int>();
        private Dictionary<string, Dictionary<string, int>> m_dimIndices = new Dictionary<string, Dictionary<string, int>>();
        private Dictionary<string, string> m_typeMap = new Dictionary<string, string>();
        private Dictionary<string, string> m_typeMapI = new Dictionary<string, string>();
        private Dictionary<string, string> m_relMap = new Dictionary<string, string>();
        private Dictionary<string, string> m_relMapI = new Dictionary<string, string>();
        private Dictionary<string, string[]> m_classMap = new Dictionary<string, string[]>();
        private Dictionary<string, string[]> m_relObjMap = new Dictionary<string, string[]>();
        private Dictionary<string, List<string>> m_classMapI = new Dictionary<string, List<string>>();
        private Dictionary<long, List<string[]>> m_propMap = new Dictionary<long, List<string[]>>();
        private Dictionary<string, string[]> m_refMap = new Dictionary<string, string[]>();
        private Dictionary<string, List<string>> m_refIMap = new Dictionary<string, List<string>>();
        private Dictionary<string, string[]> m_refListMap = new Dictionary<string, string[]>();
        private Dictionary<string, List<string>> m_refListMapI = new Dictionary<string, List<string>>();
        private Dictionary<string, List<string[]>> m_missingMembers = new Dictionary<string, List<string[]>>();
        private Dictionary<string, IfcWhereClauseList> m_parsedWhereClauses = new Dictionary<string, IfcWhereClauseList>();

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="transformFile">The IFC transform file.</param>
        /// <param name="modelRef">Reference to the current model.</param>
        /// <param name="updateSchemas">Whether the schemas named by the transform are imported into the model.</param>
        public IfcTransform(string transformFile, IntPtr modelRef,bool updateSchemas)
        {
            m_pModelRef = modelRef;
            ReadTransform(transformFile, updateSchemas);
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public IfcTransform()
        {
            ;
        }

        /// <summary>
        /// Reference to the current model.
        /// </summary>
        public IntPtr ModelRef
        {
            get { return m_pModelRef; }
        }

        /// <summary>
        /// Returns a pointer to the list of "missing members" definitions in the transform used for a class.
        /// </summary>
        /// <param name="key">The class name (EXPRESS-style)</param>
        /// <returns></returns>
        public List<string[]> ClassMissingMembers(string key)
        {
            if (null != key && m_missingMembers.ContainsKey(key))
            {
                return m_missingMembers[key];
            }
            return null;
        }

        /// <summary>
        /// Returns ClassMap dictionary
        /// </summary>
        public Dictionary<string, string[]> ClassMap
        {
            get { return m_classMap; }
        }

        /// <summary>
        /// Returns RelMap dictionary
        /// </summary>
        public Dictionary<string, string> RelMap
        {
            get { return m_relMap; }
        }

        /// <summary>
        /// Retrieve the Type map value associated with the key
        /// </summary>
        /// <param name="key">Type name (EXPRESS-style)</param>
        /// <returns>The ECType name</returns>
        public string TypeMapValue(string key)
        {
            if (null != key && m_typeMap.ContainsKey(key) )
            {
                return m_typeMap[key];
            }
            return null;
        }

        /// <summary>
        /// Retrieve an EXPRESS type name based on the ECType name.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public string TypeMapIValue(string key)
        {
            if (null != key && m_typeMapI.ContainsKey(key))
            {
                return m_typeMapI[key];
            }
            return null;
        }

        /// <summary>
        /// Retrieve the Relationship mapping dictionary
        /// </summary>
        public Dictionary<string, string> RelMapI
        {
            get { return m_relMapI; }
        }

        /// <summary>
        /// Select all of the instances from the model of a particular EC type which reference a specified entity.
        /// </summary>
        /// <param name="allInstances">All instances.</param>
        /// <param name="candidates">Selection to search within.</param>
        /// <param name="schema">The schema the class types reside in.</param>
        /// <param name="reqClassName">The name of the type to check for.</param>
        /// <param name="reqRefName">The name of the reference to check for.</param>
        /// <returns>List of instances that contain a relationship of a particular class type with a reference to the specified entity.</returns>
        public List<IECInstance> SelectInstances(Dictionary<string,IECInstance> allInstances,
                                                IEnumerable<IECInstance> candidates,
                                                IECSchema schema,
                                                string reqClassName,
                                                string reqRefName)
        {
            List<IECInstance> list = new List<IECInstance>();
            // The class named "Ref" decides which relationships are looked up in the reference map
            // and which in the reference list map. If the schema lacks either class, the result is
            // an empty list.
            IECClass refClass = schema.GetClass("Ref");
            IECClass reqClass = schema.GetClass(reqClassName);
            if (null != refClass && null != reqClass)
            {
                foreach (IECInstance parentInstance in candidates)
                {
                    if (parentInstance.ClassDefinition.Is(reqClass))
                    {
                        foreach (IECRelationshipInstance source in parentInstance.GetRelationshipInstances())
                        {
                            string[] members = null;
                            if (source.ClassDefinition.Is(refClass))
                            {
                                members = RefMapValue(source.ClassDefinition.Name);
                            }
                            else
                            {
                                members = RefListMapValue(source.ClassDefinition.Name);
                            }
                            // members[0] is the external name stored from a ReferenceMapItem or
                            // ReferenceListMapItem.
                            if (members != null && members[0] == reqRefName && null != source.Target)
                            {
                                // Targets that are not among allInstances are skipped.
                                IECInstance childInstance = null;
                                allInstances.TryGetValue(source.Target.InstanceId, out childInstance);
                                if (null != childInstance)
                                {
                                    list.Add(childInstance);
                                }
                            }
                        }
                    }
                }
            }
            return list;
        }
        /// <summary>
        /// Add a dimensionality value to the table.
        /// </summary>
        /// <param name="className">The general entity class name.</param>
        /// <param name="xPath">Definition of relationship between this entity and other(s) which determined dimensionality.</param>
        /// <param name="dim">Dimensionality value.</param>
        public void AddDimensionality(string className, string xPath, int dim)
        {
            if (null != className && null != xPath)
            {
                m_dimMap[className + "." + xPath] = dim;
            }
        }

        /// <summary>
        /// Build indices for instances' dimensionality. These are built based on the information in the
        /// map file. Currently, only one level of related object info can be traversed. Going beyond that
        /// creates an unmanageable number of possible queries. In the future, all the raw data could be
        /// stored, and only the internal map computed dynamically.
        /// </summary>
        /// <param name="modelInstances">All model level Ifc instances.</param>
        /// <param name="schema">Schema used to build indices.</param>
        public bool BuildDimensionalityIndices(IEnumerable<IECInstance> modelInstances, IECSchema schema)
        {
            foreach (KeyValuePair<string, int> dimEntry in m_dimMap)
            {
                // For a key like "A.B.c.p" the split gives four parts. Part 0 is the class, parts
                // 1 and 2 are a class and reference pair, and the last part is the property. Keys
                // that split into fewer than four parts, or into an odd number, are skipped
                // without error.
                string[] pathProps = dimEntry.Key.Split('.');
                int pathPropsLen = pathProps.Length;
                // Valid path is sequence: Type.Class.Reference[.Class.Reference...].Property.
                // Must have at least 4 values in string and even number of entries.
                if (pathPropsLen >= 4 && ((pathPropsLen % 2) == 0))
                {
                    IEnumerable<IECInstance> candidates = modelInstances;
                    // Create map from instance id to instance.
                    Dictionary<string, IECInstance> instanceMap = new Dictionary<string, IECInstance>();
                    foreach (IECInstance instance in modelInstances)
                    {
                        // Indexing sets the entry, so a repeated InstanceId keeps the last
                        // instance and does not throw.
                        instanceMap[instance.InstanceId] = instance;
                    }
                    int i = 1;
                    // Incrementing by two because we have already checked the type of the current element.
                    // Keep searching. (-1) because we only need the index 
                    for (; i < pathProps.Length - 1; i += 2)
                    {
                        candidates = SelectInstances(instanceMap, candidates, schema, pathProps[i], pathProps[i + 1]);
                    }
                    // Get subdictionary for this query.
                    string inxString = pathProps[0] + "." + pathProps[pathPropsLen - 1];
                    Dictionary<string, int> inxTable = null;
                    if (!m_dimIndices.TryGetValue(inxString, out inxTable))
                    {
                        inxTable = new Dictionary<string, int>();
                        m_dimIndices[inxString] = inxTable;
                    }
                    foreach (IECInstance correlatedInstance in candidates)
                    {
                        // Instances reached through a path are tagged with that path's dim.
                        // GetDimensionality reads these tags by InstanceId.
                        inxTable[correlatedInstance.InstanceId] = dimEntry.Value;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Retrieve dimensionality of an instance.
        /// </summary>
        /// <param name="className">Type of instance.</param>
        /// <param name="xPath">Xpath to related entity, like 'Contains'.</param>
        /// <param name="instance">Instance to check dimensionality of.</param>
        /// <returns>Dimensionality of instance, starts with 3.</returns>
        public int GetDimensionality(string className, string xPath, IECInstance instance)
        {
            // 3 is returned when the name or path is null, and when no table or value matches.
            int dim = 3;
            if (null != className && null != xPath)
            {
                string key = className + "." + xPath;
                // Check built indices.
                // instance must not be null at this point, or reading InstanceId throws.
                if (m_dimIndices.ContainsKey(key) && m_dimIndices[key].ContainsKey(instance.InstanceId))
                {
                    m_dimIndices[key].TryGetValue(instance.InstanceId, out dim);
                }
                else
                {
                    // Used when the built indices hold no value for this instance, for example
                    // before BuildDimensionalityIndices runs or for keys whose path is not
                    // indexable. The raw value then applies as the class default.
                    if (m_dimMap.ContainsKey(key))
                    {
                        m_dimMap.TryGetValue(key, out dim);
                    }
                }
            }
            return dim;
        }

        /// <summary>
        /// Add a mapping to a dictionary of property name lists indexed by a 64-bit hash of the class and property names.
        /// This allows us to have multiple mapped property names for a given hierarchy of classes and property name only,
        /// and supersedes an older approach that relied on the information in XmlReader.
        /// This method also allows us to have a tertiary configuration item like "where".
        /// </summary>
        /// <param name="className">Entity class name (EXPRESS style).</param>
        /// <param name="propNameInternal">Internal property name (as defined in IFC file).</param>
        /// <param name="propNameExternal">External property name (as defined in target file).</param>
        /// <param name="propertyMethod">Method for bulding property complex element.</param>
        /// <param name="propertyWhere">Where qualifier for item.</param>
        public void AddPropertyMapItem(string className,string propNameInternal,string propNameExternal, string propertyMethod, string propertyWhere)
        {
            if (null != className && null != propNameInternal)
            {
                string propNameExt = propNameExternal;
                // When no external name is given, the internal name is stored in its place.
                if (null == propNameExt)
                    propNameExt = propNameInternal;
                // The class name hash goes in the upper 32 bits and the property hash is added to
                // the lower bits. Because the property hash is sign-extended, a negative value
                // also lowers the upper half. Different name pairs can still produce the same key
                // and share one list. PropMapValue must build the key exactly the same way.
                long hashVal = ((long)(className.GetHashCode())) << 32;
                hashVal += propNameInternal.GetHashCode();
                List<string[]> valueList;
                if (m_propMap.ContainsKey(hashVal))
                {
                    valueList = m_propMap[hashVal];
                }
                else
                {
                    valueList = new List<string[]>(2);
                    m_propMap.Add(hashVal, valueList);
                }
                string[] tmpValues = new string[3];
                tmpValues[0] = propNameExt;
                tmpValues[1] = propertyMethod;
                tmpValues[2] = propertyWhere;
                // Entries are appended and never replaced, so repeated items for the same class
                // and property each add a candidate. Each entry holds the external name, the
                // method and the where text, in that order.
                valueList.Add(tmpValues);
            }
        }

        /// <summary>
        /// Retrieve a Relationship/Object tuple based on key, which is the relationship name. It is
        /// two strings: the object form of the relationship and the method to invoke when the
        /// object form is referenced when we are converting the in the forward direction, i.e.,
        /// to IFC
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public string[] RelObjMapValue(string key)
        {
            if (null != key && m_relObjMap.ContainsKey(key))
            {
                return m_relObjMap[key];
            }
            return null;
        }

        /// <summary>
        /// Return the reference list names mapped for a class
        /// </summary>
        public List<string> RefListIMapValue(string key)
        {
            if (null != key && m_refListMapI.ContainsKey(key))
            {
                return m_refListMapI[key];
            }
            return null;
        }

        /// <summary>
        /// Return the reference names mapped for a class
        /// </summary>
        public List<string> RefIMapValue(string key)
        {
            if (null != key && m_refIMap.ContainsKey(key))
            {
                return m_refIMap[key];
            }
            return null;
        }

        /// <summary>
        /// Resets the transform structures, including the schema name
        /// </summary>
        public void Clear()
        {
            m_schemas.Clear();
            m_dimMap.Clear();
            m_dimIndices.Clear();
            m_typeMap.Clear();
            m_typeMapI.Clear();
            m_relMap.Clear();
            m_relMapI.Clear();
            m_classMap.Clear();
            m_relObjMap.Clear();
            m_classMapI.Clear();
            m_propMap.Clear();
            m_refMap.Clear();
            m_refIMap.Clear();
            m_refListMap.Clear();
            m_refListMapI.Clear();
            m_missingMembers.Clear();
            m_parsedWhereClauses.Clear();
        }

        /// <summary>
        /// Retrieve an EXPRESS relationship-type name from the ECRelationship name.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public string RelMapIValue(string key)
        {
            if (null != key && m_relMapI.ContainsKey(key))
            {
                return m_relMapI[key];
            }
            return null;
        }

        /// <summary>
        /// Get all EXPRESS class-types corresponding to specified ECClass name.
        /// </summary>
        /// <param name="key">ECClass name.</param>
        /// <returns></returns>
        public List<string> GetClassMapIValues(string key)
        {
            List<string> retVal = null;
            if (null != key)
            {
                m_classMapI.TryGetValue(key, out retVal);
            }
            return retVal;
        }

        /// <summary>
        /// Retrieve an EXPRESS entity name from the ECClass name
        /// </summary>
        /// <param name="key">Name of ECClass</param>
        /// <returns>Name of EXPRESS type</returns>
        public string GetClassMapIValue(string key)
        {
            List<string> entities = GetClassMapIValues(key);
            if (null != entities)
            {
                // Returns the first mapping that was added for this name and ignores any others.
                foreach (string rv in entities)
                    return rv;
            }
            return null;
        }

        /// <summary>
        /// Add an IFC schema to the list of those recognized for transformation purposes
        /// </summary>
        /// <param name="schema"></param>
        public void AddSchema(string schema)
        {
            m_schemas.Add(schema);
        }

        /// <summary>
        /// Populate an entry in the class dictionary
        /// </summary>
        /// <param name="className">The EC class name.</param>
        /// <param name="schemaName">The name of the schema the class is defined in.</param>
        /// <param name="whereClause">A qualifier of the EC element.</param>
        public void AddClassMapValue(string className, string schemaName, string whereClause)
        {
            string[] valueList;
            if (m_classMap.ContainsKey(className))
            {
                valueList = m_classMap[className];
            }
            else
            {
                // Class map slots: 0 external name, 1 whereUsedIn, 2 whereNotUsedIn, 3 where
                // attribute name, 4 elementMethod, 5 schema, 6 active flag, 7 level name, 8 where
                // attribute value.
                valueList = new string[9];
                m_classMap.Add(className, valueList);
            }
            valueList[0] = className;
            valueList[1] = null;
            valueList[2] = null;
            valueList[3] = null;
            valueList[4] = null;
            valueList[5] = schemaName;
            valueList[6] = null;
            // Slot 6 stays null here, so entries added by this method fail every lookup that
            // requires active == "true" until a ClassMapItem overwrites the entry.
            valueList[7] = null;
            valueList[8] = null;
            if (null != whereClause)
            {
                string[] whereSplit = whereClause.Split('=');
                // Only an exact "name=value" pair is stored. Text with no '=' or with several '='
                // leaves both slots null, which makes ClassWhere report an error.
                if (null != whereSplit && whereSplit.GetLength(0) == 2)
                {
                    valueList[3] = whereSplit[0];  // where xml = internal attr name
                    valueList[8] = whereSplit[1];  // where xml = internal attr value
                }
            }

            AddClassMapIValue(className, className);
        }

        /// <summary>
        /// To help us with reverse-mapping of complex IfcElements in IfcTransformer.UpdateIfcElementInModel,
        /// IfcTransform needs to maintain a reverse-lookup table. By adding a class-name map value, we 
        /// automatically add a mapping that reverse-lookups the EC class for a given EXPRESS entity.
        /// </summary>
        /// <param name="key">The EXPRESS entity name.</param>
        /// <param name="value">The EC class name.</param>
        public void AddClassMapIValue(string key, string value)
        {
            try
            {
                // Reverse keys are stored lower case, so callers of GetClassMapIValues must pass
                // lower-case names. A null key throws NullReferenceException, which the
                // ArgumentException handler does not catch.
                string lowerKey = key.ToLower();
                List<string> list = null;
                if (m_classMapI.ContainsKey(lowerKey))
                {
                    list = m_classMapI[lowerKey];
                    // The values for one key stay distinct and keep insertion order.
                    // GetClassMapIValue relies on this order when it returns the first one.
                    foreach (string curVal in list)
                    {
                        if (curVal == value)
                        {
                            // Don't need to re-add existing key/value.
                            return;
                        }
                    }
                }
                else
                {
                    list = new List<string>();
                    m_classMapI.Add(lowerKey, list);
                }
                list.Add(value);
            }
            catch (ArgumentException)
            {
                // already defined, just ignore
            }
        }

        /// <summary>
        /// Retrieve the class mapping for a particular EXPRESS-style class name
        /// </summary>
        /// <param name="key">EXPRESS-style class name</param>
        /// <returns>String of Class map info</returns>
        public string ClassMapValue(string key)
        {
            if (null != key && m_classMap.ContainsKey(key))
            {
                string[] valueList = m_classMap[key];
                // The stored external name is returned only for active classes, meaning those
                // whose active slot holds exactly the text "true". The comparison is case
                // sensitive.
                if (null != valueList && valueList[6]=="true")
                {
                    return valueList[0];
                }
            }
            return null;
        }

        /// <summary>
        /// Retrieve the 'ClassWhere' constraint pair
        /// </summary>
        /// <param name="key"></param>
        /// <param name="attrName"></param>
        /// <param name="attrVal"></param>
        /// <returns></returns>
        public int ClassWhere(string key, ref string attrName, ref string attrVal)
        {
            string[] list = null;
            if (null != key && m_classMap.TryGetValue(key, out list) && null != list && list[6] == "true")
            {
                attrName = list[3];
                attrVal = list[8];
                if (null != attrName && null != attrVal)
                    return ClassWhereSuccess;
            }
            return ClassWhereError;
        }

        /// <summary>
        /// Retrieve the 'ClassWhere' constraint pair
        /// </summary>
        /// <param name="classInstance">The class to check</param>
        /// <param name="attrName">The name of the attribute (EC) </param>
        /// <param name="attrVal">The value for the atribute</param>
        /// <returns>Success or error code</returns>
        public int ClassWhere(IECClass classInstance, ref string attrName, ref string attrVal)
        {
            if (null != classInstance)
            {
                do
                {
                    // Only the first base class is followed at each level, so where clauses
                    // inherited through other base classes are never found.
                    if (ClassWhereSuccess == ClassWhere(classInstance.Name, ref attrName, ref attrVal))
                    {
                        return ClassWhereSuccess;
                    }
                    if (!classInstance.HasBaseClasses) break;
                    // The loop stops at the first class in the chain, starting with the class
                    // itself, that has a complete where pair. It ends with an error once the chain
                    // has no more base classes.
                    classInstance = classInstance.BaseClasses[0];
                } while (null != classInstance);
            }

            return ClassWhereError;
        }

        /// <summary>
        /// Retrieve the ClassMap 'WhereUsedIn' value for a certain class
        /// </summary>
        /// <param name="key">The class name, EXPRESS-style</param>
        /// <returns></returns>
        public string ClassWhereUsedInValue(string key)
        {
            string[] list = null;
            if (null != key && m_classMap.TryGetValue(key, out list) && null != list && list[6] == "true")
            {
                return list[1];
            }
            return null;
        }

        /// <summary>
        /// Retrieve the ClassMap 'WhereNotUsedIn' value for a certain class
        /// </summary>
        /// <param name="key">The class name, EXPRESS-style</param>
        /// <returns></returns>
        public string ClassWhereNotUsedInValue(string key)
        {
            string[] list = null;
            if (null != key && m_classMap.TryGetValue(key, out list) && null != list && list[6] == "true")
            {
                return list[2];
            }
            return null;
        }


        /// <summary>
        /// Retrieve a list of attribute overrides for a certain key
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public string[] RefMapValue(string key)
        {
            string[] rcm = null;
            if (null != key)
            {
                m_refMap.TryGetValue(key, out rcm);
            }
            return rcm;
        }

        /// <summary>
        /// Retrieve a list of possible PropertyMap entries for the class of an instance (or the nearest
        /// base class that has entries) and a property name.
        /// </summary>
        /// <param name="ecInstance">The instance whose class hierarchy is searched.</param>
        /// <param name="key">Internal property name (as defined in IFC file).</param>
        /// <returns>If successful, it returns list of PropertyMap values defined in the transform xml file for the combination
        /// of EXPRESS entity name and internal property name (as defined in the IFC file.) Null object if failed.</returns>
        public List<string[]> PropMapValue(IECInstance ecInstance, String key)
        {
            if (ecInstance == null)
                return null;

            // Start with the class itself as defined by the EC Schema
            IECClass ecClass = ecInstance.ClassDefinition;
            // The exact class is tried first. Only when it has no entries is the chain of first
            // base classes searched, and the nearest match wins. Entries are not merged across
            // levels.
            List<string[]> strs = PropMapValue(ecClass.Name, key);
            if (strs == null)
            {
                // Climb the class hierarchy
                while (ecClass.HasBaseClasses)
                {
                    ecClass = ecClass.BaseClasses[0];
                    strs = PropMapValue(ecClass.Name, key);
                    if (strs != null)
                        break;
                }
            }
            return strs;
        }

        /// <summary>
        /// Retrieve a list of possible PropertyMap entries for a class/property combination.
        /// This employment of a string pair hash will soon supersede the older approach
        /// using a string list.
        /// </summary>
        /// <param name="className">Entity class name (EXPRESS style).</param>
        /// <param name="propNameInternal">Internal property name (as defined in IFC file).</param>
        /// <returns>If successful, it returns list of PropertyMap values defined in the transform xml file for the combination
        /// of EXPRESS entity name and internal property name (as defined in the IFC file.) Null object if failed.</returns>
        private List<string[]> PropMapValue(string className,string propNameInternal)
        {
            List<string[]> rv = null;
            if (null != className && null != propNameInternal)
            {
                long hashVal = ((long)(className.GetHashCode())) << 32;
                hashVal += propNameInternal.GetHashCode();
                m_propMap.TryGetValue(hashVal, out rv);
            }
            return rv;
        }

        /// <summary>
        /// Retrieve a transform RelMap item, which generally is a method of 
        /// constructing a Relationship (vs. a constructor)
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public string RelMapValue(string key)
        {
            if (null != key && m_relMap.ContainsKey(key))
            {
                return m_relMap[key];
            }
            return null;
        }

        /// <summary>
        /// Retrieve the string array containing overrides for a reference list property
        /// </summary>
        /// <param name="key">Class name</param>
        /// <returns></returns>
        public string[] RefListMapValue(string key)
        {
            if (null != key && m_refListMap.ContainsKey(key))
            {
                return m_refListMap[key];
            }
            return null;
        }

        public string ClassElementMethod(string key)
        {
            string[] list = null;
            if (null != key && m_classMap.TryGetValue(key, out list) && null != list && list[6] == "true")
            {
                return list[4];
            }
            return null;
        }



        /// <summary>
        /// Read a transform file into memory on startup
        /// </summary>
        /// <param name="filename">IFC transform file</param>
        /// <param name="updateSchemas">Whether the schemas named by the transform are imported into the model.</param>
        public unsafe void ReadTransform(string filename, bool updateSchemas)
        {
            XmlReaderSettings rSet = new XmlReaderSettings();

            using (XmlReader reader = XmlReader.Create(filename, rSet))
            {
                string internalName = null;
                string requestedSchema = null;
                while (reader.Read())
                {
                    if (reader.NodeType != XmlNodeType.Element)
                        continue;

                    switch (reader.Name)
                    {
                        case "EXPRESSMapping":
                            {
                                // This assumes Windows '\\' separators. With none present, dirLen
                                // is -1 and directory becomes empty, so the schema and reference
                                // files are resolved against the working directory.
                                int dirLen = filename.LastIndexOf('\\');
                                string directory = filename.Substring(0, dirLen + 1);
                                string referenceTransformFileName = reader.GetAttribute("reference");
                                string requiredValue = reader.GetAttribute("required");
                                requestedSchema = reader.GetAttribute("destination");
                                // The destination schema is recorded whether or not updateSchemas
                                // is set. requestedSchema also becomes slot 5 of every later
                                // ClassMapItem in this file.
                                if (null != requestedSchema)
                                {
                                    m_schemas.Add(requestedSchema);

                                    if (updateSchemas)
                                    {
                                        string selectedFile = directory + requestedSchema;
                                        if (File.Exists(selectedFile))
                                        {
                                            using (FileStream fs = new FileStream(selectedFile, FileMode.Open, FileAccess.Read, FileShare.Read))
                                            {
                                                using (ECSchemaXmlStreamReader schemaReader = new ECSchemaXmlStreamReader(fs))
                                                {
                                                    IECSchema schema = schemaReader.Deserialize();

                                                    IECSchema cachedSchema = null;
                                                    // An instance already in the cache is imported in
                                                    // place of the freshly read copy, presumably to
                                                    // avoid a second schema object with the same full
                                                    // name.
                                                    ECXAttributes.ECXAttributes.DoesSchemaExistsInCache(schema.FullName, out cachedSchema);
                                                    if (null != cachedSchema)
                                                    {
                                                        schema = cachedSchema;
                                                    }

                                                    IntPtr modelRefPtr = ModelRef;
                                                    // m_pModelRef must point to a valid model reference
                                                    // when updateSchemas is true. The default
                                                    // constructor leaves it as IntPtr.Zero.
                                                    DgnCache* cachePtr = Module1.mdlModelRef_getCache((Ustn.DgnModelRef*)modelRefPtr.ToPointer());
                                                    IntPtr cache = (IntPtr)cachePtr;
                                                    ECXAttributes.ECXAttributes.ImportSchema(cache, schema, true);
                                                }
                                            }
                                        }
                                    }
                                }
                                if( null != referenceTransformFileName)
                                {
                                    string referenceFile = directory + referenceTransformFileName;
                                    // A required reference is read even if the file is missing,
                                    // which lets the reader throw. An optional one is skipped when
                                    // absent. The reference is read recursively in the middle of
                                    // this file, so its entries are added before the rest of this
                                    // file. Files that refer to each other recurse without end.
                                    if (requiredValue == "true" || File.Exists(referenceFile))
                                        ReadTransform(referenceFile, updateSchemas);
                                }
                                break;
                            }
                        case "TypeMapItem":
                            {
                                // internalName carries over to later sibling elements.
                                // PropertyMapItem, Dimensionality, the reference items and the
                                // missing items all attach to the most recent TypeMapItem,
                                // ClassMapItem or relationship item, so the order of elements in
                                // the file matters.
                                internalName = reader.GetAttribute("internal");
                                string externalName = reader.GetAttribute("external");
                                try
                                {
                                    // The first definition of a key wins and later duplicates are
                                    // dropped. A missing "external" or "internal" attribute throws
                                    // NullReferenceException, which is not caught.
                                    m_typeMap.Add(externalName.ToLower(), internalName);
                                }
                                catch (ArgumentException)
                                {
                                    // already defined, just ignore
                                }
                                try
                                {
                                    m_typeMapI.Add(internalName.ToLower(), externalName);
                                }
                                catch (ArgumentException)
                                {
                                    // already defined, just ignore
                                }
                                break;
                            }

                        case "ClassMapItem":
                            {
                                internalName = reader.GetAttribute("internal");
                                string externalName = reader.GetAttribute("external");
                                string[] valueList;
                                // Unlike the type and relationship maps, a repeated ClassMapItem
                                // overwrites the earlier entry, so the last definition wins. A
                                // missing "internal" attribute throws ArgumentNullException.
                                if (m_classMap.ContainsKey(internalName))
                                {
                                    valueList = m_classMap[internalName];
                                }
                                else
                                {
                                    valueList = new string[9];
                                    m_classMap.Add(internalName, valueList);
                                }
                                valueList[0] = externalName;
                                valueList[1] = reader.GetAttribute("whereUsedIn");
                                valueList[2] = reader.GetAttribute("whereNotUsedIn");
                                valueList[3] = null;
                                valueList[4] = reader.GetAttribute("elementMethod");
                                valueList[5] = requestedSchema;
                                if (null != reader.GetAttribute("active"))
                                {
                                    valueList[6] = reader.GetAttribute("active");
                                }
                                else
                                {
                                    // The active flag defaults to "true" when the attribute is
                                    // absent, and any other text makes the class inactive.
                                    valueList[6] = "true";
                                }
                                valueList[7] = reader.GetAttribute("levelName");
                                valueList[8] = null;
                                string whereClause = reader.GetAttribute("where");

                                if (null != whereClause)
                                {
                                    char[] spliter = { '=' };
                                    string[] whereSplit = whereClause.Split(spliter);
                                    if (null != whereSplit && whereSplit.GetLength(0) == 2)
                                    {
                                        valueList[3] = whereSplit[0];
                                        valueList[8] = whereSplit[1];
                                    }
                                }

                                AddClassMapIValue(externalName, internalName);

                                break;
                            }

                        case "PropertyMapItem":
                            AddPropertyMapItem(internalName, reader.GetAttribute("internal"), reader.GetAttribute("external"), reader.GetAttribute("method"), reader.GetAttribute("where"));
                            break;

                        case "Dimensionality":
                            // A missing or non-numeric "dim" attribute throws, which aborts the
                            // whole read.
                            AddDimensionality(internalName, reader.GetAttribute("xPath"), Convert.ToInt32(reader.GetAttribute("dim"), 10));
                            break;

                        case "ReferenceMapItem":
                            {
                                string refName = reader.GetAttribute("internal");
                                string[] valueList;
                                // Reference map entries are keyed only by reference name, so the
                                // same name under another class overwrites the earlier values. The
                                // inverse map keeps a per-class list of these names.
                                if (m_refMap.ContainsKey(refName))
                                {
                                    valueList = m_refMap[refName];
                                }
                                else
                                {
                                    valueList = new string[4];
                                    m_refMap.Add(refName, valueList);
                                }
                                valueList[0] = reader.GetAttribute("external");
                                valueList[1] = reader.GetAttribute("select");
                                valueList[2] = reader.GetAttribute("where");
                                valueList[3] = reader.GetAttribute("makeActive");
                                List<string> inverseList;
                                if (m_refIMap.ContainsKey(internalName))
                                {
                                    inverseList = m_refIMap[internalName];
                                }
                                else
                                {
                                    inverseList = new List<string>();
                                    m_refIMap.Add(internalName, inverseList);
                                }
                                Module1.AddUniqueString(inverseList, reader.GetAttribute("internal"));
                                break;
                            }

                        case "ReferenceListMapItem":
                            {
                                string refListName = reader.GetAttribute("internal");
                                string[] valueList;
                                if (m_refListMap.ContainsKey(refListName))
                                {
                                    valueList = m_refListMap[refListName];
                                }
                                else
                                {
                                    valueList = new string[4];
                                    m_refListMap.Add(refListName, valueList);
                                }
                                valueList[0] = reader.GetAttribute("external");
                                valueList[1] = reader.GetAttribute("select");
                                valueList[2] = reader.GetAttribute("where");
                                valueList[3] = reader.GetAttribute("makeActive");
                                List<string> currentList;
                                if (m_refListMapI.ContainsKey(internalName))
                                {
                                    currentList = m_refListMapI[internalName];
                                }
                                else
                                {
                                    currentList = new List<string>();
                                    m_refListMapI.Add(internalName, currentList);
                                }
                                Module1.AddUniqueString(currentList, reader.GetAttribute("internal"));
                                break;
                            }

                        case "RelationshipMapItem":
                            {
                                internalName = reader.GetAttribute("internal");
                                string externalName = reader.GetAttribute("external");
                                try
                                {
                                    m_relMap.Add(internalName, externalName);
                                }
                                catch (ArgumentException)
                                {
                                    // already defined, just ignore
                                }
                                try
                                {
                                    m_relMapI.Add(externalName.ToLower(), internalName);
                                }
                                catch (ArgumentException)
                                {
                                    // already defined, just ignore
                                }

                                break;
                            }


                        case "ObjectifiedRelationshipMapItem":
                            {
                                internalName = reader.GetAttribute("internal");
                                string externalName = reader.GetAttribute("external");
                                if (null != externalName)
                                {
                                    // Objectified relationships are keyed by the lower-cased
                                    // external name and skipped when that name is missing. A
                                    // repeated name overwrites the earlier entry.
                                    externalName = externalName.ToLower();
                                    string[] valueList;
                                    if (m_relObjMap.ContainsKey(externalName))
                                    {
                                        valueList = m_relObjMap[externalName];
                                    }
                                    else
                                    {
                                        valueList = new string[3];
                                        m_relObjMap.Add(externalName, valueList);
                                    }
                                    valueList[0] = internalName;
                                    valueList[1] = reader.GetAttribute("leader");     // "leader" is the factory object for the verb
                                    valueList[2] = reader.GetAttribute("trailer");    // this is the stoop labor (the argument list or parameter set)

                                }
                                break;
                            }

                        case "PropertyMissingItem":
                            {
                                string method = reader.GetAttribute("method");
                                string external = reader.GetAttribute("external");
                                // These entries share m_relMap with relationship items and use
                                // "class.external" keys, so a RelMap lookup can return either kind
                                // of entry.
                                string complexName = internalName + "." + external; // property array-specific specialization
                                try
                                {
                                    m_relMap.Add(complexName, method);
                                }
                                catch (ArgumentException)
                                {
                                    // already defined, just ignore
                                }


                                break;
                            }

                        case "ReferenceMissingItem":
                            {
                                string method = reader.GetAttribute("method");
                                string external = reader.GetAttribute("external");
                                List<string[]> list;
                                if (m_missingMembers.ContainsKey(internalName))
                                {
                                    list = m_missingMembers[internalName];
                                }
                                else
                                {
                                    // Missing members keep file order and allow duplicates. Each
                                    // entry holds the external name and then the method.
                                    list = new List<string[]>(10);
                                    m_missingMembers.Add(internalName, list);
                                }
                                string[] itemValue = new string[2];
                                itemValue[0] = external;
                                itemValue[1] = method;
                                list.Add(itemValue);

                                break;
                            }
                    }

                }
            }


        }


        /// <summary>
        /// Returns the name of the ECSchema that the class <param name="key"/> was mapped from
        /// </summary>
        /// <param name="key">Class name</param>
        /// <returns>The ECSchema name as found in the transform SchemaMap element</returns>
        public string GetClassSchema(string key)
        {
            string[] list = null;
            if (null != key && m_classMap.TryGetValue(key, out list) && null != list && list[6] == "true")
            {
                return list[5];
            }
            return null;
        }

        /// <summary>
        /// Checks whether a class is 'active', that is, recognized by the transform,
        /// </summary>
        /// <param name="key">The name of the class</param>
        /// <returns>True/False</returns>        
        public bool ClassIsActive(string key)
        { 
            string[] list = null;
            if (null != key && m_classMap.TryGetValue(key, out list))
            {
                // Unlike the other lookups, a stored null array would throw here. Entries added by
                // AddClassMapValue, whose active slot is null, report false.
                return list[6] == "true"; 
            }
            //if we couldn't find a mapping in the class map,
            //the type is not active
            return false;
        }

        public string ClassLevelName(string key)
        {
            string[] list = null;
            if (null != key && m_classMap.TryGetValue(key, out list) && null != list && list[6] == "true" && list[7] != null)
            {
                return list[7]; // return custom level mapping
            }
            // When no active mapping or level name exists, the key itself is returned, never null.
            return key; // return original level mapping
        }

        public List<string> GetSchemas()
        {
            // The live list is returned, so changes made by callers affect this transform.
            return m_schemas;
        }

        public IfcWhereClauseList ParseWhereClause(string whereClause)
        {
            IfcWhereClauseList whereList = null;
            if (null != whereClause)
            {
                // Parsed clauses are cached by their exact text, so the same string always returns
                // the same shared IfcWhereClauseList object.
                m_parsedWhereClauses.TryGetValue(whereClause, out whereList);
                if (null == whereList)
                {
                    whereList = new IfcWhereClauseList(whereClause);
                    m_parsedWhereClauses.Add(whereClause, whereList);
                }
            }
            return whereList;
        }
    }
}
