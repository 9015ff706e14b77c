/*
 * Exposes an underlying API piping-run-component object through this program's own interfaces:
 * piping run component, piping component, piping member, member, object and property holder. The
 * constructor stores the API object and builds one helper per nullable property, each bound to
 * that same API object. Every other property and method forwards to the stored object.
 * Object-valued results are null-checked and wrapped in new wrapper instances on each read, and
 * incoming wrapper arguments are unwrapped with GetInterface before being passed down. Strings,
 * booleans, raw objects and the object-type value pass through unchanged, and each GetInterface
 * overload hands back the one stored API object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace   ValleDor {
    using  CalteRio;

    /// <summary>
    /// Piping runs are used to model piping systems that travel along a line between
    /// two or more points in the structure.  Piping run components are the discrete
    /// pieces, such as pipe and fittings, that are assembled to form a single member
    /// that spans the given runs.
    /// </summary>
    
    
    
    [System.Runtime.InteropServices.ComVisible(false)]
    
    
    public   class  CIIsmPipingRunComponent : ITypeCast, IIsmPipingRunComponent, IIsmPipingComponent, IIsmPipingMember, IIsmMember, IIsmObject, IIsmPropertyHolder {
            
        /// <summary>
        /// Converts between the 'Object' interface, which is a direct reflecto of the underlying
        /// API object, and the original API object.  To convert from the original API object to
        /// the 'Object' interface us the regular interop casting operator: e.g. (Object)apiObject
        /// </summary>
        /// <returns>The original API object used to construct this 'Object'</returns>
        [System.Runtime.InteropServices.ComVisible(false)]
        public  object  GetOriginalObject()
        {
            // Returns the exact reference given to the constructor, so wrapping and then
            // unwrapping yields the same API object rather than a copy.
            return this.mIIsmPipingRunComponent;
        }

        /// <summary>
        /// Typed counterpart of GetOriginalObject. The setters and methods below unwrap their own
        /// wrapper arguments the same way, by calling GetInterface on them.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        public Bentley.Structural.Ism.Api_7_0.IIsmPipingRunComponent GetInterface() { return mIIsmPipingRunComponent; }
        /// <summary>
        /// The single API object that every member delegates to. It is assigned only in the
        /// constructor, which does not check it for null.
        /// </summary>
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingRunComponent  mIIsmPipingRunComponent;

        /// <summary>
        /// The helpers are built once here and reused by their getters. StartBranchingType,
        /// IsRigid, Diameter and the others therefore return the same instance on every read,
        /// unlike the wrapped-object getters below, which build a new wrapper on each call.
        /// </summary>
        public    CIIsmPipingRunComponent (Bentley.Structural.Ism.Api_7_0.IIsmPipingRunComponent IIsmPipingRunComponent) {
           mIIsmPipingRunComponent = IIsmPipingRunComponent;
           // Each helper receives the API object itself, not a value read from it.
           this.mStartBranchingType = new ValleDor.CIIsmPipingRunComponent_StartBranchingType(IIsmPipingRunComponent);
           this.mEndBranchingType = new ValleDor.CIIsmPipingRunComponent_EndBranchingType(IIsmPipingRunComponent);
           this.mIsRigid = new ValleDor.CIIsmPipingRunComponent_IsRigid(IIsmPipingRunComponent);
           this.mDiameter = new ValleDor.CIIsmPipingRunComponent_Diameter(IIsmPipingRunComponent);
           this.mNominalDiameter = new ValleDor.CIIsmPipingRunComponent_NominalDiameter(IIsmPipingRunComponent);
           this.mWallThickness = new ValleDor.CIIsmPipingRunComponent_WallThickness(IIsmPipingRunComponent);
           this.mLoadResistance = new ValleDor.CIIsmPipingRunComponent_LoadResistance(IIsmPipingRunComponent);
        }

        #pragma warning disable   1591  // Warning CS1591: Missing XML comment for publicly visible type or member

    /// <summary>
    /// This explicit implementation is reachable only through an IIsmPipingRunComponent reference.
    /// It returns null when the API object has no location, and otherwise a fresh line-segment
    /// wrapper, so two reads are not reference-equal.
    /// </summary>
    IIsmLineSegment3D                                             IIsmPipingRunComponent.Location 
    {
        get
        {

            // Casting to object forces a plain reference comparison with null, bypassing any ==
            // operator the API type might overload.
            if((object)mIIsmPipingRunComponent.Location == null)
                return null;

            // The API property is read a second time here rather than reusing the value that was
            // just checked.
            IIsmLineSegment3D retVal = 
                (IIsmLineSegment3D)
                new ValleDor.CIIsmLineSegment3D(mIIsmPipingRunComponent.Location);
            return retVal;
        }
        set
        {
            
            // value must not be null, since GetInterface is called on it before the API setter
            // runs. Only the unwrapped API object is stored, not the wrapper passed in.
            mIIsmPipingRunComponent.Location = (Bentley.Structural.Ism.Api_7_0.IIsmLineSegment3D) value.GetInterface();
          
        }
    }
    private CIIsmPipingRunComponent_StartBranchingType            mStartBranchingType;
    /// <summary>
    /// There is no setter. The property always returns the helper built in the constructor, and
    /// EndBranchingType below follows the same pattern.
    /// </summary>
    public                                                        INullableIsmPipingBranchingType 
                                                                  StartBranchingType
    {
        get { return this.mStartBranchingType;}
    }
    private CIIsmPipingRunComponent_EndBranchingType              mEndBranchingType;
    public                                                        INullableIsmPipingBranchingType 
                                                                  EndBranchingType
    {
        get { return this.mEndBranchingType;}
    }
    private CIIsmPipingRunComponent_IsRigid                       mIsRigid;
    /// <summary>
    /// Getter-only, backed by the helper created in the constructor.
    /// </summary>
    public                                                        CalteRio.INullableBool IsRigid
    {
        get { return this.mIsRigid;}
    }
    /// <summary>
    /// The same API location seen through the piping-component interface, wrapped as a general
    /// geometric instead of a line segment. The null check reads the run-component Location, while
    /// the wrapped value is read through the piping-component cast.
    /// </summary>
    IIsmGeometric3D                                               IIsmPipingComponent.Location 
    {
        get
        {

            if((object)mIIsmPipingRunComponent.Location == null)
                return null;

            IIsmGeometric3D retVal = 
                (IIsmGeometric3D)
                new ValleDor.CIIsmGeometric3D(((Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent) mIIsmPipingRunComponent).Location);
            return retVal;
        }
        set
        {
            
            // Only a line segment can be stored: the unwrapped value is cast to the API
            // line-segment type, so a wrapper around any other geometric kind fails with
            // InvalidCastException. The write goes to the same run-component Location as the other
            // Location setter.
            mIIsmPipingRunComponent.Location = (Bentley.Structural.Ism.Api_7_0.IIsmLineSegment3D) value.GetInterface();
          
        }
    }
    /// <summary>
    /// Diameter, NominalDiameter and WallThickness share one pattern. Each has a helper built once
    /// in the constructor and exposed through a getter-only property.
    /// </summary>
    private CIIsmPipingRunComponent_Diameter                      mDiameter;
    public                                                        CalteRio.INullableDouble Diameter
    {
        get { return this.mDiameter;}
    }
    private CIIsmPipingRunComponent_NominalDiameter               mNominalDiameter;
    public                                                        CalteRio.INullableDouble NominalDiameter
    {
        get { return this.mNominalDiameter;}
    }
    private CIIsmPipingRunComponent_WallThickness                 mWallThickness;
    public                                                        CalteRio.INullableDouble WallThickness
    {
        get { return this.mWallThickness;}
    }
    /// <summary>
    /// List getters compare with == null directly, without the object cast used for single objects.
    /// A null API list yields null; otherwise each read returns a new list wrapper around the API
    /// list.
    /// </summary>
    IList_IIsmNode_                                               IIsmPipingComponent.NodesInOrder 
    {
        get
        {

            if(((Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent) mIIsmPipingRunComponent).NodesInOrder == null)
                return null;

            IList_IIsmNode_ retVal = 
                (IList_IIsmNode_)
                new CIList_IIsmNode_(((Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent) mIIsmPipingRunComponent).NodesInOrder);
            return retVal;
          
        }
    }
    /// <summary>
    /// The null check and the wrapping each read Orientation separately through the
    /// piping-component cast.
    /// </summary>
    IIsmPoint3D                                                   IIsmPipingComponent.Orientation 
    {
        get
        {

            if((object)((Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent) mIIsmPipingRunComponent).Orientation == null)
                return null;

            IIsmPoint3D retVal = 
                (IIsmPoint3D)
                new ValleDor.CIIsmPoint3D(((Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent) mIIsmPipingRunComponent).Orientation);
            return retVal;
        }
        // A null value throws before the API is reached, because GetInterface is called on it
        // first.
        set
        {
            
            ((Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent) mIIsmPipingRunComponent).Orientation = (Bentley.Structural.Ism.Api_7_0.IIsmPoint3D) value.GetInterface();
          
        }
    }
    /// <summary>
    /// Follows the same null-check-then-wrap pattern. Setting it replaces the API object's piping
    /// line with the one held inside the given wrapper.
    /// </summary>
    IIsmPipingLine                                                IIsmPipingMember.PipingLine 
    {
        get
        {

            if((object)((Bentley.Structural.Ism.Api_7_0.IIsmPipingMember) mIIsmPipingRunComponent).PipingLine == null)
                return null;

            IIsmPipingLine retVal = 
                (IIsmPipingLine)
                new ValleDor.CIIsmPipingLine(((Bentley.Structural.Ism.Api_7_0.IIsmPipingMember) mIIsmPipingRunComponent).PipingLine);
            return retVal;
        }
        set
        {
            
            ((Bentley.Structural.Ism.Api_7_0.IIsmPipingMember) mIIsmPipingRunComponent).PipingLine = (Bentley.Structural.Ism.Api_7_0.IIsmPipingLine) value.GetInterface();
          
        }
    }
    /// <summary>
    /// The material is read and written through the piping-member cast. Reads return a new material
    /// wrapper each time, or null when the API has none.
    /// </summary>
    IIsmPipingMemberMaterial                                      IIsmPipingMember.Material 
    {
        get
        {

            if((object)((Bentley.Structural.Ism.Api_7_0.IIsmPipingMember) mIIsmPipingRunComponent).Material == null)
                return null;

            IIsmPipingMemberMaterial retVal = 
                (IIsmPipingMemberMaterial)
                new ValleDor.CIIsmPipingMemberMaterial(((Bentley.Structural.Ism.Api_7_0.IIsmPipingMember) mIIsmPipingRunComponent).Material);
            return retVal;
        }
        set
        {
            
            ((Bentley.Structural.Ism.Api_7_0.IIsmPipingMember) mIIsmPipingRunComponent).Material = (Bentley.Structural.Ism.Api_7_0.IIsmPipingMemberMaterial) value.GetInterface();
          
        }
    }
    /// <summary>
    /// Read through the member cast, separately from NodesInOrder, which comes from the
    /// piping-component cast. Both wrap whatever list the API supplies.
    /// </summary>
    IList_IIsmNode_                                               IIsmMember.Nodes 
    {
        get
        {

            if(((Bentley.Structural.Ism.Api_7_0.IIsmMember) mIIsmPipingRunComponent).Nodes == null)
                return null;

            IList_IIsmNode_ retVal = 
                (IList_IIsmNode_)
                new CIList_IIsmNode_(((Bentley.Structural.Ism.Api_7_0.IIsmMember) mIIsmPipingRunComponent).Nodes);
            return retVal;
          
        }
    }
    /// <summary>
    /// Returns null when the API list is null, otherwise a new member-list wrapper on each read.
    /// </summary>
    IList_IIsmMember_                                             IIsmMember.NodeConnectedMembers 
    {
        get
        {

            if(((Bentley.Structural.Ism.Api_7_0.IIsmMember) mIIsmPipingRunComponent).NodeConnectedMembers == null)
                return null;

            IList_IIsmMember_ retVal = 
                (IList_IIsmMember_)
                new CIList_IIsmMember_(((Bentley.Structural.Ism.Api_7_0.IIsmMember) mIIsmPipingRunComponent).NodeConnectedMembers);
            return retVal;
          
        }
    }
    /// <summary>
    /// The load list is wrapped as-is. The wrapper receives the API list rather than a snapshot
    /// copied here.
    /// </summary>
    IList_IIsmMemberLoad_                                         IIsmMember.Loads 
    {
        get
        {

            if(((Bentley.Structural.Ism.Api_7_0.IIsmMember) mIIsmPipingRunComponent).Loads == null)
                return null;

            IList_IIsmMemberLoad_ retVal = 
                (IList_IIsmMemberLoad_)
                new CIList_IIsmMemberLoad_(((Bentley.Structural.Ism.Api_7_0.IIsmMember) mIIsmPipingRunComponent).Loads);
            return retVal;
          
        }
    }
    /// <summary>
    /// Getter-only, backed by the LoadResistance helper built in the constructor.
    /// </summary>
    private CIIsmPipingRunComponent_LoadResistance                mLoadResistance;
    public                                                        INullableIsmLoadResistance LoadResistance
    {
        get { return this.mLoadResistance;}
    }
    /// <summary>
    /// The story setter unwraps its value, so it must be non-null. The getter builds a new story
    /// wrapper per read.
    /// </summary>
    IIsmStory                                                     IIsmMember.Story 
    {
        get
        {

            if((object)((Bentley.Structural.Ism.Api_7_0.IIsmMember) mIIsmPipingRunComponent).Story == null)
                return null;

            IIsmStory retVal = 
                (IIsmStory)
                new ValleDor.CIIsmStory(((Bentley.Structural.Ism.Api_7_0.IIsmMember) mIIsmPipingRunComponent).Story);
            return retVal;
        }
        set
        {
            
            ((Bentley.Structural.Ism.Api_7_0.IIsmMember) mIIsmPipingRunComponent).Story = (Bentley.Structural.Ism.Api_7_0.IIsmStory) value.GetInterface();
          
        }
    }
    /// <summary>
    /// Id, ShortId and IsValid are read straight from the API object on every call, with no caching
    /// or conversion.
    /// </summary>
    public                                                        string Id
    {
        get { return  mIIsmPipingRunComponent.Id;}
    }
    public                                                        string ShortId
    {
        get { return  mIIsmPipingRunComponent.ShortId;}
    }
    public                                                        bool IsValid
    {
        get { return  mIIsmPipingRunComponent.IsValid;}
    }
    /// <summary>
    /// Getter only: the owning model can be read but not reassigned through this wrapper.
    /// </summary>
    IIsmModel                                                     IIsmObject.Model 
    {
        get
        {

            if((object)((Bentley.Structural.Ism.Api_7_0.IIsmObject) mIIsmPipingRunComponent).Model == null)
                return null;

            IIsmModel retVal = 
                (IIsmModel)
                new ValleDor.CIIsmModel(((Bentley.Structural.Ism.Api_7_0.IIsmObject) mIIsmPipingRunComponent).Model);
            return retVal;
          
        }
    }
    /// <summary>
    /// Returns the API's own enumeration value without conversion, so callers compare it against
    /// the API's object-type members.
    /// </summary>
    Bentley.Structural.Ism.Api_7_0.IsmObjectType                  IIsmObject.IsmType 
    {
        get
        {

            return((Bentley.Structural.Ism.Api_7_0.IIsmObject) mIIsmPipingRunComponent).IsmType;
          
        }
    }
    /// <summary>
    /// Read and write go straight to the API object; the string is not altered in either direction.
    /// </summary>
    public                                                        string Name
    {
        get { return  mIIsmPipingRunComponent.Name;}

        set { mIIsmPipingRunComponent.Name = value;}
    }
    public                                                        bool IsSubObject
    {
        get { return  mIIsmPipingRunComponent.IsSubObject;}
    }
    /// <summary>
    /// Typed as IIsmObject and wrapped in the generic object wrapper, not in a piping-run-component
    /// wrapper, whatever the shadow object is.
    /// </summary>
    IIsmObject                                                    IIsmObject.ShadowObject 
    {
        get
        {

            if((object)((Bentley.Structural.Ism.Api_7_0.IIsmObject) mIIsmPipingRunComponent).ShadowObject == null)
                return null;

            IIsmObject retVal = 
                (IIsmObject)
                new ValleDor.CIIsmObject(((Bentley.Structural.Ism.Api_7_0.IIsmObject) mIIsmPipingRunComponent).ShadowObject);
            return retVal;
        }
    }
    /// <summary>
    /// Returns null when the API list is null, otherwise a new sub-structure list wrapper on each
    /// read.
    /// </summary>
    IList_IIsmSubStructure_                                       IIsmObject.AssignedToSubStructures 
    {
        get
        {

            if(((Bentley.Structural.Ism.Api_7_0.IIsmObject) mIIsmPipingRunComponent).AssignedToSubStructures == null)
                return null;

            IList_IIsmSubStructure_ retVal = 
                (IList_IIsmSubStructure_)
                new CIList_IIsmSubStructure_(((Bentley.Structural.Ism.Api_7_0.IIsmObject) mIIsmPipingRunComponent).AssignedToSubStructures);
            return retVal;
          
        }
    }
    /// <summary>
    /// member is unwrapped with GetInterface, so it must be non-null. The API decides the
    /// connection between the two underlying members, not between the wrappers.
    /// </summary>
    bool                                                          IIsmMember.IsNodeConnectedTo(IIsmMember member) 
    {
            bool ism_returnValue;

        ism_returnValue = 
          (bool) ((Bentley.Structural.Ism.Api_7_0.IIsmMember) mIIsmPipingRunComponent).IsNodeConnectedTo(member.GetInterface());
        return ism_returnValue;
    }
    /// <summary>
    /// story is unwrapped before the call; a null story throws before the API is reached.
    /// </summary>
    bool                                                          IIsmMember.TouchesStory(IIsmStory story) 
    {
            bool ism_returnValue;

        ism_returnValue = 
          (bool) ((Bentley.Structural.Ism.Api_7_0.IIsmMember) mIIsmPipingRunComponent).TouchesStory(story.GetInterface());
        return ism_returnValue;
    }
    /// <summary>
    /// Same unwrapping as TouchesStory; only the API method called differs.
    /// </summary>
    bool                                                          IIsmMember.TouchesOrOnStory(IIsmStory story) 
    {
            bool ism_returnValue;

        ism_returnValue = 
          (bool) ((Bentley.Structural.Ism.Api_7_0.IIsmMember) mIIsmPipingRunComponent).TouchesOrOnStory(story.GetInterface());
        return ism_returnValue;
    }
    /// <summary>
    /// Unlike the list properties, the API result is wrapped without a null check, so whatever the
    /// API returns is handed straight to the list wrapper's constructor.
    /// </summary>
    IList_IIsmStory_                                              IIsmMember.StoriesTouched() 
    {
            IList_IIsmStory_ ism_returnValue;

        ism_returnValue = 
          (IList_IIsmStory_) 
          new CIList_IIsmStory_(((Bentley.Structural.Ism.Api_7_0.IIsmMember) mIIsmPipingRunComponent).StoriesTouched());
        return ism_returnValue;
    }
    /// <summary>
    /// Same pattern as StoriesTouched, including the missing null check before wrapping.
    /// </summary>
    IList_IIsmStory_                                              IIsmMember.StoriesTouchedOrOn() 
    {
            IList_IIsmStory_ ism_returnValue;

        ism_returnValue = 
          (IList_IIsmStory_) 
          new CIList_IIsmStory_(((Bentley.Structural.Ism.Api_7_0.IIsmMember) mIIsmPipingRunComponent).StoriesTouchedOrOn());
        return ism_returnValue;
    }
    /// <summary>
    /// Acts on the API object only; this wrapper keeps its reference to it afterwards.
    /// </summary>
    void                                                          IIsmObject.RemoveFromModel() 
    {
        ((Bentley.Structural.Ism.Api_7_0.IIsmObject) mIIsmPipingRunComponent).RemoveFromModel();
    }
    /// <summary>
    /// longTag is passed through unchanged, and the API's string is returned as-is.
    /// </summary>
    string                                                        IIsmObject.ErrorReportingTag(bool longTag) 
    {
            string ism_returnValue;

        ism_returnValue = 
          (string) ((Bentley.Structural.Ism.Api_7_0.IIsmObject) mIIsmPipingRunComponent).ErrorReportingTag(longTag);
        return ism_returnValue;
    }
    /// <summary>
    /// propertyName goes to the API unchanged; the boolean result comes straight from the API.
    /// </summary>
    bool                                                          IIsmObject.CopyShadowProperty(string propertyName) 
    {
            bool ism_returnValue;

        ism_returnValue = 
          (bool) ((Bentley.Structural.Ism.Api_7_0.IIsmObject) mIIsmPipingRunComponent).CopyShadowProperty(propertyName);
        return ism_returnValue;
    }
    /// <summary>
    /// Delegates entirely to the API object and returns its boolean result.
    /// </summary>
    bool                                                          IIsmObject.CopyAllShadowProperties() 
    {
            bool ism_returnValue;

        ism_returnValue = 
          (bool) ((Bentley.Structural.Ism.Api_7_0.IIsmObject) mIIsmPipingRunComponent).CopyAllShadowProperties();
        return ism_returnValue;
    }
    /// <summary>
    /// The command name is passed through unchanged; the API decides support.
    /// </summary>
    bool                                                          IIsmObject.SupportsCommand(string command) 
    {
            bool ism_returnValue;

        ism_returnValue = 
          (bool) ((Bentley.Structural.Ism.Api_7_0.IIsmObject) mIIsmPipingRunComponent).SupportsCommand(command);
        return ism_returnValue;
    }
    /// <summary>
    /// parameters is unwrapped into the API array type and must be non-null. The result is returned
    /// as a raw API object, not wrapped, so callers may receive API types directly.
    /// </summary>
    object                                                        IIsmObject.Command(string command, CalteRio.Object_Array parameters) 
    {
            object ism_returnValue;

        ism_returnValue = 
          (object) ((Bentley.Structural.Ism.Api_7_0.IIsmObject) mIIsmPipingRunComponent).Command(command, parameters.GetInterface());
        return ism_returnValue;
    }
    /// <summary>
    /// The API compares the two unwrapped objects, so two distinct wrappers around the same API
    /// object are judged by their API objects, not by wrapper identity.
    /// </summary>
    bool                                                          IIsmObject.EquivalentTo(IIsmObject otherObject) 
    {
            bool ism_returnValue;

        ism_returnValue = 
          (bool) ((Bentley.Structural.Ism.Api_7_0.IIsmObject) mIIsmPipingRunComponent).EquivalentTo(otherObject.GetInterface());
        return ism_returnValue;
    }
    /// <summary>
    /// otherObject is unwrapped the same way as in EquivalentTo; the API builds the description
    /// string.
    /// </summary>
    string                                                        IIsmObject.DifferencesFrom(IIsmObject otherObject) 
    {
            string ism_returnValue;

        ism_returnValue = 
          (string) ((Bentley.Structural.Ism.Api_7_0.IIsmObject) mIIsmPipingRunComponent).DifferencesFrom(otherObject.GetInterface());
        return ism_returnValue;
    }
    /// <summary>
    /// skipChecks is unwrapped and cast to IEnumerable of string, so its underlying object must
    /// support that cast. The error list is wrapped without a null check.
    /// </summary>
    IList_IIsmStandardsError_                                     IIsmObject.StandardsCheck(CalteRio.IEnumerable_string_ skipChecks) 
    {
            IList_IIsmStandardsError_ ism_returnValue;

        ism_returnValue = 
          (IList_IIsmStandardsError_) 
          new CIList_IIsmStandardsError_(((Bentley.Structural.Ism.Api_7_0.IIsmObject) mIIsmPipingRunComponent).StandardsCheck((System.Collections.Generic.IEnumerable<System.String>) skipChecks.GetInterface()));
        return ism_returnValue;
    }
    /// <summary>
    /// subStructure is unwrapped and must be non-null; membership is recorded on the API object.
    /// </summary>
    void                                                          IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure) 
    {
        ((Bentley.Structural.Ism.Api_7_0.IIsmObject) mIIsmPipingRunComponent).AssignToSubStructure(subStructure.GetInterface());
    }
    /// <summary>
    /// Mirror of AssignToSubStructure, with the same requirement that subStructure is non-null.
    /// </summary>
    void                                                          IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure) 
    {
        ((Bentley.Structural.Ism.Api_7_0.IIsmObject) mIIsmPipingRunComponent).RemoveFromSubStructure(subStructure.GetInterface());
    }
    /// <summary>
    /// The property value is returned raw from the API; no wrapper is applied to object-valued
    /// results here.
    /// </summary>
    object                                                        IIsmPropertyHolder.GetProperty(string propertyName) 
    {
            object ism_returnValue;

        ism_returnValue = 
          (object) ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder) mIIsmPipingRunComponent).GetProperty(propertyName);
        return ism_returnValue;
    }
    /// <summary>
    /// defaultValue is forwarded to the API as given, and whichever value the API chooses is
    /// returned unwrapped.
    /// </summary>
    object                                                        IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue) 
    {
            object ism_returnValue;

        ism_returnValue = 
          (object) ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder) mIIsmPipingRunComponent).GetPropertyOrDefault(propertyName, defaultValue);
        return ism_returnValue;
    }
    /// <summary>
    /// value is passed through unconverted, so wrapper objects are not unwrapped here; it must
    /// already be something the API accepts.
    /// </summary>
    void                                                          IIsmPropertyHolder.SetProperty(string propertyName, object value) 
    {
        ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder) mIIsmPipingRunComponent).SetProperty(propertyName, value);
    }
    /// <summary>
    /// Delegates to the API object; returns its answer for the given name.
    /// </summary>
    bool                                                          IIsmPropertyHolder.IsPropertySupported(string propertyName) 
    {
            bool ism_returnValue;

        ism_returnValue = 
          (bool) ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder) mIIsmPipingRunComponent).IsPropertySupported(propertyName);
        return ism_returnValue;
    }
    /// <summary>
    /// Delegates to the API object; returns its answer for the given name.
    /// </summary>
    bool                                                          IIsmPropertyHolder.IsPropertyDefined(string propertyName) 
    {
            bool ism_returnValue;

        ism_returnValue = 
          (bool) ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder) mIIsmPipingRunComponent).IsPropertyDefined(propertyName);
        return ism_returnValue;
    }
    void                                                          IIsmPropertyHolder.ClearProperty(string propertyName) 
    {
        ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder) mIIsmPipingRunComponent).ClearProperty(propertyName);
    }
    /// <summary>
    /// The API result is stored in a local first, so the API is called once and the same reference
    /// is both null-checked and wrapped. The property getters above call the API twice instead.
    /// </summary>
    IIsmPropertyInfo                                              IIsmPropertyHolder.GetPropertyInfo(string propertyName) 
    {
            IIsmPropertyInfo ism_returnValue;
            Bentley.Structural.Ism.Api_7_0.IIsmPropertyInfo propertyInfo =
              ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder) mIIsmPipingRunComponent).GetPropertyInfo(propertyName);

        if((object)propertyInfo == null)
            return null;

        ism_returnValue = 
          (IIsmPropertyInfo) 
          new ValleDor.CIIsmPropertyInfo(propertyInfo);
        return ism_returnValue;
    }
    /// <summary>
    /// The API string list is wrapped without a null check, producing a new list wrapper on each
    /// call.
    /// </summary>
    CalteRio.IList_string_           IIsmPropertyHolder.SupportedProperties() 
    {
            CalteRio.IList_string_ ism_returnValue;

        ism_returnValue = 
          (CalteRio.IList_string_) 
          new CalteRio.CIList_string_(((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder) mIIsmPipingRunComponent).SupportedProperties());
        return ism_returnValue;
    }
    /// <summary>
    /// Same wrapping as SupportedProperties, applied to the API's defined-property list.
    /// </summary>
    CalteRio.IList_string_           IIsmPropertyHolder.DefinedProperties() 
    {
            CalteRio.IList_string_ ism_returnValue;

        ism_returnValue = 
          (CalteRio.IList_string_) 
          new CalteRio.CIList_string_(((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder) mIIsmPipingRunComponent).DefinedProperties());
        return ism_returnValue;
    }
    /// <summary>
    /// The user value string is exchanged with the API unchanged in both directions.
    /// </summary>
    string                                                        IIsmPropertyHolder.GetUserValueString(string propertyName) 
    {
            string ism_returnValue;

        ism_returnValue = 
          (string) ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder) mIIsmPipingRunComponent).GetUserValueString(propertyName);
        return ism_returnValue;
    }
    /// <summary>
    /// Both strings go to the API unchanged.
    /// </summary>
    void                                                          IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue) 
    {
        ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder) mIIsmPipingRunComponent).SetUserValueString(propertyName, userValue);
    }
    /// <summary>
    /// Custom properties are plain strings read straight from the API by name.
    /// </summary>
    string                                                        IIsmPropertyHolder.GetCustomProperty(string propertyName) 
    {
            string ism_returnValue;

        ism_returnValue = 
          (string) ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder) mIIsmPipingRunComponent).GetCustomProperty(propertyName);
        return ism_returnValue;
    }
    /// <summary>
    /// Both strings go to the API unchanged.
    /// </summary>
    void                                                          IIsmPropertyHolder.SetCustomProperty(string propertyName, string value) 
    {
        ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder) mIIsmPipingRunComponent).SetCustomProperty(propertyName, value);
    }
    void                                                          IIsmPropertyHolder.ClearCustomProperty(string propertyName) 
    {
        ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder) mIIsmPipingRunComponent).ClearCustomProperty(propertyName);
    }
    /// <summary>
    /// Clears every custom property on the API object in one call.
    /// </summary>
    void                                                          IIsmPropertyHolder.ClearAllCustomProperties() 
    {
        ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder) mIIsmPipingRunComponent).ClearAllCustomProperties();
    }
    /// <summary>
    /// The API list is wrapped without a null check, like the other string-list methods.
    /// </summary>
    CalteRio.IList_string_           IIsmPropertyHolder.DefinedCustomProperties() 
    {
            CalteRio.IList_string_ ism_returnValue;

        ism_returnValue = 
          (CalteRio.IList_string_) 
          new CalteRio.CIList_string_(((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder) mIIsmPipingRunComponent).DefinedCustomProperties());
        return ism_returnValue;
    }
    /// <summary>
    /// propertiesToKeep is unwrapped with GetInterface and must be non-null; the API performs the
    /// filtering.
    /// </summary>
    void                                                          IIsmPropertyHolder.ClearCustomPropertiesExcept(CalteRio.IList_string_ propertiesToKeep) 
    {
        ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder) mIIsmPipingRunComponent).ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
    }
/// <summary>
/// Each explicit GetInterface returns the same stored field. This compiles only because the API
/// run-component interface converts implicitly to each base API interface.
/// </summary>
[System.Runtime.InteropServices.ComVisible(false)]
Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent IIsmPipingComponent.GetInterface() { return mIIsmPipingRunComponent; }
[System.Runtime.InteropServices.ComVisible(false)]
Bentley.Structural.Ism.Api_7_0.IIsmPipingMember IIsmPipingMember.GetInterface() { return mIIsmPipingRunComponent; }
[System.Runtime.InteropServices.ComVisible(false)]
Bentley.Structural.Ism.Api_7_0.IIsmMember IIsmMember.GetInterface() { return mIIsmPipingRunComponent; }
[System.Runtime.InteropServices.ComVisible(false)]
Bentley.Structural.Ism.Api_7_0.IIsmObject IIsmObject.GetInterface() { return mIIsmPipingRunComponent; }
[System.Runtime.InteropServices.ComVisible(false)]
Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface() { return mIIsmPipingRunComponent; }
        #pragma warning restore 1591  // Warning CS1591: Missing XML comment for publicly visible type or member
    }

}
