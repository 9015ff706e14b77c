/*
 * Copies custom attributes, unknown XML fragments and property definitions from one schema object
 * to another, driven by option objects. The option classes hold flags with defaults: copy custom
 * attributes, copy them by Clone rather than by serialization, and keep transient marks. The class
 * and schema variants add no flags of their own. ECPropertyCopier builds a new ECProperty from the
 * source's name and type and copies its plain settings. It then hands both properties to
 * ECCustomAttributeContainerCopier.CopyTo, which applies the attribute part of the same options.
 */
using System;
using System.Collections.Generic;
using Bentley.ECObjects.XML;
using Bentley.ECObjects.Schema;
using Bentley.Collections;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Internal
    {
    public class ECCustomAttributeContainerCopyOptions
        {
        /// <summary>
        /// Default false: custom attribute instances are copied with Clone unless this is set.
        /// </summary>
        private bool m_copyCustomAttributesInstancesViaSerialization = false;

        /// <summary>
        /// When copying Custom Attribute Instances to a target object, if this property is true, then the CA instance is copied by serializing the CA instance to binary format and those deserializing it to the target object.  This insures the source and target custom attributes do not share data.
        /// </summary>
        public bool CopyCustomAttributeInstancesUsingSerialization
            {
            get { return m_copyCustomAttributesInstancesViaSerialization; }
            set { m_copyCustomAttributesInstancesViaSerialization = value; }
            }

        /// <summary>
        /// Default true. Turning it off also skips copying unknown XML fragments, since CopyTo
        /// copies those inside the same branch.
        /// </summary>
        private bool m_copyCustomAttributes = true;

        /// <summary>
        /// Indicates if the any custom attribute instances should be copied to the target class or property.
        /// </summary>
        public bool CopyCustomAttributes
            {
            get { return m_copyCustomAttributes; }
            set { m_copyCustomAttributes = value; }
            }
        }

    public class ECPropertyCopyOptions : ECCustomAttributeContainerCopyOptions
        {
        /// <summary>
        /// Default true, so a copy keeps the transient mark unless the caller clears this flag.
        /// </summary>
        private bool m_copyTransient = true;

        /// <summary>
        /// Indicates if a property marked as transient (added during supplementation) keeps that mark on its copy.
        /// </summary>
        public bool CopyTransient
            {
            get { return m_copyTransient; }
            set { m_copyTransient = value; }
            }
        }

    public class ECClassCopyOptions : ECCustomAttributeContainerCopyOptions
        {
        }

    public class ECSchemaCopyOptions : ECCustomAttributeContainerCopyOptions
        {
        }

    static class ECCustomAttributeContainerCopier
        {
        /// <summary>
        /// Shared defaults used when a caller passes null options; this class never modifies them.
        /// </summary>
        private static ECCustomAttributeContainerCopyOptions s_defaultOptions = new ECCustomAttributeContainerCopyOptions();

        public static void CopyTo (IECCustomAttributeContainer sourceContainer, IECCustomAttributeContainer targetContainer, ECCustomAttributeContainerCopyOptions copyOptions, IExtendedParameters parameters)
            {
            if (null == sourceContainer) { throw ThrowingPolicy.Apply (new ArgumentNullException ("sourceContainer")); }
            if (null == targetContainer) { throw ThrowingPolicy.Apply (new ArgumentNullException ("targetContainer")); }
            // Null options fall back to the defaults, which copy custom attributes by Clone.
            if (null == copyOptions) copyOptions = s_defaultOptions;

            if ( copyOptions.CopyCustomAttributes )
                {
                // copy custom attributes
                IList<Bentley.ECObjects.Instance.IECInstance> theList = sourceContainer.GetPrimaryCustomAttributeList();
                if (null != theList)
                    {
                    // Each instance in the source's primary list is set on the target as a copy.
                    // With serialization the copy gets its own data. The Clone result is cast with
                    // as, so a Clone that is not an IECInstance passes null to SetCustomAttribute.
                    foreach (Bentley.ECObjects.Instance.IECInstance ins in theList)
                        {
                        // Make a copy of the instance
                        if (copyOptions.CopyCustomAttributeInstancesUsingSerialization)
                            targetContainer.SetCustomAttribute(Bentley.ECObjects.Instance.ECInstanceHelper.CopyInstanceUsingSerialization(ins, parameters));
                        else
                            targetContainer.SetCustomAttribute(ins.Clone() as Bentley.ECObjects.Instance.IECInstance);
                        }
                    }

                // copy unknowns
                Bentley.Collections.IExtendable fromExtendable       = sourceContainer as Bentley.Collections.IExtendable;
		        Bentley.Collections.IExtendable toExtendableBaseable = targetContainer as Bentley.Collections.IExtendable;
                // Unknown fragments are copied only when both containers implement IExtendable and
                // the source holds a fragment list; the target then gets a new list built from the
                // source list, not the source list object itself.
                if (null != fromExtendable && null != toExtendableBaseable)
                    {
                    UnknownXmlFragmentList xmlFragmentList = null;
			        if (NamedValueAccessor<UnknownCustomAttributeAccessor, UnknownXmlFragmentList>.TryGetFrom (fromExtendable, out xmlFragmentList))
                        {
                        UnknownXmlFragmentList unknownClone = new UnknownXmlFragmentList (xmlFragmentList.List, true);
                        NamedValueAccessor<UnknownCustomAttributeAccessor, UnknownXmlFragmentList>.SetIn (toExtendableBaseable, unknownClone);
                        }
                    }
                }

            }
        }    

    public static class ECPropertyCopier
        {
        private static ECPropertyCopyOptions s_defaultOptions = new ECPropertyCopyOptions();

        public static IECProperty Copy(IECProperty property, IExtendedParameters parameters)
            {
            return Copy(property, null, parameters); 
            }

        public static IECProperty Copy (IECProperty property, ECPropertyCopyOptions propertyCopyOptions, IExtendedParameters parameters)
            {
            // A null source property is rejected; null options use the shared property defaults.
            if ( null == property ) { throw ThrowingPolicy.Apply (new ArgumentNullException("Source Property")); }
            if ( null == propertyCopyOptions ) propertyCopyOptions = s_defaultOptions;

            // The copy starts from name and type only; the settings below are copied one by one.
            IECProperty toBeProperty = new ECProperty (property.Name, property.Type);
            IECNamedDisplayLabelDefined propWithDisplayLabelInfo = property as IECNamedDisplayLabelDefined;
            // The display label is copied when the source cannot report whether one is defined, or
            // when it reports that one is; otherwise the new property keeps its own default label.
            if ( null == propWithDisplayLabelInfo || propWithDisplayLabelInfo.IsDisplayLabelDefined )
                toBeProperty.DisplayLabel = property.DisplayLabel;
            toBeProperty.Description = property.Description;
            toBeProperty.MaximumValue = property.MaximumValue;
            toBeProperty.MinimumValue = property.MinimumValue;
            toBeProperty.Validator = property.Validator;
            toBeProperty.IsReadOnly = property.IsReadOnly;
            // The transient mark is copied only when the options allow it and the source is
            // transient.
            if (propertyCopyOptions.CopyTransient && TransientPropertyAccessor.IsTransient (property))
                TransientPropertyAccessor.SetAsTransient (toBeProperty);

            // Property copy options derive from the container options, so the same object also
            // controls custom attribute copying here.
            ECCustomAttributeContainerCopier.CopyTo (property, toBeProperty, propertyCopyOptions, parameters);
                        
            return toBeProperty;
            }
        }
    }
