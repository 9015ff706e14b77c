/*
 * Maps a code string, read as two-character pairs, to deck profile names, with "01" to "05"
 * standing for Roof, Floor, Composite, Cellular and Form. Both methods fill the shared static
 * table on first use, then step through the input in pairs.
 */
using System;
using System.Collections.Generic;

namespace Bentley.Structural.PropertyCatalog.Client
{
    //.NET_CMS_Profile_Types
    public class CMSDeckPorfileType
    {
        private static Dictionary<string, string> pTypes;
        private static void Initialize()
        {
            pTypes = new Dictionary<string, string>();
            pTypes.Add("01", "Roof");
            pTypes.Add("02", "Floor");
            pTypes.Add("03", "Composite");
            pTypes.Add("04", "Cellular");
            pTypes.Add("05", "Form");
        }
        public static bool CanbeUsedAS(string pt)
        {
            if (pTypes == null)
                Initialize();
            if (pt.Length > 0)
            {
                //start to split first two letters
                for (int i = 0; i + 1 < pt.Length; i += 2)
                {
                    // Pairs start at even offsets and an odd trailing character is never read, so
                    // "0304" checks "03" and "04".
                    string ssubs = pt.Substring(i, 2);
                    if (pTypes.ContainsKey(ssubs))
                        return true;
                }
            }
            return false;
        }
        public static string GetProfileType(string pt)
        {
            if (pTypes == null)
                Initialize();
            string sRet="";
            if (pt.Length > 0)
            {
                //start to split first two letters
                for (int i = 0; i + 1 < pt.Length; i += 2)
                {
                    string ssubs = pt.Substring(i, 2);
                    if (pTypes.ContainsKey(ssubs))
                        sRet += pTypes[ssubs] + ",";
                }
            }
            // Names keep input order and repeats: "0199" gives "Roof", "0101" gives "Roof,Roof",
            // and no match gives "".
            return sRet.TrimEnd(',');
        }

    }
}
