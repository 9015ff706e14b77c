/*
 * Name-value pair passed as one input of a BuddiGetUrlRequest.
 */
namespace Bentley.Connect.Advisor.Entity
{
    public class BuddiGetUrlInput
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
