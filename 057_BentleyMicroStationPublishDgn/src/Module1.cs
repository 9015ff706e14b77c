// The publish add-in's native half (its C++/CLI Module1), which is not shipped: the calls the managed code makes into it.
// The importer program and the package protection library are outside engines; here there is no importer, no
// cloud sign-in, and a package password is accepted when it is not empty.
using System;
using System.IO;
using System.Runtime.InteropServices;
using Bentley.MicroStation.PublishDgn;

internal static unsafe class Module1
{
    /// <summary>The MDL descriptor of the add-in the host is starting.</summary>
    internal static void* mdlSystem_getCurrMdlDesc()
    {
        return Bentley.MicroStation.Session.Instance.CurrentMdlDescriptor.ToPointer();
    }

    /// <summary>The user's preferences folder, where the settings files of a workflow go.</summary>
    internal static string P_Mdl_getUserPreferencesFolder()
    {
        return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Bentley", "Prefs");
    }

    /// <summary>Puts the publish state back to its defaults: new package and publish settings.</summary>
    internal static void publishState_init()
    {
        SettingsManager manager = PublishDgnAddIn.Instance?.SettingsManagerInstance;
        manager?.ResetToDefaults();
    }

    /// <summary>Whether cloud sharing can be offered: no sign-in service here.</summary>
    internal static bool uv()
    {
        return false;
    }

    /// <summary>Whether the importer program is installed.</summary>
    internal static bool isDgnDbImporterAvailable()
    {
        return !String.IsNullOrEmpty(DgnDbImporter.BestProgram);
    }

    internal static bool isCurrentOSSupportsDgnDbImporter()
    {
        return Environment.Is64BitOperatingSystem;
    }

    /// <summary>1 when the password can protect a package; the protection library is not here, so any non-empty one can.</summary>
    internal static int protectApp_checkValidPassword(sbyte* password, bool showError)
    {
        if (null != password && 0 != *password)
            return 1;
        if (showError)
            Bentley.MicroStation.Application.MessageCenter.ShowErrorMessage("Invalid password", "The package password is empty.", false);
        return 0;
    }

    internal static void CopyBasicString(NativeStandard.NativeBuffer* left, NativeStandard.NativeBuffer* right)
    {
        *left = *right;
    }

    internal static void ClearBasicString(NativeStandard.NativeBuffer* buffer)
    {
        *buffer = default(NativeStandard.NativeBuffer);
    }
}
