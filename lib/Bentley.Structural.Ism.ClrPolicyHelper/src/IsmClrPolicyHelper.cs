// The CLR policy helper that the ISM entry point (021) loads by path before any other ISM assembly.
namespace Bentley.Structural.Ism.ClrPolicyHelper
{
    public static class IsmClrPolicyHelper
    {
        /// <summary>
        /// Lets mixed-mode assemblies built for runtime 2 load into this runtime. Version 4
        /// runtimes (Mono's included) load them with no legacy activation, so there is nothing
        /// to bind and the call succeeds.
        /// </summary>
        public static bool EnableLegacyV2Runtime()
        {
            return System.Environment.Version.Major >= 4;
        }
    }
}
