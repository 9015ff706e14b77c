using Bentley.DgnPlatformNET;
using Bentley.EC.Persistence;
using Bentley.ECObjects.Instance;

namespace Bentley.OpenPlant.Modeler.Api
{
    // Members of the instance manager that its callers use and no file holds, written from those callers.
    public partial class BMECInstanceManager
    {
        /// <summary>
        /// The value of the CAD host's configuration variable of that name; empty when it is not defined.
        /// </summary>
        public static string FindConfigVariableName(string variableName)
        {
            return ConfigurationManager.GetVariable(variableName) ?? string.Empty;
        }

        /// <summary>
        /// Relates the target to the source by a new relationship of the named class, held by the source and added
        /// to the change set; false when the schema has no such relationship class or an end is missing.
        /// </summary>
        public bool AddRelationBetweenInstances(ChangeSet changeSet, IECInstance source, IECInstance target, string relationshipClassName)
        {
            IECRelationshipInstance relationship = null == source || null == target ? null : CreateECInstance(relationshipClassName) as IECRelationshipInstance;
            if (null == relationship)
                return false;
            relationship.Source = source;
            relationship.Target = target;
            source.GetRelationshipInstances().Add(relationship);
            changeSet.Add(relationship);
            return true;
        }
    }
}
