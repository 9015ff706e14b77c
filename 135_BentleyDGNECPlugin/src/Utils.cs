using MicroStation = Bentley.MicroStation;

namespace Bentley.DGNECPlugin
{
    public static partial class Utils
    {
        /// <summary>Whether the host's active model can't be written (its design file is read-only).</summary>
        public static bool ActiveModelIsReadOnly
        {
            get { return MicroStation.Session.Instance.ActiveDesignFile.ReadOnly; }
        }
    }
}
