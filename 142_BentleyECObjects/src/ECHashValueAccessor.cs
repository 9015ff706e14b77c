/*
 * Caches EC hashes on schema, class and property objects. Each ObtainECHash overload first asks
 * the NamedValueAccessor base for a stored string. Only if none is found does it compute one with
 * ECHashCalculator.GetHash and store it with SetIn.
 */
using Bentley.Collections;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects
    {
    internal class ECHashValueAccessor : NamedValueAccessor<ECHashValueAccessor, string>
        {
        public static string ObtainECHash(IECSchema ecSchema, ECHashCalculatorOptions options)
            {
            string result = "";
            // Once a hash is stored, later calls get it back unchanged whatever options they pass,
            // so the options only matter on the first call for an object.
            if (!TryGetFrom(ecSchema, out result))
                {
                result = ECHashCalculator.GetHash(ecSchema, options);
                SetIn(ecSchema, result);
                }
            return result;
            }
        public static string ObtainECHash(IECClass ecClass, ECHashCalculatorOptions options)
            {
            string result = "";
            if (!TryGetFrom(ecClass, out result))
                {
                result = ECHashCalculator.GetHash(ecClass, options);
                SetIn(ecClass, result);
                }
            return result;
            }
        public static string ObtainECHash(IECProperty ecProperty, ECHashCalculatorOptions options)
            {
            string result = "";
            if (!TryGetFrom(ecProperty, out result))
                {
                result = ECHashCalculator.GetHash(ecProperty, options);
                SetIn(ecProperty, result);
                }
            return result;
            }
        }
    }
