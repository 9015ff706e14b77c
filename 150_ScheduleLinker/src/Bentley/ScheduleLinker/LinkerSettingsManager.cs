namespace Bentley.ScheduleLinker
{
    internal sealed class LinkerSettingsManager
    {
        /// <summary>
        /// Always id 0, so saving again replaces the single settings record in the document.
        /// </summary>
        private static uint XAAttributeId { get { return 0; } }         // schedule linker will only have one settings stored per DGN document
        private static Bentley.Ustn.Element.XAttributeHandlerId XAHandlerId { get { return new Bentley.Ustn.Element.XAttributeHandlerId(1490944000); } }

    }
}
