#region Usings
using System;

using Bentley.ECObjects.Instance;
using Bentley.Structural.PropertyCatalog.Client;
using Bentley.Structural.Ism.Api_5_0;

using ECInstance = Bentley.ECObjects.Instance.IECInstance;
using ECRelInstance = Bentley.ECObjects.Instance.IECRelationshipInstance;

using Api = Bentley.Structural.Ism.Api_5_0;
#endregion


namespace Bentley.Structural.Ism.ApiImp
{
  /// <summary>
  /// A fixed parametric section whose dimensions come from the section catalog when the profile is
  /// supported, and otherwise from its own stored parameters in proxy mode.
  /// </summary>
  public class IsmTableSection : IsmFixedParametricSection,
                                 Api_3_0.IIsmTableSection,
                                 Api_4_0.IIsmTableSection,
                                 Api_5_0.IIsmTableSection
  {
    #region Static attributes

    /// <summary>
    /// A static member for storing the projected properties.
    /// </summary>
    protected static IsmPropertyHolderInfo s_propertyHolderInfo;

    #endregion

    #region Attributes

    /// <summary>
    /// True when the catalog does not support this section; GenerateSpcSection then builds the
    /// section from stored parameters instead of the catalog.
    /// </summary>
    private bool m_inProxyMode;

    #endregion

    #region Static methods & constructors

    /// <summary>
    /// Builds the shared property table once per type; the four catalog key properties are
    /// read-only through the API and can only be written by ForceSetProperty.
    /// </summary>
    static IsmTableSection()
    {
      s_propertyHolderInfo = new IsmPropertyHolderInfo(Api_5_0.IsmObjectType.TableSection,
                                                       "IsmTableSection");
      InitializePropertyHolderInfo(s_propertyHolderInfo);
    }

    /// <summary>
    /// This method is not part of IsmV8.
    /// It's only needed for the proxies to resolve the correct proxy classes.
    /// </summary>
    public static void InitializeClass() { }

    /// <summary>
    /// Auto-generated method to initialize the info object holding information
    /// about all properties.
    /// </summary>
    /// <param name="info">IsmPropertyHolderInfo to initialize.</param>
    protected static void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
    {
      IsmFixedParametricSection.InitializePropertyHolderInfo(info);

      info.AddEcStringProperty("StandardsOrganization", Api.V1, Api.V5, PropertyEditability.Readable);
      info.AddEcStringProperty("Revision", Api.V1, Api.V5, PropertyEditability.Readable);
      info.AddEcStringProperty("Manufacturer", Api.V1, Api.V5, PropertyEditability.Readable);
      info.AddEcStringProperty("SectionName", Api.V1, Api.V5, PropertyEditability.Readable);
    }

    #endregion

    #region Constructors

    /// <summary>
    /// Constructor called by ISM system to associate an IECInstance with this class.
    /// </summary>
    /// <param name="ecInstance">This object's associated ECInstance.</param>
    public IsmTableSection(ECInstance ecInstance, IsmModel ismModel)
      : base(ecInstance, ismModel)
    {
      // Reads the identifying properties back from the stored instance so proxy mode is recomputed
      // each time an existing object is loaded.
      string standardsOrganization = StandardsOrganization;
      string revision = Revision;
      string manufacturer = Manufacturer;
      string sectionName = SectionName;
      
      // Set this object in proxy mode if the section is not supported by the catalog
      if (null != standardsOrganization)
      {
        m_inProxyMode = !IsmSpcSections.IsTableSectionSupported(standardsOrganization, revision,
                                                                manufacturer, sectionName);
      }
      else
      {
        m_inProxyMode = false;
      }

      // Automatic clearing of the cached section is turned off for table sections.
      AutomatedSpcSectionCacheClearing = false;
    }

    #endregion

    #region Initialization

    /// <summary>
    /// Initializes a newly created table section using the standards organization, revision,
    /// manufacturer's name and the section name.
    /// </summary>
    /// <param name="standardsOrganization">The standards organization for the new owner section.</param>
    /// <param name="revision">The revision numbe of the standards organization for the new owner section.</param>
    /// <param name="manufacturer">The manufacturer of the new owner section.</param>
    /// <param name="sectionName">The name of the new owner section.</param>
    private void InitializeSupportedSection(string standardsOrganization, string revision,
                                            string manufacturer, string sectionName )
    {
      // The keys must be stored before GetSpcSection runs, because GenerateSpcSection reads them
      // to look the section up in the catalog. Name is set to the section name.
      ForceSetProperty("StandardsOrganization",standardsOrganization);
      ForceSetProperty("Revision", revision);
      ForceSetProperty("Manufacturer", manufacturer);
      ForceSetProperty("SectionName", sectionName);
      ForceSetProperty("Name", sectionName);

      // The lock holds the section, the parameters derived from it and the generated shape
      // together, so no other thread sees them out of step.
      lock (SpcSectionLock)
      {
        SpcSection spcSection = GetSpcSection();
        InitializeParameters();
        ForceSetProperty("Shape", IsmSpcSections.GenerateShapeInApiUnits(spcSection));
      }
    }


    /// <summary>
    /// Initializes a new instance using the given ISM 5.0 mapping object.
    /// </summary>
    /// <param name="mapping">Mapping object containing the information
    /// to initialize this instance.</param>
    public void Initialize(IsmTableSectionMapping mapping)
    {
      String standardsOrganization = mapping.StandardsOrganization;
      String revision = mapping.Revision;
      String manufacturer = mapping.Manufacturer;
      String sectionName = mapping.SectionName;

      // A supported section takes its dimensions and shape from the catalog; any other section
      // becomes a proxy whose dimensions come from the shadow section.
      if (IsmSpcSections.IsTableSectionSupported(standardsOrganization, revision,
                                                 manufacturer, sectionName))
      {
        // Initialize a fully supported section

        InitializeSupportedSection(mapping.StandardsOrganization,
                                   mapping.Revision,
                                   mapping.Manufacturer,
                                   mapping.SectionName);
        return;
      }

      // If we haven't returned yet, the table section is a proxy section
      IsmTableSection shadowTableSection = mapping.ShadowTableSection;

      // The flag is set before the properties are written, so any section generated from here on
      // uses the stored parameters rather than the catalog.
      m_inProxyMode = true;
      ForceSetProperty("StandardsOrganization", standardsOrganization);
      ForceSetProperty("Revision", revision);
      ForceSetProperty("Manufacturer", manufacturer);
      ForceSetProperty("SectionName", sectionName);
      ForceSetProperty("Name", sectionName);

      // Proxy sections cannot be looked up in the catalog, so their dimensions are copied from the
      // shadow table section of the mapping.
      IsmFixedParametricSection.CopyParametricParameters(shadowTableSection, this);
    }

    #endregion

    /// <summary>
    /// This function initializes the parametric dimensions according
    /// to the section's shape.
    /// </summary>
    private void InitializeParameters()
    {
      SpcSection section;

      // The catalog section is read and its dimensions are written under the same lock, so the
      // parameters match a single section.
      lock (SpcSectionLock)
      {
        section = GetSpcSection();

        IsmParametricShapeKind shapeKind = IsmSpcSections.GetShapeKind(section);

        switch(shapeKind)
        {

          case IsmParametricShapeKind.C:
            {
              Double depth, flangeWidth, flangeThickness, webThickness;

              IsmSpcSections.GetCShapeDimensions(section, out depth, out flangeWidth, 
                                                out flangeThickness, out webThickness);

              InternalSetCShapeDimensions(depth, flangeWidth, 
                                          flangeThickness, webThickness );
              break;
            }

          case IsmParametricShapeKind.DoubleL:
            {
              Double depth, flangeWidth, flangeThickness, clipDistance;

              IsmSpcSections.GetDoubleLShapeDimensions(section, out depth, out flangeWidth,
                                             out flangeThickness, out clipDistance);

              InternalSetDoubleLShapeDimensions(depth, flangeWidth, flangeThickness, clipDistance);
              break;
            }

          case IsmParametricShapeKind.HollowCircle:
            {
              Double diameter, wallThickness;

              IsmSpcSections.GetHollowCircleDimensions(section, out diameter, out wallThickness);

              InternalSetHollowCircleDimensions(diameter, wallThickness);
              break;
            }

          case IsmParametricShapeKind.HollowRectangle:
            {
              Double width, height, wallThickness;

              IsmSpcSections.GetHollowRectangleDimensions(section, out width, out height, out wallThickness);

              InternalSetHollowRectangleDimensions(width, height, wallThickness);
              break;
            }

          case IsmParametricShapeKind.I:
            {
              Double depth, flangeWidth, flangeThickness, webThickness;

              IsmSpcSections.GetIShapeDimensions(section, out depth, out flangeWidth,
                                                out flangeThickness, out webThickness);

              InternalSetIShapeDimensions(depth, flangeWidth,
                                         flangeThickness, webThickness );
              break;
            }

          case IsmParametricShapeKind.L:
            {
              Double height, width, thickness;

              IsmSpcSections.GetLShapeDimensions(section, out height, out width, out thickness);

              InternalSetLShapeDimensions(height, width, thickness);
              break;
            }

          case IsmParametricShapeKind.RoundedC:
            {
              Double depth, width, thickness, outsideRadius;
              IsmSpcSections.GetRoundedCDimensions(section, out depth, out width, out thickness,
                                                   out outsideRadius);

              InternalSetRoundedCDimensions(depth, width, thickness, outsideRadius);

              break;
            }

          case IsmParametricShapeKind.RoundedHollowRectangle:
            {
              Double depth, width, thickness, outsideRadius;

              IsmSpcSections.GetRoundedHollowRectangleDimensions(section, out depth, out width,
                                                                 out thickness, out outsideRadius);

              InternalSetRoundedHollowRectangleDimensions(depth, width, thickness, outsideRadius);
              break;
            }

          case IsmParametricShapeKind.RoundedLippedC:
            {
              Double depth, flangeWidth, lipDepth, thickness, outsideRadius;
              IsmSpcSections.GetRoundedLippedCDimensions(section, out depth, out flangeWidth,
                                                         out lipDepth, out thickness,
                                                         out outsideRadius);

              InternalSetRoundedLippedCDimensions(depth, flangeWidth, lipDepth,
                                                  thickness, outsideRadius);

              break;
            }

          case IsmParametricShapeKind.RoundedLippedZ:
            {
              Double depth, width, lipDepth, thickness, outsideRadius;
              IsmSpcSections.GetRoundedLippedZDimensions(section, out depth, out width,
                                                         out lipDepth, out thickness,
                                                         out outsideRadius);

              InternalSetRoundedLippedZDimensions(depth, width, lipDepth,
                                                  thickness, outsideRadius);
              break;
            }

          case IsmParametricShapeKind.RoundedZ:
            {
              Double depth, width, thickness, outsideRadius;
              IsmSpcSections.GetRoundedZDimensions(section, out depth, out width,
                                                   out thickness, out outsideRadius);

              InternalSetRoundedZDimensions(depth, width, thickness,
                                            outsideRadius);
              break;
            }

          case IsmParametricShapeKind.SchifflerizedL:
            {
              Double height, thickness;

              IsmSpcSections.GetSchifflerizedLDimensions(section, out height, out thickness);

              InternalSetSchifflerizedLDimensions(height, thickness);
              break;
            }

          case IsmParametricShapeKind.SolidCircle:
            {
              Double diameter;

              IsmSpcSections.GetSolidCircleDimensions(section, out diameter);

              InternalSetSolidCircleDimensions(diameter);
              break;
            }

          case IsmParametricShapeKind.SolidRectangle:
            {
              Double width, height;

              IsmSpcSections.GetSolidRectangleDimensions(section, out width, out height);

              InternalSetSolidRectangleDimensions(width, height);
              break;
            }

          case IsmParametricShapeKind.T:
            {
              Double depth, flangeWidth, flangeThickness, webThickness;

              IsmSpcSections.GetTShapeDimensions(section, out depth, out flangeWidth,
                                                out flangeThickness, out webThickness);

              // The web thickness is passed twice to fill both thickness arguments of the T shape
              // setter.
              InternalSetTShapeDimensions(depth, flangeWidth, 
                                          flangeThickness, webThickness, webThickness );
              break;
            }


          // Double T shapes should be converted before they reach this point, so meeting one here
          // raises an internal error.
          case IsmParametricShapeKind.DoubleT:
            {
              IsmExceptionHelper.ThrowInternalError("Unexpected DoubleT shape " +
                "type. Conversion missing?");
              break;
            }

          case IsmParametricShapeKind.Unknown:
            {
              // Sections whose shape has no parametric representation here;
              // there are no parametric dimensions to initialize.
              break;
            }
            
          // Any shape kind not listed above raises an internal error instead of leaving the
          // dimensions unset without notice.
          default:
            {
              String messageString = String.Format("Unknow shape type \"{0}\" " +
                "in InitializeParameters", shapeKind.ToString());
              IsmExceptionHelper.ThrowInternalError(messageString);
              break;
            }
        }
      }
    }

    #region 3.0 API: IsmObject: GetTypedObject

    /// <summary>
    /// Retrieves the values of all the projected properties for this object.
    /// </summary>
    protected override IsmPropertyHolderInfo PropertyHolderInfo()
    {
      return s_propertyHolderInfo;
    }
    #endregion

    #region Overrides for SpcSection Generation

    /// <summary>
    /// Generates a new SPCSection object, either taken from the sections catalog,
    /// or from its own parameter information in case this object is in proxy mode.
    /// </summary>
    protected override SpcSection GenerateSpcSection()    
    {
      // Supported sections come straight from the catalog using the four key properties; proxies
      // fall back to the parametric generation of the base class.
      if (! m_inProxyMode)
      {
        return IsmSpcSections.GetTableSection(this.StandardsOrganization,
                                              this.Revision,
                                              this.Manufacturer,
                                              this.SectionName );
      }

      return base.GenerateSpcSection();
    }
    
    /// <summary>
    /// Only makes sense for SPC sections.
    /// Returns true, if this object represents a section that is not supported on the SPC side.
    /// Such sections are kept in the IsmModel to preserve their information throughout a round
    /// trip between GenStruct and UIsm, however they are not able to return full geometric
    /// informations.
    /// </summary>
    public bool IsProxySection
    {
      get { return m_inProxyMode; }
    }

    /// <summary>
    /// Only makes sense for SPC sections.
    /// Returns the name of the catalog's standards organization. This information is needed
    /// in conjunction with other identifying properties to retrieve the section's properties
    /// from the PowerSteel catalog.
    /// </summary>
    public String StandardsOrganization
    {
        get { return (String)GetProperty("StandardsOrganization"); }
    }

    /// <summary>
    /// Only makes sense for SPC sections.
    /// Returns the standards organization catalog's revision information. This information is needed
    /// in conjunction with other identifying properties to retrieve the section's properties
    /// from the PowerSteel catalog.
    /// </summary>
    public String Revision
    {
      get { return (String)GetProperty("Revision"); }
    }

    /// <summary>
    /// Only makes sense for SPC sections.
    /// Returns the name of the profile section's manufacturer. This information is needed
    /// in conjunction with other identifying properties to retrieve the section's properties
    /// from the PowerSteel catalog.
    /// </summary>
    public String Manufacturer
    {
        get { return (String)GetProperty("Manufacturer"); }
    }

    /// <summary>
    /// Only makes sense for SPC sections.
    /// Returns the name of this profile section. This information is needed
    /// in conjunction with other identifying properties to retrieve the section's properties
    /// from the PowerSteel catalog.
    /// </summary>
    public String SectionName
    {
        get { return (String)GetProperty("SectionName"); }
    }


    #endregion

    #region 3.0 API

    /// <summary>
    /// The 3.0, 4.0 and 5.0 explicit implementations all forward to the same public members, so
    /// every API version sees the same values.
    /// </summary>
    bool Api_3_0.IIsmTableSection.IsProxySection
    {
      get { return IsProxySection; }
    }

    string Api_3_0.IIsmTableSection.Manufacturer
    {
      get { return Manufacturer; }
    }

    string Api_3_0.IIsmTableSection.Revision
    {
      get { return Revision; }
    }

    string Api_3_0.IIsmTableSection.SectionName
    {
      get { return SectionName; }
    }

    string Api_3_0.IIsmTableSection.StandardsOrganization
    {
      get { return StandardsOrganization; }
    }

    #endregion

    #region 4.0 API

    bool Api_4_0.IIsmTableSection.IsProxySection
    {
      get { return IsProxySection; }
    }

    string Api_4_0.IIsmTableSection.Manufacturer
    {
      get { return Manufacturer; }
    }

    string Api_4_0.IIsmTableSection.Revision
    {
      get { return Revision; }
    }

    string Api_4_0.IIsmTableSection.SectionName
    {
      get { return SectionName; }
    }

    string Api_4_0.IIsmTableSection.StandardsOrganization
    {
      get { return StandardsOrganization; }
    }

    #endregion

    #region 5.0 API

    bool Api_5_0.IIsmTableSection.IsProxySection
    {
      get { return IsProxySection; }
    }

    string Api_5_0.IIsmTableSection.Manufacturer
    {
      get { return Manufacturer; }
    }

    string Api_5_0.IIsmTableSection.Revision
    {
      get { return Revision; }
    }

    string Api_5_0.IIsmTableSection.SectionName
    {
      get { return SectionName; }
    } 

    string Api_5_0.IIsmTableSection.StandardsOrganization
    {
      get { return StandardsOrganization; }
    } 

    #endregion
  }
}
