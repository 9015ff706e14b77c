/*
 * Holds one property comparison as a custom query criterion. Class supplies the property lookup,
 * and the WhereCriterion setter turns incoming criteria into a PropertyExpression with
 * UseDisplayValue set. NaturalLanguage renders that expression as a localized sentence.
 * OnUpdateQuery adds a tagged copy of it to a WhereCriteria. Class must be set before a plain
 * Expression is assigned, and WhereCriterion must be set before NaturalLanguage or OnUpdateQuery
 * read the stored expression.
 */
namespace Bentley.EC.Controls
    {
    using System;
    using System.Text;
    using Bentley.EC.Persistence.Query;
    using Bentley.ECObjects.Schema;
    using Forms = System.Windows.Forms;
    using Bentley.EC.AbstractUI;
    using Bentley.ECObjects;
    using Bentley.ECObjects.Lightweight;
    using System.Globalization;

    internal class CustomPropertyPanelCriterion : ICustomCriterion
        {
        /// <summary>
        /// Resolves a plain Expression's left-side property name to a property in the
        /// WhereCriterion setter.
        /// </summary>
        IECClass m_ecClass;
        PropertyExpression m_expression;
        public string Name
            {
            get { return "Bentley.EC.Controls.PropertyPanelCriterion"; }
            }
        public string NaturalLanguage
            {
            get
                {
                PropertyExpression pe = (this.m_expression as PropertyExpression);
                string propertyDisplay = pe.LeftSideProperty.DisplayLabel;
                string criteriaDisplay = AUIQueryBuilder.RelationalOperatorToString(pe.Operator);
                // form like "<PropertyName> (not) set."
                if ((pe.Operator == RelationalOperator.ISNULL) || (pe.Operator == RelationalOperator.ISNOTNULL))
                    {
                    // Null-test operators have no right-hand value, so this format takes only the
                    // property label and the operator text.
                    return string.Format(System.Globalization.CultureInfo.CurrentCulture, LocalizedStrings.CustomPropertyPanelSummaryFormatWithoutValue, propertyDisplay, criteriaDisplay);
                    }
                // General form
                string stringBuilder = pe.RightSideString;
                // The raw RightSideString stays as the value text when there is no left-side
                // property.
                if (pe.LeftSideProperty != null)
                    {
                    if (pe.RightSide is Array)
                        {
                        StringBuilder sb = new StringBuilder();
                        Array arr = pe.RightSide as Array;
                        for (int i = 0; i < arr.Length; i++)
                            {
                            // Array values are joined with commas and no spaces, and null elements
                            // print as "null"; for example, {1, null, 3} becomes "1,null,3" if
                            // each number formats as its digits.
                            sb.Append((i > 0 ? "," : "") +
                                (arr.GetValue(i) == null ? "null" : PropertyValueUtility.GetDefaultDisplayString(pe.LeftSideProperty, arr.GetValue(i))));
                            }
                        stringBuilder = sb.ToString();
                        }
                    else if( pe.LeftSideProperty is LightweightProperty )
                        {
                        string strTmp = string.Empty;
                        // Lightweight properties try a display conversion first and fall back to
                        // the raw right-side string if it fails.
                        if( PropertyValueUtility.TryGetDisplayString(pe.LeftSideProperty, pe.RightSide, out strTmp) )
                            stringBuilder = strTmp;
                        else
                            stringBuilder = pe.RightSideString;
                        }
                    else
                        {
                        stringBuilder = PropertyValueUtility.GetDefaultDisplayString(pe.LeftSideProperty, pe.RightSide);
						}
                    }
                return string.Format(System.Globalization.CultureInfo.CurrentCulture, LocalizedStrings.CustomPropertyPanelSummaryFormat, propertyDisplay, criteriaDisplay, stringBuilder);
                }
            }
        public IECClass Class
            {
            get { return this.m_ecClass; }
            set { this.m_ecClass = value; }
            }
        public WhereCriterion WhereCriterion
            {
            get { return this.m_expression; }
            set
                {
                // Each branch rebuilds the expression with UseDisplayValue set; any other
                // criterion type leaves the stored expression unchanged.
                if (value as PropertyExpression != null)
                    {
                    PropertyExpression pe = value as PropertyExpression;
                    this.m_expression = new PropertyExpression(pe.Operator, pe.LeftSideProperty, pe.RightSide)
                        {
                        UseDisplayValue = true,
                        };
                    }
                else if (value as Expression != null)
                    {
                    Expression expr = value as Expression;
                    // The left-side name is looked up through the class indexer, which is why
                    // Class must already be set.
                    this.m_expression = new PropertyExpression(expr.Operator, this.m_ecClass[expr.LeftSideString], expr.RightSide)
                        {
                        UseDisplayValue = true,
                        };
                    }
                }
            }
        public void OnUpdateQuery(WhereCriteria whereCriteria, WhereCriterion whereCriterion)
            {
            // Adds a new copy to the query, leaving the stored expression out of the caller's
            // WhereCriteria.
            PropertyExpression criterion = new PropertyExpression(this.m_expression.Operator, this.m_expression.LeftSideProperty, this.m_expression.RightSide)
                {
                UseDisplayValue = true,
                };
            // Records this criterion's Name under the "criterion" key of the copy's extended data.
            criterion.ExtendedDataValueSetter["criterion"] = Name;
            whereCriteria.Add(criterion);
            }
        }
    }
