/*
 * Describes one physical dimension by its name, long name, description and optional derivation,
 * and holds the units registered against it. Labels are not stored here: they are read from and
 * written to the shared TextManager under the dimension's name as key, with a "_short" suffix for
 * custom short labels. Units enter through Register and are read back three ways: raw through
 * Units, ordered by label through AvailableUnitsSorted, or filtered by convertibility through
 * CompatibleUnits. FromName finds a dimension among those that LibraryUnits.Current offers.
 */
using System;
using System.Collections.Generic;

using Bentley.Exceptions;

namespace Bentley.Units.Core
{
    public class Dimension
    {
        /// <summary>
        /// Name, long name and description must each be non-empty; otherwise an
        /// ArgumentNullException, passed through ThrowingPolicy.Apply, is thrown, even for an empty
        /// string. The derivation is stored as given and may be null or empty.
        /// </summary>
        public Dimension(string dimensionName, string longName, string dimensionalDescription, string dimensionalDerivation)
        {
            if (string.IsNullOrEmpty(dimensionName))
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("dimensionName"));
            }
            if (string.IsNullOrEmpty(longName))
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("longName"));
            }
            if (string.IsNullOrEmpty(dimensionalDescription))
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("dimensionalDescription"));
            }
            m_dimensionName = dimensionName;
            m_longName = longName;
            m_dimensionalDescription = dimensionalDescription;
            m_dimensionalDerivation = dimensionalDerivation;
        }

        /// <summary>
        /// Scans the library's dimensions in order and compares each Name with an ordinal,
        /// case-sensitive match. The first match wins, and null means no match, including when the
        /// argument is null.
        /// </summary>
        public static Dimension FromName(string asNameDimension)
        {
            foreach(Dimension dimension in LibraryUnits.Current.AvailableDimensions())
             {
                if(dimension.Name.Equals(asNameDimension))
                {
                    return dimension;
                }
            }
            return null;
        }

        /// <summary>
        /// Rebuilt on every read: units are keyed by their Label in a SortedList, so the result is
        /// ordered by label under the default string comparer. Two units with the same label make
        /// the getter throw rather than drop one, e.g. two units both labelled "ft". An empty Units
        /// list yields an empty result.
        /// </summary>
        public IList<Unit> AvailableUnitsSorted
        {
            get
            {
                var uniqueLabelToUnitMap = new SortedList<string, Unit>();

                foreach (var unit in Units)
                {
                    if (!uniqueLabelToUnitMap.ContainsKey(unit.Label))
                    {
                        uniqueLabelToUnitMap.Add(unit.Label, unit);
                    }
                    else
                    {
                        throw ThrowingPolicy.Apply(new ArgumentException("The localized unit label '" + unit.Label + "' has already been added."));
                    }
                }

                return uniqueLabelToUnitMap.Values;
            }
        }

        public string Label
        {
            // Nothing is cached; each read asks TextManager for the string stored under LabelKey.
            get { return TextManager.Current[LabelKey]; }
        }

        public string LabelKey
        {
            get { return Name; }
        }

        public string Name
        {
            get { return m_dimensionName; }
        }

        public string ShortLabel
        {
            get { return TextManager.Current.GetShortString(LabelKey); }
        }

        public void SetCustomLabel(string customLabel)
        {
            if (string.IsNullOrEmpty(customLabel))
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("customLabel"));
            }

            TextManager.Current.PutString(LabelKey, customLabel);
        }

        public void SetCustomShortLabel(string customShortLabel)
        {
            if (string.IsNullOrEmpty(customShortLabel))
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("customShortLabel"));
            }

            // Custom short labels live under the key with "_short" appended, e.g. "LENGTH_short"
            // for a dimension named LENGTH. RemoveCustomShortLabel removes the same key.
            TextManager.Current.PutString(LabelKey + "_short", customShortLabel);
        }

        public void RemoveCustomDisplayLabel()
        {
            TextManager.Current.RemoveString(LabelKey);
        }

        public void RemoveCustomShortLabel()
        {
            TextManager.Current.RemoveString(LabelKey + "_short");
        }

        public string LongName
        {
            get { return m_longName; }
        }

        public string DimensionalDescription
        {
            get { return m_dimensionalDescription; }
        }

        public string DimensionalDerivation
        {
            get { return m_dimensionalDerivation; }
        }

        /// <summary>
        /// Returns the same list that Register appends to, not a copy; Register does no duplicate
        /// check.
        /// </summary>
        public IList<Unit> Units
        {
            get { return m_ilistUnit; }
        }

        /// <summary>
        ///     Returns a list of compatible units.
        /// </summary>
        /// <returns>The list of the compatible units. Returns an empty list if there are no compatible units.</returns>
        public IList<Unit> CompatibleUnits(Unit unitToBeCompatibleWith)
        {
            var compatibleUnits = new List<Unit>();

            // A new list is returned on each call. It stays empty when the given unit is null or
            // belongs to another Dimension instance, compared by reference. Otherwise it holds
            // each registered unit that the given unit reports it can convert to, in registration
            // order.
            if (null != unitToBeCompatibleWith && unitToBeCompatibleWith.Dimension == this)
            {
                foreach (Unit unit in Units)
                {
                    if (unitToBeCompatibleWith.CanConvertBetween(unit))
                    {
                        compatibleUnits.Add(unit);
                    }
                }
            }

            return compatibleUnits;
        }

        internal void Register(Unit aunit)
        {
            Units.Add(aunit);
        }

        private string m_dimensionName;
        private string m_longName;
        private string m_dimensionalDescription;
        private string m_dimensionalDerivation;
        private IList<Unit> m_ilistUnit = new List<Unit>();
    }
}
