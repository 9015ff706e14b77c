using Bentley.DgnPlatformNET;

namespace Bentley.Structural.Ism.IfcIO
{
    /// <summary>
    /// Host class for IFCModelIO
    /// </summary>
    internal class IFCModelIOHost : Host
    {
        /// <summary>
        /// Adds no members of its own; all behaviour comes from Host.
        /// </summary>
        public IFCModelIOHost()
        {
        }
    }
}
