using System.Runtime.Serialization;
using System.ServiceModel;

namespace Bentley.Structural.PropertyCatalog.ServerData
  {
  /// <summary>
  /// Property Catalog Units
  /// </summary>
  [DataContract]
  public class SCSUnit
    {

    #region ctors/dctors

    public SCSUnit ()
      {
      }


    public SCSUnit (string UID)
      {
      _strID = UID;
      // Display name starts equal to the ID until it is set.
      _strDisplayName = UID;
      }
    #endregion

    #region internal data property

    #region strIDProperty

    /// <summary>
    /// Gets and sets Unit ID
    /// </summary>
    [DataMember]
    public string ID
      {
      get
        {
        return _strID;
        }
      set
        {
        _strID = value;
        }
      }
    private string _strID;
    #endregion

    #region strDisplayNameProperty

    /// <summary>
    /// gets and sets display name.
    /// </summary>
    [DataMember]
    public string DisplayName
      {
      get
        {
        return _strDisplayName;
        }

      set
        {
        _strDisplayName = value;
        }
      }
    /// <summary>
    /// DataContractSerializer runs neither constructors nor field initializers, so this
    /// empty-string default only holds for objects built in code. A deserialized unit whose display
    /// name was not sent has null here.
    /// </summary>
    private string _strDisplayName = "";


    #endregion

    #region strDescriptionProperty

    /// <summary>
    /// Gets an sets Unit description
    /// </summary>
    [DataMember]
    public string Description
      {
      get
        {
        return _strDescription;
        }

      set
        {
        _strDescription = value;
        }
      }
    private string _strDescription = "";

    #endregion

    #region depType Property

    /// <summary>
    /// Gets and sets unit Type: S/C/A for Basic/Compound/Alias
    /// </summary>
    [DataMember]
    public SCSUnitType UnitType
      {
      get
        {
        return _type;
        }

      set
        {
        _type = value;
        }
      }
    private SCSUnitType _type;
    #endregion

    #region dConversionFactorToSIBase Property

    /// <summary>
    /// Gets an sets Conversion factor to Base Unit
    /// </summary>
    [DataMember]
    public double? ConversionFactorToBase
      {
      get
        {
        return _dConversionFactorToBase;
        }

      set
        {
        _dConversionFactorToBase = value;
        }
      }
    private double? _dConversionFactorToBase;
    #endregion

    #region ConversionExpressionToBase

    /// <summary>
    /// Conversion Expression to Base
    /// </summary>
    [DataMember]
    public string ConversionExpressionToBase
      {
      get
        {
        return _dConversionExpressionToBase;
        }
      set
        {
        _dConversionExpressionToBase = value;
        }
      }
    private string _dConversionExpressionToBase = string.Empty;
    #endregion

    #region ConversionExpressionFromBase

    /// <summary>
    /// Conversion Expression from Base
    /// </summary>
    [DataMember]
    public string ConversionExpressionFromBase
      {
      get
        {
        return _dConversionExpressionFromBase;
        }
      set
        {
        _dConversionExpressionFromBase = value;
        }
      }
    private string _dConversionExpressionFromBase = string.Empty;
    #endregion

    #region KindOfQuantity Property
    /// <summary>
    /// Gets and sets Kind of Quantity associated with this unit
    /// </summary>
    public SCSKindOfQuantity KindOfQuantity
      {
      get
        {
        return _qty;
        }

      set
        {
        _qty = value;
        // Throws NullReferenceException when value is null. Only this ID is serialized, not the
        // object, so it must be copied here to reach the client.
        _strQTYID = _qty.ID;
        }
      }
    private SCSKindOfQuantity _qty;

    #endregion

    #region strQTYIDProperty

    /// <summary>
    /// gets and sets QTY ID only 
    /// </summary>
    [DataMember]
    public string KindOfQuantityID
      {
      get
        {
        return _strQTYID;
        }

      set
        {
        // Setting the ID alone leaves KindOfQuantity unchanged, so the two can then name different
        // quantities. After deserialization KindOfQuantity is null and only this ID is filled.
        _strQTYID = value;
        }
      }
    private string _strQTYID;


    #endregion

    #endregion

    #region Class methods
    /// <summary>
    /// Gets unit type from a string.
    /// </summary>
    public static SCSUnitType GetUnitTypeFromString(string strUtype)
      {

      // Matching is exact and case-sensitive: "Basic" or "COMPOUND" fall to the default. A null
      // string also reaches the default.
      switch (strUtype)
        {
        case "basic":
          return SCSUnitType.SCBasic;

        case "compound":
          return SCSUnitType.SCCompound;

        case "alias":
          return SCSUnitType.SCAlias;

        default:
          // Any unknown label, including null, is treated as a basic unit and not reported as an
          // error.
          return SCSUnitType.SCBasic;

        }

      }
    #endregion
    }
  }
