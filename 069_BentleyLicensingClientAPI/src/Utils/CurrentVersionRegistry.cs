/*
 * Reads Windows version and install details from the HKLM\SOFTWARE\Microsoft\Windows
 * NT\CurrentVersion registry key through public static properties. Each property hands its value
 * name to one of three typed readers (integer, string or DateTime). Each reader opens the key
 * read-only, asks RegValueExists whether the name is present, then converts the stored value. A
 * missing value silently gives a default (0, empty string or DateTime.MinValue). Any exception is
 * logged through the shared logger and gives the same default. Nothing is cached, so every
 * property read opens the key again.
 */
using System;
using Microsoft.Win32;
using Common.Logging;
using Bentley.Licensing.Common;

namespace Bentley.Licensing.Client.API.Utils
    {
    internal static class CurrentVersionRegistry
        {
        /// <summary>
        /// One logger shared by the catch blocks of all three readers; a value that is simply
        /// absent is never logged.
        /// </summary>
        private static ILog s_logger = new ApiLogger();
//------------------------------------------------------------- 
// Gets the current build version number
//-------------------------------------------------------------
    public static int MajorVersionNumber
        {
        get
            {
            return GetIntValue("CurrentMajorVersionNumber");
            }
        }

    /// <summary>
    /// Goes through the same GetIntValue path as MajorVersionNumber, so an absent or non-numeric
    /// value reads as 0.
    /// </summary>
    public static int MinorVersionNumber
    {
        get
        {
                return GetIntValue("CurrentMinorVersionNumber");
            }
    }

    public static int BuildNumber
        {
        get
            {
            return GetIntValue("CurrentBuildNumber");
            }
        }
        
//-------------------------------------------------------------
// Gets the current UBR
//-------------------------------------------------------------
public static int UpdateBuildRevision
{
get
{
        // Read through the same integer path, so a stored DWORD and decimal text both convert.
        return GetIntValue("UBR");
    }
}

//------------------------------------------------------------- 
// Gets the current version number
//-------------------------------------------------------------
public static Version FullVersionNumber
{
get
{
        // Makes three separate registry reads, and any missing part becomes 0; for example, major
        // 10, minor 0 and build absent give version 10.0.0.
        return new Version(MajorVersionNumber, MinorVersionNumber, BuildNumber);
    }
}

//------------------------------------------------------------- 
// Gets the product name.
//-------------------------------------------------------------
    public static string ProductName
        {
        get
            {
            // Gives an empty string, not null, when the value is absent.
            return GetStringValue("ProductName");
            }
        }

//------------------------------------------------------------- 
// Gets the edition identifier.
//-------------------------------------------------------------
    public static string EditionId
        {
        get
            {
            return GetStringValue("EditionID");
            }
        }

//------------------------------------------------------------- 
// Gets the current release identifier.
//-------------------------------------------------------------
public static int ReleaseId
        {
        get
            {
            // A stored value that is not decimal text makes int.Parse throw; the exception is
            // caught and logged in GetIntValue, and the property returns 0.
            return GetIntValue("ReleaseId");
            }
        }

//------------------------------------------------------------- 
// Gets the current version number.
//-------------------------------------------------------------
public static Version CurrentVersion
        {
        get
            {
            // When the value is absent, GetStringValue returns an empty string, and the Version
            // constructor then throws outside any try block, so the exception reaches the caller;
            // text such as "6.3" gives Version 6.3.
            return new Version(GetStringValue("CurrentVersion"));
            }
        }
        
//------------------------------------------------------------- 
// Gets the current build type
//-------------------------------------------------------------
public static string Type
        {
        get
            {
            // Empty string when the value is absent.
            return GetStringValue("CurrentType");
            }
        }
        
//-------------------------------------------------------------
// Gets the installation type
//-------------------------------------------------------------
public static string InstallationType
        {
        get
            {
            // Empty string when the value is absent.
            return GetStringValue("InstallationType");
            }
        }
        
//-------------------------------------------------------------
// Gets the installation date
//-------------------------------------------------------------
public static DateTime InstallDate
        {
        get
            {
            // A numeric stored value is read as seconds since 1970-01-01 UTC; other values are
            // parsed as text with the current culture. A value that cannot be read is logged and
            // gives DateTime.MinValue.
            return GetDateTimeValue("InstallDate");
            }
        }

//-------------------------------------------------------------
// Gets the OS build branch
//-------------------------------------------------------------
public static string BuildBranch
        {
        get
            {
            // Empty string when the value is absent.
            return GetStringValue("BuildBranch");
            }
        }
        
        /// <summary>
        /// Converts whatever is stored to text and then parses it, so a DWORD and a string such as
        /// "19041" both give 19041.
        /// </summary>
        private static int GetIntValue(string valueName)
            {
            try
                {
                // The key is opened read-only and disposed at the end of each call, so callers
                // never hold a registry handle.
                using (RegistryKey key = Registry.LocalMachine.
                    OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion", false) )
                    {
                    if (true == RegValueExists(key, valueName))
                        {
                        return int.Parse(key.GetValue(valueName).ToString());
                        }
                    }
                }
            catch(Exception ex)
                {
                s_logger.Error("Error reading CurrentVersion:" + valueName + " reg - " + ex.Message);
                }

            return 0;
            }

        private static DateTime GetDateTimeValue(string valueName)
            {
            try
                {
                using (RegistryKey key = Registry.LocalMachine
                    .OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion", false) )
                    {
                    if (true == RegValueExists(key, valueName))
                        {
                        object value = key.GetValue(valueName);
                        if (value is int)
                            {
                            // The cast to uint makes a DWORD above int.MaxValue count as positive
                            // seconds instead of negative ones; for example, an int of -1 becomes
                            // 4294967295 seconds. The result has DateTimeKind.Utc.
                            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds((uint)(int)value);
                            }
                        // A string that cannot be parsed throws, and the catch below turns that
                        // into a logged DateTime.MinValue.
                        return DateTime.Parse(value.ToString());
                        }
                    }
                }
            catch (Exception ex)
                {
                s_logger.Error("Error reading CurrentVersion:" + valueName + " reg - " + ex.Message);
                }

            return DateTime.MinValue;
            }

        private static string GetStringValue(string valueName)
            {
            try
                {
                using (RegistryKey key = Registry.LocalMachine
                    .OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion", false) )
                    {
                    if (true == RegValueExists(key, valueName))
                        {
                        // Non-string values are turned into text with ToString, so a DWORD of 5
                        // comes back as "5".
                        return key.GetValue(valueName).ToString();
                        }
                    }
                }
            catch (Exception ex)
                {
                s_logger.Error("Error reading CurrentVersion:" + valueName + " reg - " + ex.Message);
                }

            return string.Empty;
            }

/// <summary>
/// Check if the value name exits
/// </summary>
        private static bool RegValueExists(RegistryKey regKey, string valueName)
            {
            // A key with no values skips the name scan and falls through to false.
            if (regKey.ValueCount > 0)
                {
                // check if the keypath is present
                string[] valueNames = regKey.GetValueNames();
                foreach (string val in valueNames)
                    {
                    // The names are compared ignoring case, so a request for "editionid" matches a
                    // stored "EditionID".
                    if (0 == String.Compare(val, valueName, true))      // ignore case
                        {
                        return true;
                        }
                    }
                }

            // Reached when the key has no values or no stored name matches.
            return false;
            }
        }
    }
