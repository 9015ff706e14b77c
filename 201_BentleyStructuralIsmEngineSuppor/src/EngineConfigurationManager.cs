namespace Bentley.Structural.Ism.Engine.Support
{
    /// <summary>
    /// Holds no state of its own: it defines the host configuration the engine needs.
    /// </summary>
    public class EngineConfigurationManager
    {
        /// <summary>Points the host's solid-modeling configuration variable at the engine's directory.</summary>
        public static void DefineSmartSolidVariable(string engineDirectory)
        {
            Bentley.DgnPlatformNET.ConfigurationManager.DefineVariable("MS_SMARTSOLID", engineDirectory);
        }
    }
}
