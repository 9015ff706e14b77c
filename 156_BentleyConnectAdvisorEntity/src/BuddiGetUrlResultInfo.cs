/*
 * Reports how many results a URL lookup produced, together with a message.
 */
namespace Bentley.Connect.Advisor.Entity
{
    public class BuddiGetUrlResultInfo
    {
        public int ResultCount { get; set; }
        public string Message { get; set; }
    }
}
