namespace Bentley.DesignLinks
{
    /// <summary>
    /// Implement this interface if you'd like to receive notification when underling configuration variable data changes when
    /// using ILinkLinkSetDescriptor and ILinkIndirectPathDescriptor.
    /// When implementing this interface, if your own OnInvalidation routine must communicate with the USTN thread, don't do 
    /// so directly from within your OnInvalidation routine; post a request to the UI thread instead.  It will be honored shortly.
    /// </summary>
    public interface IConfigrationVariableInvalidationAsynch
    {
        /// <summary>
        /// May be called off the UI thread; work for the MicroStation thread has to be posted and
        /// not run here.
        /// </summary>
        void OnInvalidation();
    }
}
