/*
 * Finds the language the program runs in. A prefix is read from the local-machine registry under
 * Software, the RegistryVersion key and Language, from the LANGUAGE_DLL value, with "Eng" as the
 * fallback. That prefix is matched against the entries of config\language.cfg under a shared
 * folder. All of this state is static, so the folder given to either constructor or to
 * StruCadFolder applies to the whole process and must be set before CurrentLanguage is first read.
 * The first successful lookup is cached. Assigning CurrentLanguage replaces the cache and writes
 * the prefix back to the registry.
 */
namespace TALLENEX.StruCam
{
    using TALLENEX.Shared.Utility;
    using TALLENEX.StruCam.Utility;
    using System;
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// Defines the <see cref="LanguageCodes" />
    /// </summary>
    public class LanguageCodes
    {
        #region Fields

        /// <summary>
        /// Defines the LanguageKey
        /// </summary>
        private static readonly string LanguageKey = "LANGUAGE_DLL";

        /// <summary>
        /// Defines the SoftwareRegPath
        /// </summary>
        private static readonly string SoftwareRegPath = "Software";

        /// <summary>
        /// Defines the LanguageRegPath
        /// </summary>
        private static readonly string LanguageRegPath = @"Language";

        /// <summary>
        /// Defines the DefaultLanguagePrefix
        /// </summary>
        private static readonly string DefaultLanguagePrefix = "Eng";

        /// <summary>
        /// Defines the LanguageLocation
        /// </summary>
        private static readonly string LanguageLocation = @"config\language.cfg";

        /// <summary>
        /// Defines the FileNamePosition
        /// </summary>
        private static readonly int FileNamePosition = 0;

        /// <summary>
        /// Defines the FilePrefixPosition
        /// </summary>
        private static readonly int FilePrefixPosition = 1;

        /// <summary>
        /// Defines the FileCulturePosition
        /// </summary>
        private static readonly int FileCulturePosition = 2;

        /// <summary>
        /// Defines the mCurrentLanguage
        /// </summary>
        private static LanguageData mCurrentLanguage = null;

        /// <summary>
        /// Defines the mStruCadFolder
        /// </summary>
        private static string mStruCadFolder = string.Empty;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="LanguageCodes"/> class.
        /// </summary>
        public LanguageCodes()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LanguageCodes"/> class.
        /// </summary>
        /// <param name="struCadFolder">The struCadFolder<see cref="string"/></param>
        public LanguageCodes(string struCadFolder)
        {
            // Writes the shared static folder, so creating any instance changes the folder that
            // every later lookup uses.
            mStruCadFolder = struCadFolder;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Sets the StruCadFolder
        /// </summary>
        public static string StruCadFolder
        {
            // Set-only, and it does not clear a language that is already cached, so later reads
            // keep returning the old one.
            set { mStruCadFolder = value; }
        }

        /// <summary>
        /// Gets or sets the CurrentLanguage
        /// </summary>
        public static LanguageData CurrentLanguage
        {
            get
            {
                // While the folder is still empty, GetCurrentLanguage returns null, and null
                // counts as not cached, so each read tries the lookup again until a folder is set.
                if (mCurrentLanguage == null)
                {
                    mCurrentLanguage = GetCurrentLanguage();
                }

                return mCurrentLanguage;
            }

            set
            {
                mCurrentLanguage = value;
                // The field is stored before the registry write, and the write reads the new
                // value's Prefix. A null value therefore throws after it has already cleared the
                // cache.
                RegistryAccess.SetLocalMachineValueNoLog(SoftwareRegPath + @"\" + StruCamConstants.RegistryVersion + @"\" + LanguageRegPath, LanguageKey, mCurrentLanguage.Prefix);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The GetCurrentLanguage
        /// </summary>
        /// <returns>The <see cref="LanguageData"/></returns>
        private static LanguageData GetCurrentLanguage()
        {
            LanguageData currentLanguage = null;

            // Without a folder no lookup is attempted, and null is returned.
            if (mStruCadFolder != string.Empty)
            {
                currentLanguage = new LanguageData();

                string prefix = DefaultLanguagePrefix;
                // The out argument overwrites the default that was set just above, so the default
                // is assigned again when the registry read reports failure.
                if (!RegistryAccess.GetLocalMachineValueNoLog(SoftwareRegPath + @"\" + StruCamConstants.RegistryVersion + @"\" + LanguageRegPath, LanguageKey, out prefix))
                {
                    prefix = DefaultLanguagePrefix;
                }

                currentLanguage.Prefix = prefix;
                currentLanguage.Prefix = currentLanguage.Prefix.Trim();

                // A prefix that is blank after trimming also falls back to "Eng".
                if (currentLanguage.Prefix.Length == 0)
                {
                    currentLanguage.Prefix = DefaultLanguagePrefix;
                }

                // A missing config file, or one with no matching entry, leaves Name and NetCulture
                // unset by this method, while Prefix is still filled in.
                List<LanguageData> allLanguages = LanguageCodes.GetAllLanguages(Path.Combine(mStruCadFolder, LanguageLocation));

                foreach (LanguageData languageDetail in allLanguages)
                {
                    // Prefixes are compared in upper case, so "eng" matches "Eng". The first
                    // matching entry wins and later duplicates are ignored.
                    if (languageDetail.Prefix.ToUpper() == currentLanguage.Prefix.ToUpper())
                    {
                        currentLanguage.NetCulture = languageDetail.NetCulture;
                        currentLanguage.Name = languageDetail.Name;
                        break;
                    }
                }
            }

            return currentLanguage;
        }

        /// <summary>
        /// The GetAllLanguages
        /// </summary>
        /// <param name="languageConfig">The languageConfig<see cref="string"/></param>
        /// <returns>The <see cref="List{LanguageData}"/></returns>
        public static List<LanguageData> GetAllLanguages(string languageConfig)
        {
            StreamReader textFile = null;
            List<LanguageData> allLanguages = new List<LanguageData>();

            // When there is no file, the result is an empty list rather than an exception.
            if (!File.Exists(languageConfig))
            {
                return allLanguages;
            }

            // Any failure stops the read, such as a line with fewer than three comma-separated
            // fields, which throws on the index; entries parsed before that line are still
            // returned.
            try
            {
                textFile = File.OpenText(languageConfig);

                string line = textFile.ReadLine();

                while (line != null)
                {
                    line = line.Trim();

                    if (line.Length > 0)
                    {
                        // Lines that start with '*' are comments and are skipped.
                        if (line[0] != '*')
                        {
                            // Fields are name, prefix and .NET culture, in that order: "English,
                            // Eng, en-GB" gives Name "English", Prefix "Eng" and NetCulture
                            // "en-GB". Fields after the third are ignored.
                            string[] parameter = line.Split(new char[] { ',' });

                            LanguageData language = new LanguageData();
                            language.Name = parameter[LanguageCodes.FileNamePosition].Trim();
                            language.Prefix = parameter[LanguageCodes.FilePrefixPosition].Trim();
                            language.NetCulture = parameter[LanguageCodes.FileCulturePosition].Trim();

                            allLanguages.Add(language);
                        }
                    }

                    line = textFile.ReadLine();
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Closes the reader on every path, including after an exception has been caught.
                if (textFile != null)
                {
                    textFile.Close();
                }
            }

            return allLanguages;
        }
        #endregion
    }
}
