/*
 * Formats a one-line description of an installed product for logging: name, version, RTM version,
 * service pack level, bitness, upgrade code, installation type, and the counts of parents and
 * children.
 */
using Bentley.QueryWindowsInstaller;
using Bentley.Update.Client;
using System;
using System.Linq;

namespace Bentley.Connect.Client.ViewModel
{
    public static class InstallerExtensions
    {
        public static string GetInfo(this IProduct p, bool includeParents = true, bool includeChildren = true)
        {
            // Returning an empty string for null lets callers format collections that contain null
            // entries.
            if (p == null)
                return "";


            p.GetVersion(out System.Version v);
            p.GetRTMVersion(out System.Version rtm);
            p.GetServicePackLevel(out int sp);
            string bit = (p.IsWin64()) ? "64" : "32";
            // A null parent or child collection prints as an empty count.
            string s =
                String.Format("{0}, {1} (RTM: {2}), Service Pack Level: {3}, {4}-bit,  {5}, Installation Type: {6}, Parents: {7}, Children: {8}",
                    p.GetName(), v, rtm, sp, bit, p.GetUpgradeCode(), Enum.GetName(typeof(TargetType), p.GetProductType()),
                    p.GetParents()?.Count(), p.GetChildren()?.Count());

            return s;
        }
    }
}
