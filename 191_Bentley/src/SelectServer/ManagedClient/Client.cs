using System;

namespace Bentley.SelectServer.ManagedClient
    {
    /// <summary>
    /// The licence client's usage calls that the plant modeller API (012) makes on the client its host hands it; no
    /// part held the class. Usage goes to the native licence client, whose stand-in refuses every call.
    /// </summary>
    public partial class Client
        {
        public FeatureUserData CreateFeatureUserData()
            {
            return new FeatureUserData();
            }

        public int StartFeature(Guid usageId, Feature feature)
            {
            return Entitlibdll.Refused;
            }

        public int EndFeature(uint featureInstanceId)
            {
            return Entitlibdll.Refused;
            }
        }
    }
