using System.ServiceModel;

using System.Runtime.Serialization;

namespace Bentley.Structural.PropertyCatalog.Client.ServiceContract
{
    [System.CodeDom.Compiler.GeneratedCode("System.Runtime.Serialization", "3.0.0.0")]
    [DataContract(Name = "CMSSPipeSupportCategory", Namespace = "http://schemas.datacontract.org/2004/07/Bentley.Structural.PropertyCatalog.ServerData")]
    internal enum CMSSPipeSupportCategory
    {
        [EnumMember]
        SolidPipeSupport,
        [EnumMember]
        OpenThinWalledPipeSupport,
        [EnumMember]
        ClosedThinWalled
    }

    [System.CodeDom.Compiler.GeneratedCode("System.Runtime.Serialization", "3.0.0.0")]
    [DataContract(Name = "CMSSJoistCategory", Namespace = "http://schemas.datacontract.org/2004/07/Bentley.Structural.PropertyCatalog.ServerData")]
    internal enum CMSSJoistCategory
    {
        [EnumMember]
        KCS,
        [EnumMember]
        K,
        [EnumMember]
        DLH,
        [EnumMember]
        LH
    }

    [System.CodeDom.Compiler.GeneratedCode("System.Runtime.Serialization", "3.0.0.0")]
    [DataContract(Name = "CMSSAntennaCategory", Namespace = "http://schemas.datacontract.org/2004/07/Bentley.Structural.PropertyCatalog.ServerData")]
    internal enum CMSSAntennaCategory
    {
        [EnumMember]
        Antenna,
        [EnumMember]
        Dish
    }

}
