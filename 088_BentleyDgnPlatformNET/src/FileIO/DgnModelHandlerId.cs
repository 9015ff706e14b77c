namespace Bentley.DgnPlatformNET.FileIO
    {
    // This is here only to make the C# FileIO namespace to have something. We don't actually publish the DgnModelHandler class.
    /// <summary>
    /// Identifies model handlers.
    /// </summary>
    /// <remarks>
    /// This class exists only to make the C# FileIO namespace to have something. The DgnModelHandler class itself is NOT published. 
    /// Thus, you cannot create or register handlers on a model.
    /// </remarks>
    public class DgnModelHandlerId : HandlerId
        {
        /// <summary>
        /// Only a major and minor pair can be given here; there is no parameterless form as the
        /// other handler ids have.
        /// </summary>
        public DgnModelHandlerId(ushort major, ushort minor) : base(major,minor) { }
        }
    }
