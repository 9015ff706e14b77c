/*
 * Reads Windows registry values: one method turns a value from an already open key into text
 * according to its kind, while the other opens a subkey by hive and path and returns the raw
 * value.
 */
using System;
using Bentley.Select.Shareable.Logging.V1;
using Microsoft.Win32;

public class RegistryHelper
{
    public static string GetRegistryKeyValue(RegistryKey rk, string value)
    {
        string regvalue = string.Empty;
        // GetValueKind throws when the named value does not exist, so callers must pass an
        // existing name.
        switch (rk.GetValueKind(value))
        {
            case RegistryValueKind.MultiString: // sz 
                string[] strValues = (string[])rk.GetValue(value);
                for (int i = 0; i < strValues.Length; i++)
                {
                    if (i != 0) System.Console.Write(",");
                }

                regvalue = string.Join(",", strValues);
                break;

            case RegistryValueKind.Binary: // REG_BINARY
                byte[] binValues = (byte[])rk.GetValue(value);
                for (int i = 0; i < binValues.Length; i++)
                {
                    // Each byte becomes a space plus two uppercase hex digits, so bytes 10 and 255
                    // give " 0A FF" with a leading space.
                    regvalue += string.Format(" {0:X2}", binValues[i]);
                }
                break;

            default:
                regvalue = Convert.ToString(rk.GetValue(value));
                break;
        }

        return regvalue;
    }

    /// <summary>The value under HKCU or HKLM (by short name) keyPath, or null when the key or value is missing.</summary>
    public static object GetRegistryValue(string keyRoot, string keyPath, string valueName)
    {
        // Any root other than exactly "HKCU", including lowercase "hkcu", selects LocalMachine.
        using (RegistryKey key = (keyRoot == "HKCU" ? Registry.CurrentUser : Registry.LocalMachine).OpenSubKey(keyPath))
            return key?.GetValue(valueName);
    }

}
