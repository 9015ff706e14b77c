/*
 * Declares what a language pack exposes: upgrade code, name, a version getter whose bool says if
 * the out value is usable, platform, language and an IProduct accessor.
 */
using System;

namespace Bentley.QueryWindowsInstaller
    {
#pragma warning disable 1591 // disable missing documentation
    /// <summary>
    /// LangPack interface
    /// </summary>
    public interface ILangPack
        {
        string GetUpgradeCode ();
        string GetName ();
        bool GetVersion (out Version version);
        bool IsWinx64 ();
        uint GetLanguage ();
        IProduct GetCoreProduct ();
        }
#pragma warning restore 1591 // restore missing documentation
    }
