/*
 * Holds the single URL returned inside a BuddiGetUrlResponse.
 */
namespace Bentley.Connect.Advisor.Entity
{
    public class BuddiGetUrlResult
    {
        public string Url{ get; set; }
    }
}
