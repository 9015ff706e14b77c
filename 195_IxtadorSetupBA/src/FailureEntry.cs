/*
 * Holds a setup failure's cause and resolution for display, turning each stored key into text via
 * IxtadorBA.GetLocalizedString on every read. Cause can also carry a raw string set directly, used
 * only when no cause key is present.
 */
namespace Ixtador.Setup.BA
{
    public struct FailureEntry
    {
        string cause_;
        public string Cause
        {
            get
            {
                // A non-empty CauseKey always wins over the stored cause_, so setting Cause has no
                // visible effect while a key is set.
                if (!string.IsNullOrEmpty(this.CauseKey))
                {
                    return IxtadorBA.GetLocalizedString(this.CauseKey);
                }

                return this.cause_;
            }
            set
            {
                this.cause_ = value;
            }
        }
        
        public string CauseKey { get; set; }
        public string ResolutionKey { get; set; }

        /// <summary>
        /// Gets the localized string for <see cref="ResolutionKey"/>.
        /// </summary>
        public string Resolution
        {
            get
            {
                // Looked up again on each read and never cached.
                return IxtadorBA.GetLocalizedString(this.ResolutionKey);
            }
        }
        public string ResolutionUrl { get; set; }
        public bool ResolutionUrlVisible { get; set; }
        public string ResolutionUrlLabelKey { get; set; }

        public string ResolutionUrlLabel
        {
            get
            {
                return IxtadorBA.GetLocalizedString(this.ResolutionUrlLabelKey);
            }
        }
    }
}
