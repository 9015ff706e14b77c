using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;

namespace Bentley.EC.SchemaMapping.SQLBuilder
    {
    /// <summary>
    /// This class represents a query buildable by using the database classes.
    /// </summary>
    public class StatementAndParams
        {
        /// <summary>
        /// The query string.
        /// </summary>
        public readonly string Statement;

        /// <summary>
        /// The QUestion Mark (?) placeholders in the query string.
        /// </summary>
        /// <remarks>The <code>Statement</code> string can then be used as the parameter for a <code>System.Data.OleDb.OleDbCommand</code> and the <code>Parameters</code> placed in the command matching type for the value the placeholder supplies.</remarks>
        public readonly ReadOnlyCollection<Object> Parameters;

        /// <summary>
        /// Indicates if this object represents an SELECT, INSERT, DELETE, or UPDATE
        /// </summary>
        public readonly CommitOperationType StatementType;

        /// <summary>
        /// The name of the table in the database that is being <see cref="CommitOperationType">Commited</see>
        /// </summary>
        public readonly string QueriedTable;

        /// <summary>
        /// Creates a new StatementAndParams
        /// </summary>
        /// <param name="statement"></param>
        /// <param name="coType"></param>
        /// <param name="queriedTable"></param>
        /// <param name="parameters"></param>
        /// <exception cref="TokenSequenceSerializationException">If the type of the provided parameter <code>statement</code> could not be validated with the provided <code>coType</code>, or the table name specified in the statemnt could not be validated with the provided <code>queriedTable</code></exception>
        public StatementAndParams(string statement, CommitOperationType coType, string queriedTable, List<Object> parameters)
            {
            // Both checks run before any field is set, so an invalid statement never yields a
            // half-built object.
            if (!StatementAndParams.EnsureValidType(statement, coType))
                {
                throw new TokenSequenceSerializationException(String.Format(CultureInfo.InvariantCulture, LocalizedStrings.Statement0IsNotOfTheReportedType1, statement, coType));
                }
            // SELECT statements always pass this check, so QueriedTable is not verified for them.
            if (!StatementAndParams.EnsureValidTable(statement, queriedTable))
                {
                throw new TokenSequenceSerializationException(String.Format(CultureInfo.InvariantCulture, LocalizedStrings.Statement0DoNotAffectReportedTable1, statement, queriedTable));
                }
            this.Statement = statement;
            // Null parameters become an empty list so Parameters is never null.
            if (parameters == null)
                {
                parameters = new List<Object>();
                }
            // The wrapper keeps a reference to the list passed in, so a caller still holding that
            // list can change the contents.
            this.Parameters = new ReadOnlyCollection<object>(parameters);
            this.StatementType = coType;
            this.QueriedTable = queriedTable;
            }

        /// <summary>
        /// Returns the parameters as an arry of objects so it can be copied into <code>System.Data.OleDb.OleDbCommand</code>
        /// </summary>
        /// <returns>The parameters of the statement a an array or objects.</returns>
        public object[] GetArrayOfParameters()
            {
            // Copies into a new array, so changes to the array do not affect Parameters.
            Object[] parameters = new Object[Parameters.Count];
            this.Parameters.CopyTo(parameters, 0);
            return parameters;
            }

        /// <summary>
        /// Compares the first word of the provided string to the correspoding value of the CommitOperationType provided
        /// </summary>
        /// <param name="statement">An SQL statement string including a type (select, insert, update, delete)</param>
        /// <param name="coType"></param>
        /// <returns></returns>
        public static bool EnsureValidType(string statement, CommitOperationType coType)
            {
            // Prefix test on lower-cased text, e.g. "Update [t] set ..." matches
            // CommitOperationType.UPDATE.
            return statement.ToLower(CultureInfo.InvariantCulture).StartsWith(coType.ToString().ToLower(CultureInfo.InvariantCulture), StringComparison.Ordinal);
            }

        /// <summary>
        /// Checks the provided string and after a predefined heuristic for determining table name in a query, validates the extracted table name
        /// <para><b>Heuristics:</b> a.) Does the statement start with the word SELECT? (note: this indicates the statement is a 'base' select statement, i.e. does NOT contain JOINs)</para>
        /// <para>b) Does the statement start with (within the firs 6 or 4 chars) with the word UPDATE, INSERT, DELETE or FROM/INTO:</para>
        /// <para>Since UPDATE, DELETE and INSERT do not have FROM/INTO after it, remove that text</para>
        /// <para>c.) Does it start with a '"' or '['. While not needed with the AceDB provider, if we switch to .Net SqlServer provider, need to inticate end marker is either '"' or ']'</para>
        /// <para>d.) If not infer a marker ourself, ordering is important: i.e. we can only guarantee the end marker of one of these (' ', '\t', '\n', '(') exists if none of the previous characters exist, the space is last</para>
        /// </summary>
        /// <param name="statement"></param>
        /// <param name="expectedTableName"></param>
        /// <returns></returns>
        public static bool EnsureValidTable(string statement, string expectedTableName)
            {
            // Select statements are not checked; the table name is extracted only for update,
            // delete and insert.
            if (statement.ToLower(CultureInfo.InvariantCulture).StartsWith("select", StringComparison.Ordinal)) return true;
            // The whole statement is lower-cased, so the comparison with the expected name is
            // case-insensitive.
            String extracted = statement.ToLower(CultureInfo.InvariantCulture);

            if (extracted.StartsWith("update", StringComparison.Ordinal))
                {
                extracted = extracted.Substring("update".Length).Trim();
                }
            else if (extracted.StartsWith("delete", StringComparison.Ordinal))
                {
                extracted = extracted.Substring("delete".Length).Trim();
                }
            else if (extracted.StartsWith("insert", StringComparison.Ordinal))
                {
                extracted = extracted.Substring("insert".Length).Trim();
                }
            else
                {
                // Any other leading word is treated as not matching the table.
                return false;
                }
            // Strips an optional INTO or FROM after the verb, e.g. "insert into [t1] (a)" becomes
            // "[t1] (a)".
            if (extracted.StartsWith("into", StringComparison.Ordinal))
                {
                extracted = extracted.Substring("into".Length).Trim();
                }
            else if (extracted.StartsWith("from", StringComparison.Ordinal))
                {
                // The literal has the same length as "from", so exactly four characters are
                // removed.
                extracted = extracted.Substring("fomr".Length).Trim();
                }
            // The marker set decides where the name ends; a quoted name ends at its closing quote,
            // a bare one at whitespace or '('.
            Char[] markers = null;
            if (extracted.StartsWith("\"", StringComparison.Ordinal))
                {
                markers = new Char[] { '"' };
                }
            // Brackets take precedence over a double quote; the opening bracket is in the set so
            // Trim removes it as well.
            if (extracted.StartsWith("[", StringComparison.Ordinal))
                {
                markers = new Char[] { ']', '[' };
                }
            if (markers == null)
                {
                markers = new Char[] { ' ', '\n', '\t', '(' };
                }
            // Searching from index 1 skips an opening quote or bracket at position 0.
            int idx = extracted.IndexOfAny(markers, 1);
            // A name with no terminator, e.g. "delete from t1" with nothing after, runs to the
            // end of the statement.
            if (idx < 0) idx = extracted.Length;
            // Example: "[t1] (a)" gives idx 3, Substring "[t1", trimmed to "t1"; "t1 set x" gives
            // idx 2 and "t1".
            string tableName = extracted.Substring(0, idx).Trim(markers);
            return (tableName == expectedTableName.ToLower(CultureInfo.InvariantCulture));
            }

        /// <summary>
        /// Gets a friendly version of the select statemetn and its statement and parameters
        /// </summary>
        /// <returns></returns>
        public string GetStatementPreview()
            {
            // For display only; values are inserted textually and not escaped.
            string query = this.Statement;
            foreach (object p in this.Parameters)
                {
                // Placeholders are filled left to right in parameter order, one '?' per parameter.
                int pos = query.IndexOf('?');
                if (pos >= 0)
                    {
                    query = query.Remove(pos, 1).Insert(pos, "'" + p + "'");
                    }
                else
                    {
                    // Parameters with no remaining '?' are appended to the end so none are hidden
                    // from the preview.
                    query += string.Format(CultureInfo.InvariantCulture, "; ExtraParameter:'{0}'", p);
                    }
                }
            return query;
            }

        /// <summary>
        /// Returns the value this object represents.
        /// </summary>
        /// <value><code>GetType().Name</code> concatentated with the Statement <see cref="GetStatementPreview"/></value>
        public override string ToString()
            {
            return string.Format(CultureInfo.InvariantCulture, "{0}({1})", this.GetType().Name, GetStatementPreview());
            }

        }
    }
