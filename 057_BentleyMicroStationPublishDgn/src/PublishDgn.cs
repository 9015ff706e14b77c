/*
 * Builds environment settings that point an external importer program at the design's fonts, and
 * finds that importer on disk. FontFinder first runs its font search and then adds a search flag,
 * two MicroStation configuration values and three semicolon-joined font file lists to a caller's
 * dictionary. It never overwrites an entry that is already there. DgnDbImporter reads its names,
 * version pattern and folder from configuration variables and falls back to built-in defaults.
 * Without a configured folder, it scans Bentley folders under the program files directories and
 * picks the highest matching version. BestProgram joins that folder with the GUI or console
 * program name, depending on whether graphics are running.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using MstnEnvironment = Bentley.Internal.MicroStation.Environment;

#region FontFinder
/////////////////////////////////////////////////////////////////////////////////////////
/// <summary>
/// Collects the font files used by the design and passes them on to the importer.
/// </summary>
internal partial class FontFinder
{
    #region Fields

    /// <summary>
    /// Font file lists, one per font kind, joined by the three Get...Paths methods.
    /// </summary>
    private List<string> m_usedRscFontFilesList;
    private List<string> m_usedShxFontFilesList;
    private List<string> m_usedTTFFontFilesList;

    #endregion // Fields

    #region Constructor

    public FontFinder()
    {
        m_usedRscFontFilesList = new List<string>();
        m_usedShxFontFilesList = new List<string>();
        m_usedTTFFontFilesList = new List<string>();
    }

    #endregion // Constructor

    #region Miscellaneous

    /// <summary>
    /// Joins with semicolons. An empty list gives an empty string, which AddVariable then skips, so
    /// no empty path variable is ever set.
    /// </summary>
    public string GetUsedRscFontPaths()
    {
        return string.Join(";", m_usedRscFontFilesList);
    }

    public string GetUsedShxFontPaths()
    {
        return string.Join(";", m_usedShxFontFilesList);
    }

    public string GetUsedTrueTypeFontPaths()
    {
        return string.Join(";", m_usedTTFFontFilesList);
    }

    ///////////////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Adds the font related variables that are not yet present.
    /// </summary>
    public int AddFontSearchPathsEnvironmentVariables
    (
    StringDictionary envVariables
    )
    {
        // Runs before the joins below read the three lists.
        FindUsedFontFiles();

        AddVariable(envVariables, "BENTLEY_DGNDBIMPORTER_SEARCH_FONTS", "1");
        AddVariable(envVariables, "MS_SYMBRSRC", MstnEnvironment.ExpandVariable("MS_SYMBRSRC"));
        AddVariable(envVariables, "MS_FONTPATH", MstnEnvironment.ExpandVariable("MS_FONTPATH"));
        AddVariable(envVariables, "BENTLEY_DGNDBIMPORTER_RSC_FONT_PATHS", GetUsedRscFontPaths());
        AddVariable(envVariables, "BENTLEY_DGNDBIMPORTER_SHX_FONT_PATHS", GetUsedShxFontPaths());
        AddVariable(envVariables, "BENTLEY_DGNDBIMPORTER_TTF_FONT_PATHS", GetUsedTrueTypeFontPaths());

        // The result is 0 on every path.
        return 0;
    }

    private static void AddVariable
    (
    StringDictionary envVariables,
    string name,
    string value
    )
    {
        // Entries already in the dictionary win, and null or empty values are dropped.
        // StringDictionary keys are case-insensitive, so a caller's "ms_fontpath" also blocks
        // MS_FONTPATH.
        if (!string.IsNullOrEmpty(value) && !envVariables.ContainsKey(name))
            envVariables.Add(name, value);
    }

    #endregion // Miscellaneous
}
#endregion // FontFinder

#region DgnDbImporter
/////////////////////////////////////////////////////////////////////////////////////////
/// <summary>
/// Locates the installed importer program.
/// </summary>
internal class DgnDbImporter
{
    #region Fields

    private string m_FolderNameBase;
    private string m_ExeName;
    private string m_GuiExeName;
    private string m_VersionRegexString;
    private Regex m_VersionRegex;
    private string m_ProgramFolderPath;

    #endregion // Fields

    #region Constructor

    public DgnDbImporter()
    {
    }

    #endregion // Constructor

    #region Properties

    /// <summary>
    /// Builds a fresh DgnDbImporter on each read, so the cached fields of one call are not reused
    /// by the next. Returns null when no folder is found or the chosen program file does not exist
    /// there.
    /// </summary>
    internal static string BestProgram
    {
        get
        {
            DgnDbImporter importer = new DgnDbImporter();
            string folder = importer.ProgramFolderPath;
            if (null == folder)
                return null;

            // A nonzero result from the native check selects the GUI program. Zero selects the
            // console program.
            string exeName = (0 != NativeMethods.mdlSystem_isGraphicsInitialized()) ? importer.GuiExeName : importer.ExeName;
            string programPath = Path.Combine(folder, exeName);

            return File.Exists(programPath) ? programPath : null;
        }
    }

    internal string FolderNameBase
    {
        get
        {
            // Each name property reads its configuration variable once and caches the result in
            // its field. An empty or missing variable falls back to the default.
            if (null != m_FolderNameBase)
                return m_FolderNameBase;

            string value = MstnEnvironment.ExpandVariable("DgnDbImporter_FolderNameBase");
            // The default ends in a space, so folder names such as "ItgDgnDbImporter 1.5" leave
            // "1.5" as the version text in GetImporterFolders.
            m_FolderNameBase = string.IsNullOrEmpty(value) ? "ItgDgnDbImporter " : value;
            return m_FolderNameBase;
        }
    }

    internal string ExeName
    {
        get
        {
            if (null != m_ExeName)
                return m_ExeName;

            string value = MstnEnvironment.ExpandVariable("DgnDbImporter_ExeName");
            m_ExeName = string.IsNullOrEmpty(value) ? "IDgnToIDgnDb.exe" : value;
            return m_ExeName;
        }
    }

    internal string GuiExeName
    {
        get
        {
            if (null != m_GuiExeName)
                return m_GuiExeName;

            string value = MstnEnvironment.ExpandVariable("DgnDbImporter_GuiExeName");
            m_GuiExeName = string.IsNullOrEmpty(value) ? "IDgnToIDgnDbGui.exe" : value;
            return m_GuiExeName;
        }
    }

    internal string VersionRegexString
    {
        get
        {
            if (null != m_VersionRegexString)
                return m_VersionRegexString;

            string value = MstnEnvironment.ExpandVariable("DgnDbImporter_VersionRegex");
            // The default pattern accepts only the exact text "1.5".
            m_VersionRegexString = string.IsNullOrEmpty(value) ? "^1\\.5$" : value;
            return m_VersionRegexString;
        }
    }

    internal Regex VersionRegex
    {
        get
        {
            // Compiled once from VersionRegexString, so a later change to the string field has no
            // effect.
            if (null == m_VersionRegex)
                m_VersionRegex = new Regex(VersionRegexString, RegexOptions.CultureInvariant);
            return m_VersionRegex;
        }
    }

    ///////////////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Uses the configured folder, otherwise the folder of the newest installed version.
    /// </summary>
    internal string ProgramFolderPath
    {
        get
        {
            if (null != m_ProgramFolderPath)
                return m_ProgramFolderPath;

            // A configured folder is used as given, with no existence check, and it is cached.
            string configured = MstnEnvironment.ExpandVariable("DgnDbImporter_ProgramFolderPath");
            if (!string.IsNullOrEmpty(configured))
            {
                m_ProgramFolderPath = configured;
                return configured;
            }

            List<DgnDbImporterFolder> folders = new List<DgnDbImporterFolder>();
            // A pointer size of 4 means a 32-bit process. There, ProgramFiles already names the
            // x86 folder and ProgramW6432 names the 64-bit one. A 64-bit process reads
            // ProgramFiles(x86) and ProgramFiles instead.
            if (4 == IntPtr.Size)
            {
                folders.AddRange(GetImporterFolders(Path.Combine(Environment.GetEnvironmentVariable("ProgramFiles"), "Bentley")));
                if (Environment.Is64BitOperatingSystem)
                    folders.AddRange(GetImporterFolders(Path.Combine(Environment.GetEnvironmentVariable("ProgramW6432"), "Bentley")));
            }
            else
            {
                folders.AddRange(GetImporterFolders(Path.Combine(Environment.GetEnvironmentVariable("ProgramFiles(x86)"), "Bentley")));
                folders.AddRange(GetImporterFolders(Path.Combine(Environment.GetEnvironmentVariable("ProgramFiles"), "Bentley")));
            }

            if (0 == folders.Count)
                return null;

            DgnDbImporterFolder newest = folders[0];
            foreach (DgnDbImporterFolder folder in folders)
            {
                // Uses >= so that, on equal versions, the folder found later wins. With 1.5 in
                // both roots, the one from the second root is returned.
                if (folder.Version.CompareTo(newest.Version) >= 0)
                    newest = folder;
            }

            return newest.Location;
        }
    }

    internal static string CurrentSQLangCulture
    {
        get
        {
            string culture = MstnEnvironment.ExpandVariable("DgnDbImporter_SQLangCulture");
            // Example: with no override and a German UI, this gives "de-DE".
            return string.IsNullOrEmpty(culture) ? CultureInfo.CurrentUICulture.Name : culture;
        }
    }

    internal static string ParentSQLangCulture
    {
        get
        {
            // Example: a current UI culture of "de-DE" gives "de".
            return CultureInfo.CurrentUICulture.Parent.Name;
        }
    }

    #endregion // Properties

    #region Miscellaneous

    ///////////////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Lists the importer folders below location whose version matches.
    /// </summary>
    internal List<DgnDbImporterFolder> GetImporterFolders
    (
    string location
    )
    {
        List<DgnDbImporterFolder> folders = new List<DgnDbImporterFolder>();
        // A missing root yields an empty list, so the caller can add its results without checks.
        if (!Directory.Exists(location))
            return folders;

        foreach (string directory in Directory.GetDirectories(location))
        {
            DirectoryInfo info = new DirectoryInfo(directory);
            // The prefix match ignores case, so "itgdgndbimporter 1.5" also qualifies.
            if (!info.Name.StartsWith(FolderNameBase, StringComparison.OrdinalIgnoreCase))
                continue;

            string versionText = info.Name.Substring(FolderNameBase.Length);
            // Any pattern set through configuration must only admit text that System.Version can
            // parse, because the constructor below throws on anything else, such as "1" or "1.x".
            if (!VersionRegex.IsMatch(versionText))
                continue;

            DgnDbImporterFolder folder = new DgnDbImporterFolder();
            folder.Location = info.FullName;
            folder.Version = new Version(versionText);
            folders.Add(folder);
        }

        return folders;
    }

    #endregion // Miscellaneous

    #region Nested types

    /// <summary>
    /// One scanned importer folder: its full path and the version parsed from its name.
    /// </summary>
    internal class DgnDbImporterFolder
    {
        internal string Location;
        internal Version Version;

        public DgnDbImporterFolder()
        {
        }
    }

    private static class NativeMethods
    {
        /// <summary>
        /// Calls into ustation.dll with the C calling convention. The int result is used only as
        /// zero versus nonzero.
        /// </summary>
        [DllImport("ustation.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int mdlSystem_isGraphicsInitialized();
    }

    #endregion // Nested types
}
#endregion // DgnDbImporter

#region Bentley.MicroStation.PublishDgn
namespace Bentley.MicroStation.PublishDgn
{
    /// <summary>
    /// The integer values are fixed explicitly, so code that stores or passes them as numbers keeps
    /// its meaning if the members are reordered.
    /// </summary>
    public enum PublishContent : int
    {
        AllContent = 0,
        DisplayedAttachmentsOnly = 1,
        ActiveView = 2,
        SavedView = 3,
    }

    public delegate void ValidPackageSettingsEventHandler(object sender, ValidPackageSettingsEventArgs e);

    public delegate void ValidPublishSettingsEventHandler(object sender, PublishSettingsEventArgs e);
}
#endregion //Bentley.MicroStation.PublishDgn
