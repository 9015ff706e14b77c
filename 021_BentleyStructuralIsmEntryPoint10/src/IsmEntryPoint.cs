/*
 * Public static facade whose members forward straight to IsmEntryPointImpl, letting callers get
 * the interface name, prepare the environment and request a versioned API object.
 */
namespace Bentley.Structural.Ism.EntryPoint_1_0
{
    public static class IsmEntryPoint
    {
        public static string IsmApiInterfaceName
        {
            get
            {
                return IsmEntryPointImpl.IsmApiInterfaceName;
            }
        }

        public static void InitializeEnvironment()
        {
            IsmEntryPointImpl.InitializeEnvironment();
        }

        public static object GetInterface(string interfaceName, int majorVersionNumber, int minorVersionNumber)
        {
            return IsmEntryPointImpl.Instance.GetInterface(interfaceName, majorVersionNumber, minorVersionNumber);
        }
    }
}
