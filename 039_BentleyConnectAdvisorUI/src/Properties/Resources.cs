namespace Bentley.Connect.Advisor.UI.Properties
{
    /// <summary>The advisor's string tables, which 093 (Bentley.Connect.SmartAdvisor.UI.Properties) holds.</summary>
    public class Resources : Bentley.Connect.SmartAdvisor.UI.Properties.Resources { }

    public class Constants : Bentley.Connect.SmartAdvisor.UI.Properties.Constants { }
}
