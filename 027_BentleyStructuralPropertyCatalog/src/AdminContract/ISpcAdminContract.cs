using System.ServiceModel;

namespace Bentley.Structural.PropertyCatalog.Client.AdminContract
{
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "3.0.0.0")]
    [ServiceContract(ConfigurationName = "AdminContract.ISpcAdminContract", SessionMode = SessionMode.Required)]
    internal interface ISpcAdminContract
    {
        [OperationContract]
        void RegisterClient();
        [OperationContract]
        void UnRegisterClient();        
        [OperationContract]
        string GetServerVersion();
        [OperationContract]
        string GetServerName();
        [OperationContract]
        string[] GetAllAvailableCatalogVersions();
        [OperationContract]
        string[] GetAllAvailableCultures(string strCatalogVersion);
    }
}
