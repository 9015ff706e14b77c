using System;

namespace Renbevia.DotNetDSI.DataEngine.Filters
{
  internal class ObjectFilter : IFilter
  {
    #region Fields

    /// <summary>
    /// Filter value, null if this is not a value filter
    /// </summary>
    private object m_Value;

    #endregion

    #region Constructors

    internal ObjectFilter(MetadataSourceColumnTag column, object value)
    {
      Column = column;
      m_Value = value;
    }
    #endregion

    #region Public Interface Implementations

    /// <summary>
    /// Gets the <see cref="MetadataSourceColumnTag"/> object that
    /// identifies the column that this filter applies to.
    /// </summary>
    public MetadataSourceColumnTag Column { get; private set; }

    /// <summary>
    /// See <see cref="IFilter.Filter"/>
    /// </summary>
    public bool Filter(object data)
    {
      // With no value to match, the filter accepts every row.
      if (m_Value == null)
      {
        return true;
      }
      // Matching uses the value's own Equals, so data of a different boxed type, for example an
      // int against a long, does not match even when the numbers are equal.
      return m_Value.Equals(data);
    }
    #endregion
  }
}
