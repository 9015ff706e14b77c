using System;

namespace Renbevia.DotNetDSI.DataEngine
{
    /// <summary>
    /// Used to contain metadata about a parameter
    /// </summary>
    public class ParameterMetadata
    {
        #region Construction

        /// <summary>
        /// Constructor for the ParameterMetadata class.
        /// </summary>
        /// <param name="number">Ordinal number of this parameter</param>
        /// <param name="direction">Whether the parameter is an input or output param</param>
        /// <param name="typeMetadata">Type metadata</param>
        /// <param name="name">Name of the column</param>
        /// <param name="isCaseSensitive">Whether the parameter value is case sensitive</param>
        /// <param name="nullability">Whether the column is nullable</param>
        public ParameterMetadata( int number, ParameterDirection direction, TypeMetadata typeMetadata, string name, bool isCaseSensitive, Nullability nullability )
        {
            // Length is set to -1 because this overload takes no length; -1 marks the maximum size
            // as not given, so callers must not read it as a real limit.
            Direction = direction;
            IsCaseSensitive = isCaseSensitive;
            Name = name;
            Nullability = nullability;
            Number = number;
            TypeMetadata = typeMetadata;
            Length = -1;
        }

        /// <summary>
        /// Constructor for the ParameterMetadata class.
        /// </summary>
        /// <param name="number">Ordinal number of this parameter</param>
        /// <param name="direction">Whether the parameter is an input or output param</param>
        /// <param name="typeMetadata">Type metadata</param>
        /// <param name="isCaseSensitive">Whether the parameter value is case sensitive</param>
        public ParameterMetadata( int number, ParameterDirection direction, TypeMetadata typeMetadata, bool isCaseSensitive )
        {
            // This overload takes no name or nullability, so Name stays null and Nullability is
            // Unknown; consumers must handle a nameless parameter.
            Direction = direction;
            IsCaseSensitive = isCaseSensitive;
            Number = number;
            TypeMetadata = typeMetadata;
            Name = null;
            Nullability = Nullability.Unknown;
            // As in the named overload without a length, -1 stands for a length that was not
            // supplied.
            Length = -1;
        }

        /// <summary>
        /// Constructor for the ParameterMetadata class.
        /// </summary>
        /// <param name="number">Ordinal number of this parameter</param>
        /// <param name="direction">Whether the parameter is an input or output param</param>
        /// <param name="typeMetadata">Type metadata</param>
        /// <param name="name">Name of the column</param>
        /// <param name="isCaseSensitive">Whether the parameter value is case sensitive</param>
        /// <param name="length">Maximum size of the parameter value </param>
        /// <param name="nullability">Whether the column is nullable</param>
        public ParameterMetadata( int number, ParameterDirection direction, TypeMetadata typeMetadata, long length, string name, bool isCaseSensitive, Nullability nullability )
        {
            // The length is stored exactly as passed, with no range check, so zero or a negative
            // value reaches consumers unchanged.
            Direction = direction;
            IsCaseSensitive = isCaseSensitive;
            Length = length;
            Name = name;
            Nullability = nullability;
            Number = number;
            TypeMetadata = typeMetadata;
        }

        /// <summary>
        /// Constructor for the ParameterMetadata class.
        /// </summary>
        /// <param name="number">Ordinal number of this parameter</param>
        /// <param name="direction">Whether the parameter is an input or output param</param>
        /// <param name="typeMetadata">Type metadata</param>
        /// <param name="length">Maximum size of the parameter value </param>
        /// <param name="isCaseSensitive">Whether the parameter value is case sensitive</param>
        public ParameterMetadata( int number, ParameterDirection direction, TypeMetadata typeMetadata, long length, bool isCaseSensitive )
        {
            // Name is null and Nullability is Unknown here, the same defaults as the other
            // nameless overload, so the two stay interchangeable apart from Length.
            Direction = direction;
            IsCaseSensitive = isCaseSensitive;
            Length = length;
            Number = number;
            TypeMetadata = typeMetadata;
            Name = null;
            Nullability = Nullability.Unknown;
        }

        #endregion Construction

        #region Public Properties

        /// <summary>
        /// Direction of the parameter
        /// </summary>
        public ParameterDirection Direction { get; private set; }

        /// <summary>
        /// Flag indicating whether this parameter is case sensitive
        /// </summary>
        public bool IsCaseSensitive { get; private set; }

        /// <summary>
        /// The maximum length of a value to be loaded into the parameter. Parameter values longer than the length will be truncated to fit the length.
        /// </summary>
        public long Length { get; private set; }
        
        /// <summary>
        /// Name of the parameter
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Nullability of this parameter
        /// </summary>
        public Nullability Nullability { get; private set; }

        /// <summary>
        /// Ordinal number of this parameter
        /// </summary>
        public int Number { get; private set; }

        /// <summary>
        /// Type metadata
        /// </summary>
        public TypeMetadata TypeMetadata { get; private set; }

        #endregion Public Properties
    }
}
