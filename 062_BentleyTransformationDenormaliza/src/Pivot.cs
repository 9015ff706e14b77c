using Bentley.ECObjects.Schema;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Bentley.Transformation.Denormalization
{
    /// <summary>
    /// Represents an instance of a pivot table operation.
    /// </summary>
    /// <see cref="http://en.wikipedia.org/wiki/Pivot_table"/>
    /// <remarks>
    /// NOTE: Coarse description of how the operation works:
    /// Each value will be taken, and for the identifier in <see cref="PivotRowID"/>
    /// and the identifier for the "pivot position" in the column <see cref="PivotColumnSource"/>,
    /// the new position identified by the value of <see cref="ValueMapper"/> will be
    /// populated with the transformed result of taking all the values from <see cref="PivotValueSource"/>
    /// which can be reduced per the <see cref="PivotOperation"/> for the given <see cref="PivotRowID"/> and
    /// <see cref="PivotColumnSource"/>.
    /// 
    /// More precisely:
    /// Types: N:= A:= A return A
    /// ---
    /// Let S = SourceColumn where valueColumn[i] is assigned valueColumn[i] = pivotValue[i] where pivotColumn[i] = setKey[i]
    /// Let T = collect(S) into array of arrays A, where i is each non-null index of S.
    /// Let U = map(T, Operator = sum) maps array of arrays V.  For each element of T, U loops thought
    /// V and for each index W[i][j] of V does:
    ///   W[i][j] = sum(T[i][j][k]) for all k.
    ///   
    ///   I.E. "Bob" -> [1,2,3,4,5] maps to "Bob" -> 1+2+3+4+5
    /// Let X = vector<T> in setKeyIndex order.
    /// Let Y = N x N+1 matrix formed from X.
    /// Let Z = Y is XTransformed to be rows of M'.
    /// Return Z.
    /// 
    /// <example>
    /// <para>Given two columns:</para>
    /// <para>forename</para>
    /// <para>surname</para>
    /// 
    /// <para>We can apply a pivot operation to the table where SourceColumn is forename, PivotColumnSource is surname,
    /// and the Operator is Sum.</para>
    /// 
    /// <para>If the tabular input data (as CSV, this is just for example) is:</para>
    /// <para>forename, surname</para>
    /// <para>bob,smith</para>
    /// <para>paul,green</para>
    /// <para>john,doe</para>
    /// <para>jeff,black</para>
    /// <para>sam,johnson</para>
    /// <para>bob,mclowell</para>
    /// <para>frank,black</para>
    /// 
    /// <para>We will get the entries:</para>
    /// <para>bob, [smith, mclowell]</para>
    /// <para>paul, [green]</para>
    /// <para>john, [doe]</para>
    /// <para>jeff, [black]</para>
    /// <para>sam, [johnson]</para>
    /// <para>bob, [mclowell]</para>
    /// <para>frank, [black]</para>
    /// 
    /// then operator sum[...] results in:
    /// <para>bob, [smith+mclowell]</para>
    /// <para>paul, [green]</para>
    /// <para>john, [doe]</para>
    /// <para>jeff, [black]</para>
    /// <para>sam, [johnson]</para>
    /// <para>bob, [mclowell]</para>
    /// <para>frank, [black]</para>
    /// 
    /// such that the values of all unique columns in surname now generate new columns with names unqieu to the entries
    /// in PivotColumnSource, so:
    /// 
    /// surname,forename_smith,forename_green,forename_doe,forename_black,forename_johnson,forename_mclowell
    /// bob,smith,,,,,smith
    /// paul,,green,,,,
    /// john,,,doe,,,
    /// jeff,,,,black,,
    /// sam,,,,,johnson,
    /// frank,,,,black,,
    /// 
    /// (Note that these can easily be declared non-existent, or named anything else.)
    /// </example>
    /// 
    /// <para>Modes supported:</para>
    /// <para> 1) FirstNotEmpty -- Source Column acts as the colleciton, and we return the first entry.</para>
    /// <para> 2) List -- Source Column acts as the colleciton, and we return an array sperated by commas.</para>
    /// <para> 3) Sum -- Source Column acts as the colleciton, and we return a sum total if applicable, or 
    ///                 the behavior of List.</para>
    /// <para> 4) Count -- Source Column acts as the colleciton, and we return the number of things seen.</para>
    /// <para> 5) Avg -- Source column acts as the collection and we return a sum total / several total.</para>
    /// <para> 6) Min -- Source column acts as the collection and we return a the min of the collection.</para>
    /// <para> 7) Max -- Source column acts as the collection and we return a the max of the collection.</para>
    /// </remarks>
    public class Pivot : IDataRowTransform
    {
        /// <summary> Column to pivot on.  This column's entries will become the columns of the pivoted table. </summary>
        [XmlElement("Column")]
        public string PivotColumnSource;

        /// <summary> Column which contains the values to be pivoted. </summary>
        [XmlElement("Value")]
        public string PivotValueSource;

        /// <summary> Column which represents the row ID we will pivot on. </summary>
        [XmlElement("RowID")]
        public string PivotRowID;

        /// <summary> Pivot Method to apply to each Row x Column of the new table. </summary>
        [XmlElement("Operation")]
        public PivotOperation Operation;

        /// <summary>
        /// Set only by the constructors. The property has no setter, so XmlSerializer fills this
        /// list through the getter instead of replacing it.
        /// </summary>
        private List<PivotColumnEntry> m_ValueMapper;

        /// <summary> Collection of column headers / matching pivot entries used in making the pivot table. </summary>
        /// <remarks>
        /// This collection is individually iterable.  They can be explicitly enabled or disabled.
        /// Only the selected entries are processed by the transformation, and each is encoded
        ///  under its label in the pivot table.
        /// </remarks>
        [XmlElement("ValueHeaderMap")]
        public List<PivotColumnEntry> ValueMapper { get { return m_ValueMapper; } }

        /// <summary> True if this transform is configured properly. </summary>
        [XmlIgnore]
        public bool Enabled
        {
            // This only checks that the settings are present; PivotTransform also needs all three
            // columns to exist in the header.
            get
            {
                if (Operation == PivotOperation.Disabled)
                    return false;
                else if (PivotColumnSource == null || PivotValueSource == null || PivotRowID == null)
                    return false;
                else
                    return true;
            }
        }
        /// <summary> Instantiates a non-functional Pivot operation. </summary>
        public Pivot()
        {
            m_ValueMapper = new List<PivotColumnEntry>();
        }

        /// <summary>
        /// Instantiates a pivot operation, to be performed on all values of the source.
        /// </summary>
        /// <param name="setkey">Column used to identify rows with common key entries.</param>
        /// <param name="pivotkey">Column used to identify relevant data to be consolidated for each set key entry.</param>
        /// <param name="pivotvalue">Column from which to pick consolidated data for pivot operation.</param>
        /// <param name="operation">Operational method for data consolidation.</param>
        public Pivot(string setkey, string pivotkey, string pivotvalue, PivotOperation operation)
        {
            this.PivotColumnSource = pivotkey;
            this.PivotRowID = setkey;
            this.PivotValueSource = pivotvalue;
            this.Operation = operation;
            this.m_ValueMapper = new List<PivotColumnEntry>();

        }

        /// <summary>
        /// Instantiates a pivot operation, to be performed on all values of the source.
        /// </summary>
        /// <param name="setkey">Column used to identify rows with common key entries.</param>
        /// <param name="pivotkey">Column used to identify relevant data to be consolidated for each set key entry.</param>
        /// <param name="pivotvalue">Column from which to pick consolidated data for pivot operation.</param>
        public Pivot(string setkey, string pivotkey, string pivotvalue)
            : this(setkey, pivotkey, pivotvalue, PivotOperation.Sum)
        { }

        /// <summary>
        /// Creates a copy of a pre-existing Pivot transform.
        /// </summary>
        /// <param name="copy">Pivot transform info.</param>
        public Pivot(Pivot copy)
        {
            this.PivotColumnSource = copy.PivotColumnSource;
            this.PivotRowID = copy.PivotRowID;
            this.PivotValueSource = copy.PivotValueSource;
            this.Operation = copy.Operation;
            m_ValueMapper = new List<PivotColumnEntry>();
            if (copy.m_ValueMapper != null)
            {
                foreach (PivotColumnEntry pair in copy.m_ValueMapper)
                    m_ValueMapper.Add(new PivotColumnEntry(pair));
            }
        }

        /// <summary>
        /// Add throws ArgumentException if two selected entries share a key. Key equality here is
        /// the key object's own Equals, not the text match in PivotColumnEntry.Equals.
        /// </summary>
        private Dictionary<object, string> MapObjectToLabel()
        {
            Dictionary<object, string> map = new Dictionary<object,string>();
            foreach (PivotColumnEntry entry in GetEnabledPivotHeaders())
                map.Add(entry.Key, entry.Value);
            return map;
        }
        /// <summary>
        /// The index is the position among selected entries only. It must match the slot order that
        /// SetupPrePivotData and RawPivotDataToPivotTable build from GetEnabledPivotHeaders.
        /// </summary>
        private Dictionary<object, int> MapObjectToIndex()
        {
            Dictionary<object,int> map = new Dictionary<object,int>();
            int i = 0;
            foreach (PivotColumnEntry entry in GetEnabledPivotHeaders())
            {
                { map.Add(entry.Key, i); ++i; }
            }
            return map;
        }

        /// <summary>
        /// Gets all enabled collection of pivot value indicators.
        /// </summary>
        /// <returns>All entries which are selected.</returns>
        public IEnumerable<PivotColumnEntry> GetEnabledPivotHeaders()
        {
            foreach (PivotColumnEntry entry in m_ValueMapper)
                if (entry.Selected)
                    yield return entry;
        }

        /// <summary>
        /// Reimplementation of pivot transform which is capable of tracking the entries in
        ///  the returned table using the Pivot head -- table entry mapping, even though
        ///  the Heads are not provided in the main table, and the original Header entry
        ///  lost.
        /// </summary>
        /// <param name="source">Source table and information to be used to transform it.</param>
        /// <param name="header">Headers / Column names for the source table.</param>
        /// <param name="valueType">EC type of item in the <see cref="PivotValueSource"/> column.</param>
        /// <param name="pivotHeader">Headers / Column names for the resulting table.</param>
        public IEnumerable<DataRowAsList> PivotTransform(IEnumerable<DataRowAsList> source, List<String> header, IECType valueType, out List<String> pivotHeader)
        {
            // With no operation the source is handed back untouched, together with the same header
            // list object.
            if (this.Operation == PivotOperation.Disabled)
            {
                pivotHeader = header;
                return source;
            }
            // A missing key, pivot or value column yields null for both the rows and the header,
            // not an empty table; callers must check for it.
            if (!header.Contains(PivotColumnSource) || !header.Contains(PivotValueSource) || !header.Contains(PivotRowID))
            {
                pivotHeader = null;
                return null;
            }
            Dictionary<Object, List<DataRowAsList>> sourceMap = new Dictionary<object, List<DataRowAsList>>();
            Dictionary<object, DataRowAsList> unpivottedMap = new Dictionary<object, DataRowAsList>();
            Dictionary<string, int> extraToIndex;
            List<string> extraColumns = InitializeOtherHeaders(header, out extraToIndex);
            // Everything is grouped here, before any output row is built, so each output row sees
            // every source row that shares its key.
            SetupPrePivotData(source, header, sourceMap, unpivottedMap, extraColumns, extraToIndex);
            Dictionary<string, int> headerIndexLookup;
            pivotHeader = InitializeFinalHeaders(extraColumns, out headerIndexLookup);
            // The result is lazy. Rows are built only while the caller enumerates them, and later
            // edits to ValueMapper change the labels they are built with.
            return RawPivotDataToPivotTable(sourceMap, unpivottedMap, extraColumns, valueType, pivotHeader, headerIndexLookup);
        }

        /// <summary>
        /// Gets a list of all expected post-simulation columsn based on the results of <see cref="ValueMapper"/>.
        /// </summary>
        /// <param name="headerIn">Input column headers.</param>
        /// <returns>Modified header which reflects the consideration of <see cref="ValueMapper"/>.</returns>
        public List<string> GetExpectedHeaderResults(List<string> headerIn)
        {
            Dictionary<string, int> headerIndexLookup;
            List<string> extraColumns = InitializeOtherHeaders(headerIn, out headerIndexLookup);
            return InitializeFinalHeaders(extraColumns, out headerIndexLookup);
        }

        /// <summary>
        /// Transforms a given set of data acording to design of <see cref="Pivot"/> transform.
        /// </summary>
        /// <param name="source">Source table.</param>
        /// <param name="header">List of column names in the order they will be transformed.</param>
        /// <param name="pivotHeader">List of column names for the generated table.</param>
        /// <returns>Transformed pivot table, or source if Pivot.Operation is <see cref="PivotOperation.Disabled"/>.</returns>
        public IEnumerable<DataRowAsList> Transform(IEnumerable<DataRowAsList> source, List<String> header, out List<String> pivotHeader)
        {
            // Passing no type makes Sum, Min and Max work in double, and Average always does.
            return PivotTransform(source, header, null, out pivotHeader);
        }

        /// <summary> Resolves extra columns in the source, to a new column and mapped index. </summary>
        /// <param name="initialHeaders">Headers to resolve.</param>
        /// <param name="extraToIndex">Mapping of extra columns to the extra column index in the ExtraColumns list.</param>
        /// <returns>List of extra columns, or an empty list.</returns>
        private List<string> InitializeOtherHeaders(List<string> initialHeaders, out Dictionary<string,int> extraToIndex)
        {
            // Output order follows the source header, with the key, pivot and value columns left
            // out. A duplicated header name makes Add throw.
            List<string> extraColumns = new List<string>(initialHeaders.Count);
            extraToIndex = new Dictionary<string,int>();
            int extraIndex = 0;
            foreach (string h in initialHeaders)
            {
                // If two of the three setting names are the same column, that column is still
                // dropped only once and stays out of the extra columns.
                if (h == this.PivotColumnSource || h == this.PivotValueSource || h == this.PivotRowID)
                    continue;
                extraColumns.Add(h);
                extraToIndex.Add(h, extraIndex);
                ++extraIndex;
            }
            return extraColumns;
        }

        /// <summary> Resolve the pivot headers and extra headers to a final table. </summary>
        /// <param name="unpivottedColumns">List of column heders which are not the row key or pivoted columns.</param>
        /// <param name="headerToIndex">Maps Header entry to integer index.</param>
        private List<string> InitializeFinalHeaders(List<string> unpivottedColumns, out Dictionary<string, int> headerToIndex)
        {
            List<string> finalHeaders = new List<string>();
            headerToIndex = new Dictionary<string,int>();
            // The row key is always column 0 of the output.
            finalHeaders.Add(PivotRowID);
            headerToIndex.Add(PivotRowID, 0);
            int nextEntryIndex = 1;
            foreach (string unpivot in unpivottedColumns)
            {
                // Duplicate names are skipped rather than rejected. A pivot label that equals an
                // extra column name or the row key therefore shares that column, and the pivot
                // value written later overwrites it.
                if (headerToIndex.ContainsKey(unpivot))
                    continue;
                finalHeaders.Add(unpivot);
                headerToIndex.Add(unpivot, nextEntryIndex);
                ++nextEntryIndex;
            }
            foreach (PivotColumnEntry pivotEntry in GetEnabledPivotHeaders())
            {
                if(headerToIndex.ContainsKey(pivotEntry.Value))
                    continue;
                finalHeaders.Add(pivotEntry.Value);
                headerToIndex.Add(pivotEntry.Value, nextEntryIndex);
                ++nextEntryIndex;
            }
            return finalHeaders;
        }

        /// <summary>
        /// Given incoming source rows, remaps the rows to show all pivot headers under the pivot row key, and unpivoted data under the pivoted row key.
        /// </summary>
        /// <param name="source">Incoming data to be transformed.</param>
        /// <param name="header">List of header entries describing the source.</param>
        /// <param name="rows">Output table which is modified to contain linked lists of rows which need to be collapsed to the row key when applying a row operation.</param>
        /// <param name="unpivotedData">Output table which is modified to contain linked lists of rows for extra columns, for which we just need the first available entry.</param>
        /// <param name="extraColumns">Extra columns which are neither row key nor pivot columns.  These will need to be cross referenced with unpivotedData.</param>
        /// <param name="extraToIndex">Index of extra columns, populated with list of String->Entry</param>
        private void SetupPrePivotData(IEnumerable<DataRowAsList> source, List<string> header, Dictionary<object, List<DataRowAsList>> rows, Dictionary<object, DataRowAsList> unpivotedData, List<string> extraColumns, Dictionary<string, int> extraToIndex)
        {
            //Map the pivot set keys to the column index
            Dictionary<object,int> keyToColumnIndex = MapObjectToIndex();
            Dictionary<object, string> keyToPivotedDataHeader = MapObjectToLabel();

            // These indexes are -1 only if PivotTransform did not check the header first; this
            // method relies on that check.
            int rowIdIndex = header.IndexOf(PivotRowID);
            int pivotColumnIndex = header.IndexOf(PivotColumnSource);
            int pivotValueIndex = header.IndexOf(PivotValueSource);
            foreach (DataRowAsList row in source)
            {
                //Get source data
                object rowId = row[rowIdIndex];
                // Null keys are folded into the empty string, so rows whose key is null group with
                // rows whose key is "" and come out under key "".
                if (rowId == null)
                    rowId = "";
                // Values are matched against entry keys using the object's own equality, so a
                // boxed int 5 does not find a key stored as the string "5".
                object pivotType = row[pivotColumnIndex];
                if (pivotType == null)
                    pivotType = "";
                // The value is added even when it is null or empty. Count then includes it, and
                // Average and Sum read it as 0.
                object pivotValue = row[pivotValueIndex];

                //Create blank container
                List<DataRowAsList> pivotedDataRows;
                // Each distinct key gets one slot per selected entry. A slot stays null until a
                // matching row arrives, and a null slot leaves its output cell null.
                DataRowAsList unpivotedDataRow;
                if (rows.ContainsKey(rowId))
                    pivotedDataRows = rows[rowId];
                else
                {
                    pivotedDataRows = new List<DataRowAsList>();
                    foreach (PivotColumnEntry pair in GetEnabledPivotHeaders()) //Initialize as null.
                        pivotedDataRows.Add(null);
                    rows.Add(rowId, pivotedDataRows);
                }

                //Populate pivoted container
                if (!IsEmptyEntry(pivotType) && keyToColumnIndex.ContainsKey(pivotType))
                {
                    int pivotIndex = keyToColumnIndex[pivotType];
                    DataRowAsList dataSet;
                    if (pivotedDataRows[pivotIndex] != null)
                        dataSet = pivotedDataRows[pivotIndex];
                    else
                    {
                        dataSet = new DataRowAsList();
                        pivotedDataRows[pivotIndex] = dataSet;
                    }
                    dataSet.Add(pivotValue);
                }

                //Create another blank container, which will be populated with whatever we find first.
                if (unpivotedData.ContainsKey(rowId))
                    unpivotedDataRow = unpivotedData[rowId];
                else
                {
                    // One slot per extra column, in the order from InitializeOtherHeaders, which
                    // is how extraToIndex indexes them.
                    unpivotedDataRow = new DataRowAsList();
                    foreach (string column in extraColumns)
                        unpivotedDataRow.Add(null);
                    unpivotedData.Add(rowId, unpivotedDataRow);
                }

                //Populate the blank container
                for (int column = 0; column < header.Count; ++column)
                {
                    string columnName = header[column];
                    if (extraToIndex.ContainsKey(columnName))
                    {
                        int columnIndex = extraToIndex[columnName];
                        // The first non-empty value seen for each key wins, and later rows never
                        // overwrite it. With rows (A, null), (A, "x"), (A, "y") the column holds
                        // "x".
                        if (unpivotedDataRow[columnIndex] == null)
                        {
                            object value = row[column];
                            if (!IsEmptyEntry(value))
                                unpivotedDataRow[columnIndex] = value;
                        }
                    }
                }
            }
        }

        private IEnumerable<DataRowAsList> RawPivotDataToPivotTable(Dictionary<object, List<DataRowAsList>> rows, Dictionary<object, DataRowAsList> unpivotedData, List<string> unpivottedColumns, IECType valueType, List<string> finalColumns, Dictionary<string, int> finalColumnsToIndex)
        {
            // The i-th selected entry lines up with slot i of each key's list, the same order
            // MapObjectToIndex used.
            List<PivotColumnEntry> enabledValueMapper = new List<PivotColumnEntry>(GetEnabledPivotHeaders());
            // Output rows come in the enumeration order of the key dictionary, which in practice
            // is the order keys were first seen, though Dictionary does not promise it.
            foreach (KeyValuePair<object, List<DataRowAsList>> uncomputedEntry in rows)
            {
                // The capacity alone sets no length; the loop below fills each slot with null so
                // that indexed writes work.
                DataRowAsList convertedRow = new DataRowAsList(finalColumns.Count);
                for (int i = 0; i < finalColumns.Count; ++i)
                    convertedRow.Add(null);

                convertedRow[finalColumnsToIndex[PivotRowID]] = uncomputedEntry.Key;

                //Process pivotted data
                List<DataRowAsList> pivottedData = uncomputedEntry.Value;
                for (int i = 0; i < pivottedData.Count; ++i)
                {
                    if (pivottedData[i] != null)
                    {
                        object operation = ApplyOperation(Operation, pivottedData[i], valueType);
                        convertedRow[finalColumnsToIndex[enabledValueMapper[i].Value]] = operation;
                    }
                }

                //Process unpivotted data, which is precreated
                DataRowAsList unpivottedData = unpivotedData[uncomputedEntry.Key];
                for (int i = 0; i < unpivottedData.Count; ++i)
                {
                    if (unpivottedData[i] != null)
                    {
                        string columnName = unpivottedColumns[i];
                        int finalIndex = finalColumnsToIndex[columnName];
                        if ( finalIndex >= 0 && finalIndex < finalColumns.Count)
                            convertedRow[finalIndex] = unpivottedData[i];
                    }
                }
                yield return convertedRow;
            }
        }

        /// <summary>
        /// Converts the type to be used in the <see cref="Pivot"/> operation.
        /// </summary>
        /// <param name="valueType">Value to convert.</param>
        /// <returns>Converted type.</returns>
        public IECType GetOperationResultType(IECType valueType)
        {
            // With no type the result column is a string, whatever the operation.
            if (valueType == null)
                return ECObjects.ECObjects.StringType;
            switch (Operation)
            {
                // Summing booleans counts the true values, so the result is an integer.
                case PivotOperation.Sum:
                    if (ECTypeHelper.IsBoolean(valueType))
                        return ECObjects.ECObjects.IntegerType;
                    return valueType;
                case PivotOperation.Count:
                    return ECObjects.ECObjects.IntegerType;
                case PivotOperation.Average:
                    return ECObjects.ECObjects.DoubleType;
                case PivotOperation.Min:
                case PivotOperation.Max:
                    return valueType;
                case PivotOperation.List:
                    return ECObjects.ECObjects.StringType;
                default:
                    // First falls here and keeps the value type.
                    return valueType;
            }
        }

        /// <summary>
        /// Converts the type to be used in the <see cref="Pivot"/> operation.
        /// </summary>
        /// <param name="property">Property whose type to convert.</param>
        /// <returns>Converted type.</returns>
        public IECType GetOperationResultType(IECProperty property)
        {
            // Attributes recognised by Model.IsMappedAttribute are always reported as strings,
            // whatever the operation.
            if (Model.IsMappedAttribute(property))
                return ECObjects.ECObjects.StringType;
            return GetOperationResultType(property.Type);
        }

        /// <summary>
        /// Determines if a given value was created as a pivot result in a given transform.
        /// </summary>
        /// <param name="h">Value to check.</param>
        /// <returns>True if it is found in the pivot results.</returns>
        public bool IsPivotResultHeader(string h)
        {
            foreach (PivotColumnEntry entry in GetEnabledPivotHeaders())
                if (entry.Value == h)
                    return true;
            return false;
        }

        #region** Static helpers **
        /// <summary>
        /// Determines if a given value is considered "empty" for the purposes of pivot tables.
        /// </summary>
        public static bool IsEmptyEntry(object v)
        {
            // A value whose ToString is empty also counts as empty, so an empty string and any
            // object that prints as nothing are skipped alike.
            return v == null || v == DBNull.Value || v.ToString() == "";
        }

        /// <summary>
        /// Converts a list of entries according to a given <see cref="PivotOperation"/>.
        /// </summary>
        /// <param name="op">Operation to perform.</param>
        /// <param name="values">Values to reduce the entry to.</param>
        /// <returns>Reduced value according to the operation type.</returns>
        public static object ApplyOperation(PivotOperation op, ICollection<Object> values)
        {
            return ApplyOperation(op, values, null);
        }
        /// <summary>
        /// A parse failure in a conversion becomes ArgumentException with the FormatException
        /// inside it. An unsupported pairing of operation and type, or a type that matches none of
        /// the checks, also throws ArgumentException.
        /// </summary>
        public static object ApplyOperation(PivotOperation op, ICollection<Object> values, IECType type)
        {
            try
            {
                switch (op)
                {
                    case PivotOperation.First:
                        {
                            // If every value is empty this returns the last of them, and null when
                            // the collection has none.
                            object low = null;
                            foreach (object v in values)
                                if(!IsEmptyEntry( v))
                                    return v;
                                else
                                    low = v;
                            return low;
                        }
                    case PivotOperation.List:
                        return ListString(values);
                    case PivotOperation.Sum:
                        {
                            // With no type, Sum returns a double even for integer input, for
                            // example 1 and 2 give 3.0.
                            if (type == null)
                                return SumDouble(values);
                            else if (ECTypeHelper.IsInteger(type))
                                return SumInt(values);
                            else if (ECTypeHelper.IsLong(type))
                                return SumLong(values);
                            else if (ECTypeHelper.IsDouble(type))
                                return SumDouble(values);
                            else if (ECTypeHelper.IsString(type))
                                return SumString(values);
                            else if (ECTypeHelper.IsDateTime(type))
                                return new DateTime(SumLong(values));
                            else if (ECTypeHelper.IsBoolean(type))
                                return SumBoolean(values);
                            break;
                        }
                    // Any operation without its own case, None included, returns the number of
                    // values, empty ones counted too.
                    case PivotOperation.Count:
                    default:
                        return values.Count;
                    // This divides by every value, empty ones included, which count as 0. An empty
                    // collection gives NaN.
                    case PivotOperation.Average:
                        return Average(values);
                    case PivotOperation.Max:
                        {
                            if (type == null)
                                return MaxDouble(values);
                            else if (ECTypeHelper.IsInteger(type))
                                return MaxInt(values);
                            else if (ECTypeHelper.IsLong(type))
                                return MaxLong(values);
                            else if (ECTypeHelper.IsDouble(type))
                                return MaxDouble(values);
                            else if (ECTypeHelper.IsString(type))
                                return MaxString(values);
                            else if (ECTypeHelper.IsDateTime(type))
                                return new DateTime(MaxLong(values));
                            else if (ECTypeHelper.IsBoolean(type))
                                return MaxBool(values);
                            break;
                        }
                    case PivotOperation.Min:
                        {
                            if (type == null)
                                return MinDouble(values);
                            else if (ECTypeHelper.IsInteger(type))
                                return MinInt(values);
                            else if (ECTypeHelper.IsLong(type))
                                return MinLong(values);
                            else if (ECTypeHelper.IsDouble(type))
                                return MinDouble(values);
                            else if (ECTypeHelper.IsString(type))
                                return MinString(values);
                            else if (ECTypeHelper.IsDateTime(type))
                                return new DateTime(MinLong(values));
                            else if (ECTypeHelper.IsBoolean(type))
                                return MinBool(values);
                            break;
                        }
                }
            }
            catch (FormatException fe)
            {
                throw new ArgumentException("Error applying pivot operation:  Invalid entry conversion.", fe);
            }
            throw new ArgumentException("Operation " + op + " not supported for type " + type + ".");
        }

        /// <summary>
        /// Empty values are read as 0, which lowers Min and Average. Other objects are parsed from
        /// their text with the current culture.
        /// </summary>
        private static IEnumerable<double> GetDoubleEnumerator(IEnumerable<object> values)
        {
            foreach (object o in values)
                if (IsEmptyEntry(o))
                    yield return 0;
                else if (o is double) yield return (double)o;
                else if (o is int) yield return (double)(int)o;
                else if (o is long) yield return (double)(long)o;
                else if (o is bool) yield return (bool)o ? 1 : 0;
                else if (o is DateTime) yield return ((DateTime)o).Ticks;
                else yield return Double.Parse(o.ToString());
        }
        /// <summary>
        /// Doubles are rounded by adding 0.5 and truncating, so 2.5 gives 3 but -2.5 gives -2.
        /// Longs and DateTime ticks are cast unchecked and can wrap around.
        /// </summary>
        private static IEnumerable<int> GetIntEnumerator(IEnumerable<object> values)
        {
            foreach (object o in values)
                if (IsEmptyEntry(o))
                    yield return 0;
                else if (o is int) yield return (int)o;
                else if (o is long) yield return (int)(long)o;
                else if (o is double) yield return (int)((double)o + 0.5);
                else if (o is bool) yield return (bool)o ? 1 : 0;
                else if (o is DateTime) yield return (int)((DateTime)o).Ticks;
                else yield return Int32.Parse(o.ToString());
        }
        private static IEnumerable<long> GetLongEnumerator(IEnumerable<object> values)
        {
            foreach (object o in values)
                if (IsEmptyEntry(o))
                    yield return 0L;
                else if (o is long) yield return (long)o;
                else if (o is int) yield return (int)o;
                else if (o is double) yield return (long)((double)o + 0.5);
                else if (o is bool) yield return (bool)o ? 1 : 0;
                else if (o is DateTime) yield return ((DateTime)o).Ticks;
                else yield return Int64.Parse(o.ToString());
        }
        /// <summary>
        /// Empty values read as false. Numbers are true when not zero, and any other text must
        /// parse as "True" or "False" or a FormatException is raised.
        /// </summary>
        private static IEnumerable<bool> GetBoolEnumerator(IEnumerable<object> values)
        {
            foreach (object o in values)
                if (IsEmptyEntry(o))
                    yield return false;
                else if (o is bool) yield return (bool)o;
                else if (o is int) yield return ((int)o == 0 ? 0 : 1) != 0;
                else if (o is long) yield return ((long)o == 0L ? 0 : 1) != 0;
                else if (o is double) yield return ((double)o == 0 ? 0 : 1) != 0;
                else if (o is DateTime) yield return (((DateTime)o).Ticks == 0L ? 0 : 1) != 0;
                else yield return Boolean.Parse(o.ToString());
        }
        private static IEnumerable<string> GetStringEnumerator(IEnumerable<object> values)
        {
            foreach (object o in values)
                if (IsEmptyEntry(o))
                    yield return "";
                else
                    yield return o.ToString();
        }

        private static int SumInt(IEnumerable<object> values)
        {
            int sum = 0;
            foreach (int i in GetIntEnumerator(values))
                sum += i;
            return sum;
        }
        private static long SumLong(IEnumerable<object> values)
        {
            long sum = 0;
            foreach (long i in GetLongEnumerator(values))
                sum += i;
            return sum;
        }
        private static double SumDouble(IEnumerable<object> values)
        {
            double sum = 0;
            foreach (double i in GetDoubleEnumerator(values))
                sum += i;
            return sum;
        }
        private static string SumString(IEnumerable<object> values)
        {
            StringBuilder sb = new StringBuilder();
            foreach (string s in GetStringEnumerator(values))
                sb.Append(s);
            return sb.ToString();
        }
        /// <summary>
        /// Empty values still take a slot, so null, "a", "" gives ",a,".
        /// </summary>
        private static string ListString(IEnumerable<object> values)
        {
            StringBuilder sb = new StringBuilder();
            bool first = true;
            foreach (string s in GetStringEnumerator(values))
            {
                if (first)
                    first = false;
                else
                    sb.Append(',');
                sb.Append(s);
            }
            return sb.ToString();
        }
        private static int SumBoolean(IEnumerable<object> values)
        {
            int sum = 0;
            foreach (bool i in GetBoolEnumerator(values))
                sum += i ? 1 : 0;
            return sum;
        }

        /// <summary>
        /// Values are enumerated twice, once for the sum and once for Count; both see the whole
        /// collection, empty entries included.
        /// </summary>
        private static double Average(ICollection<object> values)
        {
            return SumDouble(values) / (double)values.Count;
        }

        /// <summary>
        /// With no values this returns int.MinValue; the long and double versions likewise return
        /// long.MinValue and negative infinity.
        /// </summary>
        private static int MaxInt(IEnumerable<object> values)
        {
            int max = int.MinValue;
            foreach (int i in GetIntEnumerator(values))
                max = Math.Max(max, i);
            return max;
        }
        private static long MaxLong(IEnumerable<object> values)
        {
            long max = long.MinValue;
            foreach (long i in GetLongEnumerator(values))
                max = Math.Max(max, i);
            return max;
        }
        private static double MaxDouble(IEnumerable<object> values)
        {
            double max = double.NegativeInfinity;
            foreach (double i in GetDoubleEnumerator(values))
                max = Math.Max(max, i);
            return max;
        }
        /// <summary>
        /// True if any value is true. An empty collection gives false.
        /// </summary>
        private static bool MaxBool(IEnumerable<object> values)
        {
            foreach (bool i in GetBoolEnumerator(values))
                if (i)
                    return true;
            return false;
        }
        /// <summary>
        /// CompareTo uses the current culture. Empty entries become "" and win Min whenever they
        /// are present.
        /// </summary>
        private static string MaxString(IEnumerable<object> values)
        {
            string max = null;
            foreach (string i in GetStringEnumerator(values))
                if (max == null)
                    max = i;
                else if (max.CompareTo(i) < 0)
                    max = i;
            return max;
        }

        /// <summary>
        /// With no values this returns int.MaxValue; the long and double versions return
        /// long.MaxValue and positive infinity.
        /// </summary>
        private static int MinInt(IEnumerable<object> values)
        {
            int min = int.MaxValue;
            foreach (int i in GetIntEnumerator(values))
                min = Math.Min(min, i);
            return min;
        }
        private static long MinLong(IEnumerable<object> values)
        {
            long min = long.MaxValue;
            foreach (long i in GetLongEnumerator(values))
                min = Math.Min(min, i);
            return min;
        }
        public static double MinDouble(IEnumerable<object> values)
        {
            double min = double.PositiveInfinity;
            foreach (double i in GetDoubleEnumerator(values))
                min = Math.Min(min, i);
            return min;
        }
        /// <summary>
        /// False if any value is false. An empty collection gives true.
        /// </summary>
        private static bool MinBool(IEnumerable<object> values)
        {

            foreach (bool i in GetBoolEnumerator(values))
                if (!i)
                    return false;
            return true;
        }
        private static string MinString(IEnumerable<object> values)
        {
            string min = null;
            foreach (string i in GetStringEnumerator(values))
                if (min == null)
                    min = i;
                else if (min.CompareTo(i) > 0)
                    min = i;
            return min;
        }

        #endregion
        /// <summary>
        /// For saving memory based on number of roles.  Basically listifies the valueMapper
        /// </summary>
        internal void Compress()
        {
            // The selected entries are copied out first because GetEnabledPivotHeaders reads
            // m_ValueMapper lazily, and clearing the list while it is being read would break the
            // loop. Unselected entries are dropped for good.
            List<PivotColumnEntry> mapper = new List<PivotColumnEntry>(GetEnabledPivotHeaders());
            m_ValueMapper.Clear();
            m_ValueMapper.AddRange(mapper);
        }
    }
}
