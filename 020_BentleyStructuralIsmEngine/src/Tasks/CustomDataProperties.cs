using System;

namespace Bentley.Structural.Ism.Engine.Tasks
{
    /// <summary>
    /// Property names for IsmCustomData ECClass.
    /// </summary>
    internal static class CustomDataProperties
    {
        /// <summary>
        /// ECClass that this classes capture information about
        /// </summary>
        public const string CustomDataClass = "IsmCustomData";

        /// <summary>
        /// ECProperty for ApplicationId
        /// </summary>
        public const string ApplicationIdProperty = "ApplicationId";
        /// <summary>
        /// ECProperty for ApplicationName
        /// </summary>
        public const string ApplicationNameProperty = "ApplicationName";
        /// <summary>
        /// ECProperty for DataId
        /// </summary>
        public const string DataIdProperty = "DataId";
        /// <summary>
        /// ECProperty for DataName
        /// </summary>
        public const string DataNameProperty = "DataName";
        /// <summary>
        /// ECProperty for Data
        /// </summary>
        public const string DataProperty = "Data";

        /// <summary>
        /// ECClass that this classes capture information about
        /// </summary>
        public const string KeyValueClass = "IsmCustomKeyValuePair";
        /// <summary>
        /// ECProperty for Key
        /// </summary>
        public const string KeyProperty = "Key";
        /// <summary>
        /// ECProperty for Value
        /// </summary>
        public const string ValueProperty = "Value";
    }
}
