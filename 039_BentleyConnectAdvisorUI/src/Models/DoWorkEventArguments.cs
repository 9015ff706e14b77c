/*
 * Wraps a single public boolean field, UseCurrentSettings, in a class.
 */
namespace Bentley.Connect.Advisor.UI.Models
{
    public class DoWorkEventArguments
    {
        public bool UseCurrentSettings;
    }
}
