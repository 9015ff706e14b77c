// Bentley.Expressions' evaluator as the markup add-in's (153) symbol provider names it: providers register with the
// expression engine of ECObjects (its global symbol provider manager).
using Bentley.ECObjects.Expressions;

namespace Bentley.Expressions
    {
    public static class ExpressionEvaluator
        {
        /// <summary>Adds a provider whose symbols every expression may use.</summary>
        public static void AddSymbolsProvider (IECSymbolProvider provider)
            {
            ECSymbolProviderManager.GlobalSymbolProviderManager.AddSymbolsProvider (provider);
            }
        }
    }
