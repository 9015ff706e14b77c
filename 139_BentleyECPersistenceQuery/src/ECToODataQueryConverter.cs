/*
 * Turns an ECQuery into an OData-style URL: the search classes become the path, and the select,
 * where, order and paging parts of the query become the $select, $filter, $orderby, $skip and $top
 * options. The extension method hands the query to ECToODataQueryConverter.Convert, which fills an
 * ODataQueryUrl; ODataQueryUrl.ToString then joins the options that are set with '&' behind
 * '/schema/classes'. Related-instance selects that name several properties share one relationship
 * alias dictionary. It is passed by ref through the recursive select conversion and stored on the
 * URL, so the aliases come out as extra parameters. The where clause is walked by a visitor that
 * writes '+'-separated filter text into a single StringBuilder, and a new visitor is created for
 * each filter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;

namespace Bentley.EC.Persistence.Query
{
    /// <summary>
    /// Provides extension methods on ECQuery.
    /// </summary>
    public static class ECQueryExtensions
    {
        /// <summary>
        /// Returns a fresh ODataQueryUrl for the query. It throws if the query is null or has no
        /// search class.
        /// </summary>
        public static Bentley.EC.WsgInteroperability.ODataQueryUrl ToODataQueryUrl(this ECQuery query)
        {
            return Bentley.EC.WsgInteroperability.ECToODataQueryConverter.Convert(query);
        }
    }
}

namespace Bentley.EC.WsgInteroperability
{
    /// <summary>
    /// Represents an OData query URL.
    /// </summary>
    public class ODataQueryUrl
    {
        /// <summary>
        /// Gets or sets the default schema name. The first class name of ClassNames should be based on this schema.
        /// </summary>
        public string DefaultSchemaName { get; set; }

        /// <summary>
        /// Gets or sets a comma separated list of class names.
        /// </summary>
        /// <example>MySchema.MyClass1!poly,MySchema.MyClass2!poly</example>
        public string ClassNames { get; set; }

        /// <summary>
        /// Gets or sets the OData query capability select option value.
        /// </summary>
        /// <example>MyProperty1,MyProperty2,MySchema.MyRelationship-forward-MySchema.MyClass1!poly.MyProperty3</example>
        public string SelectOption { get; set; }

        /// <summary>
        /// Gets or sets the OData query capability filter option value.
        /// </summary>
        /// <example>MyProperty1 ge 123.0 and MyProperty2 lt 321</example>
        public string FilterOption { get; set; }

        /// <summary>
        /// Gets or sets the OData query capability orderby option value.
        /// </summary>
        /// <example>MyProperty1 asc,MyProperty2 desc</example>
        public string OrderByOption { get; set; }

        /// <summary>
        /// Gets or sets the OData query capability skip option value.
        /// </summary>
        /// <example>1</example>
        public int? SkipOption { get; set; }

        /// <summary>
        /// Gets or sets the OData query capability top option value.
        /// </summary>
        /// <example>3</example>
        public int? TopOption { get; set; }

        /// <summary>
        /// Gets or sets value indicating whether string comparisons should be case-insensitive.
        /// </summary>
        public bool IgnoreCaseOption { get; set; }

        /// <summary>
        /// Gets or sets aliases for relationship parameters. The odata query will use these aliases instead of 
        /// specifying the entire relationship name each time. The format of the dictionary is &lt;[relationship name], [alias]&gt;.
        /// </summary>
        public IDictionary<string, string> ParameterAliases { get; set; }

        /// <summary>
        /// Yields only the options that carry a value, in a fixed order: select, filter, orderby,
        /// skip, top, case setting, then one parameter per relationship alias. Blank strings and
        /// null numbers are dropped, so an unset option never appears as an empty '$filter='.
        /// </summary>
        private IEnumerable<string> GetOptions()
        {
            if (!string.IsNullOrWhiteSpace(SelectOption))
                yield return String.Format(CultureInfo.InvariantCulture, "$select={0}", SelectOption);

            if (!string.IsNullOrWhiteSpace(FilterOption))
                yield return String.Format(CultureInfo.InvariantCulture, "$filter={0}", FilterOption);

            if (!string.IsNullOrWhiteSpace(OrderByOption))
                yield return String.Format(CultureInfo.InvariantCulture, "$orderby={0}", OrderByOption);

            // Skip and top are tested against null rather than zero, so a TopOption of 0 still
            // yields '$top=0'.
            if (SkipOption != null)
                yield return String.Format(CultureInfo.InvariantCulture, "$skip={0}", SkipOption.Value);

            if (TopOption != null)
                yield return String.Format(CultureInfo.InvariantCulture, "$top={0}", TopOption.Value);

            if (IgnoreCaseOption)
                yield return "api.filtersettings=CaseInsensitive";

            // Each alias becomes 'alias=relationship', for example
            // '@a=MySchema.Rel-forward-MySchema.End'. The select text refers to that relationship
            // as '@a'.
            if (ParameterAliases != null)
            {
                foreach (var pair in ParameterAliases)
                {
                    yield return pair.Value + "=" + pair.Key;
                }
            }
        }

        /// <inheritdoc />
        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            // The path is always written, even with no options. For example, schema 'S' and
            // classes 'A!poly' with a filter of 'P+eq+1l' give '/S/A!poly?$filter=P+eq+1l'.
            stringBuilder.AppendFormat("/{0}/{1}", DefaultSchemaName, ClassNames);

            string options = string.Join("&", GetOptions());

            // The '?' is added only when at least one option exists, so a bare class listing has
            // no trailing '?'.
            if (!string.IsNullOrWhiteSpace(options))
            {
                stringBuilder.AppendFormat("?{0}", options);
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// The hash comes from the rendered URL text, so two instances that render the same string
        /// hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }
    }

    /// <summary>
    /// Implements a converter from <see cref="ECQuery" /> to <see cref="ODataQueryUrl" />
    /// </summary>
    public static class ECToODataQueryConverter
    {
        /// <summary>
        /// Convert <see cref="ECQuery" /> to <see cref="ODataQueryUrl" />.
        /// </summary>
        /// <param name="query">Query to be converted.</param>
        /// <returns>URL object.</returns>
        public static ODataQueryUrl Convert(ECQuery query)
        {
            // Validates the argument before any member of the query is read.
            ArgumentChecker.ThrowIfNull(query, "query");

            var queryUrl = new ODataQueryUrl();

            // The first search class fixes the default schema. Every class name and relationship
            // name is later written relative to it.
            var firstSearchClass = query.SearchClasses.FirstOrDefault();

            if (firstSearchClass == null)
            {
                throw ThrowingPolicy.Apply(new InvalidInputException("Query requires at least one searchclass."));
            }

            queryUrl.DefaultSchemaName = firstSearchClass.Class.Schema.Name;
            // Each class is written as its name, prefixed with 'Schema.' only when its schema
            // differs from the default, and suffixed with '!poly' when polymorphic. For example,
            // S.A (polymorphic) followed by T.B gives 'A!poly,T.B'.
            queryUrl.ClassNames = string.Join(",", query.SearchClasses.Select(searchClass =>
            {
                string schemaPrefix = GetClassSchemaPrefix(searchClass.Class, queryUrl.DefaultSchemaName);

                string polyFragment = searchClass.IsPolymorphic ? "!poly" : string.Empty;

                return schemaPrefix + searchClass.Class.Name + polyFragment;
            }));

            // Starts as null and is created only if some related select needs an alias. A query
            // without aliases therefore emits no alias parameters.
            IDictionary<string, string> parameterAliases = null;
            queryUrl.SelectOption = Convert(query.SelectClause, queryUrl.DefaultSchemaName, ref parameterAliases);

            // A MaxResults of zero still sets top, while negative values mean no limit. The offset
            // is emitted only when it is positive.
            if (query.MaxResults >= 0)
                queryUrl.TopOption = query.MaxResults;

            if (query.ResultRangeOffset > 0)
                queryUrl.SkipOption = query.ResultRangeOffset;

            queryUrl.OrderByOption = Convert(query.OrderBy);

            queryUrl.FilterOption = Convert(query.WhereClause);
            queryUrl.IgnoreCaseOption = !query.IsCaseSensitive;

            // Assigned after the select conversion because that call is what fills the dictionary
            // through the ref parameter.
            queryUrl.ParameterAliases = parameterAliases;

            return queryUrl;
        }

        private const string LETTERS = "abcdefghijklmnopqrstuvwxyz";

        /// <summary>
        /// Returns an empty prefix for the default schema and 'Schema.' otherwise. Ordinal
        /// comparison makes the match case-sensitive.
        /// </summary>
        private static string GetClassSchemaPrefix(IECClass ecClass, string defaultSchemaName)
        {
            string schemaName = ecClass.Schema.Name;
            if (String.Equals(schemaName, defaultSchemaName, StringComparison.Ordinal))
            {
                return string.Empty;
            }
            else
            {
                return schemaName + ".";
            }
        }

        /// <summary>
        /// Returns null, meaning no $select, when all properties are wanted and nothing related is
        /// selected. Otherwise it builds the main property list and appends one comma-led entry for
        /// each related selection.
        /// </summary>
        private static string Convert(SelectCriteria selectCriteria, string defaultSchemaName, ref IDictionary<string, string> parameterAliases)
        {
            bool hasSelectedRelatedClasses = (selectCriteria.SelectedRelatedInstances != null)
                                             && (selectCriteria.SelectedRelatedInstances.Count > 0);

            if (selectCriteria.SelectAllProperties
                && !hasSelectedRelatedClasses)
            {
                // If there is no need to filter the output, skip the select.
                return null;
            }

            // '*' keeps all properties when related instances force a select. '$id' stands in when
            // no property is named, so the list is never empty.
            string propertyListString;
            if (selectCriteria.SelectAllProperties)
            {
                propertyListString = "*";
            }
            else if (selectCriteria.SelectedProperties == null
                     || selectCriteria.SelectedProperties.Count == 0)
            {
                propertyListString = "$id";
            }
            else
            {
                propertyListString = string.Join(",", selectCriteria.SelectedProperties.Select(property => property.Name));
            }

            if (!hasSelectedRelatedClasses)
            {
                return propertyListString;
            }

            var builder = new StringBuilder(propertyListString);

            foreach (var relatedSelectCriteria in selectCriteria.SelectedRelatedInstances)
            {
                AppendRelatedSelectCriteria(builder, null, relatedSelectCriteria, defaultSchemaName, ref parameterAliases);
            }

            return builder.ToString();
        }

        /// <summary>
        /// Builds the relationship step 'Rel!poly-forward-End!poly', with schema prefixes only for
        /// non-default schemas. The step is preceded by the parent path when nested. Depending on
        /// the properties wanted, it writes '.*', '.$id', a single '.Prop', or an alias-based list.
        /// It then recurses into nested related selections.
        /// </summary>
        private static void AppendRelatedSelectCriteria(StringBuilder builder, string path, RelatedInstanceSelectCriteria relatedSelectCriteria, string defaultSchemaName, ref IDictionary<string, string> parameterAliases)
        {
            var relClass = relatedSelectCriteria.RelatedClassSpecifier.RelationshipClass;
            var relClassSchemaPrefix = GetClassSchemaPrefix(relClass, defaultSchemaName);
            var relPoly = relatedSelectCriteria.RelatedClassSpecifier.IsRelationshipPolyMorphic ? "!poly" : string.Empty;
            var relDirectionString = relatedSelectCriteria.RelatedClassSpecifier.RelatedDirection == RelatedInstanceDirection.Forward ? "-forward-" : "-backward-";

            var endClass = relatedSelectCriteria.RelatedClassSpecifier.RelatedClass;
            var endClassSchemaPrefix = GetClassSchemaPrefix(endClass, defaultSchemaName);
            var endPoly = relatedSelectCriteria.RelatedClassSpecifier.IsRelatedPolyMorphic ? "!poly" : string.Empty;

            // A null path marks a top-level relationship. Nested calls get the parent's fragment
            // followed by '.' as their prefix.
            path = path == null ? string.Empty : path + ".";
            var fragment = relClassSchemaPrefix + relClass.Name + relPoly + relDirectionString +
                         endClassSchemaPrefix + endClass.Name + endPoly;

            // Every related entry starts with a comma because it always follows the main property
            // list or a previous entry.
            builder.Append(",");

            if (relatedSelectCriteria.SelectAllProperties)
            {
                builder.Append(path);
                builder.Append(fragment);
                builder.Append(".*");
            }
            else if (relatedSelectCriteria.SelectedProperties == null
                     || relatedSelectCriteria.SelectedProperties.Count == 0)
            {
                builder.Append(path);
                builder.Append(fragment);
                builder.Append(".$id");
            }
            else if (relatedSelectCriteria.SelectedProperties.Count == 1)
            {
                builder.Append(path);
                builder.Append(fragment);
                builder.Append(".");
                builder.Append(relatedSelectCriteria.SelectedProperties.First().Name);
            }
            else
            {
                // With two or more properties, the relationship is replaced by an alias so it is
                // not repeated. For example, the first such relationship with properties P and Q
                // becomes '@a.P,@a.Q', and '@a' is mapped to the relationship fragment.
                if (parameterAliases == null)
                {
                    parameterAliases = new Dictionary<string, string>();
                }

                string parameterAlias;
                // An alias is issued once per distinct fragment and reused when the same fragment
                // recurs. Letters are handed out in insertion order from the current dictionary
                // count.
                if (!parameterAliases.TryGetValue(fragment, out parameterAlias))
                {
                    // Throws once 26 distinct relationships already hold aliases, because no
                    // letter is left.
                    if (parameterAliases.Count >= LETTERS.Length)
                    {
                        throw ThrowingPolicy.Apply(new ArgumentException("Too many relationship classes"));
                    }

                    parameterAlias = "@" + LETTERS[parameterAliases.Count];
                    parameterAliases.Add(fragment, parameterAlias);

                    // A new alias also becomes the path that nested related selections build on.
                    fragment = path + parameterAlias;
                }

                builder.Append(string.Join(",", relatedSelectCriteria.SelectedProperties.Select(property => path + parameterAlias + "." + property.Name)));
            }

            // Children receive the current fragment as their path, so nested steps are written
            // behind this relationship.
            if (relatedSelectCriteria.SelectedRelatedInstances != null && relatedSelectCriteria.SelectedRelatedInstances.Count > 0)
            {
                foreach (var selectCriteria in relatedSelectCriteria.SelectedRelatedInstances)
                {
                    AppendRelatedSelectCriteria(builder, fragment, selectCriteria, defaultSchemaName, ref parameterAliases);
                }
            }
        }

        /// <summary>
        /// Returns null, meaning no $orderby, for a missing or empty ordering. Otherwise it lists
        /// the property accessors in order. Only descending ones get a '+desc' suffix, so [Name
        /// asc, Date desc] gives 'Name,Date+desc'.
        /// </summary>
        private static string Convert(OrderByCriterion orderByCriterion)
        {
            if ((orderByCriterion == null) || orderByCriterion.Count == 0)
                return null;

            return string.Join(",", Enumerable.Range(0, orderByCriterion.Count).Select((i) => orderByCriterion.GetAt(i)).Select((item) => !item.SortAscending ? item.PropertyAccessor + "+desc" : item.PropertyAccessor));
        }

        /// <summary>
        /// Returns null, meaning no $filter, for a missing or empty clause. The root WhereCriteria
        /// is the visitor's first call, which keeps the outermost group free of parentheses.
        /// </summary>
        private static string Convert(WhereCriteria whereCriteria)
        {
            if ((whereCriteria == null) || whereCriteria.Count == 0)
                return null;

            WhereCriterionToODataFilterConverter converter = new WhereCriterionToODataFilterConverter();
            whereCriteria.AcceptVisitor(converter);

            return converter.ToString();
        }
    }

    /// <summary>
    /// Builds filter text by visiting a where tree. Terms are separated by '+' in place of spaces,
    /// and literals are escaped for use inside a URL query.
    /// </summary>
    class WhereCriterionToODataFilterConverter : IWhereCriterionVisitor
    {
        /// <summary>
        /// Accumulates the whole filter across all visits. ToString returns it.
        /// </summary>
        private StringBuilder m_stringBuilder = new StringBuilder();
        /// <summary>
        /// True only until the first WhereCriteria is visited. Nested groups see false and are
        /// wrapped in parentheses.
        /// </summary>
        private bool m_isRootLevelWhereCriteria = true;

        /// <summary>
        /// Tells VisitExpression how to write the right side: Value as a typed literal, String as a
        /// quoted literal from the expression's string form, Array as a bracketed list of literals,
        /// and None as nothing after the operator.
        /// </summary>
        private enum RightSideType
        {
            Value,
            None,
            String,
            Array
        }

        /// <summary>
        /// Null and empty both yield "''". Otherwise single quotes are doubled before URL escaping,
        /// so O'Neil becomes 'O''Neil'.
        /// </summary>
        private string CreateStringLiteral(string value)
        {
            if (string.IsNullOrEmpty(value))
                return "''";

            value = EscapeQueryValue(value.Replace("'", "''"));
            return String.Format(CultureInfo.InvariantCulture, "'{0}'", value);
        }

        /// <summary>
        /// '%', '+', '&amp;' and '#' have a meaning of their own in a URL query, so inside a literal
        /// they are escaped; "A+B&amp;C" becomes "A%2BB%26C".
        /// </summary>
        private static string EscapeQueryValue(string value)
        {
            return value.Replace("%", "%25").Replace("+", "%2B").Replace("&", "%26").Replace("#", "%23");
        }

        /// <summary>
        /// Reached for any criterion type that has no visit method of its own. It fails with the
        /// type's full name.
        /// </summary>
        public void CatchUnknown(Persistence.Query.WhereCriterion criterion)
        {
            throw ThrowingPolicy.Apply(new NotSupportedException(criterion.GetType().FullName));
        }

        /// <summary>
        /// Writes 'left+op+right'. An IECPropertyValue is unwrapped to its native value first, so a
        /// null property value is treated like a null right side.
        /// </summary>
        public void VisitExpression(Persistence.Query.Expression expression)
        {
            m_stringBuilder.Append(expression.LeftSideString);
            m_stringBuilder.Append("+");

            Object rightSide = expression.RightSide;

            IECPropertyValue propertyValue = rightSide as IECPropertyValue;
            if (propertyValue != null)
            {
                if (propertyValue.IsNull)
                    rightSide = null;
                else
                    rightSide = propertyValue.NativeValue;
            }

            RelationalOperator relationalOperator = expression.Operator;

            // A null right side is allowed only for equality tests. EQ becomes 'eq+null' and NE
            // becomes 'ne+null', and every other operator throws.
            if (rightSide == null)
            {
                if (relationalOperator == RelationalOperator.EQ)
                {
                    relationalOperator = RelationalOperator.ISNULL;
                }
                else if (relationalOperator == RelationalOperator.NE)
                {
                    relationalOperator = RelationalOperator.ISNOTNULL;
                }
                else
                {
                    throw ThrowingPolicy.Apply(new NotSupportedException("Null right side is only supported with the EQ or NE relational operator"));
                }
            }

            RightSideType desiredRightSideType;
            m_stringBuilder.Append(this.RelationalOperatorToODataOperator(relationalOperator, out desiredRightSideType));

            // The null tests already carry their operand inside the operator text, so nothing more
            // is written.
            if (desiredRightSideType == RightSideType.None)
                return;

            m_stringBuilder.Append("+");

            if (desiredRightSideType == RightSideType.String)
            {
                // String-type operators quote the expression's string form rather than the native
                // value.
                m_stringBuilder.Append(CreateStringLiteral(expression.RightSideString));
            }
            else if (desiredRightSideType == RightSideType.Value)
            {
                m_stringBuilder.Append(CreateValueLiteral(rightSide));
            }
            else
            {
                // IN and NOTIN write each element as a typed literal inside brackets. A right side
                // that is not enumerable gives '[]'.
                m_stringBuilder.Append("[");
                IEnumerable enumerable = rightSide as IEnumerable;
                if (enumerable != null)
                {
                    m_stringBuilder.Append(string.Join(",", enumerable.Cast<object>().Select((o) => this.CreateValueLiteral(o))));
                }

                m_stringBuilder.Append("]");
            }
        }

        /// <summary>
        /// Picks the literal form by runtime type: strings are quoted, DateTime becomes
        /// datetime'...' with offset, bool becomes true or false, long gets an 'l' suffix (5 gives
        /// '5l'), and double gets a 'd' suffix (1.5 gives '1.5d'). Any other value, such as an int,
        /// is written with its ToString.
        /// </summary>
        private string CreateValueLiteral(object value)
        {
            var stringValue = value as string;
            if (stringValue != null)
                return this.CreateStringLiteral(stringValue);

            // The 'K' offset can contain '+', which is escaped along with the rest of the text.
            var dateValue = value as DateTime?;
            if (dateValue != null)
                return String.Format(CultureInfo.InvariantCulture, "datetime'{0}'", EscapeQueryValue(dateValue.Value.ToString("yyyy-MM-ddTHH:mm:ss.fffffffK")));

            var booleanValue = value as bool?;
            if (booleanValue != null)
                return (booleanValue == false) ? "false" : "true";

            var longValue = value as long?;
            if (longValue != null)
                return String.Format(CultureInfo.InvariantCulture, "{0}l", longValue);

            // Escaping also covers the '+' in exponent forms, so 1E+20 is written as '1E%2B20d'.
            var doubleValue = value as double?;
            if (doubleValue != null)
                return EscapeQueryValue(String.Format(CultureInfo.InvariantCulture, "{0}d", doubleValue));

            return value.ToString();
        }

        /// <summary>
        /// Maps each supported operator to its OData keyword and reports, through the out
        /// parameter, which right-side form must follow. Unmapped operators throw.
        /// </summary>
        private string RelationalOperatorToODataOperator(RelationalOperator relationalOperator, out RightSideType desiredRightSideType)
        {
            desiredRightSideType = RightSideType.Value;

            switch (relationalOperator)
            {
                case RelationalOperator.EQ:
                    return "eq";
                case RelationalOperator.GT:
                    return "gt";
                case RelationalOperator.NE:
                    return "ne";
                case RelationalOperator.LT:
                    return "lt";
                case RelationalOperator.GTEQ:
                    return "ge";
                case RelationalOperator.LTEQ:
                    return "le";
                case RelationalOperator.LIKE:
                    desiredRightSideType = RightSideType.String;
                    return "like";
                case RelationalOperator.NOTLIKE:
                    desiredRightSideType = RightSideType.String;
                    return "notlike";
                case RelationalOperator.IN:
                    desiredRightSideType = RightSideType.Array;
                    return "in";
                case RelationalOperator.NOTIN:
                    desiredRightSideType = RightSideType.Array;
                    return "notin";
                case RelationalOperator.STARTSWITH:
                    desiredRightSideType = RightSideType.String;
                    return "startswith";
                case RelationalOperator.ENDSWITH:
                    desiredRightSideType = RightSideType.String;
                    return "endswith";
                case RelationalOperator.MATCHESREGEX:
                    desiredRightSideType = RightSideType.String;
                    return "matchesregex";
                case RelationalOperator.ISNULL:
                    desiredRightSideType = RightSideType.None;
                    return "eq+null";
                case RelationalOperator.ISNOTNULL:
                    desiredRightSideType = RightSideType.None;
                    return "ne+null";
                default:
                    throw ThrowingPolicy.Apply(new NotSupportedException(relationalOperator.ToString()));
            }
        }

        /// <summary>
        /// One id gives "$id+eq+'x'". Any other count gives "$id+in+[...]", and an empty set gives
        /// '$id+in+[]'.
        /// </summary>
        public void VisitInstanceIdExpression(ECInstanceIdExpression ecInstanceIdExpression)
        {
            if (ecInstanceIdExpression.InstanceIdSet.Length == 1)
            {
                m_stringBuilder.AppendFormat(CultureInfo.InvariantCulture, "$id+eq+{0}", this.CreateStringLiteral(ecInstanceIdExpression.InstanceIdSet[0]));
            }
            else
            {
                m_stringBuilder.AppendFormat(CultureInfo.InvariantCulture, "$id+in+[{0}]", string.Join(",", ecInstanceIdExpression.InstanceIdSet.Select((s) => this.CreateStringLiteral(s))));
            }
        }

        /// <summary>
        /// Key, moniker, related and spatial criteria have no filter form here, and each one throws
        /// NotSupportedException naming the criterion.
        /// </summary>
        public void VisitKeyExpression(ECKeyExpression ecKeyExpression)
        {
            throw ThrowingPolicy.Apply(new NotSupportedException("ECKeyExpression"));
        }

        public void VisitMonikerExpression(MonikerExpression monikerExpression)
        {
            throw ThrowingPolicy.Apply(new NotSupportedException("MonikerExpression"));
        }

        public void VisitRelatedCriterion(RelatedCriterion relatedCriterion)
        {
            throw ThrowingPolicy.Apply(new NotSupportedException("RelatedCriterion"));
        }

        public void VisitSpatialExpression(SpatialExpression spatialExpression)
        {
            throw ThrowingPolicy.Apply(new NotSupportedException("SpatialExpression"));
        }

        public void VisitSpatialPropertyAccessorExpression(SpatialPropertyAccessorExpression spatialPropertyAccessorExpression)
        {
            throw ThrowingPolicy.Apply(new NotSupportedException("SpatialPropertyAccessorExpression"));
        }

        /// <summary>
        /// Joins the children with '+and+' or '+or+' taken from the operator recorded before each
        /// child. For example, A and (B or C) becomes 'A+and+(B+or+C)'.
        /// </summary>
        public void VisitWhereCriteria(WhereCriteria whereCriteria)
        {
            // Read and cleared before the children are visited, so only the outermost group goes
            // without parentheses.
            bool parentheses = !m_isRootLevelWhereCriteria;
            m_isRootLevelWhereCriteria = false;

            if (parentheses)
            {
                m_stringBuilder.Append("(");
            }

            for (int i = 0; i < whereCriteria.Count; ++i)
            {
                if (i > 0) // Only append a logical operator for argument index > 0.
                {
                    m_stringBuilder.Append(whereCriteria.GetLogicalOperatorBefore(i) == LogicalOperator.AND ? "+and+" : "+or+");
                }

                whereCriteria[i].AcceptVisitor(this);
            }

            if (parentheses)
            {
                m_stringBuilder.Append(")");
            }
        }

        /// <summary>
        /// Returns everything appended so far. Visiting further criteria would extend this same
        /// text.
        /// </summary>
        public override string ToString()
        {
            return m_stringBuilder.ToString();
        }
    }
}
