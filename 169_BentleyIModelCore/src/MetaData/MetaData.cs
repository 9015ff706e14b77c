using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Bentley.IModel.Core.CustomAttribute;

#pragma warning disable 1591 // disable warnings on missing comments

namespace Bentley.IModel.Core.MetaData
    {
    /// <summary>
    /// The metadata for ECClass represented as .NET Type
    /// </summary>
    public class Class
        {
        private Bentley.ECObjects.Schema.IECClass ecClass;
        private Schema m_schema;
        /// <summary>
        /// Get the iModelClassAttribute for a given type
        /// </summary>
        /// <param name="t">The Type</param>
        /// <returns>The iModel Class Attribute</returns>
        public static CustomAttribute.IModelClassAttribute GetIModelClassAttribute(Type t)
            {
            // Falls back to an attribute named after the type when none is declared; only the
            // first IModelClassAttribute found is used.
            CustomAttribute.IModelClassAttribute iModelClassAttribute = new CustomAttribute.IModelClassAttribute (t.Name);
            System.Attribute[] attrs = System.Attribute.GetCustomAttributes (t);
            foreach (System.Attribute attr in attrs)
                {
                if (attr is CustomAttribute.IModelClassAttribute)
                {
                    iModelClassAttribute = (CustomAttribute.IModelClassAttribute)attr;
                    break;
                }
                }
            // A missing schema is filled from the type's namespace, so a schema set on the
            // attribute always wins over the namespace.
            if (iModelClassAttribute.Schema == null)
                {
                iModelClassAttribute.Schema = MetaData.Schema.NormalizeSchemaName(t.Namespace);
                }
            return iModelClassAttribute;
            }

        /// <summary>
        /// Get meta data for a given relationship
        /// </summary>
        /// <param name="list">The set of relationships from the schema</param>
        /// <param name="rel">The relationship print information for </param>
        /// <returns>The ECRelationshipClass</returns>
        internal static Bentley.ECObjects.Schema.IECRelationshipClass GetRel_Class(Bentley.ECObjects.Schema.IECRelationshipClass[] list, object rel)
            {
            for (int i = 0; i < list.Length; i++)
                {
                // Matches on name only; rel must be an IModelRelationAttribute or the cast throws.
                if (((CustomAttribute.IModelRelationAttribute)rel).Name == list[i].Name)
                    {
                    return list[i];
                    }
                }

            // Null when no relationship class of that name is in the list; callers store this null
            // in the dictionary as is.
            return null;
            }

        /// <summary>
        /// Get the relationships from the class t for a schema
        /// </summary>
        /// <param name="schema">The schema where the relationship will be found</param>
        /// <param name="t">The Type to get the relationships for</param>
        /// <param name="refModel">The reference imodel</param>
        /// <param name="relationshipClasses">Array or relationship classes </param>
        /// <param name="targets">Targets of the relationships</param>
        internal static void GetRelationships(Bentley.ECObjects.Schema.IECSchema schema,
            Type t, IModel refModel,
            out Dictionary<string, Bentley.ECObjects.Schema.IECRelationshipClass> relationshipClasses,
            out Dictionary<string, Bentley.ECObjects.Schema.IECClass> targets)
            {
            // Looks up a relationship class and a target class for every public property and field
            // carrying IModelRelationAttribute, keyed by member name.
            Bentley.ECObjects.Schema.IECRelationshipClass[] list = schema.GetRelationshipClasses();
            relationshipClasses = new Dictionary<string, Bentley.ECObjects.Schema.IECRelationshipClass>();
            targets = new Dictionary<string, Bentley.ECObjects.Schema.IECClass>();
            foreach (System.Reflection.PropertyInfo propInfo in t.GetProperties())
                {
                // Check to see if the current property is tagged as a relationship
                CustomAttribute.IModelRelationAttribute[] attrs = (CustomAttribute.IModelRelationAttribute[])propInfo.GetCustomAttributes(typeof(CustomAttribute.IModelRelationAttribute), false);
                if (attrs.Length > 0)
                    {
                    // Only the first relation attribute on a member is used.
                    CustomAttribute.IModelRelationAttribute rel = attrs[0];
                    relationshipClasses[propInfo.Name] = GetRel_Class(list, rel);

                    // The target is looked up in this schema first and then in the reference
                    // model, whose result may be null.
                    if (schema.GetClass(rel.TargetName) != null)
                    {
                        targets[propInfo.Name] = schema[rel.TargetName];
                    }
                    else
                    {
                        targets[propInfo.Name] = refModel.TryGetClass(rel.TargetName);
                    }
                    }
                }
            // Fields are scanned after properties, so a field with the same name as a property
            // overwrites the entries for it.
            foreach (System.Reflection.FieldInfo fieldInfo in t.GetFields())
                {
                CustomAttribute.IModelRelationAttribute[] attrs = (CustomAttribute.IModelRelationAttribute[])fieldInfo.GetCustomAttributes(typeof(CustomAttribute.IModelRelationAttribute), false);

                if (attrs.Length > 0)
                    {
                    CustomAttribute.IModelRelationAttribute rel = attrs[0];
                    relationshipClasses[fieldInfo.Name] = GetRel_Class(list, rel);
                    if (schema.GetClass(rel.TargetName) != null)
                    {
                        targets[fieldInfo.Name] = schema[rel.TargetName];
                    }
                    else
                    {
                        targets[fieldInfo.Name] = refModel.TryGetClass(rel.TargetName);
                    }
                    }
                }
            }

        /// <summary>
        /// Actually create the relationship. One of our supported styles.
        /// </summary>
        /// <param name="relationship">The relationship</param>
        /// <param name="SourceClass">The source class</param>
        /// <param name="TargetClass">The target class</param>
        internal static void HandleCreateRelationships(Bentley.ECObjects.Schema.IECSchema schema, CustomAttribute.IModelRelationAttribute relationship, Bentley.ECObjects.Schema.IECClass SourceClass, Bentley.ECObjects.Schema.IECClass TargetClass)
            {
            // A relationship class is shared by name: a second member with the same relationship
            // name only adds another target class: the Source constraint holds a single class.
            bool doesNotExist = true;
            // Check to see if this relationship instance already exists, just update the target
            foreach (Bentley.ECObjects.Schema.ECRelationshipClass r in schema.GetRelationshipClasses())
                {
                if (r.Name == relationship.Name)
                    {
                    r.Target.AddClass(TargetClass);
                    doesNotExist = false;
                    break;
                    }
                }
            if (doesNotExist)
                {
                Bentley.ECObjects.Schema.ECRelationshipClass rel = new Bentley.ECObjects.Schema.ECRelationshipClass(relationship.Name);
                rel.Target.AddClass(TargetClass);
                rel.Source.AddClass(SourceClass);

                schema.AddClass(rel);
                }
            }

        /// <summary>
        /// Splits on the last dot: "A.B.Cls" gives schema "A.B" and class "Cls". With no dot, or a
        /// dot at position 0, the schema stays null and the whole string is the class name.
        /// </summary>
        internal static void ParseClassName(string targetName, out string targetSchemaName, out string targetClassName)
            {
            targetClassName = "";
            targetSchemaName = null;
            int index = targetName.LastIndexOf('.');
            if (index > 0)
                {
                targetClassName = targetName.Substring (index + 1);
                targetSchemaName = targetName.Substring (0, index);
                }
            else
                {
                targetClassName = targetName;
                }
            }
        /// <summary>
        /// creates the relationship with iModelRelationAttribute
        /// </summary>
        /// <param name="type">the source type</param>
        /// <param name="relationship">
        /// the modelrelationattribute
        /// </param>
        /// <param name="classToCreate">the source class</param>
        /// <param name="refSchemas">reference schemas</param>
        internal static void CreateRelationships(Bentley.ECObjects.Schema.IECSchema schema, Type type, CustomAttribute.IModelRelationAttribute relationship, Bentley.ECObjects.Schema.IECClass classToCreate, Dictionary<string, Bentley.ECObjects.Schema.IECSchema> refSchemas)
            {
            // remove the schema name portion if there is one
            string targetName = "";
            string targetSchemaName = null;
            // A qualified name with this schema's own name is treated like an unqualified one.
            ParseClassName(relationship.TargetName, out targetSchemaName, out targetName);
            if (targetSchemaName == null || targetSchemaName == schema.Name)
                {
                // create relationship in this class
                if (targetName == type.Name)
                    {
                    // create the class and add it to the schema
                    Bentley.ECObjects.Schema.IECClass ecClass = schema[targetName];
                    if (ecClass == null)
                    {
                        ecClass = Create(schema, type, refSchemas);
                    }

                    // add the relationship to this class
                    HandleCreateRelationships(schema, relationship, classToCreate, ecClass);
                    }
                else // cteate an alias to the target class
                    {
                    // If this is a generic type, get the generic type's type 
                    if (type.GetGenericArguments().Length > 0)
                        {
                        Type typeGenericType = type.GetGenericArguments()[0];

                        // create the class and add it to the schema
                        Bentley.ECObjects.Schema.IECClass genericClass = schema[typeGenericType.Name];
                        if (genericClass == null)
                            {
                            genericClass = Create(schema, typeGenericType, refSchemas);
                            }

                        // Have to build the relationship
                        HandleCreateRelationships(schema, relationship, classToCreate, genericClass);
                        }
                    else  // if
                        {
                        // Hit an error - the target class name is not the type.  This means that the prop/field is something else, error
                        throw new RelationTypeMismatchException(type.Name, targetName);
                        }
                    }
                }
            else
                {
                // contains a schemaname in the name
                if (refSchemas.ContainsKey(targetSchemaName))
                    {
                    Bentley.ECObjects.Schema.IECSchema refSchema = refSchemas[targetSchemaName];
                    Bentley.ECObjects.Schema.IECClass ecClass;
                    if (targetName == type.Name)
                        {
                        ecClass = refSchema[targetName];
                        HandleCreateRelationships(schema, relationship, classToCreate, ecClass);
                        }
                    else
                        {
                        // Here a non-generic type has no generic argument, so indexing element 0
                        // throws rather than raising RelationTypeMismatchException.
                        Type typeGenericType = type.GetGenericArguments()[0];
                        ecClass = refSchema[typeGenericType.Name];
                        HandleCreateRelationships(schema, relationship, classToCreate, ecClass);
                        }
                    }
                }
            }
        /// <summary>
        /// Get the  instances from a class for a specific property or field
        /// </summary>
        /// <param name="o"></param>
        /// <param name="name">Name of the property or field </param>
        /// <returns></returns>
        internal static object GetRelatedTargetInstances(object o, string name)
            {
            // Returns the value of the public property or field with this name; a field of the
            // same name wins because fields are read last. Null when no member matches.
            System.Reflection.PropertyInfo[] props = o.GetType().GetProperties();
            object val = null;
            foreach (System.Reflection.PropertyInfo pInfo in props)
                {
                if (pInfo.Name == name)
                    {
                    // Should we use a list or not
                    if (pInfo.PropertyType.Name.Contains("List"))
                        {
                        val = (System.Collections.IList)pInfo.GetValue (o, null);
                        }
                    else
                        {
                        val = pInfo.GetValue (o, null);
                        }
                    }
                }
            System.Reflection.FieldInfo[] fields = o.GetType().GetFields();
            foreach (System.Reflection.FieldInfo fInfo in fields)
                {
                if (fInfo.Name == name)
                    {
                    if (fInfo.FieldType.Name.Contains("List"))
                        {
                        val = (System.Collections.IList)fInfo.GetValue (o);
                        }
                    else
                        {
                        val = fInfo.GetValue (o);
                        }
                    }
                }

            return val;
            }
        /// <summary>
        /// Create a class from a type
        /// </summary>
        /// <param name="schema">The schema O-schema</param>
        /// <param name="type">The type to create</param>
        /// <param name="refSchemas">The reference schemas</param>
        /// <returns></returns>
        internal static Bentley.ECObjects.Schema.ECClass Create(Bentley.ECObjects.Schema.IECSchema schema, Type type, Dictionary<string, Bentley.ECObjects.Schema.IECSchema> refSchemas)
            {
            // The class name comes from the IModelClassAttribute, which falls back to the type
            // name.
            string className = GetIModelClassAttribute(type).Name;
            Bentley.ECObjects.Schema.ECClass classToCreate = new Bentley.ECObjects.Schema.ECClass(className);

            return CreateClass(schema, type, refSchemas, classToCreate);
            }

        private static Bentley.ECObjects.Schema.ECClass CreateClass(Bentley.ECObjects.Schema.IECSchema schema, Type type, Dictionary<string, Bentley.ECObjects.Schema.IECSchema> refSchemas, Bentley.ECObjects.Schema.ECClass classToCreate)
            {
            // The class is added to the schema before its members are handled, so members that
            // refer back to this type find it and do not recreate it.
            schema.AddClass(classToCreate);
            // Fields are handled before properties, which fixes the order of properties in the
            // class.
            HandleFieldMembers(schema, type, classToCreate, refSchemas);
            HandlePropertyMembers(schema, type, classToCreate, refSchemas);
            return classToCreate;
            }

        internal static Bentley.ECObjects.Schema.ECClass Create(string className, Bentley.ECObjects.Schema.IECSchema schema, Type type, Dictionary<string, Bentley.ECObjects.Schema.IECSchema> refSchemas)
            {
            Bentley.ECObjects.Schema.ECClass classToCreate = new Bentley.ECObjects.Schema.ECClass(className);
            return CreateClass(schema, type, refSchemas, classToCreate);
            }

        /// <summary>
        /// The types we recognize as supported primitives 
        /// </summary>
        /// <param name="t">The type</param>
        /// <returns></returns>
        public static bool IsPrimitive(Type t)
        {
            // IntPtr is listed here but GetECType has no case for it, so it falls to the struct
            // branch. UInt64 is not listed, so HandleProperty rejects it as an unsupported
            // primitive.
            var types = new Type[]{ typeof(String), typeof(Int32), typeof(Boolean), typeof(Double), typeof(Byte), typeof(Single), typeof(Decimal), typeof(DateTime),
                typeof(Char), typeof(SByte), typeof(Int64), typeof(Int16), typeof(UInt16), typeof(UInt32), typeof(IntPtr)}; 
            return types.Contains(t);
        }

        public static bool IsNumber(Type t)
        {
            // Types whose values may carry a unit; Char, Boolean, String and DateTime never get
            // one.
            var types = new Type[]{ typeof(Int32), typeof(Double), typeof(Byte), typeof(Single), typeof(Decimal),
                typeof(SByte),  typeof(Int64),               typeof(UInt16), typeof(UInt32), typeof(Int16)};
            return types.Contains(t);
        }

        public static bool IsGeometry(Type t)
        {
            var types = new Type[]{ typeof(Bentley.GeometryNET.DPoint3d)};

            return types.Contains(t);
            }

        internal static bool IsSerializableGeometry(Type t)
            {
            // We only want to export known geometry types.
            if (typeof (Bentley.GeometryNET.Common.IGeometry).IsAssignableFrom (t))
                return true;

            // all Bentley.GeometryNET structs are serializable, and need to come out as geometry.
            if (t.Namespace.Contains("Bentley.GeometryNET") && t.IsSerializable)
                return true;
            return false;
            }
        private static Bentley.ECObjects.Schema.IECType GetECType(Bentley.ECObjects.Schema.IECSchema schema, Type tnew)
            {
            // Handle MetaData.Geometry first.
            if (IsSerializableGeometry(tnew))
                {
                // Geometry is checked before primitives so geometry structs never become struct
                // classes.
                return GetECTypeFromGeometryType(tnew);
                }

            Type t = tnew;
            Bentley.ECObjects.Schema.ECClass ecClass;
            // Dispatch on the full type name. Byte, SByte and Char map to string, UInt32 to long,
            // and Decimal and Single to double.
            switch (Convert.ToString (t))
                {
                case "System.Int16":
                case "System.UInt16":
                case "System.Int32":
                    return Bentley.ECObjects.ECObjects.IntegerType;
                case "System.Boolean":
                    return Bentley.ECObjects.ECObjects.BooleanType;
                case "System.Double":
                case "System.Decimal":
                case "System.Single":
                    return Bentley.ECObjects.ECObjects.DoubleType;
                case "System.Int64":
                case "System.UInt32":
                    return Bentley.ECObjects.ECObjects.LongType;
                case "System.String":
                case "System.Byte":
                case "System.Char":
                case "System.SByte":
                    return Bentley.ECObjects.ECObjects.StringType;
                case "System.DateTime":
                    return Bentley.ECObjects.ECObjects.DateTimeType;
                default:
                    ecClass = schema.GetClass(t.Name) as Bentley.ECObjects.Schema.ECClass;
                    if (ecClass != null)
                        return ecClass;
                    // Create the new class as a struct
                    ecClass = new Bentley.ECObjects.Schema.ECClass(t.Name, true);
                    schema.AddClass(ecClass);

                    // Add the new struct properties
                    System.Reflection.FieldInfo[] fields = t.GetFields ();
                    for (int i = 0; i < fields.Length; i++)
                        {
                        HandleProperty(schema, fields[i].FieldType, fields[i].Name, ecClass);
                        // Units are read from the original type tnew, which is the same object as
                        // t.
                        HandlePropertyUnit(schema, tnew, fields[i].Name, ecClass[fields[i].Name]);
                        }
                    System.Reflection.PropertyInfo[] properties = t.GetProperties();
                    for (int i = 0; i < properties.Length; i++)
                        {
                        // exclude bentley structs, there needs to be a better way of deciding which bentley objects I want produced via my reflection....
                        if (properties[i].PropertyType.FullName.IndexOf ("Bentley.") == 0 && !properties[i].PropertyType.FullName.Contains("Bentley.GeometryNET"))
                            {
                            continue;
                            }
                        HandleProperty (schema, properties[i].PropertyType, properties[i].Name, ecClass);
                        HandlePropertyUnit(schema, tnew, properties[i].Name, ecClass[properties[i].Name]);
                        }
                    break;
                }


            return ecClass;
            }

        private static Bentley.ECObjects.Schema.IECType GetECTypeFromGeometryType(Type tnew)
            {
            // Exact match to classtype in converter - it really makes sense to create a conficting method though.
            Bentley.ECObjects.Schema.IECType ecType = null;
            if (typeof (Bentley.GeometryNET.Common.IGeometry).IsAssignableFrom (tnew))
                {
                // found a class derived from IGeometryDotNet..
                try
                    {
                    // GetKnownGeometryType may throw; that is treated as no match so the lookups
                    // below still run.
                    ecType = Bentley.ECObjects.ECObjects.GetKnownGeometryType (tnew);
                    }
                catch
                    {
                    ecType = null;
                    }
                }
            if (ecType == null)
                ecType = Bentley.ECObjects.ECObjects.GetKnownType (tnew.FullName.ToString ());
            if (ecType == null)
                {
                if (typeof (Bentley.GeometryNET.DPoint3d).IsAssignableFrom (tnew))
                    {
                    ecType = Bentley.ECObjects.ECObjects.PointType;
                    }
                else if (typeof (Bentley.GeometryNET.DPoint2d).IsAssignableFrom (tnew))
                    {
                    ecType = Bentley.ECObjects.ECObjects.Point2dType;
                    }
                }
            return ecType;
            }

        /// <summary>
        /// Handle a property/field name with a type
        /// </summary>
        /// <param name="schema">The schema object</param>
        /// <param name="type">the type of the property</param>
        /// <param name="accessname">the name of the property</param>
        /// <param name="classToCreate">the class to create the properties for</param>
        internal static void HandleProperty(Bentley.ECObjects.Schema.IECSchema schema, Type type, string accessname, Bentley.ECObjects.Schema.ECClass classToCreate)
            {
            if (type.IsArray)
                {
                HandleArray(schema, type, accessname, classToCreate);
                }
            else if (IsPrimitive(type) || type.IsPrimitive)
                {
                if (IsPrimitive(type))
                {
                    CreatePrimitiveProperty(schema, type, accessname, classToCreate);
                }
                else
                {
                    throw new NotImplementedException(string.Format("The data type '{0}' is not supported at this time.", type.ToString()));
                }
                    }
            else if (IsSerializableGeometry(type))
                {
                HandleGeometryType (schema, type, accessname, classToCreate);
                }
            else if (type.IsEnum)
                {
                HandleEnum(schema, type, accessname, classToCreate);
                }
            else
                {
                // Anything not array, primitive, geometry or enum becomes a nested struct class.
                HandleStruct(schema, type, accessname, classToCreate);
                }
            }
        /// <summary>
        /// Creats a geometry type (Bentley.GeometryNet.IGeometery object)
        /// </summary>
        /// <param name="schema">the schema</param>
        /// <param name="type">the source type</param>
        /// <param name="accessname">accessor name</param>
        /// <param name="classToCreate">class to add the geometry attribute to</param>
        internal static void HandleGeometryType(Bentley.ECObjects.Schema.IECSchema schema, Type type, string accessname, Bentley.ECObjects.Schema.ECClass classToCreate)
            {
            // Get the type
            Bentley.ECObjects.Schema.ECProperty ecProperty = new Bentley.ECObjects.Schema.ECProperty(accessname, GetECType(schema, type));
            classToCreate.Add(ecProperty);
            }
        /// <summary>
        /// Handle the members of a type with fields - created the appropriatate with attribute as well
        /// </summary>
        /// <param name="schema">the schema</param>
        /// <param name="type">the source type</param>
        /// <param name="classToCreate">the class to create the properties for</param>
        /// <param name="refSchemas">the reference schemas</param>
        private static void HandleFieldMembers(Bentley.ECObjects.Schema.IECSchema schema, Type type, Bentley.ECObjects.Schema.ECClass classToCreate, Dictionary<string, Bentley.ECObjects.Schema.IECSchema> refSchemas)
            {
            // Only public instance fields are scanned; IModelIgnoreAttribute wins over every other
            // attribute.
            System.Reflection.FieldInfo[] fieldsInfo = type.GetFields();
            foreach (System.Reflection.FieldInfo finfo in fieldsInfo)
                {
                object[] propertyAttribute = finfo.GetCustomAttributes (typeof (IModelPropertyAttribute), true);
                object[] relationAttribute = finfo.GetCustomAttributes (typeof (IModelRelationAttribute), true);
                object[] ignoreAttribute = finfo.GetCustomAttributes (typeof (IModelIgnoreAttribute), true);
                if (ignoreAttribute.Length > 0)
                    continue;
                // On fields, a property attribute is checked before a relation attribute, so a
                // field with both is mapped as a plain property.
                if (propertyAttribute.Length > 0)
                    {
                    HandleProperty (schema, finfo.FieldType, ((IModelPropertyAttribute)(propertyAttribute[0])).Name, classToCreate);
                    // The unit is read through the CLR member name but written under the renamed
                    // EC property name.
                    HandlePropertyUnit(schema, type, finfo.Name, classToCreate[((IModelPropertyAttribute)(propertyAttribute[0])).Name]);
                    }
                else if (relationAttribute.Length > 0)
                    {
                    CreateRelationships (schema, finfo.FieldType, (IModelRelationAttribute)(relationAttribute[0]), classToCreate, refSchemas);
                    }
                else
                    {
                    HandleProperty (schema, finfo.FieldType, finfo.Name, classToCreate);
                    HandlePropertyUnit(schema, type, finfo.Name, classToCreate[finfo.Name]);
                    }
                }
            }

        /// <summary>
        /// Handle the members of a type with properties - created the appropriatate with attribute as well
        /// </summary>
        /// <param name="schema">the schema</param>
        /// <param name="type">the source type</param>
        /// <param name="classToCreate">the class to create the properties for</param>
        /// <param name="refSchemas">reference schemas</param>
        private static void HandlePropertyMembers(Bentley.ECObjects.Schema.IECSchema schema, Type type, Bentley.ECObjects.Schema.ECClass classToCreate, Dictionary<string, Bentley.ECObjects.Schema.IECSchema> refSchemas)
            {
            System.Reflection.PropertyInfo[] propertyInfo = type.GetProperties ();
            foreach (System.Reflection.PropertyInfo pinfo in propertyInfo)
                {
                // exclude bentley structs, there needs to be a better way of deciding which bentley objects I want produced via my reflection....
                if (pinfo.PropertyType.FullName.IndexOf("Bentley.") == 0 && !pinfo.PropertyType.FullName.Contains("Bentley.GeometryNET"))
                    {
                    continue;
                    }
                object[] relationAttribute = pinfo.GetCustomAttributes (typeof (IModelRelationAttribute), true);
                object[] propertyAttribute = pinfo.GetCustomAttributes(typeof(IModelPropertyAttribute), true);
                object[] ignoreAttribute = pinfo.GetCustomAttributes(typeof(IModelIgnoreAttribute), true);
                if (ignoreAttribute.Length > 0)
                    {
                    continue;
                    }
                // On properties a relation attribute wins over a property attribute, the opposite
                // order from fields.
                if (relationAttribute.Length > 0)
                    {
                    CreateRelationships (schema, pinfo.PropertyType, (IModelRelationAttribute)(relationAttribute[0]), classToCreate, refSchemas);
                    }
                else if (propertyAttribute.Length > 0)
                    {
                    HandleProperty(schema, pinfo.PropertyType, ((IModelPropertyAttribute)(propertyAttribute[0])).Name, classToCreate);
                    HandlePropertyUnit(schema, type, pinfo.Name, classToCreate[((IModelPropertyAttribute)(propertyAttribute[0])).Name]);
                    }
                else
                    {
                    HandleProperty (schema, pinfo.PropertyType, pinfo.Name, classToCreate);
                    HandlePropertyUnit (schema, type, pinfo.Name, classToCreate[pinfo.Name]);
                    }
                }
            }

        /// <summary>
        /// Create a primitive type from the 
        /// </summary>
        /// <param name="schema">the schema</param>
        /// <param name="type">the type</param>
        /// <param name="accessname">the access name of the type</param>
        /// <param name="classToCreate">the class to create the names</param>
        internal static void CreatePrimitiveProperty(Bentley.ECObjects.Schema.IECSchema schema, System.Type type, string accessname, Bentley.ECObjects.Schema.ECClass classToCreate)
            {
            // Get the type
            Bentley.ECObjects.Schema.ECProperty p = new Bentley.ECObjects.Schema.ECProperty(accessname, GetECType(schema, type));
            classToCreate.Add(p);
            }


        /// <summary>
        /// Writes a unit specification into the schema only when the member is numeric and carries
        /// IModelUnitAttribute.
        /// </summary>
        private static void HandlePropertyUnit(Bentley.ECObjects.Schema.IECSchema schema, Type type, string name, Bentley.ECObjects.Schema.IECProperty p)
            {
            Bentley.Units.Core.Unit memoryUnit = null;
            Bentley.Units.Core.Unit unit = GetPropertyUnit(type, name, ref memoryUnit);
            if (unit != null)
                {
                Bentley.Units.Core.UnitSpecification spec = new Bentley.Units.Core.UnitSpecification
                    {
                    ClassName    = p.ClassDefinition.Name,
                    PropertyName = p.Name,
                    Unit         = unit
                    };

                Bentley.ECObjects.Units.UnitsSchemaCreator.AddUnitSpecificationToSchema(schema, spec, true);
                }
            }

        internal static Bentley.Units.Core.Unit GetPropertyUnit(Type type, string name, ref Bentley.Units.Core.Unit MemoryUnit)
            {
            // A field with this name takes precedence; its property is only checked when no public
            // field exists.
            var finfo = type.GetField(name);
            CustomAttribute.IModelUnitAttribute[] attrs = null;
            if (finfo != null)
                {
                if (IsNumber(finfo.FieldType))
                    {
                    attrs = (CustomAttribute.IModelUnitAttribute[]) finfo.GetCustomAttributes(typeof (IModelUnitAttribute), true);
                    }
                }
            else
                {
                var pinfo = type.GetProperty(name);
                if (pinfo != null)
                    {
                    if (IsNumber(pinfo.PropertyType))
                        {
                        attrs = (CustomAttribute.IModelUnitAttribute[]) pinfo.GetCustomAttributes(typeof (IModelUnitAttribute), true);
                        }
                    }
                }
            if (attrs != null && attrs.Length > 0)
                {
                // The memory unit goes out through the ref parameter while the persistent unit is
                // what gets stored in the schema.
                MemoryUnit = attrs[0].MemoryUnit;
                return attrs[0].PersistentUnit;
                }
            return null;
            }

        /// <summary>
        /// Handle a primitive array
        /// </summary>
        /// <param name="schema">the schema</param>
        /// <param name="type">the type</param>
        /// <param name="accessname">the access name of the type</param>
        /// <param name="classToCreate">the class to create the names</param>
        internal static void HandleArray(Bentley.ECObjects.Schema.IECSchema schema, System.Type type, string accessname, Bentley.ECObjects.Schema.ECClass classToCreate)
            {
            Type elementType = type.GetElementType();
            // The element type goes through GetECType, so struct element types add a struct class
            // to the schema.
            Bentley.ECObjects.Schema.IECType unitType = GetECType(schema, elementType);
            Bentley.ECObjects.Schema.IECArrayType arrayType = new Bentley.ECObjects.Schema.ECArrayType(unitType);
            Bentley.ECObjects.Schema.IECProperty structProperty = new Bentley.ECObjects.Schema.ECProperty(accessname, arrayType);
            classToCreate.Add(structProperty);
            }

        /// <summary>
        /// Handles converting the type to an ECStruct
        /// </summary>
        /// <param name="schema">the schema</param>
        /// <param name="type">the source type</param>
        /// <param name="accessname">the class to create the properties for</param>
        /// <param name="classToCreate">the class to create the properties for</param>
        internal static void HandleStruct(Bentley.ECObjects.Schema.IECSchema schema, System.Type type, string accessname, Bentley.ECObjects.Schema.ECClass classToCreate)
            {
            // Create the new class that will be a struct
            string name = type.Name;
            CustomAttribute.IModelClassAttribute modelAttr = GetIModelClassAttribute(type);
            if (modelAttr != null)
                {
                if (modelAttr.Name != null)
                    name = modelAttr.Name;
                }
            // struct names cannot have certain characters so filter them out
            name = new string (Array.FindAll<char>(name.ToCharArray(), (c => (char.IsLetterOrDigit(c) || char.IsWhiteSpace(c) || c == '_'))));
            Bentley.ECObjects.Schema.ECClass structClass = schema.GetClass(name) as Bentley.ECObjects.Schema.ECClass;
            if (structClass != null)
                {
                classToCreate.Add (new Bentley.ECObjects.Schema.ECProperty (accessname, structClass));
                return;
                }
            structClass = new Bentley.ECObjects.Schema.ECClass (name, true);
            // A new struct class is added only when no class of this name exists yet.
            schema.AddClass (structClass);

            // Create the new struct, add handle the fields of the struct, then the properties of the struct
            FieldInfo[] fields = type.GetFields();
            for (int i = 0; i < fields.Length; i++)
                {
                object[] propertyAttribute = fields[i].GetCustomAttributes (typeof (IModelPropertyAttribute), true);
                object[] relationAttribute = fields[i].GetCustomAttributes (typeof (IModelRelationAttribute), true);
                // Relationship members have no meaning inside a struct and are skipped.
                if (relationAttribute.Length > 0)
                    {
                    continue;
                    }
                if (propertyAttribute.Length > 0)
                    {
                    HandleProperty (schema, fields[i].FieldType, ((IModelPropertyAttribute)(propertyAttribute[0])).Name, structClass);
                    HandlePropertyUnit(schema, type, fields[i].Name, structClass[((IModelPropertyAttribute)(propertyAttribute[0])).Name]);
                    }
                else
                    {
                    HandleProperty (schema, fields[i].FieldType, fields[i].Name, structClass);
                    HandlePropertyUnit(schema, type, fields[i].Name, structClass[fields[i].Name]);
                    }
                }

            PropertyInfo[] properties = type.GetProperties();
            for (int i = 0; i < properties.Length; i++)
                {
                // Unlike the other member scans, every Bentley-namespaced property is skipped
                // here, GeometryNET included.
                if (properties[i].PropertyType.FullName.IndexOf ("Bentley.") == 0)
                    {
                    continue;
                    }
                object[] relationAttribute = properties[i].GetCustomAttributes(typeof(IModelRelationAttribute), true);
                object[] propertyAttribute = properties[i].GetCustomAttributes(typeof(IModelPropertyAttribute), true);
                if (relationAttribute.Length > 0)
                    {
                    continue;
                    }
                if (propertyAttribute.Length > 0)
                    {
                    HandleProperty(schema, properties[i].PropertyType, ((IModelPropertyAttribute)(propertyAttribute[0])).Name, structClass);
                    HandlePropertyUnit(schema, type, properties[i].Name, structClass[((IModelPropertyAttribute)(propertyAttribute[0])).Name]);
                    }
                else
                    {
                    HandleProperty(schema, properties[i].PropertyType, properties[i].Name, structClass);
                    HandlePropertyUnit(schema, type, properties[i].Name, structClass[properties[i].Name]);
                    }
                }
            // Now add the struct property to the class that is being created
            classToCreate.Add (new Bentley.ECObjects.Schema.ECProperty (accessname, structClass));
            }


        /// <summary>
        /// Handles creating an enumeration type, which is a string
        /// </summary>
        /// <param name="schema">the schema</param>
        /// <param name="type">the source type</param>
        /// <param name="accessname">the class to create the properties for</param>
        /// <param name="classToCreate">the class to create the properties for</param>
        internal static void HandleEnum(Bentley.ECObjects.Schema.IECSchema schema, System.Type type, string accessname, Bentley.ECObjects.Schema.ECClass classToCreate)
            {
            // Enums are stored as their string form, so the member count and values of the enum
            // are not recorded.
            Type stringType = typeof (string);
            // Get the type
            Bentley.ECObjects.Schema.ECProperty p = new Bentley.ECObjects.Schema.ECProperty(accessname, GetECType(schema, stringType));
            classToCreate.Add(p);
            }

        /// <summary>
        /// Original handling for structs
        /// </summary>
        /// <param name="schema">The Schema</param>
        /// <param name="type">The type under consideration</param>
        /// <param name="classToCreate">The class to add to</param>
        internal static void CreateTargetClassProperty(Bentley.ECObjects.Schema.IECSchema schema, Type type, Bentley.ECObjects.Schema.ECClass classToCreate)
            {
            // Only arrays, listed primitives and structs are handled; enums and geometry fall to
            // HandleStruct.
            FieldInfo[] fieldsInfo = type.GetFields();
            for (int i = 0; i < fieldsInfo.Length; i++)
                {
                FieldInfo finfo = fieldsInfo[i];
                Type returnType = finfo.FieldType;
                if (returnType.IsArray)
                    {
                    string accessname = finfo.Name;
                    HandleArray(schema, returnType, accessname, classToCreate);
                    }
                else if (IsPrimitive (returnType))
                    {
                    string accessname = finfo.Name;
                    CreatePrimitiveProperty (schema, returnType, accessname, classToCreate);
                    }
                else
                    {
                    string accessname = finfo.Name;
                    HandleStruct(schema, returnType, accessname, classToCreate);
                    }
                }
            }


        #region Used for C# serialization
       /// <summary>
        /// Create a property for the class given a name 
        /// </summary>
        /// <param name="propertyName">the name of the property</param>
        /// <param name="propertyType">the type of the property</param>
        /// <returns></returns>
        public Property CreateProperty(string propertyName, Type propertyType)
            {
            if (propertyName != null && propertyType != null)
                {
                //    if (these are some of the data types we don't support)
                if (propertyType.Name == "List`1")
                    return null;
                if (propertyType.IsClass)
                    if (propertyType.FullName != "System.String")
                        if (!propertyType.IsArray)
                            return null;
                bool doesNotExist = true;
                foreach (Bentley.ECObjects.Schema.ECProperty ecProperty in this.ECClass)
                    {
                    // The duplicate check ignores case, so "Width" and "width" cannot both be
                    // added.
                    if (propertyName.ToLower() == ecProperty.Name.ToLower())
                        {
                        doesNotExist = false;
                        break;
                        }
                    }

                if (doesNotExist)
                    {
                    // Add any new properties that are primitive types to our class
                    HandleProperty(m_schema.m_ecschema, propertyType, propertyName, (Bentley.ECObjects.Schema.ECClass)this.ECClass);

                    // Create a new property too
                    return new Property(propertyName, propertyType);
                    }
                }
            // Null also for null arguments and for a name already in the class.
            return null;
            }
        #endregion


        /// <summary>
        /// Gets the schema for this class
        /// </summary>
        public Schema Schema { get { return m_schema; } }
        internal Class (Bentley.ECObjects.Schema.IECClass c, Schema m)
            {
            this.ecClass = c;
            this.m_schema = m;
            }

        internal Class (string className, Schema m)
            {
            this.ecClass = new Bentley.ECObjects.Schema.ECClass (className);
            this.m_schema = m;
            }

        /// <summary>
        /// Gets the underlying ECClass
        /// </summary>
        public Bentley.ECObjects.Schema.IECClass ECClass { get { return this.ecClass; } }
        /// <summary>
        /// Get the ECName of this object
        /// </summary>
        public string Name { get { return this.ecClass.Name; } }
        /// <summary>
        /// Gets the relationships for this class
        /// </summary>
        public IEnumerable<Relationship> Relationships
            {
            get
                {
                // Walks every schema in the model, so relationships defined in other schemas are
                // included too.
                foreach (Schema schema in Schema.IModel.Schemas)
                    {
                    Bentley.ECObjects.Schema.IECRelationshipClass[] rels = schema.ECSchema.GetRelationshipClasses ();

                    foreach (Bentley.ECObjects.Schema.IECRelationshipClass rel in rels)
                        {
                        // The source side is checked first, so a relationship from this class to
                        // itself is yielded once, as a source.
                        if (rel.Source.ContainsClass (this.ecClass) || rel.Source.SupportsClass (this.ecClass))
                            {
                            // Only the first target class is used; the new Class gets this class's
                            // schema even when the target lives in another one.
                            yield return new Relationship (rel.Name, this, new Class (rel.Target.GetClasses ()[0].Class, this.Schema), rel);
                            }
                        else if (rel.Target.ContainsClass (this.ecClass) || rel.Target.SupportsClass (this.ecClass))
                            {
                            yield return new Relationship (rel.Name, new Class (rel.Source.GetClasses ()[0].Class, this.Schema), this, rel);
                            }
                        }
                    }
                }
            }

        private Bentley.Units.Core.Unit getPropertyUnit(Bentley.ECObjects.Schema.IECProperty p, Bentley.ECObjects.Units.ECSchemaUnitsManager manager)
            {
            Bentley.Units.Core.Unit unit = null;
            if (manager != null)
                {
                // Any failure while reading the unit specification is treated as having no unit.
                try
                    {
                    var spec = manager.GetUnitSpecification(p);
                    if (spec != null)
                        {
                        unit = spec.Unit;
                        }
                    }
                catch
                    {
                    }
                }

            return unit;
            }
        
        /// <summary>
        /// Is this the same class
        /// </summary>
        /// <param name="obj">the object to compare to</param>
        /// <returns>true if the object for the same name and schema</returns>
        public override bool Equals(object obj)
        {
            if (obj is Class)
            {
                var refItem = obj as Class;
                // Equality is by class name and schema name; Schema must be non-null on both
                // sides.
                return this.Name.Equals(refItem.Name) && this.Schema.Name.Equals(refItem.Schema.Name);
            }
            else
            {
                return base.Equals(obj);
            }
        }

        /// <summary>
        /// Get the hash code for checking contains
        /// </summary>
        /// <returns>the int</returns>
        public override int GetHashCode()
        {
            if (this.ecClass == null || this.Name == null)
                return 0;
            // Hashes the name only, which stays consistent with Equals because equal classes have
            // equal names.
            return this.Name.GetHashCode();
        }
    }

    /// <summary>
    /// The meta data representation of a property
    /// </summary>
    public class Property
        {
        /// <summary>
        /// The Unit of the property for formatting this object
        /// </summary>
        public Bentley.Units.Core.Unit Unit;
        /// <summary>
        /// Initializes a Property
        /// </summary>
        public Property()
            {
            }

        /// <summary>
        /// Initializes a Property
        /// </summary>
        /// <param name="propertyName">The internal name for this property</param>
        /// <param name="propertyType">The Type of this property</param>
        public Property(string propertyName, System.Type propertyType)
            {
            this.Name = propertyName;
            this.CLRType = propertyType;
            }

        /// <summary>
        /// Gets or sets the Name of this property - an internal name.  This should not be changed
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the CLR type as .NET would display it.
        /// </summary>
        public Type CLRType { get; set;  }

        /// <summary>
        /// Gets or sets whether this property refers to an array of other objects
        /// </summary>
        public bool IsArray { get;  set; }

        /// <summary>
        /// Gets or sets whether or not the property is a struct
        /// </summary>
        public bool IsStruct { get; set; }  // this could be a geometry type

        /// <summary>
        /// Gets or sets the category of this property.
        /// </summary>
        public string Category { get; set; }

        /// <summary>
        /// Gets whether or not the type of this property is a number
        /// </summary>
        public bool IsNumberic
            {
            get
                {
                // UInt64 counts here but not in Class.IsNumber, so such a property is numeric here
                // without ever getting a unit.
                return  CLRType == typeof(Byte) ||
                        CLRType == typeof(Int16) ||
                        CLRType == typeof(int) ||
                        CLRType == typeof(Int64) ||

                        CLRType == typeof(SByte) ||
                        CLRType == typeof(UInt16) ||
                        CLRType == typeof(UInt32) ||
                        CLRType == typeof(UInt64) ||

                        CLRType == typeof(decimal) || 
                        CLRType == typeof(double) ||
                        CLRType == typeof(Single);
                }
            }
        }


    /// <summary>
    /// Class for the iModelRelationship attribute - supports the new iModel member attributes
    /// </summary>
    public class Relationship
        {
        public Class Source;
        public Class Target;
        public string Name;
        public Bentley.ECObjects.Schema.IECRelationshipClass ECRelationshipClass;
        internal Relationship(string name, Class source, Class target, Bentley.ECObjects.Schema.IECRelationshipClass r)
            {
            this.Name = name;
            this.Source = source;
            this.Target = target;
            this.ECRelationshipClass = r;
            }

        public bool IsImpliedFrom(Relationship relation)
            {
            // True when the given relationship's ends are of this relationship's source and target
            // classes, and it is a different relationship class.
            return Bentley.ECObjects.Schema.ECClassHelper.IsOfClass(relation.Source.ECClass, this.Source.ECClass.Name, this.Source.ECClass.Schema.Name) &&
                Bentley.ECObjects.Schema.ECClassHelper.IsOfClass(relation.Target.ECClass, this.Target.ECClass.Name, this.Target.ECClass.Schema.Name) &&
                !(this.ECRelationshipClass == relation.ECRelationshipClass);
            }
        }
    }
    #pragma warning restore 1591 // restore warnings on missing comments
