namespace Bentley.Cloud.ThickClient.IMS
{
    /// <summary>
    /// An IMS login exception with a code value
    /// </summary>
    public class IMSUserRegistrationException : IMSException
    {
        /// <summary>
        /// The code is passed to IMSException. There is no inner exception.
        /// </summary>
        public IMSUserRegistrationException(int code, string message) : base (code, message)
        {
        }
    }
}
