/*
 * Describes one measurement unit and converts values between it and the base unit of its kind of
 * quantity. A linear unit multiplies by ConversionFactorToBase on the way to base and divides by
 * it on the way back. A unit flagged NonlinearFactor instead puts the value into a text expression
 * and evaluates it with SpcExpression. The mapping from the catalog's unit-type strings to
 * SpcUnitType is also kept here.
 */
using System;
using System.Runtime.InteropServices;
using System.Globalization;

namespace Bentley.Structural.PropertyCatalog.Client
{
    /// <summary>
    /// Marked not visible to COM, so COM clients cannot see or create this type even when its
    /// assembly is exposed to COM.
    /// </summary>
    [ComVisible(false)]
    public class SpcUnit
    {
        string _strID;
        string _strDisplayName = "";
        string _strDescription = "";
        SpcUnitType _type;
        /// <summary>
        /// Null until set; the linear conversions read it through Value, which throws
        /// InvalidOperationException while it is null.
        /// </summary>
        double? _dConversionFactorToBase = null;
        /// <summary>
        /// Expression text holding the placeholder X, read only when _bNonlinearFactor is true.
        /// </summary>
        string _dConversionExpressionToBase = string.Empty;
        string _dConversionExpressionFromBase = string.Empty;
        /// <summary>
        /// Chooses between the factor path and the expression path in both conversion methods.
        /// </summary>
        bool _bNonlinearFactor;

        SpcKindOfQuantity _qty;

        public SpcUnit() { }

        public SpcUnit(string UID)
        { 
            _strID = UID;
        }

        public string ID
        {
            get { return _strID; }
            set { _strID = value; }
        }

        public string DisplayName
        {
            get { return _strDisplayName; }
            set { _strDisplayName = value; }
        }

        public string Description
        {
            get { return _strDescription; }
            set { _strDescription = value; }
        }

        public SpcUnitType UnitType
        {
            get { return _type; }
            set { _type = value; }
        }

        public double? ConversionFactorToBase
        {
            get { return _dConversionFactorToBase; }
            set { _dConversionFactorToBase = value; }
        }

        public string ConversionExpressionFromBase
        {
            get { return this._dConversionExpressionFromBase; }
            set { this._dConversionExpressionFromBase = value; }
        }

        public string ConversionExpressionToBase 
        {
            get { return this._dConversionExpressionToBase; }
            set { this._dConversionExpressionToBase = value; }
        }
        
        public bool NonlinearFactor
        {
            get { return _bNonlinearFactor; }
            set { _bNonlinearFactor = value; }
        }

        public SpcKindOfQuantity KindOfQuantity
        {
            get { return _qty; }
            set { _qty = value; }
        }

        public static SpcUnitType GetUnitTypeFromString(string strUtype)
        {
            // Matching is exact and case-sensitive; any other text, including null, falls through
            // to SCBasic below.
            switch (strUtype)
            {
                case "basic":
                    return SpcUnitType.SCBasic;
                case "compound":
                    return SpcUnitType.SCCompound;
                case "alias":
                    return SpcUnitType.SCAlias;
            }
            return SpcUnitType.SCBasic;
        }

        public double ConvertValueTobase(double val)
        {
            double dconvertedVal = 0.0;
            if (_bNonlinearFactor)
            {
                // Every X in the expression is replaced by the value's text in the invariant
                // culture, so the decimal separator is always a period.
                string strExp = _dConversionExpressionToBase.Replace("X", val.ToString(CultureInfo.InvariantCulture));
                SpcExpression oExp = new SpcExpression();
                // These three calls must run in this order: parse the text, reorder it to postfix,
                // then evaluate, after which Result holds the value.
                oExp.Parse(strExp);
                oExp.Infix2Postfix();
                oExp.EvaluatePostfix();
                dconvertedVal = oExp.Result;
                return dconvertedVal;
            }
            else {
                // With a factor of 0.001, a value of 2500 becomes 2.5 in the base unit.
                dconvertedVal = (val * _dConversionFactorToBase.Value);
            }
            return dconvertedVal;
        }

        public double ConvertValueFrombase(double val)
        {
            double dconvertedVal = 0.0;
            if (_bNonlinearFactor)
            {
                // The from-base expression is separate text, so a round trip returns the starting
                // value only if it is the inverse of the to-base expression.
                string strExp = _dConversionExpressionFromBase.Replace("X", val.ToString(CultureInfo.InvariantCulture));
                SpcExpression oExp = new SpcExpression();
                oExp.Parse(strExp);
                oExp.Infix2Postfix();
                oExp.EvaluatePostfix();
                dconvertedVal = oExp.Result;
                return dconvertedVal;
            }
            else
            {
                // Inverse of the to-base factor path: 2.5 with factor 0.001 gives 2500. Because
                // this is double division, a zero factor gives infinity or NaN rather than an
                // exception.
                dconvertedVal = (val / _dConversionFactorToBase.Value);
            }
            return dconvertedVal;
        }
    
    }
}
