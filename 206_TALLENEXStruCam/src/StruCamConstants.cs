namespace TALLENEX.StruCam
{
    using System.IO;

    /// <summary>
    /// Defines the <see cref="StruCamConstants" />.
    /// </summary>
    public static class StruCamConstants
    {
        #region Fields

        /// <summary>
        /// Defines the CAMFILEEXTENSION.
        /// </summary>
        public static string CAMFILEEXTENSION;

        /// <summary>
        /// Defines the FITTINGFILEEXTENSION.
        /// </summary>
        public static string FITTINGFILEEXTENSION;

        /// <summary>
        /// Defines the ZERO.
        /// </summary>
        public const double ZERO = 0.00000001;

        /// <summary>
        /// Defines the MMPERINCH.
        /// </summary>
        public const double MMPERINCH = 25.4;

        /// <summary>
        /// Defines the SIXTEEN.
        /// </summary>
        public const double SIXTEEN = 16.0;

        /// <summary>
        /// Defines the ANGLETOLERANCE.
        /// </summary>
        public const double ANGLETOLERANCE = 0.001;

        /// <summary>
        /// Defines the ZEROTOLERANCE.
        /// </summary>
        public const double ZEROTOLERANCE = 0.001;

        /// <summary>
        /// Defines the STANDARDFLATSTOLERANCE.
        /// </summary>
        public const double STANDARDFLATSTOLERANCE = 0.01;

        /// <summary>
        /// Defines the CAMLIST.
        /// </summary>
        public const string CAMLIST = "cam.lst";

        /// <summary>
        /// Defines the CAMLISTFOLDER.
        /// </summary>
        public static readonly string CAMLISTFOLDER;

        /// <summary>
        /// Defines the MAXMODELLENGTH.
        /// </summary>
        public const int MAXMODELLENGTH = 80;

        /// <summary>
        /// Defines the DEGREESSTORADIANS.
        /// </summary>
        public const double DEGREESSTORADIANS = 0.017453292519943295;

        /// <summary>
        /// Defines the RADIANSTODEGREES.
        /// </summary>
        public const double RADIANSTODEGREES = 57.29577951308232;

        /// <summary>
        /// Defines the MMTOINCHES.
        /// </summary>
        public const double MMTOINCHES = 0.03937;

        /// <summary>
        /// Defines the SAMEPOINT.
        /// </summary>
        public const double SAMEPOINT = 0.01;

        /// <summary>
        /// Defines the RegistryVersion.
        /// </summary>
        public const string RegistryVersion = "Strucad16";

        /// <summary>
        /// Defines the StruCADRegistryLocation.
        /// </summary>
        public const string StruCADRegistryLocation = @"SOFTWARE\{Version}\Directories\Default";

        /// <summary>
        /// Defines the StrucadEnvVar
        /// </summary>
        public const string StrucadEnvVar = @"STRUCAD";

        /// <summary>
        /// Defines the VersionPathReplace.
        /// </summary>
        public const string VersionPathReplace = "{Version}";

        /// <summary>
        /// Defines the StruCADRegistryLocationValue.
        /// </summary>
        public const string StruCADRegistryLocationValue = "STRUDATA";

        /// <summary>
        /// Defines the StruCADLocationDirectory.
        /// </summary>
        public const string StruCADLocationDirectory = @"Strucad";

        /// <summary>
        /// Defines the VERSIONV11.
        /// </summary>
        public const int VERSIONV11 = 15;

        /// <summary>
        /// Defines the VERSIONV11DUTCH.
        /// </summary>
        public const int VERSIONV11DUTCH = 20;

        /// <summary>
        /// Defines the VERSIONV11SCRIBE.
        /// </summary>
        public const int VERSIONV11SCRIBE = 21;

        /// <summary>
        /// Defines the VERSIONV12.
        /// </summary>
        public const int VERSIONV12 = 30;

        /// <summary>
        /// Defines the VERSIONV13.
        /// </summary>
        public const int VERSIONV13 = 31;

        /// <summary>
        /// Defines the NUMBEROFDECIMALPLACES.
        /// </summary>
        public const int NUMBEROFDECIMALPLACES = 3;

        /// <summary>
        /// Defines the BLANK.
        /// </summary>
        public const char BLANK = ' ';

        /// <summary>
        /// Defines the MAXIMUMNUBEROFUSERATTRUBUTES.
        /// </summary>
        public const int MAXIMUMNUBEROFUSERATTRUBUTES = 50;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes static members of the <see cref="StruCamConstants"/> class.
        /// </summary>
        static StruCamConstants()
        {
            // Runs once, before the first use of any member. Both extensions include their leading
            // dot.
            CAMFILEEXTENSION = ".cam";
            FITTINGFILEEXTENSION = ".fit";
            // Gives \cam\cam.lst on Windows; the leading separator lets it be appended directly to
            // a folder path that has no trailing separator.
            CAMLISTFOLDER = Path.DirectorySeparatorChar + @"cam" + Path.DirectorySeparatorChar + CAMLIST;
        }

        #endregion

        #region Enums

        /// <summary>
        /// Defines the <see cref="ImperialPrecision" />.
        /// </summary>
        public enum ImperialPrecision
        {
            /// <summary>
            /// Defines the SIXTEETH.
            /// </summary>
            SIXTEETH,

            /// <summary>
            /// Defines the THIRTYSECOND.
            /// </summary>
            THIRTYSECOND,

            /// <summary>
            /// Defines the SIXTYFOURTH.
            /// </summary>
            SIXTYFOURTH
        }

        #endregion
    }
}
