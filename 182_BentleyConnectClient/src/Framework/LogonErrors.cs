namespace Bentley.Connect.Client.Framework
{
    /// <summary>Results of Manager.Logon: 0 is success.</summary>
    public enum LOGON_ERROR
    {
        SUCCESS = 0,
        FAILED_TO_GET_WSG_TOKEN
    }

    /// <summary>Results of Manager.Logoff: 0 is success.</summary>
    public enum LOGOFF_ERROR
    {
        SUCCESS = 0,
        LOGOFF_FAILED
    }
}
