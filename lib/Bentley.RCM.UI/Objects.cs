// Bentley.RCM.Objects as the bridge (199) implements it: project and utility services for the RCM UI.
namespace Bentley.RCM.Objects
{
    public interface IProject
    {
        bool IsDBConnected();
    }

    public interface ICommon
    {
        bool IsNeedTranslation(string pi_mcVal);
        bool IsPWActive();
        bool IsPWProject();
    }
}
