/*
 * Fault detail for the licensing service. Its type is named in each FaultContract of
 * ILicenseAuthService, and Code and Message are the two data members sent with a fault.
 */
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Bentley.FENLERIO.Licensing.Interface.V1
{
    [DataContract]
    public class ApiFault
    {
        private int m_code;
        private string m_message;

        /// <summary>
        /// Sets Code to 0, which matches none of the FaultCodes values.
        /// </summary>
        public ApiFault(string message)
        {
            this.m_code = 0;
            this.m_message = message;
        }

        public ApiFault(int code, string message)
        {
            this.m_code = code;
            this.m_message = message;
        }

        [DataMember]
        public int Code
        {
            get { return this.m_code; }
            set { this.m_code = value; }
        }

        [DataMember]
        public string Message
        {
            get { return this.m_message; }
            set { this.m_message = value; }
        }
    }
}
