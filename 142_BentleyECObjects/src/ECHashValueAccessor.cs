using Bentley.Collections;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects
    {
    /// <summary>
    /// Caches a computed hash on the schema object itself, keyed by this accessor type.
    /// </summary>
    internal class ECHashValueAccessor : NamedValueAccessor<ECHashValueAccessor, string>
        {
        /// <summary>
        /// A cached hash is used only when its options part matches the options asked for; else
        /// the hash is computed again and stored in its place.
        /// </summary>
        public static string ObtainECHash(IECSchema ecSchema, ECHashCalculatorOptions options)
            {
            string result = "";
            // Computes and stores the hash on the first request for this schema and options; later
            // requests with the same options return the stored string.
            if (!TryGetFrom(ecSchema, out result) || !result.StartsWith(ECHashCalculator.HashVersion + options.OptionsString(), System.StringComparison.Ordinal))
                {
                result = ECHashCalculator.GetHash(ecSchema, options);
                SetIn(ecSchema, result);
                }
            return result;
            }
        public static string ObtainECHash(IECClass ecClass, ECHashCalculatorOptions options)
            {
            string result = "";
            if (!TryGetFrom(ecClass, out result) || !result.StartsWith(ECHashCalculator.HashVersion + options.OptionsString(), System.StringComparison.Ordinal))
                {
                result = ECHashCalculator.GetHash(ecClass, options);
                SetIn(ecClass, result);
                }
            return result;
            }
        public static string ObtainECHash(IECProperty ecProperty, ECHashCalculatorOptions options)
            {
            string result = "";
            if (!TryGetFrom(ecProperty, out result) || !result.StartsWith(ECHashCalculator.HashVersion + options.OptionsString(), System.StringComparison.Ordinal))
                {
                result = ECHashCalculator.GetHash(ecProperty, options);
                SetIn(ecProperty, result);
                }
            return result;
            }
        }
    }
