namespace Bentley.STS.Entity
{
    /// <summary>
    /// RequestResponseFormat
    /// </summary>
    public enum RequestResponseFormat
    {
        /// <summary>
        /// JSON format
        /// </summary>
        Json,

        /// <summary>
        ///  XML format
        /// </summary>
        Xml
    };

    /// <summary>
    /// Token Format is used to support JWT token format in addition to SAML1.1. 
    /// </summary>
    public enum TokenFormat
    {
        /// <summary>
        /// JSON Web Token, based on Json format. 
        /// </summary>
        JWT,

        /// <summary>
        ///  SAML, based on XML format.
        /// </summary>
        SAML
    };
}
