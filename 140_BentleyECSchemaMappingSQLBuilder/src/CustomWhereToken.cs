using System;

namespace Bentley.EC.SchemaMapping.SQLBuilder
    {
        /// <summary>
        /// This token represents a where statement
        /// </summary>
        /// <remarks>Usually used by Relationship Mappings have CustomWhere statemenst</remarks>
        /// <example><see cref="SQLBuilderHelper.CreateSelectBaseClassStatement"/> the custom where is appended to the end of the query using this token</example>
        [CLSCompliant(false)]
    public class CustomWhereToken : Token
        {
        /// <summary>
        /// Creates a new CustomWhereToken
        /// </summary>
        /// <param name="classMap">The <see cref="Bentley.EC.SchemaMapping"/> constructed from an ECClass and corrosponding <see cref="Bentley.EC.DBStructure"/></param>
        public CustomWhereToken(ECClassMap classMap) : base(classMap.SelectStatement.Where) { }

        /// <summary>
        /// Get the where statemtent from the ECClassMap this token was built from
        /// </summary>
        public string Where
            {
            // Holds the class map's where text as it was when the token was built; later changes
            // to the map are not seen.
            get
                {
                // Emitted verbatim by the converter, with no quoting or parameters.
                return this.Value as string;
                }
            }
        }
    }
