using System;
using System.Collections.Generic;
using System.Linq;

using api5 = Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// <para>This class retrieves the IIsmModelFilter class from an external assembly
    /// and uses it to control the subset of model objects and object properties exported.</para>
    /// </summary>
    public class IsmModelFilter
    {
        /// <summary>
        /// At most one of these three fields is non-null at a time, and which one depends on
        /// IsmApiImplementation.ApiVersion when the object is built.
        /// </summary>
        private Api_3_0.IIsmModelFilter m_filter3;
        private Api_4_0.IIsmModelFilter m_filter4;
        private Api_5_0.IIsmModelFilter m_filter5;
        private bool m_hasEffectiveFilter;

        /// <summary>
        /// <para>This property returns true if the model is to be filtered. Otherwise,
        /// the caller can quickly return and avoid further filtering while still
        /// exporting the full ISM model.</para>
        /// </summary>
        public bool HasEffectiveFilter
        {
            get { return m_hasEffectiveFilter; }
        }

        /// <summary>
        /// <para>Class constructor.</para>
        /// </summary>
        /// <param name="dllPath">path to the DLL containing the model filter implementation</param>
        /// <param name="filterClassName">class name of the model filter implementation</param>
        /// <param name="filterInitializer">optional string passed directly to the filter's IIsmModelFilter::Initialize implementation</param>
        public IsmModelFilter(string dllPath, string filterClassName, string filterInitializer)
        {
            // by default, assume there is no effective filter
            bool dllNameSpecified = string.IsNullOrEmpty(dllPath) == false;
            // Both the path and the class name must be non-empty. If either is missing, no plug-in
            // is loaded and all three filter fields stay null.
            bool filterClassNameSpecified = string.IsNullOrEmpty(filterClassName) == false;

            // only try to load a filter if there is a reason to try
            if (dllNameSpecified && filterClassNameSpecified)
            {
                // Exactly one of the three filter fields is set, matching the active interface
                // version. The other fields stay null, and FilterModel and GetPreFilterTypeList
                // depend on that.
                if (IsmApiImplementation.ApiVersion == 3)
                    m_filter3 = LoadModelFilter3(dllPath, filterClassName, filterInitializer);
                else if (IsmApiImplementation.ApiVersion == 4)
                    m_filter4 = LoadModelFilter4(dllPath, filterClassName, filterInitializer);
                else if (IsmApiImplementation.ApiVersion == 5)
                    m_filter5 = LoadModelFilter5(dllPath, filterClassName, filterInitializer);
                else
                    IsmExceptionHelper.Throw("IsmModelFilter can only handle API versions 3, 4 and 5");
                    
                // This is reached only after the plug-in was loaded and initialised, because any
                // failure in loading throws first.
                m_hasEffectiveFilter = true;
            }

            // For every version but 5, including unknown ones, the flag ends up true even when no
            // plug-in was named. Version 5 keeps whatever the block above set, so it reports a
            // filter only when both the path and the class name were given.
            switch (IsmApiImplementation.ApiVersion)
            {
                default:
                case 1:
                case 2:
                case 3:
                case 4:
                    {
                        m_hasEffectiveFilter = true;
                        break;
                    }
                case 5:
                    break;
                
            }
        }

        /// <summary>
        /// <para>Method to perform the model filtering.</para>
        /// </summary>
        /// <param name="ismApi">latest API implementation containing this model</param>
        /// <param name="ismModel">ISM model subset to be exported</param>
        public void FilterModel(IsmApi ismApi, IsmModel ismModel)
        {
            // call model filter stub handlers
            FilterModelForApiVersion(ismApi, ismModel);
            
            // use whichever version of the filter interface has been loaded
            if (m_filter3 != null)
                m_filter3.FilterModel((Api_3_0.IIsmApi)ismApi, (Api_3_0.IIsmModel)ismModel);
            else if (m_filter4 != null)
                m_filter4.FilterModel((Api_4_0.IIsmApi)ismApi, (Api_4_0.IIsmModel)ismModel);
            else if (m_filter5 != null)
                m_filter5.FilterModel((Api_5_0.IIsmApi)ismApi, (Api_5_0.IIsmModel)ismModel);
        }

        /// <summary>
        /// <para>Method for lightweight ISM API implementations to generate their pre-filtered model
        /// indicating which model object types must be generated. This can save considerable
        /// processing if only a limited number of types are used by this implementation.
        /// This version queries the existing IIsmModelFilter implementation.</para>
        /// </summary>
        /// <returns>list of ISM object types to populate in the ISM model, or null if no filter is loaded</returns>
        public IList<api5.IsmObjectType> GetPreFilterTypeList()
        {
            // The null checks follow the same order as in FilterModel. Whatever list the plug-in
            // returns is passed through SC.Cast so that callers always get version 5 object types.
            if (m_filter3 != null)
                return SC.Cast(m_filter3.GetPreFilterTypeList());
            else if (m_filter4 != null)
                return SC.Cast(m_filter4.GetPreFilterTypeList());
            else if (m_filter5 != null)
                return SC.Cast(m_filter5.GetPreFilterTypeList());
            // Null means no plug-in is loaded and no type restriction applies. It is not the same
            // as an empty list.
            return null;
        }

        #region private implementation

        /// <summary>
        /// The built-in per-version handlers always run before the plug-in's FilterModel, so the
        /// plug-in sees the model after that pruning. Versions other than 3, 4 and 5 get no
        /// built-in handling.
        /// </summary>
        private void FilterModelForApiVersion(IsmApi ismApi, IsmModel ismModel)
        {
            switch (IsmApiImplementation.ApiVersion)
            {
                // this is the latest ISM API
                case 5:
                    FilterModelForApi5(ismApi, ismModel);
                    break;

                // this is ISM API 4.0
                case 4:
                    FilterModelForApi4(ismApi, ismModel);
                    break;

                 // this is ISM API 3.0
                case 3:
                    FilterModelForApi3(ismApi, ismModel);
                    break;

                // other API versions are not filtered here
                default:
                    break;
            }
        }

        private void FilterModelForApi3(IsmApi api, IsmModel model)
        {
        }

        private void FilterModelForApi4(IsmApi api, IsmModel model)
        {
        }

        private void FilterModelForApi5(IsmApi ismApi, IsmModel ismModel)
        {
        }

        private void RemoveObjectsFromModel(IsmModel model, api5.IsmObjectType type)
        {
            // Only objects of the given type are visited. Each one is removed from the model but
            // stays usable through the API until this method returns.
            foreach (IsmObject ismModelObject in model.GetObjects(type))
            {
                // object will be removed from the ism model, but 
                // the object itself will continue to be services by
                // the api layer until this method returns control
                ismModelObject.RemoveFromModel();
            }
        }

        private void RemovePropertiesFromModel(IsmModel model, api5.IsmObjectType type, string propertyName)
        {
            foreach (IsmObject ismModelObject in model.GetObjects(type))
            {
                // A failure on one object is logged and skipped, so the remaining objects of the
                // type are still cleared.
                try
                {
                    ismModelObject.ClearProperty(propertyName);
                }
                catch (System.Exception)
                {
                    string log_message = String.Format("Swallowing exception in " +
                        "IsmModelFilter.RemovePropertiesFromModel() trying to clear property '{0}' " +
                        "in type '{1}'.", propertyName, type.ToString());
                    IsmLogger.error(log_message);
                }
            }
        }

        private void RemoveCustomProperties(IsmModel model)
        {
            // This visits every object regardless of type. A failing object is logged and the loop
            // carries on.
            foreach (IsmObject ismModelObject in model.GetObjects())
            {
                try
                {
                    ismModelObject.ClearAllCustomProperties();
                }
                catch (System.Exception)
                {
                    string log_message = String.Format("Swallowing exception in " +
                        "IsmModelFilter.RemoveCustomPropertiesFromModel().");
                    IsmLogger.error(log_message);
                }
            }
        }

        private static Api_3_0.IIsmModelFilter LoadModelFilter3(string dllPath,
            string filterClassName, string filterInitializer)
        {
            Api_3_0.IIsmModelFilter filter =
                LoadModelFilter<Api_3_0.IIsmModelFilter>(dllPath, filterClassName);

            // Initialise runs once, right after the instance is created and before the filter is
            // stored, so FilterModel never sees an uninitialised plug-in. The initializer string
            // is passed through unchanged and may be null.
            filter.Initialize(filterInitializer);

            return filter;
        }

        private static Api_4_0.IIsmModelFilter LoadModelFilter4(string dllPath,
            string filterClassName, string filterInitializer)
        {
            Api_4_0.IIsmModelFilter filter =
                LoadModelFilter<Api_4_0.IIsmModelFilter>(dllPath, filterClassName);

            filter.Initialize(filterInitializer);

            return filter;
        }


        private static Api_5_0.IIsmModelFilter LoadModelFilter5(string dllPath,
            string filterClassName, string filterInitializer)
        {
            Api_5_0.IIsmModelFilter filter =
                LoadModelFilter<Api_5_0.IIsmModelFilter>(dllPath, filterClassName);

            filter.Initialize(filterInitializer);

            return filter;
        }


        /// <summary>
        /// T is the filter interface for the active version. Every check below throws instead of
        /// returning null, so callers can use the result directly.
        /// </summary>
        private static T LoadModelFilter<T>(string dllPath, string filterClassName)
        {
            // check for invalid (null) string arguments
            IsmExceptionHelper.CheckForNullArgument(dllPath, "dllPath");
            IsmExceptionHelper.CheckForNullArgument(filterClassName, "filterClassName");

            // sanity check parameters & retrieve IIsmModelFilter class
            System.Reflection.Assembly assembly = System.Reflection.Assembly.LoadFrom(dllPath);
            // Assembly.GetType needs the namespace-qualified name. A short class name gives null
            // here and ends up in the exception below.
            System.Type modelFilterType = assembly.GetType(filterClassName);

            if (modelFilterType == null)
                IsmExceptionHelper.ThrowArgumentInvalid("filterClassName", dllPath +
                    " does not contain class \"" + filterClassName + "\".");

            // Interfaces, enums and structs are rejected because only a class can be instantiated
            // as the filter.
            if (modelFilterType.IsClass == false)
                throw new ArgumentOutOfRangeException("filterClassName (" + filterClassName +
                    ") must be a class type");

            // confirm the filter implements the expected interface type
            System.Type iIsmModelFilterType = typeof(T);

            // A class built against a different interface version fails here even if it has
            // matching method names.
            if (iIsmModelFilterType.IsAssignableFrom(modelFilterType) == false)
                throw new ArgumentOutOfRangeException("filterClassName (" + filterClassName +
                    ") must implement " + iIsmModelFilterType.Name);

            // Activator.CreateInstance needs a public parameterless constructor. If the class has
            // none, the call throws.
            T filter = (T) Activator.CreateInstance(modelFilterType);

            return filter;
        }
        #endregion private implementation
    }

}
