using System.Data;
using System.Data.Common;

namespace Renbevia.Net
{
    /// <summary>
    /// Fills data sets from Renbevia commands and writes their changes back; the command builder hooks its
    /// RowUpdating event.
    /// </summary>
    public sealed class RenbeviaDataAdapter : DbDataAdapter
    {
        public RenbeviaDataAdapter() { }

        public RenbeviaDataAdapter(RenbeviaCommand selectCommand) { SelectCommand = selectCommand; }

        public event RenbeviaRowUpdatingEventHandler RowUpdating;

        public event RenbeviaRowUpdatedEventHandler RowUpdated;

        public new RenbeviaCommand SelectCommand { get => (RenbeviaCommand)base.SelectCommand; set => base.SelectCommand = value; }

        public new RenbeviaCommand InsertCommand { get => (RenbeviaCommand)base.InsertCommand; set => base.InsertCommand = value; }

        public new RenbeviaCommand UpdateCommand { get => (RenbeviaCommand)base.UpdateCommand; set => base.UpdateCommand = value; }

        public new RenbeviaCommand DeleteCommand { get => (RenbeviaCommand)base.DeleteCommand; set => base.DeleteCommand = value; }

        protected override RowUpdatingEventArgs CreateRowUpdatingEvent(DataRow dataRow, IDbCommand command, StatementType statementType, DataTableMapping tableMapping) =>
            new RenbeviaRowUpdatingEventArgs(dataRow, command, statementType, tableMapping);

        protected override RowUpdatedEventArgs CreateRowUpdatedEvent(DataRow dataRow, IDbCommand command, StatementType statementType, DataTableMapping tableMapping) =>
            new RenbeviaRowUpdatedEventArgs(dataRow, command, statementType, tableMapping);

        protected override void OnRowUpdating(RowUpdatingEventArgs value) => RowUpdating?.Invoke(this, (RenbeviaRowUpdatingEventArgs)value);

        protected override void OnRowUpdated(RowUpdatedEventArgs value) => RowUpdated?.Invoke(this, (RenbeviaRowUpdatedEventArgs)value);
    }
}
