using System;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Bentley.Licensing.ServiceInterface.V1
{
    /// <summary>
    /// These faults are used to communicate error codes from the service to the client.
    /// </summary>
    [DataContract]
    public class LicensingFault
    {
        /// <summary>
        /// A message-only fault carries code 0, which none of the LicensingFaultCodes values use.
        /// </summary>
        public LicensingFault(String message) : this(0, message) { }

        public LicensingFault(int code, String message)
        {
            m_code = code;
            m_message = message;
        }

        private int m_code;

        /// <summary>
        /// The setter exists so the serializer can restore the code when the fault is received.
        /// </summary>
        [DataMember]
        public int Code
        {
            get { return m_code; }
            set { m_code = value; }
        }

        private String m_message;

       [DataMember]
        public String Message
        {
            get { return m_message; }
            set { m_message = value; }
        }
    }

    /// <summary>
    /// These are static readonly fields, not constants, so they cannot be used as switch case
    /// labels and are read at run time.
    /// </summary>
    public class LicensingFaultCodes
    {
        /// <summary>
        /// ApiObsolete
        /// </summary>
        public static readonly int API_OBSOLETE = 10001;

        /// <summary>
        /// UnhandledException
        /// </summary>
        public static readonly int UNHANDLED_EXCEPTION = 10002;

        /// <summary>
        /// ConnectionFailure
        /// </summary>
        public static readonly int SERVICE_UNAVAILABLE = 10003;
    }
}
