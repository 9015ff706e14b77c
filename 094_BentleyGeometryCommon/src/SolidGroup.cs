
namespace Bentley.Geometry.Common
    {
	/// <summary>
	/// A group of solids kept in insertion order; the list is created on the first AddSolid, so an
	/// empty group holds no list at all.
	/// </summary>
	[System.Serializable]
    public class SolidGroup : NullGeometry, ISolidGroupConstruction
        {
        /// <summary>
        /// Stays null until the first AddSolid; every reader checks for null rather than assuming a
        /// list exists.
        /// </summary>
        private System.Collections.Generic.List<ISolid> mSolid;
        public SolidGroup ()
            : base ()
            {
            }
        /// <summary>
        /// Null or duplicate solids are appended as given, and the result is always true.
        /// </summary>
        public bool AddSolid (ISolid solid)
            {
            if (mSolid == null)
                mSolid = new System.Collections.Generic.List<ISolid> ();
            mSolid.Add (solid);
            return true;
            }

        /// <summary>
        /// Returns zero when nothing was ever added, so callers need no null check.
        /// </summary>
        public int GetSolidCount ()
            {
            if (mSolid != null)
                return mSolid.Count;
            return 0;
            }

        /// <summary>
        /// Yields nothing for an empty group; being lazy, changing the list while iterating it
        /// throws.
        /// </summary>
        public System.Collections.Generic.IEnumerable <ISolid> Solids ()
            {
            if (mSolid != null)
                foreach (var solid in mSolid)
                    yield return solid;
            }

        public bool ValidateConstruction ()
            {
            return true;
            }
        }

	/// <summary>
	/// A named collection of member geometries; the name and the list both stay null until set or
	/// first added.
	/// </summary>
	[System.Serializable]
    public class Operation : NullGeometry, IOperationConstruction
        {
        private string mName;
        private System.Collections.Generic.List<IGeometry> mMembers;

        public Operation ()
            : base ()
            {
            }

        public string GetName ()
            {
            return mName;
            }

        public bool SetName (string name)
            {
            mName = name;
            return true;
            }

        /// <summary>
        /// Null or repeated members are kept as given, and the result is always true.
        /// </summary>
        public bool AddMember (IGeometry member)
            {
            if (mMembers == null)
                mMembers = new System.Collections.Generic.List<IGeometry> ();
            mMembers.Add (member);
            return true;
            }

        public int GetMemberCount ()
            {
            if (mMembers != null)
                return mMembers.Count;
            return 0;
            }

        /// <summary>
        /// Lazy enumeration; it yields nothing when no member was ever added.
        /// </summary>
        public System.Collections.Generic.IEnumerable <IGeometry> Members ()
            {
            if (mMembers != null)
                foreach (var member in mMembers)
                    yield return member;
            }

        public bool ValidateConstruction ()
            {
            return true;
            }
        }
    }
