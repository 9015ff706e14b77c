/*
 * Holds one serializable unit of measure for the property catalog: its identifier, display text,
 * unit type, and either a numeric factor or expression strings for converting to and from a base
 * unit. The kind of quantity is kept both as an object and as its ID. Only the ID is serialized,
 * and setting the object copies its ID. A static helper maps unit type words to the enum.
 */
using System.Runtime.Serialization;
using Bentley.Structural.PropertyCatalog.DataAccessLib;

namespace Bentley.Structural.PropertyCatalog.ServerData
{
    [DataContract]
    public class SCSUnit
    {
        #region private member variables
        private string _strID;
        private string _strDisplayName = "";
        private string _strDescription = "";
        private SCSUnitType _type;
        /// <summary>
        /// Null means no numeric factor was given, while the two conversion expressions default to
        /// empty strings.
        /// </summary>
        private double? _dConversionFactorToBase = null;
        private string _dConversionExpressionToBase = string.Empty;
        private string _dConversionExpressionFromBase = string.Empty;
        private SCSKindOfQuantity _qty;

        private string _strQTYID;
        #endregion

        #region Public constructors
        public SCSUnit()
        {
        }

        /// <summary>
        /// The ID also becomes the initial display name, so the unit shows its ID until DisplayName
        /// is set.
        /// </summary>
        public SCSUnit(string UID)
        {
            this._strID = UID;
            _strDisplayName = UID;
        }
        #endregion

        #region Public members
        [DataMember]
        public string ID { get { return _strID; } set { _strID = value; } }

        [DataMember]
        public string DisplayName { get { return _strDisplayName; } set { _strDisplayName = value; } }

        [DataMember]
        public string Description { get { return _strDescription; } set { _strDescription = value; } }

        [DataMember]
        public SCSUnitType UnitType { get { return _type; } set { _type = value; } }

        [DataMember]
        public double? ConversionFactorToBase { get { return _dConversionFactorToBase; } set { _dConversionFactorToBase = value; } }

        [DataMember]
        public string ConversionExpressionToBase { get { return _dConversionExpressionToBase; } set { _dConversionExpressionToBase = value; } }

        [DataMember]
        public string ConversionExpressionFromBase { get { return _dConversionExpressionFromBase; } set { _dConversionExpressionFromBase = value; } }

        /// <summary>
        /// Not a data member, so after deserialization only KindOfQuantityID is filled and this
        /// stays null. An assigned value must be non-null because its ID is read.
        /// </summary>
        public SCSKindOfQuantity KindOfQuantity { get { return _qty; } set { _qty = value; _strQTYID = _qty.ID; } }

        [DataMember]
        public string KindOfQuantityID { get { return _strQTYID; } set { _strQTYID = value; } }

        #endregion

        /// <summary>
        /// Matching is exact and case-sensitive. Any other input, such as null or "Basic", falls
        /// back to SCBasic.
        /// </summary>
        static public SCSUnitType GetUnitTypeFromString(string strUtype)
        {
            switch (strUtype)
            {
                case "basic":
                    return SCSUnitType.SCBasic;
                case "compound":
                    return SCSUnitType.SCCompound;
                case "alias":
                    return SCSUnitType.SCAlias;
                default:
                    break;
            }
            return SCSUnitType.SCBasic;
        }
    }
}
