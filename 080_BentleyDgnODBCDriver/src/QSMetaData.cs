namespace Bentley.DgnODBCDriver
{
    /// <summary>
    /// SQL names of the design file's names: spaces, hyphens and dots become '_', so "my file.dgn" gives
    /// "my_file_dgn" and schema "Plant.01.00" gives "Plant_01_00".
    /// </summary>
    internal static class QSMetaData
    {
        public static string Normalize(string name)
        {
            return name.Replace(" ", "_").Replace("-", "_").Replace(".", "_");
        }

        public static string NormalizeTableName(string name)
        {
            return Normalize(name);
        }
    }
}
