// The IFC GlobalId form of a GUID: its 128 bits (in the order of its "N" text) as 22 characters of the IFC
// base-64 alphabet, the first character carrying the top two bits. Written from its callers.
using System;

namespace Bentley.Structural.Ism.IfcIO
{
    internal static class GuidIFC
    {
        const string Digits = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz_$";

        public static string GuidToString64(Guid guid)
        {
            string hex = guid.ToString("N");
            ulong hi = Convert.ToUInt64(hex.Substring(0, 16), 16);
            ulong lo = Convert.ToUInt64(hex.Substring(16), 16);
            char[] id = new char[22];
            for (int i = 21; i >= 0; i--)
            {
                id[i] = Digits[(int)(lo & 63)];
                lo = (lo >> 6) | (hi << 58);
                hi >>= 6;
            }
            return new string(id);
        }

        /// <summary>The GUID of a 22-character GlobalId; null when the text is not one.</summary>
        public static Guid? GuidFromString64(string id)
        {
            if (id == null || id.Length != 22 || Digits.IndexOf(id[0]) > 3)
                return null;
            ulong hi = 0, lo = 0;
            foreach (char c in id)
            {
                int digit = Digits.IndexOf(c);
                if (digit < 0)
                    return null;
                hi = (hi << 6) | (lo >> 58);
                lo = (lo << 6) | (uint)digit;
            }
            return new Guid(hi.ToString("x16") + lo.ToString("x16"));
        }
    }
}
