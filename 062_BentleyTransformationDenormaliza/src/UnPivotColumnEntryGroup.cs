using System.Collections.Generic;
using System.Xml.Serialization;

namespace Bentley.Transformation.Denormalization
    {
    /// <summary>
    /// Groups the column settings for one unpivot. Static settings keep a column (possibly
    /// renamed); unpivot settings turn each source column into a label/value pair on its own row.
    /// </summary>
    public class UnPivotColumnEntryGroup
        {
        /// <summary>
        /// the resulting Header entry for the Labels (Unpivoted columns or the Header cells)
        /// </summary>
        [XmlElement("HeaderLabel")]
        public string FinalLabelHeader;

        /// <summary>
        /// the resulting Header entry for the Incremental Value (the Values, per row)
        /// </summary>
        [XmlElement("ValueLabel")]
        public string FinalValueHeader;

        /// <summary>
        /// the Sub Header Column Headers to exist in the original table
        /// </summary>
        [XmlElement("HeaderSettings")]
        public List<UnPivotColumnSetting> HeaderSettings;

        /// <summary>
        /// Should rows with Null values be DEMORMALIZED (false) or just left null (true)
        /// </summary>
        [XmlElement("DoNotUnpivotIfNull")]
        public bool SkipNull;

        // constructor's
        /// <summary>
        /// Construct a Pivot setting with default (Header, Value) names
        /// </summary>
        public UnPivotColumnEntryGroup()
            : this ("Header", "Value")
            {
            }

        /// <summary>
        /// A copy constructor
        /// </summary>
        /// <param name="copy">Object to copy settings from</param>
        public UnPivotColumnEntryGroup(UnPivotColumnEntryGroup copy)
            {
            FinalLabelHeader = copy.FinalLabelHeader;
            FinalValueHeader = copy.FinalValueHeader;
            SkipNull = copy.SkipNull;
            // Deep copy: each setting is cloned so that editing the copy never changes the source
            // group. Throws if copy.HeaderSettings is null.
            HeaderSettings = new List<UnPivotColumnSetting>(copy.HeaderSettings.Count);
            foreach (var pair in copy.HeaderSettings)
                {
                HeaderSettings.Add(new UnPivotColumnSetting(pair));
                }
            }

        /// <summary>
        /// Construct a Pivot setting with the given names
        /// </summary>
        /// <param name="label">Label of the pivotted header</param>
        /// <param name="valueLabel">Value of the pivotted header</param>
        public UnPivotColumnEntryGroup(string label, string valueLabel)
            {
            FinalLabelHeader = label;
            FinalValueHeader = valueLabel;
            HeaderSettings = new List<UnPivotColumnSetting>();
            SkipNull = false;
            }

        /// <summary>
        /// Returns the first setting whose SourceHeader matches exactly (ordinal, case-sensitive),
        /// or null. A later duplicate source name is never returned.
        /// </summary>
        public UnPivotColumnSetting GetHeaderSetting(string sourcename)
            {
            foreach (var setting in HeaderSettings)
                {
                if (setting.SourceHeader == sourcename)
                    return setting;
                }
            return null;
            }

        /// <summary>
        /// Get the Source Headers (Columns) from the original table (to match against) given the isUnpivot criteria
        /// </summary>
        /// <param name="isUnpivot">Should the results be those to be Demormalized (true) or staying the same (false)</param>
        /// <returns>The Source List of Headers</returns>
        public IEnumerable<string> GetSourceHeaders(bool isUnpivot)
            {
            // Lazy: the settings list is read on enumeration, not at call time.
            foreach (var setting in GetSourceHeaderSettings(isUnpivot))
                yield return setting.SourceHeader;
            }

        /// <summary>
        /// Get the Destination Headers (Columns) from the original table (for the result table) given the isUnpivot criteria
        /// </summary>
        /// <param name="isUnpivot">Should the results be those to be Demormalized (true) or staying the same (false)</param>
        /// <returns>The Destination List of Headers</returns>
        public IEnumerable<string> GetDestinationHeaders(bool isUnpivot)
            {
            // Same filter as GetSourceHeaders, but yields the renamed output names, so two
            // settings may give the same target.
            foreach (var setting in GetSourceHeaderSettings(isUnpivot))
                yield return setting.TargetHeader;
            }

        /// <summary>
        /// Get the Header Settings list given the to Unpivot criteria
        /// </summary>
        /// <param name="isUnpivot">Limit to the settings which are targeted to be demormalized</param>
        /// <returns>List of settings which fall into the criteria of the isUnpivot flag</returns>
        public IEnumerable<UnPivotColumnSetting> GetSourceHeaderSettings(bool isUnpivot)
            {
            foreach (var setting in HeaderSettings)
                {
                // Partitions settings strictly on IsUnpivotHeader, so every setting falls in
                // exactly one of the true and false sets.
                if (setting.IsUnpivotHeader != isUnpivot)
                    continue;
                yield return setting;
                }
            }

        /// <summary>
        /// Drops static settings that keep a column under its own name, because a column not listed
        /// is carried through unchanged anyway. Unpivot settings are always kept.
        /// </summary>
        internal void Compress()
            {
            var temp = new List<UnPivotColumnSetting>();
            foreach (var setting in HeaderSettings)
                {
                if (!setting.IsUnpivotHeader && setting.SourceHeader == setting.TargetHeader)
                    continue;
                temp.Add(setting);
                }

            // Refills the same list instance rather than replacing it, so outside references to
            // HeaderSettings stay valid.
            HeaderSettings.Clear();
            HeaderSettings.AddRange(temp);
            }
        }
    }
