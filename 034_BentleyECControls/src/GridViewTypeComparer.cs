/*
 * Orders grid cache items by the observer's enabled sort fields. Checkbox columns compare by
 * checked state, and other fields compare by property values fetched through per-field
 * FlyweightAdapterPropertyValueHolder objects built in the constructor. Fetched values are kept
 * per item index and field name in m_cache, so repeated comparisons during one sort read each
 * value once. Two strings go through the natural string comparer, other values through the EC
 * comparer, and ties fall back to ContentModelObserver.Compare.
 * DataGridViewCellRowColumnIndexComparer orders grid cells by row, then by column.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Bentley.EC.Presentation.Content;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.UI;

namespace Bentley.EC.Controls
    {
    public class GridViewTypeComparer : System.Collections.Generic.IComparer<CacheItem>
        {
        private ContentModelObserverGrid    m_observer;
        private ECPropertyValueDisplayStringGetter  m_displayStringGetter;
        /// <summary>
        /// Keyed by CacheItem.Index and then by field name; this class never clears it, so values
        /// stay as first read for the comparer's lifetime.
        /// </summary>
        private Dictionary<int, NativeValues>       m_cache = new Dictionary<int, NativeValues>();
        private Dictionary<string, FlyweightAdapterPropertyValueHolder>
                                    m_flyweightPropertyValueHolder = new Dictionary<string, FlyweightAdapterPropertyValueHolder>();

        public GridViewTypeComparer(ContentModelObserverGrid observer)
            {
            m_observer = observer;

            // Holders exist only for sort fields that were enabled and not checkbox columns at
            // construction. Compare looks them up with the dictionary indexer, which throws
            // KeyNotFoundException for any field added or enabled later.
            foreach (SortField sortField in m_observer.SortOrder)
                {
                if (sortField.Enabled && !IsCheckBoxColumn (sortField.Name))
                    m_flyweightPropertyValueHolder[sortField.Name] = new FlyweightAdapterPropertyValueHolder (m_observer.PageableContainer, sortField.Name);
                }
            }

        /// <summary>
        /// A column is treated as a checkbox column only if the grid has a column of that name and
        /// it is a DataGridViewCheckBoxColumn.
        /// </summary>
        private bool IsCheckBoxColumn (string columnName)
            {
            DataGridViewColumn column = m_observer.Grid.Grid.Columns[columnName];
            return (null != column && column is DataGridViewCheckBoxColumn);
            }

        public int Compare (CacheItem cacheItem1, CacheItem cacheItem2)
            {
            IECPropertyValue propertyValue;

            object PVNativeValue1 = null;
            object PVNativeValue2 = null;

            // Null items sort before any item, and two nulls are equal.
            if ((cacheItem1 == null) && (cacheItem2 == null))
                return 0;

            if (cacheItem1 == null)
                return -1;

            if (cacheItem2 == null)
                return 1;

            FlyweightAdapterPropertyValueHolder valueHolder;
            NativeValues nativeValues;

            foreach (SortField sortField in m_observer.SortOrder)
                {
                if (!sortField.Enabled)
                    {
                    continue;
                    }

                if (IsCheckBoxColumn (sortField.Name))
                    {
                    if (cacheItem1.Checked == cacheItem2.Checked)
                        continue;

                    // Ascending puts unchecked before checked: if item 1 is checked and item 2 is
                    // not, the result is 1.
                    return sortField.SortAscending ? (cacheItem1.Checked ? 1 : -1) : (cacheItem1.Checked ? -1 : 1);
                    }

                int compareResult;

                valueHolder = m_flyweightPropertyValueHolder[sortField.Name];

                if (!m_cache.TryGetValue (cacheItem1.Index, out nativeValues))
                    {
                    nativeValues = new NativeValues();
                    m_cache[cacheItem1.Index] = nativeValues;
                    }

                // On a miss, TryGetValue sets the value to null. A null property value is not
                // stored, so it is fetched again on the next comparison.
                if (!nativeValues.TryGetValue (sortField.Name, out PVNativeValue1))
                    {
                    propertyValue = valueHolder.GetPropertyValue (cacheItem1.Index);

                    if (null != propertyValue)
                        {
                        // SortByDisplayString compares the formatted text instead of the native
                        // value.
                        if (sortField.SortByDisplayString)
                            PVNativeValue1 = DisplayStringGetter.GetDisplayString (propertyValue);
                            else
                            propertyValue.TryGetNativeValue (out PVNativeValue1);

                        nativeValues[sortField.Name] = PVNativeValue1;
                        }
                    }

                nativeValues = null;

                if (!m_cache.TryGetValue (cacheItem2.Index, out nativeValues))
                    {
                    nativeValues = new NativeValues();
                    m_cache[cacheItem2.Index] = nativeValues;
                    }
                if (!nativeValues.TryGetValue (sortField.Name, out PVNativeValue2))
                    {
                    propertyValue = valueHolder.GetPropertyValue (cacheItem2.Index);

                    if (null != propertyValue)
                        {
                        if (sortField.SortByDisplayString)
                            PVNativeValue2 = DisplayStringGetter.GetDisplayString (propertyValue);
                            else
                            propertyValue.TryGetNativeValue (out PVNativeValue2);

                        nativeValues[sortField.Name] = PVNativeValue2;
                        }
                    }

                // Only when both values are strings does the natural comparer apply; mixed, null
                // or non-string values go to the EC comparer.
                if (PVNativeValue1 != null && PVNativeValue2 != null && PVNativeValue1.GetType() == typeof(string) && PVNativeValue2.GetType() == typeof(string))
                    compareResult = Bentley.General.NaturalStringComparer.NaturalCompare(PVNativeValue1.ToString(), PVNativeValue2.ToString());
                else
                    compareResult = Bentley.ECObjects.Internal.Comparer.Compare (PVNativeValue1, PVNativeValue2);

                if (0 != compareResult)
                    return sortField.SortAscending ? compareResult : (-compareResult);
                }

            //When the above comparison(s) result in equality, then sort on the CacheItem Index (i.e. default ascending by order the <item> element)
            return ContentModelObserver.Compare (cacheItem1, cacheItem2);
            }

        /// <summary>
        /// Created on first use, so comparers that never sort by display string never build one.
        /// </summary>
        private ECPropertyValueDisplayStringGetter DisplayStringGetter
            {
            get
                {
                if (null == m_displayStringGetter)
                    m_displayStringGetter = new ECPropertyValueDisplayStringGetter();

                return m_displayStringGetter;
                }
            }

        private class NativeValues : Dictionary<string, object>
            {
            public NativeValues()
                {
                }
            }
        }

    /// <summary>
    /// Row-major order: cell (row 1, col 5) sorts before (row 2, col 0), and within a row the lower
    /// column index comes first.
    /// </summary>
    internal class DataGridViewCellRowColumnIndexComparer : System.Collections.Generic.IComparer<DataGridViewCell>
        {
        public DataGridViewCellRowColumnIndexComparer()
            {
            }

        public int Compare (DataGridViewCell cell1, DataGridViewCell cell2)
            {
            if (cell1.RowIndex == cell2.RowIndex)
                {
                if (cell1.ColumnIndex == cell2.ColumnIndex)
                    return 0;
                else
                if (cell1.ColumnIndex <= cell2.ColumnIndex)
                    return -1;
                else
                    return 1;
                }
            else
            if (cell1.RowIndex <= cell2.RowIndex)
                return -1;
            else
                return 1;
            }
        }
    }
