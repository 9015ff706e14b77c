/*
 * Reads the document properties of an Open Packaging Conventions package, opened with
 * System.IO.Packaging, into fields exposed through ISummaryInformation. The constructor opens the
 * package read-only and copies the core properties. It then finds the extended-properties part
 * through its package relationship and parses selected elements from that part's XML. All reading
 * happens once in the constructor, and the package is closed before the constructor returns; the
 * getters only return the stored values. Initialized is true only when the core properties were
 * read.
 */
namespace Bentley.General {
  using System;
  using System.IO;
  using System.IO.Packaging;
  using System.Xml;
  using System.Globalization;

  public class PackageSummaryInformation : ISummaryInformation {
    private string m_filename;
    private string m_title;
    private string m_subject;
    private string m_author;
    private string m_keywords;
    private string m_comments;
    private string m_temp;
    private string m_lastAuthor;
    private string m_revNumber;
    private uint m_editTime;
    private DateTime m_lastPrinted;
    private DateTime m_created;
    private DateTime m_lastSave;
    private int m_pageCount;
    private int m_wordCount;
    private int m_charCount;
    private string m_appName;
    private int m_docSecurity;
    private string m_category;
    private string m_manager;
    private string m_company;
    /// <summary>
    /// Backs Initialized and stays false when the package has no core properties, so callers can
    /// tell an unread result from a read one.
    /// </summary>
    private bool readData = false;

    /// <summary>
    /// Any exception from Package.Open or from parsing the extended part reaches the caller, and
    /// the finally block still closes the package if it was opened.
    /// </summary>
    public PackageSummaryInformation(string file){
      m_filename = file;
      readData = false;

      Package package = null;
      try {
        package = Package.Open(file, FileMode.Open, FileAccess.Read);
        if( package == null) return;

        // The result is stored before it is tested, so a false return leaves Initialized false and
        // skips the extended part.
        if( !(readData = ReadCoreProperties(package)))
          return;

        readData = true;
        // A missing extended part is not an error: Manager, Company, Application and the other
        // extended values keep their defaults, null for strings and 0 for numbers.
        PackagePart extendedPart = ReadExtendedPart(package);
        if( extendedPart != null)
          ReadPropertiesFromExtendedPart(extendedPart);
      } finally {
        if(package != null) package.Close();
      }
    }

    #region ISummaryInformation members
    public virtual string FileName{
      get{ return m_filename; }
    }
    public virtual string Title{
      get{ return m_title; }
    }
    public virtual string Subject{
      get{ return m_subject; }
    }
    public virtual string Author{
      get{ return m_author; }
    }
    public virtual string Keywords{
      get{ return m_keywords; }
    }
    public virtual string Comments{
      get{ return m_comments; }
    }
    public virtual string Template{
      get{ return m_temp; }
    }
    public virtual string LastAuthor{
      get{ return m_lastAuthor; }
    }
    public virtual string RevNumber{
      get{ return m_revNumber; }
    }
    public virtual uint EditTime{
      get{ return m_editTime; }
    }
    public virtual DateTime LastPrinted{
      get{ return m_lastPrinted; }
    }
    public virtual DateTime Created{
      get{ return m_created; }
    }
    public virtual DateTime LastSave{
      get{ return m_lastSave; }
    }
    public virtual int PageCount{
      get{ return m_pageCount; }
    }
    public virtual int WordCount{
      get{ return m_wordCount; }
    }
    public virtual int CharCount{
      get{ return m_charCount; }
    }
    public virtual string AppName{
      get{ return m_appName; }
    }
    public virtual int DocSecurity{
      get{ return m_docSecurity; }
    }
    public virtual string Category{
      get{ return m_category; }
    }
    public virtual string Company{
      get{ return m_company; }
    }
    public virtual string Manager{
      get{ return m_manager; }
    }
    public virtual bool Initialized{
      get{ return readData;}
    }
    #endregion

    /// <summary>
    /// Copies the package's core properties, whose names differ from the interface: Creator becomes
    /// Author, Description becomes Comments and Modified becomes LastSave.
    /// </summary>
    private bool ReadCoreProperties(Package package) {
      PackageProperties coreProperties = package.PackageProperties;

      if( coreProperties == null) {
        return false;
      }

      m_category         = coreProperties.Category;
      // When a date is absent the field holds default(DateTime), which is DateTime.MinValue,
      // rather than null; the two dates below work the same way.
      m_created          = coreProperties.Created     .GetValueOrDefault();
      m_author           = coreProperties.Creator;
      m_comments         = coreProperties.Description;
      m_keywords         = coreProperties.Keywords;
      m_lastAuthor       = coreProperties.LastModifiedBy;
      m_lastSave         = coreProperties.Modified    .GetValueOrDefault();
      m_lastPrinted      = coreProperties.LastPrinted .GetValueOrDefault();
      m_revNumber        = coreProperties.Revision;
      m_subject          = coreProperties.Subject;
      m_title            = coreProperties.Title;

      return true;
    }

    /// <summary>
    /// Selects each known element under the Properties root and copies its text, and a missing
    /// element leaves its field unchanged.
    /// </summary>
    private void ReadPropertiesFromExtendedPart(PackagePart extendedPart) {
      String xmlNsExtProps = "http://schemas.openxmlformats.org/officeDocument/2006/extended-properties";

      NameTable nameTable = new NameTable();
      XmlNamespaceManager xmlNsMgr = new XmlNamespaceManager(nameTable);
      // XPath has no default namespace, so the extended-properties namespace is bound to the
      // prefix defaultNS, because unprefixed names in the queries would not match these elements.
      xmlNsMgr.AddNamespace("defaultNS", xmlNsExtProps);

      XmlDocument propDoc = new XmlDocument(nameTable);
      propDoc.Load(extendedPart.GetStream());
      XmlNode managerNode, companyNode, templateNode, appNode, docSecurityNode, pagesNode, charsNode, wordsNode, totalTimesNode;

      //Manager
      managerNode = propDoc.SelectSingleNode("//defaultNS:Properties/defaultNS:Manager",xmlNsMgr);
      if(managerNode != null) {
        m_manager = managerNode.InnerText;
      }
      //Company
      companyNode = propDoc.SelectSingleNode("//defaultNS:Properties/defaultNS:Company",xmlNsMgr);
      if(companyNode != null) {
        m_company = companyNode.InnerText;
      }
      //Application
      appNode = propDoc.SelectSingleNode("//defaultNS:Properties/defaultNS:Application",xmlNsMgr);
      if(appNode != null) {
        m_appName = appNode.InnerText;
      }
      //DocSecurity
      docSecurityNode = propDoc.SelectSingleNode("//defaultNS:Properties/defaultNS:DocSecurity",xmlNsMgr);
      if(docSecurityNode != null) {
        // The element text must be a whole number in the current culture's format, such as "0";
        // other text makes int.Parse throw FormatException and the constructor fails.
        m_docSecurity = int.Parse(docSecurityNode.InnerText, CultureInfo.CurrentCulture);
      }
      //Pages
      pagesNode = propDoc.SelectSingleNode("//defaultNS:Properties/defaultNS:Pages",xmlNsMgr);
      if(pagesNode != null) {
        m_pageCount = int.Parse(pagesNode.InnerText, CultureInfo.CurrentCulture);
      }
      //Words
      wordsNode = propDoc.SelectSingleNode("//defaultNS:Properties/defaultNS:Words",xmlNsMgr);
      if(wordsNode != null) {
        m_wordCount = int.Parse(wordsNode.InnerText, CultureInfo.CurrentCulture);
      }
      //Chars
      charsNode = propDoc.SelectSingleNode("//defaultNS:Properties/defaultNS:Characters",xmlNsMgr);
      if(charsNode != null) {
        m_charCount = int.Parse(charsNode.InnerText, CultureInfo.CurrentCulture);
      }
      //Times
      totalTimesNode = propDoc.SelectSingleNode("//defaultNS:Properties/defaultNS:TotalTime",xmlNsMgr);
      if(totalTimesNode != null) {
        // TotalTime is parsed as unsigned, so a negative value such as "-5" throws
        // OverflowException.
        m_editTime = uint.Parse(totalTimesNode.InnerText, CultureInfo.CurrentCulture);
      }
      //Template
      templateNode = propDoc.SelectSingleNode("//defaultNS:Properties/defaultNS:Template",xmlNsMgr);
      if(templateNode != null) {
        m_temp = templateNode.InnerText;
      }
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
    private PackagePart ReadExtendedPart(Package package) {
      // This is the relationship type URI, which is distinct from the XML namespace used inside
      // the part.
      String xmlNsExtProps = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/extended-properties";

      PackageRelationshipCollection extendPropRelCol = package.GetRelationshipsByType(xmlNsExtProps);

      if(extendPropRelCol == null) {
        return null;
      }

      PackagePart extendedPart = null;
      foreach(var extendPropertyRelation in extendPropRelCol) {
        // Form the URI
        var packUri = PackUriHelper.ResolvePartUri(new Uri("/", UriKind.Relative), extendPropertyRelation.TargetUri);
        extendedPart = package.GetPart(packUri);

        // Break out of the loop since we are done
        if(extendedPart != null) {
          break;
        }
      }
      return extendedPart;
    }
  } // class PackageSummaryInformation
} // Namespace
