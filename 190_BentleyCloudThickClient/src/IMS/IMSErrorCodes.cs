/*
 * Integer constants for the error codes of the login process, for comparing against a numeric code
 * such as the one IMSException carries. Being const, each value is compiled into the code that
 * references it, so a changed number only takes effect once those callers are rebuilt.
 */
using System.Linq;

namespace Bentley.Cloud.ThickClient.IMS
{
    /// <summary>
    /// Error codes returned from the IMS login process (STS + IMSLogin v1)
    /// </summary>
    public class IMSErrorCodes
    {
        /// <summary>
        /// The four-digit codes form one group, running from 1001 through 1005.
        /// </summary>
        public const int ERROR_InputDataValidationFailed = 1001 ;
        public const int ERROR_UserEmailVerificationAndAdminApprovalPending = 1002 ;
        public const int ERROR_UserEmailVerificationPending = 1003 ;
        public const int ERROR_UserProfileUpdated = 1004 ;
        public const int ERROR_UnableToProcessRequest = 1005;

        /// <summary>
        /// The five-digit codes run without gaps from 10001 to 10016.
        /// </summary>
        public const int ERROR_MandatoryFieldsMissing = 10001 ;
        public const int ERROR_InvalideCountryIso2 = 10002 ;
        public const int ERROR_InvalidLanguageIso2 = 10003 ;
        public const int ERROR_InvalidFirstnameOrLastname = 10004 ;
        public const int ERROR_FirstnameOrLastnameLengthTooLong = 10005 ;
        public const int ERROR_InvalidEmailFormat = 10006 ;
        public const int ERROR_PrimaryEmailDomainBlocked = 10007 ;
        public const int ERROR_EmailAddressLengthTooLong = 10008 ;
        public const int ERROR_RegistrationBlockedDomain = 10009 ;
        public const int ERROR_UserAlreadyExists = 10010;
        public const int ERROR_ImproperAccountIdLength = 10011 ;
        public const int ERROR_InvalidAccountId = 10012 ;
        public const int ERROR_EmailAddressAndAccountIdMismatch = 10013 ;
        public const int ERROR_NoUserWithUserIdExists = 10014 ;
        public const int ERROR_EmailAddressAndUserIdMismatch = 10015 ;
        public const int ERROR_InvalidUserId = 10016 ;
    }
}
