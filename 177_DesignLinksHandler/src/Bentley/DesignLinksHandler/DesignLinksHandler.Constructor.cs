namespace Bentley.DesignLinksHandler
{
    partial class DesignLinksHandler
    {
        /// <summary>The host creates the add-in with its MDL descriptor.</summary>
        private DesignLinksHandler(System.IntPtr mdlDesc) : base(mdlDesc)
        {
        }
    }
}
