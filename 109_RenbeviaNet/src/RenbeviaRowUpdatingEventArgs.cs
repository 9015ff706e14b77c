namespace Renbevia.Net
{
    using System.Data;
    using System.Data.Common;

    /// <summary>
    /// Event data for the row updating event of a Renbevia data adapter.
    /// </summary>
    public sealed class RenbeviaRowUpdatingEventArgs : RowUpdatingEventArgs
    {
        public RenbeviaRowUpdatingEventArgs(DataRow dataRow, IDbCommand command, StatementType statementType, DataTableMapping tableMapping) : base(dataRow, command, statementType, tableMapping)
        {
        }

        /// <summary>
        /// This hides the base Command with a typed one. It returns null when the command is not a
        /// RenbeviaCommand.
        /// </summary>
        public new RenbeviaCommand Command
        {
            get { return base.Command as RenbeviaCommand; }
        }
    }
}
