/*
 * Carries a StatusInt code from the license client and turns it into a localized message. Message
 * does not use the text given at construction; it looks up a resource string named after the code.
 * If that lookup throws, it falls back to a fixed text naming the code. Constructors chain down to
 * the three-argument one, defaulting the code to CLIENT_ERROR when only text or an inner exception
 * is given. GetErrorCode and GetErrorMessage are method forms of Code and Detail.
 */
using System;
using System.Text;
using System.Security.Permissions;
using System.Security;
using System.Runtime.ConstrainedExecution;
using Microsoft.Win32.SafeHandles;

namespace Bentley.SelectServer.ManagedClient
    {
    public class LicenseClientException : Exception
        {
        private StatusInt m_code;

        public StatusInt Code
            {
            get { return m_code; }
            set { m_code = value; }
            }

        /// <summary>
        /// Builds a ResourceManager on each read, then maps the code to the resource key of the
        /// same name. Any code not listed, CLIENT_ERROR included, reads UNKNOWN_ERROR instead.
        /// </summary>
        public override string Message
            {
            get
                {
                try
                    {
                    System.Resources.ResourceManager resources = new System.Resources.ResourceManager
                    (
                        "ManagedClient.Properties.Resources"
                        , System.Reflection.Assembly.GetExecutingAssembly()
                    );

                    switch (this.Code)
                        {
                        case StatusInt.CLIENT_BADARG: return resources.GetString("CLIENT_BADARG");
                        case StatusInt.CLIENT_INSFMEMORY: return resources.GetString("CLIENT_INSFMEMORY");
                        case StatusInt.CLIENT_NAMETOOLONG: return resources.GetString("CLIENT_NAMETOOLONG");
                        case StatusInt.CLIENT_BADREINITIALIZE: return resources.GetString("CLIENT_BADREINITIALIZE");
                        case StatusInt.CLIENT_UNINITIALIZED: return resources.GetString("CLIENT_UNINITIALIZED");
                        case StatusInt.CLIENT_FTRINSTANCEIDNOTFOUND: return resources.GetString("CLIENT_FTRINSTANCEIDNOTFOUND");
                        case StatusInt.CLIENT_USAGEIDNOTFOUND: return resources.GetString("CLIENT_USAGEIDNOTFOUND");
                        case StatusInt.CLIENT_INVALIDSTATUS: return resources.GetString("CLIENT_INVALIDSTATUS");
                        case StatusInt.CLIENT_NOTINTRIALMODE: return resources.GetString("CLIENT_NOTINTRIALMODE");
                        case StatusInt.CLIENT_NOTDEACTIVATED: return resources.GetString("CLIENT_NOTDEACTIVATED");
                        case StatusInt.CLIENT_NOTFOUND: return resources.GetString("CLIENT_NOTFOUND");
                        case StatusInt.CLIENT_TAMPEREDDATA: return resources.GetString("CLIENT_TAMPEREDDATA");
                        case StatusInt.CLIENT_NOSERVER: return resources.GetString("CLIENT_NOSERVER");
                        default: return resources.GetString("UNKNOWN_ERROR");
                        }
                    }
                catch (Exception )
                    {
                    // Reached when creating the manager or reading a resource throws. For example,
                    // code CLIENT_NOSERVER yields the fallback text followed by CLIENT_NOSERVER.
                    return "Error occured trying to localize StatusInt:" + ((StatusInt)this.Code).ToString();
                    }
                }
            }

        /// <summary>
        /// Returns the same text as Message, so it also depends only on Code.
        /// </summary>
        public string Detail
            {
            get { return this.Message; }
            }

        /// <summary>
        /// Every other constructor ends here: message and innerException go to the base Exception,
        /// while Code decides what Message returns.
        /// </summary>
        public LicenseClientException( StatusInt code, string message, Exception innerException) : base(message, innerException)
            {
            Code = code;
            }

        /// <summary>
        /// Uses CLIENT_ERROR as the code.
        /// </summary>
        public LicenseClientException( string message, Exception innerException) : this (StatusInt.CLIENT_ERROR, message, innerException)
            {
            }
        public LicenseClientException( StatusInt code, string message) : this (code, message, null)
            {
            }
        /// <summary>
        /// Passes no message or inner exception, so the text comes only from the resource lookup
        /// for code.
        /// </summary>
        public LicenseClientException( StatusInt code) : this(code, null, null)
            {
            }
        /// <summary>
        /// Copies the message and inner exception of the given exception, not the exception itself,
        /// and uses CLIENT_ERROR. A null argument throws NullReferenceException while Message is
        /// read.
        /// </summary>
        public LicenseClientException( Exception exception) : this(exception.Message, exception.InnerException)
            {
            }
        public LicenseClientException( string message) : this(StatusInt.CLIENT_ERROR, message)
            {
            }
        /// <summary>
        /// Protected; yields CLIENT_ERROR with no message.
        /// </summary>
        protected LicenseClientException() : this (StatusInt.CLIENT_ERROR, null)
            {
            }

        public StatusInt GetErrorCode()
            {
            return Code;
            }

        public string GetErrorMessage()
            {
            return Detail;
            }
        }
    }
