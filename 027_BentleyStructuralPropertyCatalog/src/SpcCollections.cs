using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Bentley.Structural.PropertyCatalog.Client
{
    /// <summary>
    /// The properties of a section, material, template or convention, by ID. The indexer gives null for an
    /// unknown ID.
    /// </summary>
    public class SpcPropertyDictionary : Dictionary<string, SpcProperty>
    {
        private SpcCatalogManager _catalogManager;

        public SpcPropertyDictionary(SpcCatalogManager catalogManager)
            : base(StringComparer.OrdinalIgnoreCase) // IDs are the catalogue's column names, which its callers spell in either case ("D", "d")
        {
            _catalogManager = catalogManager;
        }

        public SpcCatalogManager CatalogManager
        {
            get { return _catalogManager; }
        }

        public new SpcProperty this[string strID]
        {
            get
            {
                SpcProperty p = null;
                TryGetValue(strID, out p);
                return p;
            }
            set { base[strID] = value; }
        }

        /// <summary>
        /// Adds a copy of p, named and shown as the convention defines it, and returns the copy; the output unit
        /// is the one p has for the given unit system. An ID already present gives the property held.
        /// </summary>
        public SpcProperty AddProperty(SpcLocalConventionDef localConvention, SpcProperty p, SpcUnitSystem unitSystem)
        {
            SpcProperty held = null;
            if (TryGetValue(p.ID, out held))
                return held;

            SpcProperty copy = (SpcProperty)p.Clone();
            if (unitSystem != null)
            {
                copy.UnitSystem = unitSystem;
                copy.OutputUnit = p.GetUnit(unitSystem.ID);
            }
            if (localConvention != null)
                copy.UpdatePropertyInLocalConvention(unitSystem != null ? unitSystem.ID : null, localConvention);
            Add(copy.ID, copy);
            return copy;
        }
    }

    /// <summary>
    /// Insertion points of a section by ID, in LengthUnit.
    /// </summary>
    public class SpcInsertionPointDictionary : Dictionary<string, SpcPoint>
    {
        public string LengthUnit { get; set; }

        public new SpcPoint this[string strID]
        {
            get
            {
                SpcPoint p = null;
                TryGetValue(strID, out p);
                return p;
            }
            set { base[strID] = value; }
        }

        /// <summary>
        /// Moves every point that has coordinates by (dx, dy).
        /// </summary>
        public void ShiftOrigin(double dx, double dy)
        {
            foreach (SpcPoint p in Values)
            {
                if (p.IsEmpty())
                    continue;
                p.X += dx;
                p.Y += dy;
            }
        }
    }

    public class SpcReadOnlyCollection<T> : ReadOnlyCollection<T>
    {
        public SpcReadOnlyCollection(IList<T> list) : base(list)
        {
        }

        public static SpcReadOnlyCollection<T> AsReadOnly(IList<T> list)
        {
            return new SpcReadOnlyCollection<T>(list);
        }
    }

    public class SpcReadOnlyDictionary<TKey, TValue> : ReadOnlyDictionary<TKey, TValue>
    {
        public SpcReadOnlyDictionary(IDictionary<TKey, TValue> dictionary) : base(dictionary)
        {
        }

        public static SpcReadOnlyDictionary<TKey, TValue> AsReadOnly(IDictionary<TKey, TValue> dictionary)
        {
            return new SpcReadOnlyDictionary<TKey, TValue>(dictionary);
        }
    }
}
