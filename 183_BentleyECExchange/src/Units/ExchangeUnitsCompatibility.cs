/*
 * Decides whether the data an exchange definition reads can reach the target without unit
 * conflicts, by walking down from queries to single properties. UnitsCompatible(Definition) turns
 * each query into an ECQuery for the source connection. The ECQuery overload checks each search
 * class, and for polymorphic ones also its derived classes, found through schema analyzers cached
 * by schema name in the ExchangeUnitsManager. The class overload walks the properties, recursing
 * into struct and struct-array types, and the property overload compares the source and target
 * units the manager reports. The first false answer at any level ends the whole walk.
 */
using System;
using System.Collections.Generic;

using Bentley.Units.Core;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Units;
using Bentley.ECSystem.Repository;
using Bentley.EC.Persistence.Query;

namespace Bentley.ECExchange.Units
{
    /// <summary>
    /// Checks ECExchange for incompatible units and conversions
    /// </summary>
    public class ExchangeUnitsCompatibility
    {
        /// <summary>
        /// Exchange Units Manager
        /// </summary>
        private ExchangeUnitsManager    m_exchangeUnits     = null;
        
        /// <summary>
        /// True if ECNames and Schema have units. Starts true, since per-value unit overrides
        /// inside instances are not seen here (see Engine.Initialize).
        /// </summary>
        private bool                    m_hasUnits          = true;

        /// <summary>
        /// Keeps the manager whose unit lookups, source units managers and analyzer cache every
        /// check below uses; this class also adds analyzers to that cache.
        /// </summary>
        public ExchangeUnitsCompatibility(ExchangeUnitsManager exchangeUnits)
        {
            m_exchangeUnits     = exchangeUnits;
        }

        /// <summary>
        /// Checks for units compatibility.
        /// </summary>
        public bool UnitsCompatible(Definition definition, RepositoryConnection sourceConnection)
        {
            bool    compatible  = false;
            ECQuery q           = null;

            // Stops at the first query that fails; a definition with no queries is compatible.
            foreach (Query query in definition.Queries)
            {
                q           = query.GetECQuery(sourceConnection);
                compatible  = UnitsCompatible(q);
                if (compatible == false)
                    return compatible;
            }

            return true;
        }    

        /// <summary>
        /// Checks for units compatibility.
        /// </summary>
        public bool UnitsCompatible(ECQuery ecQuery)
        {
            bool compatible = false;
            ECSchemaAnalyzer schemaAnalyzer = null;
            ECSchemaUnitsManager schemaUnitsManager = null;
            IECClass queryClass = null;
            ECSchemaAnalyzer.ECClassDescriptor descriptor = null;
            List<IECClass> derivedClasses = null;

            foreach (SearchClass searchClass in ecQuery.SearchClasses)
            {
                queryClass  = searchClass.Class;

                if (searchClass.IsPolymorphic)
                {
                    try
                    {
                        // Caching by schema name means each schema is analyzed once, however many
                        // queries or calls use it. A polymorphic class whose schema has no source
                        // units manager makes the query incompatible.
                        if (m_exchangeUnits.m_schemasAnalyzers.TryGetValue(queryClass.Schema.Name, out schemaAnalyzer) == false)
                        {
                            if (m_exchangeUnits.SourceRepositoryUnitsManagers.TryGetValue(queryClass.Schema.Name, out schemaUnitsManager) == false)
                                return false;

                            schemaAnalyzer = new ECSchemaAnalyzer(false, schemaUnitsManager.DomainSchema);
                            m_exchangeUnits.m_schemasAnalyzers.Add(queryClass.Schema.Name, schemaAnalyzer);
                        }

                        descriptor      = schemaAnalyzer.GetClassDescriptor(queryClass.Schema.Name, queryClass.Name);
                        
                        // Every derived class must pass before the queried class itself is
                        // checked.
                        derivedClasses  = descriptor.GetDerivedClasses();
                        foreach (IECClass derivedClass in derivedClasses)
                        {
                            compatible  = UnitsCompatible(derivedClass);
                            if (compatible == false)
                                return false;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                // Runs for every search class, polymorphic or not.
                compatible  = UnitsCompatible(queryClass);
                if (compatible == false)
                    return false;
            }

            // With no search classes this is still its initial false.
            return compatible;
        }

        /// <summary>
        /// Checks for units compatibility.
        /// </summary>
        public bool UnitsCompatible(IECClass ecClass)
        {
            IECClass    propClass   = null;
            foreach (IECProperty ecProperty in ecClass)
            {
                // A struct-typed property is checked by recursing into its class, so nested
                // properties must pass too.
                if ((propClass = ecProperty.Type as IECClass) != null)
                {
                    if (UnitsCompatible(propClass) == false)
                        return false;
                }
                else if (ecProperty.Type is IECArrayType)
                {
                    // An array of structs recurses into its element class, while an array of
                    // primitives is checked as a property of ecClass.
                    if ((propClass = ((ECArrayType)ecProperty.Type).ElementType as IECClass) != null)
                    {
                        if (UnitsCompatible(propClass) == false)
                            return false;
                    }
                    else if (UnitsCompatible(ecClass, ecProperty) == false)
                        return false;
                }
                else if (UnitsCompatible(ecProperty.ClassDefinition, ecProperty) == false)
                        return false;
            }
            return true;
        }

        /// <summary>
        /// Check for units compatibility.
        /// </summary>
        public bool UnitsCompatible(IECClass ecClass, IECProperty ecProperty)
        {
            // The manager supplies the source and target units for this property; either may be
            // null.
            SourceTargetUnits   sourceTargetUnits   = m_exchangeUnits.GetPropertySchemaUnits(ecClass, ecProperty);

            if ((sourceTargetUnits.SourceUnits != null) && (sourceTargetUnits.TargetUnits != null))
            {
                // Units of the same name need no conversion, so the value type does not matter,
                // e.g. meters to meters passes even for a string.
                if (sourceTargetUnits.SourceUnits.Name == sourceTargetUnits.TargetUnits.Name)
                    return true;

                IECType ecType  = null;

                if (ECTypeHelper.IsArray(ecProperty.Type, out ecType) == false)
                    ecType      = ecProperty.Type;

                // Different units are allowed only for double or geometry values, using the
                // element type for arrays, since only those can be converted; e.g. an integer
                // property in feet with a target in meters fails here.
                if ((ECTypeHelper.IsDouble(ecType) == false) && (ECTypeHelper.IsCommonGeometry(ecType) == false))
                    return false;

                // Even a double fails when its two units cannot convert, such as a length and a
                // mass.
                if (sourceTargetUnits.SourceUnits.CanConvertBetween(sourceTargetUnits.TargetUnits) == false)
                    return false;

                m_hasUnits      = true;
            }
            else if ((sourceTargetUnits.SourceUnits == null) && (sourceTargetUnits.TargetUnits != null))
            {
                // A unit on only one side cannot be matched, so it fails whichever side has it.
                return false;
            }
            else if ((sourceTargetUnits.SourceUnits != null) && (sourceTargetUnits.TargetUnits == null))
            {
                return false;
            }

            // Reached when both sides lack units or when a conversion is possible.
            return true;
        }

        /// <summary>
        /// True if schema has units.
        /// </summary>
        public bool HasUnits
        {
            get { return m_hasUnits; }
        }
    }
}
