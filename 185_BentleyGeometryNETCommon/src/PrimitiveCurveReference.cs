using System;
using Bentley.Collections;

namespace Bentley.GeometryNET.Common
    {
    //===================================================================================================
    //! @description Reference to a primitive curve.
    //! The reference has an @link .Reversed Reversed @endlink flag that indicates whether the curve should be traversed in the reverse direction.
    //! A child is a @link Bentley.GeometryNET.IPrimitiveCurve Bentley.GeometryNET.IPrimitiveCurve @endlink .
    //! @group "Geometry Model Curve Vector Parameters"
    //! @bsihierarchy
    //---------------+---------------+---------------+---------------+---------------+-------
    [Serializable]
    public class PrimitiveCurveReference : NullGeometry, IPrimitiveCurveReferenceConstruction
        {
        //! @cond Needed for DgnPlatformInterop  
        bool mReversed;
        /// <summary>
        /// Stored exactly as passed to SetParentCurve, with no null check, so it stays null until a
        /// curve is set.
        /// </summary>
        IPrimitiveCurve mParentCurve;
        //! @endcond

        //! @cond ********** CONSTRUCTION METHODS ************
        public PrimitiveCurveReference ()
            {
            }
        //! @endcond
 
        //! @description Gets the Reversed flag that indicates whether to traverse the curve in its natural direction or reverse.
        //! @return  Returns flag indicating whether the associated curve should be traversed in its natural direction or reverse.
        //! @bsimethod
        //----------+---------------+---------------+---------------+---------------+------
        public bool GetReversed ()
            {
            // False after the parameterless constructor, so a new reference traverses the curve in
            // its natural direction.
            return mReversed;
            }
        
        //! @description Sets the Reversed flag that indicates whether to traverse the curve in its natural direction or reverse.
        //! @param reversed    => Flag indicating direction in which to traverse the curve.
        //! @return  Returns true.
        //! @bsimethod
        //----------+---------------+---------------+---------------+---------------+------
        public bool SetReversed (bool reversed)
            {
            // Any value is accepted and overwrites the previous flag.
            mReversed = reversed;
            // The result is always true, so callers cannot use it to detect a rejected value.
            return true;
            }
        
        //! @description Gets the parent primitive curve.
        //! @return  Returns the referenced primitive curve.
        //! @bsimethod
        //----------+---------------+---------------+---------------+---------------+------
        public IPrimitiveCurve GetParentCurve ()
            {
            // May return null if SetParentCurve was never called or was given null.
            return mParentCurve;
            }
        
        //! @description Sets the parent primitive curve.
        //! @param parentCurve    => primitive curve being referenced.
        //! @return  Returns true.
        //! @bsimethod
        //----------+---------------+---------------+---------------+---------------+------
        public bool SetParentCurve (IPrimitiveCurve parentCurve)
            {
            // Replaces any earlier parent. The flag is kept, so the direction applies to the new
            // curve as well.
            mParentCurve = parentCurve;
            return true;
            }
        
        //! @description Validates that the geometry can be constructed
        //! @return Returns true. 
        //! @bsimethod
        //----------+---------------+---------------+---------------+---------------+------
        public bool ValidateConstruction () 
            { 
            // No field is inspected: this is true even with no parent curve and with either flag
            // value.
            return true;
            }
        
        //! @cond ********** OVERRIDDEN METHODS ************
        public override void DispatchToDDHandler (AbstractDDHandler handler) {handler.DDHandle ((IPrimitiveCurveReference)this);}
        //! @endcond
        }    
    }
