/*
 * A string cache keyed by name with a time-to-live for each saved entry. ResetCache clears the
 * cache and returns a list of strings.
 */
using System;
using System.Collections.Generic;

namespace Bentley.Licensing.LicenseManagement.Interfaces
{
    public interface ICache
    {
        string GetString(string cacheKey);

        void SaveString(string cacheKey, string value, TimeSpan ttl);

        List<string> ResetCache();
    }
}
