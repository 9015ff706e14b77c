using Bentley.DgnPlatformNET;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects.XML;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Reflection;
using System.IO;

namespace Bentley.IModel.Core.MetaData
{
    /// <summary>
    /// A class for performing operations against an ECSchema
    /// </summary>
    public class Schema : System.Dynamic.DynamicObject
    {
        internal IECSchema m_ecschema = null;

        /// <summary>
        /// A handle to the (in memory) IModel instance
        /// </summary>
        public IModel IModel { get; set; }

        /// <summary>
        /// Get the ECSchema name for the specified assembly
        /// </summary>
        /// <param name="assembly">The assembly to examine for ECSchema information</param>
        /// <returns>A string containing the ECSchema name of the assembly</returns>
        /// <remarks>This method does not create an ECSchema or ECClasses but does provide information
        /// on whether or not an assembly is setup properly for the iModel object model as defined in the
        /// API for defining business objects or dynamically defining business objects.</remarks>
        public static string GetECSchemaName(Assembly assembly, out int major, out int minor)
        {
            string schemaName = assembly.GetName().Name;
            // check for the IModelSchemaAttribute
            Attribute[] attributes = Attribute.GetCustomAttributes(assembly);
            // Defaults used when the assembly has no IModelSchemaAttribute or its version parts do
            // not parse; TryParse sets the out value to 0 on failure, so "x.5" gives major 0,
            // minor 5.
            major = 1;
            minor = 0;
            foreach (Attribute a in attributes)
            {
                if (a is Core.CustomAttribute.IModelSchemaAttribute)
                {
                    Core.CustomAttribute.IModelSchemaAttribute schemaAttribute = (Core.CustomAttribute.IModelSchemaAttribute)a;
                    // We have a winner
                    schemaName = schemaAttribute.SchemaName;
                    // A version of "2.3" yields major 2 and minor 3; "2" yields major 2 and keeps
                    // minor at 0; any parts after the second are ignored.
                    string[] version = schemaAttribute.Version.Split(new char[] { '.' });
                    if (version.Length > 0)
                    {
                        Int32.TryParse(version[0], out major);
                    }
                    if (version.Length > 1)
                    {
                        Int32.TryParse(version[1], out minor);
                    }
                    // Only the first IModelSchemaAttribute found is used.
                    break;
                }
            }
            return schemaName;
        }

        internal static IECSchema Load(string filePathName, string referenceFolders)
        {
            Utilities.CheckIfFileExists(filePathName);
            IECSchema reply = null;

            try
            {
                FileInfo fi = new FileInfo(filePathName);
                // The schema's own folder is searched first, then the semicolon-separated
                // reference folders, so referenced schemas next to the file resolve before others.
                // A locater is added on every call.
                Bentley.ECObjects.ECObjects.AddSchemaLocater(new SearchPathSchemaFileLocater(fi.DirectoryName + ";" + referenceFolders));

                using (FileStream fileStream = new FileStream(filePathName, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    using (ECSchemaXmlStreamReader reader = new ECSchemaXmlStreamReader(fileStream))
                    {
                        reply = reader.Deserialize();
                    }
                }
            }
            catch (System.Exception e)
            {
                // Any failure, including a parse error in the XML, is wrapped so the caller sees
                // which file failed; the original exception is kept as the inner exception.
                throw new System.ApplicationException(string.Format("An exception occurred while trying to load {0}.", filePathName), e);
            }
            return reply;
        }

        internal static string NormalizeSchemaName(string in_name)
        {
            // Keeps only the text after the last dot, so "Company.Plant.Piping" becomes "Piping".
            // Throws if in_name is null, which happens for a type declared in no namespace.
            if (in_name.IndexOf(".") >= 0)
                return in_name.Substring(in_name.LastIndexOf(".")+1);
            return in_name;
        }

        internal static Dictionary<string, IECSchema> Create(System.Reflection.Assembly assembly, IModel imodel)
        {
            // Walk through the classes in the assembly creating the BaseClass with custom attribute
            // backed properties, and relationships (including custom ones)
            int major = 1;
            int minor = 0;
            IECSchema schema;
            
            Dictionary<string, IECSchema> reply = new Dictionary<string, IECSchema>();
            Dictionary<string, ParentClassInfo> parentClassesToResolve = new Dictionary<string, ParentClassInfo>();

            foreach (Type type in assembly.GetTypes())
            {
                if (type.IsSubclassOf(typeof(Bentley.IModel.Core.BusinessData.BaseClass)))
                {
                    // The type inherits BusinessData.BaseClass so we need to ensure that we create an ECClass
                    string schemaName = NormalizeSchemaName(type.Namespace);

                    // A schema already loaded into the IModel is reused and is not added to the
                    // reply, so the reply holds only schemas created by this call.
                    if (imodel.LoadedSchemas.ContainsKey(schemaName))
                        schema = imodel.LoadedSchemas[schemaName];
                    else
                    {
                        // Every new schema gets version 1.0 and an empty namespace prefix here,
                        // whatever the assembly's attribute says.
                        schema = new ECSchema(schemaName, major, minor, "");
                        reply[schemaName] = schema;
                        imodel.LoadedSchemas[schemaName] = schema;
                    }
                    ECClass newClass = Class.Create(schema, type, imodel.LoadedSchemas);
                    // Don't attempt to resolve inheritance if the parent class is BusinessData.BaseClass, nor for 
                    // that matter if the parent class is System.Object.
                    if (type.BaseType != typeof(Bentley.IModel.Core.BusinessData.BaseClass) && 
                        type.BaseType != typeof(Object) && 
                        NormalizeSchemaName(type.BaseType.Namespace) == schema.Name)
                    {
                        // This is an unresolved reference to a baseclass in the same schema 
                        // so let's add the information needed to resolve it
                        ParentClassInfo info = new ParentClassInfo
                        {
                            schema = schema.Name,
                            parentClassName = type.BaseType.Name
                        };
                        // Add throws on a duplicate key, so two derived types with the same class
                        // name in one assembly make the whole call fail.
                        parentClassesToResolve.Add(newClass.Name, info);
                    }
                }
            }
            // Inheritance is linked only after every type has been turned into a class, because a
            // parent may appear later in GetTypes order than its child.
            ResolveParentChildRelationships(parentClassesToResolve, ref imodel);
            return reply;
        }

        struct ParentClassInfo
        {
            public string schema;
            public string parentClassName;
        }

        private static void ResolveParentChildRelationships(Dictionary<string, ParentClassInfo> parentClassesToResolve, ref IModel imodel)
        {
            foreach (string baseClassName in parentClassesToResolve.Keys)
            {
                ParentClassInfo info = parentClassesToResolve[baseClassName];
                // Indexing LoadedSchemas with a missing key throws rather than returning null; the
                // key is always present here because it was stored while creating the class.
                if (imodel.LoadedSchemas[info.schema] != null)
                {
                    // A pair is linked only when both the child and the parent class exist in the
                    // schema; otherwise it is skipped without error.
                    if (imodel.LoadedSchemas[info.schema][info.parentClassName] != null && imodel.LoadedSchemas[info.schema][baseClassName] != null)
                    {
                        IECSchema schema = imodel.LoadedSchemas[info.schema];
                        schema[baseClassName].AddBaseClass(schema[info.parentClassName]);
                        imodel.LoadedSchemas[info.schema] = schema;
                    }
                }
            }
        }

        /// <summary>
        /// Only schemas without an exact match in the file are imported; a schema that is present
        /// with a different version is still treated as missing.
        /// </summary>
        internal static void ImportSchemas(DgnFile file, IEnumerable<IECSchema> schemas)
        {
            // Iterate through the schemas ...
            foreach (IECSchema schema in schemas)
            {
                // Check to see if the schema is contained within DgnFile ...
                if (!DgnPlatformNET.DgnEC.DgnECManager.IsSchemaContainedWithinFile(file, schema, SchemaMatchType.Exact))
                {
                    // Deserialize is going to throw an exception for us if the schema is not already imported.
                    // We are going to circumvent this by importing the schema.
                    DgnPlatformNET.DgnEC.DgnECManager.Manager.ImportSchema(schema, file, new DgnPlatformNET.DgnEC.ImportSchemaOptions(false));
                }
            }
        }

        internal Schema(IModel imodel, IECSchema schema)
        {
			m_ecschema = schema;
            IModel = imodel;
        }

        /// <summary>
        /// Create a new Schema Model to which classes will be added.
        /// </summary>
        /// <param name="schemaName">The name of the schema. This must be unique throughout the iModel and compliant with ECSchema naming convention</param>
        /// <param name="versionMajor">A Major version number which must be greater than zero</param>
        /// <param name="versionMinor">A Minor version number which should be less than 1000</param>
        /// <param name="namespacePrefix">A namespace prefix which is used when merging a schema into an XML document. This field is optional</param>
        /// <remarks>This method is used to define new business objects which will have native support in the iModel</remarks>
		public Schema(IModel imodel, string schemaName, int versionMajor, int versionMinor, string namespacePrefix)
		{
			// The new schema is not registered in IModel.LoadedSchemas by this constructor.
			m_ecschema = new ECSchema(schemaName, versionMajor, versionMinor, namespacePrefix);
            this.IModel = imodel;		
		}

        /// <summary>
        /// Get the availale classes within the given Schema
        /// </summary>
        public override IEnumerable<string> GetDynamicMemberNames()
        {
            return m_ecschema.GetClasses().Select(p => p.Name);
        }

        public override bool TryGetMember(GetMemberBinder binder, out System.Object result)
        {
            // Always reports success, even when no class has that name; the wrapper is then built
            // around a null Class.
            result = new DynamicObjects(this[binder.Name]);
            return true;
        }

        /// <summary>
        /// Gets the underlying ECSchema
        /// </summary>
        public Bentley.ECObjects.Schema.IECSchema ECSchema
        {
            get
            {
                return m_ecschema;
            }
        }

        /// <summary>
        /// Gets the Name of the ECSchema
        /// </summary>
        public string Name
        {
            get
            {
                return m_ecschema.Name;
            }
        }

        /// <summary>
        /// An Enumeration of Classes contained within the Schema
        /// </summary>
        public IEnumerable<Class> Classes
        {
            get
            {
                foreach (ECClass c in m_ecschema.GetClasses())
                {
                    // Relationship classes are left out here; they are listed by name through
                    // Relationships.
                    if (!(c is ECRelationshipClass))
                        yield return new Class(c, this);
                }
            }
        }

        /// <summary>
        /// An enumeration of Relationships contained within the Schema
        /// </summary>
        public List<string> Relationships
        {
            get
            {
                List<string> list = new List<string>();
                foreach (IECRelationshipClass l in m_ecschema.GetRelationshipClasses())
                {
                    list.Add(l.Name);
                }
                return list;
            }
        }

        /// <summary>
        /// Gets a Class in this Schema given its name
        /// </summary>
        /// <param name="name">The name of the Class</param>
        /// <returns>Null if the class cannot be found</returns>
        public Class this[string name]
        {
            get
            {
                // The match is case-sensitive, unlike the uniqueness test in CreateClass, so
                // "Pump" will not find a class named "pump".
                foreach (Class c in this.Classes)
                {
                    if (c.Name == name)
                        return c;
                }
                return null;
            }
        }

        /// <summary>
        /// Create a new ECClass within the given Schema
        /// </summary>
        /// <param name="className">The name of the new ECClass</param>
        /// <param name="t">The system type to associate the ECClass with</param>
        /// <returns>null if the given class name is not unique within the Schema</returns>
        public Bentley.IModel.Core.MetaData.Class CreateClass(string className, System.Type t)
        {
            bool unique = true;
            foreach (ECClass c in m_ecschema.GetClasses())
            {
                // Names are compared case-insensitively, so "Pump" is rejected when "pump" already
                // exists.
                if (className.ToLower() == c.Name.ToLower())
                {
                    unique = false;
                    break;
                }
            }
            if (unique)
            {
                // An empty schema map is passed, so classes from other loaded schemas are not used
                // while building this class.
                return new Class(Bentley.IModel.Core.MetaData.Class.Create(className, this.ECSchema, t, new Dictionary<string,IECSchema>()), this);
            }
            return null;
        }

        /// <summary>
        /// Create a new ECClass within the given Schema
        /// </summary>
        /// <param name="className">The name of the new ECClass</param>
        /// <returns>null if the given class name is not unique within the Schema</returns>
        public Bentley.IModel.Core.MetaData.Class CreateClass(string className)
        {
			if (className != null)
			{
                bool unique = true;
                foreach (ECClass c in m_ecschema.GetClasses())
                {
                    if (className.ToLower() == c.Name.ToLower())
                    {
                        unique = false;
                        break;
                    }
                }
                if (unique)
				{
                    Class reply = new Class(className, this);
                    // The class must be added to the underlying ECSchema or it would not appear in
                    // Classes or the indexer.
                    this.ECSchema.AddClass(reply.ECClass);
					return reply;
				}
			}
			return null;
        }

        private string GetClassName(System.Type T)
        {
            return T.Name;
        }

        private static void HandleProperties(IECSchema schema, Type type, string accessname, ECClass classToCreate)
        {
            if (type.IsArray)
            {
                Class.HandleArray(schema, type, accessname, classToCreate);
            }
            else if (Class.IsPrimitive(type))
            {
                Class.CreatePrimitiveProperty(schema, type, accessname, classToCreate);
            }
            else if (Class.IsSerializableGeometry(type))
            {
                Class.HandleGeometryType(schema, type, accessname, classToCreate);
            }
            else
            {
                HandleStruct(schema, type, accessname, classToCreate);
            }
        }

        private static void HandleStruct(IECSchema schema, Type type, string accessname, ECClass classToCreate)
        {
            FieldInfo[] fields = type.GetFields();
            for (int i = 0; i < fields.Length; i++)
            {
                object[] fieldPropertyAttributes = fields[i].GetCustomAttributes(typeof(Bentley.IModel.Core.CustomAttribute.IModelPropertyAttribute), true);
                object[] relationships = fields[i].GetCustomAttributes(typeof(Bentley.IModel.Core.CustomAttribute.IModelRelationAttribute), true);
                object[] ignored = fields[i].GetCustomAttributes(typeof(Bentley.IModel.Core.CustomAttribute.IModelIgnoreAttribute), true);
                // Fields marked ignored or as a relation add no property; an
                // IModelPropertyAttribute name replaces the field name.
                if (ignored.Length == 0 && relationships.Length == 0)
                {
                    if (fieldPropertyAttributes.Length != 0)
                    {
                        Class.HandleProperty(schema, fields[i].FieldType, ((Bentley.IModel.Core.CustomAttribute.IModelPropertyAttribute)fieldPropertyAttributes[0]).Name, classToCreate);
                    }
                    else
                    {
                        Class.HandleProperty(schema, fields[i].FieldType, fields[i].Name, classToCreate);
                    }
                }
            }
            // Process properties
            PropertyInfo[] properties = type.GetProperties();
            foreach (PropertyInfo property in properties)
            {
                // NOTE: Structs are not visible except for assembly definition...So we have to check for "Bentley." in the fullname
                if (property.PropertyType.FullName.IndexOf("Bentley.") != 0)
                {
                    object[] propertyRelationships = property.GetCustomAttributes(typeof(Bentley.IModel.Core.CustomAttribute.IModelRelationAttribute), true);
                    object[] propertyPropertyAttributes = property.GetCustomAttributes(typeof(Bentley.IModel.Core.CustomAttribute.IModelPropertyAttribute), true);
                    object[] propertyIdAttributes = property.GetCustomAttributes(typeof(Bentley.IModel.Core.CustomAttribute.IModelKeyAttribute), true);
                    object[] ignored = property.GetCustomAttributes(typeof(Bentley.IModel.Core.CustomAttribute.IModelIgnoreAttribute), true);
                    if (ignored.Length == 0)
                    {
                        // A property can yield both relationships and a plain property; the
                        // relation attribute does not stop HandleProperty from running below.
                        if (propertyRelationships.Length != 0)
                        {
                            foreach (Core.CustomAttribute.IModelRelationAttribute at in  propertyRelationships)
                            {
                                Class.CreateRelationships(schema, property.PropertyType, at, classToCreate, null);
                            }
                        }
                        if (propertyPropertyAttributes.Length != 0)
                        {
                            Class.HandleProperty(schema, property.PropertyType, ((Bentley.IModel.Core.CustomAttribute.IModelPropertyAttribute)propertyPropertyAttributes[0]).Name, classToCreate);
                        }
                        else
                        {
                            Class.HandleProperty(schema, property.PropertyType, property.Name, classToCreate);
                        }
                    }
                }
            }
        }
    }
}
