namespace Bentley.DgnPlatformNET.Elements
{
    /// <summary>
    /// Represents a instance of a MstnCellHeaderElement element in a DgnFile.
    /// </summary>
    public partial class MstnCellHeaderElement : Type2Element
        {
        /// <summary>
        /// Factory that wraps a native element handle. Module1.cdc and Module1.cdd are both read
        /// from the same handle, so the handle must stay valid for the whole call.
        /// </summary>
        internal static unsafe Element GetMstnCellHeaderElement(Bentley.DgnPlatform.ElementHandle* handle)
        {
        return new MstnCellHeaderElement(Module1.cdc(handle), Module1.cdd(handle) );
        }

        /// <summary>
        /// Query if this element is a valid member of a cell        
        /// </summary>
        public CellQuery AsCellQuery ()
            {
            // The returned CellQuery is built from this wrapper, so it depends on the wrapper
            // staying valid.
            return CellQuery.GetAsCellQuery(this); 
            }
        }  // MstnCellHeaderElement
} // end namespace
