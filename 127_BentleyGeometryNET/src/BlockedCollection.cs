/*
 * Extends the standard generic list with six blocking descriptors that sit beside the element data
 * and are never checked against it. Both constructors route through SetBlocking, which also lets
 * callers replace every descriptor at once. The element-typed subclasses below add no members, and
 * they get the default blocking through their empty constructors.
 */
using System;
using System.Collections.Generic;

#pragma warning disable 1591

namespace Bentley.GeometryNET
    {
    #region Block collections

    public class BlockedCollection<T> : List<T>
        {
        /// <summary>
        /// Backing field for ValuesPerStruct. Neither the setter nor SetBlocking validates it, so
        /// zero is stored as given.
        /// </summary>
        private UInt32 m_numPerStruct;

        public UInt32 ValuesPerStruct
            {
            get { return m_numPerStruct; }
            set { m_numPerStruct = value; }
            }

        private UInt32 m_structsPerRow;

        public UInt32 StructsPerRow
            {
            get { return m_structsPerRow; }
            set { m_structsPerRow = value; }
            }

        private UInt32 m_tag;

        public UInt32 Tag
            {
            get { return m_tag; }
            set { m_tag = value; }
            }

        private UInt32 m_indexFamily;

        public UInt32 IndexFamily
            {
            get { return m_indexFamily; }
            set { m_indexFamily = value; }
            }

        private UInt32 m_indexedBy;

        public UInt32 IndexedBy
            {
            get { return m_indexedBy; }
            set { m_indexedBy = value; }
            }

        /// <summary>
        /// Held as a plain flag. The list operations in this class do not consult it.
        /// </summary>
        private bool m_active;

        public bool Active
            {
            get { return m_active; }
            set { m_active = value; }
            }

        /// <summary>
        /// Starts with an empty list and passes the six values unchanged to SetBlocking.
        /// </summary>
        public BlockedCollection
            (
            UInt32 valuesPerStruct,
            UInt32 structsPerRow,
            UInt32 tag,
            UInt32 indexFamily,
            UInt32 indexedBy,
            bool active
            )

            {

            SetBlocking (valuesPerStruct, structsPerRow, tag, indexFamily, indexedBy, active);
            }


        public BlockedCollection ()
            {
            // The defaults are one value per struct and one struct per row, with tag, index family
            // and indexed-by all zero and active true.
            SetBlocking (1, 1, 0, 0, 0, true);
            }

        /// <summary>
        /// Overwrites all six descriptors in one call without touching the list contents, so
        /// changing the blocking of a filled collection keeps its element count.
        /// </summary>
        public void SetBlocking
            (
            UInt32 valuesPerStruct,
            UInt32 structsPerRow,
            UInt32 tag,
            UInt32 indexFamily,
            UInt32 indexedBy,
            bool active
            )

            {
            m_numPerStruct = valuesPerStruct;
            m_structsPerRow = structsPerRow;
            m_tag = tag;
            m_indexFamily = indexFamily;
            m_indexedBy = indexedBy;
            m_active = active;
            }
        }
    #endregion block collections

    #region block marshalers
    /// <summary>
    /// Each empty constructor implicitly calls the base parameterless constructor. Every typed
    /// collection therefore begins empty with the default blocking of 1, 1, 0, 0, 0, true.
    /// </summary>
    public class BlockedBoolCollection : BlockedCollection<bool>
        {
        public BlockedBoolCollection ()
            {
            }
        }

    public class BlockedUInt32Collection : BlockedCollection<UInt32>
        {
        public BlockedUInt32Collection ()
            {
            }
        }

    public class BlockedDoubleCollection : BlockedCollection<double>
        {
        public BlockedDoubleCollection ()
            {
            }
        }

    public class BlockedInt32Collection : BlockedCollection<Int32>
        {
        public BlockedInt32Collection ()
            {
            }
        }
    public class BlockedDPoint3dCollection : BlockedCollection<DPoint3d>
        {
        public BlockedDPoint3dCollection ()
            {
            }
        }
    public class BlockedDPoint2dCollection : BlockedCollection<DPoint2d>
        {
        public BlockedDPoint2dCollection ()
            {
            }
        }

    public class BlockedDVector3dCollection : BlockedCollection<DVector3d>
        {
        public BlockedDVector3dCollection ()
            {
            }
        }
    public class BlockedRgbFactorCollection : BlockedCollection<RgbFactor>
        {
        public BlockedRgbFactorCollection ()
            {
            }
        }

    /// <summary>
    /// Follows the same pattern for FloatRgb elements; only the element type differs.
    /// </summary>
    public class BlockedFloatRgbCollection : BlockedCollection<FloatRgb>
        {
        public BlockedFloatRgbCollection ()
            {
            }
        }


    #endregion block marshalers
    }
