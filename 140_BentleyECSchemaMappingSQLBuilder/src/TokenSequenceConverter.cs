using System;
using System.Collections.Generic;
using System.Text;
using Bentley.EC.DBStructure;
using Bentley.EC.Persistence.Query;
using System.Globalization;

namespace Bentley.EC.SchemaMapping.SQLBuilder
    {
    /// <summary>
    /// Delegate used for getting values that are not in the class.
    /// </summary>
    /// <param name="classMap">Object containing mapping for the ec class</param>
    /// <param name="tableName">The current table name being used in the instance ECDb class</param>
    /// <returns>Additional columns and their values.</returns>
	[CLSCompliant(false)]
    public delegate ColumnValues AdditionalColumns(ECClassMap classMap, string tableName);

    /// <summary>
    /// Represents the delegate that adds additional criteria for the retrieval of data from one instance of <code>ECDb</code> to another.
    /// </summary>
    /// <param name="classMap">The <see cref="ECClassMap">ECClassMap Object</see> for the constructed ECClass and MClass tables</param>
    /// <param name="tableName">The name of the table queried</param>
    /// <param name="qualifyColumns">Should the we qualify the column names?</param>
    /// <returns>The where criteria for additional columns</returns>
    [CLSCompliant(false)]
    public delegate TokenSequence AdditionalWhereClause(ECClassMap classMap, string tableName, bool qualifyColumns);

    /// <summary>
    /// Values and methods associated with the token sequence converter and its relation to databse commit operations.
    /// </summary>
    public enum CommitOperationType { 
        /// <summary>
        /// Token Sequence Used with Database.Insert
        /// </summary>
        INSERT, 
        /// <summary>
        /// Token Sequence Used with Database.Update
        /// </summary>
        UPDATE, 
        /// <summary>
        /// Token Sequence Used with Database.Delete
        /// </summary>
        DELETE,
        /// <summary>
        /// Token Sequence Used with Database.Select
        /// </summary>
        SELECT 
        }

    /// <summary>
    /// This class is responsible for creation of an SQL statement from TokenSequence and its corrosponding list of object parameters
    /// </summary>
    /// <remarks>CLSCompliant = false; As <see cref="System.CLSCompliantAttribute"/> is false, other types must be made CLSCompliant</remarks>
    [CLSCompliant(false)]
    public class TokenSequenceConverter
        {
        /// <summary>
        /// Creates a instance of the token sequence converter.
        /// </summary>
        /// <param name="databases">A collection of <code>Database Objects</code> (schema used to determine class name mapping to database)</param>
        /// <param name="dbOptions">Database Options containing escape character for objects names in that provide, end characters</param>
        public TokenSequenceConverter(DatabaseCollection databases, DBOptions dbOptions)
            {
            this.m_databases = databases;
            this.m_dbOptions = dbOptions;
            }

        /// <summary>
        /// Write-only; when unset, GetSubstitutedTableName returns table names unchanged.
        /// </summary>
        internal SubstituteTableName SubstituteTableNameDelegate
            {
            set
                {
                this.m_substituteTableNameDelegate = value;
                }
            }

        /// <summary>
        /// Write-only; when set, every sequence is passed through it before conversion.
        /// </summary>
        internal ModifyTokenSequence ModifyTokenSequenceDelegate
            {
            set
                {
                this.m_modifyTokenSequenceDelegate = value;
                }
            }

        private bool m_formatStatements;
        /// <summary>
        /// Default placeholder; PlaceHolder ignores null, empty or space-containing values, so this
        /// always stays usable.
        /// </summary>
        private string m_placeHolder = "?";
        private DatabaseCollection m_databases = null;
        private DBOptions m_dbOptions;
        private bool m_addParamIndex = false;
        private bool m_embedValues = false;
        private SubstituteTableName m_substituteTableNameDelegate;
        private ModifyTokenSequence m_modifyTokenSequenceDelegate;

        /// <summary>
        /// Gets/Sets whether known column values are directly included in the SQL statement rather than as parameters
        /// </summary>
        /// <value>True; include known vales</value>
        public bool EmbedKnownValuesInStatements
            {
            get { return this.m_embedValues; }
            set { this.m_embedValues = value; }
            }
        /// <summary>
        /// Gets/Sets whether the converter should format the statements to be more readable for debugging purposes.
        /// </summary>
        /// <value>True - will format</value>
        public bool FormatStatements
            {
            get
                {
                return this.m_formatStatements;
                }
            set
                {
                this.m_formatStatements = value;
                }
            }
        /// <summary>
        /// Gets/Sets what character will the placeholders use in the SQL statements
        /// </summary>
        /// <value>A string that must be a non-whitespace value</value>
        public string PlaceHolder
            {
            get
                {
                return this.m_placeHolder;
                }
            set
                {
                // Invalid values are ignored silently and the previous placeholder is kept.
                if (!String.IsNullOrEmpty(value) && !value.Contains(" "))
                    {
                    this.m_placeHolder = value;
                    }
                }
            }
        /// <summary>
        /// Gets/Sets whether parameter indices (numbers) should be added to place holders
        /// </summary>
        /// <value>True inclused parameter (base 1) index in the placeholder</value>
        public bool AddParamIndexToPlaceHolder
            {
            get
                {
                return m_addParamIndex;
                }
            set
                {
                m_addParamIndex = value;
                }
            }
        /// <summary>
        /// Parameter numbers are 1-based: with "?" and indices on, the third parameter gives "?3";
        /// with indices off, every placeholder is "?".
        /// </summary>
        private string placeHolder(int idx)
            {
            return m_placeHolder + (m_addParamIndex ? idx.ToString(CultureInfo.InvariantCulture) : "");
            }

        /// <summary>
        /// Uses the quote characters from DBOptions, so the same sequence can target providers with
        /// different identifier quoting.
        /// </summary>
        private void AppendQuoted (StringBuilder sb, string str)
            {
            sb.Append (m_dbOptions.LeftAsQuote);
            sb.Append (str);
            sb.Append (m_dbOptions.RightAsQuote);
            }

        /// <summary>
        /// Method for converting the given <see cref="TokenSequence">TokenSequence</see> to a SQL statement as a string and replacing the arguments with a placeholdes char.
        /// </summary>
        /// <param name="tokenSequence">A sequence of tokens to used to make a SQL statement</param>
        /// <param name="classMap">The classMap from which the <see cref="TokenSequence">token sequence</see> has been generated</param>
        /// <returns>A <see cref="StatementAndParams"/> that represents an SQL statement and its amtching parameters as an object</returns>
        /// <exception cref="TokenSequenceSerializationException">When a result of serilaization results in an incorrect statement</exception>
        public StatementAndParams ToStatementAndParams (TokenSequence tokenSequence, ECClassMap classMap)
            {
            // Twist the token sequence with any delegage modifications.
            if (null != m_modifyTokenSequenceDelegate) tokenSequence = m_modifyTokenSequenceDelegate (classMap, tokenSequence);

            // The delegate may return a different sequence, so everything below must use the
            // returned value.
            StringBuilder sb = new StringBuilder (4096);
            List<Object> parameters = new List<Object> ();
            String queryTableName = null;
            CommitOperationType operation = CommitOperationType.SELECT;
            // Formatting only changes whitespace; the token order and parameters are the same
            // either way.
            string newLine = (m_formatStatements ? "\n" : " ");
            string tabs = (m_formatStatements ? "\t" : "");
            // These two track the most recent table column token; a value is converted using the
            // column that precedes it in the sequence.
            bool isStringClassMap = false;
            Column curCol = null;
            // Tokens returns a copy, so the loop is unaffected if the sequence changes while
            // converting.
            for (int i = 0; i < tokenSequence.Tokens.Count; i++)
                {
                Token t = tokenSequence.Tokens[i];
                ValueToken vt = t as ValueToken;
                // The checks below are independent ifs and each token is followed by one space.
                if (vt != null)
                    {
                    if (m_embedValues)
                        {
                        // Surrounding single quotes are removed and quoting is redone by
                        // ToEmbeddedValue.
                        string strValue = t.Value.ToString().Trim('\'');
                        if (vt.Value == DBNull.Value)
                            sb.Append("NULL");
                        else
                            sb.Append(ToEmbeddedValue(strValue, isStringClassMap));
                        }
                    else
                        {
                        // DBNull becomes a literal NULL and uses no parameter number.
                        if (vt.Value == DBNull.Value)
                            {
                            sb.Append ("NULL"); // according to ANSI SQL, comparison to NULL should return false
                            }
                        else
                            {
                            // A value with no preceding known column cannot be typed, so
                            // conversion stops with an error naming the parameter number.
                            if (null == curCol)
                                {
                                throw new TokenSequenceSerializationException(String.Format(CultureInfo.InvariantCulture,
                                        LocalizedStrings.ThereIsNoColumnForParameterNumber01, parameters.Count + 1, t.Value));
                                }
                            // String columns keep the value as given; other columns have quotes
                            // removed first so, for example, '5' can convert to a number.
                            object val = null;
                            if (isStringClassMap)
                                val = curCol.Type.ConvertValue (t.Value);
                            else
                                val = curCol.Type.ConvertValue (SQLBuilderHelper.UnQuoteIfNeeded (t.Value));

                            // Number the placeholder before adding, so placeholder n matches
                            // Parameters[n-1].
                            sb.Append (placeHolder (parameters.Count + 1));
                            parameters.Add (val);
                            }
                        }
                    }

                // The raw value is emitted, e.g. AND or ",", without surrounding logic.
                if (t is LogicalOperatorToken || t is SeparatorToken)
                    {
                    sb.Append (t.Value);
                    // After a comma a line break and tab are added, which puts select-list columns
                    // on separate lines when formatting.
                    if (t.Value.ToString().StartsWith(",", StringComparison.Ordinal))
                        {
                        sb.Append(newLine).Append(tabs);
                        }
                    }

                if (t is RelationalOperatorToken)
                    {
                    sb.Append(t.ToString());
                    }

                if (t is OpenBracketToken || t is CloseBracketToken)
                    {
                    // Join brackets are emitted only when the database options require parentheses
                    // around joins.
                    if( t is OpenJoinBracketToken || t is CloseJoinBracketToken)
                        {
                        if (m_dbOptions.EncloseJoinsWithParentheses) sb.Append (t.ToString());
                        }
                    else
                        {
                        sb.Append (t.ToString());
                        }
                    }

                // The token itself, not a value, becomes the parameter; this also covers
                // PrimaryKeyColumnReferenceToken.
                if (t is ColumnValueReferenceToken)
                    {
                    sb.Append (placeHolder (parameters.Count + 1));
                    parameters.Add (t);
                    }

                if (t is SQLReservedWordToken)
                    {
                    // No leading line break before the first word, so a statement never starts
                    // with whitespace.
                    if (sb.Length > 0)
                        {
                        sb.Append (newLine);
                        if (((SQLReservedWordToken)t).Word == SQLReservedWord.INNER_JOIN) sb.Append(tabs);
                        if (((SQLReservedWordToken)t).Word == SQLReservedWord.ON) sb.Append(tabs).Append(tabs);
                        }

                    // Enum names use '_' for spaces, e.g. INNER_JOIN becomes "INNER JOIN".
                    sb.Append(((SQLReservedWordToken)t).Word.ToString().Replace('_', ' '));

                    // Determine Commit Operation based on reserved word
                    if (((SQLReservedWordToken)t).Word == SQLReservedWord.SELECT) operation = CommitOperationType.SELECT;
                    // The last statement-type word in the sequence decides the operation; with
                    // none, SELECT is used.
                    if (((SQLReservedWordToken)t).Word == SQLReservedWord.INSERT) operation = CommitOperationType.INSERT;
                    if (((SQLReservedWordToken)t).Word == SQLReservedWord.UPDATE) operation = CommitOperationType.UPDATE;
                    if (((SQLReservedWordToken)t).Word == SQLReservedWord.DELETE) operation = CommitOperationType.DELETE;

                    // These words start a clause, so their content begins on a new indented line
                    // when formatting.
                    if (((SQLReservedWordToken)t).Word == SQLReservedWord.SELECT
                        || ((SQLReservedWordToken)t).Word == SQLReservedWord.FROM
                        || ((SQLReservedWordToken)t).Word == SQLReservedWord.INTO
                        || ((SQLReservedWordToken)t).Word == SQLReservedWord.SET
                        || ((SQLReservedWordToken)t).Word == SQLReservedWord.VALUES
                        || ((SQLReservedWordToken)t).Word == SQLReservedWord.UPDATE
                        || ((SQLReservedWordToken)t).Word == SQLReservedWord.WHERE
                        )
                        {
                        sb.Append(newLine).Append(tabs);
                        }
                    }

                // TableAllColumnsToken derives from TableToken, so it takes this branch and gets
                // ".*" after the name.
                TableToken tableToken = t as TableToken;
                if (tableToken != null)
                    {
                    string substitutedTableName = GetSubstitutedTableName (classMap, tableToken.TableName, m_databases);
                    // The last table token wins, so for an INSERT or UPDATE the target table must
                    // be the last table in the sequence or validation fails.
                    queryTableName = substitutedTableName;
                    AppendQuoted (sb, substitutedTableName);

                    if (t is TableAllColumnsToken) sb.Append(".*");
                    }

                ColumnAliasToken aliasToken = t as ColumnAliasToken;
                if (aliasToken != null)
                    {
                    // Some providers do not accept AS before a column alias; DBOptions decides.
                    if (m_dbOptions.UseAsKeyword)
                        {
                        sb.Append(SQLReservedWord.AS);
                        }
                    sb.Append (' ');
                    AppendQuoted (sb, aliasToken.Alias);
                    }

                if (t is StarToken || t is CustomWhereToken)
                    {
                    sb.Append(t.ToString());
                    }

                TableColumnToken tableColumnToken = t as TableColumnToken;
                if (tableColumnToken != null)
                    {
                    // ColumnToken is never prefixed with a table name.
                    if (!(t is ColumnToken))
                        {
                        try
                            {
                            // Aliases are emitted unquoted; real table names are substituted and
                            // quoted.
                            if (tableColumnToken.HasAlias)
                                {
                                sb.Append (tableColumnToken.TableColumn.TableName);
                                }
                            else
                                {
                                AppendQuoted(sb, GetSubstitutedTableName(classMap, tableColumnToken.TableColumn.TableName, m_databases));
                                }
                            sb.Append('.');
                            }
                        catch (Exception)
                            {
                            throw new TokenSequenceSerializationException(String.Format(CultureInfo.InvariantCulture,
                                LocalizedStrings.FailedToGetFullNameForTheColumn0OfTheClass1ForTheSequence2, tableColumnToken.TableColumn, classMap.ECClassName, tokenSequence));
                            }
                        }
                    AppendQuoted (sb, tableColumnToken.TableColumn.ColumnName);

                    // Type lookups below use the original table name, since an alias is not a
                    // table in the database.
                    isStringClassMap = IsPropertyMappedToStringColumn (m_databases, classMap, tableColumnToken);
                    // Cleared first so a column not found in the database never keeps the type of
                    // an earlier column.
                    curCol = null;
                    if (m_databases.Contains(classMap.DatabaseName))
                        {
                        Database db = m_databases[classMap.DatabaseName];
                        string tableName = tableColumnToken.TableColumn.TableName;
                        if (tableColumnToken.HasAlias)
                            {
                            tableName = tableColumnToken.OriginalTableName;
                            }
                        if (db.Tables.Contains(tableName))
                            {
                            Table curTable = db.Tables[tableName];
                            if (curTable.Columns.Contains(tableColumnToken.TableColumn.ColumnName))
                                {
                                curCol = curTable.Columns[tableColumnToken.TableColumn.ColumnName];
                                }
                            }
                        }
                    }

                sb.Append(' ');
                }

            return new StatementAndParams(sb.ToString(), operation, queryTableName, parameters);
            }

        /// <summary>
        /// For non-string columns, numbers and booleans are emitted bare; everything else is
        /// quoted.
        /// </summary>
        private static string ToEmbeddedValue (string value, bool isString)
            {
            if (!isString)
                {
                double number;
                bool flag;
                // The value is returned as written, e.g. "1.5e3", so it must already be in
                // invariant format.
                if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number)) return value;
                // Re-emitted as "True" or "False".
                if (bool.TryParse(value, out flag)) return flag.ToString();
                }
            // Embedded single quotes are doubled, e.g. it's becomes 'it''s'.
            return "'" + value.Replace("'", "''") + "'";
            }

        private string GetSubstitutedTableName (ECClassMap classMap, string tableName, DatabaseCollection databases)
            {
            // Without a delegate no database lookup occurs, so unknown tables pass through
            // unchanged.
            if (null == this.m_substituteTableNameDelegate) return tableName;

            String tableNamePattern;
            // Any failure finding the database, table or pattern is reported as one pattern-access
            // error.
            try
                {
                tableNamePattern = databases[classMap.DatabaseName].Tables[tableName].NamePattern;
                }
            catch
                {
                throw new TableNamePatternAccessException(String.Format(CultureInfo.InvariantCulture,
                    LocalizedStrings.CanTGetTablePatternForTable0FromTheClass1, tableName, classMap.ECClassName));
                }
            return m_substituteTableNameDelegate (classMap, tableName, tableNamePattern);
            }

        /// <summary>
        /// Decides whether values after this column are kept verbatim or unquoted before type
        /// conversion.
        /// </summary>
        private static bool IsPropertyMappedToStringColumn (DatabaseCollection databases, ECClassMap classMap, TableColumnToken token)
            {
            TableColumn tc = token.TableColumn;
            System.Data.DbType curType;
            try
                {
                string tableName = tc.TableName;
                if (token.HasAlias)
                    {
                    tableName = token.OriginalTableName;
                    }
                // Throws if the database, table or column is not known.
                curType = databases[classMap.DatabaseName].Tables[tableName].Columns[tc.ColumnName].Type.DbType;
                }
            catch (Exception)
                {
                // An unknown column counts as non-string, so its values are unquoted before
                // conversion.
                return false;
                }

            return DbTypeClassesHelper.IsString (curType);
            }

        }

    /// <summary>
    /// This exception represents the exceptions thrown when there is an error with serializing a token sequence into a SQL statement as a string and a list of object parameters
    /// <para>Derived from <see cref="Bentley.Exceptions.EnvironmentalException"/> and marked <see cref="System.SerializableAttribute"/></para>
    /// </summary>
    [Serializable]
    [CLSCompliant(false)]
    public class TokenSequenceSerializationException : Bentley.Exceptions.EnvironmentalException
        {
        /// <summary>
        /// 2.0 Construcotor
        /// </summary>
        /// <param name="mesg">The message for the reason for the exception</param>
        public TokenSequenceSerializationException(string mesg)
            : base(mesg)
            {

            }

        /// <summary>
        /// Creates a new Normal exception
        /// </summary>
        /// <param name="map">The mapping object that was being accessed</param>
        public TokenSequenceSerializationException(ECClassMap map)
            : base(string.Format(CultureInfo.InvariantCulture, LocalizedStrings.TryingToAccessInactiveMappingFor0, map.ECClassName))
            {
            }
        /// <summary>
        /// Convenience constructor
        /// </summary>
        public TokenSequenceSerializationException()
            : base()
            {
            }

        /// <summary>
        /// Convenience constructor
        /// </summary>
        /// <param name="message"></param>
        /// <param name="innerException"></param>
        public TokenSequenceSerializationException(string message, Exception innerException)
            : base(message, innerException)
            {
            }

        /// <summary>
        /// Convenience constructor
        /// </summary>
        /// <param name="serializationInfo"></param>
        /// <param name="streamingContext"></param>
        protected TokenSequenceSerializationException(System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
            {
            }
        }
    }
