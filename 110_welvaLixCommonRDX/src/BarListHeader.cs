/*
 * Holds the header of a bar list: job, customer, release, drawing, unit, building-code, marking,
 * precision, mill-cert and weight-limit settings, plus four lists of report notes, a job-details
 * object and a ship-to address. One constructor fills the fields from an XML element by reading
 * each child by name and converting numeric text with the Visual Basic Conversions helpers. GetXML
 * writes those same child names back in a fixed order and rebuilds the note, job-detail and
 * address sections from the contained objects. The three weight limits pass through Common.UMLToKG
 * on the way in and Common.kgToUML on the way out, each with a unit string the caller supplies.
 * Both constructors call Common.Init on the instance before doing anything else.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Xml.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace welvaLix.Common.RDX
{
  /// <summary>
  /// Marks the class serializable and exposes it to COM through ComClass, whose three arguments are
  /// the class, interface and event IDs; the Guid attribute repeats the class ID, and
  /// ClassInterfaceType.None leaves the ComClass interface as the one COM sees.
  /// </summary>
  [Serializable,
    ComClass("3D10A777-9E77-4b7b-8954-21A4D8DB81EE", "EA3C3444-F850-432d-9E0D-3091BE46B4C6", "37E2869C-92CA-4a02-B379-7CA8990C5910"),
    Guid("3D10A777-9E77-4b7b-8954-21A4D8DB81EE"),
    ClassInterface(ClassInterfaceType.None)]
  public class BarListHeader : welvaLix.Common.RDX.Validation
  {
    #region Class Variables
    /// <summary>
    /// The release, job and sales-order keys start at -1, and their getters also report a null
    /// field as -1, so callers read -1 until a key is assigned.
    /// </summary>
    private int? m_RelKey = -1;
    private int? m_JobKey = -1;
    private int m_BldgCodeKey = -1;
    private int? m_SOKey = -1;
    /// <summary>
    /// Each note list starts empty, so an instance from the default constructor, or from a null
    /// element, can be enumerated at once; the XML constructor replaces all four lists.
    /// </summary>
    private List<welvaLix.Common.RDX.ReportNote> m_CoverPageComments = new List<welvaLix.Common.RDX.ReportNote>();
    private List<welvaLix.Common.RDX.ReportNote> m_TopPageComments = new List<welvaLix.Common.RDX.ReportNote>();
    private List<welvaLix.Common.RDX.ReportNote> m_BottomPageComments = new List<welvaLix.Common.RDX.ReportNote>();
    private List<welvaLix.Common.RDX.ReportNote> m_SchedNotes = new List<welvaLix.Common.RDX.ReportNote>();
    /// <summary>
    /// Default job-details and ship-to address objects exist from construction; the XML constructor
    /// replaces both with objects built from their own sections.
    /// </summary>
    private welvaLix.Common.RDX.JobDetails m_JobDetails = new welvaLix.Common.RDX.JobDetails();
    private welvaLix.Common.RDX.Address m_ShpToAddr = new welvaLix.Common.RDX.Address();
    /// <summary>
    /// Has no initializer, so by language rule it is 0 until set, while m_BldgCodeKey starts at -1;
    /// neither key is read from or written to XML.
    /// </summary>
    private int m_LowBldgCodeKey;

    private string m_CtrlCode;
    private string m_CompanyID;
    private string m_FabLocID;
    private string m_JobID;
    private string m_JobName;
    private string m_SOID;
    private string m_CustID;
    private string m_CustName;
    private string m_AltCustName;
    private string m_RelID;
    private string m_RelSubNo;
    /// <summary>
    /// Most nullable numeric fields here are exposed through non-nullable properties that cast
    /// them; the four mill-cert copy counts are the exception, and their properties pass null
    /// through.
    /// </summary>
    private int? m_RevNo;
    private string m_DwgID;
    private string m_DwgDesc;
    private string m_DwgRef;
    /// <summary>
    /// A plain DateTime, filled only by the date parse in the XML constructor or through its
    /// property.
    /// </summary>
    private DateTime m_ReqstDlvyDate;
    private string m_DetlrID;
    private string m_DetlLocID;
    private string m_SzStd;
    private string m_LgthStd;
    private string m_WgtStd;
    private string m_TagDimStd;
    private Int16? m_SftHooks;
    private string m_BldgCodeID;
    private string m_BldgCodeVerID;
    private string m_LapTblName;
    private int? m_ConcStrgth;
    private string m_DetlLap;
    private string m_StlCountryID;
    private Int16? m_AutoMark;
    private string m_AlphaChar;
    private string m_BarMarkMacro;
    private Int16? m_MarkStrBars;
    private Int16? m_MarkStrVary;
    private string m_BentVaryCodeID;
    private string m_StrVaryCodeID;
    private Int16? m_UniqMarkStr;
    private Int16? m_UniqMarkBent;
    private Int16? m_ExclStrMarkInDef;
    private double? m_BendPrecValue;
    private double? m_CutPrecValue;
    private string m_SINNo;
    private Int16? m_DspWgtBar;
    private Int16? m_DspWgtTag;
    private Int16? m_MTCBarCpy;
    private Int16? m_MTCLoadRptCpy;
    private Int16? m_MTCBOLCpy;
    private Int16? m_MTCInvcCpy;
    private double? m_MaxStrBndlWgt;
    private double? m_MaxBentBndlWgt;
    private double? m_MaxTrailerWgt;
    private string m_WgtCalcID;
    private string m_RecutID;
    private string m_BidGroupID;
    private string m_BidItemID;
    private string m_COID;
    private string m_ExcuseCodeID;
    private string m_RelCodeID;
    private string m_AcctCodeID;
    #endregion

    /// <summary>
    /// Runs Common.Init on the instance, passed as an object by reference, and leaves the fields at
    /// their initializers.
    /// </summary>
    public BarListHeader()
    {
      object self = this;
      Common.Init(ref self);
    }
    /// <summary>
    /// Reads field values from the children of XElem by element name; WgtUOM names the unit in
    /// which the element states the three weight limits.
    /// </summary>
    public BarListHeader(XElement XElem, string WgtUOM)
    {
      object self = this;
      Common.Init(ref self);

      // A null element leaves the same state as the default constructor: empty note lists and
      // default job details and address.
      if(XElem == null) return;

      m_CtrlCode = Common.GetValue(XElem, "ControlCode");
      m_JobID = Common.GetValue(XElem, "JobID");
      m_JobName = Common.GetValue(XElem, "JobName");
      m_SOID = Common.GetValue(XElem, "SOID");

      m_CustID = Common.GetValue(XElem, "CustomerID");
      m_CustName = Common.GetValue(XElem, "CustomerName");
      m_AltCustName = Common.GetValue(XElem, "AltCustomerName");

      m_RelID = Common.GetValue(XElem, "ReleaseID");
      m_RelSubNo = Common.GetValue(XElem, "SubReleaseID");
      m_RevNo = Conversions.ToInteger(Common.GetValue(XElem, "RevisionNo"));

      m_DwgDesc = Common.GetValue(XElem, "Description");
      m_DwgID = Common.GetValue(XElem, "DrawingNo");
      m_DwgRef = Common.GetValue(XElem, "Reference");
      // Turns the text into a DateTime with Utilities.ParseDateForXML; GetXML writes it back with
      // Utilities.FormatDateForXML.
      m_ReqstDlvyDate = Utilities.ParseDateForXML(Common.GetValue(XElem, "RequestedDeliveryDate"));

      m_DetlrID = Common.GetValue(XElem, "DetailerID");
      m_DetlLocID = Common.GetValue(XElem, "DetailingLocID");

      // The four unit strings are stored here, but GetXML writes LengthUM and WeightUM from its
      // own parameters, not from m_LgthStd and m_WgtStd.
      m_SzStd = Common.GetValue(XElem, "SizeUM");
      m_LgthStd = Common.GetValue(XElem, "LengthUM");
      m_WgtStd = Common.GetValue(XElem, "WeightUM");
      m_TagDimStd = Common.GetValue(XElem, "TagDimUM");

      m_SftHooks = (Int16?)Conversions.ToShort(Common.GetValue(XElem, "SoftMetricHooks"));

      m_BldgCodeID = Common.GetValue(XElem, "BuildingCodeID");
      m_BldgCodeVerID = Common.GetValue(XElem, "BuildingCodeVersion");
      m_LapTblName = Common.GetValue(XElem, "LapTableName");
      m_ConcStrgth = (int?)Conversions.ToInteger(Common.GetValue(XElem, "ConcreteStrength"));
      m_DetlLap = Common.GetValue(XElem, "DetailingLap");
      m_StlCountryID = Common.GetValue(XElem, "SteelCountryID");
      m_AutoMark = (Int16?)Conversions.ToShort(Common.GetValue(XElem, "AutoMark"));
      m_AlphaChar = Common.GetValue(XElem, "AlphaCharacter");
      m_MarkStrBars = (Int16?)Conversions.ToShort(Common.GetValue(XElem, "MarkStraightBars"));
      m_MarkStrVary = (Int16?)Conversions.ToShort(Common.GetValue(XElem, "MarkStraightVaryingBars"));
      m_BentVaryCodeID = Common.GetValue(XElem, "BentVaryCodeID");
      m_StrVaryCodeID = Common.GetValue(XElem, "StraightVaryCodeID");
      m_UniqMarkStr = (Int16?)Conversions.ToShort(Common.GetValue(XElem, "UniqueStraightMarks"));
      m_UniqMarkBent = (Int16?)Conversions.ToShort(Common.GetValue(XElem, "UniqueBentMarks"));
      m_ExclStrMarkInDef = (Int16?)Conversions.ToShort(Common.GetValue(XElem, "ExcludeStraightBarsOnMarkedItemTab"));

      m_BendPrecValue = (double?)Conversions.ToDouble(Common.GetValue(XElem, "BendPrecision"));
      m_CutPrecValue = (double?)Conversions.ToDouble(Common.GetValue(XElem, "CuttingPrecision"));

      m_SINNo = Common.GetValue(XElem, "SINNumber");

      m_DspWgtBar = (Int16?)Conversions.ToShort(Common.GetValue(XElem, "DisplayWeightBarList"));
      m_DspWgtTag = (Int16?)Conversions.ToShort(Common.GetValue(XElem, "DisplayWeightTag"));

      m_MTCBarCpy = (Int16?)Conversions.ToShort(Common.GetValue(XElem, "MillCertsBarList"));
      m_MTCLoadRptCpy = (Int16?)Conversions.ToShort(Common.GetValue(XElem, "MillCertsLoadReport"));
      m_MTCBOLCpy = (Int16?)Conversions.ToShort(Common.GetValue(XElem, "MillCertsBOL"));
      m_MTCInvcCpy = (Int16?)Conversions.ToShort(Common.GetValue(XElem, "MillCertsInvoice"));

      // Each weight limit is converted by Common.UMLToKG using the caller's WgtUOM before it is
      // stored; GetXML passes the stored values through Common.kgToUML with the WgtUOM it is
      // given.
      m_MaxStrBndlWgt = Common.UMLToKG((double?)Conversions.ToDouble(Common.GetValue(XElem, "MaxStraightBundleWeight")), WgtUOM);
      m_MaxBentBndlWgt = Common.UMLToKG((double?)Conversions.ToDouble(Common.GetValue(XElem, "MaxBentBundleWeight")), WgtUOM);
      m_MaxTrailerWgt = Common.UMLToKG((double?)Conversions.ToDouble(Common.GetValue(XElem, "MaxTrailerWeight")), WgtUOM);

      m_WgtCalcID = Common.GetValue(XElem, "WeightCalcID");
      m_RecutID = Common.GetValue(XElem, "RecutCode");
      m_BidGroupID = Common.GetValue(XElem, "BidGroupID");
      m_BidItemID = Common.GetValue(XElem, "BidItemID");
      m_COID = Common.GetValue(XElem, "ChangeOrderID");
      m_ExcuseCodeID = Common.GetValue(XElem, "ExcuseCodeID");
      m_RelCodeID = Common.GetValue(XElem, "ReleaseCodeID");
      m_AcctCodeID = Common.GetValue(XElem, "AccountingCodeID");

      // Elements(name).Elements() takes every child of every matching container, whatever the
      // child is named, so two COVER_PAGE_COMMENTS blocks merge into one list in document order
      // and no block gives an empty list; the next three lists follow the same pattern.
      m_CoverPageComments = new List<welvaLix.Common.RDX.ReportNote>();
      foreach (XElement CP in XElem.Elements(XName.Get("COVER_PAGE_COMMENTS", "")).Elements())
        m_CoverPageComments.Add(new welvaLix.Common.RDX.ReportNote(CP));

      m_TopPageComments = new List<welvaLix.Common.RDX.ReportNote>();
      foreach(XElement TC in XElem.Elements(XName.Get("TOP_COMMENTS","")).Elements())
        m_TopPageComments.Add(new welvaLix.Common.RDX.ReportNote(TC));

      m_BottomPageComments = new List<welvaLix.Common.RDX.ReportNote>();
      foreach(XElement BC in XElem.Elements(XName.Get("BOTTOM_COMMENTS","")).Elements())
        m_BottomPageComments.Add(new welvaLix.Common.RDX.ReportNote(BC));

      m_SchedNotes = new List<welvaLix.Common.RDX.ReportNote>();
      foreach(XElement SN in XElem.Elements(XName.Get("SCHEDULING_NOTES","")).Elements())
        m_SchedNotes.Add(new welvaLix.Common.RDX.ReportNote(SN));

      // ElementAtOrDefault(0) passes the first JOB_DETAILS element, or null when there is none, to
      // the JobDetails constructor; any later ones are ignored.
      m_JobDetails = new welvaLix.Common.RDX.JobDetails(XElem.Elements(XName.Get("JOB_DETAILS","")).ElementAtOrDefault(0));

      // The ship-to address is chosen the same way, from the first BAR_SHIP_ADDRESS element or
      // null.
      m_ShpToAddr = new welvaLix.Common.RDX.Address(XElem.Elements(XName.Get("BAR_SHIP_ADDRESS","")).ElementAtOrDefault(0));

    }
    #region Class Properties
    /// <summary>
    /// Overrides the base Validation member with a fixed value that does not depend on any field.
    /// </summary>
    public override int StringTypeNo { get
    {
      return 448;
    } }

    /// <summary>
    /// ID is an alias for CtrlCode in both directions, so setting either changes the other.
    /// </summary>
    public override string ID { get
    {
      return this.CtrlCode;
    }
    set
    {
      this.CtrlCode = value;
    } }

    /// <summary>
    /// Joins three fields with single spaces: JobID "J100", RelID "R2" and DwgDesc "Wall" give
    /// "J100 R2 Wall"; a null part concatenates as empty, leaving a doubled space.
    /// </summary>
    public override string Desc { get
    {
      return this.JobID + " " + this.RelID + " " + this.DwgDesc;
    }

    // The setter discards its value, so Desc always reflects the three underlying fields.
    set
    {
    } }

    /// <summary>
    /// A null field reads as -1; the setter takes a plain int.
    /// </summary>
    public int RelKey
    {
      get { return m_RelKey == null ? -1 : (int)m_RelKey; }
      set { m_RelKey = value; }
    }
    public int JobKey
    {
      get { return m_JobKey == null ? -1 : (int)m_JobKey; }
      set { m_JobKey = value; }
    }

    public int SOKey
    {
      get { return m_SOKey == null ? -1 : (int)m_SOKey; }
      set { m_SOKey = value; }
    }
    public string CtrlCode
    {
      get { return m_CtrlCode; }
      set { m_CtrlCode = value; }
    }
    public string CompanyID
    {
      get { return m_CompanyID; }
      set { m_CompanyID = value; }
    }
    public string FabLocID
    {
      get { return m_FabLocID; }
      set { m_FabLocID = value; }
    }
    public string JobID
    {
      get { return m_JobID; }
      set { m_JobID = value; }
    }
    public string JobName
    {
      get { return m_JobName; }
      set { m_JobName = value; }
    }
    public string SOID
    {
      get { return m_SOID; }
      set { m_SOID = value; }
    }
    public string CustID
    {
      get { return m_CustID; }
      set { m_CustID = value; }
    }
    public string CustName
    {
      get { return m_CustName; }
      set { m_CustName = value; }
    }
    public string AltCustName
    {
      get { return m_AltCustName; }
      set { m_AltCustName = value; }
    }
    public string RelID
    {
      get { return m_RelID; }
      set { m_RelID = value; }
    }
    public string RelSubNo
    {
      get { return m_RelSubNo; }
      set { m_RelSubNo = value; }
    }
    /// <summary>
    /// The cast requires m_RevNo to hold a value; when it is null the cast throws
    /// InvalidOperationException.
    /// </summary>
    public int RevNo
    {
      get { return (int)m_RevNo; }
      set { m_RevNo = value; }
    }
    /// <summary>
    /// Builds a display release string from the release ID, sub-release and revision, joined by
    /// hyphens.
    /// </summary>
    public string Release
    {
      get
      {
        string s;

        // With no release ID the result is empty even when a sub-release or revision is set.
        if (m_RelID == null || m_RelID == "") return "";

        s = m_RelID;
        if (m_RelSubNo != null && m_RelSubNo != "") s += "-" + m_RelSubNo;
        // m_RevNo > 0 is a lifted comparison, so null or 0 adds nothing; RelID "R5", RelSubNo "A"
        // and RevNo 2 give "R5-A-2", and RelID "R5" with RevNo 0 and no sub-release gives "R5".
        if (m_RevNo > 0) s += "-" + m_RevNo;

        return s;
      }
    }
    public string DwgID
    {
      get { return m_DwgID; }
      set { m_DwgID = value; }
    }
    public string DwgDesc
    {
      get { return m_DwgDesc; }
      set { m_DwgDesc = value; }
    }
    public string DwgRef
    {
      get { return m_DwgRef; }
      set { m_DwgRef = value; }
    }
    public DateTime ReqstDlvyDate
    {
      get { return m_ReqstDlvyDate; }
      set { m_ReqstDlvyDate = value; }
    }
    public string DetlrID
    {
      get { return m_DetlrID; }
      set { m_DetlrID = value; }
    }
    public string DetlLocID
    {
      get { return m_DetlLocID; }
      set { m_DetlLocID = value; }
    }
    public string SzStd
    {
      get { return m_SzStd; }
      set { m_SzStd = value; }
    }
    public string LgthStd
    {
      get { return m_LgthStd; }
      set { m_LgthStd = value; }
    }
    public string WgtStd
    {
      get { return m_WgtStd; }
      set { m_WgtStd = value; }
    }
    public string TagDimStd
    {
      get { return m_TagDimStd; }
      set { m_TagDimStd = value; }
    }
    /// <summary>
    /// Like the other Int16 and double properties that cast their nullable field, the getter throws
    /// InvalidOperationException when the field is null.
    /// </summary>
    public Int16 SftHooks
    {
      get { return (Int16)m_SftHooks; }
      set { m_SftHooks = value; }
    }
    public string BldgCodeID
    {
      get { return m_BldgCodeID; }
      set { m_BldgCodeID = value; }
    }
    public string BldgCodeVerID
    {
      get { return m_BldgCodeVerID; }
      set { m_BldgCodeVerID = value; }
    }
    public string LapTblName
    {
      get { return m_LapTblName; }
      set { m_LapTblName = value; }
    }
    public int ConcStrgth
    {
      get { return (int)m_ConcStrgth; }
      set { m_ConcStrgth = value; }
    }
    public string DetlLap
    {
      get { return m_DetlLap; }
      set { m_DetlLap = value; }
    }
    public string StlCountryID
    {
      get { return m_StlCountryID; }
      set { m_StlCountryID = value; }
    }
    public Int16 AutoMark
    {
      get { return (Int16)m_AutoMark; }
      set { m_AutoMark = value; }
    }
    public string AlphaChar
    {
      get { return m_AlphaChar; }
      set { m_AlphaChar = value; }
    }
    /// <summary>
    /// Is neither read by the XML constructor nor written by GetXML, like CompanyID and FabLocID.
    /// </summary>
    public string BarMarkMacro
    {
      get { return m_BarMarkMacro; }
      set { m_BarMarkMacro = value; }
     }
    public Int16 MarkStrBars
    {
      get { return (Int16)m_MarkStrBars; }
      set { m_MarkStrBars = value; }
    }
    public Int16 MarkStrVary
    {
      get { return (Int16)m_MarkStrVary; }
      set { m_MarkStrVary = value; }
    }
    public string BentVaryCodeID
    {
      get { return m_BentVaryCodeID; }
      set { m_BentVaryCodeID = value; }
    }
    public string StrVaryCodeID
    {
      get { return m_StrVaryCodeID; }
      set { m_StrVaryCodeID = value; }
    }
    public Int16 UniqMarkStr
    {
      get { return (Int16)m_UniqMarkStr; }
      set { m_UniqMarkStr = value; }
    }
    public Int16 UniqMarkBent
    {
      get { return (Int16)m_UniqMarkBent; }
      set { m_UniqMarkBent = value; }
    }
    public Int16 ExclStrMarkInDef
    {
      get { return (Int16)m_ExclStrMarkInDef; }
      set { m_ExclStrMarkInDef = value; }
    }
    public double BendPrecValue
    {
      get { return (double)m_BendPrecValue; }
      set { m_BendPrecValue = value; }
    }
    public double CutPrecValue
    {
      get { return (double)m_CutPrecValue; }
      set { m_CutPrecValue = value; }
    }
    public string SINNo
    {
      get { return m_SINNo; }
      set { m_SINNo = value; }
    }
    public Int16 DspWgtBar
    {
      get { return (Int16)m_DspWgtBar; }
      set { m_DspWgtBar = value; }
    }
    public Int16 DspWgtTag
    {
      get { return (Int16)m_DspWgtTag; }
      set { m_DspWgtTag = value; }
    }
    /// <summary>
    /// The mill-cert copy counts keep their nullable type, so a null field is returned as null
    /// instead of being cast.
    /// </summary>
    public Int16? MTCBarCpy
    {
      get { return m_MTCBarCpy; }
      set { m_MTCBarCpy = value; }
    }
    public Int16? MTCLoadRptCpy
    {
      get { return m_MTCLoadRptCpy; }
      set { m_MTCLoadRptCpy = value; }
    }
    public Int16? MTCBOLCpy
    {
      get { return m_MTCBOLCpy; }
      set { m_MTCBOLCpy = value; }
    }
    public Int16? MTCInvcCpy
    {
      get { return m_MTCInvcCpy; }
      set { m_MTCInvcCpy = value; }
    }
    /// <summary>
    /// Holds the value after the constructor's UMLToKG conversion, not the number as it appeared in
    /// the XML.
    /// </summary>
    public double MaxStrBndlWgt
    {
      get { return (double)m_MaxStrBndlWgt; }
      set { m_MaxStrBndlWgt = value; }
    }
    public double MaxBentBndlWgt
    {
      get { return (double)m_MaxBentBndlWgt; }
      set { m_MaxBentBndlWgt = value; }
    }
    public double MaxTrailerWgt
    {
      get { return (double)m_MaxTrailerWgt; }
      set { m_MaxTrailerWgt = value; }
    }
    public string WgtCalcID
    {
      get { return m_WgtCalcID; }
      set { m_WgtCalcID = value; }
    }
    public string RecutID
    {
      get { return m_RecutID; }
      set { m_RecutID = value; }
    }
    public string BidGroupID
    {
      get { return m_BidGroupID; }
      set { m_BidGroupID = value; }
    }
    public string BidItemID
    {
      get { return m_BidItemID; }
      set { m_BidItemID = value; }
    }
    public string COID
    {
      get { return m_COID; }
      set { m_COID = value; }
    }
    public string ExcuseCodeID
    {
      get { return m_ExcuseCodeID; }
      set { m_ExcuseCodeID = value; }
    }
    public string RelCodeID
    {
      get { return m_RelCodeID; }
      set { m_RelCodeID = value; }
    }
    public string AcctCodeID
    {
      get { return m_AcctCodeID; }
      set { m_AcctCodeID = value; }
    }

    /// <summary>
    /// The list setters replace the reference; a null list is tolerated by the serialization
    /// helpers, which then omit the section.
    /// </summary>
    public List<welvaLix.Common.RDX.ReportNote> CoverPageComments
    {
      get { return m_CoverPageComments; }
      set { m_CoverPageComments = value; }
    }
    public List<welvaLix.Common.RDX.ReportNote> TopPageComments
    {
      get { return m_TopPageComments; }
      set { m_TopPageComments = value; }
    }
    public List<welvaLix.Common.RDX.ReportNote> BottomPageComments
    {
      get { return m_BottomPageComments; }
      set { m_BottomPageComments = value; }
    }
    public List<welvaLix.Common.RDX.ReportNote> SchedNotes
    {
      get { return m_SchedNotes; }
      set { m_SchedNotes = value; }
    }
    /// <summary>
    /// GetXML calls GetXML on this object without a null check, so it needs a non-null value when
    /// the header is serialized.
    /// </summary>
    public welvaLix.Common.RDX.JobDetails JobDetails
    {
      get { return m_JobDetails; }
      set { m_JobDetails = value; }
    }
    public int BldgCodeKey
    {
      get { return m_BldgCodeKey; }
      set { m_BldgCodeKey = value; }
    }
    public int LowBldgCodeKey
    {
      get { return m_LowBldgCodeKey; }
      set { m_LowBldgCodeKey = value; }
    }
    /// <summary>
    /// Unlike JobDetails, a null address is allowed: GetShipToAddr then returns null and the
    /// section is left out.
    /// </summary>
    public welvaLix.Common.RDX.Address ShpToAddr
    {
      get { return m_ShpToAddr; }
      set { m_ShpToAddr = value; }
    }
    #endregion
    #region XElem Functions

    /// <summary>
    /// Writes a HEADER element with one child per serialized field, under the names the XML
    /// constructor reads, followed by the note, job-detail and address sections; LgthUOM and WgtUOM
    /// supply the LengthUM and WeightUM text and the weight conversion unit.
    /// </summary>
    public XElement GetXML(string LgthUOM, string WgtUOM)
    {
      XElement xTmp = new XElement(XName.Get("HEADER", ""));

      // LINQ to XML ignores null content, so a null string or nullable field produces an empty
      // element, not a missing one.
      xTmp.Add(new XElement(XName.Get("ControlCode", "")
        , new object[] { m_CtrlCode }));
      xTmp.Add(new XElement(XName.Get("JobID", "")
        , new object[] { m_JobID }));
      xTmp.Add(new XElement(XName.Get("JobName", "")
        , new object[] { m_JobName }));
      xTmp.Add(new XElement(XName.Get("SOID", "")
        , new object[] { m_SOID }));
      xTmp.Add(new XElement(XName.Get("CustomerID", "")
        , new object[] { m_CustID }));
      xTmp.Add(new XElement(XName.Get("CustomerName", "")
        , new object[] { m_CustName }));
      xTmp.Add(new XElement(XName.Get("AltCustomerName", "")
        , new object[] { m_AltCustName }));

      xTmp.Add(new XElement(XName.Get("ReleaseID", "")
        , new object[] { m_RelID }));
      xTmp.Add(new XElement(XName.Get("SubReleaseID", "")
        , new object[] { m_RelSubNo }));
      xTmp.Add(new XElement(XName.Get("RevisionNo", "")
        , new object[] { m_RevNo }));

      xTmp.Add(new XElement(XName.Get("Description", "")
        , new object[] { m_DwgDesc }));
      xTmp.Add(new XElement(XName.Get("DrawingNo", "")
        , new object[] { m_DwgID }));
      xTmp.Add(new XElement(XName.Get("Reference", "")
        , new object[] { m_DwgRef }));
      // The date is written with Utilities.FormatDateForXML, the counterpart of the parse in the
      // constructor.
      xTmp.Add(new XElement(XName.Get("RequestedDeliveryDate", "")
        , new object[] { Utilities.FormatDateForXML(m_ReqstDlvyDate) }));

      xTmp.Add(new XElement(XName.Get("DetailerID", "")
        , new object[] { m_DetlrID }));
      xTmp.Add(new XElement(XName.Get("DetailingLocID", "")
        , new object[] { m_DetlLocID }));

      xTmp.Add(new XElement(XName.Get("SizeUM", "")
        , new object[] { m_SzStd }));
      // Both unit elements take the method's parameters, so the stored m_LgthStd and m_WgtStd
      // values are not written.
      xTmp.Add(new XElement(XName.Get("LengthUM", "")
        , new object[] { LgthUOM }));
      xTmp.Add(new XElement(XName.Get("WeightUM", "")
        , new object[] { WgtUOM }));
      xTmp.Add(new XElement(XName.Get("TagDimUM", "")
        , new object[] { m_TagDimStd }));

      xTmp.Add(new XElement(XName.Get("SoftMetricHooks", "")
        , new object[] { m_SftHooks }));

      xTmp.Add(new XElement(XName.Get("BuildingCodeID", "")
        , new object[] { m_BldgCodeID }));
      xTmp.Add(new XElement(XName.Get("BuildingCodeVersion", "")
        , new object[] { m_BldgCodeVerID }));
      xTmp.Add(new XElement(XName.Get("LapTableName", "")
        , new object[] { m_LapTblName }));
      xTmp.Add(new XElement(XName.Get("ConcreteStrength", "")
        , new object[] { m_ConcStrgth }));
      xTmp.Add(new XElement(XName.Get("DetailingLap", "")
        , new object[] { m_DetlLap }));
      xTmp.Add(new XElement(XName.Get("SteelCountryID", "")
        , new object[] { m_StlCountryID }));
      xTmp.Add(new XElement(XName.Get("AutoMark", "")
        , new object[] { m_AutoMark }));
      xTmp.Add(new XElement(XName.Get("AlphaCharacter", "")
        , new object[] { m_AlphaChar }));
      xTmp.Add(new XElement(XName.Get("MarkStraightBars", "")
        , new object[] { m_MarkStrBars }));
      xTmp.Add(new XElement(XName.Get("MarkStraightVaryingBars", "")
        , new object[] { m_MarkStrVary }));
      xTmp.Add(new XElement(XName.Get("BentVaryCodeID", "")
        , new object[] { m_BentVaryCodeID }));
      xTmp.Add(new XElement(XName.Get("StraightVaryCodeID", "")
        , new object[] { m_StrVaryCodeID }));
      xTmp.Add(new XElement(XName.Get("UniqueStraightMarks", "")
        , new object[] { m_UniqMarkStr }));
      xTmp.Add(new XElement(XName.Get("UniqueBentMarks", "")
        , new object[] { m_UniqMarkBent }));
      xTmp.Add(new XElement(XName.Get("ExcludeStraightBarsOnMarkedItemTab", "")
        , new object[] { m_ExclStrMarkInDef }));

      xTmp.Add(new XElement(XName.Get("BendPrecision", "")
        , new object[] { m_BendPrecValue }));
      xTmp.Add(new XElement(XName.Get("CuttingPrecision", "")
        , new object[] { m_CutPrecValue }));

      xTmp.Add(new XElement(XName.Get("SINNumber", "")
        , new object[] { m_SINNo }));

      xTmp.Add(new XElement(XName.Get("DisplayWeightBarList", "")
        , new object[] { m_DspWgtBar }));
      xTmp.Add(new XElement(XName.Get("DisplayWeightTag", "")
        , new object[] { m_DspWgtTag }));

      xTmp.Add(new XElement(XName.Get("MillCertsBarList", "")
        , new object[] { m_MTCBarCpy }));
      xTmp.Add(new XElement(XName.Get("MillCertsLoadReport", "")
        , new object[] { m_MTCLoadRptCpy }));
      xTmp.Add(new XElement(XName.Get("MillCertsBOL", "")
        , new object[] { m_MTCBOLCpy }));
      xTmp.Add(new XElement(XName.Get("MillCertsInvoice", "")
        , new object[] { m_MTCInvcCpy }));

      // Each weight limit is converted back through Common.kgToUML with this call's WgtUOM before
      // it is written.
      xTmp.Add(new XElement(XName.Get("MaxStraightBundleWeight", "")
        , new object[] { Common.kgToUML(m_MaxStrBndlWgt, WgtUOM) }));
      xTmp.Add(new XElement(XName.Get("MaxBentBundleWeight", "")
        , new object[] { Common.kgToUML(m_MaxBentBndlWgt, WgtUOM) }));
      xTmp.Add(new XElement(XName.Get("MaxTrailerWeight", "")
        , new object[] { Common.kgToUML(m_MaxTrailerWgt, WgtUOM) }));

      xTmp.Add(new XElement(XName.Get("WeightCalcID", "")
        , new object[] { m_WgtCalcID }));
      xTmp.Add(new XElement(XName.Get("RecutCode", "")
        , new object[] { m_RecutID }));
      xTmp.Add(new XElement(XName.Get("BidGroupID", "")
        , new object[] { m_BidGroupID }));
      xTmp.Add(new XElement(XName.Get("BidItemID", "")
        , new object[] { m_BidItemID }));
      xTmp.Add(new XElement(XName.Get("ChangeOrderID", "")
        , new object[] { m_COID }));
      xTmp.Add(new XElement(XName.Get("ExcuseCodeID", "")
        , new object[] { m_ExcuseCodeID }));
      xTmp.Add(new XElement(XName.Get("ReleaseCodeID", "")
        , new object[] { m_RelCodeID }));
      xTmp.Add(new XElement(XName.Get("AccountingCodeID", "")
        , new object[] { m_AcctCodeID }));

      // Each helper returns null for an empty or null list, and Add skips null, so an empty note
      // list leaves no container element.
      xTmp.Add(GetCPXML());
      xTmp.Add(GetTCXML());
      xTmp.Add(GetBPXML());
      xTmp.Add(GetSchedNotesXML());

      // Adds the job-details XML directly from m_JobDetails, then the ship-to address through a
      // helper that tolerates null.
      xTmp.Add(m_JobDetails.GetXML());
      xTmp.Add(GetShipToAddr());

      return xTmp;
    }
    /// <summary>
    /// Serializes the address under BAR_SHIP_ADDRESS, the name the XML constructor looks for.
    /// </summary>
    private XElement GetShipToAddr()
    {
      if (m_ShpToAddr == null) return null;
      return m_ShpToAddr.GetXML("BAR_SHIP_ADDRESS");
    }
    /// <summary>
    /// Wraps each cover-page note in a COVER_PAGE_COMMENT element; the constructor accepts any
    /// child name, so these read back into the same list.
    /// </summary>
    private XElement GetCPXML()
    {
      if (m_CoverPageComments == null || m_CoverPageComments.Count == 0)
        return null;
      XElement xTmp = new XElement(XName.Get("COVER_PAGE_COMMENTS", ""));
      // Add enumerates the query at once, so ReportNote.GetXML runs here, once per note, in list
      // order.
      xTmp.Add(from CP in m_CoverPageComments select CP.GetXML("COVER_PAGE_COMMENT"));
      return xTmp;
    }
    /// <summary>
    /// Same pattern as the cover-page helper, with TOP_COMMENTS and TOP_COMMENT.
    /// </summary>
    private XElement GetTCXML()
    {
      if (m_TopPageComments == null || m_TopPageComments.Count == 0)
        return null;
      XElement xTmp = new XElement(XName.Get("TOP_COMMENTS", ""));
      xTmp.Add(from TC in m_TopPageComments
               select TC.GetXML("TOP_COMMENT"));
      return xTmp;

    }
    /// <summary>
    /// Same pattern, with BOTTOM_COMMENTS and BOTTOM_COMMENT.
    /// </summary>
    private XElement GetBPXML()
    {
      if (m_BottomPageComments == null || m_BottomPageComments.Count == 0)
        return null;
      XElement xTmp = new XElement(XName.Get("BOTTOM_COMMENTS", ""));
      xTmp.Add(from BC in m_BottomPageComments
               select BC.GetXML("BOTTOM_COMMENT"));
      return xTmp;
    }
    /// <summary>
    /// Same pattern, with SCHEDULING_NOTES and SCHEDULING_NOTE, matching the container the
    /// constructor reads.
    /// </summary>
    private XElement GetSchedNotesXML()
    {
      if (m_SchedNotes == null || m_SchedNotes.Count == 0)
        return null;
      XElement xTmp = new XElement(XName.Get("SCHEDULING_NOTES", ""));
      xTmp.Add(from SN in m_SchedNotes
               select SN.GetXML("SCHEDULING_NOTE"));
      return xTmp;
    }

    #endregion

  }
}
