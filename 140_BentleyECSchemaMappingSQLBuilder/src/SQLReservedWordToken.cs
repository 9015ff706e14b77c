using System;
using Bentley.EC.DBStructure;

namespace Bentley.EC.SchemaMapping.SQLBuilder
    {
    /// <summary>
    /// This token represents SQL-Server reserved words of type <see cref="Bentley.EC.DBStructure.SQLReservedWord"/>
    /// </summary>
    /// <remarks>CLSCompliant = false; As <see cref="System.CLSCompliantAttribute"/> is false, other types must be made CLSCompliant</remarks>
    [CLSCompliant(false)]
    public class SQLReservedWordToken : Token
        {
        /// <summary>
        /// Creates a new reserved word token from the type enumerated in <see cref="Bentley.EC.DBStructure.SQLReservedWord"/>
        /// </summary>
        /// <param name="word">SQL-Server reserved word</param>
        public SQLReservedWordToken(Bentley.EC.DBStructure.SQLReservedWord word) : base(word) { }

        /// <summary>
        /// Gets the reserved word this token represents.
        /// </summary>
        public Bentley.EC.DBStructure.SQLReservedWord Word
            {
            // Reads back the enum passed to the constructor.
            get
                {
                // The converter turns this into SQL by replacing '_' with a space, e.g. INNER_JOIN
                // becomes "INNER JOIN".
                return (Bentley.EC.DBStructure.SQLReservedWord)Value;
                }
            }
        }
    }
