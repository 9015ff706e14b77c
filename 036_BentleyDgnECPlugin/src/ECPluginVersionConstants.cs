/*
 * Holds the ECPlugin version numbers as internal compile-time constants, usable only inside this
 * assembly.
 */
using System.Diagnostics.CodeAnalysis;
using EC = Bentley.ECObjects.Schema;

namespace Bentley.DgnECPlugin
    {
    /// <summary>
    /// Constants specifying the compatible ECPlugin version for the ObjectPlugin.
    /// </summary>
    [SuppressMessage ("Microsoft.StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "<Pending>")]
    internal static class ECPluginVersionConstants
        {
        /// <summary>
        /// Major part of the version; the attribute only silences a StyleCop naming rule for the
        /// all-caps name.
        /// </summary>
        [SuppressMessage ("Microsoft.StyleCop.CSharp.NamingRules", "SA1303:ConstFieldNamesMustBeginWithUpperCaseLetter", Justification = "<Pending>")]
        internal const int MAJOR = 3;

        /// <summary>
        /// Minor part; together with MAJOR it gives version 3.0.
        /// </summary>
        [SuppressMessage ("Microsoft.StyleCop.CSharp.NamingRules", "SA1303:ConstFieldNamesMustBeginWithUpperCaseLetter", Justification = "<Pending>")]
        internal const int MINOR = 0;
        }
    }
