/*
 * Provides the shared base behaviour for model objects that wrap an EC instance inside an
 * IsmModel, and exposes it through three versions of the public object interface. The explicit
 * implementations at the end forward to the public members and convert types on the way.
 * InitializePropertyHolderInfo registers the common properties with their version ranges, and the
 * accessors read and write them through the property-holder get and set methods. A second shadow
 * model, reached through Model, supplies matching objects by Id or by name, from which ids and
 * property values can be copied. Many virtual members return neutral defaults (no commands, always
 * used, no relationships required, no standards errors) that subclasses override, and non-virtual
 * entry points such as Command, IsValid and StandardsCheck combine them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Bentley.Structural.Ism.Api_3_0;
using Bentley.Structural.Ism.Api_4_0;
using Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.ApiImp
{
    public abstract partial class IsmObject : IsmPropertyHolder, Api_3_0.IIsmObject, Api_4_0.IIsmObject, Api_5_0.IIsmObject
    {
        /// <summary>
        /// Registers the properties shared by all objects of this class, after the base holder's
        /// own. Each entry gives the first and last interface version that exposes it: SyncId and
        /// AutoNavigatorTransparency appear only in version 5, and AssignedToSubStructures from
        /// version 4. This matches where the substructure members appear in the explicit interface
        /// sections below. Only Name is editable.
        /// </summary>
        static protected void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
        {
            IsmPropertyHolder.InitializePropertyHolderInfo(info);

            info.AddEcStringProperty("Id", Api.V1, Api.V5, PropertyEditability.Readable);
            info.AddEcStringProperty("ShortId", Api.V1, Api.V5, PropertyEditability.Readable);
            info.AddEcStringProperty("SyncId", Api.V5, Api.V5, PropertyEditability.Readable);
            info.AddEcStringProperty("Name", Api.V1, Api.V5, PropertyEditability.Editable);
            info.AddEcDoubleProperty("AutoNavigatorTransparency", Api.V5, Api.V5, PropertyEditability.Readable, null);

            // AssignedToSubStructures is a readable reverse reference list tied to the
            // IsmSubStructure_Objects relationship. Membership is changed through the
            // substructure's RegisterObject and RemoveObject calls below, not by setting this
            // property.
            info.AddReverseReferenceListPropertyWithEcClass("AssignedToSubStructures", Api.V4, Api.V5, "IsmSubStructure_Objects", PropertyEditability.Readable, ReferenceRequirement.Optional, typeof(IsmSubStructure));
        }

        public IsmObject(Bentley.ECObjects.Instance.IECInstance ecInstance, IsmModel ismModel)
            :
            base(ecInstance, ismModel)
        {
        }

        /// <summary>
        /// Registers a newly created object in the model's active substructure, if there is one,
        /// through the virtual AssignToSubStructure, so subclass overrides of that method also
        /// apply here. With no model or no active substructure nothing happens. An override that
        /// skips the base call loses this assignment.
        /// </summary>
        public virtual void InitializePostCreate()
        {
            if (Model != null && Model.ActiveSubStructure != null)
            {
                AssignToSubStructure(Model.ActiveSubStructure);
            }
        }

        public virtual void InitializePostRead()
        {
        }

        /// <summary>
        /// Selects how much detail a UI tag gives. BuildUiTagFromTagList keeps only the first
        /// non-empty entry for Short, and the boolean interface overloads map true to Long.
        /// </summary>
        public enum UiTagLength
        {
            Short,
            Long,
        };

        /// <summary>
        /// Combines the possibly overridden ChangeManagementUiTag with the type and ShortId. An
        /// object named B1 with type T and ShortId 234-567 gives "B1 (T ShortId=234-567)". An
        /// unnamed object gives " (T ShortId=234-567)", because the base tag is then empty.
        /// </summary>
        public virtual string ErrorReportingTag(UiTagLength tagLength)
        {
            string changeTag = ChangeManagementUiTag(tagLength);
            return string.Format("{0} ({1} ShortId={2})", changeTag, this.IsmType, this.ShortId);
        }

        /// <summary>
        /// Uses the full Id rather than ShortId, so for type T and Id abc the result is
        /// "T(Id=abc)".
        /// </summary>
        public string TypeAndIdString
        {
            get
            {
                return IsmType + "(Id=" + Id + ")";
            }
        }

        public string UserTypeName
        {
            get
            {
                return IsmTranslation.ToUserTypeName(IsmType);
            }
        }


        /// <summary>
        /// The base tag is just the Name, with null mapped to an empty string so callers can test
        /// Length without a null check. tagLength is ignored here and only matters to overrides.
        /// </summary>
        public virtual string ChangeManagementUiTag(UiTagLength tagLength)
        {
            return Name ?? string.Empty;
        }

        /// <summary>
        /// Falls back to the translated type name when the tag is empty, so an unnamed object still
        /// shows readable text.
        /// </summary>
        public virtual string ChangeManagementUiTagOrUserTypeName(UiTagLength tagLength)
        {
            string uiTag = this.ChangeManagementUiTag(tagLength);
            if (uiTag.Length > 0)
                return uiTag;
            return this.UserTypeName;
        }

        /// <summary>
        /// Joins the non-empty entries of tagList with "; " and skips null and empty ones. For
        /// example, ["", "B1", "Level 2"] gives "B1; Level 2" for Long and "B1" for Short. An empty
        /// or all-blank list gives an empty string.
        /// </summary>
        protected string BuildUiTagFromTagList(List<string> tagList, UiTagLength tagLength)
        {
            StringBuilder bldr = new StringBuilder();
            bool first = true;
            foreach (string tag in tagList)
            {
                if (!string.IsNullOrEmpty(tag))
                {
                    if (!first)
                    {
                        bldr.Append("; ");
                        bldr.Append(tag);
                    }
                    else
                    {
                        bldr.Append(tag);
                        first = false;
                        // The break sits in the first-entry branch, so in Short mode the separator
                        // branch is never reached.
                        if (tagLength == UiTagLength.Short)
                            break;
                    }
                }
            }

            return bldr.ToString();
        }

        /// <summary>
        /// Base objects belong to no story. Each call returns a new empty list, so callers may add
        /// to it without affecting later calls.
        /// </summary>
        public virtual List<IsmStory> AssociatedStories()
        {
            return new List<IsmStory>();
        }

        /// <summary>
        /// Static helpers for subclasses that pass on objects they hold. A null substructure is
        /// rejected, but a null object or list is silently skipped. Dispatching to the virtual
        /// instance method keeps any subclass override in effect for each object.
        /// </summary>
        protected static void AssignToSubStructure(IsmSubStructure ismSubStructure, IsmObject ismObject)
        {
            IsmExceptionHelper.CheckForNullArgument(ismSubStructure, "ismSubStructure");
            if (ismObject != null)
                ismObject.AssignToSubStructure(ismSubStructure);
        }

        /// <summary>
        /// Applies the single-object helper to each list element; that helper skips null elements.
        /// </summary>
        protected static void AssignToSubStructure<T>(IsmSubStructure ismSubStructure, IList<T> objectList)
            where T : IsmObject
        {
            IsmExceptionHelper.CheckForNullArgument(ismSubStructure, "ismSubStructure");
            if (objectList != null)
            {
                foreach (T t in objectList)
                {
                    IsmObject ismObject = (IsmObject)t;
                    AssignToSubStructure(ismSubStructure, ismObject);
                }
            }
        }

        /// <summary>
        /// The registration is kept by the substructure, not by this object. The static helpers and
        /// InitializePostCreate both go through this virtual method, so an override affects all of
        /// them.
        /// </summary>
        public virtual void AssignToSubStructure(IsmSubStructure ismSubStructure)
        {
            IsmExceptionHelper.CheckForNullArgument(ismSubStructure, "ismSubStructure");
            ismSubStructure.RegisterObject(this);
        }

        /// <summary>
        /// Reverses AssignToSubStructure by asking the substructure to drop this object. Unlike
        /// assignment, it is not virtual, so subclasses cannot extend it.
        /// </summary>
        public void RemoveFromSubStructure(IsmSubStructure ismSubStructure)
        {
            IsmExceptionHelper.CheckForNullArgument(ismSubStructure, "ismSubStructure");
            ismSubStructure.RemoveObject(this);
        }

        /// <summary>
        /// Read from the reverse reference list registered in InitializePropertyHolderInfo, so it
        /// reflects the substructures that have registered this object.
        /// </summary>
        public List<IsmSubStructure> AssignedToSubStructures
        {
            get
            {
                return GetNeverNullListProperty<IsmSubStructure>("AssignedToSubStructures");
            }
        }

        /// <summary>
        /// Entry point for named commands, shared by all three interface versions, with the
        /// caller's version passed through. The command must first be accepted by SupportsCommand,
        /// otherwise an invalid-argument error naming it is raised, and a null command is shown as
        /// empty text. Because the base SupportsCommand returns false, a subclass must override
        /// both SupportsCommand and DoCommand before any command can run.
        /// </summary>
        public System.Object Command(string command, System.Object[] parameters, Api apiVersion)
        {
            if (!SupportsCommand(command, apiVersion))
                IsmExceptionHelper.ThrowArgumentInvalid("command", string.Format("unknown command \"{0}\"", command ?? ""));

            return DoCommand(command, parameters, apiVersion);
        }

        /// <summary>
        /// Fallback for a command that a subclass reports as supported but does not handle; it
        /// raises the same error as Command. The return after the helper call is still required,
        /// because the compiler treats that call as one that may return.
        /// </summary>
        virtual protected System.Object DoCommand(string command, System.Object[] parameters, Api apiVersion)
        {
            IsmExceptionHelper.ThrowArgumentInvalid("command", string.Format("unknown command \"{0}\"", command ?? ""));
            return null;
        }

        virtual public bool SupportsCommand(string command, Api apiVersion)
        {
            return false;
        }

        /// <summary>
        /// Null when this object has no model or the model has no shadow model.
        /// </summary>
        public IsmModel ShadowModel()
        {
            return Model == null ? null : Model.ShadowModel;
        }

        /// <summary>
        /// Looks the object up in the shadow model by this object's Id and accepts the result only
        /// if the types also match. An Id held by an object of another type therefore yields null
        /// rather than a mismatched object.
        /// </summary>
        public IsmObject ShadowObject()
        {
            IsmModel shadowModel = ShadowModel();
            if (shadowModel == null)
                return null;

            IsmObject shadowObject = shadowModel.FindObject(this.Id);
            if (shadowObject == null)
                return null;

            if (!shadowObject.IsmType.Equals(this.IsmType))
                return null;

            return shadowObject;
        }

        /// <summary>
        /// Finds an Id this object could adopt from the shadow model by matching Name among shadow
        /// objects of the same type. Types with generated ids are skipped, as are objects without a
        /// model, a shadow model or a name. Only the first same-named shadow object is considered:
        /// its Id is returned if no object in this model already has it, otherwise null is returned
        /// without trying later matches.
        /// </summary>
        protected string InternalFindShadowIdByName()
        {
            if (IsmIdGenerator.HasGeneratedId(this.IsmType))
                return null;

            if (Model == null)
                return null;

            IsmModel shadowModel = Model.ShadowModel;
            if (shadowModel == null)
                return null;

            if (Name == null)
                return null;

            IList<IsmObject> objects = shadowModel.GetObjects(this.IsmType);
            foreach (IsmObject o in objects)
            {
                if (Name == o.Name)
                {
                    string shadowObjectId = o.Id;
                    if (Model.FindObject(shadowObjectId) == null)
                    {
                        return shadowObjectId;
                    }
                    return null;
                }
            }

            return null;
        }

        /// <summary>
        /// Moves this object onto the matching shadow object's Id through the model, so that later
        /// Id-based lookups such as ShadowObject and CopyShadowProperty find that object. Any
        /// exception, including one raised while changing the ids, is reported only as false.
        /// </summary>
        protected bool InternalCopyShadowIdByName()
        {
            try
            {
                string shadowObjectId = InternalFindShadowIdByName();
                if (shadowObjectId == null)
                    return false;

                Model.ChangeObjectIds(this, this.Id, shadowObjectId);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Copies one plain property from the matching shadow object and returns true only when a
        /// value was set. It returns false when there is no shadow object, its type differs, or the
        /// property is unsupported, a reference or reference list, not writable, or undefined on
        /// the shadow object. It also returns false when any step throws. It uses the checked
        /// GetProperty and SetProperty.
        /// </summary>
        public bool CopyShadowProperty(string propertyName)
        {
            try
            {
                IsmObject shadowObject = Model.FindShadowObject(this.Id);
                if (shadowObject == null)
                    return false;

                if (!shadowObject.IsmType.Equals(this.IsmType))
                    return false;

                if (!IsPropertySupported(propertyName))
                    return false;

                IsmPropertyInfo info = PropertyInfo(propertyName);
                if (info.IsReferenceListProperty || info.IsReferenceProperty)
                    return false;

                if (!info.IsWritable)
                    return false;

                if (!shadowObject.IsPropertyDefined(propertyName))
                    return false;

                this.SetProperty(propertyName, shadowObject.GetProperty(propertyName));

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Copies each named property in order. A failure on one does not stop the rest, since
        /// ForceCopyShadowProperty discards its own exceptions. A null list throws at the foreach.
        /// </summary>
        public void ForceCopyShadowProperties(List<string> properties)
        {
            foreach (string property in properties)
            {
                this.ForceCopyShadowProperty(property);
            }
        }

        /// <summary>
        /// Like CopyShadowProperty, but it skips the writability and is-defined checks and goes
        /// through ForceGetProperty and ForceSetProperty, so read-only properties are copied too.
        /// Reference properties are still left alone. It returns nothing and discards any
        /// exception, so the caller cannot tell whether the copy happened.
        /// </summary>
        public void ForceCopyShadowProperty(string propertyName)
        {
            try
            {
                IsmObject shadowObject = Model.FindShadowObject(this.Id);
                if (shadowObject == null)
                    return;

                if (!shadowObject.IsmType.Equals(this.IsmType))
                    return;

                if (!IsPropertySupported(propertyName))
                    return;

                IsmPropertyInfo info = PropertyInfo(propertyName);
                if (info.IsReferenceListProperty || info.IsReferenceProperty)
                    return;

                // note - setting value doesn't do an exhaustive null check (e.g. no check that value is the same as previously).
                this.ForceSetProperty(propertyName, shadowObject.ForceGetProperty(propertyName));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Copies every supported plain property from the shadow object in repeated passes. A
        /// property leaves the pending list once it is copied, or once it is found to be a
        /// reference, read-only, or undefined on the shadow. A property whose read or write throws
        /// stays pending and is retried in the next pass, so it can succeed after other properties
        /// have been set. The result is false only when there is no shadow object of the same type.
        /// </summary>
        virtual public bool CopyAllShadowProperties()
        {
            IsmObject shadowObject = Model.FindShadowObject(this.Id);
            if (shadowObject == null)
                return false;

            if (!shadowObject.IsmType.Equals(this.IsmType))
                return false;

            IList<string> failures = SupportedProperties();
            while(failures.Count > 0)
            {
            int nStart = failures.Count;
            // Walking backwards lets RemoveAt(i) drop the current entry without shifting the
            // indices still to be visited in this pass.
            for(int i = nStart - 1;i >= 0; i--)
                {
                    string propertyName = failures[i];
                    try
                    {
                        IsmPropertyInfo info = PropertyInfo(propertyName);
                        if (info.IsReferenceListProperty || info.IsReferenceProperty)
                        {
                            failures.RemoveAt(i);
                            continue;
                        }

                        if (!info.IsWritable)
                        {
                            failures.RemoveAt(i);
                        }
                        else if (!shadowObject.IsPropertyDefined(propertyName))
                        {
                            failures.RemoveAt(i);
                        }
                        else
                        {
                            this.SetProperty(propertyName, shadowObject.GetProperty(propertyName));

                            failures.RemoveAt(i);
                        }
                    }
                    catch(Exception)
                    {
                        // Assume TakeoffTree, it's done later.
                    }
                }

                // No entry was removed in this pass, so further passes would fail the same way.
                // Trace with pending [A, B, C], where A is a reference, C copies and B throws:
                // pass one removes C and then A, leaving [B]. Pass two starts with a count of 1, B
                // throws again and the count stays 1, so B is logged and the method returns true.
                if (failures.Count == nStart)
                {
                    // we are failing to set conditions. likely a mandatory reference (TakeoffTree under TakeoffTreeLeaf)
                    foreach (string prop in failures)
                    {
                        IsmLogger.error("Could not set property \"" + prop + "\" in CopyAllShadowProperties for " + this.IsmType);
                    }
                    // Returns true even though some properties were not copied; the failures reach
                    // only the log.
                    return true;
                }
            }

            return true;
        }

        /// <summary>
        /// Read-only here; InternalCopyShadowIdByName changes it through the model's
        /// ChangeObjectIds.
        /// </summary>
        public string Id
        {
            get
            {
                return (string)ForceGetProperty("Id");
            }
        }

        public string ShortId
        {
            get
            {
                return (string)ForceGetProperty("ShortId");
            }
        }

        /// <summary>
        /// Derives a six-digit display id from a hash of the full Id. The absolute hash is reduced
        /// modulo 1000000 and formatted with a literal hyphen after the third digit. A hash of
        /// 1234567 becomes 234567, shown as "234-567", and a hash of 42 gives "000-042". Because of
        /// the modulo, distinct Ids can share a ShortId.
        /// </summary>
        public static string GenerateShortId(string id)
        {
            int x = IsmUtilities.ConsistentHashCode(id);
            x = Math.Abs(x);
            x = x % 1000000;

            return x.ToString("000-000");
        }

        /// <summary>
        /// Joins the class name and Id with a hyphen, so class C and Id 17 give "C-17".
        /// </summary>
        public static string GenerateSyncId(string className, string id)
        {
            return string.Format("{0}-{1}", className, id);
        }

        /// <summary>
        /// True for types that IsmIdGenerator reports as having generated ids.
        /// InternalFindShadowIdByName makes the same check and refuses to match such types by name.
        /// </summary>
        public bool HasGeneratedId
        {
            get
            {
                return IsmIdGenerator.HasGeneratedId(IsmType);
            }
        }

        virtual public void IdChanged()
        {
        }

        /// <summary>
        /// The default is true, so for a class that does not override this method,
        /// RemoveFromModelIfNotUsed does nothing and returns false.
        /// </summary>
        virtual public bool IsUsed()
        {
            return true;
        }

        public bool RemoveFromModelIfNotUsed()
        {
            if (!IsUsed())
            {
                RemoveFromModel();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Does nothing for an object without a model; otherwise the model removes it.
        /// </summary>
        public void RemoveFromModel()
        {
            if (Model != null)
            {
                Model.RemoveObject(this);
            }
        }

        /// <summary>
        /// Model is tested first and &amp;&amp; short-circuits, so overrides of
        /// HasRequiredRelationships are only reached with a non-null Model.
        /// </summary>
        public bool IsValid
        {
            get
            {
                // As ourselves, we don't have any validity conditions. Descendant classes will usually have some things
                // which make them invalid (i.e., blank Height), or, they might require relationships to other objects (walls without wall line things, etc.).
                return Model != null && HasRequiredRelationships;
            }
        }

        /// <summary>
        /// Base objects need no relationships, so any object that still has a model counts as valid
        /// unless a subclass overrides this.
        /// </summary>
        virtual public bool HasRequiredRelationships
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Base objects are not sub-objects. The flag is exposed unchanged through all three
        /// interface versions.
        /// </summary>
        virtual public bool IsSubObject
        {
            get
            {
                return false;
            }
        }

        public Api_5_0.IsmObjectType IsmType
        {
            get
            {
                // don't buffer this - it can get expensive
                return PropertyHolderInfo().IsmType;
            }
        }

        // This ShortId is constant, taken from Id, meaning it is defined as 6 digits.
        // It is possible to have notions of a mutable short id that actually only shows
        // a subset of the ShortId - for example, pieces with identical values and
        // sequence numbers have identical ShortIds, even though the pieces have different Ids.
        // In this case, we introduce more meaningful ShortIds, that may be different for different objects,
        // and ignore the ShortId property

        public string Name
        {
            // Backed by the editable Name property and may be null. ChangeManagementUiTag maps
            // null to an empty string, and InternalFindShadowIdByName treats a null name as no
            // match.
            get
            {
                return (string)GetProperty("Name");
            }
            set
            {
                SetProperty("Name", value);
            }
        }

        /// <summary>
        /// Exposes the read-only AutoNavigatorTransparency property under a different name.
        /// </summary>
        public double? NavigatorTransparency
        {
            get
            {
                return (double?)GetProperty("AutoNavigatorTransparency");
            }
        }

        /// <summary>
        /// Version 3 members for copying shadow properties forward to the public methods; the
        /// version 4 and 5 sections do the same.
        /// </summary>
        bool Api_3_0.IIsmObject.CopyShadowProperty(string propertyName)
        {
            return this.CopyShadowProperty(propertyName);
        }

        bool Api_3_0.IIsmObject.CopyAllShadowProperties()
        {
            return this.CopyAllShadowProperties();
        }

        public virtual bool UpdateProperties()
        {
            return false;
        }

        /// <summary>
        /// Converts this object's global geometry into the given local coordinate system, property
        /// by property. Global and GlobalVector properties are always converted. ByContext and
        /// ByContextVector ones are converted only when PropertyContextIsGlobalCoordinates returns
        /// true for that property, which the base never does. Properties with any other coordinate
        /// setting are left untouched.
        /// </summary>
        public virtual void ToCoordinateSystem(IsmCoordinateSystem3D localCoordinateSystem)
        {
            IsmPropertyHolderInfo info = this.PropertyHolderInfo();
            foreach(string propName in info.Properties)
            {
                IsmPropertyInfo propInfo = info.PropertyInfo(propName);
                PropertyCoordinateSystem myCoords = propInfo.CoordinateSystem;
                switch(myCoords)
                {
                    case PropertyCoordinateSystem.ByContext:
                    case PropertyCoordinateSystem.ByContextVector:
                        if (PropertyContextIsGlobalCoordinates(propName))
                        {
                            this.ToCoordinateSystem(propName, propInfo, localCoordinateSystem);
                        }
                        break;

                    case PropertyCoordinateSystem.Global:
                    case PropertyCoordinateSystem.GlobalVector:
                        this.ToCoordinateSystem(propName, propInfo, localCoordinateSystem);
                        break;
                }
            }
        }

        /// <summary>
        /// Subclasses return true for ByContext properties whose current values are in global
        /// coordinates. With the base returning false, such properties are never converted.
        /// </summary>
        protected virtual bool PropertyContextIsGlobalCoordinates(string propertyName)
        {
            return false;
        }

        /// <summary>
        /// Converts one property. Vector settings use ToLocalVector and all others use
        /// ToLocalCoordinates. For a list property, each IsmGeometric3D element is replaced in
        /// place and the list is written back with ForceSetProperty, while other elements are left
        /// as they are. A value that is not an IList is skipped, and a single value is converted
        /// only if it is an IsmGeometric3D.
        /// </summary>
        protected virtual void ToCoordinateSystem(string propertyName, IsmPropertyInfo propertyInfo, IsmCoordinateSystem3D localCoordinateSystem)
        {
            bool isVector = (propertyInfo.CoordinateSystem == PropertyCoordinateSystem.GlobalVector || propertyInfo.CoordinateSystem == PropertyCoordinateSystem.ByContextVector);
            if (propertyInfo.IsGeometricListProperty)
            {
                object listObj = this.ForceGetProperty(propertyName);
                IList list = listObj as IList;
                if (list == null)
                    return;

                int cnt = list.Count;
                for (int i = 0; i < cnt; i++)
                {
                    IsmGeometric3D g3D = list[i] as IsmGeometric3D;
                    if (g3D != null)
                    {
                        IsmGeometric3D localGeom;
                        if (isVector)
                            localGeom = localCoordinateSystem.ToLocalVector(g3D);
                        else
                            localGeom = localCoordinateSystem.ToLocalCoordinates(g3D);
                        list[i] = localGeom;
                    }
                }
                this.ForceSetProperty(propertyName, list);
            }
            else if (propertyInfo.IsGeometricProperty)
            {
                IsmGeometric geom = (IsmGeometric)this.ForceGetProperty(propertyName);
                IsmGeometric3D g3D = geom as IsmGeometric3D;
                if (g3D == null)
                    return;

                IsmGeometric3D localGeom;
                if (isVector)
                    localGeom = localCoordinateSystem.ToLocalVector(g3D);
                else
                    localGeom = localCoordinateSystem.ToLocalCoordinates(g3D);

                this.ForceSetProperty(propertyName, localGeom);
            }
        }

        /// <summary>
        /// Equivalence means DifferencesFrom produces no text, so both follow the same rules.
        /// </summary>
        public bool EquivalentTo(IsmObject otherObject)
        {
            return this.DifferencesFrom(otherObject).Length == 0;
        }

        /// <summary>
        /// Describes each difference as parenthesised text, appended in property order, and returns
        /// an empty string for equivalent objects. A null other object, a type mismatch or
        /// differing property counts return a single message at once. Reference lists and plain
        /// values are compared with Equals. Geometric values are not compared; only the type of
        /// non-list ones is checked.
        /// </summary>
        public string  DifferencesFrom(IsmObject otherObject)
        {
            if (otherObject == null)
                return "otherObject is null";

            if (!this.IsmType.Equals(otherObject.IsmType))
                return "Different Types (" + this.IsmType + " vs " + otherObject.IsmType + ")";
            
            IEnumerable<string> props = SupportedProperties();
            IEnumerable<string> otherProps = otherObject.SupportedProperties();
            IList<string> propsList = new List<string>(props);
            IList<string> otherPropsList = new List<string>(otherProps);

            if (propsList.Count != otherPropsList.Count)
                return "Different Number of Properties??? (" + propsList.Count + " vs " + otherPropsList.Count + ")";

            string sOneditions = "";
            foreach (string prop in props)
            {
                IsmPropertyInfo pinfo = this.GetPropertyInfo(prop);
                if (!otherPropsList.Contains(prop))
                {
                    sOneditions += "(\"" + prop + "\" not supported by otherObject???)";
                }
                else
                {
                    object val = GetProperty(prop);
                    object otherval = otherObject.GetProperty(prop);
                    // Two null values count as equal and add nothing.
                    if (val == null && otherval != null)
                        sOneditions += "(\"" + prop + " null vs. non-null (non-null=" + otherval.ToString() + "))";
                    else if (val != null && otherval == null)
                        sOneditions += "(\"" + prop + " non-null vs. null (non-null=" + val.ToString() + "))";
                    else if (val != null && otherval != null)
                    {
                        bool listProp = pinfo.IsListProperty;
                        if (pinfo.IsReferenceListProperty)
                        {
                            if (!val.Equals(otherval))
                                sOneditions += "(\"" + prop + " not equal " + val.ToString() + " vs " + otherval.ToString() + ")";
                        }
                        else if (pinfo.IsReferenceProperty)
                        {
                            // Referenced objects are compared by content through EquivalentTo, not
                            // by identity, so separate but matching objects in two models compare
                            // as equivalent.
                            IsmObject ismObject0 = val as IsmObject;
                            IsmObject ismObject1 = otherval as IsmObject;
                            if (ismObject0 == null || ismObject1 == null)
                                sOneditions += "(\"" + prop + " internal error - reference property not an IsmObject???)";
                            else if (!ismObject0.EquivalentTo(ismObject1))
                                sOneditions += "(\"" + prop + " not equivalent IsmObjects)";
                        }
                        else if (pinfo.IsGeometricProperty)
                        {
                            // this can cause an issue with lists where the object are not used, i.e., IsmSelectionSets, since the order stored in the ecinstance comes from the order in the list
                            if (!listProp)
                            {
                                IsmGeometric ismGeom0 = val as IsmGeometric;
                                IsmGeometric ismGeom1 = otherval as IsmGeometric;
                                if (ismGeom0 == null || ismGeom1 == null)
                                    sOneditions += "(\"" + prop + " internal error - geometric property not an IsmGeometric???)";
                            }
                        }
                        else if (!val.Equals(otherval))
                                sOneditions += "(\"" + prop + " not equal " + val.ToString() + " vs " + otherval.ToString() + ")";
                    }
                }
            }

            return sOneditions;
        }

        public virtual void StandardsCheck(IsmStandardsCheckResults checkResults)
        {
        }

        /// <summary>
        /// Builds a result collector with the checks to skip, runs the virtual overload on it and
        /// returns the collected errors. The base overload adds none, so the checks come from
        /// subclass overrides.
        /// </summary>
        public List<IsmStandardsError> StandardsCheck(IEnumerable<string> skipChecks)
        {
            IsmStandardsCheckResults checkResults = new IsmStandardsCheckResults(skipChecks);
            StandardsCheck(checkResults);
            return checkResults.Errors;
        }

        /// <summary>
        /// The parameters and result pass through the SC helpers on either side of the shared
        /// Command, which runs with Api.V3; the version 4 and 5 entries follow the same pattern.
        /// </summary>
        System.Object Api_3_0.IIsmObject.Command(string command, System.Object[] parameters)
        {
            return SC.UniversalCastOut3(Command(command, SC.UniversalCastIn3(parameters), Api.V3));
        }

        bool Api_3_0.IIsmObject.SupportsCommand(string command)
        {
            return SupportsCommand(command, Api.V3);
        }

        Api_3_0.IIsmModel Api_3_0.IIsmObject.Model
        {
            get { return this.Model; }
        }

        Api_3_0.IsmObjectType Api_3_0.IIsmObject.IsmType
        {
            get { return SC.Cast3(this.IsmType); }
        }

        string Api_3_0.IIsmObject.Id
        {
            get { return this.Id; }
        }

        string Api_3_0.IIsmObject.Name
        {
            get
            {
                return this.Name;
            }
            set
            {
                this.Name = value;
            }
        }

        Api_3_0.IIsmObject Api_3_0.IIsmObject.ShadowObject
        {
            get { return this.ShadowObject(); }
        }

        void Api_3_0.IIsmObject.RemoveFromModel()
        {
            this.RemoveFromModel();
        }

        string Api_3_0.IIsmObject.ShortId
        {
            get { return this.ShortId; }
        }

        bool Api_3_0.IIsmObject.IsSubObject
        {
            get { return this.IsSubObject; }
        }

        bool Api_3_0.IIsmObject.IsValid
        {
            get { return this.IsValid; }
        }

        /// <summary>
        /// Maps the interface's boolean to a tag length: true selects Long and false selects Short.
        /// </summary>
        string Api_3_0.IIsmObject.ErrorReportingTag( bool longTag )
        {
            UiTagLength uiTagLength = longTag ? UiTagLength.Long : UiTagLength.Short;
            return this.ErrorReportingTag(uiTagLength);
        }

        bool Api_3_0.IIsmObject.EquivalentTo( Api_3_0.IIsmObject otherObject )
        {
            return this.EquivalentTo(SC.Cast(otherObject));
        }

        string Api_3_0.IIsmObject.DifferencesFrom( Api_3_0.IIsmObject otherObject )
        {
            return this.DifferencesFrom(SC.Cast(otherObject));
        }

        IList<Api_3_0.IIsmStandardsError> Api_3_0.IIsmObject.StandardsCheck( IEnumerable<string> skipChecks )
        {
            return SC.Cast3(this.StandardsCheck(skipChecks));
        }

        // 4.0 IsmObject
        System.Object Api_4_0.IIsmObject.Command(string command, System.Object[] parameters)
        {
            return SC.UniversalCastOut4(Command(command, SC.UniversalCastIn4(parameters), Api.V4));
        }

        bool Api_4_0.IIsmObject.SupportsCommand(string command)
        {
            return SupportsCommand(command, Api.V4);
        }

        Api_4_0.IIsmModel Api_4_0.IIsmObject.Model
        {
            get { return this.Model; }
        }

        Api_4_0.IsmObjectType Api_4_0.IIsmObject.IsmType
        {
            get { return SC.Cast4(this.IsmType); }
        }

        string Api_4_0.IIsmObject.Id
        {
            get { return this.Id; }
        }

        string Api_4_0.IIsmObject.Name
        {
            get
            {
                return this.Name;
            }
            set
            {
                this.Name = value;
            }
        }

        Api_4_0.IIsmObject Api_4_0.IIsmObject.ShadowObject
        {
            get { return this.ShadowObject(); }
        }

        void Api_4_0.IIsmObject.RemoveFromModel()
        {
            this.RemoveFromModel();
        }

        string Api_4_0.IIsmObject.ShortId
        {
            get { return this.ShortId; }
        }

        bool Api_4_0.IIsmObject.IsSubObject
        {
            get { return this.IsSubObject; }
        }

        bool Api_4_0.IIsmObject.IsValid
        {
            get { return this.IsValid; }
        }

        string Api_4_0.IIsmObject.ErrorReportingTag(bool longTag)
        {
            UiTagLength uiTagLength = longTag ? UiTagLength.Long : UiTagLength.Short;
            return this.ErrorReportingTag(uiTagLength);
        }

        bool Api_4_0.IIsmObject.EquivalentTo(Api_4_0.IIsmObject otherObject)
        {
            return this.EquivalentTo(SC.Cast(otherObject));
        }

        string Api_4_0.IIsmObject.DifferencesFrom(Api_4_0.IIsmObject otherObject)
        {
            return this.DifferencesFrom(SC.Cast(otherObject));
        }

        IList<Api_4_0.IIsmStandardsError> Api_4_0.IIsmObject.StandardsCheck(IEnumerable<string> skipChecks)
        {
            return SC.Cast4(this.StandardsCheck(skipChecks));
        }

        /// <summary>
        /// Substructure membership joins the interface at version 4, in line with
        /// AssignedToSubStructures being registered from Api.V4.
        /// </summary>
        void Api_4_0.IIsmObject.AssignToSubStructure(Api_4_0.IIsmSubStructure subStructure)
        {
            this.AssignToSubStructure(SC.Cast(subStructure));
        }

        IList<Api_4_0.IIsmSubStructure> Api_4_0.IIsmObject.AssignedToSubStructures
        {
            get { return SC.Cast4(this.AssignedToSubStructures); }
        }

        void Api_4_0.IIsmObject.RemoveFromSubStructure(Api_4_0.IIsmSubStructure subStructure)
        {
            this.RemoveFromSubStructure(SC.Cast(subStructure));
        }

        bool Api_4_0.IIsmObject.CopyShadowProperty( string propertyName )
        {
            return this.CopyShadowProperty(propertyName);
        }

        bool Api_4_0.IIsmObject.CopyAllShadowProperties()
        {
            return this.CopyAllShadowProperties();
        }

        // 5.0 IsmObject
        System.Object Api_5_0.IIsmObject.Command(string command, System.Object[] parameters)
        {
            return SC.UniversalCastOut5(Command(command, SC.UniversalCastIn4(parameters), Api.V5));
        }

        bool Api_5_0.IIsmObject.SupportsCommand(string command)
        {
            return SupportsCommand(command, Api.V5);
        }

        Api_5_0.IIsmModel Api_5_0.IIsmObject.Model
        {
            get { return this.Model; }
        }

        Api_5_0.IsmObjectType Api_5_0.IIsmObject.IsmType
        {
            get { return SC.Cast5(this.IsmType); }
        }

        string Api_5_0.IIsmObject.Id
        {
            get { return this.Id; }
        }

        string Api_5_0.IIsmObject.Name
        {
            get
            {
                return this.Name;
            }
            set
            {
                this.Name = value;
            }
        }

        Api_5_0.IIsmObject Api_5_0.IIsmObject.ShadowObject
        {
            get { return this.ShadowObject(); }
        }

        void Api_5_0.IIsmObject.RemoveFromModel()
        {
            this.RemoveFromModel();
        }

        string Api_5_0.IIsmObject.ShortId
        {
            get { return this.ShortId; }
        }

        bool Api_5_0.IIsmObject.IsSubObject
        {
            get { return this.IsSubObject; }
        }

        bool Api_5_0.IIsmObject.IsValid
        {
            get { return this.IsValid; }
        }

        string Api_5_0.IIsmObject.ErrorReportingTag(bool longTag)
        {
            UiTagLength uiTagLength = longTag ? UiTagLength.Long : UiTagLength.Short;
            return this.ErrorReportingTag(uiTagLength);
        }

        bool Api_5_0.IIsmObject.EquivalentTo(Api_5_0.IIsmObject otherObject)
        {
            return this.EquivalentTo(SC.Cast(otherObject));
        }

        string Api_5_0.IIsmObject.DifferencesFrom(Api_5_0.IIsmObject otherObject)
        {
            return this.DifferencesFrom(SC.Cast(otherObject));
        }

        IList<Api_5_0.IIsmStandardsError> Api_5_0.IIsmObject.StandardsCheck(IEnumerable<string> skipChecks)
        {
            return SC.Cast5(this.StandardsCheck(skipChecks));
        }

        /// <summary>
        /// Version 5 forwards substructure membership to the same public methods as version 4.
        /// </summary>
        void Api_5_0.IIsmObject.AssignToSubStructure(Api_5_0.IIsmSubStructure subStructure)
        {
            this.AssignToSubStructure(SC.Cast(subStructure));
        }

        IList<Api_5_0.IIsmSubStructure> Api_5_0.IIsmObject.AssignedToSubStructures
        {
            get { return SC.Cast5(this.AssignedToSubStructures); }
        }

        void Api_5_0.IIsmObject.RemoveFromSubStructure(Api_5_0.IIsmSubStructure subStructure)
        {
            this.RemoveFromSubStructure(SC.Cast(subStructure));
        }

        bool Api_5_0.IIsmObject.CopyShadowProperty( string propertyName )
        {
            return this.CopyShadowProperty(propertyName);
        }

        bool Api_5_0.IIsmObject.CopyAllShadowProperties()
        {
            return this.CopyAllShadowProperties();
        }
    }
}
