using System;
using System.Collections.Generic;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

namespace Bentley.Structural.Ism.ApiImp
    {
#if ISM_ATTRIBUTE_INTERFACES_HERE // built once, in Api1.cs
    /// <summary>
    /// Interface for the custom attributes that can be applied to classes in the ISM.
    /// </summary>
    public interface IIsmClassAttributes
        {
        /// <summary>
        /// This class is not to appear in API or UI contexts.
        /// </summary>
        bool IsInternal
            {
            get;
            }

        /// <summary>
        /// The class is abstract.
        /// </summary>
        bool IsAbstract
            {
            get;
            }

        /// <summary>
        /// The class applies to any IIsmModel type, not just IIsmInterpretedModels. 
        /// </summary>
        bool IsForImodel
            {
            get;
            }

        /// <summary>
        /// The class can be instantiated as a type in the ISM.
        /// </summary>
        bool IsConcrete
            {
            get;
            }

        /// <summary>
        /// An ISM type's map to associate the class to a type would store info here
        /// </summary>
        string IsmTypeName
            {
            get;
            }
        }

    /// <summary>
    /// Interface for the custom attributes that can be applied to properties in the ISM.
    /// </summary>
    public interface IIsmPropertyAttributes
        {
        /// <summary>
        /// Property is auto calculated
        /// </summary>
        bool IsAuto
            {
            get;
            }

        /// <summary>
        /// Property is hidden from user
        /// </summary>
        bool IsHidden
            {
            get;
            }

        /// <summary>
        /// Minimum value check
        /// </summary>
        double? MinimumValue
            {
            get;
            }

        /// <summary>
        /// is equality ok in minimum value check
        /// </summary>
        bool? EqualMinimumValueOk
            {
            get;
            }
        /// <summary>
        /// Maximum value check
        /// </summary>
        double? MaximumValue
            {
            get;
            }

        /// <summary>
        /// is equality ok for Maximum value check
        /// </summary>
        bool? EqualMaximumValueOk
            {
            get;
            }

        /// <summary>
        /// Absolute Tolerance check values must fall within
        /// </summary>
        double? AbsoluteTolerance
            {
            get;
            }
        }
#endif

    /// <summary>
    /// Caches attribute wrappers keyed by schema full name plus class name, and property name for
    /// properties. Entries are never removed, and the dictionaries have no locking.
    /// </summary>
    public static class IsmEcAttributeFactory
        {
        private static readonly Dictionary<string, IIsmClassAttributes> ClassCache = new Dictionary<string, IIsmClassAttributes>();
        private static readonly Dictionary<string, IIsmPropertyAttributes> PropertyCache = new Dictionary<string, IIsmPropertyAttributes>();
        private static readonly Dictionary<string, IIsmRelationshipAttributes> RelationshipCache = new Dictionary<string, IIsmRelationshipAttributes>();

        public static IIsmClassAttributes Get( IECClass ecClass )
            {
            // A null class returns null and adds nothing to the cache.
            if ( ecClass == null )
                {
                return null;
                }

            // For example, class Beam in schema MySchema.01.00 gives the key
            // "MySchema.01.00_Beam".
            string cacheKeyName = String.Format( "{0}_{1}", ecClass.Schema.FullName, ecClass.Name );

            if ( !ClassCache.ContainsKey( cacheKeyName ) )
                {
                // The legacy or current form is chosen once per key. Later calls reuse the cached
                // wrapper.
                ClassCache[ cacheKeyName ] = IsmSchema.UsesLegacyEcAttributes( ecClass.Schema ) ? (IIsmClassAttributes) new IsmClassAttributesLegacy( ecClass ) : new IsmClassAttributes( ecClass );
                }
            return ClassCache[ cacheKeyName ];
            }

        public static IIsmRelationshipAttributes Get( IECRelationshipClass ecRelationshipClass )
            {
            if ( ecRelationshipClass == null )
                {
                return null;
                }

            string cacheKeyName = String.Format( "{0}_{1}", ecRelationshipClass.Schema.FullName, ecRelationshipClass.Name );

            if ( !RelationshipCache.ContainsKey( cacheKeyName ) )
                {
                // Relationship classes have only the current attribute form; there is no legacy
                // variant.
                RelationshipCache[ cacheKeyName ] = new IsmRelationshipAttributes( ecRelationshipClass );
                }
            return RelationshipCache[ cacheKeyName ];
            }

        public static IIsmPropertyAttributes Get( IECProperty ecProperty )
            {
            if ( ecProperty == null )
                {
                return null;
                }

            // The property name is part of the key, so same-named properties in different classes
            // get separate entries.
            string cacheKeyName = String.Format( "{0}_{1}_{2}", ecProperty.ClassDefinition.Schema.FullName, ecProperty.ClassDefinition.Name, ecProperty.Name );

            if ( !PropertyCache.ContainsKey( cacheKeyName ) )
                {
                PropertyCache[ cacheKeyName ] = IsmSchema.UsesLegacyEcAttributes( ecProperty.ClassDefinition.Schema ) ? (IIsmPropertyAttributes) new IsmPropertyAttributesLegacy( ecProperty ) : new IsmPropertyAttributes( ecProperty );
                }
            return PropertyCache[ cacheKeyName ];
            }
        }
    }
