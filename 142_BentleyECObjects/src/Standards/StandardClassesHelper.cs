using System;
using Bentley.Exceptions;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using SchemaStandards = Bentley.ECObjects.Standards.StandardSchemas;


namespace Bentley.ECObjects.Standards
    {
    /// <summary>
    /// This class assists in the creation of standard classes.
    /// </summary>
    public class StandardClassesHelper
        {
        private const string Instance_Count_Class_Name = "InstanceCount";
        /// <summary>
        /// Each class is resolved lazily on first access and then kept for the life of the process.
        /// </summary>
        private static IECClass s_instanceCountClass = null;

        private const string Any_Class_Name = "AnyClass";
        private static IECClass s_anyClass = null;

        private const string ECSchemaInfo_Class_Name = "ECSchemaInfo";
        private static IECClass s_ecSchemaInfoClass = null;

        private static IECClass s_supplementalSchemaMetaDataClass = null;
        private const string SupplementalSchemaMetaData_ClassName = "SupplementalSchemaMetaData";


        ///<summary>This is the name of the property that specifies the name of the class.</summary>
        public const string InstanceCount_ClassName_Property = "ECClassName";
        
        ///<summary>This is the name of the property that specifies the name of the schema containing the class specified by the ECClassName ECProperty.</summary>
        public const string InstanceCount_SchemaName_Property = "ECSchemaName";
        
        ///<summary>This is the name of the property that specifies how many instances of the class the number represents.</summary>
        public const string InstanceCount_Count_Property = "Count";

        /// <summary>
        /// Only SupplementalSchemaMetadata takes this lock. The other lazy properties assign
        /// without locking, so at worst two threads look up the same class.
        /// </summary>
        private static object s_lock = new object ();


        ///<summary>Gets the IECClass that represents the standard ECClass "InstanceCount".</summary>
        /// <exception cref="EnvironmentalException">If the IECClass cannot be located.</exception>
        public static IECClass InstanceCountClass
            {
            get
                {
                if (null == s_instanceCountClass)
                    {
                    // A missing class is reported as an environment problem, because it depends on
                    // the standard schema being registered.
                    s_instanceCountClass = SchemaStandards.Bentley_Standard_Classes_Schema[Instance_Count_Class_Name];
                    if (null == s_instanceCountClass)
                        throw ThrowingPolicy.Apply (new EnvironmentalException("Failed to locate standard class \"" + Instance_Count_Class_Name + "\" which should always be locatable. Is Bentley_Standard_Classes schema registered?"));
                    }
                return s_instanceCountClass;
                }
            }
         
        /// <summary>
        /// Creates an <see cref="IECInstance"/> that represents the standard class "InstanceCount".
        /// </summary>
        /// <param name="schemaName">Name of the schema the class named by className is located in.</param>
        /// <param name="className">Name of the class whose instance count this class will be specifying.</param>
        /// <param name="instanceCount">The number of instances of the named class.</param>
        /// <returns>An instance of "InstanceCount".</returns>
        public static IECInstance CreateInstanceCountInstance (string schemaName, string className, int instanceCount)
            {
            if (null == schemaName)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("schemaName"));
            if (null == className)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("className"));
            // Zero is allowed, since a class may have no instances.
            if (instanceCount < 0)
                throw ThrowingPolicy.Apply (new ProgrammerException ("instanceCount must be greater or equal than 0."));

            IECInstance instance;
            // Every call returns a new instance, so callers may modify it freely.
            instance = InstanceCountClass.CreateInstance ();

            instance.SetAsString (InstanceCount_SchemaName_Property, schemaName);
            instance.SetAsString(InstanceCount_ClassName_Property, className);
            // The count is stored as an int, so the range is 0 to int.MaxValue.
            instance [InstanceCount_Count_Property].IntValue = instanceCount;
            return instance;
            }

        ///<summary>Gets the IECClass that represents the standard ECClass "SupplementalSchemaMetaData".</summary>
        public static IECClass SupplementalSchemaMetadata
            {
            get
                {
                if (null == s_supplementalSchemaMetaDataClass)
                    {
                    lock (s_lock)
                        {
                        // Checked again inside the lock so that only one thread performs the
                        // lookup. Unlike the other properties, this one does not throw when the
                        // class is missing. It returns null instead.
                        if (null == s_supplementalSchemaMetaDataClass)
                            {
                            s_supplementalSchemaMetaDataClass = SchemaStandards.Bentley_Standard_CustomAttributes [SupplementalSchemaMetaData_ClassName];
                            }
                        }
                    }
                return s_supplementalSchemaMetaDataClass;
                }
            }

        ///<summary>Gets the IECClass that represents the standard ECClass "AnyClass".</summary>
        /// <exception cref="EnvironmentalException">If the IECClass cannot be located.</exception>
        public static IECClass AnyClass
            {
            get
                {
                if (null == s_anyClass)
                    {
                    // A missing class throws, so the cache is never filled with null and the
                    // lookup is retried on the next access.
                    s_anyClass = SchemaStandards.Bentley_Standard_Classes_Schema[Any_Class_Name];
                    if (null == s_anyClass)
                        throw ThrowingPolicy.Apply(new EnvironmentalException("Failed to locate standard class \"" + Any_Class_Name + "\" which should always be locatable. Is Bentley_Standard_Classes schema registered?"));
                    }
                return s_anyClass;
                }
            }

        ///<summary>Gets the IECClass that represents the standard class.</summary>
        public static IECClass ECSchemaInfoClass
            {
            get
                {
                if (null == s_ecSchemaInfoClass)
                    {
                    // A missing class throws, so the cache is never filled with null and the
                    // lookup is retried on the next access.
                    s_ecSchemaInfoClass = SchemaStandards.Bentley_Standard_Classes_Schema[ECSchemaInfo_Class_Name];
                    if (null == s_ecSchemaInfoClass)
                        throw ThrowingPolicy.Apply (new EnvironmentalException("Failed to locate standard class \"" + ECSchemaInfo_Class_Name + "\" which should always be locatable. Is Bentley_Standard_Classes schema registered?"));
                    }
                return s_ecSchemaInfoClass;
                }
            }
         
        /// <summary>
        /// Creates an <see cref="IECInstance"/> that represents the standard class "ECSchemaInfo".
        /// </summary>
        /// <param name="name">Name of the schema.</param>
        /// <param name="versionMajor">The major version of the schema.</param>
        /// <param name="versionMinor">The minor version of the schema.</param>
        /// <returns>An instance of "ECSchemaInfo".</returns>
        public static IECInstance CreateECSchemaInfoInstance (string name, int versionMajor, int versionMinor)
            {
            if (null == name)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("name"));
            // Zero is allowed for both version numbers. For example, version 1.0 passes 1 and 0.
            if (versionMajor < 0)
                throw ThrowingPolicy.Apply (new ProgrammerException ("majorVersion must be greater or equal than 0."));
            if (versionMinor < 0)
                throw ThrowingPolicy.Apply (new ProgrammerException ("minorVersion must be greater or equal than 0."));

            IECInstance instance;
            instance = ECSchemaInfoClass.CreateInstance ();

            // The property name constants are declared after this method. Their order in the class
            // does not matter because they are const.
            instance.SetAsString (ECSchemaInfo_Name_Property, name);
            instance [ECSchemaInfo_VersionMajor_Property].IntValue = versionMajor;
            instance [ECSchemaInfo_VersionMinor_Property].IntValue = versionMinor;
            return instance;
            }

        ///<summary>This is the name of the property that specifies the schema</summary>
        public const string ECSchemaInfo_Name_Property = "Name";
        ///<summary>This is the name of the property that specifies the major version of the schema.</summary>
        public const string ECSchemaInfo_VersionMajor_Property = "VersionMajor";
        ///<summary>This is the name of the property that specifies the minor version of the schema.</summary>
        public const string ECSchemaInfo_VersionMinor_Property = "VersionMinor";
        }
    }
