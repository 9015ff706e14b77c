/*
 * Carries the outcome of one catalog query to the client. Table is serialized with the contract,
 * while TableData has no DataMember and stays on the side that set it.
 */
using System.Runtime.Serialization;
using System.Data;


namespace Bentley.Structural.PropertyCatalog.ServerData
{
    [DataContract]
    public class SCSQueryResult
    {

        [DataMemberAttribute]
        public bool Successful;

        [DataMemberAttribute]
        public string QueryID;

        [DataMemberAttribute]
        public bool SingleTableQueryResult;

        [DataMemberAttribute]
        public string TypeID;

        [DataMemberAttribute]
        public int DataCount;

        [DataMemberAttribute]
        public System.Data.DataTable Table;

        public System.Data.DataTable TableData;
    }
}
