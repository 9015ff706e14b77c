namespace Bentley.Connect.Advisor.UI.HtmlProviders
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using Bentley.Connect.Advisor.Entity;
    using Bentley.Connect.Advisor.Entity.LearnModel;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Serialization;

    /// <summary>
    /// The DataContractResolver for the Json.NET to conform with PD widget json contract
    /// </summary>
    public class CustomDataContractResolverForLearnModules : DefaultContractResolver
    {
        /// <summary>
        /// Singleton instance of resolver
        /// </summary>
        public static readonly CustomDataContractResolver Instance = new CustomDataContractResolver();

        /// <summary>
        /// Method to override and customize json serialization
        /// </summary>
        /// <param name="member">Member to ve serialized</param>
        /// <param name="memberSerialization">Serialization method</param>
        /// <returns>Json property</returns>
        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            // The base contract is built first, so converters, ordering and ignore rules stay as
            // Json.NET resolved them, and only the name is changed.
            JsonProperty property = base.CreateProperty(member, memberSerialization);

            // The renames apply only when the member's declaring type is exactly this generic list
            // type; members of any other type are left untouched.
            if (property.DeclaringType == typeof(List<LearnItem>))
            {
                // "TitleWithId" becomes "text" because the tree widget takes the node label from
                // "text". The comparison ignores case, so any casing of the member name matches.
                if (property.PropertyName.Equals("TitleWithId", StringComparison.OrdinalIgnoreCase))
                {
                    property.PropertyName = "text";
                }

                // Lower-casing "Data" gives the key the widget expects for the payload carried
                // with each node.
                if (property.PropertyName.Equals("Data", StringComparison.OrdinalIgnoreCase))
                {
                    property.PropertyName = "data";
                }

                if (property.PropertyName.Equals("type", StringComparison.OrdinalIgnoreCase))
                {
                    property.PropertyName = "type";
                }
            }

            return property;
        }
    }

    /// <summary>
    /// This applies the same renaming scheme to the SharePoint item list, so both module trees get
    /// the same JSON keys.
    /// </summary>
    public class CustomDataContractResolverForSharepointModules : DefaultContractResolver
    {
        /// <summary>
        /// Singleton instance of resolver
        /// </summary>
        public static readonly CustomDataContractResolver Instance = new CustomDataContractResolver();

        /// <summary>
        /// Method to override and customize json serialization
        /// </summary>
        /// <param name="member">Member to ve serialized</param>
        /// <param name="memberSerialization">Serialization method</param>
        /// <returns>Json property</returns>
        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            // The default property contract is created first, and only the serialized name is
            // adjusted afterwards.
            JsonProperty property = base.CreateProperty(member, memberSerialization);

            // Renaming is limited to members declared on this exact list type.
            if (property.DeclaringType == typeof(List<SharepointItem>))
            {
                // The widget's label key is "text", so the title-with-id member is emitted under
                // that name whatever its casing.
                if (property.PropertyName.Equals("TitleWithId", StringComparison.OrdinalIgnoreCase))
                {
                    property.PropertyName = "text";
                }

                if (property.PropertyName.Equals("Data", StringComparison.OrdinalIgnoreCase))
                {
                    property.PropertyName = "data";
                }

                if (property.PropertyName.Equals("type", StringComparison.OrdinalIgnoreCase))
                {
                    property.PropertyName = "type";
                }
            }

            return property;
        }
    }
}
