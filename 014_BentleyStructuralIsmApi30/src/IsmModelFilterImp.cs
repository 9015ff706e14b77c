using System;
using System.Collections.Generic;

namespace Bentley.Structural.Ism.Api_3_0
{
    /// <summary>
    /// Base class to help in the filtering out of data from the model
    /// </summary>
    public abstract class IsmModelFilterImp : IIsmModelFilter
    {
        /// <summary>
        /// Null until FilterModel(IIsmApi, IIsmModel) runs, then holds the API from the latest
        /// call.
        /// </summary>
        private IIsmApi m_ismApi;
        public IIsmApi IsmApi { get { return m_ismApi; } }

        protected IsmModelFilterImp()
        {
        }
        
        /// <summary>
        /// Override this method to parse the initializer
        /// </summary>
        /// <param name="initializer"></param>
        public virtual void Initialize(string initializer)
        {
        }

        /// <summary>
        /// The API is stored before delegating, so overrides of FilterModel(IIsmModel) can use
        /// IsmApi.
        /// </summary>
        public void FilterModel(IIsmApi ismApi, IIsmModel ismModel)
        {
            // Remember the IsmApi
            m_ismApi = ismApi;

            // Pass it off to the real implementation
            this.FilterModel(ismModel);
        }

        /// <summary>
        /// Inheritors can implement this method to do the actual model filtering
        /// Normally you would override KeepObject/KeepObjectType and KeepObjectProperty/KeepObjectTypeProperty, so you don't need
        /// to copy this code about simply removing the objects from the model.
        /// </summary>
        /// <param name="ismModel"></param>
        public virtual void FilterModel(IIsmModel ismModel)
        {
            IList<IIsmObject> allObjs = ismModel.GetObjects();
            foreach (IIsmObject ismObj in allObjs)
            {
                // If the object was already removed from the model as a side effect from the removal 
                // of say a load combination then don't mess with it
                if (ismObj.Model == null)
                {
                    continue;
                }

                // A removed object skips the property pass. Properties are only cleared on objects
                // that are kept.
                if (!KeepObject(ismObj))
                {
                    ismModel.RemoveObject(ismObj);
                    continue;
                }

                IEnumerable<string> propNames = ismObj.DefinedProperties();
                foreach (string propName in propNames)
                {
                    IIsmPropertyInfo info = ismObj.GetPropertyInfo(propName);
                    // Properties that cannot be cleared stay, whatever KeepObjectProperty would
                    // say.
                    if (!info.IsClearable)
                    {
                        continue;
                    }
                    if(KeepObjectProperty(ismObj, propName))
                    {
                        continue;
                    }
                    ismObj.ClearProperty(propName);
                }
            }
        }

        /// <summary>
        /// Determines whether the specified object should be kept
        /// </summary>
        /// <param name="ismObject"></param>
        /// <returns></returns>
        public virtual bool KeepObject(IIsmObject ismObject)
        {
            // By default the decision depends only on the object's type. Override this for
            // per-instance decisions.
            if (ismObject == null)
            {
                throw new ArgumentNullException("ismObject");
            }

            return KeepObjectType(ismObject.IsmType);
        }

        /// <summary>
        /// Determines whether a certain type of ISM object should be kept
        /// </summary>
        /// <param name="ismObjectType"></param>
        /// <returns></returns>
        public virtual bool KeepObjectType(IsmObjectType ismObjectType)
        {
            // With no overrides, every object and property is kept and the model is left
            // unchanged.
            return true;
        }

        /// <summary>
        /// Determines whether a certain property value on a specific object should be kept
        /// </summary>
        /// <param name="ismObject"></param>
        /// <param name="ismPropertyName"></param>
        public virtual bool KeepObjectProperty(IIsmObject ismObject, string ismPropertyName)
        {
            if (ismObject == null)
            {
                throw new ArgumentNullException("ismObject");
            }

            return KeepObjectTypeProperty(ismObject.IsmType, ismPropertyName);
        }

        /// <summary>
        /// Determines whether a certain property value on a specific object should be kept
        /// </summary>
        /// <param name="ismType"></param>
        /// <param name="ismPropertyName"></param>
        public virtual bool KeepObjectTypeProperty(IsmObjectType ismType, string ismPropertyName)
        {
            return true;
        }

        /// <summary>
        /// Normally this function returns null (and thus we will filter out ALL ISM types in
        /// the model by invoking the filter). You can override this to return specific types to filter out
        /// </summary>
        /// <returns></returns>
        public virtual IList<IsmObjectType> GetPreFilterTypeList()
        {
            return null;
        }
    }
}
