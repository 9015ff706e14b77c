/*
 * Maps each property of one class, including members of embedded structs, to a PropertyLayout that
 * holds its index, parent struct index, type, byte offset and null-flag position in an instance
 * buffer. Each added layout is appended to m_propertyLayouts, keyed by access string in
 * m_propertyLayoutMap and listed under its parent struct in m_logicalStructureMap, so lookups by
 * index, by name and by struct children all reach the same objects. The nested Factory walks an
 * IECClass recursively, placing fixed-size primitives first and variable-size values after them,
 * and it reserves one 4-byte null-flag word per 32 non-struct properties, shifting earlier offsets
 * whenever it inserts a new word. FinishLayout must follow the last addition: it sets the fixed
 * section size and clears the lazily computed checksum. GetDump and BuildFromDump copy a layout to
 * and from an instance of the schema held in SchemaXml.
 */
using System;
using System.Collections.Generic;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;
using Bentley.ECObjects.XML;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// Defines the layout of a particular ECClass. Allows lookups by property index or by property access string.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay ("ClassLayout: {m_className}, PropertyLayouts={m_propertyLayouts}")]
    public partial class ClassLayout
        {
        #region Privates / internals
        /// <summary>
        /// Holds a backslash followed by n as two characters, not a line break, so ToString keeps
        /// the per-property listing on one line.
        /// </summary>
        private const string EOL = "\\n";

        /// <summary>
        /// The parsed layout schema, filled on the first read of Schema and shared by every
        /// ClassLayout.
        /// </summary>
        private static Bentley.ECObjects.Schema.IECSchema              s_layoutSchema = null;
        private string                          m_className;
        /// <summary>
        /// Position in this list is the property index, which AddPropertyLayout also stores back
        /// into each layout.
        /// </summary>
        private List <PropertyLayout>           m_propertyLayouts;              // one per ECProperty
        private Dictionary <string, PropertyLayout>   m_propertyLayoutMap;      // cache layout by access string
        /// <summary>
        /// The key is a struct property's index, with 0 standing for the top level; the value lists
        /// that struct's child indices in the order they were added.
        /// </summary>
        private Dictionary<uint, List<uint>>    m_logicalStructureMap;          // cache layout indices of children
        /// <summary>
        /// Set only by FinishLayout and 0 until then.
        /// </summary>
        private uint                            m_sizeOfFixedSection;
        /// <summary>
        /// Set when either relationship pointer property is added.
        /// </summary>
        private bool                            m_isRelationshipClass;
        private int                             m_uniqueId;
        /// <summary>
        /// -1 means not yet counted; see GetPropertyCountExcludingEmbeddedStructs.
        /// </summary>
        private int m_propertyCountExcludingEmbeddedStructs;
        /// <summary>
        /// 0 means not yet computed; GetChecksum fills it and FinishLayout clears it.
        /// </summary>
        private uint m_checkSum;

        /// <summary>
        /// Stays -1 until a property with the access string "Source ECPointer" is added; the target
        /// field works the same way for "Target ECPointer".
        /// </summary>
        private int m_propertyIndexOfSourceECPointer = -1;
        private int m_propertyIndexOfTargetECPointer = -1;

        /// <summary>
        /// Private, so instances come only from CreateEmpty, which the Factory uses, and from
        /// BuildFromDump.
        /// </summary>
        private ClassLayout ()
            {
            m_propertyLayouts       = new List <PropertyLayout>();
            m_propertyLayoutMap     = new Dictionary<string, PropertyLayout>();
            m_logicalStructureMap   = new Dictionary<uint, List<uint>>();
            m_propertyCountExcludingEmbeddedStructs = -1;
            m_uniqueId              = GetNextUniqueId ();
            }


        /// <summary>
        /// Runs right after the new layout is appended, so Count - 1 is that layout's index. Either
        /// name marks the class as a relationship class, and the match is exact and case-sensitive.
        /// </summary>
        private void CheckForECPointers (string accessString)
            {
            if (accessString.Equals ("Source ECPointer"))
                {
                m_isRelationshipClass = true;
                m_propertyIndexOfSourceECPointer = m_propertyLayouts.Count - 1;
                }

            if (accessString.Equals ("Target ECPointer"))
                {
                m_isRelationshipClass = true;
                m_propertyIndexOfTargetECPointer = m_propertyLayouts.Count - 1;
                }
            }

        /// <summary>
        /// Adds a new PropertyLayout instance to a ClassLayout instance.
        /// One item to the specified <paramref name="propertyLayoutArray"/> will be added
        /// and populated with the supplied <paramref name="propertyLayout"/>.
        /// </summary>
        /// <param name="propertyLayout"></param>
        /// <param name="propertyLayoutArray"></param>
        /// <returns></returns>
        private static ECOStatus AddPropertyLayoutToClassLayoutInstance (PropertyLayout propertyLayout, IECPropertyValue propertyLayoutArray)
            {
            // Appends one element to the dump's PropertyLayoutArray and fills it in; the as-casts
            // expect a struct array whose elements are PropertyLayout structs.
            IECStructValue      pl      = (propertyLayoutArray as IECArrayValue).Add () as IECStructValue;

            // add prop layout
            string  typeAccessString    = propertyLayout.m_accessString;
            pl["AccessString"].StringValue = typeAccessString;

            uint    parentStructIndex   = propertyLayout.m_parentStructIndex;
            // The uint fields are cast to int because the dump schema declares them as int.
            pl["ParentStructIndex"].IntValue = (int) parentStructIndex;

            IECStructValue  type        = pl["Type"] as IECStructValue;
            ushort          typeKind    = (ushort) propertyLayout.m_typeDescriptor.GetTypeKind ();
            type["TypeKind"].IntValue  = typeKind;
            short           typeKindQual    = (short) propertyLayout.m_typeDescriptor.GetTypeKindQualifier();
            type["TypeKindQualifier"].IntValue  = typeKindQual;

            // Struct entries have no storage, so their offset and null-flag fields are not
            // written; BuildFromDump gives them zeros.
            if (ValueKind.Struct != propertyLayout.m_typeDescriptor.GetTypeKind())
                {
                uint          offset    = propertyLayout.m_offset;
                pl["Offset"].IntValue  = (int) offset;
                uint          nullflagsOffset  = propertyLayout.m_nullflagsOffset;
                pl["NullFlagsOffset"].IntValue   = (int) nullflagsOffset;
                uint          nullflagsBitmask = propertyLayout.m_nullflagsBitmask;
                pl["NullFlagsBitMask"].IntValue  = (int) nullflagsBitmask;
                }

            return ECOStatus.Success;
            }


        /// <summary>
        /// Gets a short description, mostly useful for debugging.
        /// </summary>
        /// <returns></returns>
        private string GetShortDescription ()
            {
            // Uses only the class name, so two layouts of the same class produce the same text.
            return System.String.Format ("ClassLayout for ECClass.GetName()={0}", m_className);
            }


        /// <summary>
        ///  Sets the name of the class
        /// </summary>
        /// <returns></returns>
        private ECOStatus SetClass (string className)
            {
            m_className = className;

            return ECOStatus.Success;
            }

        private string LogicalStructureToString ()
            {
            // Starts from the top-level entries listed under key 0.
            return LogicalStructureToString (0, 0);
            }

        /// <summary>
        /// Lists the children of parentStructIndex one per line, giving the index, the access
        /// string padded to 40 columns and the parent index, and recurses into struct children with
        /// one more "|--" per level. Example: at indent 1, child 3 "Pt.X" with parent 2 yields "|--
        /// 3Pt.X", padding, then "   Parent:2".
        /// </summary>
        private string LogicalStructureToString (uint parentStructIndex, uint indentLevel)
            {
            List <uint>         childPropertyIndices;
            string              log;

            if (!m_logicalStructureMap.TryGetValue (parentStructIndex, out childPropertyIndices))
                {
                // A key that is not a struct index gives the empty string.
                return string.Empty;
                }

            PropertyLayout      propertyLayout   = null;
            uint                propertyIndex;
            string              accessString;
            uint                parentIndex;
            string              indent          = "|--";
            
            // Starts as null, so a struct with an empty child list returns null; both += and
            // string.Format treat null as empty.
            log = null;
            foreach (var cpi in childPropertyIndices)
                {
                propertyIndex = cpi;

                // indent
                if (0 < indentLevel)
                    {
                    uint            i;
                    for (i=indentLevel; i>0; i--)
                        log += indent;
                    }

                // next line in log text + any incoming log text
                uint    index = propertyIndex;
                log += string.Format (" {0}", index.ToString ());

                // each item
                propertyLayout  = null;
                // An index that fails to resolve writes an error marker into the text and the
                // listing goes on.
                if ((ECOStatus.Success == GetPropertyLayoutByIndex (ref propertyLayout, (uint) propertyIndex)) && (null != propertyLayout))
                    {
                    parentIndex     = propertyLayout.m_parentStructIndex;
                    accessString    = propertyLayout.m_accessString;

                    log     += string.Format ("{0}   Parent:{1}\n", accessString.PadRight(40), parentIndex);
                
                    // Only struct entries have a key of their own in m_logicalStructureMap, so
                    // recursion happens only for them.
                    if (ValueKind.Struct == propertyLayout.m_typeDescriptor.GetTypeKind ())
                        {
                        log += LogicalStructureToString (propertyIndex, indentLevel + 1);
                        }
                    }
                else
                    {
                    log     += "  *** ERROR finding PropertyLayout ***\n";
                    }
                }
            return log;
            }

        #endregion

        #region ClassLayout interface

        /// <summary>
        /// Gets a short description, mostly useful for debugging.
        /// </summary>
        /// <returns></returns>
        public String GetName ()
            {
            // Returns the debug description, not the bare class name, which GetECClassName gives.
            return this.GetShortDescription ();
            }

        public int GetUniqueId ()
            {
            // Fixed at construction from GetNextUniqueId and independent of the layout's contents.
            return m_uniqueId;
            }

        /// <summary>
        /// Adds a PropertyLayout to this ClassLayout.
        /// </summary>
        /// <param name="accessString"></param>
        /// <param name="propertyLayout"></param>
        public void AddPropertyLayout (string accessString, PropertyLayout propertyLayout)
            {
            // Appending fixes the index: the layout's position in m_propertyLayouts becomes its
            // m_propertyIndex.
            m_propertyLayouts.Add (propertyLayout);

            // The key is the layout's own access string; a duplicate replaces the earlier map
            // entry while both stay in the list.
            m_propertyLayoutMap [propertyLayout.m_accessString]       = propertyLayout;

            propertyLayout.m_propertyIndex = (uint)(m_propertyLayouts.Count - 1);

            AddToLogicalStructureMap (propertyLayout, (uint) (m_propertyLayouts.Count - 1));

            // Uses the accessString argument, not the layout's field, to detect the relationship
            // pointers.
            CheckForECPointers (accessString);

            }

        /// <summary>
        /// Links a new entry into the tree of struct children. A struct entry gets a fresh empty
        /// list under its own index, replacing any list already there, so a struct must be added
        /// before any of its children.
        /// </summary>
        public void AddToLogicalStructureMap (PropertyLayout propertyLayout, uint propertyIndex)
            {
            uint                parentStructIndex;
            List <uint>            childPropertyIndices = null;

            // Index 0 is treated as the root and is never listed as a child, even when it is an
            // ordinary property added through AddPropertyDirect.
            if (0 != propertyIndex)
                {
                parentStructIndex   = propertyLayout.m_parentStructIndex;

                childPropertyIndices = null;
                // The first child seen for a parent creates that parent's list, so key 0 appears
                // as soon as any property with parent 0 and a nonzero index is added, even without
                // a root struct entry.
                if (!m_logicalStructureMap.TryGetValue (parentStructIndex, out childPropertyIndices))
                    {
                    childPropertyIndices   = new List <uint>();
                    m_logicalStructureMap [parentStructIndex]       = childPropertyIndices;
                    }
                childPropertyIndices.Add (propertyIndex);
                }
            
            if (ValueKind.Struct == propertyLayout.m_typeDescriptor.GetTypeKind ())
                {
                childPropertyIndices   = new List <uint>();
                
                m_logicalStructureMap       [propertyIndex]     = childPropertyIndices;
                }
            }

        /// <summary>
        /// Returns the first child property index of a struct, or 0 if there is none.
        /// </summary>
        public uint GetFirstChildPropertyIndex (uint parentIndex)
            {
            // 0 doubles as "none" because index 0 is never listed as a child.
            List <uint>            childIndices;
            if (!m_logicalStructureMap.TryGetValue (parentIndex, out childIndices))
                {
                // PropertyIndex not a StructIndex
                return 0;
                }
            if (childIndices.Count < 1)
                {
                // no children
                return 0;
                }
            return childIndices [0];
            }

        /// <summary>
        /// Returns the child property index that follows <paramref name="childIndex"/>, or 0 if there is none.
        /// </summary>
        public uint GetNextChildPropertyIndex (uint parentIndex, uint childIndex)
            {
            List <uint>                childIndices;

            if (!m_logicalStructureMap.TryGetValue (parentIndex, out childIndices))
                {
                // PropertyIndex not a StructIndex
                return 0;
                }
            // Stops one short of the end, so both the last child and an unknown childIndex return
            // 0. Example: with children [1, 2, 5], the next after 2 is 5 and the next after 5 is
            // 0; iterate with GetFirstChildPropertyIndex and then this method until 0 comes back.
            for (int i=0; i<childIndices.Count -1; i++)
                {
                if (childIndices[i] == childIndex)
                    {
                    return childIndices[i+1];
                    }
                }
            return 0;
            }

        /// <summary>
        /// On failure the index lookup's status is returned and accessString is left unchanged.
        /// </summary>
        public ECOStatus GetAccessStringByIndex (ref string accessString, uint propertyIndex)
            {
            ECOStatus               status;
            PropertyLayout          propertyLayout  = null;

            status      = this.GetPropertyLayoutByIndex (ref propertyLayout, propertyIndex);
            if (ECOStatus.Success != status)
                return status;

            accessString    = propertyLayout.m_accessString;
            return ECOStatus.Success;
            }
        public ECOStatus GetPropertyIndices (ref List <uint> properties, uint parentIndex)
            {
            List <uint>                        childIndices;
            if (!m_logicalStructureMap.TryGetValue (parentIndex, out childIndices))
                {
                // parentIndex not a StructIndex
                return ECOStatus.Error;
                }

            // Hands back the cached list itself, not a copy, so a change made by the caller alters
            // the struct tree. A struct with no children still sets properties but returns
            // NoMorePropertyIndices.
            properties = childIndices;
            return (0 >= childIndices.Count) ? ECOStatus.NoMorePropertyIndices : ECOStatus.Success;
            }


        /// <summary>
        /// construct a Layout for an ECClass. The layout can then be used in constructing an ECInstance.
        /// </summary>
        /// <param name="ecClass"></param>
        /// <returns></returns>
        public static ClassLayout BuildFromClass (IECClass ecClass)
            {
            // The Factory starts a fresh layout named after the class, and DoBuildClassLayout
            // fills it and returns it.
            Factory factory     = new Bentley.ECObjects.Instance.ClassLayout.Factory (ecClass);

            ClassLayout                               instance          = factory.DoBuildClassLayout ();

            return instance;
            }


        /// <summary>
        /// Creates an empty Layout for the named ECClass; properties are added afterwards.
        /// </summary>
        /// <returns>Returns an instance so that it can be initialised.</returns>
        public static ClassLayout CreateEmpty (string className)
            {
            // The layout has no properties and a fixed section size of 0 until properties are
            // added and FinishLayout runs.
            ClassLayout     newInstance    = new ClassLayout ();
            newInstance.m_className = className;
            return newInstance;
            }

        /// <summary>
        /// Gets the name of the underlying ECClass.
        /// </summary>
        /// <returns></returns>
        public string GetECClassName ()
            {
            return m_className;
            }


        /// <summary>
        /// Returns -1 when the class had no such pointer property; any end other than Source is
        /// answered with the target index.
        /// </summary>
        public int GetECPointerIndex (ECRelationshipEnd end)
            {
            if (ECRelationshipEnd.ECRelationshipEnd_Source == (ECRelationshipEnd)end)
                return m_propertyIndexOfSourceECPointer;

            return m_propertyIndexOfTargetECPointer;
            }


        public uint GetChecksum ()
            {
            // Computed on the first request after FinishLayout. A computed value of 0 can't be
            // told apart from "not yet computed", so it would be recomputed on every call.
            if (0 == m_checkSum)
                {
                 m_checkSum = ComputeCheckSum ();
                }

            return m_checkSum;
            }


        /// <summary>
        /// Gets the number of properties in this ClassLayout.
        /// </summary>
        /// <returns>Returns the number of properties defined</returns>
        public uint GetPropertyCount ()
            {
            return (uint) m_propertyLayouts.Count;
            }

        /// <summary>
        /// Gets the number of properties that are not structs.
        /// </summary>
        public uint GetPropertyCountExcludingEmbeddedStructs ()
            {
            // we want to compute this once only
            int         count = m_propertyCountExcludingEmbeddedStructs;
            // -1 marks "not counted". After the first call the count is kept, and
            // AddPropertyLayout doesn't reset it, so the value reflects only the layouts present
            // at that first call.
            if (-1 != count)
                return (uint) count;

            m_propertyCountExcludingEmbeddedStructs = 0;

            for (int i=0; i<m_propertyLayouts.Count; i++)
                {
                // Struct entries have no storage; every other layout counts, strings and arrays
                // included.
                if (ValueKind.Struct != m_propertyLayouts[i].m_typeDescriptor.GetTypeKind ())
                    {
                    m_propertyCountExcludingEmbeddedStructs++;
                    }
                }

            return (uint) m_propertyCountExcludingEmbeddedStructs;
            }


        /// <summary>
        /// Looks up a PropertyLayout by its access string.
        /// </summary>
        /// <param name="propertyLayout"></param>
        /// <param name="accessString"></param>
        /// <returns></returns>
        public ECOStatus GetPropertyLayout (ref PropertyLayout propertyLayout, string accessString)
            {
            PropertyLayout  layout    = null;

            // Empty strings are rejected before the map is searched, so an entry added with an
            // empty access string, as AddProperties does for the top-level class, can be reached
            // only by index.
            if (System.String.IsNullOrEmpty (accessString))
                return ECOStatus.InvalidPropertyAccessString;

            // return a failure for unknown property access string
            if (!m_propertyLayoutMap.TryGetValue (accessString, out layout))
                return ECOStatus.PropertyNotFound;

            propertyLayout      = layout;
            return ECOStatus.Success;
            }

        /// <summary>
        /// Looks up a property index by its access string.
        /// </summary>
        /// <param name="propertyIndex"></param>
        /// <param name="accessString"></param>
        /// <returns></returns>
        public ECOStatus GetPropertyIndex (ref uint propertyIndex, string accessString)
            {
            ECOStatus       status;
            int             i;

            PropertyLayout  searchItem     = null;
            // Failures of the name lookup, for an empty or unknown string, are returned as they
            // are.
            status      = GetPropertyLayout (ref searchItem, accessString);
            if (ECOStatus.Success != status)
                return status;


            // The index is found by a linear scan on reference identity, so the cost grows with
            // the property count; the layout's own m_propertyIndex holds the same number.
            for (i=0; i<m_propertyLayouts.Count; i++)
                {
                PropertyLayout      availItem = m_propertyLayouts[i];
                if (searchItem == availItem)
                    {
                    propertyIndex       = (uint) i;
                    return ECOStatus.Success;
                    }
                }
            
            return ECOStatus.Success;
            }

        /// <summary>
        /// Returns the index of the given PropertyLayout.
        /// </summary>
        /// <param name="propertyLayout"></param>
        /// <returns></returns>
        public uint GetPropertyIndex (PropertyLayout propertyLayout)
            {
            if (null == propertyLayout) { new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "propertyLayout"); }
            
            // A layout not in the list makes IndexOf return -1, and the cast turns that into
            // 4294967295 in the default unchecked context.
            return (uint) m_propertyLayouts.IndexOf (propertyLayout);
            }


        /// <summary>
        /// Returns the info about a property, given its index.
        /// </summary>
        /// <param name="propertyLayout"></param>
        /// <param name="propertyIndex"></param>
        /// <returns>Returns ECOStatus.IndexOutOfRange if given property index out of range</returns>
        public ECOStatus GetPropertyLayoutByIndex (ref PropertyLayout propertyLayout, uint propertyIndex)
            {
            // On failure the ref argument keeps whatever the caller passed in.
            if (propertyIndex >= m_propertyLayouts.Count)
                {
                return ECOStatus.IndexOutOfRange;
                }
                

            propertyLayout      = m_propertyLayouts[(int)propertyIndex];
            return ECOStatus.Success;
            }


        /// <summary>
        /// Returns whether the specified property is read only.
        /// </summary>
        /// <param name="propertyIndex">index of the property</param>
        public bool IsPropertyReadOnly (uint propertyIndex)
            {
            // Out-of-range indices report read-only, so an unknown property is treated as not
            // writable.
            if (propertyIndex >= m_propertyLayouts.Count)
                return true;

            // Tests bit value 2 of m_modifierFlags, the bit the Factory sets for read-only
            // properties; bit value 1 is set by both array-with-count adders and bit value 4 marks
            // calculated properties.
            return 1 == (1 & (m_propertyLayouts[(int)propertyIndex].m_modifierFlags >> 1));
            }


        /// <summary>
        /// Sets whether the propery (specified by index) is read only.
        /// </summary>
        /// <param name="propertyIndex">index of the property</param>
        /// <param name="readOnly">true if property should be ready-only</param>
        public bool SetPropertyReadOnly (uint propertyIndex, bool readOnly)
            {
            // Returns false for an out-of-range index and otherwise passes on the result of
            // SetReadOnlyMask.
            if (propertyIndex >= m_propertyLayouts.Count)
                return false;

            return m_propertyLayouts[(int)propertyIndex].SetReadOnlyMask(readOnly);
            }

        /// <summary>
        /// Add a fully specified PropertyLayout to this instance
        /// </summary>
        /// <param name="accessString"></param>
        /// <param name="parentStructIndex"></param>
        /// <param name="typeDescriptor"></param>
        /// <param name="offset"></param>
        /// <param name="nullflagsOffset"></param>
        /// <param name="nullflagsBitmask"></param>
        public void AddPropertyDirect
            (
            string          accessString, 
            uint            parentStructIndex, 
            ECTypeDescriptor   typeDescriptor,
            uint            offset, 
            uint            nullflagsOffset, 
            uint            nullflagsBitmask
            )
            {
            // The six-argument PropertyLayout constructor takes no modifier flags. The caller
            // supplies offsets and null-flag positions, and FinishLayout must run after the last
            // addition for the fixed section size to be set.
            PropertyLayout      propertyLayout    = new PropertyLayout (accessString,
                                                        parentStructIndex, 
                                                        typeDescriptor,
                                                        offset, 
                                                        nullflagsOffset, 
                                                        nullflagsBitmask);

            AddPropertyLayout (accessString, propertyLayout);
            }


        public ECOStatus FinishLayout ()
            {
            // the fixed section ends after the last non-struct property
            PropertyLayout   layout    = null;
            // The last non-struct entry in list order is taken as the end of the fixed section.
            // The Factory only ever raises offsets, shifting all earlier ones together, so that
            // entry has the largest offset.
            for (var i = m_propertyLayouts.Count - 1; i >= 0; i--)
                {
                if (ValueKind.Struct != m_propertyLayouts[i].m_typeDescriptor.GetTypeKind ())
                    {
                    layout = m_propertyLayouts[i];
                    break;
                    }
                }
            // With no non-struct properties the fixed section is empty.
            if (null == layout)
                m_sizeOfFixedSection   = 0;
            else
                {
                uint  lastPropertyOffset     = layout.m_offset;
                uint  lastPropertySize       = layout.GetSizeInFixedSection ();
                uint  sizeOfFixedSection     = lastPropertyOffset + lastPropertySize;
                // When bit 0 of m_typeFlags is clear, 4 more bytes are counted. Example: a last
                // layout at offset 16 with a fixed-section size of 8 gives 24, or 28 when the bit
                // is clear.
                if (0 == ((uint)layout.m_typeFlags & 1))
                    {
                    sizeOfFixedSection  += 4;
                    }
                m_sizeOfFixedSection   = sizeOfFixedSection;
                }
            // Clearing the checksum makes GetChecksum compute it again against the finished
            // layout.
            m_checkSum             = 0; // will be computed lazily when asked for.

            return ECOStatus.Success;
            }

        public uint GetSizeOfFixedSection()
            {
            return m_sizeOfFixedSection;
            }

        /// <summary>
        /// Returns true if given ClassLayout is structurally compatible with this ClassLayout.
        /// </summary>
        /// <param name="layout"></param>
        /// <returns></returns>
        public bool IsCompatible (ClassLayout layout)
            {
            // The same object is compatible with no further checks. A null argument reaches
            // layout.m_className and throws a NullReferenceException.
            if (this == layout)
                return true;

            // they're definitely not compatible, if their ECClass names do no match
            string name = layout.m_className;
            // The comparison is ordinal, so names that differ only in case are incompatible.
            if (!string.Equals (m_className, name, StringComparison.Ordinal))
                return false;

            // Equal names are not enough; the final answer comes from newCompare.
            return newCompare (this, layout);
            }

        /// <summary>
        /// Overridden for debugging purposes.
        /// </summary>
        public override string ToString ()
            {
            // Lists each layout with its index left-aligned in four columns, then appends the
            // struct tree from LogicalStructureToString.
            string      strings = GetShortDescription () + EOL;

            uint        i = 0;
            foreach (PropertyLayout propertyLayout in m_propertyLayouts)
                {
                strings     += String.Format ("{0,-4:g}", (i++));
                strings     += propertyLayout.ToString ();
                strings     += EOL;
                }

            string log = LogicalStructureToString (0, 0);
            strings     += String.Format ("Logical Structure:\n{0}", log);

            return strings;

            }

        #endregion


        /// <summary>
        /// To assist in capturing a ClassLayout into an instance.
        /// </summary>
        private enum State
            {
            /// <summary>
            /// Fixed-size primitives, fixed-count arrays and struct entries are accepted only in
            /// this first state.
            /// </summary>
            AcceptingFixedSizeProperties,
            /// <summary>
            /// Entered on the first variable-size addition; no Factory method returns to the first
            /// state.
            /// </summary>
            AcceptingVariableSizeProperties,	// implies any further fixed-sized properties are invalid!
            /// <summary>
            /// Neither kind of adder runs in this state, so calls are ignored without any error.
            /// </summary>
            Closed,      // reject all properties
            }


        /// <summary>
        /// Builds a ClassLayout from an ECClass.
        /// </summary>
        private partial class Factory
            {

            internal State          m_state;
            internal IECClass       m_ecClass;
            /// <summary>
            /// The next free byte in the instance buffer; it starts at 4, just past the first
            /// null-flags word at offset 0.
            /// </summary>
            internal uint             m_offset;
            /// <summary>
            /// The offset of the null-flags word that receives the next bit; it moves by 4 every 32
            /// non-struct properties.
            /// </summary>
            internal uint             m_nullflagsOffset;
            /// <summary>
            /// Counts every property that went through AddProperty; struct entries are not counted.
            /// </summary>
            internal uint             m_nonStructPropertyCount;
            internal ClassLayout              m_underConstruction;

            /// <summary>
            /// Finds the parent struct by cutting the access string at its last dot. Example:
            /// "Pt.X" looks up "Pt", "A.B.c" looks up "A.B", and "c" has no dot and gets 0, the top
            /// level. The status is not checked, so a failed lookup also leaves 0.
            /// </summary>
            internal uint GetParentStructIndex (string accessString)
                {
                int         i = accessString.LastIndexOf ('.');
                uint        parentStructIndex   = 0;

                if (0 <= i)
                    {
                    string  parentAccessString = accessString.Substring (0, i);
                    m_underConstruction.GetPropertyIndex (ref parentStructIndex, parentAccessString);
                    }

                return parentStructIndex;
                }

            /// <summary>
            /// Places one non-struct property at m_offset and gives it the next null-flag bit.
            /// Example: in a fresh Factory an Integer goes to offset 4 with mask 1 in the word at
            /// 0, then a Double goes to offset 8 with mask 2, leaving m_offset at 16.
            /// </summary>
            internal void AddProperty (string accessString, IECProperty ecProperty, ECTypeDescriptor propertyDescriptor, uint size, uint modifierFlags, uint modifierData)
                {
                uint          nonStructPropertyCount = m_nonStructPropertyCount;
                uint          whichBit = (nonStructPropertyCount % 32);
                uint          bitmask  = 1u << (int)whichBit;
                // At the 33rd property (count 32), and at every 32 after it, a new 4-byte
                // null-flags word is inserted right after the previous one, so all data moves 4
                // bytes. m_offset and the offset of every existing non-struct layout grow by 4,
                // while their m_nullflagsOffset stays on the older word. Example: the property at
                // 4 moves to 8, and the new one gets mask 1 in the word at 4.
                if ((0 == whichBit) && (0 != nonStructPropertyCount))
                    {
                    m_nullflagsOffset    += 4;
                    m_offset             += 4;
                    // adjust the offset, of all non-struct properties
                    int             propertyCount = (int)m_underConstruction.GetPropertyCount ();
                    for (int i=0; i<propertyCount; i++)
                        {
                        if (ValueKind.Struct != m_underConstruction.m_propertyLayouts[i].m_typeDescriptor.GetTypeKind ())
                            {
                            m_underConstruction.m_propertyLayouts[i].m_offset    += 4;
                            }
                        }
                    }

                uint        parentStructIndex   = GetParentStructIndex (accessString);
                if (null != ecProperty)
                    {
                    // The calculated flag applies only to primitives and primitive arrays, and
                    // only when a property object is given.
                    if ((ValueKind.Primitive == propertyDescriptor.GetTypeKind ()) || propertyDescriptor.IsPrimitiveArray ())
                        {
                        if (EncapsulatedECCustomAttribute<IECProperty, CalculatedECPropertySpecification>.ExistsOn (ecProperty))
                            {
                            modifierFlags |= 4; // isCalculated
                            }
                        }
                    }
                PropertyLayout       layout  = new PropertyLayout (accessString, parentStructIndex, propertyDescriptor, m_offset, m_nullflagsOffset, bitmask, modifierFlags, modifierData);
                m_underConstruction.AddPropertyLayout (accessString, layout);
                // The property's fixed-section size advances the cursor; each variable-size value
                // takes 4 bytes here.
                m_offset            += size;
                m_nonStructPropertyCount++;
                }

            internal void AddProperty (string accessString, IECProperty ecProperty, ECTypeDescriptor propertyDescriptor, uint size)
                {
                AddProperty (accessString, ecProperty, propertyDescriptor, size, 0, 0);
                }

            /// <summary>
            /// Adds a struct property, only while fixed size properties are accepted.
            /// </summary>
            internal void AddStructProperty (string accessString, ECTypeDescriptor propertyDescriptor)
                {
                // Struct entries get no offset, no null-flag bit and no size, and they don't
                // advance the counters; they exist so that children can name them as parent. After
                // the variable pass has started, they are dropped.
                if ((State.AcceptingFixedSizeProperties == m_state) && (ValueKind.Struct == propertyDescriptor.GetTypeKind ()))
                    {
                    uint                parentStructIndex = GetParentStructIndex (accessString);
                    PropertyLayout      layout = new PropertyLayout (accessString, parentStructIndex, propertyDescriptor, 0, 0, 0, 0, 0);
                    m_underConstruction.AddPropertyLayout (accessString, layout);
                    }
                }

            /// <summary>
            /// add bytes to <c>m_offset</c> and a new bit to the appropriate <c>m_nullflagsOffset</c>, if necessary.
            /// </summary>
            internal void AddFixedSizeProperty (string accessString, IECProperty ecProperty, ECTypeDescriptor propertyDescriptor, bool isReadOnly)
                {
                // Non-primitive descriptors, and any call made after the first variable-size
                // addition, do nothing.
                if ((State.AcceptingFixedSizeProperties == m_state) && (ValueKind.Primitive == propertyDescriptor.GetTypeKind ()))
                    {
                    uint        size;

                    // Byte sizes by primitive: Boolean 1, Integer 4, Double, Long and DateTime 8,
                    // Point2D 16, Point3D 24. Any other primitive gets 0 bytes but still takes a
                    // null-flag bit.
                    switch ((ushort)propertyDescriptor.GetPrimitiveType ())
                        {
                        case (ushort)PrimitiveType.Boolean:
                            size    = 1;
                            break;

                        case (ushort)PrimitiveType.Double:
                            size    = 8;
                            break;

                        case (ushort)PrimitiveType.Long:
                            size    = 8;
                            break;

                        case (ushort)PrimitiveType.Integer:
                            size    = 4;
                            break;

                        case (ushort)PrimitiveType.DateTime:
                            size    = 8;
                            break;

                        case (ushort)PrimitiveType.Point2D:
                            size    = 16;
                            break;

                        case (ushort)PrimitiveType.Point3D:
                            size    = 24;
                            break;

                        default:
                            size    = 0;
                            break;
                        }

                    uint    modifierFlags = 0; // i.e. none
                    if (isReadOnly)
                        {
                        modifierFlags |= 2; // isReadOnly
                        }


                    AddProperty (accessString, ecProperty, propertyDescriptor, size, modifierFlags, 0);
                    }
                }

            /// <summary>
            /// Adds a fixed size array of primitives.
            /// </summary>
            internal void AddFixedSizeArrayProperty (string accessString, IECProperty ecProperty, ECTypeDescriptor propertyDescriptor, uint arrayCount, bool isReadOnly)
                {
                if (State.AcceptingFixedSizeProperties == m_state)
                    {
                    // Total bytes come from FixedLengthArrayHelper for the element type and count;
                    // modifierFlags 1, with arrayCount kept as modifierData, marks it as a counted
                    // array.
                    uint   size = Bentley.ECObjects.Schema.C.FixedLengthArrayHelper.GetTotalBytes (arrayCount, propertyDescriptor.GetPrimitiveType ());
                    uint   modifierFlags = 1;
                    if (isReadOnly)
                        {
                        modifierFlags |= 2; // isReadOnly
                        }
                    AddProperty (accessString, ecProperty, propertyDescriptor, size, modifierFlags, arrayCount);
                    }
                }

            /// <summary>
            /// Adds a variable size property: string, primitive array or struct array.
            /// </summary>
            internal void AddVariableSizeProperty (string accessString, IECProperty ecProperty, ECTypeDescriptor propertyDescriptor, bool isReadOnly)
                {
                // The first variable-size addition closes the fixed part, so later fixed-size
                // calls are ignored; AddProperties therefore handles fixed-size properties in a
                // separate pass that has to run first.
                if (State.AcceptingFixedSizeProperties == m_state)
                    {
                    m_state = State.AcceptingVariableSizeProperties;
                    }
                if (State.AcceptingVariableSizeProperties == m_state)
                    {
                    uint   modifierFlags = 0;

                    if (isReadOnly)
                        {
                        modifierFlags |= 2; // isReadOnly
                        }
                    // Each variable-size value occupies 4 bytes in the fixed section.
                    AddProperty (accessString, ecProperty, propertyDescriptor, 4, modifierFlags, 0);
                    }
                }

            /// <summary>
            /// Adds a variable size array property with a fixed element count.
            /// </summary>
            internal void AddVariableSizeArrayPropertyWithFixedCount (string accessString, IECProperty ecProperty, ECTypeDescriptor typeDescriptor, uint arrayCount, bool isReadOnly)
                {
                if (State.AcceptingFixedSizeProperties == m_state)
                    {
                    m_state = State.AcceptingVariableSizeProperties;
                    }

                if (State.AcceptingVariableSizeProperties == m_state)
                    {
                    uint   modifierFlags = 1;
                    if (isReadOnly)
                        {
                        modifierFlags |= 2; // isReadOnly
                        }

                    // Works like AddVariableSizeProperty, but flagged with 1 and with arrayCount
                    // kept as modifierData.
                    AddProperty (accessString, ecProperty, typeDescriptor, 4, modifierFlags, arrayCount);
                    }
                }

            /// <summary>
            /// Recursive. Currently assumes each property of the IECClass is assignable to the ClassLayout being constructed.
            /// </summary>
            /// <param name="ecClass"></param>
            /// <param name="nameRoot">if not null, the name of the struct property for this class as encountered in a ClassLayout being constructed.</param>
            /// <param name="addFixedSize">one pass for fixed size properties, one for variable, as struct properties can exist on both sides.</param>
            internal void AddProperties (IECClass ecClass, string nameRoot, bool addFixedSize)
                {
                // In the fixed pass the struct entry for this class or embedded struct is added
                // first, so its index exists before any child looks it up as parent; the top-level
                // class gets the empty access string.
                if (addFixedSize)
                    {
                    string                                nameToUse = (null == nameRoot) ? string.Empty : nameRoot;
                    AddStructProperty (nameToUse, new ECTypeDescriptor (ValueKind.Struct, default (ArrayKind), default (PrimitiveType)));
                    }

                foreach (IECProperty ecProperty in ecClass)
                    {
                    string      accessString;
                    // Members of embedded structs get dotted access strings, for example "Pt" and
                    // then "Pt.X".
                    if (null != nameRoot)
                        accessString    = string.Format ("{0}.{1}", nameRoot, ecProperty.Name);
                    else
                        accessString    = ecProperty.Name;

                    if (ecProperty.Type is IECPrimitiveType)
                        {
                        PrimitiveType   primitiveType = ecProperty.Type.PrimitiveType();
                        bool            isFixedLength = primitiveType.IsFixedLength();

                        // Fixed-length primitives are placed only in the fixed pass and all other
                        // primitives only in the variable pass, so each primitive is added in
                        // exactly one of the two passes.
                        if (addFixedSize)
                            {
                            if (isFixedLength)
                                AddFixedSizeProperty (accessString, ecProperty, ECTypeDescriptor.CreatePrimitiveTypeDescriptor (primitiveType), ecProperty.IsReadOnly);
                            }
                        else
                            {
                            if (!isFixedLength)
                                AddVariableSizeProperty (accessString, ecProperty, ECTypeDescriptor.CreatePrimitiveTypeDescriptor (primitiveType), ecProperty.IsReadOnly);
                            }
                        }
                    else if (Bentley.ECObjects.Schema.ECTypeHelper.IsStruct(ecProperty.Type))
                        {
                        IECClass    structType    = ecProperty.Type as IECClass;

                        // A struct type that is the current class would recurse without end, so it
                        // is logged and skipped.
                        if (structType.Is (ecClass))
                            {
                            Bentley.ECObjects.ECObjects.Logger.error ("Recursive class definitions not supported, error with property \"" + accessString + "\"");
                            continue;
                            }
                        // Recurses within the same pass, so a struct's members land among the
                        // other properties of that pass, not in one block.
                        AddProperties (structType, accessString, addFixedSize);
                        }
                    else if (ecProperty.Type is IECArrayType)
                        {
                        IECArrayType    arrayType   = ecProperty.Type as IECArrayType;
                        IECType        ecElementType    = arrayType.ElementType;
                        ArrayKind       arrayKind = ECTypeHelper.IsStruct(ecElementType) ? ArrayKind.Struct : ArrayKind.Primitive;

                        if (ArrayKind.Primitive == arrayKind)
                            {
                            PrimitiveType primitiveElementType = ecElementType.PrimitiveType();
                            // Arrays are placed only in the variable pass, with 4 bytes each and
                            // no array count.
                            if (!addFixedSize)
                                AddVariableSizeProperty (accessString, ecProperty, ECTypeDescriptor.CreatePrimitiveArrayTypeDescriptor (primitiveElementType), ecProperty.IsReadOnly);
                            }
                        else if (ArrayKind.Struct == arrayKind)
                            {
                            if (!addFixedSize)
                                AddVariableSizeProperty (accessString, ecProperty, ECTypeDescriptor.CreateStructArrayTypeDescriptor (), ecProperty.IsReadOnly);
                            }
                        }
                    }

                return;
                }

            /// <summary>
            /// Starts a layout for the given ECClass.
            /// </summary>
            internal Factory (IECClass ecClass)
                {
                m_state    = State.AcceptingFixedSizeProperties;

                m_ecClass  = ecClass;
                // Data starts at 4, after the first null-flags word at offset 0; m_nullflagsOffset
                // keeps its default of 0.
                m_offset             = 4;
                m_underConstruction  = ClassLayout.CreateEmpty (ecClass.Name);
                }

            }


        /// <summary>
        /// Declares the classes SchemaLayout and ClassLayout (ClassIndex, ClassName and a
        /// PropertyLayoutArray of PropertyLayout), the TypeDescriptor struct (TypeKind,
        /// TypeKindQualifier) and the PropertyLayout struct (AccessString, ParentStructIndex, Type,
        /// Offset, NullFlagsOffset, NullFlagsBitMask), which GetDump and BuildFromDump use.
        /// </summary>
        public static string                       SchemaXml
            {
            get { return @"<?xml version=""1.0"" encoding=""UTF-8""?><ECSchema schemaName=""ECXDLayoutSchema"" nameSpacePrefix=""ecxdata"" version=""1.0"" xmlns=""http://www.bentley.com/schemas/Bentley.ECXML.2.0"">    <ECClass typeName=""SchemaLayout"" isDomainClass=""True"">        <ECProperty propertyName=""SchemaIndex""   typeName=""int"" />        <ECProperty propertyName=""SchemaName""    typeName=""string"" />    </ECClass>    <ECClass typeName=""ClassLayout"" isDomainClass=""True"">        <ECProperty propertyName=""ClassIndex""                typeName=""int"" />        <ECProperty propertyName=""ClassName""                 typeName=""string"" />        <ECArrayProperty propertyName=""PropertyLayoutArray""  typeName=""PropertyLayout"" />    </ECClass>    <ECClass typeName=""TypeDescriptor"" isDomainClass=""False"" isStruct=""True"">        <ECProperty propertyName=""TypeKind""      typeName=""int"" />        <ECProperty propertyName=""TypeKindQualifier"" typeName=""int"" />    </ECClass>    <ECClass typeName=""PropertyLayout"" isDomainClass=""True"" isStruct=""True"">        <ECProperty propertyName=""AccessString""      typeName=""string"" />        <ECProperty propertyName=""ParentStructIndex"" typeName=""int"" />        <ECStructProperty propertyName=""Type""        typeName=""TypeDescriptor"" />        <ECProperty propertyName=""Offset""            typeName=""int"" />        <ECProperty propertyName=""NullFlagsOffset""   typeName=""int"" />        <ECProperty propertyName=""NullFlagsBitMask""  typeName=""int"" />    </ECClass></ECSchema>"; }
            }
        public static Bentley.ECObjects.Schema.IECSchema           Schema
            {
            get
                {
                // Parsed on first access only; later reads return the same object.
                if (null == s_layoutSchema)
                    s_layoutSchema = new Bentley.ECObjects.XML.ECSchemaXmlStringReader (SchemaXml).Deserialize ();

                return s_layoutSchema;
                }
            }

        #region Dump Members

        internal static readonly string ClassLayoutKey = @"ClassLayout.ClassLayoutKey";


        /// <summary>
        /// Writes a ClassLayout into an instance of the layout schema.
        /// </summary>
        /// <param name="classLayout"></param>
        /// <returns></returns>
        public static IECInstance GetDump (ClassLayout classLayout)
            {
            IECInstance         layoutInstance;
            // Builds one instance of the schema's ClassLayout class, with ClassIndex fixed at 0
            // because only one class is written.
            layoutInstance      = new StandaloneECDInstance (Schema["ClassLayout"]);
            string              className;
            className           = classLayout.m_className;
            layoutInstance["ClassName"].StringValue = className;

            // Create the ClassIndex which is just the index of this instance.
            layoutInstance["ClassIndex"].IntValue   = 0;

            uint                            propertyCount = (uint) classLayout.m_propertyLayouts.Count;
            // PropertyLayoutArray receives one struct element per property in index order, and
            // BuildFromDump relies on that order to reproduce the same indices.
            IECPropertyValue                propertyLayoutArray   = layoutInstance.FindPropertyValue ("PropertyLayoutArray", true, true, true);
            uint                            propertyIndex;
            PropertyLayout                  propertyLayout   = null;

            for (propertyIndex=0; propertyIndex<propertyCount; propertyIndex++)
                {
                propertyLayout  = null;
                // Indices below the count always resolve, so every layout is written. Only the
                // access string, parent index, type and storage positions are kept; modifier flags
                // such as read-only have no field in the dump schema.
                if (ECOStatus.Success == classLayout.GetPropertyLayoutByIndex (ref propertyLayout, (uint) propertyIndex))
                    AddPropertyLayoutToClassLayoutInstance (propertyLayout, propertyLayoutArray);
                }

            return layoutInstance;
            }

        /// <summary>
        /// Rebuilds a ClassLayout from an instance written by <see cref="GetDump"/>.
        /// </summary>
        /// <param name="layoutInstance"></param>
        /// <returns></returns>
        public static ClassLayout BuildFromDump (IECInstance layoutInstance)
            {
            // The rebuilt layout keeps the original indices because elements are added back in
            // array order.
            string          className   = layoutInstance["ClassName"].StringValue;
            ClassLayout     layout      = new ClassLayout ();
            layout.m_className        = className;
            ClassLayout     instance    = layout;
            IECPropertyValue propertyLayoutArray  = layoutInstance.GetPropertyValue ("PropertyLayoutArray");
            // A dump without the array yields an empty layout, and FinishLayout is not called.
            if (null == propertyLayoutArray)
                {
                return layout;
                }

            

            // Parents must come before their children in the array, since adding a struct entry
            // resets its child list; GetDump writes in index order, which meets this.
            foreach (IECStructValue propertyLayoutInstance in (propertyLayoutArray as IECStructArrayValue))
                {
                // The type kind and its qualifier rebuild the descriptor through the two-argument
                // ECTypeDescriptor constructor.
                ValueKind       typeKind    = (ValueKind) (ushort) propertyLayoutInstance["Type.TypeKind"].IntValue;
                int             typeKindQual    = propertyLayoutInstance["Type.TypeKindQualifier"].IntValue;
                ECTypeDescriptor   typeDescriptor  = new ECTypeDescriptor (typeKind, (short) typeKindQual);
                string          accessString    = propertyLayoutInstance["AccessString"].StringValue;
                PropertyLayout   propertyLayout;

                if (ValueKind.Struct != typeDescriptor.GetTypeKind ())
                    {
                    // Both branches build the same layout from the stored offset and null-flag
                    // fields.
                    if (0 < propertyLayoutInstance["ParentStructIndex"].IntValue)
                        {
                        // child of a struct
                        propertyLayout  = new PropertyLayout (accessString,
                                            (uint) propertyLayoutInstance["ParentStructIndex"].IntValue,
                                            typeDescriptor,
                                            (uint) propertyLayoutInstance["Offset"].IntValue,
                                            (uint) propertyLayoutInstance["NullFlagsOffset"].IntValue,
                                            (uint) propertyLayoutInstance["NullFlagsBitMask"].IntValue);
                        }
                    else
                        {
                        // parent/non-struct-prop
                        propertyLayout  = new PropertyLayout (accessString,
                                            (uint) propertyLayoutInstance["ParentStructIndex"].IntValue,
                                            typeDescriptor,
                                            (uint) propertyLayoutInstance["Offset"].IntValue,
                                            (uint) propertyLayoutInstance["NullFlagsOffset"].IntValue,
                                            (uint) propertyLayoutInstance["NullFlagsBitMask"].IntValue);
                        }
                    }
                else
                    {
                    // struct-prop
                    propertyLayout  = new PropertyLayout (accessString,
                                        (uint) propertyLayoutInstance["ParentStructIndex"].IntValue,
                                        typeDescriptor,
                                        0, 0, 0);
                    }

                // Adding the layout again assigns its index, refills the name map and the struct
                // tree, and detects the relationship pointers.
                instance.AddPropertyLayout (accessString, propertyLayout);
                }

            // Recomputes the fixed section size from the restored offsets and clears the checksum.
            instance.FinishLayout ();

            return instance;
            }
        #endregion

        }
    }
