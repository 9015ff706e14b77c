/*
 * Turns chosen columns of each row into separate rows, one per kept cell, each carrying a label
 * column with the setting's target header and a value column with the cell. The public
 * UnPivotTransform first maps each header name to its source column index and each output header
 * to its output position. It then hands these maps to a private iterator that builds the rows
 * lazily as the source is enumerated. When disabled, rows and header pass through unchanged, and
 * GetExpectedHeaderResults predicts an output header from an input header without reading any
 * rows.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Bentley.Transformation.Denormalization
    {
    /// <summary>
    /// Fields serialize through XmlSerializer under the XmlElement names, so renaming those names
    /// changes the stored format.
    /// </summary>
    public class UnPivot : IDataRowTransform
        {
        /// <summary>
        /// Is the unpivot feature selected (enabled)
        /// </summary>
        [XmlElement("Selected")]
        public bool EnableUnpivot;

        /// <summary>
        /// Holds the header settings, the skip-null flag and the final label and value header names
        /// read by every method here; a null group turns Enabled off.
        /// </summary>
        [XmlElement("UnpivotGroup")]
        public UnPivotColumnEntryGroup UnPivotGroup;

        /// <summary>
        /// A simple constructor
        /// </summary>
        public UnPivot()
            {
            // A fresh instance starts disabled with an empty group, so it passes rows through
            // untouched.
            UnPivotGroup = new UnPivotColumnEntryGroup();
            EnableUnpivot = false;
            }

        /// <summary>
        /// A copy Constructor
        /// </summary>
        /// <param name="copy">Source to copy setting from</param>
        public UnPivot(UnPivot copy)
            {
            this.EnableUnpivot = copy.EnableUnpivot;
            // Builds a new group from the source's group rather than sharing the same reference.
            this.UnPivotGroup = new UnPivotColumnEntryGroup(copy.UnPivotGroup);
            }

        /// <summary>
        /// Is this feature enabled (i.e. should it perform teh 'transform' or just forward the rows to the next stage
        /// </summary>
        public bool Enabled
            {
            get { return EnableUnpivot && null != UnPivotGroup; }
            }

        /// <summary>
        /// Perform the un-pivot transformation on the table [for use in SPREADSHEET transformations]
        /// </summary>
        /// <param name="source">Rows to transform</param>
        /// <param name="header"></param>
        /// <returns>The denormalized rows</returns>
        public IEnumerable<DataRowAsList> UnPivotTransform(IEnumerable<DataRowAsList> source, List<string> header, out List<string> pivotHeader)
            {
            // When disabled, the same header list and source sequence objects are handed back, not
            // copies.
            if (!Enabled)
                {
                pivotHeader = header;
                return source;
                }

            var labelHeaders = new List<string>();

            // process the unpivot
            var sourceIndices = new Dictionary<string, int>();
            // Each configured source header maps to its column in header, or to -1 when header
            // lacks it; a header named by several settings keeps its first lookup.
            foreach (var sourceQuery in UnPivotGroup.HeaderSettings)
                {
                var head = sourceQuery.SourceHeader;
                if (!sourceIndices.ContainsKey(head))
                    {
                    sourceIndices.Add(head, header.IndexOf(head));
                    }
                }

            // add the left over columns
            var remainingHeaders = new List<string>();
            // Every other input column keeps its own index and is recorded as a remaining header,
            // to be copied unchanged into each output row.
            for (int column = 0; column < header.Count; column++)
                {
                var head = header[column];
                if (sourceIndices.ContainsKey(head))
                    continue;
                sourceIndices.Add(head, column);
                remainingHeaders.Add(head);

                }

            // Output positions are given in order: destination headers from the group, then
            // remaining headers, then the final label and value headers, each name only once;
            // labelHeaders lists the same names in the same order and becomes the output header.
            // Example: no destination headers, remaining [Id], label Attr and value Val give Id→0,
            // Attr→1, Val→2.
            var unpivotIndices = new Dictionary<string, int>();
                {
                int index = 0;
                foreach (var unpivotHeader in UnPivotGroup.GetDestinationHeaders(false))
                    {
                    if (unpivotIndices.ContainsKey(unpivotHeader))
                        continue;
                    unpivotIndices.Add(unpivotHeader, index);
                    labelHeaders.Add(unpivotHeader);
                    index++;
                    }

                for (int column = 0; column < remainingHeaders.Count; column++)
                    {
                    var head = remainingHeaders[column];
                    if (unpivotIndices.ContainsKey(head))
                        continue;
                    unpivotIndices.Add(head, index);
                    labelHeaders.Add(head);
                    index++;
                    }

                // add in the final labels/values
                if (!unpivotIndices.ContainsKey(UnPivotGroup.FinalLabelHeader))
                    {
                    unpivotIndices.Add(UnPivotGroup.FinalLabelHeader, index);
                    labelHeaders.Add(UnPivotGroup.FinalLabelHeader);
                    index++;
                    }

                if (!unpivotIndices.ContainsKey(UnPivotGroup.FinalValueHeader))
                    {
                    unpivotIndices.Add(UnPivotGroup.FinalValueHeader, index);
                    labelHeaders.Add(UnPivotGroup.FinalValueHeader);
                    index++;
                    }
                pivotHeader = labelHeaders;
                // The header maps are built now, but the returned sequence is lazy: rows are read
                // only when the caller enumerates it.
                return UnPivotTransform(source, sourceIndices, unpivotIndices, remainingHeaders);
                }
            }

        /// <summary>
        /// Entry point for the row transform interface; it forwards to UnPivotTransform.
        /// </summary>
        public IEnumerable<DataRowAsList> Transform(IEnumerable<DataRowAsList> source, List<string> header, out List<string> pivotHeader)
            {
            return UnPivotTransform(source, header, out pivotHeader);
            }

        /// <summary>
        /// The dictionaries are the name-to-index maps built by the public overload, and
        /// unusedHeaders are the names copied straight through from each row.
        /// </summary>
        private IEnumerable<DataRowAsList> UnPivotTransform(IEnumerable<DataRowAsList> source, Dictionary<string, int> unpivotOtherSources, Dictionary<string, int> unpivotDestinationIndices, List<string> unusedHeaders)
            {
            int destinationColumnCount = unpivotDestinationIndices.Count;

            foreach (var row in source)
                {
                // Fills one null per output column so the indexed assignments below are valid; any
                // column with no source stays null.
                var groupCommon = new DataRowAsList(destinationColumnCount);

                for (int column = 0; column < destinationColumnCount; column++)
                    groupCommon.Add(null);

                // Settings returned for false are copied into their target header's column; a
                // source missing from the header (-1) or past the end of a short row is skipped,
                // leaving null.
                foreach (var head in UnPivotGroup.GetSourceHeaderSettings(false))
                    {
                    // find which data index to copy to
                    int targetRowIndex = unpivotOtherSources[head.SourceHeader];

                    // find its destination index
                    int unpivotIndex = unpivotDestinationIndices[head.TargetHeader];

                    if (targetRowIndex < 0 || unpivotIndex < 0 || targetRowIndex >= row.Count)
                        continue;

                    groupCommon[unpivotIndex] = row[targetRowIndex];
                    }

                // resolve the padding Cells
                foreach (var header in unusedHeaders)
                    {
                    // find which data index to copy to
                    int targetRowIndex = unpivotOtherSources[header];

                    // find its destination index
                    int unpivotIndex = unpivotDestinationIndices[header];

                    // Remaining headers always got a real column index from the header, so only a
                    // row shorter than the header needs checking here.
                    if (targetRowIndex >= row.Count)
                        continue;
                    groupCommon[unpivotIndex] = row[targetRowIndex];
                    }

                // process the un-pivot columns, partitioned into a separate row for processing
                bool anyNonNull = false;

                // Each setting returned for true yields its own copy of the common row, with the
                // label column set to the setting's target header and the value column set to the
                // cell. Example: cells x and null with SkipNull on yield one row, labelled with
                // the first setting's target header and holding x.
                foreach (var setting in UnPivotGroup.GetSourceHeaderSettings(true))
                    {
                    var index = unpivotOtherSources[setting.SourceHeader];
                    if (index < 0 || index >= row.Count)
                        continue;

                    object cellValue = row[index];
                    if (UnPivotGroup.SkipNull && null == cellValue)
                        continue;

                    var thisRow = new DataRowAsList(groupCommon);

                    thisRow[unpivotDestinationIndices[UnPivotGroup.FinalLabelHeader]] = setting.TargetHeader;
                    thisRow[unpivotDestinationIndices[UnPivotGroup.FinalValueHeader]] = cellValue;

                    yield return thisRow;
                    anyNonNull = true;
                    }

                    // When nothing was yielded, because every unpivot cell was skipped or there
                    // are none, the common row itself is returned once with label and value null,
                    // so no source row vanishes.
                    if (!anyNonNull)
                        yield return groupCommon;
                }
            }

        /// <summary>
        /// Builds the header without rows: source headers for false first, then input headers not
        /// listed as unpivot sources, then the final label and value names, each name only once.
        /// Unlike UnPivotTransform, it does not check Enabled.
        /// </summary>
        public List<string> GetExpectedHeaderResults(List<string> headerIn)
            {
            var added = new Dictionary<string, bool>();
            var headerOut = new List<string>();

            foreach (var sourceHeader in UnPivotGroup.GetSourceHeaders(false))
                {
                if (!added.ContainsKey(sourceHeader))
                    {
                    added.Add(sourceHeader, true);
                    headerOut.Add(sourceHeader);
                    }
                }

            var excludedHeaders = new List<string>(UnPivotGroup.GetSourceHeaders(true));
            for (int i = 0; i < headerIn.Count; i++)
                {
                var head = headerIn[i];

                if (excludedHeaders.Contains(head))
                    continue;

                if (!added.ContainsKey(head))
                    {
                    added.Add(head, true);
                    headerOut.Add(head);
                    }
                }

            // add in the final labels/values
            if (!added.ContainsKey(UnPivotGroup.FinalLabelHeader))
                {
                added.Add(UnPivotGroup.FinalLabelHeader, true);
                headerOut.Add(UnPivotGroup.FinalLabelHeader);
                }

            if (!added.ContainsKey(UnPivotGroup.FinalValueHeader))
                {
                added.Add(UnPivotGroup.FinalValueHeader, true);
                headerOut.Add(UnPivotGroup.FinalValueHeader);
                }

            return headerOut;
            }

        /// <summary>
        /// Delegates entirely to the group's own Compress.
        /// </summary>
        internal void Compress()
            {
            UnPivotGroup.Compress();
            }
        }
    }
