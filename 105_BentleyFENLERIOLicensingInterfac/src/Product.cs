/*
 * Product record sent as a list to NotifyActiveProducts; every property is a data member, so all
 * four travel with each item.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Bentley.FENLERIO.Licensing.Interface.V1
{
    [DataContract]
    public class Product
    {
        [DataMember]
        public int ProductId { get; set; }
        [DataMember]
        public string ProductName { get; set; }
        [DataMember]
        public bool IsTrial { get; set; }
        [DataMember]
        public IntPtr WindowHandle { get; set; }
    };
}
