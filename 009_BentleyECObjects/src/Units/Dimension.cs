namespace Bentley.ECObjects.Units
    {
    using System;
    using System.Collections.Generic;

    using Bentley.Exceptions;

    /// <summary>
    /// Represents a dimension such as length, force, or voltage.
    /// </summary>
    public class Dimension
        {
        /// <summary>
        /// Name must be non-empty. Verify enforces this in the constructor.
        /// </summary>
        private string m_dimensionName;
        private string m_label;
        private string m_shortLabel;
        /// <summary>
        /// The custom labels stay null until SetCustomLabel or SetCustomShortLabel is called. They
        /// take priority over the construction labels.
        /// </summary>
        private string m_customLabel;
        private string m_customShortLabel;
        private string m_dimensionalDescription;
        private string m_dimensionalDerivation;
        private bool m_isPlaceholderDimension;

        /// <summary>
        /// Constructor for Dimensions
        /// </summary>
        /// <param name="dimensionName"></param>
        /// <param name="label"></param>
        /// <param name="shortLabel"></param>
        /// <param name="dimensionalDescription"></param>
        /// <param name="dimensionalDerivation"></param>
        public Dimension(string dimensionName, string label, string shortLabel, string dimensionalDescription, string dimensionalDerivation)
            : this(dimensionName, label, shortLabel, dimensionalDescription, dimensionalDerivation, false)
            {
            }
        
        /// <summary>
        /// Filled only through Register. The list is returned directly by Units.
        /// </summary>
        private IList<Unit> m_ilistUnit = new List<Unit>();

        /// <summary>
        /// Constructor for Dimensions
        /// </summary>
        /// <param name="dimensionName"></param>
        /// <param name="label"></param>
        /// <param name="shortLabel"></param>
        /// <param name="dimensionalDescription"></param>
        /// <param name="dimensionalDerivation"></param>
        /// <param name="isPlaceholderDimension">If this is true than this dimension is the placeholder for the whole
        /// project/dataset being in placeholder mode.  This is necessary as a way to transfer dimension name and type
        /// information that may not exist on the clients machine.</param>
        public Dimension (string dimensionName, string label, string shortLabel, string dimensionalDescription, string dimensionalDerivation, bool isPlaceholderDimension)
            {
            m_dimensionName = dimensionName;
            m_label = label;
            m_shortLabel = shortLabel;
            m_dimensionalDescription = dimensionalDescription;
            m_dimensionalDerivation = dimensionalDerivation;
            m_isPlaceholderDimension = isPlaceholderDimension;

            // Runs after every field is assigned, so the check sees the stored name. An empty or
            // null name throws before the object is usable.
            Verify();
            }

        private void Verify()
            {
            if (String.IsNullOrEmpty(m_dimensionName))
                {
                throw ThrowingPolicy.Apply(new ProgrammerException("Failed to construct dimension because dimension name is null or empty"));
                }
            }

        /// <summary>
        /// The display label to use when displaying this dimension.  If no custom label is specified and no label is specified
        /// at construction then <see cref="Bentley.ECObjects.Units.Dimension.Name" /> is returned.
        /// </summary>
        public string Label
            {
            get
                {
                // The fallback order is custom label, then construction label, then Name. Empty
                // strings count as missing at each step.
                if (!String.IsNullOrEmpty(m_customLabel))
                    return m_customLabel;
                else if (!String.IsNullOrEmpty(m_label))
                    return m_label;
                else
                    return Name;
                }
            }

        /// <summary>
        /// The name of this dimension
        /// </summary>
        public string Name
            {
            get { return m_dimensionName; }
            }

        /// <summary>
        /// The short label to use when displaying this dimension.  This defaults to the value of
        /// <see cref="Bentley.ECObjects.Units.Dimension.Label" />
        /// </summary>
        public string ShortLabel
            {
            get
                {
                // Falls back to Label, which falls back further. For example, with no short labels
                // and a custom label "Len", ShortLabel returns "Len".
                if (!String.IsNullOrEmpty(m_customShortLabel))
                    return m_customShortLabel;
                else if (!String.IsNullOrEmpty(m_shortLabel))
                    return m_shortLabel;
                else
                    return Label;
                }
            }

        /// <summary>
        /// This flag is set to true to indicate whether this is the special placeholder dimension indicating that the whole project/dataset
        /// is in placeholder dimension mode.  This is necessary to transfer newly encountered dimension names and dimension type information since it may not
        /// be common between different clients machines.
        /// </summary>
        public bool IsPlaceholderDimension
            {
            get { return m_isPlaceholderDimension; }
            }

        /// <summary>
        /// Sets the custom display label to use when displaying this dimension
        /// </summary>
        /// <param name="customLabel">the custom display label</param>
        public void SetCustomLabel(string customLabel)
            {
            // Empty strings are rejected as well as null. Clearing a custom label goes through
            // RemoveCustomDisplayLabel instead.
            if (String.IsNullOrEmpty(customLabel))
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("customLabel"));
                }

            m_customLabel = customLabel;
            }

        /// <summary>
        /// Sets the custom short display label to use when displaying this dimension
        /// </summary>
        /// <param name="customShortLabel">the custom short display label</param>
        public void SetCustomShortLabel(string customShortLabel)
            {
            // Same rule as SetCustomLabel: null and empty both throw. Use RemoveCustomShortLabel
            // to clear.
            if (String.IsNullOrEmpty(customShortLabel))
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("customShortLabel"));
                }

            m_customShortLabel = customShortLabel;
            }

        /// <summary>
        /// Removes the custom display label.
        /// </summary> 
        public void RemoveCustomDisplayLabel()
            {
            // After removal, Label falls back to the construction label or Name.
            m_customLabel = null;
            }

        /// <summary>
        /// Removes the custom short display label.
        /// </summary>
        public void RemoveCustomShortLabel()
            {
            m_customShortLabel = null;
            }

        /// <summary>
        /// A description of what the dimension is.  For instance for a lighting dimension (luminous flux)
        /// the dimensional description is 'a fundamental dimension of physics that represents the luminous
        /// power of a light source'.
        /// </summary>
        public string DimensionalDescription
            {
            get
                {
                return m_dimensionalDescription;
                }
            }

        /// <summary>
        /// A string which shows how the dimension is derived from other dimensions listed in the same data source.
        /// An example for a dimension named luminous Flux would be "L^2*P*A" where L is a fundamental dimension for
        /// luminous flux, P is a fundamental dimension for Power, and A is a fundamental dimension for area.
        /// </summary>
        public string DimensionalDerivation
            {
            get
                {
                return m_dimensionalDerivation;
                }
            }

        /// <summary>
        /// A list of the Units with this dimension.
        /// </summary>
        public IList<Unit> Units
            {
            get
                {
                // Returns the live list, not a copy. Changes made through it affect this
                // dimension's registered units.
                return m_ilistUnit;
                }
            }

        /// <summary>
        /// Intended for unit integrity checking, it returns the units which could have a tuple
        /// whose second element is theunitToBeCompatibleWith. An empty array (not null) is returned if the
        /// unitToBeCompatibleWith it not a member of this dimension.  This method is expected to return a list of units that
        /// unitToBeCompatibleWith can convert between.
        /// </summary>
        /// <param name="unitToBeCompatibleWith">unit with which to have compatible units</param>
        /// <returns> The set of units compatible with unitToBeCompatibleWith</returns>
        public IList<Unit> CompatibleUnits (Unit unitToBeCompatibleWith)
            {
            List<Unit> ilistCompatibleUnits = new List<Unit>();
            // A null unit, or a unit whose Dimension is another instance (reference comparison),
            // yields an empty list, never null. The units are tested in registration order.
            if ((unitToBeCompatibleWith != null) && (unitToBeCompatibleWith.Dimension == this))
                {
                foreach (Unit compatibleUnit in Units)
                    {
                    if (unitToBeCompatibleWith.CanConvertBetween(compatibleUnit))
                        {
                        ilistCompatibleUnits.Add(compatibleUnit);
                        }
                    }
                }

            return ilistCompatibleUnits;
            }

        internal void Register (Unit unit)
            {
            // There is no duplicate check. Registering the same unit twice lists it twice.
            Units.Add(unit);
            }
        }
    }
