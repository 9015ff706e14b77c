using System;

using Bentley.ECObjects.Instance;

namespace Bentley.Structural.Ism.DgnRepository.Support
{
    internal class LoadCaseHelper
    {
        /// <summary>
        /// Finds the load case instance for the load relationship that the specified load is contained by.
        /// </summary>
        public static IECInstance FindForLoad(IECInstance load)
        {
            if (null == load)
                return null;
            // Null when the load has no related load case.
            return RelationshipHelper.FindRelatedInstance(load, IsmSchemaConstants.Load_LoadCase);
        }

        /// <summary>
        /// Finds the load case instance that the specified reaction is contained by.
        /// </summary>
        public static IECInstance FindForReaction(IECInstance reaction)
        {
            if (null == reaction)
                return null;
            // Null when the reaction has no related load case.
            return RelationshipHelper.FindRelatedInstance(reaction, IsmSchemaConstants.Reaction_LoadCase);
        }

        /// <summary>
        /// Gets the name of the specified load case instance.
        /// </summary>
        public static String GetName(IECInstance loadCase)
        {
            if (null == loadCase)
                return null;
            IECPropertyValue nameValue = loadCase.GetPropertyValue(IsmSchemaConstants.Name);
            // A missing or null name property gives null, not an empty string.
            if (null != nameValue && !nameValue.IsNull)
                return nameValue.StringValue;
            return null;
        }

    }
}
