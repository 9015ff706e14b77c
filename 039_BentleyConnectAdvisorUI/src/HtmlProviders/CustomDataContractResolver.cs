namespace Bentley.Connect.Advisor.UI.HtmlProviders
{
    using System;
    using System.Reflection;
    using Bentley.Connect.Advisor.Entity;
    using KnowledgeMap = Bentley.Connect.Advisor.Entity.KnowledgeMap;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Serialization;

    /// <summary>
    /// The DataContractResolver for the Json.NET to conform with PD widget json contract
    /// </summary>
    public class CustomDataContractResolver : DefaultContractResolver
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
            // The base contract is built first so every default setting is kept, and only the
            // output name is changed afterwards.
            JsonProperty property = base.CreateProperty(member, memberSerialization);

            // Only members declared on KnowledgeMapItem are renamed; all other types keep their
            // default JSON names.
            if (property.DeclaringType == typeof(KnowledgeMap.KnowledgeMapItem))
            {
                // The match ignores case, so "Title" and "title" both end up as "text", the key
                // the tree widget reads a node label from.
                if (property.PropertyName.Equals("Title", StringComparison.OrdinalIgnoreCase))
                {
                    property.PropertyName = "text";
                }

                // Lower-casing "Data" keeps the payload under the key the widget passes back with
                // a node.
                if (property.PropertyName.Equals("Data", StringComparison.OrdinalIgnoreCase))
                {
                    property.PropertyName = "data";
                }
            }

            return property;
        }
    }
}
