using System;

namespace Bentley.IModel.Core.CustomAttribute
{
    /// <summary>
    /// Enables instances of this class to be persisted to one or more tables.
    /// </summary>
    [AttributeUsage (AttributeTargets.Class)]
    public class IModelClassAttribute : System.Attribute
    {
        public readonly string Name;
        /// <summary>
        /// Optional, unlike Name; when not set through the named argument it stays null.
        /// </summary>
        public string Schema
        {
            get { return schema; }
            set { schema = value; }
        }
        private string schema;

        /// <summary>
        /// Constructor that has one required parameter.
        /// </summary>
        public IModelClassAttribute (string name)
        {
            // Name is fixed at construction, so it can only be given as the positional argument,
            // never as a named one.
            Name = name;
        }
    }

    /// <summary>
    /// Enables instances of this class to be related to one or more other classes.
    /// </summary>
    [AttributeUsage (AttributeTargets.Property | AttributeTargets.Field)]
    public class IModelRelationAttribute : System.Attribute
    {
        public readonly string Name;
        public readonly string TargetName;

        /// <summary>
        /// Constructor that has two required parameters.
        /// </summary>
        public IModelRelationAttribute(string name, string targetname)
        {
            // Both names are fixed at construction and must be given positionally.
            Name = name;
            TargetName = targetname;
        }
    }

    /// <summary>
    /// Enables this schema to be one of the collections of items in the Item library.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public class IModelSchemaAttribute : System.Attribute
    {
        public readonly string SchemaName;
        /// <summary>
        /// A schema declared without an explicit Version reports "1.0".
        /// </summary>
        string version = "1.0";

        public IModelSchemaAttribute(string name)
        {
            SchemaName = name;
        }

        /// <summary>
        /// Gets or sets the version for the schema.
        /// </summary>
        public string Version
        {
            get { return version; }
            set { version = value; }
        }
    }

    /// <summary>
    /// Allows a class property to be persisted to a database table and parameterized.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class IModelPropertyAttribute : System.Attribute
    {
        public readonly string Name;

        public string DisplayLabel
        {
            get;
            set;
        }

        /// <summary>
        /// Identifies a property as unique key in a class.
        /// </summary>
        public bool IsKey
        {
            get;
            set;
        }

        /// <summary>
        /// Identifies if a property is nullable in native code.
        /// </summary>
        public bool IsNullable
        {
            get;
            set;
        }

        /// <summary>
        /// Constructor that has one required parameter.
        /// </summary>
        public IModelPropertyAttribute(string name)
	    {
            Name = name;
	    }
    }

    /// <summary>
    /// Allows a class property to be identified as a unique key in a class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class IModelKeyAttribute : System.Attribute
    {
        /// <summary>
        /// Constructor that allows no parameter.
        /// </summary>
        public IModelKeyAttribute()
	    {
	    }
    }

    /// <summary>
    /// Allows a class property to be ignored.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class IModelIgnoreAttribute : System.Attribute
    {
        /// <summary>
        /// Constructor that allows no parameter.
        /// </summary>
        public IModelIgnoreAttribute()
        {
        }
    }

    /// <summary>
    /// Allows a class property to have units.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class IModelUnitAttribute : System.Attribute
    {
        /// <summary>
        /// Constructor that uses the memory unit as the persistent unit.
        /// </summary>
        public IModelUnitAttribute(string MemoryUnitName)
        {
            // Unit names are resolved once, when the attribute is constructed, against whatever
            // units library is current at that moment.
            m_MemoryUnit = Bentley.Units.Core.LibraryUnits.Current.GetUnit(MemoryUnitName);
            // The single-name form stores in the same unit it holds in memory, so both properties
            // return the same Unit object and no conversion is implied between them.
            m_PersistentUnit = MemoryUnit;
        }

        /// <summary>
        /// Use this form when the stored unit differs from the in-memory unit; each name is
        /// resolved separately, so either lookup can yield a different Unit.
        /// </summary>
        public IModelUnitAttribute(string MemoryUnitName, string PersistentUnitName)
        {
            m_MemoryUnit = Bentley.Units.Core.LibraryUnits.Current.GetUnit(MemoryUnitName);
            m_PersistentUnit = Bentley.Units.Core.LibraryUnits.Current.GetUnit(PersistentUnitName);
        }

        /// <summary>
        /// Read-only, so units can only be chosen through the constructors.
        /// </summary>
        public Bentley.Units.Core.Unit MemoryUnit
        {
            get
            {
                return m_MemoryUnit;
            }
        }

        public Bentley.Units.Core.Unit PersistentUnit
        {
            get
            {
                return m_PersistentUnit;
            }
        }

        private Bentley.Units.Core.Unit m_MemoryUnit;
        private Bentley.Units.Core.Unit m_PersistentUnit;
    }
}
