// Stand-in for the driver vendor's SQL-engine SDK (its SQL parser, Renbevia.SqlParser): reads the one statement the
// engine here runs, SELECT cols|* FROM [catalog.[schema.]]table [WHERE col = value], where a value is a quoted
// string ('' for a quote) or a number and an identifier is a word or "quoted".
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Renbevia.DotNetDSI;

namespace Renbevia.SqlParser
{
    public class SelectStatement
    {
        private const string Ident = "(?:\\w+|\"[^\"]+\")";
        private static readonly Regex s_select = new Regex(
            "^\\s*SELECT\\s+(?<cols>\\*|" + Ident + "(?:\\s*,\\s*" + Ident + ")*)\\s+FROM\\s+(?<table>" + Ident + "(?:\\." + Ident + "){0,2})" +
            "(?:\\s+WHERE\\s+(?<col>" + Ident + ")\\s*=\\s*(?<val>'(?:[^']|'')*'|[-+]?\\d+(?:\\.\\d+)?))?\\s*;?\\s*$",
            RegexOptions.IgnoreCase | RegexOptions.Singleline);

        /// <summary>The selected column names; empty for *.</summary>
        public IList<string> Columns { get; private set; }
        public string Catalog { get; private set; }
        public string Schema { get; private set; }
        public string Table { get; private set; }
        /// <summary>The column of WHERE col = value, or null without a WHERE.</summary>
        public string WhereColumn { get; private set; }
        /// <summary>A string, or a double for a number.</summary>
        public object WhereValue { get; private set; }

        /// <summary>Parses the statement; anything else is a syntax error.</summary>
        public static SelectStatement Parse(string sql)
        {
            Match m = s_select.Match(sql ?? "");
            if (!m.Success)
                throw new DSIException(ErrorCode.DIAG_SYNTAX_ERR_OR_ACCESS_VIOLATION, string.Format(ErrorMessages.Messages.SyntaxError, sql), 0);
            SelectStatement select = new SelectStatement { Columns = new List<string>() };
            if (m.Groups["cols"].Value != "*")
                foreach (Match c in Regex.Matches(m.Groups["cols"].Value, Ident))
                    select.Columns.Add(Unquote(c.Value));
            List<string> parts = new List<string>();
            foreach (Match p in Regex.Matches(m.Groups["table"].Value, Ident))
                parts.Add(Unquote(p.Value));
            select.Table = parts[parts.Count - 1];
            select.Schema = parts.Count > 1 ? parts[parts.Count - 2] : "";
            select.Catalog = parts.Count > 2 ? parts[0] : "";
            if (m.Groups["col"].Success)
            {
                select.WhereColumn = Unquote(m.Groups["col"].Value);
                string value = m.Groups["val"].Value;
                select.WhereValue = value.StartsWith("'") ? (object)value.Substring(1, value.Length - 2).Replace("''", "'") : double.Parse(value, CultureInfo.InvariantCulture);
            }
            return select;
        }

        private static string Unquote(string identifier)
        {
            return identifier.StartsWith("\"") ? identifier.Substring(1, identifier.Length - 2) : identifier;
        }
    }
}
