using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Instance.Persistence;
using Bentley.ECObjects.Expressions;
using Bentley.ECObjects.XML;
using Bentley.ECObjects.Units;
using Bentley.ECObjects.Utility;
using Bentley.ECObjects.Instance.Standards;

namespace Bentley.ECObjects.Standards
	{
    /// <summary>
    /// Used to indicate that the end of a relationship actually resides at the beginning or end of
    /// latched link, and needs to be explicitly stored in another pointer.  This is only necessary when
    /// the relationship class pointed to is polymorphic, which increases the chance of a collision.
    /// </summary>
    public enum PointerPersistence
        {
        /// <summary>
        /// Persistences for both source and target ends required
        /// </summary>
        BothEnds,
        /// <summary>
        /// Persistence for the current source end only required
        /// </summary>
        SourceEnd,
        /// <summary>
        /// Persistence for the current target end only required
        /// </summary>
        TargetEnd,
        /// <summary>
        /// Neither end required, this is a middle assignment
        /// </summary>
        Middle
        }
	}
