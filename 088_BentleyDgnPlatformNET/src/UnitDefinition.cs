using System;
using System.Linq;
using System.Runtime.InteropServices;
using Bentley.GeometryNET;

using Bentley.DgnPlatform;

namespace Bentley.DgnPlatformNET
{
    //=======================================================================================
    //! A General purpose unit definition. Can be used for all models.
    //! @bsiclass                                                                   05/00
    //+===============+===============+===============+===============+===============+======
    /// <summary>
    /// A UnitDefinition defines the type, system, ratio, and label for a linear distance. UnitDefinition can be used for working units as opposed to storage units.
    /// </summary>
    public partial class UnitDefinition
        {
        private UnitBase m_base;
        private UnitSystem m_system;
        private double m_numerator;
        private double m_denominator;
        private string m_label;

        internal unsafe void InitFromPeer (Bentley.DgnPlatform.UnitDefinition* peer)
            {
            m_base        = (UnitBase)Methods.UnitDefinition_Getbase (peer);
            m_system      = (UnitSystem)Methods.UnitDefinition_Getsystem (peer);
            m_numerator   = Methods.UnitDefinition_Getnumerator (peer);
            m_denominator = Methods.UnitDefinition_Getdenominator (peer);
            char* labelPtr = Methods.UnitDefinition_Getlabel (peer);
            // A null native label becomes a null string, not an empty one, so Label can be null.
            m_label = null == labelPtr ? null : new string (labelPtr);
            }

        /// <summary>
        /// Constructing a UnitDefinition with the desired type, system and factors.
        /// </summary>
        /// <param name="base"></param>
        /// <param name="sys"></param>
        /// <param name="num"></param>
        /// <param name="den"></param>
        /// <param name="label"></param>
        public UnitDefinition(UnitBase @base, UnitSystem sys, double num, double den, string label)
            {
            Init (@base, sys, num, den, label);
            }

        /// <summary>
        /// Constructing a UnitDefinition with no parameters will produce a definition with invalid parameters.
        /// </summary>
        public UnitDefinition ()
            {
            // The default constructor leaves the definition invalid; call Init before using it in
            // comparisons.
            SetInvalid (); 
            } 

        internal unsafe UnitDefinition (Bentley.DgnPlatform.UnitDefinition* peer)
            {
            InitFromPeer (peer);
            }

        /// <summary>
        /// The UnitBase.
        /// </summary>
        public UnitBase Base
            {
            get { return m_base; }
            }

        /// <summary>
        /// The UnitSystem.
        /// </summary>
        public UnitSystem UnitSystem
            {
            get { return m_system; }
            }

        /// <summary>
        /// Numerator.
        /// </summary>
        public double Numerator
            {
            get { return m_numerator; }
            }

        /// <summary>
        /// Denominator.
        /// </summary>
        public double Denominator
            {
            get { return m_denominator; }
            }

        /// <summary>
        /// Unit label.
        /// </summary>
        public string Label
            {
            get { return m_label; }
            }

        /// <summary>
        /// Init
        /// </summary>
        /// <param name="base"></param>
        /// <param name="sys"></param>
        /// <param name="num"></param>
        /// <param name="den"></param>
        /// <param name="label"></param>
        public void Init (UnitBase @base, UnitSystem sys, double num, double den, string label)
            {
            m_base        = @base;
            m_system      = sys;
            m_numerator   = num;
            m_denominator = den;
            m_label       = label;
            }

        /// <summary>
        /// Set the label.
        /// </summary>
        /// <param name="value"></param>
        public void SetLabel (string value)
            {
            m_label = value;
            }

        /// <summary>
        /// Map from int to type. Default is Other.
        /// </summary>
        /// <param name="base"></param>
        /// <returns></returns>
        public static UnitBase BaseFromInt (UInt32 @base) { return (UnitBase)Methods.UnitDefinition_BaseFromInt (@base); }

        /// <summary>
        /// Map from int to system. Default is Unknown.
        /// </summary>
        /// <param name="system"></param>
        /// <returns></returns>
        public static UnitSystem SystemFromInt (UInt32 system) { return (UnitSystem)Methods.UnitDefinition_SystemFromInt (system); }

        /// <summary>
        /// Method to compare two ratios r1=n1/d1 and r2=n2/d2, where all are floating point and d1 and d2 are non-negative. 
        /// Returns negative if r1 is less than r2, 0 if equal, and positive if r1 is greater than r2. 
        /// Note that the overflow / underflow conditions are carefully handled so that the correct ordering results even in extreme cases.
        /// </summary>
        /// <param name="num1"></param>
        /// <param name="den1"></param>
        /// <param name="num2"></param>
        /// <param name="den2"></param>
        /// <returns></returns>
        public static int CompareRatios (double num1, double den1, double num2, double den2)
            {
            // Ratios are compared in the native layer so that extreme numerators and denominators
            // still order correctly; for example 1/3 against 2/6 returns 0.
            return Methods.UnitDefinition_CompareRatios (num1, den1, num2, den2); 
            }

        } 

    /// <summary>
    /// UnitListItem is a class containing a unit's label (name) and it's UnitDefinition.
    /// </summary>
    public class UnitListItem
    {
        public string    m_name;
        public UnitDefinition   m_unitDef;

        public UnitListItem()
            {
            }
    } // UnitListItem

    /// <summary>
    /// Supports the UnitIterator by providing a convenient means of defining the criteria for selecting Units.
    /// </summary>
    public class UnitIteratorOptions
    {
        public bool   m_orderAscending;
        public bool   m_allowBaseNone;
        public bool   m_allowBaseMeter; 
        public bool   m_allowBaseDegree;
        public bool   m_allowSystemNone; 
        public bool   m_allowSystemMetric; 
        public bool   m_allowSystemEnglish; 
        public bool   m_allowSystemUSSurvey;
        public UnitDefinition   m_compareUnit;            // not used unless smaller or larger than...
        public bool   m_allowLarger;
        public bool   m_allowSmaller;
        public bool   m_allowEqual;

        public UnitIteratorOptions()
            {
            // By default every base, system and size is allowed and m_compareUnit is null, so
            // every unit is acceptable.
            m_orderAscending    = true;
            m_allowBaseNone     = true;
            m_allowBaseMeter    = true;
            m_allowBaseDegree   = true;
            m_allowSystemNone   = true;
            m_allowSystemMetric = true;
            m_allowSystemEnglish = true;
            m_allowSystemUSSurvey = true;
            m_allowLarger        = true;
            m_allowSmaller       = true;
            m_allowEqual         = true;
            m_compareUnit        = null;

            }

        /// <summary>
        /// Sort criteria for the list of units created by a UnitIterator. Ascending by default.
        /// </summary>
        public bool OrderAscending
            {
            [return: MarshalAs (UnmanagedType.U1)] get { return m_orderAscending; }
            [param: MarshalAs (UnmanagedType.U1)] set { m_orderAscending = value; }
            }

        /// <summary>
        /// Specify the base parameter that must be matched by members of the list of units created by a UnitIterator.
        /// </summary> 
        /// <param name="base"></param>
        public void SetAllowSingleBase (UnitBase @base)
            {
            // Clears every base flag before allowing one; a base the switch below does not list
            // leaves none allowed, so every unit is rejected on base.
            m_allowBaseDegree = m_allowBaseMeter = m_allowBaseNone = false;
            SetAllowAdditionalBase (@base);
            }

        /// <summary>
        /// Additional base to match when looking for Units.
        /// </summary>
        /// <param name="base"></param>
        public void SetAllowAdditionalBase (UnitBase @base)
            {
            // Bases other than the three listed are ignored and change no flag.
            switch (@base)
                {
                case UnitBase.None:
                    m_allowBaseNone = true;
                    break;
                case UnitBase.Meter:
                    m_allowBaseMeter = true; 
                    break;
                case UnitBase.Degree:
                    m_allowBaseDegree = true; 
                    break;
                }
            }

        /// <summary>
        /// Specify the system parameter that must be matched by members of the list of units created by a UnitIterator.
        /// </summary>
        /// <param name="system"></param>
        public void SetAllowSingleSystem (UnitSystem system)
            {
            // Same pattern as SetAllowSingleBase: an unlisted system leaves every system flag
            // cleared.
            m_allowSystemUSSurvey = m_allowSystemEnglish = m_allowSystemMetric = m_allowSystemNone = false;
            SetAllowAdditionalSystem (system);
            }

        /// <summary>
        /// Additional system to match when creating list of units.
        /// </summary>
        /// <param name="system"></param>
        public void SetAllowAdditionalSystem (UnitSystem system)
            {
            switch (system)
                {
                case UnitSystem.Undefined:
                    m_allowSystemNone = true;
                    break;
                case UnitSystem.English:
                    m_allowSystemEnglish = true;
                    break;
                case UnitSystem.Metric:
                    m_allowSystemMetric = true; 
                    break;
                case UnitSystem.USSurvey:
                    m_allowSystemUSSurvey = true;
                    break;
                }
            }

        /// <summary>
        /// Used by the UnitIterator to determine whether to include various units in the list.
        /// </summary>
        /// <param name="unitDefinition"></param>
        /// <param name="method"></param>
        public void SetSizeCriteria (UnitDefinition unitDefinition, UnitCompareMethod method)
            {
            // This also restricts the base to the compare unit's base, replacing any earlier base
            // choice; a null unitDefinition throws here after m_compareUnit has already been set
            // to null.
            m_compareUnit = unitDefinition;
            SetAllowSingleBase (unitDefinition.Base);
            // All three size flags are cleared first, so a method that is not listed rejects every
            // unit once a compare unit is set.
            m_allowLarger = m_allowSmaller = m_allowEqual = false;

            switch (method)
                {
                case UnitCompareMethod.Larger:
                    m_allowLarger = true; 
                    break;
                case UnitCompareMethod.LargerOrEqual:
                    m_allowLarger = m_allowEqual = true; 
                    break;
                case UnitCompareMethod.Smaller:
                    m_allowSmaller = true; 
                    break;
                case UnitCompareMethod.SmallerOrEqual:
                    m_allowSmaller = m_allowEqual = true; 
                    break;
                }
            }

        /// <summary>
        /// Tests a given UnitDefinition for compliance with the conditions defined in the Options.
        /// </summary>
        /// <param name="unitDefinition"></param>
        /// <returns></returns>
        [return: MarshalAs (UnmanagedType.U1)]
        public bool UnitAcceptable(UnitDefinition unitDefinition)
            {
            UnitBase unitBase = unitDefinition.Base;
            // A base outside the three cases is not filtered and falls through as acceptable; the
            // system switch behaves the same way.
            switch (unitBase)
                {
                case UnitBase.None:
                    {
                    if (!m_allowBaseNone)
                        return false;
                    break;
                    }

                case UnitBase.Meter:
                    {
                    if (!m_allowBaseMeter)
                        return false;
                    break;
                    }

                case UnitBase.Degree:
                    {
                    if (!m_allowBaseDegree)
                        return false;
                    break;
                    }
                }

            UnitSystem unitSystem = unitDefinition.UnitSystem;
            switch (unitSystem)
                {
                case UnitSystem.Undefined:
                    {
                    if (!m_allowSystemNone)
                        return false;
                    break;
                    }

                case UnitSystem.English:
                    {
                    if (!m_allowSystemEnglish)
                        return false;
                    break;
                    }

                case UnitSystem.Metric:
                    {
                    if (!m_allowSystemMetric)
                        return false;

                    break;
                    }

                case UnitSystem.USSurvey:
                    {
                    if (!m_allowSystemUSSurvey)
                        return false;

                    break;
                    }
                }

            // With no compare unit, size filtering is skipped entirely.
            UnitDefinition baseUnit = m_compareUnit;
            if (null != baseUnit)
                {
                int compareResult = unitDefinition.CompareByScale (baseUnit);
                // A negative result is treated as larger: CompareByScale is taken to return below
                // zero when this unit is bigger than baseUnit, the reverse of the usual sign, so
                // Larger and Smaller depend on that convention.
                if (compareResult < 0 && !m_allowLarger)
                    return false;
                    
                if ((0 == compareResult) && !m_allowEqual)
                    return false;
                    
                if (compareResult > 0 && !m_allowSmaller)
                    return false;
                }

            return true;
            } // UnitAcceptable


        } // UnitIteratorOptions
}
