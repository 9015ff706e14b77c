/*
 * Holds the driver's shared constants and its localized message lookup, plus a struct that carries
 * per-connection settings such as the DBF path and maximum string column size.
 */
using System.Resources;
using System.Reflection;
using System.Threading;

namespace Bentley.DgnODBCDriver
    {
    /// <summary> Defines constants and methods used by the DgnODBC Driver </summary>
    internal static class DgnODBC
        {
        public const string DBF_KEY = "DBF";
        public const string DATAFILE_EXTENSION = "dgn";
        public const string MAX_STRING_COLUMN_SIZE_KEY = "DEFAULTMAXCOLUMNSIZE";
        public const int DEFAULT_MAX_STRING_COLUMN_SIZE = 255;
        public const string IMODEL = "imodel";
        public const string CLASSES = "BaseClasses";
        public const string QUERYFOLDER = "QueryFolder";
        public const string DELIMITER = " | ";
        static ResourceManager Messages;
        /// <summary>
        /// Looks up the key in the loaded resources for the calling thread's current culture, so
        /// the same key can give different text on threads with different cultures.
        /// </summary>
        public static string GetMessage (string key) { return Messages.GetString(key, System.Threading.Thread.CurrentThread.CurrentCulture); }
        static DgnODBC()
            {
            // The static constructor loads the resource manager from the executing assembly before
            // GetMessage's first use.
            Messages = new System.Resources.ResourceManager("Bentley.DgnODBCDriver.QSMessage", Assembly.GetExecutingAssembly());
            }
        }

    /// <summary> Struct representing the connection settings for this Driver </summary>
    internal struct Settings
        {
        public string DbfPath { get; set; }

        public int MaxStringColumnSize { get; set; }

        public string imodel {get; set; }  

        public string classes { get; set; }

        public string queryfolder { get; set; }
        }
    }
