using System.Linq;

using Bentley.Units.Core;
using Bentley.ECObjects.Transformation;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Units;
using Bentley.Geometry.Common;

namespace Bentley.ECExchange.Units
{
    /// <summary>
    /// Source and Target units information for properties, property definition, units definitions, and units definitions.
    /// </summary>
    public class SourceTargetUnits
    {
        /// <summary>
        /// Source units.
        /// </summary>
        private Unit m_sourceUnits = null;

        /// <summary>
        /// Target Units.
        /// </summary>
        private Unit m_targetUnits = null;

        /// <summary>
        /// Property value per unit.
        /// </summary>
        private bool m_sourceUnitsPerValue = false;

        #region Properties

        /// <summary>
        /// Gets or sets the source units.
        /// </summary>
        public Unit SourceUnits
        {
            get { return m_sourceUnits; }
            set { m_sourceUnits = value; }
        }

        /// <summary>
        /// Gets or sets the target units.
        /// </summary>
        public Unit TargetUnits
        {
            get { return m_targetUnits; }
            set { m_targetUnits = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether source units is per value.
        /// </summary>
        public bool SourceUnitsPerValue
        {
            get { return m_sourceUnitsPerValue; }
            set { m_sourceUnitsPerValue = value; }
        }

        /// <summary>
        /// Returns true if the source units differ from the target units.
        /// </summary>
        public bool NeedsConversion
        {
            get
            {
                // Either unit null means there is nothing to convert.
                if ((m_sourceUnits == null) || (m_targetUnits == null))
                    return false;

                // Comparison is by unit name only, so two unit objects with the same name never
                // count as needing conversion.
                if (m_sourceUnits.Name == m_targetUnits.Name)
                    return false;

                if (m_sourceUnits.Name != m_targetUnits.Name)
                    return true;

                return false;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Converts from source units to target units.
        /// </summary>
        /// <param name="value">Value in source units.</param>
        public double ConvertToTarget(double value)
        {
            // Callers check NeedsConversion first; with either unit null the call dereferences a
            // null unit.
            return m_targetUnits.ConvertFrom(value, m_sourceUnits);
        }

        /// <summary>
        /// Converts from source units to target units.
        /// </summary>
        public IGeometry ConvertToTarget(IGeometry value)
        {
            // Geometry conversion uses the same source/target pair as the scalar overload, so both
            // units must be set.
            return m_targetUnits.ConvertFrom(value, m_sourceUnits);
        }

        #endregion
    }
}
