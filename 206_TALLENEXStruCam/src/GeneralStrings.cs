namespace TALLENEX.StruCam
{
    /// <summary>
    /// Message texts of the library.
    /// </summary>
    internal static class GeneralStrings
    {
        /// <summary>{0}: the error text.</summary>
        internal const string CamFileLoadProblem = "Problem loading the cam file: {0}";

        internal const string NoContractInHeader = "No contract";

        internal const string NoMarkInHeader = "No mark";

        /// <summary>{0}: the file name, {1}: the error text.</summary>
        internal const string UnableToLoadCatalogue = "Unable to load the stock size catalogue {0}: {1}";

        internal const string FailedCreateCatalog = "Failed to create the stock size catalogue: ";

        /// <summary>{0}: the line number.</summary>
        internal const string WARN_FLATSINVALIDVALUESONLINE = "Standard flats: invalid width or thickness on line {0}";

        /// <summary>{0}: the line number.</summary>
        internal const string WARN_FLATSINSUFFICENTVALUESONLINE = "Standard flats: line {0} needs a width and a thickness";
    }
}
