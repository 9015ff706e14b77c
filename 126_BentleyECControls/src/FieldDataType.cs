using System;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// Specifies the data type of a field.
    /// </summary>
    public enum FieldDataType
    {
        /// <summary>Integer.</summary>
        Integer = 1,

        /// <summary>Real.</summary>
        Real = 2,

        /// <summary>Text.</summary>
        Text = 3,

        /// <summary>LongText.</summary>
        LongText = 4,

        /// <summary>DateTime.</summary>
        DateTime = 5,

        /// <summary>Boolean.</summary>
        Boolean = 6,

        /// <summary>LongBinary.</summary>
        LongBinary = 7,

        /// <summary>Referenced.</summary>
        Referenced = 8,

        /// <summary>Collection.</summary>
        Collection = 9,

        /// <summary>Enumerated.</summary>
        Enumerated = 10
    }
}
