/*
 * Holds one shape's header fields, its components, rules, fonts and view points, and runs leg
 * validation over them. Every header property reads and writes row 0 of the tasShapeName table, so
 * that row must exist before any of them is touched. The UML, PinSz and BarDiam setters push their
 * value down to each component currently in Components. Validation enters through ValidateDOSLegs
 * or PCValidateLegs and goes into ValidateLegs. ValidateLegs marks hidden legs, makes sure bar
 * size data is loaded, runs a welvaLixShapeValidation pass once or twice, restores the marks, and
 * prefixes any resulting ShapeException message with a localized level label; failures come back
 * as negative codes.
 */
using System;
using System.Data;
using System.Runtime.InteropServices;
using System.Data.SqlClient;
using Microsoft.VisualBasic;
using welvaLix.Framework.Localization;
using welvaLix.PC.Framework;
using welvaLix.PC.Common.BarSize;
using welvaLix.PC.Common.BarSize.Collections;
using welvaLix.PC.Shape.Collections;
using welvaLix.PC.Shape.Validation;
using welvaLix.PC.Shape.Graphics;

namespace welvaLix.PC.Shape
{

  [ClassInterface(ClassInterfaceType.None)]
  [Guid(ClassId)]
  public partial class Shape : _Shape, IShapeCreateModify, IDisposable
  {

    #region "COM GUIDS AND CONSTANTS"

    public const string ClassId = "A1F2569D-5954-4798-AA47-C8F8BD75E3C3";
    public const string InterfaceId = "8105464A-0922-41fd-B2C8-2E4AFB6C7832";
    public const string EventsId = "6F14E722-9188-482b-A143-1575A405C8A7";

    public const int GRID_SCALE = 36;

    #endregion

    #region "MEMBER VARIABLES"

    private welvaLix.PC.Shape.DAL.ShapeDS m_ShapeDataSet;

    /// <summary>
    /// Only row 0 is ever used; with an empty table, every header property such as ShpNameKey or
    /// ShpDesc throws on access.
    /// </summary>
    private welvaLix.PC.Shape.DAL.ShapeDS.tasShapeNameDataTable m_ShapeNameData;

    private string m_ConnectionString;

    /// <summary>
    /// Set to null whenever ConnectionString or LanguageID is assigned, so an instance built for an
    /// earlier connection or language is not kept; ValidateLegs hands it to the validator and calls
    /// GetLocalString on it.
    /// </summary>
    private LocalizationBLL m_Local;
    private const string m_ModuleName = "Shape";
    private int m_LanguageID;

    private Point m_ptCamera = new Point();

    private Point m_ptLast = new Point();
    private string m_UML;
    private ShapeLegFont m_SmallFont;
    private ShapeLegFont m_MediumFont;
    private ShapeLegFont m_LargeFont;

    private ShapeHome m_ShapeHome;

    private ComponentCollection m_Comps;

    private RuleCollection m_Rules;

    /// <summary>
    /// Written only through TmpComp, which stores a new ShapeComponent built from the assigned one,
    /// so the caller's instance is never held here.
    /// </summary>
    private ShapeComponent m_TmpComp;
    private bool m_OnTheFly;
    private int m_LefEPKey;
    private int m_RightEPKey;

    private bool m_PreventOnTheFlyLegs;
    private int m_PinSz;
    private double m_BarDiam;

    private welvaLix.PC.Common.BendClass.DAL.BendClassDS dsLocBC = null;

    private BarSizeCollection m_BarSizeData;

    private string m_FontName;
    private int m_FontSize;

    private double m_BarLegFactor;
    private double m_WitLegFactor;
    /// <summary>
    /// Backing int for FailedValidation, kept at 1 or 0 by its setter.
    /// </summary>
    private int m_FailedValidation;
    private int m_OvrdOutputResolution;
    /// <summary>
    /// Internal so that ValidateLegs can reach it through the validator's objShape reference;
    /// ValidateLegs resets it to null before each validation run.
    /// </summary>
    internal ShapeException m_ShapeException;
    private bool disposedValue;

    #endregion

    #region "PROPERTIES"

    public int ShpNameKey
    {
      get { return m_ShapeNameData[0].ShpNameKey; }
      set { m_ShapeNameData[0].ShpNameKey = value; }
    }

    public string ShpNameID
    {
      get { return m_ShapeNameData[0].ShpNameID; }
      set { m_ShapeNameData[0].ShpNameID = value; }
    }

    public int BldgCodeKey
    {
      get { return m_ShapeNameData[0].BldgCodeKey; }
      set { m_ShapeNameData[0].BldgCodeKey = value; }
    }

    public string CompanyID
    {
      get { return m_ShapeNameData[0].CompanyID; }
      set { m_ShapeNameData[0].CompanyID = value; }
    }

    public int JobKey
    {
      get { return m_ShapeNameData[0].JobKey; }
      set { m_ShapeNameData[0].JobKey = value; }
    }

    public string ShpTypeID
    {
      get { return m_ShapeNameData[0].ShpTypeID; }
      set { m_ShapeNameData[0].ShpTypeID = value; }
    }

    string IShapeCreateModify.ShpTypeID
    {
      get { return ShpTypeID; }
    }

    public string FieldMsg
    {
      get { return m_ShapeNameData[0].FieldMsg; }
      set { m_ShapeNameData[0].FieldMsg = value; }
    }

    public string ShopMsg
    {
      get { return m_ShapeNameData[0].ShopMsg; }
      set { m_ShapeNameData[0].ShopMsg = value; }
    }

    public string ShpDesc
    {
      get { return m_ShapeNameData[0].ShpDesc; }
      set { m_ShapeNameData[0].ShpDesc = value; }
    }

    public short Generic
    {
      get { return m_ShapeNameData[0].Generic; }
      set { m_ShapeNameData[0].Generic = value; }
    }

    /// <summary>
    /// Any positive Generic counts as generic; zero and negative values give false.
    /// </summary>
    public bool IsGeneric
    {
      get
      {
        if (Generic <= 0)
        {
          return false;
        }
        return true;
      }
    }

    /// <summary>
    /// The interface version adds a setter that maps true to 1 and false to 0, so a value read back
    /// through IsGeneric matches what was written.
    /// </summary>
    bool IShapeCreateModify.IsGeneric
    {
      get
      {
        if (Generic <= 0)
        {
          return false;
        }
        return true;
      }
      set
      {
        if (value)
        {
          Generic = 1;
        }
        else
        {
          Generic = 0;
        }
      }
    }

    private bool HiddenIsGeneric
    {
      get
      {
        if (Generic <= 0)
        {
          return false;
        }
        return true;
      }
      set
      {
        if (value)
        {
          Generic = 1;
        }
        else
        {
          Generic = 0;
        }
      }
    }

    public short Vary
    {
      get { return m_ShapeNameData[0].Vary; }
      set { m_ShapeNameData[0].Vary = value; }
    }

    public bool IsVariable
    {
      // True only for a positive Vary; zero or negative gives false.
      get
      {
        if (Vary > 0)
        {
          return true;
        }
        return false;
      }
      // This setter stores 1 in Vary for true and 0 for false.
      set
      {
        if (value)
        {
          Vary = 1;
        }
        else
        {
          Vary = 0;
        }
      }
    }

    /// <summary>
    /// Both directions pass through Utilities.vTStr, the same helper ValidateLegs applies to its
    /// string arguments.
    /// </summary>
    public string HvyOrLgt
    {
      get { return Utilities.vTStr(m_ShapeNameData[0].HvyOrLgt); }
      set { m_ShapeNameData[0].HvyOrLgt = Utilities.vTStr(value); }
    }

    public int GridScale
    {
      get { return m_ShapeNameData[0].GridScale; }
      set { m_ShapeNameData[0].GridScale = value; }
    }

    public DateTime Created
    {
      get { return m_ShapeNameData[0].Created; }
      set { m_ShapeNameData[0].Created = value; }
    }

    public string CreatedBy
    {
      get { return m_ShapeNameData[0].CreatedBy; }
      set { m_ShapeNameData[0].CreatedBy = value; }
    }

    public DateTime Modified
    {
      get { return m_ShapeNameData[0].Modified; }
      set { m_ShapeNameData[0].Modified = value; }
    }

    public string ModifiedBy
    {
      get { return m_ShapeNameData[0].ModifiedBy; }
      set { m_ShapeNameData[0].ModifiedBy = value; }
    }

    public short PrintAdditionalTags
    {
      get { return m_ShapeNameData[0].PrtAddlTags; }
      set { m_ShapeNameData[0].PrtAddlTags = value; }
    }

    public ShapeException ShpException
    {
      get
      {
        return m_ShapeException;
      }
    }

    public string ConnectionString
    {
      get { return m_ConnectionString; }
      // The value can be set once: assignment is accepted while the field is null or empty, or
      // when it equals the current value; any other value throws ConstraintException. For example,
      // setting "A" and then "A" again succeeds, but a later "B" fails. The Contains check is
      // case-sensitive and matches only the lowercase text driver=. m_Local is cleared only after
      // an assignment that did not throw.
      set
      {
        string ExcepMsg = "";
        if (string.IsNullOrEmpty(m_ConnectionString) | m_ConnectionString == value)
        {
          if (value.Contains("driver="))
          {
            ExcepMsg = "The connection string cannot contain the 'Driver' directive.";
            throw new ArgumentException(ExcepMsg);
          }
          else
          {
            m_ConnectionString = value;
          }
        }
        else
        {
          ExcepMsg = "Cannot change the Connection String once it has been set.";
          throw new ConstraintException(ExcepMsg);
        }
        m_Local = null;
      }
    }

    public int LanguageID
    {
      get { return m_LanguageID; }
      set
      {
        m_LanguageID = value;
        m_Local = null;
      }
    }

    public string ModuleName
    {
      get { return m_ModuleName; }
    }

    public Point Camera
    {
      get { return m_ptCamera; }
      // Copies X, Y and Z into the existing point instead of replacing it, so a Point obtained
      // earlier from the getter sees the new values.
      set
      {
        m_ptCamera.X = value.X;
        m_ptCamera.Y = value.Y;
        m_ptCamera.Z = value.Z;
      }
    }

    public Point LastPoint
    {
      get { return m_ptLast; }
      set
      {
        m_ptLast.X = value.X;
        m_ptLast.Y = value.Y;
        m_ptLast.Z = value.Z;
      }
    }

    public string UML
    {
      get { return m_UML; }
      // Every component in Components receives the same UML, so Components must not be null when
      // this is assigned.
      set
      {
        m_UML = value;
        foreach (ShapeComponent cmp in Components)
        {
          cmp.UML = value;
        }
      }
    }

    public bool IsOnTheFly
    {
      get
      {
        return m_OnTheFly;
      }
      set
      {
        m_OnTheFly = value;
      }
    }

    public bool FailedValidation
    {
      // Any nonzero backing value reads as true.
      get
      {
        return (m_FailedValidation != 0);
      }
      set
      {
        if (value)
        {
          m_FailedValidation = 1;
        }
        else
        {
          m_FailedValidation = 0;
        }
      }
    }

    public int OvrdOutputResolution
    {
      get
      {
        return m_OvrdOutputResolution;
      }
      set
      {
        m_OvrdOutputResolution = value;
      }
    }

    public int RightEndPrepKey
    {
      get { return m_RightEPKey; }
      set { m_RightEPKey = value; }
    }

    public int LeftEndPrepKey
    {
      get { return m_LefEPKey; }
      set { m_LefEPKey = value; }
    }

    /// <summary>
    /// The first matching rule decides the font. A custom font, meaning a non-empty FontName and a
    /// positive FontSize, wins and comes back as a fresh ShapeLegFont. Next, the full unrefined
    /// mode gets the large font and the scaled refined mode gets the small one. Every other mode
    /// picks a font from the number of legs it counts; the stored font objects themselves are
    /// returned, not copies.
    /// </summary>
    public ShapeLegFont get_FontToUse(DrawModeTypes DrawMode)
    {
      ShapeComponent Comp = null;

      int LegsToDisplay = 0;

      ShapeLegFont font = new ShapeLegFont();

      // Custom Font has been set and this will override any decisions

      if ((!string.IsNullOrEmpty(m_FontName) & m_FontSize > 0))
      {
        font.Name = m_FontName;
        font.Size = m_FontSize;
        return font;
      }

      // The Shape is Full Picture UnRefined, Return the Largest Font

      if (DrawMode == DrawModeTypes.FullPictureLegNamesUnRefined)
      {
        return m_LargeFont;
      }

      // The Shape is a Scaled Picture, Return the Smallest

      if (DrawMode == DrawModeTypes.ScaledPictureRefined)
      {
        return m_SmallFont;
      }

      // The Shape is either Full Picture or Partial Picture, Refined

      // Get the number of legs that will be displayed based on the drawing mode

      foreach (ShapeComponent tempLoopVar_Comp in Components)
      {
        Comp = tempLoopVar_Comp;
        switch (DrawMode)
        {
          case DrawModeTypes.FullPictureLegNamesRefined:
            LegsToDisplay += 1;
            break;
          case DrawModeTypes.PartialPictureLegLengthsRefined:
          case DrawModeTypes.PartialPictureLegNamesRefined:
            if (((Comp.Length != 0) || (string.Compare(Comp.ElemType,ShapeModes.FreeFormText,false) == 0)))
            {
              LegsToDisplay += 1;
            }
            break;
        }
      }

      // Traced: 4 or fewer legs give the large font, 5 to 7 give the medium font, and 8 or more
      // give the small font.
      switch (LegsToDisplay)
      {
        case var _ when LegsToDisplay <= 4: // up to 4 legs

          // Up to 4 legs will be displayed, return the Largest Font

          return m_LargeFont;
        case var _ when LegsToDisplay <= 7:

          // Up to 7 legs will be displayed, return the Medium Font

          return m_MediumFont;
        default:

          // Many Legs, return the Smallest Font

          return m_SmallFont;
      }
    }


    public ShapeComponent TmpComp
    {
      get
      {
        return m_TmpComp;
      }
      // A null value does not clear the field; it stores a new empty ShapeComponent, so the getter
      // never returns null after any assignment.
      set
      {
        m_TmpComp = null;
        if (value != null)
        {
          m_TmpComp = new ShapeComponent(value);
        }
        else
        {
          m_TmpComp = new ShapeComponent();
        }
      }
    }

    public Point HomePoint
    {
      get { return m_ShapeHome.Point; }
      // Writes the coordinates into m_ShapeHome's existing point, so m_ShapeHome must already be
      // set.
      set
      {
        m_ShapeHome.Point.X = value.X;
        m_ShapeHome.Point.Y = value.Y;
        m_ShapeHome.Point.Z = value.Z;
      }
    }

    /// <remarks>
    /// This is a specific member that will only be used internally by the Shape project classes.
    /// It cannot be exposed to any COM components.
    /// </remarks>

    protected ShapeHome Home
    {
      get { return m_ShapeHome; }
      // Copies the key and the point into the existing ShapeHome instead of storing the passed
      // object, so later changes to value do not reach this shape.
      set
      {
        m_ShapeHome.ShpNameKey = value.ShpNameKey;
        m_ShapeHome.Point.Copy(value.Point);
      }
    }

    /// <summary>
    /// These explicit interface members only forward to the public properties of the same name,
    /// which read and write row 0.
    /// </summary>
    int IShapeCreateModify.ShpNameKey
    {
      get { return ShpNameKey; }
      set { ShpNameKey = value; }
    }

    int IShapeCreateModify.BldgCodeKey
    {
      get { return BldgCodeKey; }
      set { BldgCodeKey = value; }
    }


    int IShapeCreateModify.JobKey
    {
      get { return JobKey; }
      set { JobKey = value; }
    }


    public bool PreventOnTheFlyLegs
    {
      get { return m_PreventOnTheFlyLegs; }
      set { m_PreventOnTheFlyLegs = value; }
    }


    public int PinSz
    {
      get { return m_PinSz; }
      set
      {
        // Like UML, the new pin size is copied to every component present now; components added
        // later keep their own values.
        m_PinSz = value;
        foreach (ShapeComponent cmp in Components)
        {
          cmp.PinSz = value;
        }
      }
    }

    public double BarDiam
    {
      get { return m_BarDiam; }
      set
      {
        // Propagated to each current component, the same way PinSz is.
        m_BarDiam = value;
        foreach (ShapeComponent cmp in Components)
        {
          cmp.BarDiam = value;
        }
      }
    }

    public string FontName
    {
      get { return m_FontName; }
      set { m_FontName = value; }
    }

    public int FontSize
    {
      get { return m_FontSize; }
      set { m_FontSize = value; }
    }

    public ComponentCollection Components
    {
      get { return m_Comps; }
      // Replacing the collection does not apply the current UML, PinSz or BarDiam to the new
      // components.
      set { m_Comps = value; }
    }

    public RuleCollection Rules
    {
      get { return m_Rules; }
      set { m_Rules = value; }
    }

    public welvaLix.PC.Common.BendClass.DAL.BendClassDS LocBC
    {
      get { return dsLocBC; }
      set { dsLocBC = value; }
    }

    /// <summary>
    /// Builds a flat array of pairs for COM callers. It loads the bend classes for fabrication
    /// location locID into a temporary set. Then, for each row of LocBC.tasShpLocBC whose
    /// BendClassKey matches a loaded row, it appends that row's LocID followed by the matching
    /// BendClassID. LocBC must be set before this is called.
    /// </summary>
    public string[] get_LocBCListForCOM(string locID)
    {

      string[] sLocBCList = null;

      int iIndex = 0;

      welvaLix.PC.Common.BendClass.BendClassBLL bllTemp = new welvaLix.PC.Common.BendClass.BendClassBLL(ConnectionString);

      welvaLix.PC.Common.BendClass.DAL.BendClassDS dsTemp = new welvaLix.PC.Common.BendClass.DAL.BendClassDS();

      bllTemp.FillBendClassByFabLoc(dsTemp.tasEnvBC, locID);

      // Sized as twice the tasShpLocBC row count plus one, so unmatched slots stay null. For
      // example, with 3 location rows of which 2 match, the array has length 7, indexes 0 to 3
      // hold two pairs, and 4 to 6 stay null.
      sLocBCList = (string[])Microsoft.VisualBasic.CompilerServices.Utils.CopyArray(sLocBCList, new string[dsLocBC.tasShpLocBC.Count * 2 + 1]);

      for (int i = 0; i < dsLocBC.tasShpLocBC.Count; i++)
      {
        for (int j = 0; j < dsTemp.tasEnvBC.Count; j++)
        {

          if (dsLocBC.tasShpLocBC[i].BendClassKey == dsTemp.tasEnvBC[j].BendClassKey)
          {
            sLocBCList[iIndex] = dsLocBC.tasShpLocBC[i].LocID.ToString(); // 1st value  

            iIndex += 1;

            sLocBCList[iIndex] = dsTemp.tasEnvBC[j].BendClassID.ToString(); // 2nd value

            iIndex += 1;
          }

        }
      }

      return sLocBCList;

    }

    #endregion

    #region "METHODS"

    /// <summary>
    /// Produces a single line of comma-separated labeled fields. HomePoint, each component and each
    /// rule are followed by their own End marker. It walks m_Comps and m_Rules directly, so both
    /// must be non-null.
    /// </summary>
    public override string ToString()
    {
      ShapeComponent cmp;
      ShapeRule rl;

      System.Text.StringBuilder strSB = new System.Text.StringBuilder();

      strSB.Append("ShpNameKey: ");
      strSB.Append(ShpNameKey);
      strSB.Append(", ShpNameID: ");
      strSB.Append(ShpNameID);
      strSB.Append(", BldgCodeKey: ");
      strSB.Append(BldgCodeKey);
      strSB.Append(", Company: ");
      strSB.Append(CompanyID);
      strSB.Append(", JobKey: ");
      strSB.Append(JobKey);
      strSB.Append(", Shape Type: ");
      strSB.Append(ShpTypeID);
      strSB.Append(", Field Message: ");
      strSB.Append(FieldMsg);
      strSB.Append(", Shop Message: ");
      strSB.Append(ShopMsg);
      strSB.Append(", Description: ");
      strSB.Append(ShpDesc);
      strSB.Append(", IsGeneric: ");
      strSB.Append(Generic);
      strSB.Append(", Vary: ");
      strSB.Append(Vary);
      strSB.Append(", OnTheFly: ");
      strSB.Append(PreventOnTheFlyLegs);
      strSB.Append(", HvyLgtStr: ");
      strSB.Append(HvyOrLgt);
      strSB.Append(", Grid Scale: ");
      strSB.Append(GridScale);
      strSB.Append(", Created On: ");
      strSB.Append(Created);
      strSB.Append(", Created By: ");
      strSB.Append(CreatedBy);
      strSB.Append(", Last Modified: ");
      strSB.Append(Modified);
      strSB.Append(", Modified By: ");
      strSB.Append(ModifiedBy);
      strSB.Append(", HomePoint: ");
      strSB.Append(HomePoint.ToString());
      strSB.Append(" End HomePoint");

      foreach (ShapeComponent tempLoopVar_cmp in m_Comps)
      {
        cmp = tempLoopVar_cmp;
        strSB.Append(", Component: ");
        strSB.Append(cmp.ToString());
        strSB.Append(" End Component");
      }

      foreach (ShapeRule tempLoopVar_rl in m_Rules)
      {
        rl = tempLoopVar_rl;
        strSB.Append(", Rule: ");
        strSB.Append(rl.ToString());
        strSB.Append(" End Rule");
      }

      return strSB.ToString();

    }

    /// <summary>
    /// Wraps ValidateLegs and turns exceptions into codes: ArgumentNullException gives -2,
    /// ArgumentOutOfRangeException gives -3, and anything else gives -1. Otherwise it returns
    /// whatever ValidateLegs returned. The two adapters are disposed in the finally block on every
    /// path.
    /// </summary>
    public int ValidateDOSLegs(string sMatTypeID, int iSzKey, int iGrdKey,  int iCtgKey, string sUMS, string sUML, string sTCP, int iSmHook, int iBldgCodeKey, int LapTblKey, int iTotalLength, int iPinSize, bool bFinalValidation = false)
    {
      SqlDataAdapter daShapeLegConvert = new SqlDataAdapter("SELECT ShpNameKey, ExistingLegName, NewLegName, CondLegName FROM tasShapeLegConvert WHERE ShpNameKey = @ShpNameKey", ConnectionString);
      daShapeLegConvert.SelectCommand.Parameters.AddWithValue("@ShpNameKey", welvaLix.PC.Framework.Utilities.vIntKey(ShpNameKey));
      SqlDataAdapter daBldgCode = new SqlDataAdapter("SELECT BldgCodeKey FROM tasEnvBldgCode WHERE BldgCodeID = 'ACI' AND BldgCodeVerID = '1983'", ConnectionString);

      int functionReturnValue = 0;
      try
      {
        // ValidateLegs catches exceptions only inside its own validation block. Failures from its
        // bar size reload or from creating the validator reach these handlers instead, which
        // PCValidateLegs does not have.
        functionReturnValue = ValidateLegs(sMatTypeID, iSzKey, iGrdKey, iCtgKey, sUMS, sUML, sTCP, iSmHook, iBldgCodeKey, LapTblKey, iTotalLength, iPinSize, bFinalValidation);
      }
      catch (ArgumentNullException ex)
      {
        functionReturnValue = -2;
      }
      catch (ArgumentOutOfRangeException ex)
      {
        functionReturnValue = -3;
      }
      catch (ApplicationException ex)
      {
        functionReturnValue = -1;
      }
      catch (Exception ex)
      {
        functionReturnValue = -1;
      }
      finally
      {
        daShapeLegConvert.Dispose();
        daBldgCode.Dispose();
      }
      return functionReturnValue;
    }

    public int PCValidateLegs(string sMatTypeID, int iSzKey, int iGrdKey, int iCtgKey, string sUMS, string sUML, string sTCP, int iSmHook, int iBldgCodeKey, int LapTblKey, int iTotalLength, int iPinSize, BarSizeCollection BarSizeData, bool bFinalValidation = false)
    {
      // Replaces the stored bar size data with the caller's collection. ValidateLegs then goes to
      // the database only if that collection is null, empty or throws on the key lookup.
      m_BarSizeData = BarSizeData;

      return ValidateLegs(sMatTypeID, iSzKey, iGrdKey, iCtgKey, sUMS, sUML, sTCP, iSmHook, iBldgCodeKey, LapTblKey, iTotalLength, iPinSize, bFinalValidation);
    }

    public int ValidateLegs(string sMatTypeID,int iSzKey, int iGrdKey, int iCtgKey, string sUMS, string sUML, string sTCP, int iSmHook, int iBldgCodeKey, int LapTblKey, int iTotalLength, int iPinSize, bool bFinalValidation = false)
    {
      int i;
      welvaLixShapeValidation objValidation;
      bool bBarSizeLookupFailed = false;

      int iReturn;

      // Each component that is disabled or hidden and has an empty KeyIn gets "+" for the duration
      // of validation. The loop after validation turns that mark back into an empty string. The
      // single | evaluates both flags.
      for (i = 0; i <= this.Components.Count() - 1; i++)
      {
        if ((!this.Components[i].EnabOnScrn) | (!this.Components[i].DspOnScrn))
        {
          if (string.Compare(Utilities.vTStr(this.Components[i].KeyIn),"", false)==0)
          {
            this.Components[i].KeyIn = "+";
          }
        }
      }

      try
      {
        // Called only as a probe, and its result is discarded. Any exception, including the one a
        // null m_BarSizeData raises, sets the flag that triggers the reload below.
        m_BarSizeData.IndexOfBarSizeKey(iSzKey);
      }
      catch (Exception ex)
      {
        bBarSizeLookupFailed = true;
      }

      if (bBarSizeLookupFailed || (m_BarSizeData is null) || m_BarSizeData.Count < 1)
      {
        // Without a connection string, no reload happens and validation continues with whatever
        // m_BarSizeData holds, possibly null.
        if (!string.IsNullOrEmpty(ConnectionString))
        {
          BarSizeDB db = new BarSizeDB(ConnectionString);
          m_BarSizeData = db.FillByBarSzKey(iSzKey);
          db = null;
        }
      }

      // A class cannot pass this by ref, so a local copy is made. m_BarSizeData is passed by ref,
      // so the validator can replace the field itself.
      Shape objThis = this;
      objValidation = new welvaLixShapeValidation(ref objThis, m_Local, ref m_BarSizeData);

      objValidation.objShape = this;

      try
      {
        m_ShapeException = null;
        
        // Strings are normalized with vTStr and upper-cased, and keys go through vIntKey.
        // LapTblKey and iPinSize are passed on unchanged.
        sMatTypeID = Strings.UCase(Utilities.vTStr(sMatTypeID));
        iSzKey = Utilities.vIntKey(iSzKey);
        iGrdKey = Utilities.vIntKey(iGrdKey);
        iCtgKey = Utilities.vIntKey(iCtgKey);
        sUMS = Strings.UCase(Utilities.vTStr(sUMS));
        sUML = Strings.UCase(Utilities.vTStr(sUML));
        sTCP = Strings.UCase(Utilities.vTStr(sTCP));
        iSmHook = Utilities.vInt(iSmHook);
        iBldgCodeKey = Utilities.vIntKey(iBldgCodeKey);
        iTotalLength = Utilities.vIntKey(iTotalLength);
        // Final validation first zeroes every component Length and then runs two passes, the first
        // with false and the second with true. Only the second pass's return value is kept; a
        // non-final call runs a single pass with false.
        if (bFinalValidation)
        {
          for (i = 0; i <= Components.Count() - 1; i++)
          {
            Components[i].Length = 0;
          }
          iReturn = objValidation.ValidateIndividualLegs(sMatTypeID, iSzKey, iGrdKey, iCtgKey, sUMS, sUML, sTCP, iSmHook, iBldgCodeKey, iTotalLength, false, LapTblKey, iPinSize);

          iReturn = objValidation.ValidateIndividualLegs(sMatTypeID, iSzKey, iGrdKey, iCtgKey, sUMS, sUML, sTCP, iSmHook, iBldgCodeKey, iTotalLength, true, LapTblKey, iPinSize);
        }
        else
        {
          iReturn = objValidation.ValidateIndividualLegs(sMatTypeID, iSzKey, iGrdKey, iCtgKey, sUMS, sUML, sTCP, iSmHook, iBldgCodeKey, iTotalLength, bFinalValidation, LapTblKey, iPinSize);
        }

        for (i = 0; i <= this.Components.Count() - 1; i++)
        {
          // Removes the temporary "+" only from legs that stayed hidden or disabled and still have
          // zero Length. A leg that validation gave a length keeps "+".
          if ((string.Compare(Components[i].KeyIn, "+")==0 & Components[i].Length == 0 & !(Components[i].DspOnScrn & Components[i].EnabOnScrn)))
          {
            Components[i].KeyIn = "";
          }
        }

        if (!(objValidation.objShape.m_ShapeException is null)) // Prefix the exception message with its localized error level

        {
          // The level is compared after ToUpper, so its case does not matter. Each message becomes
          // the localized label, then " - ", then the original text. Any level outside the four
          // named ones gets the same label as ERROR.
          switch (objValidation.objShape.m_ShapeException.ErrorLevel.ToUpper())
          {
            case "ERROR": // ERROR.
              {
                objValidation.objShape.m_ShapeException.ExcepMsg = m_Local.GetLocalString(2547) + " - " + objValidation.objShape.m_ShapeException.ExcepMsg;
                break;
              }
            case "WARNING": // WARNING.

              {
                objValidation.objShape.m_ShapeException.ExcepMsg = m_Local.GetLocalString(2412) + " - " + objValidation.objShape.m_ShapeException.ExcepMsg;
                break;
              }
            case "INPUT ERROR": // Input Error.

              {
                objValidation.objShape.m_ShapeException.ExcepMsg = m_Local.GetLocalString(7011) + " - " + objValidation.objShape.m_ShapeException.ExcepMsg;
                break;
              }
            case "INPUT WARNING": // Input Warning.

              {
                objValidation.objShape.m_ShapeException.ExcepMsg = m_Local.GetLocalString(7010) + " - " + objValidation.objShape.m_ShapeException.ExcepMsg;
                break;
              }
            default:
              {
                objValidation.objShape.m_ShapeException.ExcepMsg = m_Local.GetLocalString(2547) + " - " + objValidation.objShape.m_ShapeException.ExcepMsg;
                break;
              }
          }
        }
      }
      catch (ArgumentNullException ex)
      {
        // These codes match the ones ValidateDOSLegs uses. The exception itself is discarded, and
        // m_ShapeException keeps whatever it held when the failure happened.
        iReturn = -2;
      }
      catch (ArgumentOutOfRangeException ex)
      {
        iReturn = -3;
      }
      catch (ApplicationException ex)
      {
        iReturn = -1;
      }
      catch (Exception ex)
      {
        iReturn = -1;
      }
      return iReturn;
    }

    #endregion

  }

}
