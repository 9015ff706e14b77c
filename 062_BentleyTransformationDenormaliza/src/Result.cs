/*
 * Runs a model query for one configuration and exposes its rows either as a forward-only cursor or
 * as a DataTable. The constructors store the model and configuration, can load transformation-only
 * schemas and classes, and read the initial column list. Column properties, their names and a
 * name-to-position map are each computed on first use and then cached. The query starts lazily on
 * the first cursor move, and rewinding reruns it only when rows have been read since it last
 * started.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

using Bentley.ECSystem.Repository;

namespace Bentley.Transformation.Denormalization
{
    public class Result : IResult
    {
        /// <summary>
        /// Stays false until the first query starts, so whichever cursor method is called first
        /// starts it.
        /// </summary>
        bool m_initialized = false;

        IEnumerable<DataRowAsList> Table;
        /// <summary>
        /// Replaced by a fresh enumerator over Table each time StartQuery runs.
        /// </summary>
        IEnumerator<DataRowAsList> CurrentRow;
        Model ModelFile;
        Configuration Config;

        /// <summary>
        /// Filled by the constructor from GetAllColumns and overwritten by every StartQuery; Colums
        /// reads it only once, when it is first computed.
        /// </summary>
        List<string> Headers;
        List<string> FinalHeaders;
        List<IECProperty> FinalHeaderProperties;

        Dictionary<string, int> FinalHeadersIndexMap;

        /// <summary>
        /// Rewinds, copies every remaining row, and leaves the cursor past the last row.
        /// </summary>
        public DataTable GetTable()
        {
            DataTable dt = new DataTable();

            // Columns with the same property name are added once; the source position of each
            // added column is kept so the values line up.
            List<int> sourceIndexes = new List<int>();
            // Example: property names A, B, A give columns A and B with sourceIndexes [0, 1], so
            // the values at the second A position are never copied.
            int index = 0;
            foreach (IECProperty property in Colums)
            {
                if (!dt.Columns.Contains(property.Name))
                {
                    dt.Columns.Add(property.Name);
                    sourceIndexes.Add(index);
                }
                index++;
            }

            MoveToBeforeFirstRow();

            while (MoveToNextRow())
            {
                DataRow dtRow = dt.Rows.Add();
                for (int i = 0; i < dt.Columns.Count; i++)
                {
                    // Values are copied from the source position recorded for each column.
                    dtRow[i] = GetData(sourceIndexes[i]);
                }
            }

            return dt;
        }

        /// <summary>
        /// Column metadata comes from the first property with each name, and the backing instances
        /// are recorded for each row.
        /// </summary>
        public DataTable GetTable(out TableMetaData tableMetaData)
        {
            tableMetaData = new TableMetaData();
            DataTable dt = new DataTable();
            List<int> sourceIndexes = new List<int>();
            int index = 0;
            foreach (IECProperty property in Colums)
            {
                if (!dt.Columns.Contains(property.Name))
                {
                    DataColumn columnAdded = dt.Columns.Add(property.Name);
                    tableMetaData.SetColumnMetaData(columnAdded, property);
                    sourceIndexes.Add(index);
                }
                index++;
            }

            MoveToBeforeFirstRow();

            while (MoveToNextRow())
            {
                DataRow dtRow = dt.Rows.Add();
                for (int i = 0; i < dt.Columns.Count; i++)
                {
                    dtRow[i] = GetData(sourceIndexes[i]);
                }

                // Rows.Count - 1 is the index of the row added just above.
                tableMetaData.AddBackingInstancesForRow(dt.Rows.Count - 1, GetBackingInstancesForCurrentRow());
            }

            return dt;
        }

        /// <summary>
        /// This constructor and the file-based one load the transformation and pass through the
        /// constructor below, which loads the classes.
        /// </summary>
        public Result(RepositoryConnection connection, string transformfile, string configname) :
            this(new Model(connection, false), Transformation.Load(transformfile), configname)
        {
        }

        public Result(string imodelfile, string transformfile, string configname) :
            this(new Model(imodelfile, false), Transformation.Load(transformfile), configname)
        {
        }

        public Result(Model model, Transformation transform, string configName) :
            this(model, transform.GetConfiguration(configName), true)
        {
        }

        /// <summary>
        /// Passes false, so no transformation-only schemas or classes are loaded here.
        /// </summary>
        public Result(Model model, Configuration config) :
            this(model, config, false)
        {
        }

        /// <summary>
        /// True from each StartQuery until the next MoveToNextRow; it tells MoveToBeforeFirstRow
        /// whether a rerun is needed.
        /// </summary>
        Boolean atBeginning = true;

        public Result(Model model, Configuration config, Boolean loadclasses)
        {
            ModelFile = model;
            Config = config;

            if (loadclasses)
            {
                ModelFile.LoadTransformationOnlySchemasAndClasses(Config, true);
            }
            
            Headers = ModelFile.GetAllColumns(Config);
        }

        public List<IECProperty> Colums
        {
            get
            {
                if (FinalHeaderProperties != null)
                    return FinalHeaderProperties;

                // Built from Headers as they stand at first access: the constructor's list, or the
                // query's list if a query has already run.
                List<IECProperty> headerList = new List<IECProperty>(ModelFile.GetExpectedPropertyAfterUnPivot(Config, Headers));
                FinalHeaderProperties = headerList;
                return FinalHeaderProperties;
            }
        }

        public List<string> ColumnsAsString
        {
            get
            {
                if (FinalHeaders != null)
                    return FinalHeaders;

                List<IECProperty> colums = Colums;
                List<string> list = new List<string>(colums.Count);

                foreach (IECProperty column in colums)
                {
                    // The placeholder keeps this list the same length and order as Colums, so
                    // positions still match.
                    if (column == null)
                        list.Add("NULL");
                    else
                        list.Add(column.Name);
                }
                FinalHeaders = list;
                return list;
            }
        }

        public Dictionary<string, int> ColumnToIndexMap
        {
            get
            {
                if (FinalHeadersIndexMap != null)
                    return FinalHeadersIndexMap;

                List<string> list = ColumnsAsString;

                FinalHeadersIndexMap = new Dictionary<string, int>();

                for (int i = 0; i < list.Count; i++)
                {
                    // For duplicate column names, including more than one "NULL", the first
                    // position is kept.
                    if (!FinalHeadersIndexMap.ContainsKey(list[i]))
                        FinalHeadersIndexMap.Add(list[i], i);
                }

                return FinalHeadersIndexMap;
            }
        }

        /// <summary>
        /// Example: after three rows are read, this reruns the query; a second call right after
        /// does nothing, because atBeginning is true again.
        /// </summary>
        public void MoveToBeforeFirstRow()
        {
            if (!m_initialized)
            {
                StartQuery();
                m_initialized = true;
            }
            else
            {
                if (!atBeginning)
                    StartQuery();
            }
        }

        public bool MoveToNextRow()
        {
            if (!m_initialized)
            {
                StartQuery();
                m_initialized = true;
            }

            // Cleared before MoveNext, so even a call that returns false makes the next rewind
            // rerun the query.
            atBeginning = false;           

            return CurrentRow.MoveNext();
        }

        /// <summary>
        /// The column is a position in the current row, valid only after MoveToNextRow has returned
        /// true.
        /// </summary>
        public object GetData(int column)
        {
            return CurrentRow.Current[column];
        }

        public object GetData(string column)
        {
            // The Dictionary indexer throws KeyNotFoundException for a name that is not in the
            // map.
            return GetData(ColumnToIndexMap[column]);
        }

        public List<IECInstance> GetBackingInstancesForCurrentRow()
        {
            // These are the instances the current row was built from.
            return CurrentRow.Current.BackingInstances;
        }

        public void Close()
        {
            ModelFile.Close();
        }

        private void StartQuery()
        {
            // The query returns its column names through the out parameter, replacing Headers.
            Table = ModelFile.Query(Config, out Headers);

            // A null result becomes an empty table, so MoveToNextRow simply returns false.
            if (Table == null)
            {
                Headers = new List<string>();
                Table = new List<DataRowAsList>();                
            }
            
            CurrentRow = Table.GetEnumerator();

            atBeginning = true;
        }

    }
}
