/*
 * Adapts one COM story object from the Api_5_0 ISM library to this namespace's IIsmStory interface
 * by holding it in a single field and forwarding every member to it. Arguments that are themselves
 * wrappers are unwrapped with GetInterface before the call. Returned objects such as grid and
 * member lists, the model or the shadow object are wrapped in the matching C-prefixed class.
 * Strings, booleans, enums and plain objects pass through unchanged. The only other state is the
 * reference-elevation helper, built once in the constructor from the same story.
 */
using System.Collections.Generic;
// ReSharper disable StyleCop.SA1623

namespace ZensaTia
{
    /// <summary>
    /// Bentley.Structural.Ism.Api_5_0.IIsmStory
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CIIsmStory : ITypeCast, IIsmStory
    {       
        /// <summary>
        /// The wrapped story; it is set only in the constructor, and every member below reads it,
        /// so all calls on this wrapper reach the same underlying object.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmStory mIIsmStory;

        /// <summary>
        /// Elevation helper tied to the same story, created once and handed out as is by
        /// ReferenceElevation, so repeated reads return the same helper instance.
        /// </summary>
        private CIIsmStory_ReferenceElevation mReferenceElevation;

        /// <summary>
        /// Bentley.Structural.Ism.Api_5_0.IIsmStory
        /// </summary>
        public CIIsmStory(Bentley.Structural.Ism.Api_5_0.IIsmStory IIsmStory)
        {
            this.mIIsmStory = IIsmStory;
            // The helper is built from the constructor argument, which is the same reference just
            // stored in the field, so the helper and this wrapper share one story.
            this.mReferenceElevation = new CIIsmStory_ReferenceElevation(IIsmStory);
        }

        /// <summary>
        /// Gets or sets Grids
        /// </summary>
        IList_IIsmGrid_ IIsmStory.Grids
        {
            get
            {
                // The underlying Grids is read twice, once for the null test and once to wrap it;
                // a null list is returned as null rather than as an empty wrapper.
                if (this.mIIsmStory.Grids != null)
                {
                    // Each non-null read builds a new list wrapper, so two reads of Grids give
                    // different wrapper objects over the same underlying list.
                    return new CIList_IIsmGrid_(this.mIIsmStory.Grids);
                }
                else
                {
                    return null;
                }
            }

            set
            {
                // The value must be non-null because GetInterface is called on it; unlike the
                // getter, a null is not passed through.
                this.mIIsmStory.Grids = value.GetInterface();
            }
        }

        /// <summary>
        /// Gets the story's reference elevation
        /// </summary>
        public WellaNor.INullableDouble ReferenceElevation
        {
            get
            {
                // Returns the helper created in the constructor rather than a number, typed as
                // WellaNor.INullableDouble.
                return this.mReferenceElevation;
            }
        }

        /// <summary>
        /// Gets the list of <see cref="IIsmMember"/> objects that are positioned on the story.
        /// </summary>
        IList_IIsmMember_ IIsmStory.MembersOn
        {
            get
            {
                // Same null-or-wrap pattern as Grids, but read-only, so members on the story can
                // only be changed through the underlying object.
                if (this.mIIsmStory.MembersOn != null)
                {
                    return new CIList_IIsmMember_(this.mIIsmStory.MembersOn);
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Bentley.Structural.Ism.Api_5_0.IIsmObject.Id
        /// </summary>
        public string Id
        {
            get
            {
                // Id, ShortId and IsValid below are read straight from the underlying object on
                // every call, with nothing cached here.
                return mIIsmStory.Id;
            }
        }

        /// <summary>
        /// Bentley.Structural.Ism.Api_5_0.IIsmObject.ShortId
        /// </summary>
        public string ShortId
        {
            get
            {
                return mIIsmStory.ShortId;
            }
        }

        /// <summary>
        /// Bentley.Structural.Ism.Api_5_0.IIsmObject.IsValid
        /// </summary>
        public bool IsValid
        {
            get
            {
                return mIIsmStory.IsValid;
            }
        }

        /// <summary>
        /// Bentley.Structural.Ism.Api_5_0.IIsmObject.Model
        /// </summary>
        IIsmModel IIsmObject.Model
        {
            get
            {
                // A missing model gives null; otherwise a fresh CIIsmModel is made on each read,
                // so reference equality between two reads does not hold.
                if (mIIsmStory.Model == null)
                {
                    return null;
                }
                else
                {
                    return new CIIsmModel(mIIsmStory.Model);
                }
            }
        }

        /// <summary>
        /// Bentley.Structural.Ism.Api_5_0.IIsmObject.IsmType
        /// </summary>
        IsmObjectType IIsmObject.IsmType
        {
            get
            {
                // The type value is returned without any wrapping or conversion.
                return mIIsmStory.IsmType;
            }
        }

        /// <summary>
        /// Bentley.Structural.Ism.Api_5_0.IIsmObject.Name
        /// </summary>
        public string Name
        {
            get
            {
                return mIIsmStory.Name;
            }

            set
            {
                // The new name is written straight to the underlying story; nothing is stored in
                // this wrapper.
                mIIsmStory.Name = value;
            }
        }

        /// <summary>
        /// Bentley.Structural.Ism.Api_5_0.IIsmObject.IsSubObject
        /// </summary>
        public bool IsSubObject
        {
            get
            {
                return mIIsmStory.IsSubObject;
            }
        }

        /// <summary>
        /// Bentley.Structural.Ism.Api_5_0.IIsmObject.ShadowObject
        /// </summary>
        IIsmObject IIsmObject.ShadowObject
        {
            get
            {
                if (mIIsmStory.ShadowObject == null)
                {
                    return null;
                }
                else
                {
                    // The shadow object is wrapped as a general CIIsmObject, not as a story
                    // wrapper, so callers see only IIsmObject members through it.
                    return new CIIsmObject(mIIsmStory.ShadowObject);
                }
            }
        }

        /// <summary>
        /// Bentley.Structural.Ism.Api_5_0.IIsmObject.AssignedToSubStructures
        /// </summary>
        IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
        {
            get
            {
                // Null-or-wrap pattern again, giving a CIList_IIsmSubStructure_ over the
                // underlying list when it exists.
                if (mIIsmStory.AssignedToSubStructures != null)
                {
                    return new CIList_IIsmSubStructure_(mIIsmStory.AssignedToSubStructures);
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the underlying COM object.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmStory GetInterface()
        {
            // Hands back the raw COM story; other wrappers call this to unwrap a story passed to
            // them, the same way this class unwraps grids and substructures.
            return mIIsmStory;
        }

        /// <summary>
        /// Bentley.Structural.Ism.Api_5_0.IIsmStory.CopyShadowIdByName
        /// </summary>
        bool IIsmStory.CopyShadowIdByName()
        {
            // The underlying boolean result is returned unchanged.
            return this.mIIsmStory.CopyShadowIdByName();
        }

        /// <summary>
        /// Bentley.Structural.Ism.Api_5_0.IIsmStory.AddGrid
        /// </summary>
        bool IIsmStory.AddGrid(IIsmGrid grid)
        {
            // The grid must be non-null since it is unwrapped first; the underlying boolean result
            // is returned unchanged.
            return this.mIIsmStory.AddGrid(grid.GetInterface());
        }

        /// <summary>
        /// Bentley.Structural.Ism.Api_5_0.IIsmStory.RemoveGrid
        /// </summary>
        bool IIsmStory.RemoveGrid(IIsmGrid grid)
        {
            // Mirrors AddGrid: the grid is unwrapped and the underlying result is passed back as
            // is.
            return this.mIIsmStory.RemoveGrid(grid.GetInterface());
        }

        /// <summary>
        /// Bentley.Structural.Ism.Api_5_0.IIsmStory.AssignToSubStructure
        /// </summary>
        void IIsmStory.AssignToSubStructure(IIsmSubStructure ismSubStructure, bool includeGrids, bool includeMembersOn)
        {
            // Both flags go through unchanged; only the substructure is unwrapped, so it must be
            // non-null.
            this.mIIsmStory.AssignToSubStructure(ismSubStructure.GetInterface(), includeGrids, includeMembersOn);
        }           
        
        /// <summary>
        /// Bentley.Structural.Ism.Api_5_0.IIsmObject.RemoveFromModel
        /// </summary>
        void IIsmObject.RemoveFromModel()
        {
            // After removal this wrapper still holds its reference, so later calls keep going to
            // the same underlying object.
            mIIsmStory.RemoveFromModel();
        }

        /// <summary>
        /// Bentley.Structural.Ism.Api_5_0.IIsmObject.ErrorReportingTag
        /// </summary>
        string IIsmObject.ErrorReportingTag(bool longTag)
        {
            // The longTag flag is passed through and the tag string returned as produced.
            return mIIsmStory.ErrorReportingTag(longTag);
        }


        /// <summary>
        /// Bentley.Structural.Ism.Api_5_0.IIsmObject.CopyShadowProperty
        /// </summary>
        bool IIsmObject.CopyShadowProperty(string propertyName)
        {
            // The property name is passed through unchanged, and so is the boolean result.
            return mIIsmStory.CopyShadowProperty(propertyName);
        }


        /// <summary>
        /// Bentley.Structural.Ism.Api_5_0.IIsmObject.CopyAllShadowProperties
        /// </summary>
        bool IIsmObject.CopyAllShadowProperties()
        {
            // Forwards with no arguments and returns the underlying result.
            return mIIsmStory.CopyAllShadowProperties();
        }

        /// <summary>
        /// Bentley.Structural.Ism.Api_5_0.IIsmObject.SupportsCommand
        /// </summary>
        bool IIsmObject.SupportsCommand(string command)
        {
            // The command name and the answer both pass through unchanged.
            return mIIsmStory.SupportsCommand(command);
        }

        /// <summary>
        /// Bentley.Structural.Ism.Api_5_0.IIsmObject.Command
        /// </summary>
        object IIsmObject.Command(string command, WellaNor.Object_Array parameters)
        {
            // The parameters wrapper is unwrapped, so it must be non-null; the result comes back
            // as a raw object and is not wrapped here.
            return mIIsmStory.Command(command, parameters.GetInterface());
        }

        /// <summary>
        /// Bentley.Structural.Ism.Api_5_0.IIsmObject.EquivalentTo
        /// </summary>
        bool IIsmObject.EquivalentTo(IIsmObject otherObject)
        {
            // The other object is unwrapped through its IIsmObject view, so any wrapper
            // implementing that interface can be compared; it must be non-null.
            return mIIsmStory.EquivalentTo(otherObject.GetInterface());
        }

        /// <summary>
        /// Bentley.Structural.Ism.Api_5_0.IIsmObject.DifferencesFrom
        /// </summary>
        string IIsmObject.DifferencesFrom(IIsmObject otherObject)
        {
            // Same unwrapping as EquivalentTo, returning the underlying text as is.
            return mIIsmStory.DifferencesFrom(otherObject.GetInterface());
        }

        /// <summary>
        /// Bentley.Structural.Ism.Api_5_0.IIsmObject.StandardsCheck
        /// </summary>
        IList_IIsmStandardsError_ IIsmObject.StandardsCheck(WellaNor.IEnumerable_string_ skipChecks)
        {
            // The unwrapped skip list is cast to IEnumerable<string>, which throws
            // InvalidCastException if the object from GetInterface is not one; the result is
            // wrapped directly with no null test.
            return new CIList_IIsmStandardsError_(mIIsmStory.StandardsCheck((IEnumerable<string>)skipChecks.GetInterface()));
        }

        /// <summary>
        /// Bentley.Structural.Ism.Api_5_0.IIsmObject.AssignToSubStructure
        /// </summary>
        void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure)
        {
            // Substructure is unwrapped before the call, so it must be non-null.
            mIIsmStory.AssignToSubStructure(subStructure.GetInterface());
        }

        /// <summary>
        /// Bentley.Structural.Ism.Api_5_0.IIsmObject.RemoveFromSubStructure
        /// </summary>
        void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure)
        {
            // Mirrors the assign call above with the same unwrapping.
            mIIsmStory.RemoveFromSubStructure(subStructure.GetInterface());
        }

        /// <summary>
        /// Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder.GetProperty
        /// </summary>
        object IIsmPropertyHolder.GetProperty(string propertyName)
        {
            // Property values come back as raw objects with no wrapping, unlike the typed getters
            // above.
            return mIIsmStory.GetProperty(propertyName);
        }

        /// <summary>
        /// Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder.GetPropertyOrDefault
        /// </summary>
        object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
        {
            // The default value is passed through, so whatever the underlying call returns,
            // default or not, reaches the caller unchanged.
            return mIIsmStory.GetPropertyOrDefault(propertyName, defaultValue);
        }

        /// <summary>
        /// Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder.SetProperty
        /// </summary>
        void IIsmPropertyHolder.SetProperty(string propertyName, object value)
        {
            // The value is passed as is; any conversion or checking happens in the underlying
            // object.
            mIIsmStory.SetProperty(propertyName, value);
        }

        /// <summary>
        /// Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder.IsPropertySupported
        /// </summary>
        bool IIsmPropertyHolder.IsPropertySupported(string propertyName)
        {
            // The name and the boolean result pass through unchanged.
            return mIIsmStory.IsPropertySupported(propertyName);
        }

        /// <summary>
        /// Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder.IsPropertyDefined
        /// </summary>
        bool IIsmPropertyHolder.IsPropertyDefined(string propertyName)
        {
            // Forwards the name and returns the underlying answer.
            return mIIsmStory.IsPropertyDefined(propertyName);
        }

        /// <summary>
        /// Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder.ClearProperty
        /// </summary>
        void IIsmPropertyHolder.ClearProperty(string propertyName)
        {
            // Forwards the name to the underlying object.
            mIIsmStory.ClearProperty(propertyName);
        }

        /// <summary>
        /// Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder.GetPropertyInfo
        /// </summary>
        IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName)
        {
            // The result is kept in a local, so the underlying call is made once, unlike the
            // property getters that read their source twice.
            Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo result = mIIsmStory.GetPropertyInfo(propertyName);
            if (result == null)
            {
                // A missing property info gives null rather than an empty wrapper.
                return null;
            }

            return new CIIsmPropertyInfo(result);
        }

        /// <summary>
        /// Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder.SupportedProperties
        /// </summary>
        WellaNor.IList_string_ IIsmPropertyHolder.SupportedProperties()
        {
            // The returned string list is wrapped in WellaNor.CIList_string_ with no null test.
            return new WellaNor.CIList_string_(mIIsmStory.SupportedProperties());
        }

        /// <summary>
        /// Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder.DefinedProperties
        /// </summary>
        WellaNor.IList_string_ IIsmPropertyHolder.DefinedProperties()
        {
            // Same wrapping as SupportedProperties, for properties that currently have values.
            return new WellaNor.CIList_string_(mIIsmStory.DefinedProperties());
        }

        /// <summary>
        /// Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder.GetUserValueString
        /// </summary>
        string IIsmPropertyHolder.GetUserValueString(string propertyName)
        {
            // User value strings are read and written by name without any change here.
            return mIIsmStory.GetUserValueString(propertyName);
        }

        /// <summary>
        /// Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder.SetUserValueString
        /// </summary>
        void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
        {
            // The name and user value go through unchanged.
            mIIsmStory.SetUserValueString(propertyName, userValue);
        }

        /// <summary>
        /// Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder.GetCustomProperty
        /// </summary>
        string IIsmPropertyHolder.GetCustomProperty(string propertyName)
        {
            // Custom properties are plain strings keyed by name and are forwarded as is.
            return mIIsmStory.GetCustomProperty(propertyName);
        }

        /// <summary>
        /// Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder.SetCustomProperty
        /// </summary>
        void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
        {
            // The name and string value go through unchanged.
            mIIsmStory.SetCustomProperty(propertyName, value);
        }

        /// <summary>
        /// Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder.ClearCustomProperty
        /// </summary>
        void IIsmPropertyHolder.ClearCustomProperty(string propertyName)
        {
            // Forwards the name of the custom property to clear.
            mIIsmStory.ClearCustomProperty(propertyName);
        }

        /// <summary>
        /// Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder.ClearAllCustomProperties
        /// </summary>
        void IIsmPropertyHolder.ClearAllCustomProperties()
        {
            // Forwards with no arguments.
            mIIsmStory.ClearAllCustomProperties();
        }

        /// <summary>
        /// Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder.DefinedCustomProperties
        /// </summary>
        WellaNor.IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
        {
            // Wrapped the same way as the other string lists.
            return new WellaNor.CIList_string_(mIIsmStory.DefinedCustomProperties());
        }

        /// <summary>
        /// Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder.ClearCustomPropertiesExcept
        /// </summary>
        void IIsmPropertyHolder.ClearCustomPropertiesExcept(WellaNor.IList_string_ propertiesToKeep)
        {
            // The keep list is unwrapped, so it must be non-null even when nothing is to be kept.
            mIIsmStory.ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
        }

        /// <summary>
        /// Bentley_Structural_Ism_Api_5_0.IIsmObject GetInterface() implementation
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface()
        {
            // This, the IIsmPropertyHolder view below and GetOriginalObject all return the same
            // field, so every unwrapping path yields the one underlying story.
            return mIIsmStory;
        }

        /// <summary>
        /// Bentley_Structural_Ism_Api_5_0.IIsmPropertyHolder GetInterface() implementation
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
        {
            // Same reference as the IIsmObject view above.
            return mIIsmStory;
        }

        /// <summary>
        /// Get orignal object.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        public object GetOriginalObject()
        {
            // Same reference again, typed as object for callers that do not know the story
            // interface.
            return mIIsmStory;
        }
    }
}
