using System;

namespace Bentley.ECSystem
{
  /// <summary>
  /// EventArgs class for PageableContainerDataTable
  /// </summary>
  public class ElementLoadedEventArgs<T> : System.EventArgs
  {
    #region Private Data
    private T               m_element;
    #endregion

    #region Public Constructors
    /// <summary>
    /// Default constructor
    /// </summary>
    public ElementLoadedEventArgs(T element)
    {
      // The element is stored as given; null is allowed.
      m_element = element;
    }
    #endregion

    #region Public Members
    /// <summary>
    /// Returns the element or DataRow that was loaded
    /// </summary>
    public T Element
    {
      get
      {
        return m_element;
      }
    }
    #endregion
  }
}
