/*
 * Defines thirteen string constants, each equal to its own name, so code can name a collection
 * through a compile-time constant rather than a typed literal.
 */
namespace Renbevia.Net
{
	/// <summary>
	/// Static class containing the names of the schema collections supported by the provider.
	/// </summary>
	public static class RenbeviaMetaDataCollectionNames
	{
		#region Data

		/// <summary>
		/// Being const, each value is compiled into any assembly that uses it, so a change here
		/// only reaches those callers once they are rebuilt.
		/// </summary>
		public const string CatalogsOnly = "CatalogsOnly";
		public const string ColumnPrivileges = "ColumnPrivileges";
		public const string Columns = "Columns";
		public const string ForeignKeys = "ForeignKeys";
		public const string PrimaryKeys = "PrimaryKeys";
		public const string Procedures = "Procedures";
		public const string ProcedureColumns = "ProcedureColumns";
		public const string SchemasOnly = "SchemasOnly";
		public const string SpecialColumns = "SpecialColumns";
		public const string Statistics = "Statistics";
		public const string TablePrivileges = "TablePrivileges";
		public const string Tables = "Tables";
		public const string TableTypesOnly = "TableTypesOnly";

		#endregion
	}
}
