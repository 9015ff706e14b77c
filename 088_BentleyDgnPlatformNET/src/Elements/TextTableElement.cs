using Bentley.GeometryNET;
using Bentley.Exceptions;

namespace Bentley.DgnPlatformNET.Elements
    {
    public partial class TextTableElement : DisplayableElement
        {
        /// <summary>
        /// Creates an instance of TextTableElement from a managed TextTable.
        /// </summary>
        /// <param name="table">An existing TextTable from which to create a TextTableElement.</param>
        public TextTableElement(TextTable table) : this(table, (DgnModelRef)null)
            {
            }

        /// <summary>
        /// Factory that wraps a native handle as a text table element.
        /// </summary>
        internal static unsafe Element GetTextTableElement(DgnPlatform.ElementHandle* eh)
            {
            return new TextTableElement(eh);
            }

        /// <summary>
        /// Sets the TextTable for the TextTableElement.  Note that each TextTable can only be used by one TextTableElement.
        /// </summary>
        /// <param name="table">The TextTable to connect to this element.</param>
        /// <returns>SUCCESS if the TextTable was properly connected to the TextTableElement.  If the TextTable is already in use by another TextTableElement then ERROR is returned.</returns>
        public BentleyStatus SetTextTable(TextTable table)
            {
            // Forwards with false for the second argument. If the table is already bound to
            // another element, the call returns ERROR rather than sharing it.
            return SetTextTable(table, false);
            }
        }
    }
