/*
 * Wraps one underlying ISM piping reducer component object and presents it through the
 * wrapper-side interfaces IIsmPipingReducerComponent, IIsmPipingComponent, IIsmPipingMember,
 * IIsmMember, IIsmObject, IIsmPropertyHolder and ITypeCast. Each call passes straight to the
 * single stored object. Object-valued results come back in matching C-prefixed wrapper classes,
 * and wrapper arguments are turned back into underlying objects with GetInterface before being
 * passed on. The seven nullable-value properties are served by adapter objects built once in the
 * constructor, all sharing that same underlying object. The class keeps no other state, so every
 * read reflects the underlying object at the moment of the call.
 */
namespace ValleDor
{
    using System.Collections.Generic;
    using CalteRio;

    /// <summary>
    /// ComVisible(false) keeps this class hidden from COM type registration, so it is reached only
    /// from managed code.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CIIsmPipingReducerComponent : ITypeCast, IIsmPipingReducerComponent, IIsmPipingComponent, IIsmPipingMember, IIsmMember, IIsmObject, IIsmPropertyHolder
    {
        /// <summary>
        /// The sole state of the wrapper; it is assigned only in the constructor, and every member
        /// below reads or writes through it.
        /// </summary>
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingReducerComponent mIIsmPipingReducerComponent;
        /// <summary>
        /// Nothing here checks for null: a null argument is stored as is, and any later member that
        /// dereferences the field then throws NullReferenceException.
        /// </summary>
        public CIIsmPipingReducerComponent (Bentley.Structural.Ism.Api_7_0.IIsmPipingReducerComponent IIsmPipingReducerComponent)
        {
            this.mIIsmPipingReducerComponent = IIsmPipingReducerComponent;
            
            // All seven adapters get the same underlying object; because they are created here
            // once, each property getter below returns the same adapter instance on every call.
            this.mEndDiameter = new CIIsmPipingReducerComponent_EndDiameter(IIsmPipingReducerComponent);
            this.mEndNominalDiameter = new CIIsmPipingReducerComponent_EndNominalDiameter(IIsmPipingReducerComponent);
            this.mIsRigid = new CIIsmPipingReducerComponent_IsRigid(IIsmPipingReducerComponent);
            this.mDiameter = new CIIsmPipingReducerComponent_Diameter(IIsmPipingReducerComponent);
            this.mNominalDiameter = new CIIsmPipingReducerComponent_NominalDiameter(IIsmPipingReducerComponent);
            this.mWallThickness = new CIIsmPipingReducerComponent_WallThickness(IIsmPipingReducerComponent);
            this.mLoadResistance = new CIIsmPipingReducerComponent_LoadResistance(IIsmPipingReducerComponent);
        }

        #region IIsmPipingReducerComponent Members

        /// <summary>
        /// Explicit implementation, so it is reachable only through an IIsmPipingReducerComponent
        /// reference; the IIsmPipingComponent view has its own Location further down with a wider
        /// geometry type.
        /// </summary>
        IIsmLineSegment3D IIsmPipingReducerComponent.Location
        {
            get
            {
                // Casting to object forces a reference comparison, bypassing any overloaded ==; a
                // null underlying value gives null rather than a wrapper around null, and Location
                // is read twice, once here and once to wrap.
                if ((object) mIIsmPipingReducerComponent.Location == null) { return null; }
                return new CIIsmLineSegment3D(mIIsmPipingReducerComponent.Location);
            }
            set
            {
                // The value is unwrapped with GetInterface, so assigning null throws
                // NullReferenceException instead of clearing the location.
                mIIsmPipingReducerComponent.Location = value.GetInterface();
            }
        }

        #endregion


        #region IIsmPipingReducerComponent Members

        /// <summary>
        /// Adapter built in the constructor; since the field is private and assigned only there,
        /// EndDiameter never returns null.
        /// </summary>
        private CIIsmPipingReducerComponent_EndDiameter mEndDiameter;

        public INullableDouble EndDiameter
        {
            get { return mEndDiameter; }
        }

        #endregion

        #region IIsmPipingReducerComponent Members

        /// <summary>
        /// Adapter for EndNominalDiameter, same lifetime rule as the EndDiameter adapter above.
        /// </summary>
        private CIIsmPipingReducerComponent_EndNominalDiameter mEndNominalDiameter;

        public INullableDouble EndNominalDiameter
        {
            get { return mEndNominalDiameter; }
        }

        #endregion

        #region IIsmPipingReducerComponent Members

        /// <summary>
        /// Adapter for IsRigid; it exposes a nullable bool rather than a nullable double.
        /// </summary>
        private CIIsmPipingReducerComponent_IsRigid mIsRigid;

        public INullableBool IsRigid
        {
            get { return mIsRigid; }
        }

        #endregion


        #region IIsmPipingComponent Members

        /// <summary>
        /// IIsmPipingComponent view of the location, typed as general 3D geometry rather than a
        /// line segment.
        /// </summary>
        IIsmGeometric3D IIsmPipingComponent.Location
        {
            get
            {
                // The null test reads the reducer-typed Location while the wrapped value is read
                // through the IIsmPipingComponent cast; both go to the same underlying object.
                if ((object) mIIsmPipingReducerComponent.Location == null) { return null; }
                return new CIIsmGeometric3D(((Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent)mIIsmPipingReducerComponent).Location);
            }
            set
            {
                // The double cast through object compiles for any geometry, but at run time only a
                // line segment is accepted; for example, assigning a wrapper whose underlying
                // geometry is a point throws InvalidCastException before anything is written.
                mIIsmPipingReducerComponent.Location = (Bentley.Structural.Ism.Api_7_0.IIsmLineSegment3D)(object)value.GetInterface();
            }
        }

        #endregion


        #region IIsmPipingComponent Members

        /// <summary>
        /// Adapters for the base piping sizes: Diameter, NominalDiameter and WallThickness, each
        /// built in the constructor next to the end-size adapters.
        /// </summary>
        private CIIsmPipingReducerComponent_Diameter mDiameter;

        public INullableDouble Diameter
        {
            get { return mDiameter; }
        }

        #endregion

        #region IIsmPipingComponent Members

        private CIIsmPipingReducerComponent_NominalDiameter mNominalDiameter;

        public INullableDouble NominalDiameter
        {
            get { return mNominalDiameter; }
        }

        #endregion

        #region IIsmPipingComponent Members

        private CIIsmPipingReducerComponent_WallThickness mWallThickness;

        public INullableDouble WallThickness
        {
            get { return mWallThickness; }
        }

        #endregion

        #region IIsmPipingComponent Members

        /// <summary>
        /// A null underlying list is returned as null, not as an empty wrapper, so callers must
        /// test for null before iterating.
        /// </summary>
        IList_IIsmNode_ IIsmPipingComponent.NodesInOrder
        {
            get
            {
                if (((Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent)mIIsmPipingReducerComponent).NodesInOrder != null)
                {
                    return new CIList_IIsmNode_(((Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent)mIIsmPipingReducerComponent).NodesInOrder);
                }
                return null;
            }
        }

        #endregion

        #region IIsmPipingComponent Members

        IIsmPoint3D IIsmPipingComponent.Orientation
        {
            get
            {
                // Same null-to-null pattern as Location: the orientation is read twice and wrapped
                // only when present.
                if ((object) ((Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent)mIIsmPipingReducerComponent).Orientation == null) { return null; }
                return new CIIsmPoint3D(((Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent)mIIsmPipingReducerComponent).Orientation);
            }
            set
            {
                ((Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent)mIIsmPipingReducerComponent).Orientation = value.GetInterface();
            }
        }

        #endregion


        #region IIsmPipingMember Members

        /// <summary>
        /// PipingLine and Material below follow the same getter pattern, and their setters unwrap
        /// with GetInterface, so null assignments throw.
        /// </summary>
        IIsmPipingLine IIsmPipingMember.PipingLine
        {
            get
            {
                if ((object) ((Bentley.Structural.Ism.Api_7_0.IIsmPipingMember)mIIsmPipingReducerComponent).PipingLine == null) { return null; }
                return new CIIsmPipingLine(((Bentley.Structural.Ism.Api_7_0.IIsmPipingMember)mIIsmPipingReducerComponent).PipingLine);
            }
            set
            {
                ((Bentley.Structural.Ism.Api_7_0.IIsmPipingMember)mIIsmPipingReducerComponent).PipingLine = value.GetInterface();
            }
        }

        #endregion

        #region IIsmPipingMember Members

        IIsmPipingMemberMaterial IIsmPipingMember.Material
        {
            get
            {
                if ((object) ((Bentley.Structural.Ism.Api_7_0.IIsmPipingMember)mIIsmPipingReducerComponent).Material == null) { return null; }
                return new CIIsmPipingMemberMaterial(((Bentley.Structural.Ism.Api_7_0.IIsmPipingMember)mIIsmPipingReducerComponent).Material);
            }
            set
            {
                ((Bentley.Structural.Ism.Api_7_0.IIsmPipingMember)mIIsmPipingReducerComponent).Material = value.GetInterface();
            }
        }

        #endregion


        #region IIsmMember Members

        /// <summary>
        /// Nodes comes from the IIsmMember view and is a separate underlying member from
        /// NodesInOrder above; null again passes through as null.
        /// </summary>
        IList_IIsmNode_ IIsmMember.Nodes
        {
            get
            {
                if (((Bentley.Structural.Ism.Api_7_0.IIsmMember)mIIsmPipingReducerComponent).Nodes != null)
                {
                    return new CIList_IIsmNode_(((Bentley.Structural.Ism.Api_7_0.IIsmMember)mIIsmPipingReducerComponent).Nodes);
                }
                return null;
            }
        }

        #endregion

        #region IIsmMember Members

        /// <summary>
        /// Connected members are wrapped as a list of IIsmMember, not as piping members.
        /// </summary>
        IList_IIsmMember_ IIsmMember.NodeConnectedMembers
        {
            get
            {
                if (((Bentley.Structural.Ism.Api_7_0.IIsmMember)mIIsmPipingReducerComponent).NodeConnectedMembers != null)
                {
                    return new CIList_IIsmMember_(((Bentley.Structural.Ism.Api_7_0.IIsmMember)mIIsmPipingReducerComponent).NodeConnectedMembers);
                }
                return null;
            }
        }

        #endregion

        #region IIsmMember Members

        IList_IIsmMemberLoad_ IIsmMember.Loads
        {
            get
            {
                if (((Bentley.Structural.Ism.Api_7_0.IIsmMember)mIIsmPipingReducerComponent).Loads != null)
                {
                    return new CIList_IIsmMemberLoad_(((Bentley.Structural.Ism.Api_7_0.IIsmMember)mIIsmPipingReducerComponent).Loads);
                }
                return null;
            }
        }

        #endregion

        #region IIsmMember Members

        /// <summary>
        /// Load resistance adapter, the only adapter exposed through the IIsmMember region; it uses
        /// its own nullable load resistance type.
        /// </summary>
        private CIIsmPipingReducerComponent_LoadResistance mLoadResistance;

        public INullableIsmLoadResistance LoadResistance
        {
            get { return mLoadResistance; }
        }

        #endregion

        #region IIsmMember Members

        IIsmStory IIsmMember.Story
        {
            get
            {
                if ((object) ((Bentley.Structural.Ism.Api_7_0.IIsmMember)mIIsmPipingReducerComponent).Story == null) { return null; }
                return new CIIsmStory(((Bentley.Structural.Ism.Api_7_0.IIsmMember)mIIsmPipingReducerComponent).Story);
            }
            set
            {
                ((Bentley.Structural.Ism.Api_7_0.IIsmMember)mIIsmPipingReducerComponent).Story = value.GetInterface();
            }
        }

        #endregion


        #region IIsmObject Members

        /// <summary>
        /// Strings and flags need no wrapper, so Id, ShortId, IsValid, Name and IsSubObject read
        /// and write the underlying values directly.
        /// </summary>
        public string Id
        {
            get
            {
                return mIIsmPipingReducerComponent.Id;
            }
        }

        public string ShortId
        {
            get
            {
                return mIIsmPipingReducerComponent.ShortId;
            }
        }

        public bool IsValid
        {
            get
            {
                return mIIsmPipingReducerComponent.IsValid;
            }
        }

        /// <summary>
        /// Read-only view; the model is wrapped fresh on each read, so two reads give two distinct
        /// wrapper instances.
        /// </summary>
        IIsmModel IIsmObject.Model
        {
            get
            {
                if ((object) mIIsmPipingReducerComponent.Model == null) { return null; }
                return new CIIsmModel(mIIsmPipingReducerComponent.Model);
            }
        }

        IsmObjectType IIsmObject.IsmType
        {
            get
            {
                return mIIsmPipingReducerComponent.IsmType;
            }
        }

        public string Name
        {
            get
            {
                return mIIsmPipingReducerComponent.Name;
            }
            set
            {
                mIIsmPipingReducerComponent.Name = value;
            }
        }

        public bool IsSubObject
        {
            get
            {
                return mIIsmPipingReducerComponent.IsSubObject;
            }
        }

        /// <summary>
        /// The shadow is wrapped in the general CIIsmObject wrapper, whatever its concrete type, so
        /// callers get only the IIsmObject view of it.
        /// </summary>
        IIsmObject IIsmObject.ShadowObject
        {
            get
            {
                if ((object) mIIsmPipingReducerComponent.ShadowObject == null) { return null; }
                return new CIIsmObject(mIIsmPipingReducerComponent.ShadowObject);
            }
        }

        IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
        {
            get
            {
                if (((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingReducerComponent).AssignedToSubStructures != null)
                {
                    return new CIList_IIsmSubStructure_(((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingReducerComponent).AssignedToSubStructures);
                }
                return null;
            }
        }

        /// <summary>
        /// The public unwrapping method returns the reducer-typed underlying object;
        /// ComVisible(false) keeps that API type away from COM.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        public Bentley.Structural.Ism.Api_7_0.IIsmPipingReducerComponent GetInterface()
        {
            return mIIsmPipingReducerComponent;
        }
        /// <summary>
        /// The argument is unwrapped through its own GetInterface, so a null member throws
        /// NullReferenceException before the underlying call is made.
        /// </summary>
        bool IIsmMember.IsNodeConnectedTo(IIsmMember member)
        {
            return mIIsmPipingReducerComponent.IsNodeConnectedTo(member.GetInterface());
        }

        bool IIsmMember.TouchesStory(IIsmStory story)
        {
            return mIIsmPipingReducerComponent.TouchesStory(story.GetInterface());
        }

        bool IIsmMember.TouchesOrOnStory(IIsmStory story)
        {
            return mIIsmPipingReducerComponent.TouchesOrOnStory(story.GetInterface());
        }

        /// <summary>
        /// Unlike the list properties above there is no null check here: the returned story list is
        /// always wrapped.
        /// </summary>
        IList_IIsmStory_ IIsmMember.StoriesTouched()
        {
            return new CIList_IIsmStory_(mIIsmPipingReducerComponent.StoriesTouched());
        }

        IList_IIsmStory_ IIsmMember.StoriesTouchedOrOn()
        {
            return new CIList_IIsmStory_(mIIsmPipingReducerComponent.StoriesTouchedOrOn());
        }

        /// <summary>
        /// After removal the wrapper keeps its reference, so later calls still go to the same
        /// underlying object.
        /// </summary>
        void IIsmObject.RemoveFromModel()
        {
            mIIsmPipingReducerComponent.RemoveFromModel();
        }

        /// <summary>
        /// The longTag flag is passed through unchanged; the tag text comes entirely from the
        /// underlying object.
        /// </summary>
        string IIsmObject.ErrorReportingTag(bool longTag)
        {
            return mIIsmPipingReducerComponent.ErrorReportingTag(longTag);
        }

        bool IIsmObject.CopyShadowProperty(string propertyName)
        {
            return mIIsmPipingReducerComponent.CopyShadowProperty(propertyName);
        }

        bool IIsmObject.CopyAllShadowProperties()
        {
            return mIIsmPipingReducerComponent.CopyAllShadowProperties();
        }

        bool IIsmObject.SupportsCommand(string command)
        {
            return mIIsmPipingReducerComponent.SupportsCommand(command);
        }        

        /// <summary>
        /// Only the parameter array is unwrapped; the returned object is handed back as is, without
        /// any wrapper.
        /// </summary>
        object IIsmObject.Command(string command, Object_Array parameters)
        {
            return mIIsmPipingReducerComponent.Command(command, parameters.GetInterface());
        }

        /// <summary>
        /// EquivalentTo and DifferencesFrom unwrap the other object through
        /// IIsmObject.GetInterface, so it must be a wrapper that implements that interface.
        /// </summary>
        bool IIsmObject.EquivalentTo(IIsmObject otherObject)
        {
            return mIIsmPipingReducerComponent.EquivalentTo(otherObject.GetInterface());
        }

        string IIsmObject.DifferencesFrom(IIsmObject otherObject)
        {
            return mIIsmPipingReducerComponent.DifferencesFrom(otherObject.GetInterface());
        }

        IList_IIsmStandardsError_ IIsmObject.StandardsCheck(IEnumerable_string_ skipChecks)
        {
            // The unwrapped skip list is cast to IEnumerable<string>; if the wrapped object is not
            // a string sequence the cast throws InvalidCastException, and the resulting error list
            // is always wrapped.
            return new CIList_IIsmStandardsError_(mIIsmPipingReducerComponent.StandardsCheck((IEnumerable<string>)skipChecks.GetInterface()));
        }

        /// <summary>
        /// Both sub-structure calls unwrap their argument first, so a null sub-structure throws
        /// before the model is touched.
        /// </summary>
        void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure)
        {
            mIIsmPipingReducerComponent.AssignToSubStructure(subStructure.GetInterface());
        }

        void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure)
        {
            mIIsmPipingReducerComponent.RemoveFromSubStructure(subStructure.GetInterface());
        }

        #endregion

        #region IIsmPropertyHolder Members

        /// <summary>
        /// Property values cross the wrapper as plain object, so whatever the underlying object
        /// stores or returns is passed along without wrapping.
        /// </summary>
        object IIsmPropertyHolder.GetProperty(string propertyName)
        {
            return mIIsmPipingReducerComponent.GetProperty(propertyName);
        }

        /// <summary>
        /// The default value goes down unchanged, so the wrapper adds no default of its own.
        /// </summary>
        object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
        {
            return mIIsmPipingReducerComponent.GetPropertyOrDefault(propertyName, defaultValue);
        }

        void IIsmPropertyHolder.SetProperty(string propertyName, object value)
        {
            mIIsmPipingReducerComponent.SetProperty(propertyName, value);
        }

        bool IIsmPropertyHolder.IsPropertySupported(string propertyName)
        {
            return mIIsmPipingReducerComponent.IsPropertySupported(propertyName);
        }

        bool IIsmPropertyHolder.IsPropertyDefined(string propertyName)
        {
            return mIIsmPipingReducerComponent.IsPropertyDefined(propertyName);
        }

        void IIsmPropertyHolder.ClearProperty(string propertyName)
        {
            mIIsmPipingReducerComponent.ClearProperty(propertyName);
        }

        IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName)
        {
            // The result is held in a local, so the underlying lookup runs once, unlike the
            // Location getters that read twice.
            Bentley.Structural.Ism.Api_7_0.IIsmPropertyInfo rval = mIIsmPipingReducerComponent.GetPropertyInfo(propertyName);
            if ((object) rval == null) { return null; }
            return new CIIsmPropertyInfo(rval);
        }

        /// <summary>
        /// Property name lists are wrapped without a null check, like the story lists above.
        /// </summary>
        IList_string_ IIsmPropertyHolder.SupportedProperties()
        {
            return new CIList_string_(mIIsmPipingReducerComponent.SupportedProperties());
        }

        IList_string_ IIsmPropertyHolder.DefinedProperties()
        {
            return new CIList_string_(mIIsmPipingReducerComponent.DefinedProperties());
        }

        string IIsmPropertyHolder.GetUserValueString(string propertyName)
        {
            return mIIsmPipingReducerComponent.GetUserValueString(propertyName);
        }

        /// <summary>
        /// User value strings and custom properties are plain strings and pass through unconverted
        /// in both directions.
        /// </summary>
        void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
        {
            mIIsmPipingReducerComponent.SetUserValueString(propertyName, userValue);
        }

        string IIsmPropertyHolder.GetCustomProperty(string propertyName)
        {
            return mIIsmPipingReducerComponent.GetCustomProperty(propertyName);
        }

        void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
        {
            mIIsmPipingReducerComponent.SetCustomProperty(propertyName, value);
        }

        void IIsmPropertyHolder.ClearCustomProperty(string propertyName)
        {
            mIIsmPipingReducerComponent.ClearCustomProperty(propertyName);
        }

        void IIsmPropertyHolder.ClearAllCustomProperties()
        {
            mIIsmPipingReducerComponent.ClearAllCustomProperties();
        }

        IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
        {
            return new CIList_string_(mIIsmPipingReducerComponent.DefinedCustomProperties());
        }

        void IIsmPropertyHolder.ClearCustomPropertiesExcept(IList_string_ propertiesToKeep)
        {
            // The keep list is unwrapped with GetInterface, so null throws rather than meaning
            // keep nothing.
            mIIsmPipingReducerComponent.ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
        }

        #endregion


        #region IIsmPipingComponent Members

        /// <summary>
        /// Each interface gets its own explicit GetInterface, and every one returns the same stored
        /// object typed for that interface, so unwrapping through any view reaches the same
        /// underlying instance.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent IIsmPipingComponent.GetInterface()
        {
            return mIIsmPipingReducerComponent;
        }
        #endregion

        #region IIsmPipingMember Members

        /// <summary>
        /// Piping member view of the same object, as above.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmPipingMember IIsmPipingMember.GetInterface()
        {
            return mIIsmPipingReducerComponent;
        }
        #endregion

        #region IIsmMember Members

        /// <summary>
        /// Member view, used when this wrapper is passed to IsNodeConnectedTo on another member.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmMember IIsmMember.GetInterface()
        {
            return mIIsmPipingReducerComponent;
        }
        #endregion

        #region IIsmObject Members

        /// <summary>
        /// Object view, used when this wrapper is passed to EquivalentTo or DifferencesFrom on
        /// another object.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmObject IIsmObject.GetInterface()
        {
            return mIIsmPipingReducerComponent;
        }
        #endregion

        #region IIsmPropertyHolder Members

        /// <summary>
        /// Property holder view of the same stored object.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
        {
            return mIIsmPipingReducerComponent;
        }
        #endregion


        #region ITypeCast Members

        /// <summary>
        /// Returns the stored object typed only as object, for callers that go through ITypeCast
        /// and need no particular interface.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        public object GetOriginalObject()
        {
            return mIIsmPipingReducerComponent;
        }

        #endregion
    }
}
