using System;

namespace Bentley.EC.SchemaMapping.SQLBuilder
    {
    /// <summary>A part of a SQL statement; Value holds what the token stands for.</summary>
    public abstract class Token
        {
        protected Token(object value) { Value = value; }
        public object Value { get; private set; }
        public override string ToString() { return Value == null ? string.Empty : Value.ToString(); }
        }

    /// <summary>Thrown when a statement can't be built from the class map.</summary>
    [Serializable]
    [CLSCompliant(false)]
    public class SQLStatementBuilderException : Bentley.Exceptions.EnvironmentalException
        {
        public SQLStatementBuilderException(string mesg) : base(mesg) { }
        }

    /// <summary>Thrown when a table's name pattern can't be read for substitution.</summary>
    [Serializable]
    [CLSCompliant(false)]
    public class TableNamePatternAccessException : Bentley.Exceptions.EnvironmentalException
        {
        public TableNamePatternAccessException(string mesg) : base(mesg) { }
        }
    }
