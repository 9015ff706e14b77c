namespace Bentley.UI.WpfComponents
{
  using System.Collections.Generic;

  /// <summary>
  /// This class is used for items in a AutoCompleteListBox.
  /// An entry in the list has the potential of having multiple
  /// keywords defined for the entry.  In additon, the documentation
  /// stored by the entry is a way to retrieve the underlying xml
  /// comments of the entry.  For example, in AutoCompleteListBox,
  /// by right clicking an entry, one may get detailed information
  /// on what that item does.
  /// </summary>
  public class AutoCompleteListEntry
  {
    #region Ctors
    private IList<string> m_keywordStrings;

    private string m_displayString;

    private string m_documentationAccessor;

    /// <summary>
    /// Initializes a new instance of the <see cref="AutoCompleteListEntry"/> class.
    /// </summary>
    /// <param name="name">Gets or sets the display name
    /// of the entry</param>
    /// <param name="keywords">Gets or sets filter keywords
    /// if applicable.</param>
    public AutoCompleteListEntry(string name, params string[] keywords)
      : this(name, (keywords != null && keywords.Length > 0) ? (IList<string>)keywords : null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="AutoCompleteListEntry"/> class.
    /// </summary>
    /// <param name="name">Gets or sets the display name
    /// of the entry.</param>
    /// <param name="keywords">Gets or sets the list of
    /// filter keywords if applicable.</param>
    public AutoCompleteListEntry(string name, IList<string> keywords)
    {
      // The keyword list is stored as given, not copied, so later changes by the caller show
      // through KeywordStrings. For the params form with at least one keyword, that is the array passed in.
      this.m_displayString = name;
      this.m_keywordStrings = keywords;
      this.m_documentationAccessor = string.Empty;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="AutoCompleteListEntry"/> class.
    /// </summary>
    /// <param name="name">Gets or sets the display name of the
    /// entry.</param>
    /// <param name="docAccessor">Gets or sets the object that identifies the
    /// documentation of the entry.</param>
    public AutoCompleteListEntry(string name, string docAccessor)
    {
      // No keywords are set here. KeywordStrings then builds its list from the display name on
      // first read.
      this.m_displayString = name;
      // The other constructors use string.Empty for DocumentationAccessor; this one stores
      // docAccessor as given, which may be null.
      this.m_documentationAccessor = docAccessor;
    }
    #endregion

    #region Properties
    /// <summary>
    /// Gets a list of keywords for the entry.  This list
    /// will at least return the DisplayString as the initial
    /// item in a list.
    /// </summary>
    public IList<string> KeywordStrings
    {
      [System.Diagnostics.DebuggerStepThrough]
      get
      {
        if (this.m_keywordStrings == null)
        {
          // The fallback list is built once from the display name at first read. If DisplayName
          // changes later, the list keeps the old value.
          this.m_keywordStrings = new List<string>() { this.m_displayString };
        }

        return this.m_keywordStrings;
      }
    }

    /// <summary>
    /// Gets or sets the display name of the
    /// entry.
    /// </summary>
    public string DisplayName
    {
      [System.Diagnostics.DebuggerStepThrough]
      get { return this.m_displayString; }
      [System.Diagnostics.DebuggerStepThrough]
      set { this.m_displayString = value; }
    }


    /// <summary>
    /// Gets or sets the item that identifies the documentation
    /// of the entry.
    /// </summary>
    public string DocumentationAccessor
    {
      [System.Diagnostics.DebuggerStepThrough]
      get { return this.m_documentationAccessor; }
      [System.Diagnostics.DebuggerStepThrough]
      set { this.m_documentationAccessor = value; }
    }
    #endregion

    /// <summary>
    /// Returns this.DisplayName.
    /// </summary>
    /// <returns>The current DisplayName assocaited
    /// with this AutoCompleteListEntry.</returns>
    public override string ToString()
    {
      return this.m_displayString;
    }
  }
}
