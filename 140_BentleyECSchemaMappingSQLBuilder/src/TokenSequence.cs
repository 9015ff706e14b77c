using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using Bentley.EC.DBStructure;

namespace Bentley.EC.SchemaMapping.SQLBuilder
    {
    /// <summary>
    /// This class represents an list of tokens that represent the different token sequence, which can be sererialized into an SQL statement
    /// </summary>
    [CLSCompliant (false)]
    public class TokenSequence
        {
        /// <summary>
        /// Tokens are held by reference; sequences built from one another share the same token
        /// objects.
        /// </summary>
        List<Token>   m_tokens = new List<Token>();

        /// <summary>
        /// Creates an empty list of tokens
        /// </summary>
        public TokenSequence()
            {
            }


        /// <summary>
        /// Creates a new token sequence containing the tokens of the provided sequence
        /// </summary>
        /// <param name="sqn">Token Sequence to append</param>
        public TokenSequence (TokenSequence sqn)
            {
            // Shares the token objects, so renaming in one sequence, e.g. ReplaceTableWithAlias,
            // also shows in the other.
            AppendSequence(sqn);
            }

        /// <summary>
        /// Creates a new a token sequence based on existing Token objects
        /// </summary>
        /// <param name="list">An enumerabe list of objects which dervice from <code>Bentley.EC.SchemaMapping.SQLBuilder.Token</code>
        /// <remarks>Will NOT create new Token objects</remarks>
        /// <remarks>Can be used with a parameterless constructor to add multiple tokens to Token Sequnece</remarks>
        /// </param>
        public TokenSequence (IEnumerable<Token> list)
            {
            // The list's tokens are added as they are; null entries are not filtered.
            this.m_tokens.AddRange (list);
            }

        /// <summary>
        /// Creates a new token sequence from a list of objects converted to tokens of the provided type
        /// </summary>
        /// <param name="tokenType">The type of token being contained in list this must be a type that derives from Token.</param>
        /// <param name="list">The enumerable list of objets that will be converted to Tokens of type tokenType</param>
        public TokenSequence (Type tokenType, System.Collections.IEnumerable list)
            {
            AppendObjectList (tokenType, list);
            }

        /// <summary>
        /// Appends an a list of arbitrary, but other wise uninformed Token cosntributors, as tokens to the TokenSequence.
        /// </summary>
        /// <param name="tokenType">The type of token being contained in list this must be a type that derives from Token.</param>
        /// <param name="list">The enumerable list of objets that will be converted to Tokens of type tokenType and appened to this TokenSequnece</param>
        /// <exception cref="System.Exception">If the tokenType does not derive from the token base type</exception>
        /// <exception cref="System.Exception">If the type of an object in the list does not correspond to a contructor in the Token with the same type.</exception>
        public void AppendObjectList (Type tokenType, System.Collections.IEnumerable list)
            {
            // tokenType must be Token or derive from it, checked by walking up the base types.
            if (!(CheckBaseType (tokenType)))
                {
                throw new Exception(String.Format(CultureInfo.InvariantCulture, LocalizedStrings.CannotCreateATokenSequenceFromATypeThatIsNotDerivedFromAToken0, tokenType.FullName));
                }
            
            System.Collections.IEnumerator e = list.GetEnumerator();
            e.Reset();
            while (e.MoveNext())
                {
                // The constructor is matched on each element's exact runtime type; a constructor
                // taking a base type of the element is not found.
                System.Reflection.ConstructorInfo constructor = tokenType.GetConstructor (new Type[] {e.Current.GetType() });
                if (null == constructor)
                    {
                    throw new Exception (String.Format(CultureInfo.InvariantCulture,
                        LocalizedStrings.CannotCreateATokenOfType0ForTheObject1OfType2, tokenType,  e.Current, e.Current.GetType()));
                    }
                else
                    {
                    // Each element creates a new token in list order.
                    m_tokens.Add (constructor.Invoke (new Object[] { e.Current }) as Token);
                    }
                }
            }

        /// <summary>
        /// Gets the number of tokens currently held in the Token Sequence
        /// </summary>
        /// <value>The number of tokens</value>
        public int Length
            {
            get { return this.m_tokens.Count; }
            }

        /// <summary>
        /// Gets the list of all ssequential tokens that form this tokensequence.
        /// </summary>
        /// <value>The enumerable list of tokens</value>
        public System.Collections.Generic.List<Bentley.EC.SchemaMapping.SQLBuilder.Token> Tokens
            {
            // A new list on every call: adding to or removing from it does not change this
            // sequence, but the tokens in it are shared.
            get { return new List<Token>(this.m_tokens); }
            }

        /// <summary>
        /// Gets the token at the provided index
        /// </summary>
        /// <param name="idx">Index of the token to be retrieved</param>
        /// <returns>The token at the provided index</returns>
        /// <exception cref="System.ArgumentOutOfRangeException">When the provided index exceeds the bounds of this token sequences internal list of Tokens</exception>
        public Token this[int idx]
            {
            // Direct access to the held token, without copying the list.
            get { return m_tokens[idx]; }
            }

        /// <summary>
        /// Appends a single value to the token sequence
        /// </summary>
        /// <param name="value">Arbitrary object (usually of a primitive type)</param>
        public void AppendValue (Object value)
            {
            m_tokens.Add (new ValueToken (value));
            }

        /// <summary>
        /// Appends an Enumerator to the token sequence
        /// </summary>
        /// <param name="valuesEnumerator"></param>
        public void AppendValues (System.Collections.IEnumerator valuesEnumerator)
            {
            // Always wraps in brackets; an empty enumerator gives "()" and three values give "( v
            // , v , v )".
            AppendOpenBracket ();
            // The first value is added without a separator so commas fall only between values.
            if (valuesEnumerator.MoveNext())
                {
                m_tokens.Add (new ValueToken (valuesEnumerator.Current));
                }

            while (valuesEnumerator.MoveNext())
                {
                m_tokens.Add (new SeparatorToken (","));
                m_tokens.Add (new ValueToken (valuesEnumerator.Current));
                }
            AppendCloseBracket ();
            }

        /// <summary>
        /// Appends a singleton star token to the token sequence
        /// </summary>
        public void AppendStar ()
            {
            // Each call adds a new StarToken instance.
            m_tokens.Add (new StarToken ());
            }

        /// <summary>
        /// Appends a single token to the end of the TokenSequence
        /// </summary>
        /// <param name="t">An object that inherents from Token</param>
        public void AppendToken (Token t)
            {
            m_tokens.Add (t);
            }

        /// <summary>
        /// Appends a Primary Key Column Reference to the end of the TokenSequence
        /// </summary>
        /// <param name="tc">The table containing the relevant primary key</param>
        public void AppendPKColumnReference (TableColumn tc)
            {
            m_tokens.Add (new PrimaryKeyColumnReferenceToken (tc));
            }

        /// <summary>
        /// Appends a PropertyMappingToken to this TokenSequence
        /// </summary>
        /// <param name="propertyName">The name of the ECProperty whos corrosponding table name and type should be located and imported into a database token</param>
        public void AppendPropertyReference(string propertyName)
            {
            m_tokens.Add(new PropertyMappingReferenceToken(propertyName));
            }

        /// <summary>
        /// Appends a values list token to the token sequence
        /// </summary>
        /// <param name="vls">The list contents of the VALUES(arg1,arg2,...,argN) to send ot the database void</param>
        public void AppendValuesList(List<object> vls)
            {
            // Stores the list reference in the token, so later changes to vls show in the token.
            m_tokens.Add(new ValuesListToken(vls));
            }

        /// <summary>
        /// Appends a single table column the Token Sequence
        /// </summary>
        /// <param name="tc">A concrete representation of a Column that exists in the database</param>
        public void AppendTableColumn(TableColumn tc)
            {
            // The token clones tc, so aliasing this column does not change the caller's
            // TableColumn.
            m_tokens.Add(new TableColumnToken(tc));
            }
        /// <summary>
        /// Appends a single logical operator to the token sequence
        /// </summary>
        /// <param name="value">A logical operator of type string; usually, OR, AND, XOR, or NOT</param>
        public void AppendLogicalOperator(string value)
            {
            m_tokens.Add(new LogicalOperatorToken(value));
            }

        /// <summary>
        /// Appends a single relational operator to the token sequence
        /// </summary>
        /// <param name="vco">The desired relational operator</param>
        public void AppendRelationalOperator(ValueComparisonOperation vco)
            {
            m_tokens.Add(new RelationalOperatorToken(vco));
            }

        /// <summary>
        /// Appneds an open bracket character '(' used for creating boundaries for where criteriums, or for creating groups for multi value inserts, etc
        /// </summary>
        public void AppendOpenJoinBracket()
            {
            // Unlike AppendOpenBracket, this bracket is emitted only when DBOptions asks for
            // parentheses around joins.
            m_tokens.Add(new OpenJoinBracketToken());
            }

        /// <summary>
        /// Appends a close bracket character ')' used for creating boundaries for where criteriums, or for creating groups for multi value inserts, etc
        /// </summary>
        public void AppendCloseJoinBracket()
            {
            // Must pair with AppendOpenJoinBracket so both are dropped or both emitted together.
            m_tokens.Add(new CloseJoinBracketToken());
            }

        /// <summary>
        /// Appneds an open bracket character '(' used for creating boundaries for where criteriums, or for creating groups for multi value inserts, etc
        /// </summary>
        public void AppendOpenBracket()
            {
            m_tokens.Add(new OpenBracketToken());
            }

        /// <summary>
        /// Appends a close bracket character ')' used for creating boundaries for where criteriums, or for creating groups for multi value inserts, etc
        /// </summary>
        public void AppendCloseBracket()
            {
            m_tokens.Add(new CloseBracketToken());
            }

        /// <summary>
        /// Appends a separator to the token sequence used for seapararting properties in a select clause (comma), select statements (;), or  tables in a join (JOIN)
        /// </summary>
        /// <param name="val">Non null, non empty string</param>
        internal void AppendSeparator(string val)
            {
            // Separators starting with a comma also get a line break when statements are
            // formatted.
            m_tokens.Add(new SeparatorToken(val));
            }
        
        /// <summary>
        /// Appends a Custom Where token the token sequence
        /// </summary>
        /// <param name="classMap">Takes the given WhereStatement object from the provided ECClassMap and inserts a corrosponding token</param>
        internal void AppendCustomWhere(ECClassMap classMap)
            {
            // The class map must have a SelectStatement, which is read when the token is created.
            m_tokens.Add(new CustomWhereToken(classMap));
            }

        /// <summary>
        /// Appends a column token to the token sequence
        /// </summary>
        /// <param name="tc">A TableColumn object that will by copied into a unique one for this token sequence</param>
        public void AppendColumnToken(TableColumn tc)
            {
            // Emitted without a table prefix.
            m_tokens.Add(new ColumnToken(tc));
            }

        /// <summary>
        /// Appends a Column Value Reference Token to the token sequence
        /// </summary>
        /// <param name="tc">Tablecolumn object to match with existing table columns during runtime</param>
        public void AppendColumnValueReference(TableColumn tc)
            {
            // Converted to a placeholder with the token itself as the parameter.
            m_tokens.Add(new ColumnValueReferenceToken(tc));
            }

        /// <summary>
        /// Appends a reserved SQL word to  the token sequence
        /// </summary>
        /// <param name="word">A word enumerated data of type Bentley.EC.DBStructure.SQLReservedWord</param>
        public void AppendReservedWord(SQLReservedWord word)
            {
            m_tokens.Add(new SQLReservedWordToken(word));
            }

        /// <summary>
        /// Appends the table name, within the FROM clause of a SQL Statement
        /// </summary>
        /// <param name="tableName">An existing table in the database</param>
        public void AppendTable(string tableName)
            {
            // Converted with substitution and quoting; the last table appended becomes the
            // statement's queried table.
            m_tokens.Add(new TableToken (tableName));
            }

        /// <summary>
        /// Appends an enumerable list of tokens to this tokensequence
        /// </summary>
        /// <param name="sequence">Another enumerable list of tokens to append to this token sequence</param>
        public void AppendSequence(TokenSequence sequence)
            {
            // A null sequence is ignored rather than rejected.
            if (null == sequence)
                {
                return;
                }
            // Token objects are shared with the other sequence, not copied.
            m_tokens.AddRange(sequence.m_tokens);
            }

        /// <summary>
        /// Appends the tokens of the provided sequence, separated by commas
        /// </summary>
        /// <param name="sqn"></param>
        public void AppendSequenceSeparated(TokenSequence sqn)
            {
            // An empty sequence adds nothing, not even a separator.
            if (sqn.Length < 1) return;
            // Commas go between tokens: a, b, c becomes a , b , c.
            m_tokens.Add (sqn.m_tokens[0]);
            for (int i=1; i<sqn.m_tokens.Count; i++)
                {
                m_tokens.Add (new SeparatorToken (","));
                m_tokens.Add (sqn.m_tokens[i]);
                }
            }

        /// <summary>
        /// Appends an and between two different Token Sequences
        /// </summary>
        /// <param name="sqn"></param>
        /// <example><code>WHERE sequence_1 AND sequence_2</code></example>
        public void AndWhere(TokenSequence sqn)
            {
            JoinWhereSequence(sqn, "AND");
            }

        /// <summary>
        /// Appends an OR between two different Token Sequences
        /// </summary>
        /// <param name="sqn"></param>
        /// <example><code>WHERE sequence_1 OR sequence_2</code></example>
        public void OrWhere(TokenSequence sqn)
            {
            JoinWhereSequence(sqn, "OR");
            }

        private void JoinWhereSequence(TokenSequence sqn, string op)
            {
            // A null or empty sequence adds nothing, so no empty "()" is created.
            if (null != sqn && sqn.Length > 0)
                {
                // No leading operator when this sequence is empty, so the result never starts with
                // AND or OR.
                if (this.Length > 0)
                    {
                    AppendLogicalOperator(op);
                    }
                // Brackets keep the appended criteria grouped, e.g. x AND (y OR z).
                AppendOpenBracket();
                AppendSequence(sqn);
                AppendCloseBracket();
                }
            }

        /// <summary>
        /// Appends the provided sequence to this one, separated by a comma when this sequence is not empty
        /// </summary>
        /// <param name="sqn">Add sqn to the end of the this instance of a TokenSequence</param>
        public void JoinSequenceByComma(TokenSequence sqn)
            {
            if (null != sqn && sqn.Length > 0)
                {
                // No leading comma when this sequence is empty.
                if (Length > 0)
                    {
                    AppendSeparator(",");
                    }
                AppendSequence(sqn);
                }
            }

        /// <summary>
        /// Appends an alias for a column in a select staement
        /// </summary>
        /// <param name="columnAlias"></param>
        public void AppendAlias(string columnAlias)
            {
            // The converter quotes the alias and, if DBOptions allows, prefixes AS.
            m_tokens.Add (new ColumnAliasToken (columnAlias));
            }

        /// <summary>
        /// Appends a Table Name followed by a dot (.) and an *
        /// </summary>
        /// <param name="table">The name of the target table; usually this will like like so 'table_name', and will result in as 'table_name.*'</param>
        public void AppendTableAllColumn(string table)
            {
            // The converter appends ".*" after the quoted table name.
            m_tokens.Add (new TableAllColumnsToken (table));
            }

        /// <summary>
        /// Formats the Token Sequence into a paramterized SQL statement using the appropriate delimiter chars
        /// </summary>
        /// <returns></returns>
        public override string ToString()
            {
            // Preview text only: values are not parameterised and tables are neither substituted
            // nor quoted.
            System.Text.StringBuilder sb = new System.Text.StringBuilder(m_tokens.Count * 32);

            foreach (Token t in m_tokens)
                {
                sb.Append(t.ToString()).Append(' ');
                }

            return sb.ToString();
            }

        /// <summary>
        /// Walks up the base types until Token is found or the root's null base is reached.
        /// </summary>
        private static bool CheckBaseType(System.Type type)
            {
            if (null == type)
                {
                return false;
                }
            if( type == typeof(Bentley.EC.SchemaMapping.SQLBuilder.Token))
                {
                return true;
                }
            return CheckBaseType(type.BaseType);
            }

        /// <summary>
        /// Insert another tokensequence into this one at the index
        /// </summary>
        /// <param name="tokenSequence">A token sequence</param>
        /// <param name="location">An offset to insert the token sequence to</param>
        public void InsertTokenSequence (TokenSequence tokenSequence, int location)
            {
            // Inserts the other sequence's token objects, so they are shared between both
            // sequences.
            m_tokens.InsertRange(location, tokenSequence.Tokens);
            }

        /// <summary>
        /// Given a table name a an alias, replace the table name with the alias
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="alias"></param>
        public void ReplaceTableWithAlias (string tableName, string alias)
            {
            // Mutates tokens in place; sequences sharing these tokens see the alias too.
            foreach (Token t in m_tokens)
                {
                if (t is TableColumnToken)
                    {
                    TableColumnToken tct = (TableColumnToken)t;
                    // Already-aliased tokens are skipped so a second call cannot alias an alias
                    // and lose the real table name.
                    if (tableName == tct.TableColumn.TableName && !tct.HasAlias)
                        {
                        /*
                            * [0] TableColumnToken - m_NonAliasedTableName = [ecdbmap_abp_table1] | TableColumn.TableName = [ecdbmap_abp_table1]
                            * [1] SeprarorToken
                            * [2] TableColumnToken - m_NonAliasedTableName = [ecdbmap_abp_table2] | TableColumn.TableName = [ecdbmap_abp_table2]
                            * after
                            * [0] TableColumnToken - m_NonAliasedTableName = [ecdbmap_abp_table1] | TableColumn.TableName = [table1]
                            * [1] SeprarorToken
                            * [2] TableColumnToken - m_NonAliasedTableName = [ecdbmap_abp_table2] | TableColumn.TableName = [ecdbmap_abp_table2]
                            * after TokenSequence SQLBuilderHelper.CreateSelectWhereStatement
                            * [0] TableColumnToken - m_NonAliasedTableName = INITIALLY/IMMUTABLY SET TO = [ecdbmap_abp_table1] | TableColumn.TableName = VARIABLY MODIFEID [ecdbmap_abp_table1 -> table1]
                            * [1] SeprarorToken
                            * [2] TableColumnToken - m_NonAliasedTableName = INITIALLY/IMMUTABLY SET TO = [ecdbmap_abp_table2] | TableColumn.TableName = VARIABLY MODIFEID [ecdbmap_abp_table2 -> table1400]
                            * */
                            tct.OriginalTableName = tableName;
                            // OriginalTableName is set before the rename so HasAlias becomes true
                            // and database lookups still use the real table.
                            tct.TableColumn.TableName = alias;
                        }
                    }
                }
            }

        /// <summary>
        /// Remove the provided elements from the token sequence
        /// </summary>
        /// <param name="tableColumnFullNames"></param>
        public void DeleteColumns(params string[] tableColumnFullNames)
            {
            // Walks backwards so removals do not shift tokens not yet visited.
            for (int i = m_tokens.Count - 1; i >= 0; i--)
                {
                TableColumnToken tct = m_tokens[i] as TableColumnToken;
                if (tct != null)
                    {
                    foreach (string fullName in tableColumnFullNames)
                        {
                        if (fullName == tct.TableColumn.FullName)
                            {
                            m_tokens.RemoveAt(i);
                            // After removal, index i holds the following token; a trailing
                            // separator is removed with the column, or else the separator before
                            // a last column, so no stray comma is left.
                            if (i < m_tokens.Count && m_tokens[i] is SeparatorToken)
                                {
                                m_tokens.RemoveAt(i);
                                }
                            else if (i > 0 && m_tokens[i - 1] is SeparatorToken)
                                {
                                m_tokens.RemoveAt(--i);
                                }
                            // Stops after the first matching name so the same index is not removed
                            // twice.
                            break;
                            }
                        }
                    }
                }
            }
        }
    }
