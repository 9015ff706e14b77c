using System.Data;
using System.Data.Common;

namespace Renbevia.Net
{
	/// <summary>
	/// Provides data for the RenbeviaDataAdapter.RowUpdated event.
	/// </summary>
	public sealed class RenbeviaRowUpdatedEventArgs : RowUpdatedEventArgs
	{
		/// <summary>
		/// Initializes an instance of RenbeviaRowUpdatedEventArgs with the specified values.
		/// </summary>
		/// <param name="dataRow">The data row sent through the update operation.</param>
		/// <param name="command">The command executed during the update.</param>
		/// <param name="statementType">The executed statement type.</param>
		/// <param name="tableMapping">The mapping for the executed command.</param>
		public RenbeviaRowUpdatedEventArgs(DataRow dataRow, IDbCommand command,
			StatementType statementType, DataTableMapping tableMapping) :
			base(dataRow, command, statementType, tableMapping)
		{
		}

		/// <summary>
		/// The RenbeviaCommand executed during the update method.
		/// </summary>
		public new RenbeviaCommand Command
		{
			get
			{
				// The "as" cast returns null instead of throwing when the update ran a command
				// that is not a RenbeviaCommand; base.Command still exposes it in that case.
				return base.Command as RenbeviaCommand;
			}
		}
	}
}
