// Stand-in for the Dapper.Contrib package's mapping attributes (not served by the registry here):
// the table name and key markers that the licensing database models are decorated with.
using System;

namespace Dapper.Contrib.Extensions
{
    /// <summary>The table a class maps to.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class TableAttribute : Attribute
    {
        public TableAttribute(string tableName)
        {
            Name = tableName;
        }

        public string Name { get; set; }
    }

    /// <summary>A key that the database generates.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class KeyAttribute : Attribute
    {
    }

    /// <summary>A key that the caller assigns.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ExplicitKeyAttribute : Attribute
    {
    }

    /// <summary>Whether a property is written by inserts and updates.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class WriteAttribute : Attribute
    {
        public WriteAttribute(bool write)
        {
            Write = write;
        }

        public bool Write { get; }
    }
}
