using System;
using System.Collections.Generic;
using Bentley.GeometryNET;

namespace Bentley.GeometryNET.Common
{
    /// <summary>
    /// A PointGroup contains a group of points.
    /// </summary>
    [Serializable]
    public class PointGroup : NullGeometry, IPointGroupConstruction
        {

        /// <summary>
        /// Created lazily on the first AddMember, so it stays null until then and readers must
        /// check for null.
        /// </summary>
        List<IPoint> mMember;
        #region Member data
        #endregion

        public PointGroup (){}

        #region Interface implementation

        /// <summary>
        /// Add a member to the group
        /// </summary>
        public bool AddMember(IPoint  member)
        {
            if (mMember == null)
                {
                mMember = new List<IPoint>();
                }
            mMember.Add (member);
            return true;
        }

        /// <summary>
        /// Returns the number of points.
        /// </summary>
        public int GetMemberCount()
        {
            // A group with no point added reports 0.
            if (null != mMember)
                return mMember.Count;
            return 0;
            }
        /// <summary>
        /// Returns an enumeration of the points.
        /// </summary>
        public System.Collections.Generic.IEnumerable<IPoint> Members () 
            {
            if (null != mMember)
                {
                foreach (IPoint member in mMember)
                    {
                    yield return member;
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
            // The cast picks the IPointGroup overload of DDHandle.
            handler.DDHandle ((IPointGroup)this);
            }
        }
    }
