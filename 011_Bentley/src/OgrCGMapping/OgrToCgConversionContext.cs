using System;

using Bentley.Collections;
using Bentley.Geometry;

namespace Bentley.OgrCGMapping
{
    /// <summary>
    /// Captures name/value pairs used to assign certain properties when creating a DgnElement. These include
    /// things like element color, element weight, element style and element level. The values specified here
    /// are chosen because DgnElement does not have properties or values for these. 
    /// </summary>
    public class OgrToCgConversionContext
    {
        // Dgn Model specific properties
        private double m_elevation;
        private double m_xScale;
        private double m_yScale;
        private double m_zScale;
        private double m_rotation;

        // Other DgnElement properties not included 
        private uint   m_colorNumber;
        private uint   m_weightNumber;
        private uint   m_styleNumber;
        private string m_levelAsName;
        private uint   m_levelAsUInt32;
        private string m_symbologyTemplateName; // defaults to null - meaning no symbology assigned.

        // Flags  for when above values are to be applied.
        private bool m_applyElevation;
        private bool m_applyScale;
        private bool m_applyRotation;
        private bool m_applyColorNumber;
        private bool m_applyWeightNumber;
        private bool m_applyStyleNumber;
        private bool m_applyLevelByName;
        private bool m_applyLevelByNumber;
        private bool m_applySymbologyTemplateName;

        /// <summary>
        /// Scales default to 1 so enabling ApplyScale without setting all three axes leaves the
        /// unset ones unchanged instead of collapsing them.
        /// </summary>
        public OgrToCgConversionContext()
        {        
            // Initialized to ensure all of these get defined.  Will show up as missing if not.
            m_elevation = 0.0;
            m_xScale    = 1.0;
            m_yScale    = 1.0;
            m_zScale    = 1.0;
            m_rotation  = 0.0;
            m_colorNumber  = 0;
            m_weightNumber = 0;
            m_styleNumber  = 0;
            // Null means no level name; callers should check this together with ApplyLevelByName.
            m_levelAsName = null;
            m_symbologyTemplateName = null;

            // By default, all of these are false
            m_applyElevation = false;
            m_applyScale = false;
            m_applyRotation = false;
            m_applyColorNumber = false;
            m_applyWeightNumber = false;
            m_applyStyleNumber = false;
            m_applyLevelByName = false;
            m_applyLevelByNumber = false;
            m_applySymbologyTemplateName = false;
        }
        /// <summary>
        /// Stored but not used by GetTransform; it has no effect on the returned transform.
        /// </summary>
        public double Elevation
        {
            get { return m_elevation; }
            set { m_elevation = value; }
        }
        public double XScale
        {
            get { return m_xScale; }
            set { m_xScale = value; }
        }
        public double YScale
        {
            get { return m_yScale; }
            set { m_yScale = value; }
        }
        public double ZScale
        {
            get { return m_zScale; }
            set { m_zScale = value; }
        }
        /// <summary>
        /// Interpreted as radians by GetTransform.
        /// </summary>
        public double Rotation
        {
            get { return m_rotation; }
            set { m_rotation = value; }
        }
        public uint ColorNumber
        {
            get { return m_colorNumber; }
            set { m_colorNumber = value; }
        }
        public uint WeightNumber
        {
            get { return m_weightNumber; }
            set { m_weightNumber = value; }
        }
        public uint StyleNumber
        {
            get { return m_styleNumber; }
            set { m_styleNumber = value; }
        }
        /// <summary>
        /// Can be set together with LevelNumber; the two have separate Apply flags.
        /// </summary>
        public string LevelName
        {
            get { return m_levelAsName; }
            set { m_levelAsName = value; }

        }
        public uint LevelNumber
        {
            get { return m_levelAsUInt32; }
            set { m_levelAsUInt32 = value; }
        }

        public string SymbologyTemplateName
        {
            get { return m_symbologyTemplateName; }
            set { m_symbologyTemplateName = value; }

        }

        public bool ApplyElevation
        {
            get { return m_applyElevation; }
            set { m_applyElevation = value; }
        }
        public bool ApplyScale
        {
            get { return m_applyScale; }
            set { m_applyScale = value; }
        }
        public bool ApplyRotation
        {
            get { return m_applyRotation; }
            set { m_applyRotation = value; }
        }
        public bool ApplyColorNumber
        {
            get { return m_applyColorNumber; }
            set { m_applyColorNumber = value; }
        }
        public bool ApplyWeightNumber
        {
            get { return m_applyWeightNumber; }
            set { m_applyWeightNumber = value; }
        }
        public bool ApplyStyleNumber
        {
            get { return m_applyStyleNumber; }
            set { m_applyStyleNumber = value; }
        }
        public bool ApplyLevelByName
        {
            get { return m_applyLevelByName; }
            set { m_applyLevelByName = value; }
        }
        public bool ApplyLevelByNumber
        {
            get { return m_applyLevelByNumber; }
            set { m_applyLevelByNumber = value; }
        }

        public bool ApplySymbologyTemplateName
        {
            get { return m_applySymbologyTemplateName; }
            set { m_applySymbologyTemplateName = value; }
        }


        /// <summary>
        /// Provides transformation based upon properties values if they were specified in
        /// the appropriate Apply* values.
        /// </summary>
        public DTransform3d GetTransform()
        {
            DTransform3d xform;

            DMatrix3d rotationMatrix = DMatrix3d.Identity;
            DMatrix3d scaleMatrix = DMatrix3d.Identity;
            // Stays identity, so elevation never enters the transform.
            DMatrix3d elevationMatrix = DMatrix3d.Identity;

            if (m_applyRotation)
            {
                Angle rotationAngle = Angle.FromRadians(m_rotation);
                // Axis index 2 is Z, so the rotation is in the XY plane.
                rotationMatrix.InitRotation(2, rotationAngle);
            }
            if (m_applyScale)
            {
                scaleMatrix.InitScale(m_xScale, m_yScale, m_zScale);
            }

            DMatrix3d xformMatrix = new DMatrix3d();

            // Matrix order matters: swapping rotation and scale gives a different result when the
            // scales are non-uniform.
            xformMatrix.ProductOf(ref rotationMatrix, ref elevationMatrix, ref scaleMatrix);

            xform = new DTransform3d(ref xformMatrix);

            return xform;

        }
    }
    /// <summary>
    /// A name / value accessor for the OgrToCgConversionConext object. This places the Conversion
    /// context on a 'context stack' enabling Feature/Geometry->Element translation to be deterministic
    /// when obtaining the state needed to assign the element properties to be those specified in the
    /// context - which are the ones for which  type does not define transform protocol for, setting
    /// Level, color, style, weight and symbology.
    /// </summary>
    public class OgrToCgConversionContextAccessor
       : NamedValueAccessor<OgrToCgConversionContextAccessor, OgrToCgConversionContext>
    {
    }

    [KeyName("color")]
    class ElementColorContext
        : NamedValueAccessor<ElementColorContext, UInt32>
    {
    }

    [KeyName("weight")]
    class ElementWeightContext
        : NamedValueAccessor<ElementWeightContext, UInt32>
    {
    }

    /// <summary>
    /// Unlike the other numeric keys, style is signed here, although the context stores StyleNumber
    /// as uint.
    /// </summary>
    [KeyName("style")]
    class ElementStyleContext
        : NamedValueAccessor<ElementStyleContext, Int32>
    {
    }

    /// <summary>
    /// level holds a name and levelId holds a number; both keys may be present at once.
    /// </summary>
    [KeyName("level")]
    class ElementLevelNameContext
        : NamedValueAccessor<ElementLevelNameContext, string>
    {
    }

    [KeyName("levelId")]
    class ElementLevelNumberContext
        : NamedValueAccessor<ElementLevelNumberContext, UInt32>
    {
    }

    [KeyName("SymbologyTemplate")]
    class ElementSymbologyTemplateContext
        : NamedValueAccessor<ElementSymbologyTemplateContext, string>
    {
    }

}
