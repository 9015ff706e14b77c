/*
 * Presents the bearing and joist kind of an ISM parametric steel joist as read-only nullable enum
 * values. Each wrapper holds the joist and reads through the IIsmSteelJoist interface. Value
 * returns the enum when the property is set and throws otherwise, so HasValue is the test to run
 * first. Setting Value or calling Clear throws in both wrappers.
 */
namespace ZensaTia
{
    /// <summary>
    /// Bearing wrapper; the joist reference is kept as given and read live on each access.
    /// </summary>
    internal class CIIsmParametricSteelJoist_Bearing : ZensaTia.INullableIsmSteelJoistBearing
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmParametricSteelJoist mOriginal;
        public CIIsmParametricSteelJoist_Bearing(Bentley.Structural.Ism.Api_5_0.IIsmParametricSteelJoist Original)
        {
            mOriginal = Original;
        }
        public global::Bentley.Structural.Ism.Api_5_0.IsmSteelJoistBearing Value
        {
            get
            {
                if (((Bentley.Structural.Ism.Api_5_0.IIsmSteelJoist)mOriginal).Bearing != null)
                {
                    return (global::Bentley.Structural.Ism.Api_5_0.IsmSteelJoistBearing)((Bentley.Structural.Ism.Api_5_0.IIsmSteelJoist)mOriginal).Bearing.Value;
                }
                throw new System.Exception("Doesn't have value");
            }
            set
            {
                // There is no write path, so the bearing can only be changed on the joist object
                // itself.
                throw new System.Exception("It's readonly");
            }
        }
        public bool HasValue
        {
            get
            {
                return ((Bentley.Structural.Ism.Api_5_0.IIsmSteelJoist)mOriginal).Bearing != null;
            }
        }
        public void Clear()
        {
            throw new System.Exception("It's readonly");
        }
    }

    /// <summary>
    /// Joist kind wrapper, following the same rules as the bearing wrapper.
    /// </summary>
    internal class CIIsmParametricSteelJoist_JoistKind : ZensaTia.INullableIsmSteelJoistKind
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmParametricSteelJoist mOriginal;
        public CIIsmParametricSteelJoist_JoistKind(Bentley.Structural.Ism.Api_5_0.IIsmParametricSteelJoist Original)
        {
            mOriginal = Original;
        }
        public global::Bentley.Structural.Ism.Api_5_0.IsmSteelJoistKind Value
        {
            get
            {
                if (((Bentley.Structural.Ism.Api_5_0.IIsmSteelJoist)mOriginal).JoistKind != null)
                {
                    return (global::Bentley.Structural.Ism.Api_5_0.IsmSteelJoistKind)((Bentley.Structural.Ism.Api_5_0.IIsmSteelJoist)mOriginal).JoistKind.Value;
                }
                // Reading an unset joist kind ends here with a generic System.Exception.
                throw new System.Exception("Doesn't have value");
            }
            set
            {
                throw new System.Exception("It's readonly");
            }
        }
        public bool HasValue
        {
            get
            {
                return ((Bentley.Structural.Ism.Api_5_0.IIsmSteelJoist)mOriginal).JoistKind != null;
            }
        }
        public void Clear()
        {
            // Clear is refused even when nothing is set.
            throw new System.Exception("It's readonly");
        }
    }

}
