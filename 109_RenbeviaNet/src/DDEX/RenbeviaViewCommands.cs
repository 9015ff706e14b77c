using System.ComponentModel.Design;

namespace Renbevia.Net.DDEX
{
	/// <summary>
	/// Requested commands.
	/// </summary>
	static internal class RenbeviaViewCommands
	{
		#region Data

		// CommandSet for Registry based providers.
		private const string guidRegistryBasedProviderCmdSet = "{9F6CBC86-95AB-46ee-9D93-441C4CDF51D6}";

		// Global Create Table command id.
		private const int commandIdGlobalCreateTable = 0x1001;

		// Create Table command id.
		private const int commandIdCreateTable = 0x2001;

		// Drop Table command id.
		private const int commandIdDropTable = 0x2002;

		// Alter Table command id.
		private const int commandIdAlterTable = 0x2003;

		//The commands a Connection supports
		
		//Global Create Table
		static public CommandID GlobalCreateTable = new CommandID(new System.Guid(guidRegistryBasedProviderCmdSet), commandIdGlobalCreateTable);
		//Create Table
		static public CommandID CreateTable = new CommandID(new System.Guid(guidRegistryBasedProviderCmdSet), commandIdCreateTable);
		//Drop Table
		static public CommandID DropTable = new CommandID(new System.Guid(guidRegistryBasedProviderCmdSet), commandIdDropTable);
		//Alter Table
		static public CommandID AlterTable = new CommandID(new System.Guid(guidRegistryBasedProviderCmdSet), commandIdAlterTable);

		#endregion
	}
}
