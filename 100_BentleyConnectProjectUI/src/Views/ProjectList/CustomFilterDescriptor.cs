using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Telerik.Windows.Data;
using Telerik.Windows.Controls;
using System.Globalization;


namespace Bentley.Connect.Project.UI.Views.ProjectList
{
    /// <summary>
    /// Search filter that applies one text value to every bound column at once, combining one
    /// descriptor per column so a row passes when any column matches.
    /// </summary>
    public class CustomFilterDescriptor : FilterDescriptorBase
    {
        #region private members

        private readonly CompositeFilterDescriptor m_compositeFilterDesriptor;
        private string m_filterValue;

        #endregion

        #region Property members

        public CustomFilterDescriptor(IEnumerable<GridViewColumn> columns)
        {
            m_compositeFilterDesriptor = new CompositeFilterDescriptor();
            // Or, not And: a row only needs one column containing the text to stay visible.
            m_compositeFilterDesriptor.LogicalOperator = FilterCompositionLogicalOperator.Or;


            // Every column passed in must be a GridViewBoundColumnBase, because the foreach casts
            // each one to that type.
            foreach (GridViewBoundColumnBase column in columns)
            {
                m_compositeFilterDesriptor.FilterDescriptors.Add(CreateFilterForColumn(column));
            }
        }

        public string FilterValue
        {
            get
            {
                return m_filterValue;
            }
            set
            {
                if (this.m_filterValue != value)
                {
                    this.m_filterValue = value;
                    // The per-column values are updated before the change is announced, so any
                    // filter rebuild triggered by the notification already sees the new text.
                    this.UpdateCompositeFilterValues();
                    this.OnPropertyChanged("FilterValue");
                }
            }
        }

        #endregion

        #region Private methods

        //This is called when the grid is generating the filtering expression.
        protected override Expression CreateFilterExpression(ParameterExpression parameterExpression)
        {
            // With no search text every row passes, and the per-column descriptors are not
            // consulted.
            if (string.IsNullOrEmpty(this.FilterValue))
            {
                return Expression.Constant(true);
            }

            try
            {
                return m_compositeFilterDesriptor.CreateFilterExpression(parameterExpression);
            }
            catch
            {
                throw new ArgumentException();
            }
        }

        //Filter descriptors are created for all columns
        private IFilterDescriptor CreateFilterForColumn(GridViewBoundColumnBase column)
        {
            FilterOperator operatorType = GetFilterOperatorForType(column.DataType);
            //Uniquename property is used for the member, in order to avoid issues when there are columns with same field name.
            var fd = new FilterDescriptor(column.UniqueName, operatorType, m_filterValue)
            {
                //We have to set the member type explicitly. The value the user enters is of type string and if we don't set the type 
                //explicitly, an exception for incorrect input may be thrown (particularly with numbers).
                MemberType = column.DataType
            };

            return fd;
        }

        /// <summary>
        /// Text columns match on a substring; every other type needs an exact match.
        /// </summary>
        private static FilterOperator GetFilterOperatorForType(Type dataType)
        {
            if (dataType != typeof(string))
            {
                return FilterOperator.IsEqualTo;
            }

            return FilterOperator.Contains;
        }

        //Makes sure the filter value we enter is of the correct type.
        private void UpdateCompositeFilterValues()
        {
            // Only string columns receive the typed text. Other columns get UnsetValue instead of
            // a converted value, so text such as "abc" is never converted to a number or date.
            foreach (FilterDescriptor descriptor in m_compositeFilterDesriptor.FilterDescriptors)
            {
                if (descriptor.MemberType == typeof(string))
                {
                    descriptor.Value = Convert.ChangeType(this.FilterValue, descriptor.MemberType, CultureInfo.CurrentCulture);
                }
                else
                {
                    descriptor.Value = OperatorValueFilterDescriptorBase.UnsetValue;
                }
            }
        }

        #endregion
    }
}
