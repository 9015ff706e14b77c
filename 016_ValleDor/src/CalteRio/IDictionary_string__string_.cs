/*
 * Declares a string-to-string dictionary contract with a fixed interface GUID for COM interop,
 * offering indexed get and set, lookup, add and remove.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using BO=Bentley.Structural.Ism;
using System.Runtime.InteropServices.ComTypes;

namespace CalteRio
{
    [Guid("02B77D96-78FC-4796-BD57-C66F2877F2C8")]
    public interface IDictionary_string__string_
    {
        string this[string key]
        {
            get;
            set;
        }
        bool ContainsKey(string key);
        void Add(string key, string value);
        bool Remove(string key);
        bool TryGetValue(string key, out string value);
        /// <summary>
        /// Kept out of COM because a generic IDictionary cannot be exposed there, so only managed
        /// callers can get the generic dictionary through this member.
        /// </summary>
        [ComVisible(false)]
        System.Collections.Generic.IDictionary<string, string> GetInterface();
    }
}
