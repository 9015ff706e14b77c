namespace Bentley.GeometryNET.Basic
    {
    using System;
    using System.Collections.Generic;
    using Bentley.GeometryNET;
    using Bentley.GeometryNET.Common;
    /// <summary>
    /// DgnCurveVector is a parent for sequences of one or more other curve primitives in defined closed or open structure.
    /// Surfaces, solids, and paths can be defined from DgnCurveVectors.  The supplied members may be collected into
    /// regions (>= 2 closed loops), but in the current version holes are not identified explicitly.   (i.e. all loops
    /// are simply assume to be boundaries of positive regions.)
    /// </summary>
    [Serializable]
    public class DgnCurveVector : IDgnCurveVectorConstruction
        {
        /// <summary>
        /// An int code whose meaning is set by the callers; any value is accepted.
        /// </summary>
        int mBoundaryType;
        /// <summary>
        /// Members in insertion order; created lazily, so a new vector has no list.
        /// </summary>
        List<IDgnCurveVectorMember> mMember;

        /// <summary>
        /// Create an empty DgnCurveVector.
        /// </summary>
        public DgnCurveVector (){}
        #region Interface

        /// <summary>
        /// return the CurveType.
        /// </summary>
        /// <returns></returns>
        public int GetBoundaryType ()
            {
            return mBoundaryType;
            }

        /// <summary>
        /// Set the CurveType.
        /// </summary>
        public bool SetBoundaryType (int boundaryType)
            {
            mBoundaryType = boundaryType;
            return true;
            }
        /// <summary>
        /// Add a Member.
        /// </summary>
        /// <param name="member"></param>
        /// <returns></returns>
        public bool AddMember (IDgnCurveVectorMember member)
            {
            // First member allocates the list; null and duplicate members are appended as given.
            if (mMember == null)
                mMember = new List<IDgnCurveVectorMember> ();
            mMember.Add(member);
            return true;
            }


        /// <summary>
        /// Query the number of members.
        /// </summary>
        /// <returns></returns>
        public int GetMemberCount ()
            {
            // Zero when nothing was ever added.
            if (mMember != null)
                return mMember.Count;
            return 0;
            }


        /// <summary>
        /// Return the members as an enumeration.
        /// </summary>
        public IEnumerable<IDgnCurveVectorMember> Members()
            {
            // Empty enumeration when the list was never created.
            if (mMember != null)
                foreach (var m in mMember)
                    yield return m;
            }
        #endregion
        #region IGeometry
        /// <summary>
        /// Validate the internal data structure (array dimensions, etc.)
        /// </summary>
        /// <returns></returns>
        public bool ValidateConstruction ()
            {
            return true;
            }

        /// <summary>
        /// Send <paramref name="handler"/> a pointer to this as an IDgnCurveVector
        /// </summary>
        public virtual void DispatchToDDHandler (AbstractDDHandler handler)
            {
            // Visitor dispatch with this object typed as a curve vector construction.
            handler.DDHandle (this);
            }
        #endregion
        }
    }
