/*
 * Request carrying an id and a list of named input values for a URL lookup.
 */
namespace Bentley.Connect.Advisor.Entity
{
    using System.Collections.Generic;

    public class BuddiGetUrlRequest
    {
        public string RequestId { get; set; }
        public List<BuddiGetUrlInput> Inputs { get; set; }
    }
}
