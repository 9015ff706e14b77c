/*
 * Groups a request, a result count with message, and the resulting URL into one response object.
 */
namespace Bentley.Connect.Advisor.Entity
{
    using Bentley.Connect.Advisor.Entity;

    public class BuddiGetUrlResponse
    {
        public BuddiGetUrlRequest Request { get; set; }

        public BuddiGetUrlResultInfo ResultInfo { get; set; }

        public BuddiGetUrlResult Result { get; set; }
    }
}
