namespace Bentley.DgnECPlugin
    {
    using System.Diagnostics.CodeAnalysis;
    using Bentley.Collections;
    using Bentley.ECSystem.Repository;
    using Bentley.DgnPlatformNET;

    /// <summary>
    /// Accessor for allowing plugins (e.g., ObjectPlugin) to access a DgnFile for writing.
    /// A Connection Session must be active and associated with this thread (rather than with a DgnFile)
    /// </summary>
    [SuppressMessage ("Microsoft.StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "<Pending>")]
    public class DgnFileForConnectionLocation : NamedValueAccessor<DgnFileForConnectionLocation, DgnFile>
        {
        /// <summary>
        /// Initializes a new instance of the <see cref="DgnFileForConnectionLocation" /> class.
        /// </summary>
        public DgnFileForConnectionLocation ()
            {
            }
        }
    }
