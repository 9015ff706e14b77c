using System;
using System.Collections.Generic;
using Bentley.GeometryNET;

namespace Bentley.GeometryNET.Common
{
    /// <summary>
    /// A Group contains a group of other geometry -- points, curves, surfaces, solids,
    /// instances of definitions, etc. This is a general geometry container, as opposed
    /// to SharedGroupDef, which is a specialized geometry container that defines a shared
    /// group of geometry to be referenced multiple times by instances.
    /// </summary>
    [Serializable]
    public class Group : NullGeometry, IGroupConstruction
        {

        /// <summary>
        /// Created lazily on the first AddMember, so it stays null until then and readers must
        /// check for null.
        /// </summary>
        List<IGeometry> mMember;
        #region Member data
        #endregion

        public Group (){}

        #region Interface implementation

        /// <summary>
        /// Add a member to the group
        /// </summary>
        public bool AddMember(IGeometry  member)
        {
            if (mMember == null)
                {
                mMember = new List<IGeometry>();
                }
            mMember.Add (member);
            return true;
        }

        /// <summary>
        /// Returns the number of geometric members in the group.
        /// </summary>
        public int GetMemberCount()
        {
            // A group with no member added reports 0 rather than failing on the null list.
            if (null != mMember)
                return mMember.Count;
            return 0;
            }
        /// <summary>
        /// Returns an enumeration of the members.
        /// </summary>
        public System.Collections.Generic.IEnumerable<IGeometry> Members () 
            {
            if (null != mMember)
                {
                foreach (IGeometry member in mMember)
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
            // The cast picks the IGroup overload of DDHandle.
            handler.DDHandle ((IGroup)this);
            }
        }
    }
