/*
 * Base for typed wrappers of standard custom attributes. A subclass T describes one attribute
 * class whose name equals T's type name, and this class finds, caches, writes and removes that
 * attribute on a holder K. Get resolves a holder's wrapper in three steps: a typed slot the holder
 * may offer, then the holder's extended data, and only then reading and parsing the attribute
 * instance. It caches the result, and caches null when the attribute is absent. ApplyTo and
 * RemoveFrom keep the cache and the attribute together, and subscribers to Removed hear when a
 * cached wrapper is discarded.
 */
using System;
using Bentley.Collections;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Standards
    {
    /// <summary>
    /// T must be the deriving class itself with a parameterless constructor, because Get creates it
    /// with new T() before filling it from the attribute.
    /// </summary>
    public abstract class EncapsulatedECCustomAttribute<K, T>
        where K : IExtensibleMetadata
        where T : EncapsulatedECCustomAttribute<K, T>, new()
        {

        protected static string NameOfECCustomAttributeClass
            {
            get
                {
                // The subclass's type name doubles as the attribute class name, so a subclass
                // called X is looked up as the class X in Bentley_Standard_CustomAttributes.
                return typeof(T).Name;
                }
            }

        protected abstract void SetValueOfECCustomAttribute(IECInstance customAttributeInstance);

        /// <summary>
        /// Holder-aware overload called by ApplyTo; by default it ignores the holder, and a
        /// subclass overrides it when writing values depends on the holder.
        /// </summary>
        protected virtual void SetValueOfECCustomAttribute(K customAttributeHolder, IECInstance customAttributeInstance)
            {
            this.SetValueOfECCustomAttribute(customAttributeInstance);
            }

        protected virtual IECClass GetECCustomAttributeClass()
            {
            // Reading the schema property throws if the schema itself cannot be located; a class
            // missing from that schema gives null, which throws here instead.
            IECClass customAttribute = StandardSchemas.Bentley_Standard_CustomAttributes[NameOfECCustomAttributeClass];
            if (null == customAttribute)
                {
                throw ThrowingPolicy.Apply(new Bentley.Exceptions.EnvironmentalException("The ECClass \"" + NameOfECCustomAttributeClass + "\" was not found in the ECSchema \"Bentley_Standard_CustomAttributes\"."));
                }

            return customAttribute;
            }

        // event for when an EC CA is removes
        protected delegate void RemovedHandler(K customAttributeHolder, T spec);
        /// <summary>
        /// Being static in a generic class, this event exists once per pairing of K and T, so
        /// handlers hear only of removals for their own attribute type.
        /// </summary>
        protected static event RemovedHandler Removed;

        protected abstract void PopulateFromECCustomAttribute(K customAttributeHolder, IECInstance customAttributeInstance);

        /// <summary>
        /// Typed store for a T inside extended data, used whenever the holder does not implement
        /// ICanHold&lt;T&gt;.
        /// </summary>
        private class Accessor : NamedValueAccessor<T, T> { }

        public static T Get(K customAttributeHolder)
            {
            if (null == customAttributeHolder)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("customAttributeHolder"));
                }

            T cachedSpecification;
            ICanHold<T> holder = customAttributeHolder as ICanHold<T>;
            // A holder that implements ICanHold<T> keeps the wrapper in its own slot, and that
            // slot is checked before extended data.
            if (null != holder && holder.TryGet(out cachedSpecification))
                {
                return cachedSpecification;
                }

            if (Accessor.TryGetFrom(customAttributeHolder.ExtendedData, out cachedSpecification))
                {
                return cachedSpecification;
                }

            IECInstance customAttribute = customAttributeHolder.GetCustomAttributes(NameOfECCustomAttributeClass);
            if (null == customAttribute)
                {
                // The missing attribute is recorded as null in whichever store the holder uses,
                // and ExistsOn then reports false.
                if (null != holder)
                    holder.Set(null);
                else
                    Accessor.SetIn(customAttributeHolder.ExtendedDataValueSetter, null);
                return null;
                }

            // A fresh wrapper is filled from the attribute instance by the subclass before it is
            // cached.
            cachedSpecification = new T();
            cachedSpecification.PopulateFromECCustomAttribute(customAttributeHolder, customAttribute);

            if (null != holder)
                holder.Set(cachedSpecification);
            else
                Accessor.SetIn(customAttributeHolder.ExtendedDataValueSetter, cachedSpecification);

            return cachedSpecification;
            }

        public static bool ExistsOn(K customAttributeHolder)
            {
            if (null == customAttributeHolder)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("customAttributeHolder"));
                }

            // Goes through Get, so checking for the attribute also parses and caches the wrapper.
            T cachedSpecification = Get(customAttributeHolder);
            return null != cachedSpecification;
            }

        /// <summary>
        /// Called by ApplyTo before the attribute is written onto the holder, so a subclass can drop
        /// state it cached on the holder from an earlier attribute.
        /// </summary>
        public virtual void PrepareToApplyTo(K customAttributeHolder)
            {
            }

        public void ApplyTo(K customAttributeHolder)
            {
            if (null == customAttributeHolder)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("customAttributeHolder"));
                }

            // Runs first, so a subclass can drop state tied to an earlier attribute before the new
            // one is written.
            PrepareToApplyTo(customAttributeHolder);

            IECInstance ecCA = customAttributeHolder.GetCustomAttributes(NameOfECCustomAttributeClass);
            if (null == ecCA)
                {
                // An attribute instance is created and attached only if the holder has none; an
                // existing instance is reused and overwritten.
                IECClass ecClass = this.GetECCustomAttributeClass();
                ecCA = ecClass.CreateInstance();
                customAttributeHolder.SetCustomAttribute(ecCA);
                }

            // The wrapper is cached before its values are written, so once
            // SetValueOfECCustomAttribute finishes, the cached object and the attribute describe
            // the same data.
            ICanHold<T> holder = customAttributeHolder as ICanHold<T>;
            if (null != holder)
                holder.Set((T)this);
            else
                Accessor.SetIn(customAttributeHolder.ExtendedDataValueSetter, (T)this);

            SetValueOfECCustomAttribute(customAttributeHolder, ecCA);
            }

        public IECInstance CreatePopulatedCustomAttributeInstance()
            {
            IECClass ecClass = this.GetECCustomAttributeClass();
            // Builds a standalone instance filled with this wrapper's values, attached to no
            // holder and cached nowhere, using the holder-free overload.
            IECInstance ecCA = ecClass.CreateInstance();

            SetValueOfECCustomAttribute(ecCA);
            return ecCA;
            }

        public static void RemoveFrom(K customAttributeHolder)
            {
            // The cache is cleared first, and ClearCached rejects a null holder before any removal
            // of the attribute is attempted.
            ClearCached(customAttributeHolder);

            customAttributeHolder.RemoveCustomAttribute(NameOfECCustomAttributeClass);
            }

        public static void ClearCached(K customAttributeHolder)
            {
            if (null == customAttributeHolder)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("customAttributeHolder"));
                }

            T cachedSpecification;
            ICanHold<T> holder = customAttributeHolder as ICanHold<T>;
            // The holder's own slot is consulted first; extended data is tried only when the
            // holder has no slot or its slot yields nothing.
            if ((null != holder && holder.TryGet(out cachedSpecification)) || Accessor.TryGetFrom(customAttributeHolder.ExtendedData, out cachedSpecification))
                {
                if (null != cachedSpecification)
                    {
                    if (null != Removed)
                        {
                        // Removed fires only for a non-null cached wrapper, so a cached absence or
                        // an empty cache raises no event.
                        Removed(customAttributeHolder, cachedSpecification);
                        }
                    }
                }

            if (null != holder)
                {
                // Holders with their own slot are cleared there and return early, leaving extended
                // data untouched.
                holder.Remove(ref cachedSpecification);
                return;
                }

            Accessor.RemoveFrom(customAttributeHolder.ExtendedData);
            }
        }
    }
