/*
 * Validation attribute that rejects an empty collection but lets null and non-collection values
 * pass.
 */
using System.ComponentModel.DataAnnotations;

namespace Bentley.Entitlement.PolicyEntities
{
    public class HasElementsAttribute : ValidationAttribute
    {
        /// <summary>
        /// Only values implementing ICollection are counted. Null, or a sequence that is only
        /// IEnumerable, returns Success, so pair this with Required when null must fail.
        /// </summary>
        protected override ValidationResult IsValid(object value, ValidationContext context)
        {
            var collectionStats
                = value as System.Collections.ICollection;

            if (collectionStats == null)
            {
                return ValidationResult.Success;
            }
            else if (collectionStats.Count == 0)
            {
                return new ValidationResult("One or more elements must be supplied!");
            }
            else
            {
                return ValidationResult.Success;
            }
        }
    }
}
