namespace Bentley.ECObjects.Schema
    {
    /// <summary>
    /// The schema factory used when none is given: creates <see cref="ECSchema"/>, <see cref="ECClass"/>,
    /// <see cref="ECRelationshipClass"/> and <see cref="ECProperty"/> objects.
    /// </summary>
    public class ECSchemaDefaultFactory : IECSchemaFactory
        {
        /// <summary>Creates an empty <see cref="ECSchema"/>.</summary>
        public virtual IECSchema CreateSchema (string schemaName, int versionMajor, int versionMinor, string namespacePrefix)
            {
            return new ECSchema (schemaName, versionMajor, versionMinor, namespacePrefix);
            }

        /// <summary>Creates an <see cref="ECClass"/>; the caller adds it to the schema.</summary>
        public virtual IECClass CreateClass (IECSchema schema, string className, IECClass baseClass, bool isStruct)
            {
            return new ECClass (className, baseClass, isStruct);
            }

        /// <summary>Creates an <see cref="ECRelationshipClass"/>; the caller adds it to the schema.</summary>
        public virtual IECRelationshipClass CreateRelationshipClass (IECSchema schema, string className, IECClass baseClass)
            {
            return new ECRelationshipClass (className, baseClass);
            }

        /// <summary>Creates an <see cref="ECProperty"/>; the caller adds it to the class.</summary>
        public virtual IECProperty CreateProperty (IECClass ecClass, string propertyName, IECType propertyType)
            {
            return new ECProperty (propertyName, propertyType);
            }
        }
    }
