/*
 * Registers the handler that creates RegionLink objects for the region link key. It also builds
 * the RegionLink EC class from the model link's properties plus four region string properties.
 */
using Bentley.ECObjects.Schema;
using System;

namespace Bentley.DesignLinks
{
    class RegionLinkHandler : ILinkHandler
    {
        public RegionLinkHandler()
        {
        }

        static public int RegisterHandler()
        {
            ILinkManager manager = DesignLinks.GetManager();

            RegionLinkHandler handler = new RegionLinkHandler();
            return manager.AddLinkHandler(handler);
        }

        public virtual bool CanHandleKey(string key)
        {
            // Case-sensitive, and it calls Equals on the key, so a null key throws instead of
            // returning false.
            return key.Equals(DesignLinks.LINK_TYPEKEY_Region);
        }

        public virtual string GetKey(ILinkTreeLeaf leaf)
        {
            return DesignLinks.LINK_TYPEKEY_Region;
        }

        public virtual ILink CreateLink(ILinkTreeLeaf leaf)
        {
            return new RegionLink(leaf);
        }

        public virtual IECSchema GetECSchema()
        {
            return DesignLinksSchemaHolder.GetSchema();
        }

        static public void AddPropertiesToECClass(IECClass ecClass)
        {
            // The model link's properties are included because RegionLink writes its model link
            // data into the same instance; the four names that follow must match the ones
            // RegionLink reads and writes.
            ModelLinkHandler.AddPropertiesToECClass(ecClass);
            ecClass.Add(new ECProperty("RegionType", Bentley.ECObjects.ECObjects.StringType));
            ecClass.Add(new ECProperty("RegionName", Bentley.ECObjects.ECObjects.StringType));
            ecClass.Add(new ECProperty("RegionSubType", Bentley.ECObjects.ECObjects.StringType));
            ecClass.Add(new ECProperty("RegionImage", Bentley.ECObjects.ECObjects.StringType));
            // This method sets IsDomainClass itself, so CreateECClass does not set it again.
            ecClass.IsDomainClass = true;
        }

        static public IECClass CreateECClass()
        {
            IECClass ecClass = new ECClass("RegionLink");

            AddPropertiesToECClass(ecClass);
            return ecClass;
        }
    }
}
