/*
 * Adapts an aluminum material object from the Bentley.Structural.Ism.Api_5_0 library to the
 * ZensaTia interfaces, so callers deal only with this namespace's types. Every member forwards to
 * the one library object held in mIIsmAluminum, and the wrapper keeps no state of its own: reads
 * show the current library value and writes change the library object directly. Library objects
 * and lists are wrapped in the matching C-prefixed adapter on the way out. Adapter arguments are
 * unwrapped with GetInterface on the way in. Members that share a name across several interfaces
 * are implemented explicitly, and each returns the same wrapped object.
 */
using System;
using WellaNor;

namespace ZensaTia
{
    /// <summary>
    /// ComVisible(false) keeps this class out of COM type export.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CIIsmAluminum : ITypeCast, IIsmAluminum, IIsmCurveMemberMaterial, IIsmSurfaceMemberMaterial, IIsmFeatureMaterial, IIsmMaterial, IIsmObject, IIsmPropertyHolder
    {
        /// <summary>
        /// The only field, set once in the constructor and never reassigned, so one wrapper always
        /// stands for one library object.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmAluminum mIIsmAluminum;

        /// <summary>
        /// Stores the argument as given, with no null check; a null here first shows up as a
        /// NullReferenceException on the first member access.
        /// </summary>
        public CIIsmAluminum(Bentley.Structural.Ism.Api_5_0.IIsmAluminum IIsmAluminum)
        {
            mIIsmAluminum = IIsmAluminum;
        }

        /// <summary>
        /// A null from the library is passed on as null rather than as an empty list, so callers
        /// must test for null. The library property is read twice: once for the test and once to
        /// wrap it.
        /// </summary>
        IList_IIsmCurveMember_ IIsmCurveMemberMaterial.UsedByCurveMembers
        {
            get
            {
                if (mIIsmAluminum.UsedByCurveMembers != null)
                    return new CIList_IIsmCurveMember_(mIIsmAluminum.UsedByCurveMembers);
                else
                    return null;
            }
        }

        /// <summary>
        /// This flag, like Id, ShortId, IsValid, IsSubObject and IncludesThickness, returns the
        /// library value unchanged.
        /// </summary>
        public Boolean IsCurveMemberMaterial
        {
            get
            {
                return mIIsmAluminum.IsCurveMemberMaterial;
            }
        }

        public Boolean IsSurfaceMemberMaterial
        {
            get
            {
                return mIIsmAluminum.IsSurfaceMemberMaterial;
            }
        }

        public Boolean IsFeatureMaterial
        {
            get
            {
                return mIIsmAluminum.IsFeatureMaterial;
            }
        }

        public string Id
        {
            get
            {
                return mIIsmAluminum.Id;
            }
        }

        public string ShortId
        {
            get
            {
                return mIIsmAluminum.ShortId;
            }
        }

        public Boolean IsValid
        {
            get
            {
                return mIIsmAluminum.IsValid;
            }
        }

        /// <summary>
        /// Each call builds a new CIIsmModel, so two reads give two distinct wrapper instances
        /// around the same model, and object.ReferenceEquals on them is false.
        /// </summary>
        IIsmModel IIsmObject.Model
        {
            get
            {
                if (mIIsmAluminum.Model != null)
                    return new CIIsmModel(mIIsmAluminum.Model);
                else
                    return null;
            }
        }

        /// <summary>
        /// A plain enum cast from the library's IsmObjectType to this namespace's; it keeps the
        /// underlying number, so both enums must number their members alike.
        /// </summary>
        IsmObjectType IIsmObject.IsmType
        {
            get
            {
                return (IsmObjectType)mIIsmAluminum.IsmType;
            }
        }

        /// <summary>
        /// The only settable property here; the setter writes straight to the library object with
        /// no checks of its own.
        /// </summary>
        public string Name
        {
            get
            {
                return mIIsmAluminum.Name;
            }
            set
            {
                mIIsmAluminum.Name = value;
            }
        }

        public Boolean IsSubObject
        {
            get
            {
                return mIIsmAluminum.IsSubObject;
            }
        }

        /// <summary>
        /// Wrapped as the general CIIsmObject, not as CIIsmAluminum, so the result offers only
        /// IIsmObject members.
        /// </summary>
        IIsmObject IIsmObject.ShadowObject
        {
            get
            {
                if (mIIsmAluminum.ShadowObject != null)
                    return new CIIsmObject(mIIsmAluminum.ShadowObject);
                else
                    return null;
            }
        }

        IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
        {
            get
            {
                if (mIIsmAluminum.AssignedToSubStructures != null)
                    return new CIList_IIsmSubStructure_(mIIsmAluminum.AssignedToSubStructures);
                else
                    return null;
            }
        }

        IList_IIsmSurfaceMember_ IIsmSurfaceMemberMaterial.UsedBySurfaceMembers
        {
            get
            {
                if (mIIsmAluminum.UsedBySurfaceMembers != null)
                    return new CIList_IIsmSurfaceMember_(mIIsmAluminum.UsedBySurfaceMembers);
                else
                    return null;
            }
        }

        IList_IIsmSurfaceMemberModifier_ IIsmSurfaceMemberMaterial.UsedBySurfaceMemberModifiers
        {
            get
            {
                if (mIIsmAluminum.UsedBySurfaceMemberModifiers != null)
                    return new CIList_IIsmSurfaceMemberModifier_(mIIsmAluminum.UsedBySurfaceMemberModifiers);
                else
                    return null;
            }
        }

        public Boolean IncludesThickness
        {
            get
            {
                return mIIsmAluminum.IncludesThickness;
            }
        }

        IList_IIsmFeatureAddition_ IIsmFeatureMaterial.UsedByFeatures
        {
            get
            {
                if (mIIsmAluminum.UsedByFeatures != null)
                    return new CIList_IIsmFeatureAddition_(mIIsmAluminum.UsedByFeatures);
                else
                    return null;
            }
        }

        /// <summary>
        /// Public accessor for the wrapped library object, for handing this material back to
        /// library calls; ComVisible(false) keeps it off the COM surface.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmAluminum GetInterface()
        {
            return mIIsmAluminum;
        }

        /// <summary>
        /// This method and the ones below pass their arguments and results through unchanged,
        /// except where an adapter argument has to be unwrapped.
        /// </summary>
        Boolean IIsmMaterial.CopyShadowIdByName()
        {
            return mIIsmAluminum.CopyShadowIdByName();
        }

        void IIsmObject.RemoveFromModel()
        {
            mIIsmAluminum.RemoveFromModel();
        }

        string IIsmObject.ErrorReportingTag(Boolean longTag)
        {
            return mIIsmAluminum.ErrorReportingTag(longTag);
        }

        Boolean IIsmObject.CopyShadowProperty(string propertyName)
        {
            return mIIsmAluminum.CopyShadowProperty(propertyName);
        }

        Boolean IIsmObject.CopyAllShadowProperties()
        {
            return mIIsmAluminum.CopyAllShadowProperties();
        }

        Boolean IIsmObject.SupportsCommand(string command)
        {
            return mIIsmAluminum.SupportsCommand(command);
        }

        /// <summary>
        /// parameters is unwrapped with GetInterface before the call, so a null parameters throws
        /// NullReferenceException here, before the library is reached.
        /// </summary>
        object IIsmObject.Command(string command, Object_Array parameters)
        {
            return mIIsmAluminum.Command(command, parameters.GetInterface());
        }

        /// <summary>
        /// The other object is unwrapped through IIsmObject.GetInterface, so it can be any ZensaTia
        /// wrapper, not only an aluminum one; a null otherObject throws here, and DifferencesFrom
        /// behaves the same way.
        /// </summary>
        Boolean IIsmObject.EquivalentTo(IIsmObject otherObject)
        {
            return mIIsmAluminum.EquivalentTo(otherObject.GetInterface());
        }

        string IIsmObject.DifferencesFrom(IIsmObject otherObject)
        {
            return mIIsmAluminum.DifferencesFrom(otherObject.GetInterface());
        }

        /// <summary>
        /// Unlike the property getters, the returned list is wrapped without a null test;
        /// skipChecks is unwrapped, so it must not be null.
        /// </summary>
        IList_IIsmStandardsError_ IIsmObject.StandardsCheck(IEnumerable_string_ skipChecks)
        {
            return new CIList_IIsmStandardsError_(mIIsmAluminum.StandardsCheck(skipChecks.GetInterface()));
        }

        void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure)
        {
            mIIsmAluminum.AssignToSubStructure(subStructure.GetInterface());
        }

        void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure)
        {
            mIIsmAluminum.RemoveFromSubStructure(subStructure.GetInterface());
        }

        object IIsmPropertyHolder.GetProperty(string propertyName)
        {
            return mIIsmAluminum.GetProperty(propertyName);
        }

        object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
        {
            return mIIsmAluminum.GetPropertyOrDefault(propertyName, defaultValue);
        }

        void IIsmPropertyHolder.SetProperty(string propertyName, object value)
        {
            mIIsmAluminum.SetProperty(propertyName, value);
        }

        Boolean IIsmPropertyHolder.IsPropertySupported(string propertyName)
        {
            return mIIsmAluminum.IsPropertySupported(propertyName);
        }

        Boolean IIsmPropertyHolder.IsPropertyDefined(string propertyName)
        {
            return mIIsmAluminum.IsPropertyDefined(propertyName);
        }

        void IIsmPropertyHolder.ClearProperty(string propertyName)
        {
            mIIsmAluminum.ClearProperty(propertyName);
        }

        /// <summary>
        /// The result is kept in a local so the library call runs only once; null comes back as
        /// null, and anything else as a new CIIsmPropertyInfo.
        /// </summary>
        IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo lIIsmPropertyInfo = mIIsmAluminum.GetPropertyInfo(propertyName);
            if (lIIsmPropertyInfo != null)
                return new CIIsmPropertyInfo(lIIsmPropertyInfo);
            else
                return null;
        }

        /// <summary>
        /// Wrapped without a null test, as are DefinedProperties and DefinedCustomProperties below.
        /// </summary>
        IList_string_ IIsmPropertyHolder.SupportedProperties()
        {
            return new CIList_string_(mIIsmAluminum.SupportedProperties());
        }

        IList_string_ IIsmPropertyHolder.DefinedProperties()
        {
            return new CIList_string_(mIIsmAluminum.DefinedProperties());
        }

        string IIsmPropertyHolder.GetUserValueString(string propertyName)
        {
            return mIIsmAluminum.GetUserValueString(propertyName);
        }

        void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
        {
            mIIsmAluminum.SetUserValueString(propertyName, userValue);
        }

        string IIsmPropertyHolder.GetCustomProperty(string propertyName)
        {
            return mIIsmAluminum.GetCustomProperty(propertyName);
        }

        void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
        {
            mIIsmAluminum.SetCustomProperty(propertyName, value);
        }

        void IIsmPropertyHolder.ClearCustomProperty(string propertyName)
        {
            mIIsmAluminum.ClearCustomProperty(propertyName);
        }

        void IIsmPropertyHolder.ClearAllCustomProperties()
        {
            mIIsmAluminum.ClearAllCustomProperties();
        }

        IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
        {
            return new CIList_string_(mIIsmAluminum.DefinedCustomProperties());
        }

        /// <summary>
        /// propertiesToKeep is unwrapped to the library list before the call, so a null argument
        /// throws here.
        /// </summary>
        void IIsmPropertyHolder.ClearCustomPropertiesExcept(IList_string_ propertiesToKeep)
        {
            mIIsmAluminum.ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
        }

        /// <summary>
        /// Each explicit GetInterface returns the same object as the public GetInterface, typed as
        /// the library interface that matches its ZensaTia interface; only an implicit upcast is
        /// involved.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmCurveMemberMaterial IIsmCurveMemberMaterial.GetInterface()
        {
            return mIIsmAluminum;
        }

        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmMaterial IIsmMaterial.GetInterface()
        {
            return mIIsmAluminum;
        }

        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface()
        {
            return mIIsmAluminum;
        }

        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
        {
            return mIIsmAluminum;
        }

        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberMaterial IIsmSurfaceMemberMaterial.GetInterface()
        {
            return mIIsmAluminum;
        }

        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmFeatureMaterial IIsmFeatureMaterial.GetInterface()
        {
            return mIIsmAluminum;
        }

        /// <summary>
        /// Returns the same wrapped object as GetInterface, typed as object.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        public object GetOriginalObject()
        {
            return mIIsmAluminum;
        }
    }

}
