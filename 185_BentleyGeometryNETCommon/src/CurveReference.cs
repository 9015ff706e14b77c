/*
 * Holds a reference to a parent curve plus a reversed flag, both filled in through setters after
 * parameterless construction. Each setter stores its value as given, null parent included, and
 * always returns true. ValidateConstruction also always returns true, so nothing here checks that
 * a parent curve was ever set.
 */
namespace Bentley.GeometryNET.Common
{
    using Bentley.GeometryNET;
    using System;

    [Serializable]
    public class CurveReference: NullGeometry,
        ICurveReferenceConstruction
        {
        /// <summary>
        /// Stays false until SetReversed is called.
        /// </summary>
        bool mReversed;
        /// <summary>
        /// Stays null until SetParentCurve is called, and GetParentCurve then returns null.
        /// </summary>
        ICurve mParentCurve;
        public CurveReference()
            {
            }
        #region implementational methods (constructors, handlers, etc.)
        /// <summary>
        /// Returns reversed.
        /// </summary>
        public bool GetReversed()
            {
            return mReversed;
            }

        /// <summary>
        /// Sets reversed.
        /// </summary>
        public bool SetReversed(bool reversed)
            {
            mReversed = reversed;
            return true;
            }

        /// <summary>
        /// Returns parentCurve.
        /// </summary>
        public ICurve GetParentCurve()
            {
            return mParentCurve;
            }

        /// <summary>
        /// Sets parentCurve.
        /// </summary>
        public bool SetParentCurve(ICurve parentCurve)
            {
            mParentCurve = parentCurve;
            return true;
            }

        /// <summary>
        /// Checks whether all arguments present.  (No checks for validity.)
        /// </summary>
        public bool ValidateConstruction()
            {
            return true;
            }

        public override void DispatchToDDHandler(AbstractDDHandler handler)
            {
            handler.DDHandle(this);
            }
        #endregion
        }
    }
