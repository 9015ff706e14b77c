using System;
using Bentley.EC.Persistence.Query;

namespace Bentley.EC.SchemaMapping.SQLBuilder
    {
    /// <summary>
    /// The delegate which modifies a where clause
    /// </summary>
    /// <param name="whereCriterion">The Parent, if any, of the current ecProperty under analysis</param>
    /// <param name="ecQuery">The ECClass being queried against.</param>
    /// <returns>A TokenSequence to be appendend by the caller</returns>
    [CLSCompliant (false)]
    public delegate TokenSequence ModifyWhereClause (Bentley.EC.Persistence.Query.WhereCriterion whereCriterion, Bentley.EC.Persistence.Query.ECQuery ecQuery);

    /// <summary>
    /// The delegate will modify the where clause
    /// </summary>
    /// <param name="classMap">An ECClassMap derived from one instance of ECDb</param>
    /// <param name="tokenSequence">A generic token sequence used to create an instance specific SQL statement.</param>
    /// <returns>A new tokensequence, after modification to return to the caller</returns>
    [CLSCompliant (false)]
    public delegate TokenSequence ModifyTokenSequence (ECClassMap classMap, TokenSequence tokenSequence);

}
