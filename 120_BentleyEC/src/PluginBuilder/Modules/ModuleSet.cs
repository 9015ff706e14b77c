/*
 * Holds modules keyed by the kind that directly derives from ECModule, so each kind has at most
 * one module. Setting another module of the same kind replaces the earlier one. Lookups and
 * existence checks match the generic type argument exactly, so callers must ask for that kind (for
 * example ConnectionModule), not a concrete subclass. Enumerating the set yields the stored
 * modules.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Bentley.Exceptions;

namespace Bentley.EC.PluginBuilder.Modules
{
    /// <summary>
    /// A collection of <see cref="ECModule"/> instances. There should exactly be exactly one module instance per Module type, so the module set collection
    /// can be thought of as a map from <see cref="Type"/>-&gt;<see cref="ECModule"/>.
    /// </summary>
    internal sealed class ModuleSet : IEnumerable<ECModule>
    {
        #region Fields

        private readonly IDictionary<Type, ECModule> m_innerDictionary = new Dictionary<Type, ECModule>();
        private readonly Type m_moduleType = typeof (ECModule);

        #endregion

        #region Internal API

        internal void SetModule(ECModule module)
        {
            Type basicType = GetBasicModuleType(module);
            // Indexer assignment overwrites any module already stored under this kind instead of
            // throwing on a duplicate.
            m_innerDictionary[basicType] = module;
        }

        private Type GetBasicModuleType(ECModule module)
        {
            ArgumentChecker.ThrowIfNull(module, "module");
            Type currentType = module.GetType();

            if (currentType == m_moduleType)
            {
                throw ThrowingPolicy.Apply(new ArgumentException("The module to add must be a subclass of Module, not Module itself."));
            }

            return GetDirectlyInheritingType(currentType, m_moduleType);
        }

        /// <summary>
        /// Climbs the base-type chain until the parent equals desiredBaseType. For example,
        /// DefaultConnectionModule's base is BaseConnectionModule, whose base is ConnectionModule,
        /// whose base is ECModule, so ConnectionModule is returned.
        /// </summary>
        private static Type GetDirectlyInheritingType(Type currentType, Type desiredBaseType)
        {
            Type baseType = currentType.BaseType;

            if (baseType == desiredBaseType)
            {
                return currentType;
            }

            return GetDirectlyInheritingType(baseType, desiredBaseType);
        }

        internal TModule GetModule<TModule>(bool throwExceptionIfNotFound = false) where TModule : ECModule
        {
            Type moduleType = typeof (TModule);
            ECModule module = null;

            // Exact key match only: asking for BaseConnectionModule finds nothing, because such a
            // module is stored under ConnectionModule.
            if (m_innerDictionary.TryGetValue(moduleType, out module))
            {
                return (TModule) module;
            }

            if (throwExceptionIfNotFound)
            {
                throw ThrowingPolicy.Apply(new KeyNotFoundException(string.Format(CultureInfo.InvariantCulture, "Requested Module was not found: {0}", moduleType.FullName, CultureInfo.InvariantCulture)));
            }

            // Reached only when the kind is absent and throwing was not requested, so callers get
            // null.
            return default(TModule);
        }

        internal bool Contains<TModule>() where TModule : ECModule
        {
            Type moduleType = typeof(TModule);
            return m_innerDictionary.ContainsKey(moduleType);
        }

        internal void VerifyModuleExists<TModule>() where TModule : ECModule
        {
            // Uses the same exact-type rule as GetModule, so a concrete subclass type argument
            // fails here.
            if (!Contains<TModule>())
                throw ThrowingPolicy.Apply(new KeyNotFoundException(string.Format(CultureInfo.InvariantCulture, "Module {0} was not found in the composition.", typeof(TModule))));
        }
        #endregion

        #region IEnumerable<Module>

        public IEnumerator<ECModule> GetEnumerator()
        {
            return m_innerDictionary.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
