/*
 * Registers with the link manager a handler that creates LinkLinkSet objects for tree leaves
 * matching the link-set link key. It also builds the LinkLinkSet EC class from the file link's
 * properties plus five string properties of its own.
 */
using Bentley.ECObjects.Schema;

namespace Bentley.DesignLinks
{
    class LinkLinkSetHandler : ILinkHandler
    {
        public LinkLinkSetHandler()
        {
        }

        static public int RegisterHandler()
        {
            ILinkManager manager = DesignLinks.GetManager();
            return manager.AddLinkHandler(new LinkLinkSetHandler());
        }


        public static IECClass CreateECClass()
        {
            IECClass ecClass = new ECClass("LinkLinkSet");
            AddPropertiesToECClass(ecClass);
            ecClass.IsDomainClass = true;
            return ecClass;
        }

        public static void AddPropertiesToECClass(IECClass ecClass)
        {
            // The file link's properties are included because LinkLinkSet writes its file link's
            // data into the same instance as its own.
            FileLinkHandler.AddPropertiesToECClass(ecClass);

            ecClass.Add(new ECProperty("LinkTreeKey", Bentley.ECObjects.ECObjects.StringType));
            // LinkLinkSet reads and writes LinkSetName and LinkPath by these exact names, so
            // renaming either one here breaks its persistence.
            ecClass.Add(new ECProperty("LinkSetName", Bentley.ECObjects.ECObjects.StringType));
            ecClass.Add(new ECProperty("ModelName", Bentley.ECObjects.ECObjects.StringType));
            ecClass.Add(new ECProperty("ElementID", Bentley.ECObjects.ECObjects.StringType));
            ecClass.Add(new ECProperty("LinkPath", Bentley.ECObjects.ECObjects.StringType));
        }

        public virtual bool CanHandleKey(string key)
        {
            // Case-insensitive comparison; a null key compares unequal and yields false.
            return string.Compare(key, DesignLinks.LINK_TYPEKEY_LinkLinkSet, true) == 0 ? true : false;
        }

        public virtual string GetKey(ILinkTreeLeaf leaf)
        {
            return DesignLinks.LINK_TYPEKEY_LinkLinkSet;
        }

        public virtual ILink CreateLink(ILinkTreeLeaf leaf)
        {
            return new LinkLinkSet(leaf);
        }

        public virtual IECSchema GetECSchema()
        {
            return DesignLinksSchemaHolder.GetSchema();
        }
    }
}
