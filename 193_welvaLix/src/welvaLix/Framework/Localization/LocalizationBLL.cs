/*
 * Lookup API for numbered local strings and messages, each taking up to six text parameters that
 * default to empty. As written, the constructor keeps none of its arguments and both lookups
 * return an empty string.
 */
namespace welvaLix.Framework.Localization
{
    public class LocalizationBLL
    {
        public LocalizationBLL(string ConnectionString, int LanguageID, string ModuleName)
        {
        }

        public string GetLocalString(int StringNo, string Param0 = "", string Param1 = "", string Param2 = "", string Param3 = "", string Param4 = "", string Param5 = "")
        {
            string GetLocalStringRet = string.Empty;
            return GetLocalStringRet;
        }

        public string GetLocalMessage(int MessageNo, string Param0 = "", string Param1 = "", string Param2 = "", string Param3 = "", string Param4 = "", string Param5 = "")
        {
            string GetLocalMessageRet = string.Empty;
            return GetLocalMessageRet;
        }
    }
}
