/*
 * Loads an XML transform file into lookup tables that map external names to internal EC class,
 * type, property, reference and relationship names, and answers lookups on them. The constructor
 * registers the transform file's folder as a schema location and then runs ReadTransform, which
 * walks the elements in file order, reads referenced files recursively at the point they are
 * named, and can import each destination EC schema into the DGN model. Most class getters treat an
 * entry whose active flag is not exactly "true" as absent. Dimensionality has two stages:
 * AddDimensionality records values while reading, and BuildDimensionalityIndices must then run
 * over the model instances before GetDimensionality can return values per instance. Where clauses
 * are parsed into linked IfcWhereClauseList nodes and cached by their raw text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.XML;
using Bentley.DgnPlatform;


namespace Bentley
{
    public unsafe class IfcWhereClause
    {
        /// <summary>
        /// Always three entries: the lowercased text before the first colon, the text after it, and
        /// the required value, which is null unless it is the last node of a list.
        /// </summary>
        public string[] m_term;
        public IfcWhereClause(String whereClause, String reqValue)
        {
            // The clause must contain a colon, otherwise parts[1] is out of range; any text after
            // a second colon is dropped.
            string[] parts = whereClause.Split(':');
            m_term = new string[3];
            string[] term = m_term;
            term[0] = parts[0].ToLower();
            term[1] = parts[1];
            term[2] = reqValue;
        }
    }

    /// <summary>
    /// Singly linked list with one node per dot-separated segment of a where clause; m_next is null
    /// on the last node.
    /// </summary>
    public unsafe class IfcWhereClauseList
    { public IfcWhereClauseList m_next;
      public IfcWhereClause m_clause;
      
      public IfcWhereClauseList(String whereClauses)
      {
        // After this step every "::" is a single colon, so it splits like any other colon in
        // IfcWhereClause.
        whereClauses = whereClauses.Replace("::", ":");  /* replace escaped : */

        // save off required value, if any
        int index = whereClauses.IndexOf("=");
        String reqValue = null;
        if (-1 != index) 
            {
            // Everything after the first '=' is the required value, so in "a:b=c=d" it is "c=d".
            reqValue = whereClauses.Substring(index+1, whereClauses.Length-index-1);
            whereClauses = whereClauses.Substring(0, index);
            }

        // Worked example: "IfcWall:Name.Owner:Id=5" gives reqValue "5" and segments "IfcWall:Name"
        // and "Owner:Id", so the head holds ["ifcwall","Name",null] and the second node holds
        // ["owner","Id","5"].
        string[] parts = whereClauses.Split('.');
        m_clause = new IfcWhereClause(parts[0], null);
        IfcWhereClauseList lastClause = this;
        int i = 1;
        while (i < parts.GetLength(0)) 
        {
            IfcWhereClauseList nextClause = new IfcWhereClauseList();
            nextClause.m_clause = new IfcWhereClause(parts[i], null);
            lastClause.m_next = nextClause;
            lastClause = nextClause;
            i++;
        }
        // Only the last node carries the required value; when there is only one segment that node
        // is this head.
        lastClause.m_clause.m_term[2] = reqValue;
      }

      /// <summary>
      /// Leaves both fields null; the parsing constructor fills m_clause right after calling it.
      /// </summary>
      public IfcWhereClauseList()
      {
        m_next = null; 
        m_clause = null;
      }
    }

    /// <summary>
    /// Schema locater that always points to the one folder given at construction.
    /// </summary>
    public unsafe class IfcSchemaLocater : SchemaFileLocater
    {
        private string m_schemaFolder;

        public IfcSchemaLocater(string schemaFolder)
        {
            m_schemaFolder = schemaFolder;
        }

        /// <summary>
        /// The context is ignored, so every lookup searches only the transform file's folder.
        /// </summary>
        public override string GetDirectoryList(object context)
        {
            return m_schemaFolder;
        }
    }

public sealed unsafe class IfcTransform
{  /// <summary>IFC model file reference</summary>
   /// <summary>
   /// Raw DgnModelRef pointer; ReadTransform turns it into a DgnModel when importing schemas.
   /// </summary>
   private nint m_pModelRef;
    
    /// <summary>IFC model schema reference</summary>
   private readonly List<String> m_schemas = new List<string>();

    /// <summary>attribute dimension map</summary>
   private readonly Dictionary<string, int> m_dimMap = new Dictionary<string, int>();

   /// <summary>
   /// Outer key is "first.last" built from a dimensionality key's first and last dot segments;
   /// inner map is instance id to dimension.
   /// </summary>
   private readonly Dictionary<string, Dictionary<string, int>> m_dimIndices = new Dictionary<string, Dictionary<string, int>>();

    /// <summary>Type map</summary>
   private readonly Dictionary<string, string> m_typeMap = new Dictionary<string, string>();

    /// <summary>Inverse Type map</summary>
   private readonly Dictionary<string, string> m_typeMapI = new Dictionary<string, string>();

    /// <summary>Relationship map</summary>
   private readonly Dictionary<string, string> m_relMap = new Dictionary<string, string>();

    /// <summary>Inverse Relationship map</summary>
   private readonly Dictionary<string, string> m_relMapI = new Dictionary<string, string>();

    /// <summary>class map</summary>
   private readonly Dictionary<string, string[]> m_classMap = new Dictionary<string, string[]>();

   /// <summary>
   /// Keyed by the lowercased external name of an objectified relationship; each value is [internal
   /// name, leader, trailer].
   /// </summary>
   private readonly Dictionary<string, string[]> m_relObjMap = new Dictionary<string, string[]>();

    /// <summary>class map</summary>
   private readonly Dictionary<string, List<string>> m_classMapI = new Dictionary<string, List<string>>();

    /// <summary>property map</summary>
   private readonly Dictionary<long, List<string[]>> m_propMap = new Dictionary<long, List<string[]>>();

    /// <summary>reference map</summary>
   private readonly Dictionary<string, string[]> m_refMap = new Dictionary<string, string[]>();

    /// <summary>reference map</summary>
   private readonly Dictionary<string, List<string>> m_refIMap = new Dictionary<string, List<string>>();

    /// <summary>reference list map</summary>
   private readonly Dictionary<string, string[]> m_refListMap = new Dictionary<string, string[]>();

    /// <summary>reference list map</summary>
   private readonly Dictionary<string, List<string>> m_refListMapI = new Dictionary<string, List<string>>();

    /// <summary>missing members</summary>
   private readonly Dictionary<string, List<string[]>> m_missingMembers = new Dictionary<string, List<string[]>>();

    /// <summary>parsed where clause cache </summary>
   private readonly Dictionary<string, IfcWhereClauseList> m_parsedWhereClauses = new Dictionary<string, IfcWhereClauseList>();

    /// <summary>
    /// The schema locater is registered before ReadTransform runs, and the folder string ends in a
    /// backslash.
    /// </summary>
    public IfcTransform(string transformFile, nint modelRef, bool updateSchemas)
    { 
      m_pModelRef = modelRef;  

      // Add the IFC schema folder to extant schema folders
      ECObjects.ECObjects.AddSchemaLocater(new IfcSchemaLocater(Path.GetDirectoryName(transformFile) + "\\"));

      // build the maps
      ReadTransform(transformFile, updateSchemas);
    }

    public nint ModelRef
    {
      get { return m_pModelRef; }
    }

    /// <summary>
    /// Returns the [member, method] pairs recorded by ReferenceMissingItem elements for a class's
    /// internal name, or null when the key is null or unknown.
    /// </summary>
    public List<string[]> ClassMissingMembers(string key)
    { 
      List<string[]> ret = null;
      if ((null != key) && m_missingMembers.ContainsKey(key))
        ret = m_missingMembers[key];
      return ret;
    }

    public Dictionary<string, string[]> ClassMap
    {
      get { return m_classMap; }
    }

    public Dictionary<string, string> RelMap
    {
      get {return m_relMap;}
    }

    /// <summary>
    /// Keys are lowercased external type names, so the caller must pass lowercase text.
    /// </summary>
    public string TypeMapValue(string key)
    {
      string value = null;
      if ((null != key) && m_typeMap.ContainsKey(key))
        value = m_typeMap[key];
      return value;
    }

    /// <summary>
    /// Keys are lowercased internal type names; the value is the external name.
    /// </summary>
    public string TypeMapIValue(string key)
    {
      string value = null;
      if ((null != key) && m_typeMapI.ContainsKey(key))
        value = m_typeMapI[key];
      return value;
    }

    /// <summary>
    /// Exposes the live dictionary, keyed by lowercased external relationship name.
    /// </summary>
    public Dictionary<string, string> RelMapI
    {
      get { return m_relMapI; }
    }

    /// <summary>
    /// Follows one hop of a path: from each candidate that is or derives from reqClassName, to
    /// every relationship target whose mapped external name equals reqRefName. A target reached
    /// from several candidates is added once for each path, because the list is not deduplicated.
    /// </summary>
    public List<IECInstance> SelectInstances(Dictionary<string, IECInstance> allInstances, IEnumerable<IECInstance> candidates, IECSchema schema, string reqClassName, string reqRefName)
    {
      List<IECInstance> retList = new List<IECInstance>();
      IECClass refClass = schema.GetClass("Ref");
      IECClass reqClass = schema.GetClass(reqClassName);

      // If the schema has no "Ref" class or no requested class, the result is an empty list.
      if (null != refClass && null != reqClass)
      { foreach (IECInstance candidate in candidates)
          {
            if (candidate.ClassDefinition.Is(reqClass))
              {
              foreach (IECRelationshipInstance relationshipInstance in candidate.GetRelationshipInstances())
                  {
                  string[] refMap = null;
                  // Relationships that derive from Ref are looked up in the reference map and all
                  // others in the reference list map; both store the external name in slot 0.
                  if (relationshipInstance.ClassDefinition.Is(refClass))
                    { refMap = RefMapValue(relationshipInstance.ClassDefinition.Name); }
                  else
                    { refMap = RefListMapValue(relationshipInstance.ClassDefinition.Name); }
                  if ((null != refMap) && refMap[0] == reqRefName && null != relationshipInstance.Target)
                  { 
                    // Targets that are not among the model instances are skipped.
                    IECInstance instance = null;
                    allInstances.TryGetValue(relationshipInstance.Target.InstanceId, out instance);
                    if (null != instance) 
                      { retList.Add(instance); }
                  }
                }
              }
          }
      }

      return retList;
    }


    /// <summary>
    /// Keys are "className.xPath"; a later call with the same pair overwrites the earlier
    /// dimension.
    /// </summary>
    public void AddDimensionality(string className, string xPath, int dim)
    {   if ((null != className) && (null != xPath))
        m_dimMap[String.Concat(String.Concat(className, "."), xPath)] = dim;
    }

    /// <summary>
    /// Keys with fewer than four dot parts or an odd count are skipped here and stay only in
    /// m_dimMap as a fallback. The method always returns true.
    /// </summary>
    public unsafe bool BuildDimensionalityIndices(System.Collections.Generic.IEnumerable<IECInstance> modelInstances, IECSchema schema)
    {
        foreach (KeyValuePair<string, int> pair in m_dimMap)
        {
            string key = pair.Key;
            char[] delimiter = new char[] {'.'};
            string[] entityParts = key.Split(delimiter);
            int length = entityParts.Length;

            // Layout: [0] class, then (class, reference) pairs, then a final segment. For
            // "A.B.r.Z" one hop selects instances of B, follows reference r, and stores the
            // targets under id "A.Z".
            if ((length >= 4) && ((length % 2) == 0))
            {
                IEnumerable<IECInstance> candidates = modelInstances;

                // create dictionary of  all instances, for faster searching
                Dictionary<string, IECInstance> allInstances = new Dictionary<string,IECInstance> ();
                // This lookup is rebuilt for each qualifying key; when two instances share an id,
                // the later one wins.
                foreach (IECInstance instance in modelInstances)
                    { allInstances[instance.InstanceId] = instance;}

                // add to candidate dictionary
                int i = 1;
                // Each pass narrows the candidates to the targets of the previous hop, so an empty
                // step leaves nothing for later hops.
                while (i < entityParts.Length - 1)
                    { candidates = SelectInstances(allInstances, candidates, schema, entityParts[i], entityParts[i+1]);
                      i += 2;
                    }
                string id = entityParts[0] + "." + entityParts[entityParts.Length-1];

                Dictionary<string, int> dimIndex = null;
                // Several keys can reduce to the same "first.last" id and share one index; later
                // keys overwrite the dimension for instances they reach.
                if (!m_dimIndices.TryGetValue(id, out dimIndex))
                    {   
                        dimIndex = new Dictionary<string, int>();
                        m_dimIndices[id] = dimIndex;
                    }
            
                foreach(IECInstance instance in candidates)
                {
                   dimIndex[instance.InstanceId] = pair.Value;

                }

            }
        }
        return true;
    }

    /// <summary>
    /// Returns the per-instance value when the index for "className.xPath" holds the instance, else
    /// the exact m_dimMap value, else 3. The instance is dereferenced only when that index id
    /// exists.
    /// </summary>
    public unsafe int GetDimensionality(string className, string xPath, IECInstance instance)
    {   int dim = 3;
        if ((null != className) && (null != xPath))
        {


            string id = String.Concat(String.Concat(className, "."), xPath);
            {

            if (m_dimIndices.ContainsKey(id) && m_dimIndices[id].ContainsKey(instance.InstanceId))
                  { m_dimIndices[id].TryGetValue(instance.InstanceId, out dim);}
            else  if (m_dimMap.ContainsKey(id))
            m_dimMap.TryGetValue(id, out dim);
            }
        }
        return dim;
    }

    public unsafe void AddPropertyMapItem(string className, string propNameInternal, string propNameExternal, string propertyMethod, string propertyWhere)
    {
      string name;
      // The external name is stored when present, otherwise the internal one; className must be
      // non-null or GetHashCode throws.
      if (null != propNameExternal) 
          { name = propNameExternal;}
      else
          { name = propNameInternal; }

      // The key is the class hash shifted into the high 32 bits plus the property hash, which is
      // sign-extended. For class hash 2 and property hash 5 it is 8589934597. The private
      // PropMapValue must compute the same formula.
      long classNameHash = ((long)(className.GetHashCode()) << 32);
      string key = propNameInternal;
      long classPropNameHash = key.GetHashCode() + classNameHash;

      List<string[]> values;
      if (m_propMap.ContainsKey(classPropNameHash))
        values = m_propMap[classPropNameHash];
      else
      { values = new List<string[]> (2);
        m_propMap.Add(classPropNameHash, values);
      }

      string[] value = new string[3]{name, propertyMethod, propertyWhere};
      // Each call appends, so repeated mappings for the same class and property build a list in
      // file order.
      values.Add(value);
    }

    public string[] RelObjMapValue(string key)
    {
      string[] value = null;
      if ((null != key) && m_relObjMap.ContainsKey(key)) 
        value = m_relObjMap[key];
      return value;
    }
    public List<string> RefListIMapValue(string key)
    {
        List<string> value = null;
        if ((null != key) && m_refListMapI.ContainsKey(key))
            value = m_refListMapI[key];
        return value;
    }

    public List<string> RefIMapValue(string key)
    {
        List<string> value = null;
        if ((null != key) && m_refIMap.ContainsKey(key))
            value = m_refIMap[key];
        return value;
    }

    /// <summary>
    /// Resets the transform structures, the dimensionality values and indices included.
    /// </summary>
    public void Clear()
    { 
      // The model reference and the registered schema locater are left in place, so ReadTransform
      // can be called again to refill the tables.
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
    /// Keys are stored lowercased, so a mixed-case key finds nothing.
    /// </summary>
    public string RelMapIValue(string key)
    {
      string value = null;
      if ((null != key) && m_relMapI.ContainsKey(key)) 
        value = m_relMapI[key];
      return value;
    }

    /// <summary>
    /// Keys were lowercased by AddClassMapIValue, so the caller must pass lowercase external names.
    /// </summary>
    public List<string> GetClassMapIValues(string key)
    {
      List<string> values =null;
      if (null != key)
        { m_classMapI.TryGetValue(key, out values); }
      return values;
    }

    /// <summary>
    /// Returns the first internal class read for that external name, or null when there is none.
    /// </summary>
    public string GetClassMapIValue(string key)
    {
      List<string> values = GetClassMapIValues(key);
      if (null != values)
      {
          IEnumerator<string> stringEnum = values.GetEnumerator();
          if (stringEnum.MoveNext()) 
              { return stringEnum.Current; }
      }
      return null;
    }

    /// <summary>
    /// Maps a lowercased external class name to its internal names, skipping a value already in the
    /// list. A null key throws NullReferenceException from ToLower, which the ArgumentException
    /// handler does not catch.
    /// </summary>
    public void AddClassMapIValue(string key, string value)
    {
        try
        {   string lower = key.ToLower();
            List<string> values = null;
            if (m_classMapI.ContainsKey(lower))
            {
                values = m_classMapI[lower];
                foreach (string existingValue in values)
                    {if (existingValue == value)
                        return;
                    }
            }
            else
            {  values = new List<string>();
               m_classMapI.Add(lower, values);
            }
          
            values.Add(value);
        }
        catch (System.ArgumentException) { }
    }


    /// <summary>
    /// Returns the external full class name, but only when slot 6 is exactly "true"
    /// (case-sensitive), so inactive classes look unmapped.
    /// </summary>
    public string ClassMapValue(string key)
    {  
      if (null != key && m_classMap.ContainsKey(key))
      {
        string[] value = m_classMap[key];
        if ((null != value) && (value[6] == "true"))
          return value[0];
      }
      return null;
    }

    /// <summary>
    /// Returns 0 and the where attribute name and value when an active class has both of them,
    /// otherwise 32768. On that path one output can still be non-null.
    /// </summary>
    public int ClassWhere(string key, out string attrName, out string attrVal)
    { attrName = null;
      attrVal = null;
      string[] values = null;
      if (null != key && m_classMap.TryGetValue(key, out values))
      {
        if ((null != values) && (values[6] == "true"))
            { attrName = values[3];
              attrVal =  values[8];
              if (null != attrName && null != attrVal)
                {return 0;}
            }
      }
      return 32768;
    }

    /// <summary>
    /// Walks only the first base class of each level and stops at the nearest class that has a
    /// complete where clause; both outputs are reset at every level.
    /// </summary>
    public int ClassWhere(IECClass classInstance, out string attrName, out string attrVal)
    {
        attrName = null;
        attrVal = null;
        while (null != classInstance)
        {
            if (0 == ClassWhere(classInstance.Name, out attrName, out attrVal))
                return 0;
            else
                classInstance = (classInstance.HasBaseClasses) ? classInstance.BaseClasses[0] : null;
        }
        return 32768;
    }


    /// <summary>
    /// Slot 1 holds the whereUsedIn attribute and slot 2 the whereNotUsedIn attribute; both are
    /// hidden for inactive classes.
    /// </summary>
    public string ClassWhereUsedInValue(string key)
    {
     if (null != key && m_classMap.ContainsKey(key))
       {
        string[] value = m_classMap[key];
        if ((null != value) && (value[6] == "true"))
          return value[1];
       }
      return null;
    }

    public string ClassWhereNotUsedInValue(string key)
    { 
      if (null != key && m_classMap.ContainsKey(key))
      {
        string[] value = m_classMap[key];
        if ((null != value) && (value[6] == "true"))
          return value[2];
      }
      return null;
    }

    /// <summary>
    /// Returns [external, select, selectMember, makeActive] for a reference's internal name. Keys
    /// are not per class, so the last element read with that name wins.
    /// </summary>
    public string[] RefMapValue(string key)
    {
      string[] value = null;
      if (null != key) 
        { m_refMap.TryGetValue(key, out value); }
      return value;
    }

    /// <summary>
    /// Tries the instance's own class first, then walks the first-base-class chain, returning the
    /// nearest class that maps the property; a null instance gives null.
    /// </summary>
    public List<string[]> PropMapValue(IECInstance ecInstance, string key)
    {
      if (null == ecInstance) return null;
      IECClass classDef = ecInstance.ClassDefinition;
      List<string[]> retValues = PropMapValue(classDef.Name, key);
      if (null == retValues)
          { while (classDef.HasBaseClasses)
            { classDef = classDef.BaseClasses[0];
              retValues = PropMapValue(classDef.Name, key);
              if(null != retValues)
                break;
            }
          }
      return retValues;
    }

    /// <summary>
    /// A null class or property name yields null without hashing.
    /// </summary>
    private List<string[]> PropMapValue(string className, string propNameInternal)
    {
      List<string[]> value = null;
      if (null != className && null != propNameInternal)
      {
        long classNameHash = ((long)(className.GetHashCode()) << 32);     
        string key = propNameInternal;
        long classPropNameHash = key.GetHashCode() + classNameHash;     
        m_propMap.TryGetValue (classPropNameHash, out value);
      }
      return value;
    }

    public string RelMapValue(string key)
    { 
      string value = null;
      if ((null != key) && m_relMap.ContainsKey(key))
        value = m_relMap[key];
      return value;
    }

    /// <summary>
    /// Same layout as RefMapValue, but for ReferenceListMapItem elements.
    /// </summary>
    public string[] RefListMapValue(string key)
    {
      string[] value = null;
      if ((null != key) && m_refListMap.ContainsKey(key)) 
        value = m_refListMap[key];
      return value;
    }

    /// <summary>
    /// Slot 4 holds the elementMethod attribute.
    /// </summary>
    public string ClassElementMethod(string key)
    { 
      string[] values = null;
      if (null != key && m_classMap.TryGetValue(key, out values))
      {
        if ((null != values) && (values[6] == "true"))
         return values[4];
      }
      return null;
    }

    public unsafe void ReadTransform(String filename, bool updateSchemas)
        {
            XmlReaderSettings XMLControlFileReaderBehavior = new XmlReaderSettings();
            XmlReader XMLControlFileReader = XmlReader.Create(filename, XMLControlFileReaderBehavior);
            // These are locals, so a nested ReadTransform starts with both null and leaves the
            // caller's values unchanged. property holds the internal name of the latest
            // ClassMapItem, TypeMapItem, RelationshipMapItem or ObjectifiedRelationshipMapItem, so
            // child items attach to whichever came last in the file.
            String property = null, destFile =  null;
            String[] dictEntryValue;

            while (XMLControlFileReader.Read())
            {
                if (XMLControlFileReader.NodeType == XmlNodeType.Element)
                {
                    if (XMLControlFileReader.Name == "EXPRESSMapping")
                    {   int dir = filename.LastIndexOf('\\');
                        String fileName = XMLControlFileReader.GetAttribute("reference");
                        String required = XMLControlFileReader.GetAttribute("required");
                        destFile = XMLControlFileReader.GetAttribute("destination"); 
                        // The destination is listed even when updateSchemas is false, and every
                        // later ClassMapItem stamps it into slot 5. An EXPRESSMapping without
                        // destination resets it to null.
                        if (null != destFile)
                        { m_schemas.Add(destFile);                      
                        if (updateSchemas)
                           {String path = filename.Substring(0, dir+1) + destFile; 
                            // A destination schema file that is not on disk is skipped without
                            // error.
                            if (File.Exists(path))
                            { IECSchema generatedSchema;
                                IECSchema localSchema = null;
                                using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                                using (ECSchemaXmlStreamReader schemaReader = new ECSchemaXmlStreamReader (stream))
                                    { generatedSchema = schemaReader.Deserialize();
                                        // if this schema already exists, use that one
                                        ECXAttributes.ECXAttributes.DoesSchemaExistsInCache(generatedSchema.FullName, out localSchema);
                                        DgnModel* model;
                                        IntPtr argref_model = this.ModelRef;
                                        model = DgnPlatformInterop.GetDgnModel((DgnModelRef*)argref_model.ToPointer());
                                        // A schema already in the cache under the same full name
                                        // is imported in place of the newly deserialized one.
                                        IECSchema schema = (localSchema != null) ? localSchema : generatedSchema;
                                        IntPtr argref_model2 = new IntPtr(model);
                                        ECXAttributes.ECXAttributes.ImportSchema(argref_model2, schema, true);
                                    }// using...
                                }//if File.Exists(path)
                            }//if updateSchemas          
                        }//if destFile...
                        // The referenced file is read at once, in the middle of this file, so its
                        // entries go in before the elements that follow. A required file that is
                        // missing throws from XmlReader.Create, while a missing optional one is
                        // skipped.
                        if (null != fileName) 
                        { String path = filename.Substring(0, dir+1) + fileName;
                          if (required == "true" || File.Exists(path))
                            { ReadTransform(path, updateSchemas); }
                        }
                    }
                    // Despite its name, internalName holds the external attribute. m_typeMap maps
                    // lowercased external to internal and m_typeMapI maps lowercased internal to
                    // external. The first entry wins because duplicate Add calls throw and are
                    // ignored.
                    if (XMLControlFileReader.Name == "TypeMapItem")
                    {   property = XMLControlFileReader.GetAttribute("internal");
                        String internalName = XMLControlFileReader.GetAttribute("external");
                        // add to dictionary
                        try                        {m_typeMap.Add(internalName.ToLower(), property);}
                        catch (System.ArgumentException) {}
                        try                        {m_typeMapI.Add(property.ToLower(), internalName);}
                        catch (System.ArgumentException) {}
                    }
                    // The class's internal name becomes property, so the PropertyMapItem and
                    // similar elements that follow belong to this class.
                    if (XMLControlFileReader.Name == "ClassMapItem")
                    {   property = XMLControlFileReader.GetAttribute("internal");
                        String className = property;
                        String fullClassName = XMLControlFileReader.GetAttribute("external");

                        string[] classParameters;
                        if (m_classMap.ContainsKey(className))
                        {   classParameters = m_classMap[className];
                        }
                        else
                        {   classParameters = new string[9];
                            m_classMap.Add(className, classParameters);
                        }

                        classParameters[0] = fullClassName;
                        classParameters[1] = XMLControlFileReader.GetAttribute("whereUsedIn");
                        classParameters[2] = XMLControlFileReader.GetAttribute("whereNotUsedIn");
                        classParameters[3] = null;
                        classParameters[4] = XMLControlFileReader.GetAttribute("elementMethod");
                        classParameters[5] = destFile;
                        String active = XMLControlFileReader.GetAttribute("active");
                        if (null != active) 
                            {active = XMLControlFileReader.GetAttribute("active");}
                        else 
                            {active = "true";}
                        // A missing active attribute counts as "true"; any other text, such as
                        // "True", makes the class inactive for the getters.
                        classParameters[6] = active;
                        classParameters[7] = XMLControlFileReader.GetAttribute("levelName");
                        classParameters[8] = null;
                        String where = XMLControlFileReader.GetAttribute("where");
                            
                        if(null != where)
                        {char[] seperator = new char[] {'='};
                         String[] twoparts = where.Split(seperator);
                            // Only a single '=' splits: "Name=Wall" sets slot 3 to "Name" and slot
                            // 8 to "Wall", while "a=b=c" leaves both slots null.
                            if (null != twoparts && (twoparts.GetLength(0) == 2))
                               { classParameters[3] = twoparts[0];
                                 classParameters[8] = twoparts[1]; 
                               }
                        }
                        this.AddClassMapIValue(fullClassName, className);
                    }

                    if (XMLControlFileReader.Name == "PropertyMapItem")
                    { // add property mapping
                      this.AddPropertyMapItem(property, 
                                              XMLControlFileReader.GetAttribute("internal"),
                                              XMLControlFileReader.GetAttribute("external"),
                                              XMLControlFileReader.GetAttribute("method"),
                                              XMLControlFileReader.GetAttribute("where"));
                    }


                    if (XMLControlFileReader.Name == "Dimensionality")
                    { // add dimensionality node
                   
                      // A missing dim attribute passes null, which Convert.ToInt32 turns into 0;
                      // text that is not a number throws FormatException.
                      this.AddDimensionality(property,
                                              XMLControlFileReader.GetAttribute("xPath"),
                                              System.Convert.ToInt32(XMLControlFileReader.GetAttribute("dim"), 10)
                                             );
                        
                    }

                    if (XMLControlFileReader.Name == "ReferenceMapItem")
                    {   String internalName = XMLControlFileReader.GetAttribute("internal");
                        string[] propertyValue;
                        // The forward map is keyed only by the reference's internal name, while
                        // m_refIMap groups the names under the current class and keeps duplicates.
                        if (m_refMap.ContainsKey(internalName))
                        {   propertyValue = m_refMap[internalName];
                        }
                        else
                        {   propertyValue = new string[4];
                            m_refMap.Add(internalName, propertyValue);
                        }
                        propertyValue[0] = XMLControlFileReader.GetAttribute("external");
                        propertyValue[1] = XMLControlFileReader.GetAttribute("select");
                        propertyValue[2] = XMLControlFileReader.GetAttribute("selectMember");
                        propertyValue[3] = XMLControlFileReader.GetAttribute("makeActive");

                        List<string> values;
                        if (m_refIMap.ContainsKey(property))
                        {   values = m_refIMap[property];
                        }
                        else
                        {   values = new List<string>();
                            m_refIMap.Add(property, values);
                        }
                        values.Add(XMLControlFileReader.GetAttribute("internal"));
                    }

                    if (XMLControlFileReader.Name == "ReferenceListMapItem")
                    {   String internalName = XMLControlFileReader.GetAttribute("internal");                        
                        string[] propertyValue;
                        // Same scheme as ReferenceMapItem, stored in the list maps instead.
                        if (m_refListMap.ContainsKey(internalName))
                        {   propertyValue = m_refListMap[internalName];
                        }
                        else
                        {   propertyValue = new string[4];
                            m_refListMap.Add(internalName, propertyValue);
                        }

                        propertyValue[0] = XMLControlFileReader.GetAttribute("external");
                        propertyValue[1] = XMLControlFileReader.GetAttribute("select");
                        propertyValue[2] = XMLControlFileReader.GetAttribute("selectMember");
                        propertyValue[3] = XMLControlFileReader.GetAttribute("makeActive");
                        List<string> values;
                        if (m_refListMapI.ContainsKey(property))
                        {   values = m_refListMapI[property];
                        }
                        else
                        {   values = new List<string>();
                            m_refListMapI.Add(property, values);
                        }
                        values.Add(XMLControlFileReader.GetAttribute("internal"));
                    }

                    if (XMLControlFileReader.Name == "RelationshipMapItem")
                    { // add mapping for relationship
                        property = XMLControlFileReader.GetAttribute("internal");
                        String internalRelationshipName = XMLControlFileReader.GetAttribute("external");
                        
                        // add to dictionary
                        try {m_relMap.Add(property, internalRelationshipName);}
                        catch (System.ArgumentException) {}
                        // The reverse key is lowercased and the forward key is not; in both maps
                        // the first definition wins.
                        try {m_relMapI.Add(internalRelationshipName.ToLower(), property);}
                        catch (System.ArgumentException) {}
                    }

                    if (XMLControlFileReader.Name == "ObjectifiedRelationshipMapItem")
                    { // add mapping for relationship
                        property = XMLControlFileReader.GetAttribute("internal");
                        String internalRelationshipName = XMLControlFileReader.GetAttribute("external");
                        // An element without an external name is ignored; a repeated name
                        // overwrites the earlier entry.
                        if (null != internalRelationshipName)
                        { internalRelationshipName = internalRelationshipName.ToLower();
                          if (m_relObjMap.ContainsKey(internalRelationshipName))
                          {   dictEntryValue = m_relObjMap[internalRelationshipName];
                          }
                          else
                          {   dictEntryValue = new string[3];
                              m_relObjMap.Add(internalRelationshipName, dictEntryValue);
                          }
                          dictEntryValue[0] = property;
                          dictEntryValue[1] = XMLControlFileReader.GetAttribute("leader");
                          dictEntryValue[2] = XMLControlFileReader.GetAttribute("trailer");
                        }
                    }

                    if (XMLControlFileReader.Name == "PropertyMissingItem")
                    {
                        String methodName = XMLControlFileReader.GetAttribute("method");
                        String externalName = XMLControlFileReader.GetAttribute("external");
                        // Stored in m_relMap under "class.external" with the method as value, so
                        // RelMapValue("IfcWall.Height") returns that method. If the key matches a
                        // relationship name already present, the earlier one is kept.
                        String combinedName = property + "." + externalName;
                        // add to dictionary
                        try { m_relMap.Add(combinedName, methodName); }
                        catch (System.ArgumentException) { }
                    }

                    if (XMLControlFileReader.Name == "ReferenceMissingItem")
                    { // add missing member row
                        String method = XMLControlFileReader.GetAttribute("method");
                        String member = XMLControlFileReader.GetAttribute("external");
                        List<string[]> memberList;
                        // Entries collect under the current class's internal name as [member,
                        // method] pairs in file order.
                        if (m_missingMembers.ContainsKey(property))
                        {   memberList = m_missingMembers[property];
                        }
                        else
                        {   memberList = new List<string[]>(10);
                            m_missingMembers.Add(property, memberList);
                        }
                        string[] item = new string[2];
                        item[0] = member;
                        item[1] = method;
                        memberList.Add(item);

                    } // missing member
                } // Element node
            } // XML Read

        }

    /// <summary>
    /// returns the schema for a class
    /// </summary>
    public string GetClassSchema(string key)
    {
      // Returns the destination schema file that was current when the class was read, or null for
      // unknown or inactive classes.
      string[] classValues = null;
      if (null != key && m_classMap.TryGetValue(key, out classValues))
        {if ((null != classValues) && (classValues[6] == "true"))
              return classValues[5];
        }
      return null;
    }

    /// <summary>
    /// returns whether class is active
    /// </summary>
    public bool ClassIsActive(string key)
    {
    // Unknown classes count as inactive; only the exact text "true" counts as active.
    if (null != key && m_classMap.TryGetValue(key, out string[] classValues))
        return (classValues[6] == "true"); 
    return false;
    }

    /// <summary>
    /// returns class level name
    /// </summary>
    public string ClassLevelName(string key)
    {
      // Falls back to the key itself when the class is unknown, inactive or has no levelName.
      string[] classValues = null;
      if (null != key && m_classMap.TryGetValue(key, out classValues))
      {
          if ((null != classValues) && (classValues[6] == "true"))
          {
              if (null != classValues[7])
                  return classValues[7];
          }
      }
      return key;
    }

    /// <summary>
    /// returns list of schemas read in
    /// </summary>
    public List<string> GetSchemas()
    {
      // Returns the live list in reading order, nested files included; it can hold duplicates, and
      // changes by the caller affect this object.
      return m_schemas;
    }

    /// <summary>
    /// parses where clause
    /// </summary>
    public IfcWhereClauseList ParseWhereClause(string whereClause)
    {
      // Results are cached by the raw clause text and shared, so a change to a returned list shows
      // in later calls; a null clause gives null.
      IfcWhereClauseList retList = null;
      if (null != whereClause)
        {
        m_parsedWhereClauses.TryGetValue(whereClause, out retList);
        if (null == retList) 
          {
            retList = new IfcWhereClauseList(whereClause);
            m_parsedWhereClauses.Add(whereClause, retList);
          }
        }
      return retList;
    }
  }
}
