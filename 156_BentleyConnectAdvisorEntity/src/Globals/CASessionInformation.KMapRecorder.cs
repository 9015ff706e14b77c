namespace Bentley.Connect.Advisor.Entity.Globals
{
    /// <summary>
    /// Written from the advisor UI's knowledge-map recorder dashboard (039), which marks the session as the recorder's.
    /// </summary>
    public partial class CASessionInformation
    {
        /// <summary>True while the knowledge-map recorder's dashboard runs this session.</summary>
        public static bool IsKMapRecorder { get; set; }
    }
}
