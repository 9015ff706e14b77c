using System.Data;
using System.Collections.Generic;

using Bentley.Transformation.Denormalization;

namespace Bentley.IModel.Core
{
    /// <summary>Represents a denormalized view of an IModel as defined in an .xview file.</summary>
    public class IModelView
        {
        /// <summary>
        /// Loaded on construction; per-table results are cached by name in m_results for the life
        /// of the view.
        /// </summary>
        private Bentley.Transformation.Denormalization.Transformation m_transformation;
        private IModel imodel;
        private Dictionary<string, Result> m_results = new Dictionary<string, Result>();

        /// <summary>Initialize a denormalized view from a named .xview file and an IModel.</summary>
        /// <param name="m">@SUPPRESS_UHT@</param>
        /// <param name="ViewName">@SUPPRESS_UHT@</param>
        public IModelView(IModel m, string ViewName)
            {
            m_transformation = Bentley.Transformation.Denormalization.Transformation.Load(ViewName);
            imodel = m;
            }

        /// <summary>Name of the .xview file this denormalized view was loaded from.</summary>
        /// <value>@SUPPRESS_UHT@</value>
        public string Name { get { return m_transformation.Name; } }

        /// <summary>List of the table names in this view.</summary>
        /// <value>@SUPPRESS_UHT@</value>
        public List<string> Tables
            {
            get
                {
                List<string> tables = new List<string>();
                foreach (Configuration conf in m_transformation.Configurations)
                    tables.Add(conf.Name);

                return tables;
                }
            }

        /// <summary>Returns the specified table as a <see cref="System.Data.DataTable"/>.</summary>
        /// <param name="tabelName">@SUPPRESS_UHT@</param>
        /// <returns>@SUPPRESS_UHT@</returns>
        public DataTable this [string tabelName]
            {
            get
                {
                // A cached result is returned without rebuilding, so later model changes are not
                // reflected in tables already fetched.
                if (m_results.ContainsKey(tabelName))
                    return m_results[tabelName].GetTable();

                Model m = new Model(imodel.Connection, false);

                Configuration conf = m_transformation.GetConfiguration(tabelName);
                // An unknown table name returns null and nothing is cached, so a later call with
                // that name tries again.
                if (null == conf)
                    return null;

                Result result = new Result(m, conf);
                m_results.Add(tabelName, result);
                return result.GetTable();
                }
            }

        /// <summary>Returns the specified table as a <see cref="DataTable"/>, plus table metadata.</summary>
        /// <param name="tableName">Name of the table to be returned.</param>
        /// <param name="tableMetaData">Table metadata retrieved.</param>
        /// <returns>The <see cref="DataTable"/>.</returns>
        public DataTable GetTable(string tableName, out TableMetaData tableMetaData)
            {
            Result outputResult = null;
            tableMetaData = null;

            // Shares the same cache as the indexer, so a table built by either path is reused by
            // the other.
            if (m_results.ContainsKey(tableName))
                {
                outputResult = m_results[tableName];
                }
            else
                {
                Model m = new Model(imodel.Connection, false);

                Configuration conf = m_transformation.GetConfiguration(tableName);
                if (null == conf)
                    return null;

                outputResult = new Result(m, conf);
                m_results.Add(tableName, outputResult);
                }

            return outputResult.GetTable(out tableMetaData);
            }
        }
}
