using System;
using System.Collections.Generic;
using Bentley.GeometryNET;

namespace Bentley.GeometryNET.Common
{
    /// <summary>
    /// A CurveGroup contains a group of curves.
    /// </summary>
    [Serializable]
    public class CurveGroup : NullGeometry, ICurveGroupConstruction
        {
        /// <summary>
        /// Created lazily on the first AddCurve, so it stays null until then and readers must check
        /// for null.
        /// </summary>
        List<ICurve> mCurve;
        #region Member data
        #endregion

        public CurveGroup (){}

        #region Interface implementation

        /// <summary>
        /// Add a curve to the group
        /// </summary>
        public bool AddCurve(ICurve   curve)
        {
            if (mCurve == null)
                {
                mCurve = new List<ICurve>();
                }
            mCurve.Add (curve);
            return true;
        }

        /// <summary>
        /// Returns the number of curves.
        /// </summary>
        public int GetCurveCount()
        {
            // A group with no curve added reports 0.
            if (null != mCurve)
                return mCurve.Count;
            return 0;
            }
        /// <summary>
        /// Returns an enumeration of the curves.
        /// </summary>
        public System.Collections.Generic.IEnumerable<ICurve> Curves () 
            {
            if (null != mCurve)
                {
                foreach (ICurve curve in mCurve)
                    {
                    yield return curve;
                    }
                }
            yield break;
            }
        /// <summary>
        /// Validate construction of group. This
        /// method may be used for doing checking
        /// and return false if deemed invalid.
        /// </summary>
        public bool ValidateConstruction()
        {
            return true;
        }

        #endregion

        public override void DispatchToDDHandler (AbstractDDHandler handler)
            {
            // The cast picks the ICurveGroup overload of DDHandle.
            handler.DDHandle ((ICurveGroup)this);
            }
        }
    }
