/*
 * Registers with the link manager a handler that recognises the configuration-variable link key
 * and creates ConfigurationVariableLink objects for tree leaves. It also builds an EC class
 * holding a variable name, a filter string and an integer expression flag. CreateECClass adds
 * those properties before marking the class as a domain class, while GetECSchema returns the
 * shared DesignLinks schema.
 */
using Bentley.ECObjects.Schema;

namespace Bentley.DesignLinks
{
    class ConfigurationVariableLinkHandler : ILinkHandler
    {
        public ConfigurationVariableLinkHandler()
        {
        }

        static public int RegisterHandler()
        {
            return DesignLinks.GetManager().AddLinkHandler(new ConfigurationVariableLinkHandler());
        }

        public static IECClass CreateECClass()
        {
            IECClass ecClass = new ECClass("ConfigurationVariableLink");
            AddPropertiesToECClass(ecClass);
            ecClass.IsDomainClass = true;
            return ecClass;
        }

        public static void AddPropertiesToECClass(IECClass ecClass)
        {
            ecClass.Add(new ECProperty("ConfigurationVariableName", Bentley.ECObjects.ECObjects.StringType));
            ecClass.Add(new ECProperty("ConfigurationVariableFilterString", Bentley.ECObjects.ECObjects.StringType));
            ecClass.Add(new ECProperty("ConfigurationVariableExpressionFlag", Bentley.ECObjects.ECObjects.IntegerType));
        }

        public virtual bool CanHandleKey(string key)
        {
            // Case-insensitive comparison, so any casing of the key matches; a null key compares
            // unequal and yields false.
            return string.Compare(key, DesignLinks.LINK_TYPEKEY_ConfigurationVariable, true) == 0 ? true : false;
        }

        public virtual string GetKey(ILinkTreeLeaf leaf)
        {
            return DesignLinks.LINK_TYPEKEY_ConfigurationVariable;
        }

        public virtual ILink CreateLink(ILinkTreeLeaf leaf)
        {
            return new ConfigurationVariableLink(leaf);
        }

        public virtual IECSchema GetECSchema()
        {
            return DesignLinksSchemaHolder.GetSchema();
        }

    }
}
