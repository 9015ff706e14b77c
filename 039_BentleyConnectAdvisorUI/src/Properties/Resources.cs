namespace Bentley.Connect.Advisor.UI.Properties
{
    /// <summary>The advisor's string tables, which 093 (Bentley.Connect.SmartAdvisor.UI.Properties) holds.</summary>
    public class Resources : Bentley.Connect.SmartAdvisor.UI.Properties.Resources { }

    public class Constants : Bentley.Connect.SmartAdvisor.UI.Properties.Constants
    {
        // Credentials and the licence server's name and activation key: the string table ships without them and no
        // value is made here, so each reads as null unless a table that holds it is installed.
        public static string securityTokenUserNamePassword_PROD => ResourceManager.GetString("securityTokenUserNamePassword_PROD", Culture);
        public static string securityTokenUserNamePassword_QA => ResourceManager.GetString("securityTokenUserNamePassword_QA", Culture);
        public static string securityTokenUserNamePassword_DEV => ResourceManager.GetString("securityTokenUserNamePassword_DEV", Culture);
        public static string LearnLocal_MediaRestServiceUsernamePassword => ResourceManager.GetString("LearnLocal_MediaRestServiceUsernamePassword", Culture);
        public static string License_Server_Name => ResourceManager.GetString("License_Server_Name", Culture);
        public static string License_Key => ResourceManager.GetString("License_Key", Culture);
    }
}
