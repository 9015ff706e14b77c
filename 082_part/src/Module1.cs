/*
 * Appends the running assembly's ECSchemas Standard and Dgn subfolders to the process's
 * ECSCHEMA_PATH variable.
 */
#pragma warning disable 1418, 108, 114

internal class Module1
{
	internal static void InitSchemaPath()
	{
		string directoryName = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
		string environmentVariable = System.Environment.GetEnvironmentVariable("ECSCHEMA_PATH");
		// An unset variable concatenates as empty, so the value then begins with a semicolon.
		System.Environment.SetEnvironmentVariable("ECSCHEMA_PATH", environmentVariable + ";" + directoryName + "\\ECSchemas\\Standard\\;" + directoryName + "\\ECSchemas\\Dgn\\;");
	}
}
