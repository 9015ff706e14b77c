/*
 * Builds and holds the byte layout of an EC class's instance data: an ordered list of property
 * layouts, each found by index or by dotted access string, plus a tree that maps each struct's
 * index to its children's indices. Factory walks the class twice. The first pass places struct
 * entries and fixed-size primitives; the second gives each variable-size primitive and each array
 * a 4-byte slot. Each non-struct property gets a null-flag bit, and offsets shift whenever another
 * 32-bit null-flag word is needed. FinishLayout must run after the last property is added: it sets
 * the fixed-section size and clears the cached checksum. GetDump and BuildFromDump turn a layout
 * into an instance of a small embedded schema and back, rebuilding the name map and tree through
 * AddPropertyLayout.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;
using Bentley.ECObjects.XML;

namespace Bentley.ECObjects.Instance
    {
    [DebuggerDisplay("ClassLayout: {m_className}, PropertyLayouts={m_propertyLayouts}")]
    public partial class ClassLayout
        {
        /// <summary>
        /// Holds a backslash followed by the letter n, not a newline character; ToString puts it
        /// after the header and after each property entry, while the logical-structure text uses
        /// real newlines.
        /// </summary>
        const string EOL = "\\n";
        string m_className;
        /// <summary>
        /// Properties in insertion order; a property's position here is its property index, and
        /// when Factory builds the layout index 0 is the root struct entry.
        /// </summary>
        List<PropertyLayout> m_propertyLayouts;
        /// <summary>
        /// Lookup by access string; a repeated access string replaces the earlier entry here while
        /// both stay in the list.
        /// </summary>
        Dictionary<string, PropertyLayout> m_propertyLayoutMap;
        /// <summary>
        /// Maps a struct property's index to its children's indices in insertion order; index 0 is
        /// never listed as a child, so 0 can mean "no child" in the navigation methods.
        /// </summary>
        Dictionary<uint, List<uint>> m_logicalStructureMap;
        /// <summary>
        /// Stays 0 until FinishLayout sets it.
        /// </summary>
        uint m_sizeOfFixedSection;
        bool m_isRelationshipClass;
        /// <summary>
        /// -1 means the pointer property has not been added; CheckForECPointers sets these.
        /// </summary>
        int m_propertyIndexOfSourceECPointer = -1;
        int m_propertyIndexOfTargetECPointer = -1;
        int m_uniqueId;
        /// <summary>
        /// Cache for GetPropertyCountExcludingEmbeddedStructs; -1 means not yet counted.
        /// </summary>
        int m_propertyCountExcludingEmbeddedStructs;
        /// <summary>
        /// 0 means not yet computed; GetChecksum fills it on demand.
        /// </summary>
        uint m_checkSum;
        /// <summary>
        /// Filled from SchemaXml on first use of the Schema property and reused afterwards.
        /// </summary>
        static IECSchema s_layoutSchema = null;
        /// <summary>
        /// Runs right after a layout is appended, so GetPropertyCount() - 1 is the new property's
        /// index; either pointer name also marks the class as a relationship class, which lets
        /// BuildFromDump recover that flag from the names alone.
        /// </summary>
        private void CheckForECPointers(string accessString)
            {
            if (accessString.Equals("Source ECPointer"))
                {
                m_isRelationshipClass = true;
                m_propertyIndexOfSourceECPointer = (int)GetPropertyCount() - 1;
                }
            if (accessString.Equals("Target ECPointer"))
                {
                m_isRelationshipClass = true;
                m_propertyIndexOfTargetECPointer = (int)GetPropertyCount() - 1;
                }
            }

        /// <summary>
        /// Appends one PropertyLayout struct element to the dump array. Struct entries get only
        /// access string, parent index and type; offset and null-flag fields are written only for
        /// non-struct entries, matching BuildFromDump, which gives struct entries zeros. Returns
        /// Success in every case.
        /// </summary>
        static ECOStatus AddPropertyLayoutToClassLayoutInstance(PropertyLayout propertyLayout, IECPropertyValue propertyLayoutArray)
            {
            // Add() appends a new element to the array and returns it, cast here to a struct value
            // to fill in.
            IECStructValue structValue = (propertyLayoutArray as IECArrayValue).Add() as IECStructValue;

            String accessString = propertyLayout.m_accessString;
            structValue["AccessString"].StringValue = accessString;
            UInt32 index = propertyLayout.m_parentStructIndex;
            structValue["ParentStructIndex"].IntValue = (int)index;

            IECStructValue typeDescriptor = structValue["Type"] as IECStructValue;
            ECTypeDescriptor descriptor = propertyLayout.m_typeDescriptor;
            // TypeKind is stored as its 16-bit numeric value; BuildFromDump casts it back through
            // UInt16.
            typeDescriptor["TypeKind"].IntValue = (UInt16)descriptor.GetTypeKind();
            typeDescriptor["TypeKindQualifier"].IntValue = descriptor.GetTypeKindQualifier();

            if (ValueKind.Struct != propertyLayout.m_typeDescriptor.GetTypeKind())
                {
                UInt32 value = propertyLayout.m_offset;
                structValue["Offset"].IntValue = (int)value;

                UInt32 nulloffset = propertyLayout.m_nullflagsOffset;
                structValue["NullFlagsOffset"].IntValue = (int)nulloffset;

                UInt32 nullMask = propertyLayout.m_nullflagsBitmask;
                structValue["NullFlagsBitMask"].IntValue = (int)nullMask;
                }

            return ECOStatus.Success;
            }

        ECOStatus SetClass(string className)
            {
            m_className = className;
            return ECOStatus.Success;
            }

        internal static readonly string ClassLayoutKey = "ClassLayout.ClassLayoutKey";

        /// <summary>
        /// Private: instances come from CreateEmpty, BuildFromClass or BuildFromDump.
        /// </summary>
        ClassLayout()
            {
            m_propertyLayouts = new List<PropertyLayout>();
            m_propertyLayoutMap = new Dictionary<string, PropertyLayout>();
            m_logicalStructureMap = new Dictionary<uint, List<uint>>();
            m_propertyCountExcludingEmbeddedStructs = -1;
            m_uniqueId = GetUniqueIdForLayout();
            }

        private string GetShortDescription()
            {
            return string.Format("ClassLayout for ECClass.GetName()={0}", m_className);
            }

        string LogicalStructureToString()
            {
            return LogicalStructureToString(0, 0);
            }

        /// <summary>
        /// Renders the subtree under parentStructIndex, one line per child: "|--" repeated
        /// indentLevel times, the index, the access string padded to 40 characters and the parent
        /// index, recursing one level deeper into struct children. Example: root 0 with children 1
        /// (a struct) and 3, where 1 holds 2, gives " 1 ...", "|-- 2 ...", " 3 ...". Returns empty
        /// when the index has no tree entry and null when its child list is empty.
        /// </summary>
        string LogicalStructureToString(UInt32 parentStructIndex, uint indentLevel)
            {
            String str = null;
            PropertyLayout propertyLayout = null;

            List<UInt32> childIndices = null;

            if (!m_logicalStructureMap.TryGetValue(parentStructIndex, out childIndices))
                {
                return String.Empty;
                }

            string indent = "|--";
            foreach (UInt32 propertyIndex in childIndices)
                {
                if (0 < indentLevel)
                    {
                    for (uint i = indentLevel; i > 0; --i)
                        {
                        str += indent;
                        }
                    }

                str += string.Format(" {0}", propertyIndex.ToString());

                propertyLayout = null;
                if ((ECOStatus.Success == GetPropertyLayoutByIndex(ref propertyLayout, propertyIndex)) &&
                    null != propertyLayout)
                    {
                    UInt32 parentIndex = propertyLayout.m_parentStructIndex;
                    string accessString = propertyLayout.m_accessString;
                    str += string.Format("{0}   Parent:{1}\n", accessString.PadRight(40), parentIndex);

                    if (ValueKind.Struct == propertyLayout.m_typeDescriptor.GetTypeKind())
                        {
                        str += LogicalStructureToString(propertyIndex, indentLevel + 1);
                        }
                    }
                else
                    {
                    // Reached when the tree holds an index the list does not.
                    str += string.Format("  *** ERROR finding PropertyLayout ***\n");
                    }
                }

            return str;
            }

        public string GetName()
            {
            return GetShortDescription();
            }

        public int GetUniqueId()
            {
            return m_uniqueId;
            }

        /// <summary>
        /// The layout is appended first, so Count - 1 is its own position; that index is stored on
        /// the layout, registered in the tree, and then checked against the ECPointer names. The
        /// map key is the layout's own m_accessString, while the pointer check uses the argument.
        /// </summary>
        public void AddPropertyLayout(string accessString, PropertyLayout propertyLayout)
            {
            m_propertyLayouts.Add(propertyLayout);
            m_propertyLayoutMap[propertyLayout.m_accessString] = propertyLayout;
            propertyLayout.m_propertyIndex = (uint)m_propertyLayouts.Count() - 1;
            AddToLogicalStructureMap(propertyLayout, (uint)m_propertyLayouts.Count() - 1);

            CheckForECPointers(accessString);
            }

        /// <summary>
        /// Adds propertyIndex to its parent's child list, creating that list if missing, and gives
        /// a struct its own empty child list. Index 0 is not added as a child even though its
        /// parent index is also 0, so the root does not list itself. Registering a struct again at
        /// an index already in the map replaces that index's child list.
        /// </summary>
        public void AddToLogicalStructureMap(PropertyLayout propertyLayout, UInt32 propertyIndex)
            {
            List<uint> values = null;

            // the root struct has itself as parent!
            if (0 != propertyIndex)
                {
                uint parentIndex = propertyLayout.m_parentStructIndex;
                if (!m_logicalStructureMap.TryGetValue(parentIndex, out values))
                    {
                    values = new List<UInt32>();
                    m_logicalStructureMap[parentIndex] = values;
                    }
                values.Add(propertyIndex);
                }

            if (ValueKind.Struct == propertyLayout.m_typeDescriptor.GetTypeKind())
                {
                m_logicalStructureMap[propertyIndex] = new List<UInt32>();
                }
            }

        /// <summary>
        /// Returns 0 both when parentIndex is not a struct in the tree and when it has no children;
        /// since 0 is never a child, callers can read 0 as "none".
        /// </summary>
        public uint GetFirstChildPropertyIndex(uint parentIndex)
            {
            List<uint> childIndices = null;
            if (!m_logicalStructureMap.TryGetValue(parentIndex, out childIndices))
                {
                return 0;
                }

            if (childIndices.Count() < 1)
                return 0;

            return childIndices[0];
            }

        /// <summary>
        /// Linear scan of the parent's children that returns the element after childIndex. Example:
        /// children [1, 2, 5] give 5 after 2, and 0 after 5 because the loop stops before the last
        /// element; an absent childIndex also gives 0.
        /// </summary>
        public uint GetNextChildPropertyIndex(uint parentIndex, uint childIndex)
            {   // return 0 if nextChildIndex is not found
            List<uint> childIndices = null;
            if (!m_logicalStructureMap.TryGetValue(parentIndex, out childIndices))
                {
                return 0;
                }

            for (int i = 0; i < childIndices.Count() - 1; ++i)
                {
                if (childIndices[i] == childIndex)
                    return childIndices[i + 1];
                }

            return 0;
            }

        /// <summary>
        /// On an out-of-range index the IndexOutOfRange status is returned and accessString is left
        /// as it was.
        /// </summary>
        public ECOStatus GetAccessStringByIndex(ref string accessString, uint propertyIndex)
            {
            ECOStatus retval = ECOStatus.Success;

            PropertyLayout propertyLayout = null;
            retval = GetPropertyLayoutByIndex(ref propertyLayout, propertyIndex);
            if (ECOStatus.Success != retval)
                return retval;

            accessString = propertyLayout.m_accessString;

            return retval;
            }

        /// <summary>
        /// properties receives the tree's own list, not a copy, so changing it changes the layout.
        /// Returns Error when parentIndex has no entry, meaning it is not a struct, and
        /// PropertyNotFound when the struct has no children, though properties is still set.
        /// </summary>
        public ECOStatus GetPropertyIndices(ref List<uint> properties, uint parentIndex)
            {
            List<UInt32> childIndices = null;
            if (!m_logicalStructureMap.TryGetValue(parentIndex, out childIndices))
                {
                return ECOStatus.Error;
                }

            properties = childIndices;

            return (0 < childIndices.Count()) ? ECOStatus.Success : ECOStatus.PropertyNotFound;
            }

        /// <summary>
        /// Factory does the work; the result is finished and has its checksum already computed.
        /// </summary>
        public static ClassLayout BuildFromClass(IECClass ecClass)
            {
            Factory factory = new Factory(ecClass);
            return factory.DoBuildClassLayout();
            }

        /// <summary>
        /// No properties and no finishing; callers add layouts and then call FinishLayout.
        /// </summary>
        public static ClassLayout CreateEmpty(string className)
            {
            ClassLayout classLayout = new ClassLayout();
            classLayout.m_className = className;
            return classLayout;
            }

        public string GetECClassName()
            {
            return m_className;
            }

        /// <summary>
        /// -1 when that pointer property was never added.
        /// </summary>
        public int GetECPointerIndex(ECRelationshipEnd end)
            {
            return (end == ECRelationshipEnd.Source) ? m_propertyIndexOfSourceECPointer : m_propertyIndexOfTargetECPointer;
            }

        /// <summary>
        /// Computed on first call and again after FinishLayout resets it to 0; a checksum that
        /// itself comes out as 0 is recomputed on every call.
        /// </summary>
        public uint GetChecksum()
            {
            if (0 == m_checkSum)
                {
                m_checkSum = ComputeCheckSum();
                }
            return m_checkSum;
            }

        public uint GetPropertyCount()
            {
            return (uint)m_propertyLayouts.Count();
            }

        /// <summary>
        /// Counts non-struct layouts on the first call and keeps the result; later calls return the
        /// kept value.
        /// </summary>
        public uint GetPropertyCountExcludingEmbeddedStructs()
            {
            if (m_propertyCountExcludingEmbeddedStructs != -1)
                return (uint)m_propertyCountExcludingEmbeddedStructs;

            m_propertyCountExcludingEmbeddedStructs = 0;
            for (int i = 0; i < m_propertyLayouts.Count(); ++i)
                {
                if (ValueKind.Struct != m_propertyLayouts[i].m_typeDescriptor.GetTypeKind())
                    m_propertyCountExcludingEmbeddedStructs++;
                }

            return (uint)m_propertyCountExcludingEmbeddedStructs;
            }

        /// <summary>
        /// Null or empty access strings are rejected, so the root entry, whose access string is
        /// empty when built by Factory, cannot be fetched by name; propertyLayout changes only on
        /// Success.
        /// </summary>
        public ECOStatus GetPropertyLayout(ref PropertyLayout propertyLayout, string accessString)
            {
            PropertyLayout propertyLayoutFound = null;

            if (string.IsNullOrEmpty(accessString))
                {
                return ECOStatus.InvalidPropertyAccessString;
                }

            if (!m_propertyLayoutMap.TryGetValue(accessString, out propertyLayoutFound))
                {
                return ECOStatus.PropertyNotFound;
                }

            propertyLayout = propertyLayoutFound;
            return ECOStatus.Success;
            }

        /// <summary>
        /// Finds the layout by name, then its position by reference comparison in the list. Any
        /// lookup failure is returned with propertyIndex untouched; Factory.GetParentStructIndex
        /// relies on that to fall back to 0.
        /// </summary>
        public ECOStatus GetPropertyIndex(ref uint propertyIndex, string accessString)
            {
            PropertyLayout propertyLayout = null;

            ECOStatus ecStatus = GetPropertyLayout(ref propertyLayout, accessString);
            if (ECOStatus.Success != ecStatus)
                {
                return ecStatus;
                }

            for (int index = 0; index < m_propertyLayouts.Count(); index++)
                {
                PropertyLayout propertyLayoutFromArray = m_propertyLayouts[index];
                if (propertyLayout == propertyLayoutFromArray)
                    {
                    propertyIndex = (uint)index;
                    return ECOStatus.Success;
                    }
                }

            return ECOStatus.Success;
            }

        /// <summary>
        /// IndexOf gives -1 for a layout not in the list, which the cast turns into uint.MaxValue.
        /// </summary>
        public uint GetPropertyIndex(PropertyLayout propertyLayout)
            {
            if (null == propertyLayout)
                new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "propertyLayout");

            return (uint)m_propertyLayouts.IndexOf(propertyLayout);
            }

        public ECOStatus GetPropertyLayoutByIndex(ref PropertyLayout propertyLayout, uint propertyIndex)
            {
            if (propertyIndex >= m_propertyLayouts.Count())
                return ECOStatus.IndexOutOfRange;

            propertyLayout = m_propertyLayouts[(int)propertyIndex];

            return ECOStatus.Success;
            }

        /// <summary>
        /// Read-only is bit 0x02 of the modifier flags, the bit Factory sets for read-only
        /// properties; an out-of-range index counts as read-only.
        /// </summary>
        public bool IsPropertyReadOnly(uint propertyIndex)
            {
            if (propertyIndex >= m_propertyLayouts.Count())
                return true;

            return 0 != ((m_propertyLayouts[(int)propertyIndex].m_modifierFlags >> 0x01) & 0x01);
            }

        /// <summary>
        /// Returns false for an out-of-range index, otherwise whatever SetReadOnlyMask reports.
        /// </summary>
        public bool SetPropertyReadOnly(uint propertyIndex, bool readOnly)
            {
            if (propertyIndex >= m_propertyLayouts.Count())
                return false;

            return m_propertyLayouts[(int)propertyIndex].SetReadOnlyMask(readOnly);
            }

        /// <summary>
        /// Adds a layout with caller-supplied offsets, bypassing Factory's offset and null-flag
        /// bookkeeping; FinishLayout must follow the last addition.
        /// </summary>
        public void AddPropertyDirect(string accessString, uint parentStructIndex, ECTypeDescriptor typeDescriptor, uint offset, uint nullflagsOffset, uint nullflagsBitmask)
            {
            PropertyLayout propertyLayout = new PropertyLayout(accessString, parentStructIndex, typeDescriptor, offset, nullflagsOffset, nullflagsBitmask);

            AddPropertyLayout(accessString, propertyLayout);
            }

        /// <summary>
        /// The fixed section ends after the last non-struct property in list order, since struct
        /// entries take no bytes: its offset plus GetSizeInFixedSection, with 4 more bytes when bit
        /// 0x0001 of its m_typeFlags is clear. Example: a root plus one property at offset 4 whose
        /// fixed size is 4 ends at 8, or at 12 with the extra 4. A layout with only struct entries,
        /// or none, has size 0.
        /// </summary>
        public ECOStatus FinishLayout()
            {
            PropertyLayout lastNonStructPropertyLayout = null;
            int iEndsWithStructPropertyLayouts;
            for (iEndsWithStructPropertyLayouts = m_propertyLayouts.Count() - 1; iEndsWithStructPropertyLayouts >= 0; iEndsWithStructPropertyLayouts--)
                {
                if (ValueKind.Struct != m_propertyLayouts[iEndsWithStructPropertyLayouts].m_typeDescriptor.GetTypeKind())
                    {
                    lastNonStructPropertyLayout = m_propertyLayouts[iEndsWithStructPropertyLayouts];
                    break;
                    }
                }

            if (null == lastNonStructPropertyLayout)
                {
                m_sizeOfFixedSection = 0;
                }
            else
                {
                UInt32 offset = lastNonStructPropertyLayout.m_offset;
                uint sizeOfFixedSection = lastNonStructPropertyLayout.GetSizeInFixedSection() + offset;

                if (0 == (lastNonStructPropertyLayout.m_typeFlags & 0x0001))
                    sizeOfFixedSection += 4;

                m_sizeOfFixedSection = sizeOfFixedSection;
                }

            this.m_checkSum = 0; // force re-computation when called
            return ECOStatus.Success;
            }


        public uint GetSizeOfFixedSection()
            {
            return m_sizeOfFixedSection;
            }

        /// <summary>
        /// Factory accepts fixed-size additions only in the first state; the first variable-size
        /// addition moves it to the second, and nothing moves it back.
        /// </summary>
        private enum State
            {
            AcceptingFixedSizeProperties,
            AcceptingVariableSizeProperties,
            Closed,
            }

        /// <summary>
        /// The same instance is always compatible; otherwise the class names must match by ordinal
        /// comparison, and both checksums are computed afresh rather than read from the cache.
        /// </summary>
        public bool IsCompatible(ClassLayout layout)
            {
            if (this == layout)
                {
                return true;
                }

            string compStr = layout.m_className;
            if (!string.Equals(m_className, compStr, StringComparison.Ordinal))
                {
                return false;
                }

            return this.ComputeCheckSum() == layout.ComputeCheckSum();
            }

        /// <summary>
        /// One entry per property, prefixed by its index left-aligned in 4 columns, followed by the
        /// logical tree starting at the root.
        /// </summary>
        public override string ToString()
            {
            string tmpStr = GetShortDescription() + EOL;
            uint uiQQQQQ = 0;
            foreach (PropertyLayout propertyLayout in m_propertyLayouts)
                {
                tmpStr += string.Format("{0,-4:g}", uiQQQQQ);
                tmpStr += propertyLayout.ToString();
                tmpStr += EOL;
                ++uiQQQQQ;
                }

            String logicalStructureString = LogicalStructureToString(0u, 0u);
            tmpStr += string.Format("Logical Structure:\n{0}", logicalStructureString);

            return tmpStr;
            }

        /// <summary>
        /// Embedded ECXML schema for the dump format: a ClassLayout with a name, an index and an
        /// array of PropertyLayout structs, each holding access string, parent index, a
        /// TypeDescriptor struct, and the offset and null-flag fields.
        /// </summary>
        public static string SchemaXml
            {
            get
                {
                return @"<?xml version=""1.0"" encoding=""UTF-8""?><ECSchema schemaName=""ECXDLayoutSchema"" nameSpacePrefix=""ecxdata"" version=""1.0"" xmlns=""http://www.bentley.com/schemas/Bentley.ECXML.2.0"">" +
                       @"    <ECClass typeName=""SchemaLayout"" isDomainClass=""True"">" +
                       @"        <ECProperty propertyName=""SchemaIndex""   typeName=""int"" />" +
                       @"        <ECProperty propertyName=""SchemaName""    typeName=""string"" />" +
                       @"    </ECClass>" +
                       @"    <ECClass typeName=""ClassLayout"" isDomainClass=""True"">" +
                       @"        <ECProperty propertyName=""ClassIndex""                typeName=""int"" />" +
                       @"        <ECProperty propertyName=""ClassName""                 typeName=""string"" />" +
                       @"        <ECArrayProperty propertyName=""PropertyLayoutArray""  typeName=""PropertyLayout"" />" +
                       @"    </ECClass>" +
                       @"    <ECClass typeName=""TypeDescriptor"" isDomainClass=""False"" isStruct=""True"">" +
                       @"        <ECProperty propertyName=""TypeKind""      typeName=""int"" />" +
                       @"        <ECProperty propertyName=""TypeKindQualifier"" typeName=""int"" />" +
                       @"    </ECClass>" +
                       @"    <ECClass typeName=""PropertyLayout"" isDomainClass=""True"" isStruct=""True"">" +
                       @"        <ECProperty propertyName=""AccessString""      typeName=""string"" />" +
                       @"        <ECProperty propertyName=""ParentStructIndex"" typeName=""int"" />" +
                       @"        <ECStructProperty propertyName=""Type""        typeName=""TypeDescriptor"" />" +
                       @"        <ECProperty propertyName=""Offset""            typeName=""int"" />" +
                       @"        <ECProperty propertyName=""NullFlagsOffset""   typeName=""int"" />" +
                       @"        <ECProperty propertyName=""NullFlagsBitMask""  typeName=""int"" />" +
                       @"    </ECClass>" +
                       @"</ECSchema>";
                }
            }

        /// <summary>
        /// Parsed from SchemaXml on first access and then served from s_layoutSchema.
        /// </summary>
        public static IECSchema Schema
            {
            get
                {
                if (null == s_layoutSchema)
                    {
                    s_layoutSchema = new ECSchemaXmlStringReader(SchemaXml).Deserialize();
                    }

                return s_layoutSchema;
                }
            }

        /// <summary>
        /// Snapshot of a layout as an instance of Schema's ClassLayout class, with one array
        /// element per property in index order so BuildFromDump restores the same indices.
        /// ClassIndex is always written as 0, and only the fields in the schema are recorded.
        /// </summary>
        public static IECInstance GetDump(ClassLayout classLayout)
            {
            IECClass classLayoutClass = ClassLayout.Schema["ClassLayout"];
            IECInstance layoutInstance = new StandaloneECDInstance(classLayoutClass);

            String className = classLayout.m_className;
            layoutInstance["ClassName"].StringValue = className;
            layoutInstance["ClassIndex"].IntValue = 0;

            uint propertyCount = classLayout.GetPropertyCount();
            IECPropertyValue propertyLayoutArray = layoutInstance.FindPropertyValue("PropertyLayoutArray", true, true, true);

            PropertyLayout propertyLayout = null;
            for (uint iPropertyIndex = 0; iPropertyIndex < propertyCount; iPropertyIndex++)
                {
                propertyLayout = null;
                if (ECOStatus.Success == classLayout.GetPropertyLayoutByIndex(ref propertyLayout, iPropertyIndex))
                    AddPropertyLayoutToClassLayoutInstance(propertyLayout, propertyLayoutArray);
                }

            return layoutInstance;
            }

        /// <summary>
        /// Rebuilds a layout from GetDump output. Entries are added in array order through
        /// AddPropertyLayout, which reassigns indices and rebuilds the name map, the tree and the
        /// ECPointer indices; FinishLayout then sets the fixed-section size. Without a
        /// PropertyLayoutArray value, the layout comes back holding only its name, and FinishLayout
        /// is not called.
        /// </summary>
        public static ClassLayout BuildFromDump(IECInstance layoutInstance)
            {
            String className = layoutInstance["ClassName"].StringValue;
            ClassLayout classLayout = new ClassLayout();
            classLayout.m_className = className;

            IECPropertyValue propertyLayoutArray = layoutInstance.GetPropertyValue("PropertyLayoutArray");
            if (null == propertyLayoutArray)
                {
                return classLayout;
                }

            foreach (IECStructValue structValue in (IECStructArrayValue)propertyLayoutArray)
                {
                // TypeKind is read as int, narrowed to 16 bits, then cast to ValueKind, reversing
                // the write in AddPropertyLayoutToClassLayoutInstance.
                ValueKind kind = (ValueKind)(UInt16)structValue["Type.TypeKind"].IntValue;
                int qualifier = structValue["Type.TypeKindQualifier"].IntValue;
                ECTypeDescriptor typeDescriptor = new ECTypeDescriptor(kind, (Int16)qualifier);

                String accessString = structValue["AccessString"].StringValue;

                PropertyLayout propertyLayout = null;
                // Non-struct entries take their offset, null-flag offset and bitmask straight from
                // the dump.
                if (ValueKind.Struct != typeDescriptor.GetTypeKind())
                    {
                    if (structValue["ParentStructIndex"].IntValue <= 0)
                        {
                        propertyLayout = new PropertyLayout(accessString,
                                                            (uint)structValue["ParentStructIndex"].IntValue,
                                                            typeDescriptor,
                                                            (uint)structValue["Offset"].IntValue,
                                                            (uint)structValue["NullFlagsOffset"].IntValue,
                                                            (uint)structValue["NullFlagsBitMask"].IntValue);
                        }
                    else
                        {
                        propertyLayout = new PropertyLayout(accessString, (uint)structValue["ParentStructIndex"].IntValue, typeDescriptor,
                                                            (uint)structValue["Offset"].IntValue,
                                                            (uint)structValue["NullFlagsOffset"].IntValue,
                                                            (uint)structValue["NullFlagsBitMask"].IntValue);
                        }
                    }
                else
                    {
                    // Struct entries take no bytes and the dump stores no offsets for them, so all
                    // three fields are zero.
                    propertyLayout = new PropertyLayout(accessString, (uint)structValue["ParentStructIndex"].IntValue, typeDescriptor, 0, 0, 0);
                    }
                classLayout.AddPropertyLayout(accessString, propertyLayout);
                }

            classLayout.FinishLayout();

            return classLayout;
            }

        /// <summary>
        /// Builds one ClassLayout step by step. m_offset is the next free byte of the fixed
        /// section, m_nullflagsOffset the offset of the 32-bit null-flag word being filled, and
        /// m_nonStructPropertyCount the number of non-struct properties that already hold a
        /// null-flag bit.
        /// </summary>
        private class Factory
            {
            internal State m_state;
            internal IECClass m_ecClass;
            internal UInt32 m_offset;
            internal UInt32 m_nullflagsOffset;
            internal UInt32 m_nonStructPropertyCount;
            internal ClassLayout m_underConstruction;

            /// <summary>
            /// The parent is the access string before the last dot, looked up among the layouts
            /// added so far, so a struct must be added before its members. Example: "A.B.C" looks
            /// up "A.B". With no dot, or when the prefix is not found, the parent is 0, the root.
            /// </summary>
            internal uint GetParentStructIndex(string accessString)
                {
                uint parentStructIndex = 0;

                int index = accessString.LastIndexOf('.');

                if (index >= 0)
                    {
                    String parentAccessString = accessString.Substring(0, index);

                    m_underConstruction.GetPropertyIndex(ref parentStructIndex, parentAccessString);
                    }

                return parentStructIndex;
                }

            /// <summary>
            /// Central placement step: each non-struct property takes the next null-flag bit and
            /// the current m_offset, then m_offset advances by size and the non-struct count by
            /// one.
            /// </summary>
            internal void AddProperty(string accessString, IECProperty ecProperty, ECTypeDescriptor propertyDescriptor,
                                      uint size, UInt32 modifierFlags, UInt32 modifierData)
                {
                UInt32 nonStructPropertyIndex = m_nonStructPropertyCount; // 'before' this property
                // The bit is the count modulo 32. Example: the sixth non-struct property has count
                // 5, mask 5 and bitmask 0x20.
                UInt32 mask = (nonStructPropertyIndex & 0x1F);
                UInt32 nullflagsBitmask = (UInt32)1 << (int)mask;

                // Every 32 properties a new null-flag word is needed. At count 32 the mask wraps
                // to 0, so the next word sits 4 bytes further on. Because null-flag words come
                // before the data, every non-struct property already placed moves up 4 bytes. The
                // first property, at count 0, skips this because its word is already reserved by
                // the initial offset of 4.
                if ((0 == mask) && (0 != nonStructPropertyIndex))
                    {
                    m_nullflagsOffset += 4;
                    m_offset += 4;

                    // For all but the fixed size section descriptor...
                    for (uint iPropertyIndex = 0; iPropertyIndex < m_underConstruction.GetPropertyCount(); iPropertyIndex++)
                        {
                        // ...if its not a embedded struct...
                        if (ValueKind.Struct != m_underConstruction.m_propertyLayouts[(int)iPropertyIndex].m_typeDescriptor.GetTypeKind())
                            {
                            //... add 4 bytes for this nullflag DWORD
                            m_underConstruction.m_propertyLayouts[(int)iPropertyIndex].m_offset += 4;
                            }
                        }
                    }

                uint parentStructIndex = GetParentStructIndex(accessString);

                // ecProperty is null for the ECPointer slots, which skips this check; for
                // primitives and primitive arrays that carry a calculated property specification,
                // flag 0x04 is set.
                if ((null != ecProperty) &&
                    ((ValueKind.Primitive == propertyDescriptor.GetTypeKind()) ||
                     (propertyDescriptor.IsPrimitiveArray())))
                    {
                    // Note: only primitive (and primitive arrays) can be calculated,
                    if (EncapsulatedECCustomAttribute<IECProperty, CalculatedECPropertySpecification>.ExistsOn(ecProperty))
                        modifierFlags |= 0x04;
                    }

                // The layout takes the current offset and null-flag word before m_offset advances
                // past it.
                PropertyLayout layout = new PropertyLayout(accessString, parentStructIndex, propertyDescriptor,
                                                                  m_offset, m_nullflagsOffset, nullflagsBitmask,
                                                                  modifierFlags, modifierData);

                m_underConstruction.AddPropertyLayout(accessString, layout);
                m_offset += size;
                m_nonStructPropertyCount++;
                }

            /// <summary>
            /// Overload with no modifier flags and zero modifier data.
            /// </summary>
            internal void AddProperty(string accessString, IECProperty ecProperty, ECTypeDescriptor propertyDescriptor, uint size)
                {
                UInt32 modifierFlags = 0; // UnInitialized
                UInt32 modifierData = 0;
                AddProperty(accessString, ecProperty, propertyDescriptor, size, modifierFlags, modifierData);
                }

            /// <summary>
            /// Adds a zero-size struct entry only while fixed-size properties are accepted and only
            /// for a struct descriptor; otherwise the call does nothing. The entry takes no
            /// null-flag bit and leaves m_offset alone.
            /// </summary>
            internal void AddStructProperty(string accessString, ECTypeDescriptor propertyDescriptor)
                {
                if ((State.AcceptingFixedSizeProperties == m_state) &&
                    (ValueKind.Struct == propertyDescriptor.GetTypeKind()))
                    {
                    uint parentStructIndex = GetParentStructIndex(accessString);

                    PropertyLayout propertyLayout = new PropertyLayout(accessString, parentStructIndex, propertyDescriptor,
                                                                                       0, 0, 0, 0, 0);

                    m_underConstruction.AddPropertyLayout(accessString, propertyLayout);
                    }
                }

            /// <summary>
            /// Stores a primitive inline, sized in bytes by its primitive type; a type not listed
            /// gets size 0. The call does nothing after the switch to variable-size properties or
            /// for a non-primitive descriptor. Read-only adds flag 0x02.
            /// </summary>
            internal void AddFixedSizeProperty(string accessString, IECProperty ecProperty, ECTypeDescriptor propertyDescriptor, bool isReadOnly)
                {
                if ((State.AcceptingFixedSizeProperties == m_state) &&
                    (ValueKind.Primitive == propertyDescriptor.GetTypeKind()))
                    {
                    uint size;
                    switch ((PrimitiveType)propertyDescriptor.GetPrimitiveType())
                        {
                        case PrimitiveType.Boolean:
                            size = 1;
                            break;
                        case PrimitiveType.Double:
                            size = 8;
                            break;
                        case PrimitiveType.Integer:
                            size = 4;
                            break;
                        case PrimitiveType.DateTime_U:
                            size = 8;
                            break;
                        case PrimitiveType.Long:
                            size = 8;
                            break;
                        case PrimitiveType.Point2d_U:
                            size = 16;
                            break;
                        case PrimitiveType.Point3d_U:
                            size = 24;
                            break;
                        default:
                            size = 0;
                            break;
                        }

                    UInt32 modifierFlags = 0;
                    if ((isReadOnly))
                        modifierFlags |= 0x00000002;

                    AddProperty(accessString, ecProperty, propertyDescriptor, size, modifierFlags, 0);
                    }
                }

            /// <summary>
            /// Stores a fixed-count array inline: its size comes from the element count and type,
            /// flag 0x01 marks an array with a count, and the count is passed as modifier data.
            /// </summary>
            internal void AddFixedSizeArrayProperty(string accessString, IECProperty ecProperty, ECTypeDescriptor propertyDescriptor, uint arrayCount, bool isReadOnly)
                {
                if (State.AcceptingFixedSizeProperties == m_state)
                    {
                    uint size = IECValue.GetPrimitiveArraySize(arrayCount, propertyDescriptor.GetPrimitiveType());

                    UInt32 modifierFlags = 0x01;
                    if ((isReadOnly))
                        modifierFlags |= 0x00000002;

                    AddProperty(accessString, ecProperty, propertyDescriptor, size, modifierFlags, arrayCount);
                    }
                }

            /// <summary>
            /// A variable-size value takes only a 4-byte slot in the fixed section. The first call
            /// switches the state for good, so later fixed-size additions are dropped without
            /// notice.
            /// </summary>
            internal void AddVariableSizeProperty(string accessString, IECProperty ecProperty, ECTypeDescriptor propertyDescriptor, bool isReadOnly)
                {
                if (State.AcceptingFixedSizeProperties == m_state)
                    m_state = State.AcceptingVariableSizeProperties;

                if (State.AcceptingVariableSizeProperties == m_state)
                    {
                    UInt32 modifierFlags = 0x00;
                    if ((isReadOnly))
                        modifierFlags |= 0x00000002;

                    AddProperty(accessString, ecProperty, propertyDescriptor, 4, modifierFlags, 0);
                    }
                }

            /// <summary>
            /// Also a 4-byte slot, with flag 0x01 and the array count passed as modifier data.
            /// </summary>
            internal void AddVariableSizeArrayPropertyWithFixedCount(string accessString, IECProperty ecProperty, ECTypeDescriptor typeDescriptor, uint arrayCount, bool isReadOnly)
                {
                if (State.AcceptingFixedSizeProperties == m_state)
                    m_state = State.AcceptingVariableSizeProperties;

                if (State.AcceptingVariableSizeProperties == m_state)
                    {
                    UInt32 modifierFlags = 0x01;
                    if ((isReadOnly))
                        modifierFlags |= 0x00000002;

                    AddProperty(accessString, ecProperty, typeDescriptor, 4, modifierFlags, arrayCount);
                    }
                }

            /// <summary>
            /// Walks the class's properties under nameRoot (null at the top level), building dotted
            /// access strings. It runs once with addFixedSize true and once with false. The first
            /// pass adds a struct entry for each struct level (the top-level root has an empty
            /// access string) plus fixed-size primitives. The second pass adds primitives that need
            /// a memory pointer and every array, so all fixed data comes before the variable slots.
            /// </summary>
            internal void AddProperties(IECClass ecClass, String nameRoot, bool addFixedSize)
                {
                if (addFixedSize)
                    {
                    string newAccessString = (null == nameRoot) ? String.Empty : nameRoot;
                    // The struct entry is added before its members so GetParentStructIndex can
                    // resolve them to it.
                    AddStructProperty(newAccessString, new ECTypeDescriptor(ValueKind.Struct, 0, 0));
                    }

                foreach (IECProperty ecProperty in ecClass)
                    {
                    String accessString;
                    if (null != nameRoot)
                        accessString = string.Format("{0}.{1}", nameRoot, ecProperty.Name);
                    else
                        accessString = ecProperty.Name;

                    if (ecProperty.Type is IECPrimitiveType)
                        {
                        PrimitiveType type = (ecProperty.Type as IECPrimitiveType).PrimitiveType;

                        bool isFixedSize = !ECValue.NeedsMemoryPointer(type);
                        if (addFixedSize)
                            {
                            if (isFixedSize)
                                {
                                AddFixedSizeProperty(accessString, ecProperty, ECTypeDescriptor.CreatePrimitiveTypeDescriptor(type), ecProperty.IsReadOnly);
                                }
                            }
                        else
                            {
                            if (!isFixedSize)
                                {
                                AddVariableSizeProperty(accessString, ecProperty, ECTypeDescriptor.CreatePrimitiveTypeDescriptor(type), ecProperty.IsReadOnly);
                                }
                            }
                        }
                    else if (ECTypeHelper.IsStruct(ecProperty.Type))
                        {
                        IECClass structClass = ecProperty.Type as IECClass;

                        // A struct class that Is the containing class is logged and skipped
                        // instead of recursed into.
                        if (structClass.Is(ecClass))
                            ECObjects.Logger.error("Recursive class definitions not supported, error with property \"" + accessString + "\"");
                        else
                            {
                            AddProperties(structClass, accessString, addFixedSize);
                            }
                        }
                    else
                        {
                        // A type that is neither primitive, struct nor array is skipped.
                        IECArrayType ecArrayType = ecProperty.Type as IECArrayType;
                        if (null == ecArrayType)
                            continue;

                        IECType type = ecArrayType.ElementType;
                        ArrayKind arrayKind = ECTypeHelper.IsStruct(type) ? ArrayKind.Struct : ArrayKind.Primitive;

                        // Arrays are placed only in the second pass, with a primitive-array or
                        // struct-array descriptor chosen by element type.
                        if (arrayKind == ArrayKind.Primitive)
                            {
                            PrimitiveType primitiveType = (type as IECPrimitiveType).PrimitiveType;
                            if (!addFixedSize)
                                {
                                AddVariableSizeProperty(accessString, ecProperty, ECTypeDescriptor.CreatePrimitiveArrayTypeDescriptor(primitiveType), ecProperty.IsReadOnly);
                                }
                            }
                        else if (ArrayKind.Struct == arrayKind)
                            {
                            if (!addFixedSize)
                                {
                                AddVariableSizeProperty(accessString, ecProperty, ECTypeDescriptor.CreateStructArrayTypeDescriptor(), ecProperty.IsReadOnly);
                                }
                            }
                        }
                    }
                }

            internal Factory(IECClass ecClass)
                {
                m_state = State.AcceptingFixedSizeProperties;
                m_ecClass = ecClass;
                // Bytes 0 to 3 hold the first null-flag word, so data starts at offset 4.
                m_offset = 4; // initial offset
                m_underConstruction = ClassLayout.CreateEmpty(ecClass.Name);
                }

            /// <summary>
            /// Order matters here. The fixed pass runs first, then the variable pass, then, for
            /// relationship classes, the two ECPointer slots; these become the last properties, and
            /// CheckForECPointers records their indices. FinishLayout must come before the checksum
            /// because it resets the checksum to 0.
            /// </summary>
            internal ClassLayout DoBuildClassLayout()
                {
                m_underConstruction.m_isRelationshipClass = (null != m_ecClass as IECRelationshipClass) ? true : false;
                AddProperties(m_ecClass, null, true);
                AddProperties(m_ecClass, null, false);

                if (m_underConstruction.m_isRelationshipClass)
                    {
                    // A Binary primitive with no ECProperty behind it, so AddProperty skips the
                    // calculated-specification check.
                    ECTypeDescriptor typeDescriptorForSrcECPointers = new ECTypeDescriptor(ValueKind.Primitive, 0, PrimitiveType.Binary);
                    AddVariableSizeProperty("Source ECPointer", null, typeDescriptorForSrcECPointers, false);

                    ECTypeDescriptor typeDescriptorForTgtECPointers = new ECTypeDescriptor(ValueKind.Primitive, 0, PrimitiveType.Binary);
                    AddVariableSizeProperty("Target ECPointer", null, typeDescriptorForTgtECPointers, false);
                    }

                m_underConstruction.FinishLayout();

                m_underConstruction.m_checkSum = m_underConstruction.ComputeCheckSum();

                ClassLayout retVal = m_underConstruction;

                return retVal;
                }
            }
        }
    }
