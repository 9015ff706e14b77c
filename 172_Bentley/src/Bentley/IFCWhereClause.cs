/*
 * Parses a dotted where-clause path into a singly linked chain of three-term clauses. Each
 * '.'-separated segment becomes one node, and the text after the first '=' is stored as the
 * required value on the last node only.
 */
using System;

namespace Bentley
    {
    public class IfcWhereClause
        {
        /// <summary>
        /// Always three entries: the lower-cased text before the first ':', the text between the
        /// first and second ':', and the required value or null.
        /// </summary>
        public string []        m_term;

        public IfcWhereClause (string whereClause, string reqValue)
            {
            string[]                strs;

            // Each segment must contain ':'; without it, reading strs[1] throws
            // IndexOutOfRangeException.
            strs = whereClause.Split (':');

            m_term = new string[3];
            m_term[0] = strs[0].ToLower ();
            m_term[1] = strs[1];
            m_term[2] = reqValue;
            }
        }   // class IfcWhereClause

    public class IfcWhereClauseList
        {
        public  IfcWhereClauseList      m_next;
        public  IfcWhereClause          m_clause;

        public IfcWhereClauseList (string whereClauses)
            {
            int                         i, eqIndex;
            String[]                    strNames;
            IfcWhereClauseList          curr;

            whereClauses = whereClauses.Replace ("::", ":"); // replace '::' with ':'

            eqIndex = whereClauses.IndexOf ("=");
            string reqValue = null;
            if (eqIndex != -1)
                {
                // The value keeps any later '=' or '.' characters; with no '=' it stays null.
                reqValue = whereClauses.Substring (eqIndex+1, whereClauses.Length - eqIndex - 1);
                whereClauses = whereClauses.Substring (0, eqIndex);
                }

            strNames = whereClauses.Split ('.');

            m_clause = new IfcWhereClause (strNames[0], null);
            curr = this;
                
            for (i=1; i<strNames.GetLength (0); i++)
                {
                IfcWhereClauseList nextClause = new IfcWhereClauseList ();
                nextClause.m_clause = new IfcWhereClause (strNames[i], null);
                curr.m_next = nextClause;
                curr = nextClause;
                }

            // Example: "a:b.c::d=5" becomes "a:b.c:d" with value "5", giving nodes (a, b, null)
            // then (c, d, 5).
            curr.m_clause.m_term[2] = reqValue;
            }

       // Constructors
        public IfcWhereClauseList ()
            {
            m_next  = null;
            m_clause = null;
            }
        }
    }
