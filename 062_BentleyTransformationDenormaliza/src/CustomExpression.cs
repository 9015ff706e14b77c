using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml;
using Bentley.ECObjects.Expressions;
using Bentley.ECObjects.Instance;

namespace Bentley.Transformation.Denormalization
    {
    /// <summary>
    /// The Custom Expression is a class for users to insert custom columns into their tables, which will be populated by rows of data,
    /// with each row being represented as a list of items, with headers corresponding to those list items.
    /// 
    /// These expressions use the syntax defined by ECExpressions to define a formula to perform on the row's items.
    /// </summary>
    public class CustomExpression
        {
        #region "Public API"

        #region "Serialized Members"
        /// <summary>
        /// The name displayed on the output table as the headers.
        /// </summary>
        [System.Xml.Serialization.XmlElement("Name")]
        public string Name;

        /// <summary>
        /// Must be a valid ECExpression. DON'T include spaces in your expression.
        /// This will do a comparison to the variable names of the different items in the rows.
        /// the value left for the given headers will be the value of it.
        /// This is done on a row by row basis, so a single expression will be evaluated for every row in the resulting table.
        /// </summary>
        [System.Xml.Serialization.XmlElement("Expression")]
        public string Expression;

        /// <summary>
        /// whether or not a specific expression requires a pivot. These expressions will be filtered away from the
        /// configuration that doesn't take a Pivot.
        /// </summary>
        [System.Xml.Serialization.XmlElement("AfterPivot")]
        public bool RequiresPivot;
        #endregion

        #region "Constructors"
        /// <summary>
        /// standard non-argument constructor
        /// the name will be "New_Custom_Expression" and the expression will be empty.
        /// </summary>
        public CustomExpression()
            :this("New_Custom_Expression","")
            {

            }

        /// <summary>
        /// another constructor
        /// the expression will be empty.
        /// </summary>
        /// <param name="name">the column name for the new custom expression.</param>
        public CustomExpression(string name)
            : this(name, "")
        {
            }

        /// <summary>
        /// a 2-value argument.
        /// </summary>
        /// <param name="name">The name of the custom expression for the UI</param>
        /// <param name="exp">The expression that will be evaluated on each row</param>
        public CustomExpression(string name, string exp)
            :this(name,exp,true)
            {
            }

        /// <summary>
        /// The full 3-argument constructor
        /// </summary>
        /// <param name="name"></param>
        /// <param name="exp"></param>
        /// <param name="afterpivot"></param>
        public CustomExpression(string name, string exp, bool afterpivot)
            {
            // No validation is done; a null Expression makes the Trim calls in the EC code paths
            // throw.
            this.Name = name;
            this.Expression = exp;
            this.RequiresPivot = afterpivot;
            }

        /// <summary>
        /// deep copy constructor
        /// </summary>
        /// <param name="copy"></param>
        public CustomExpression(CustomExpression copy)
            : this(copy.Name, copy.Expression, copy.RequiresPivot)
            {
            }
        #endregion

        /// <summary>
        /// returns a string representation, the name of the expression.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
            {
            return this.Name;
            }
        #endregion
        }

    /// <summary>
    /// A helper class for working with the configuration class. takes a list of expressions, and converts it into a
    /// header and transform class.
    /// </summary>
    public class CustomExpressionCollection : IDataRowTransform
        {
        [System.Xml.Serialization.XmlElement("Expression")]
        List<CustomExpression> Expressions;

        /// <summary>
        /// creates a new custom expression collection object from a list of expressions.
        /// </summary>
        /// <param name="expr"></param>
        public CustomExpressionCollection(IEnumerable<CustomExpression> expr)
            {
            // The collection copies the incoming sequence, so later changes to the source list do
            // not affect it. A null argument throws.
            Expressions = new List<CustomExpression>(expr);
            }

        /// <summary>
        /// whether or not this collection is valid.
        /// </summary>
        public bool Enabled
            {
            get
                {
                return null != this.Expressions && this.Expressions.Count > 0;
                }
            }

        #region "Detail Implementation Methods"

        /// <summary>
        /// computes the effect of all Custom Expressions acting on the Input header. It will add the custom expression name to the
        /// input header list.
        /// </summary>
        /// <param name="headerIn">The incoming header the custom expressions will adjust</param>
        /// <returns>headerIn with the customExpressions appended onto it</returns>
        public List<string> GetExpectedHeaderResults(List<string> headerIn)
            {
            List<string> results = new List<string>(headerIn);
            if (Enabled)
                {
                foreach (CustomExpression custom in Expressions)
                    {
                    // The check is against the results, so two expressions with the same new
                    // name share one appended column. A name that already matches a
                    // header reuses that column.
                    if(!results.Contains(custom.Name))
                        {
                        results.Add(custom.Name);
                        }
                    }
                }
            return results;
            }

        /// <summary>
        /// Transforms the table from the denormalization by apprending a series of
        /// columns that represent the given expressions.
        /// </summary>
        /// <param name="source">The rows which we will be adding custom expressions too.</param>
        /// <param name="header">The original header we are operating on.</param>
        /// <param name="pivotHeader">header that will be given when the function is done.</param>
        /// <returns></returns>
        public IEnumerable<DataRowAsList> Transform(IEnumerable<DataRowAsList> source, List<string> header, out List<string> pivotHeader)
            {
            // useEC is fixed at false here, so only the DataTable path runs from Transform.
            bool useEC = false;
            // The header is computed before the validity filter, so invalid expressions still get
            // a column; those cells stay null.
            pivotHeader = GetExpectedHeaderResults(header);
            var customHeaders = new List<CustomExpression>(ExtractValidCustomExpressions(pivotHeader, useEC));
            // The padding is the number of new columns. For example, 10 headers plus 2 new names
            // gives 12, so 2 nulls are appended to each row.
            return ApplyCustomExpression(pivotHeader, source, pivotHeader.Count - header.Count, customHeaders, useEC);
            }

        /// <summary>
        /// transforms the given row according to the given custom expressions.
        /// </summary>
        /// <param name="headers"></param>
        /// <param name="table"></param>
        /// <param name="padding"></param>
        /// <param name="expressions"></param>
        /// <param name="useEC"></param>
        /// <returns></returns>
        static IEnumerable<DataRowAsList> ApplyCustomExpression(List<string> headers, IEnumerable<DataRowAsList> table, int padding, List<CustomExpression> expressions, bool useEC)
            {
            // Positions are resolved once for all rows. An expression whose name already existed
            // in the input writes over that existing column.
            List<int> expressionIndex = new List<int>(expressions.Count);
            foreach (CustomExpression customExpression in expressions)
                {
                expressionIndex.Add(headers.IndexOf(customExpression.Name));
                }

            // Rows are changed in place and yielded lazily; nothing happens until the caller
            // enumerates, and enumerating twice pads the same rows twice.
            foreach (DataRowAsList row in table)
                {
                if (null != expressions)
                    {
                    for(int i = 0; i < padding; i++)
                        {
                        row.Add(null);
                        }

                    if (useEC)
                        {
                        ApplyCustomExpressionUsingECExpressions(headers, row, expressions, expressionIndex);
                        }
                    else
                        {
                        ApplyCustomExpressionUsingDataTableExpressions(headers, row, expressions, expressionIndex);
                        }
                    }
                yield return row;
                }
            }

        /// <summary>
        /// Uses the more limited Data Table expressions to apply a set of custom expressions to a given row.
        /// </summary>
        /// <param name="variableNames"></param>
        /// <param name="variableValues"></param>
        /// <param name="expressions"></param>
        /// <param name="expressionIndex"></param>
        private static void ApplyCustomExpressionUsingDataTableExpressions(List<string> variableNames, DataRowAsList variableValues, List<CustomExpression> expressions, List<int> expressionIndex)
            {
            using (DataTable workspace = new DataTable())
                {
                // A new one-row table per data row. Column types come from this row's values, and
                // a null value becomes typeof(object).
                for (int i = 0; i < variableNames.Count; i++)
                    {
                    DataColumn column = new DataColumn();
                    column.ColumnName = variableNames[i];
                    column.DataType = (null == variableValues[i]) ? typeof(object) : variableValues[i].GetType();
                    workspace.Columns.Add(column);
                    }
                // The row is loaded before any Expression is set; setting an expression later
                // makes that column computed from the other columns.
                DataRow workspaceRow = workspace.Rows.Add(variableValues.ToArray());
                for (int i = 0; i < expressions.Count; i++)
                    {
                    CustomExpression expression = expressions[i];
                    int location = expressionIndex[i];
                    object result;
                    try
                        {
                        // Expressions run in list order, so later expressions can read the columns
                        // that earlier ones have just computed.
                        workspace.Columns[location].Expression = expression.Expression;
                        result = workspaceRow[location];
                        // DBNull is turned into null to keep DataRowAsList free of DBNull values.
                        if (result == DBNull.Value)
                            {
                            result = null;
                            }
                        }
                    catch (System.Data.EvaluateException)
                        {
                        // Only EvaluateException is caught; a syntax error or a type-change
                        // ArgumentException raised here propagates and stops the enumeration.
                        result = null;
                        }
                    variableValues[location] = result;
                    }
                }
            }

        /// <summary>
        /// Uses the more capable ECExpressions to apply a set of custom expressions to a given row.
        /// </summary>
        /// <param name="variableNames"></param>
        /// <param name="variableValues"></param>
        /// <param name="expressions"></param>
        /// <param name="expressionIndex"></param>
        private static void ApplyCustomExpressionUsingECExpressions(List<string> variableNames, DataRowAsList variableValues, List<CustomExpression> expressions, List<int> expressionIndex)
            {
            ECSymbolProviderManager symbols = GetECExpressionSymbolProvider(variableNames, variableValues);
            for (int i = 0; i < expressions.Count; i++)
                {
                CustomExpression expression = expressions[i];
                int location = expressionIndex[i];
                object result = null;
                // A blank expression leaves the cell untouched, which keeps the null added by the
                // padding.
                if (expression.Expression.Trim() != "")
                    {
                    try
                        {
                        // A fresh context per expression, with the symbols re-published each time,
                        // so no state carries over between evaluations.
                        ECContext ecContext = new ECContext();
                        symbols.PublishSymbols(ecContext, null, null);
                        result = new ECEvaluator(ecContext).EvaluateValueExpression(expression.Expression).NativeValue;
                        }
                    catch (Exception)
                        {
                        result = null;
                        }
                    variableValues[location] = result;
                    }
                }
            }

        /// <summary>
        /// determines which of the incoming headers are contained in the offered expressions
        /// </summary>
        /// <param name="variableNames">The full list of headers that are being operated on.</param>
        /// <param name="useEC">Whether or not we should use ECExpressions to parse and evaluate the tree</param>
        /// <returns>An enumerable over a number of expressions. Each is an evaluation option for the System.Data.Datatable expression</returns>
        IEnumerable<CustomExpression> ExtractValidCustomExpressions(List<string> variableNames, bool useEC)
            {
            if (useEC)
                {
                return ExtractValidCustomExpressionsUsingECExpressions(variableNames);
                }
            else
                {
                return ExtractValidCustomExpressionsUsingDataTableExpressions(variableNames);
                }
            }

        /// <summary>
        /// Extracts the Expressions that we can craft using the datatable expressions.
        /// </summary>
        /// <param name="variableNames">the list of variable names</param>
        /// <returns>An enumerable over a number of expressions</returns>
        IEnumerable<CustomExpression> ExtractValidCustomExpressionsUsingDataTableExpressions(List<string> variableNames)
            {
            using (DataTable workspace = new DataTable())
                {
                for (int i = 0; i < variableNames.Count; i++)
                    {
                    DataColumn column = new DataColumn();
                    column.ColumnName = variableNames[i];
                    // Every column is typed as object because no real values exist during
                    // validation, so type errors can only appear later on real rows.
                    column.DataType = typeof(object);
                    workspace.Columns.Add(column);
                    }
                // An empty value array leaves every column as DBNull; the expression only has to
                // parse and bind to column names.
                DataRow workspaceRow = workspace.Rows.Add(new object[] { });
                for (int i = 0; i < Expressions.Count; i++)
                    {
                    CustomExpression currentExpression = Expressions[i];
                    bool isValidCustomExpression = false;
                    // IndexOf returns -1 for a name missing from the header. The indexer then
                    // throws an exception that is not caught here, so the enumeration fails.
                    int location = workspace.Columns.IndexOf(currentExpression.Name);
                    try
                        {
                        DataColumn currentColumn = workspace.Columns[location];
                        // The column is reset to object before the expression is assigned, because
                        // a DataColumn expression's result type must fit the column's DataType.
                        currentColumn.DataType = typeof(object);
                        currentColumn.Expression = currentExpression.Expression;
                        object result = workspaceRow[location];
                        isValidCustomExpression = true;
                        }
                    catch (System.Data.EvaluateException)
                        {
                        isValidCustomExpression = false;
                        }
                    catch (System.ArgumentException)
                        {
                        isValidCustomExpression = false;
                        }
                    catch (System.Data.SyntaxErrorException)
                        {
                        isValidCustomExpression = false;
                        }
                    if (isValidCustomExpression)
                        {
                        yield return currentExpression;
                        }
                    }
                }
            }

        /// <summary>
        /// Extracts the Expressions that we can craft using ECExpressions
        /// </summary>
        /// <param name="variableNames"></param>
        /// <returns></returns>
        IEnumerable<CustomExpression> ExtractValidCustomExpressionsUsingECExpressions(List<string> variableNames)
            {
            // The capacity alone does not create slots, so the nulls are added to give one value
            // per variable name.
            var emptyRow = new DataRowAsList(variableNames.Count);
            foreach (var varname in variableNames)
                {
                emptyRow.Add(null);
                }
            ECSymbolProviderManager symbols = GetECExpressionSymbolProvider(variableNames, emptyRow);
            for (int i = 0; i < Expressions.Count; i++)
                {
                CustomExpression currentExpression = Expressions[i];
                bool isValidCustomExpression = false;
                // Blank expressions are never yielded, so they are dropped from the EC path
                // entirely.
                if (currentExpression.Expression.Trim() != "")
                    {
                    try
                        {
                        ECContext ecContext = new ECContext();
                        symbols.PublishSymbols(ecContext, null, null);
                        object result = new ECEvaluator(ecContext).EvaluateValueExpression(currentExpression.Expression).NativeValue;
                        isValidCustomExpression = true;
                        }
                    catch (ECObjects.Expressions.ECExpressionsException.ParsingException)
                        {
                        isValidCustomExpression = false;
                        }
                    catch (ECObjects.Expressions.ECExpressionsException.EvaluatorException)
                        {
                        isValidCustomExpression = false;
                        }
                    catch (System.FormatException) //occurs when a ECClassType is valid, just not in the given context.
                        {
                        // A FormatException means the expression parsed, but a null value would
                        // not convert, so the expression is still accepted.
                        isValidCustomExpression = true;
                        }

                    if (isValidCustomExpression)
                        {
                        yield return currentExpression;
                        }
                    }
                }
            }

        /// <summary>
        /// Creates a symbol provided manager for string variables that contain a certain value at specific point.
        /// /// Allows this class to communicate to ECExpressions that we have a series of constant procedural variables.
        /// </summary>
        /// <param name="variableNames"></param>
        /// <param name="variableValues"></param>
        /// <returns></returns>
        private static ECSymbolProviderManager GetECExpressionSymbolProvider(List<string> variableNames, DataRowAsList variableValues)
            {
            ECSymbolProviderManager symbols = new ECSymbolProviderManager();
            // All row values are published under the single provider name "denorm".
            symbols.AddSymbolsProvider(new DenormalizationSymbolProvider("denorm", variableNames, variableValues));
            return symbols;
            }
        #endregion
        }
    }
