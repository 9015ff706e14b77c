using System;

using Bentley.Structural.Ism.Api_3_0;
using Bentley.Exceptions;

using Bentley.Structural.PropertyCatalog.Client;
using Bentley.Logging;

namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// Maps section names to normalized keys, so that names differing only in spelling, case,
    /// fraction style or dimension order resolve to the same entry.
    /// </summary>
    public class IsmSectionNameMapper : IsmNameMapper
    {
        public IsmSectionNameMapper(): base()
        {
        }


        /// <summary>
        /// generate key name by: replacing vulgar characters,
        /// making it lower case,
        /// separating the name dot prefix,
        /// changing fractions to decimals,
        /// making decimals consistent,
        /// removing leading zeroes,
        /// ordering the name,
        /// removing x
        /// </summary>
        protected override string GenerateKeyName(string name)
        {
            // The steps run in order and each one depends on the one before. Lowercasing comes
            // before prefix splitting, and fractions must become decimals before decimal style can
            // be made consistent and leading zeroes removed. Ordering runs before the "x"
            // separators are dropped.
            var processedVulgarCharsName = ReplaceVulgarCharacters(name);
            var lowerCaseName = processedVulgarCharsName.ToLowerInvariant();
            var processedLowerCaseName = SeparateNameDotPrefix(lowerCaseName);
            var convertedFractions = ChangeFractionsToDecimals(processedLowerCaseName);
            var madeDecimalsConsistent = MakeDecimalsConsistent(convertedFractions);
            var removedLeadingZeroes = RemoveLeadingZeroes(madeDecimalsConsistent);
            var orderedName = OrderName(removedLeadingZeroes);
            var removedX = RemoveWord(orderedName, "x");
            return removedX;
        }
    }
}
