using Bentley.Structural.Ism.Api_5_0;
using Microsoft.Win32;
using System.Collections.Generic;

namespace Bentley.Structural.Ism.Editor
{
    /// <summary>
    /// Settings related to what is stored in the registry.
    /// </summary>
    static class RegistrySettings
    {
        // registry values for Imperial, Metric and SI.
        private const string RegistryPathV2 = @"HKEY_CURRENT_USER\Software\Bentley\IsmEditor_V2";
        /// <summary>
        /// These strings are what gets persisted; renaming any of them makes values already stored
        /// by users unreadable, and RecoverUserUnits then resets them to Imperial.
        /// </summary>
        private const string RegistryKey_UserUnits = "UserUnits";
        private const string RegistryValue_ImperialUnits = "Imperial";
        private const string RegistryValue_MetricUnits = "Metric";
        private const string RegistryValue_SIUnits = "SI";

        // Mapping to/from registry values to IsmUserUnits enum elements
        private static Dictionary<string, IsmUserUnits> s_registryToIsmUserUnits;
        private static Dictionary<IsmUserUnits, string> s_ismUserUnitsToRegistry;

        // Settings specific to this application:
        static RegistrySettings()
        {
            // Registry to IsmUserUnits mapping
            s_registryToIsmUserUnits = new Dictionary<string, IsmUserUnits>();
            s_registryToIsmUserUnits[RegistryValue_ImperialUnits] = IsmUserUnits.UserUnits_Imperial;
            s_registryToIsmUserUnits[RegistryValue_MetricUnits] = IsmUserUnits.UserUnits_Metric;
            s_registryToIsmUserUnits[RegistryValue_SIUnits] = IsmUserUnits.UserUnits_SI;

            // IsmUserUnits to registry mapping
            s_ismUserUnitsToRegistry = new Dictionary<IsmUserUnits, string>();
            // Both dictionaries must stay exact inverses of each other; an enum member added
            // without an entry here makes UpdateUserUnits throw KeyNotFoundException.
            s_ismUserUnitsToRegistry[IsmUserUnits.UserUnits_Imperial] = RegistryValue_ImperialUnits;
            s_ismUserUnitsToRegistry[IsmUserUnits.UserUnits_Metric] = RegistryValue_MetricUnits;
            s_ismUserUnitsToRegistry[IsmUserUnits.UserUnits_SI] = RegistryValue_SIUnits;
        }

        /// <summary>
        /// Updates what User Units are recorded in the registry.
        /// </summary>
        /// <param name="userUnits"></param>
        public static void UpdateUserUnits(IsmUserUnits userUnits)
        {
            // determing what State value should be, given userUnits state
            string registryValue = s_ismUserUnitsToRegistry[userUnits];
            // Registry.SetValue creates the key under HKEY_CURRENT_USER if it does not exist yet,
            // so no prior setup step is needed.
            Registry.SetValue(RegistryPathV2, RegistryKey_UserUnits, registryValue);
        }

        /// <summary>
        /// Recover what User Units were recorded in the registry (or plausibly-working default).
        /// </summary>
        /// <returns></returns>
        public static IsmUserUnits RecoverUserUnits()
        {
            // Registry.GetValue returns null when the key or value is missing, and the "as string"
            // cast also yields null if the value was stored with a non-string type.
            string recoveredState = Registry.GetValue(RegistryPathV2, RegistryKey_UserUnits, null) as string;

            // An unknown string, for example one with different casing, is treated like a missing
            // value, because the dictionary uses the default case-sensitive comparer.
            if (recoveredState == null || !s_registryToIsmUserUnits.ContainsKey(recoveredState))
            {
                // The fallback is written back so that later reads find a valid value and the
                // registry always holds one of the three known strings after this call.
                RegistrySettings.UpdateUserUnits(IsmUserUnits.UserUnits_Imperial);
                return IsmUserUnits.UserUnits_Imperial;
            }

            return s_registryToIsmUserUnits[recoveredState];
        }
    }
}
