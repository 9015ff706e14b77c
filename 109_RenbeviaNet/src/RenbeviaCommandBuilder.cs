using System;
using System.ComponentModel;
using System.Data;
using System.Data.Common;

namespace Renbevia.Net
{
    /// <summary>
    /// The Renbevia data provider's implementation of DbCommandBuilder.
    /// </summary>
    public abstract class RenbeviaCommandBuilder : DbCommandBuilder
    {
        /// <summary>
        /// Constructor for RenbeviaCommandBuilder that uses the default DataAdapter.
        /// </summary>
        public RenbeviaCommandBuilder()
        {
            RenbeviaLog.LogFunctionEntrance();
        }

        /// <summary>
        /// Constructor for RenbeviaCommandBuilder that initializes built-in command
        /// logic with a RenbeviaDataAdapter.
        /// </summary>
        /// <param name="dataAdapter">the DataAdapter to link to this CommandBuilder</param>
        public RenbeviaCommandBuilder(RenbeviaDataAdapter dataAdapter)
        {
            RenbeviaLog.LogFunctionEntrance(dataAdapter);
            this.DataAdapter = dataAdapter;
        }

        /// <summary>
        /// Gets or sets a RenbeviaDataAdapter object (including parameter definitions)
        /// that is used to retrieve values from the data source for assignment back
        /// to the Value property.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        new public RenbeviaDataAdapter DataAdapter
        {
            get { return base.DataAdapter as RenbeviaDataAdapter; }
            set { base.DataAdapter = value; }
        }

        /// <summary>
        /// Apply settings to parameter.
        /// </summary>
        /// <param name="parameter">the parameter to apply the settings to.</param>
        /// <param name="row">the row corresponding to the data being represented by the
        /// parameter.</param>
        /// <param name="statementType">the type of statement to be issued.</param>
        /// <param name="whereClause">whether the data is being used as a where
        /// clause.</param>
        protected override void ApplyParameterInfo(DbParameter parameter, DataRow row, StatementType statementType, bool whereClause)
        {
            RenbeviaLog.LogFunctionEntrance(parameter, row, statementType, whereClause);

            // The adapter is expected to supply RenbeviaParameter instances; another DbParameter
            // type makes p null and fails on the next line.
            RenbeviaParameter p = parameter as RenbeviaParameter;
            // The schema row must hold a RenbeviaType in ProviderType and shorts in
            // NumericPrecision and NumericScale; other boxed types fail the unboxing casts.
            p.RenbeviaType = (RenbeviaType)row[SchemaTableColumn.ProviderType];
            p.Precision = (short)row[SchemaTableColumn.NumericPrecision];
            p.Scale = (short)row[SchemaTableColumn.NumericScale];
        }

        /// <summary>
        /// Gets the automatically generated command object used to perform deletions.
        /// Use DeleteCommand to access delete commands.
        /// </summary>
        /// <returns>the delete command to perform deletions.</returns>
        public RenbeviaCommand GetDeleteCommand()
        {
            RenbeviaLog.LogFunctionEntrance();
            return base.GetDeleteCommand() as RenbeviaCommand;
        }

        /// <summary>
        /// Gets the automatically generated command object used to perform deletions.
        /// </summary>
        /// <param name="useColumnsForParameterNames">whether or not the source columns
        /// should be used for the parameter names.</param>
        /// <returns>the delete command to perform deletions.</returns>
        public RenbeviaCommand GetDeleteCommand(bool useColumnsForParameterNames)
        {
            RenbeviaLog.LogFunctionEntrance(useColumnsForParameterNames);
            return base.GetDeleteCommand(useColumnsForParameterNames) as RenbeviaCommand;
        }

        /// <summary>
        /// Gets the automatically generated command object used to perform insertions.
        /// </summary>
        /// <returns>the insert command to perform insertions.</returns>
        public RenbeviaCommand GetInsertCommand()
        {
            RenbeviaLog.LogFunctionEntrance();
            return base.GetInsertCommand() as RenbeviaCommand;
        }

        /// <summary>
        /// Gets the automatically generated command object used to perform insertions.
        /// </summary>
        /// <param name="useColumnsForParameterNames">whether or not the source columns
        /// should be used for the parameter names.</param>
        /// <returns>the insert command to perform insertions.</returns>
        public RenbeviaCommand GetInsertCommand(bool useColumnsForParameterNames)
        {
            RenbeviaLog.LogFunctionEntrance(useColumnsForParameterNames);
            return base.GetInsertCommand(useColumnsForParameterNames) as RenbeviaCommand;
        }

        /// <summary>
        /// Returns the name of the parameter for the given parameter ordinal.
        /// </summary>
        /// <param name="parameterOrdinal">the ordinal of the parameter.</param>
        /// <returns>the name of the parameter.</returns>
        protected override string GetParameterName(Int32 parameterOrdinal)
        {
            RenbeviaLog.LogFunctionEntrance(parameterOrdinal);
            // Ordinal 3 gives "@p3"; the placeholder in the command text has the same form.
            return "@p" + parameterOrdinal;
        }

        /// <summary>
        /// Given a parameter ordinal, returns the placeholder name for a parameter.
        /// </summary>
        /// <param name="parameterOrdinal">the parameter ordinal to obtain the placeholder
        /// for.</param>
        /// <returns>the placeholder name for the parameter ordinal.</returns>
        protected override string GetParameterPlaceholder(Int32 parameterOrdinal)
        {
            RenbeviaLog.LogFunctionEntrance(parameterOrdinal);
            return GetParameterName(parameterOrdinal);
        }

        /// <summary>
        /// Gets the automatically generated command object used to perform updates.
        /// </summary>
        /// <returns>the update command to be used.</returns>
        public RenbeviaCommand GetUpdateCommand()
        {
            RenbeviaLog.LogFunctionEntrance();
            return base.GetUpdateCommand() as RenbeviaCommand;
        }

        /// <summary>
        /// Gets the automatically generated command object used to perform updates.
        /// </summary>
        /// <param name="useColumnsForParameterNames">whether or not the source columns
        /// should be used for the parameter names.</param>
        /// <returns>the update command to be used.</returns>
        public RenbeviaCommand GetUpdateCommand(bool useColumnsForParameterNames)
        {
            RenbeviaLog.LogFunctionEntrance(useColumnsForParameterNames);
            return base.GetUpdateCommand(useColumnsForParameterNames) as RenbeviaCommand;
        }

        /// <summary>
        /// Sets the handler to receive OnRowUpdating events at design time.
        /// </summary>
        /// <param name="adapter">the adapter.</param>
        protected override void SetRowUpdatingHandler(DbDataAdapter adapter)
        {
            RenbeviaLog.LogFunctionEntrance(adapter);
            if (adapter == null)
            {
                throw new ArgumentNullException();
            }

            (adapter as RenbeviaDataAdapter).RowUpdating -= 
                new RenbeviaRowUpdatingEventHandler(this.RowUpdatingHandler);

            (adapter as RenbeviaDataAdapter).RowUpdating += 
                new RenbeviaRowUpdatingEventHandler(this.RowUpdatingHandler);
        }

        /// <summary>
        /// Delegate for row updating event.
        /// </summary>
        /// <param name="sender">the sender.</param>
        /// <param name="e">the event details.</param>
        private void RowUpdatingHandler(object sender, RowUpdatingEventArgs e)
        {
            // The adapter's event has a Renbevia delegate type, so this wrapper forwards it to the
            // base handler.
            base.RowUpdatingHandler(e);
        }
    }
}
