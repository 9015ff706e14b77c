/*
 * DgnECUnit names a unit either by EC unit name or by working unit. It can be built from a string,
 * from a working unit, or by copying from a native unit. DgnECUnitsPreferences reports emptiness
 * and count straight from a native preferences object. ItemTypeLibraryComponent is an abstract
 * base that keeps a library reference with an id and a guid, leaving the names to subclasses.
 */
using System;

namespace Bentley.DgnPlatformNET
    {
    public class DgnECUnit
        {
        private string      m_ecunitName;
        private WorkingUnit m_workingUnit = WorkingUnit.Unspecified;

        public DgnECUnit(string ecunitName)
            {
            m_ecunitName = ecunitName;
            m_workingUnit = WorkingUnit.Unspecified;
            }

        public DgnECUnit(WorkingUnit workingUnit)
            {
            m_workingUnit = workingUnit;
            }

        public DgnECUnit()
            {
            }

        /// <summary>
        /// The name is copied only when the native unit reports itself as an EC unit; the working
        /// unit is copied in every case, so both can end up set.
        /// </summary>
        internal unsafe DgnECUnit(Bentley.DgnPlatform.DgnECUnit* native)
            {
            if (native->IsECUnit())
                m_ecunitName = new string(native->GetECUnitName());
            m_workingUnit = (WorkingUnit)native->GetWorkingUnit();
            }

        /// <summary>
        /// A unit built from an empty string with no working unit reports false here.
        /// </summary>
        public bool IsSpecified
            {
            get { return !string.IsNullOrEmpty(m_ecunitName) || WorkingUnit.Unspecified != m_workingUnit; }
            }

        public bool IsECUnit
            {
            get { return !string.IsNullOrEmpty(m_ecunitName); }
            }

        public bool IsWorkingUnit
            {
            get { return WorkingUnit.Unspecified != m_workingUnit; }
            }

        public string ECUnitName
            {
            // An empty name comes back as null, so callers see only null or a non-empty name.
            get { return !string.IsNullOrEmpty(m_ecunitName) ? m_ecunitName : null; }
            }

        public WorkingUnit WorkingUnit
            {
            get { return m_workingUnit; }
            }
        }

    public class DgnECUnitsPreferences
        {
        private unsafe Bentley.DgnPlatform.DgnECUnitsPreferences* m_native;

        private unsafe DgnECUnitsPreferences(Bentley.DgnPlatform.DgnECUnitsPreferences* native)
            {
            m_native = native;
            }

        public unsafe bool IsEmpty
            {
            get { return m_native->IsEmpty(); }
            }

        public unsafe uint Count
            {
            get { return m_native->GetCount(); }
            }
        }

    public abstract class ItemTypeLibraryComponent
        {
        private ItemTypeLibrary m_library;
        private uint            m_guid;
        private uint            m_id;

        /// <summary>
        /// The id comes before the guid here, and both are stored unchanged.
        /// </summary>
        protected ItemTypeLibraryComponent(ItemTypeLibrary lib, uint id, uint guid)
            {
            m_library = lib;
            m_guid = guid;
            m_id = id;
            }

        public abstract string Name
            {
            get;
            set;
            }

        public abstract string InternalName
            {
            get;
            }

        public uint Guid
            {
            get { return m_guid; }
            }

        public uint Id
            {
            get { return m_id; }
            }

        public ItemTypeLibrary Library
            {
            get { return m_library; }
            }
        }
    }
