/*
 * Carries the outcome of a catalog query: success flag, query and type IDs, row count and a
 * DataTable. Table is a data member; TableData is not serialized and stays local.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Data;

namespace Bentley.Structural.PropertyCatalog.ServerData
{
    [DataContract]
    public class SCSQueryResult
    {
        [DataMember]
        public Boolean Successful = false;

        [DataMember]
        public string QueryID;

        [DataMember]
        public Boolean SingleTableQueryResult = false;

        [DataMember]
        public string TypeID;

        [DataMember]
        public int DataCount = 0;

        [DataMember]
        public DataTable Table;

        public DataTable TableData = null;
    }

}
