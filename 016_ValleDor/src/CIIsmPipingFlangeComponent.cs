using System;
namespace ValleDor
{
/// <summary>Represents any type of standard pipe flange, any manufacturer, full size or retrofit.</summary>
[System.Runtime.InteropServices.ComVisible(false)]
public class CIIsmPipingFlangeComponent : ValleDor.ITypeCast, ValleDor.IIsmPipingFlangeComponent, ValleDor.IIsmPipingComponent, ValleDor.IIsmPipingMember, ValleDor.IIsmMember, ValleDor.IIsmObject, ValleDor.IIsmPropertyHolder
{
    private Bentley.Structural.Ism.Api_7_0.IIsmPipingFlangeComponent mIIsmPipingFlangeComponent = null;
    private ValleDor.CIIsmPipingFlangeComponent_FlangeType mFlangeType = null;
    private ValleDor.CIIsmPipingFlangeComponent_Weight mWeight = null;
    private ValleDor.CIIsmPipingFlangeComponent_BoltNutWeight mBoltNutWeight = null;
    private ValleDor.CIIsmPipingFlangeComponent_Placement mPlacement = null;
    private ValleDor.CIIsmPipingFlangeComponent_JointType mJointType = null;
    private ValleDor.CIIsmPipingFlangeComponent_JointStressIntensificationFactor mJointStressIntensificationFactor = null;
    private ValleDor.CIIsmPipingFlangeComponent_OffsetJoint mOffsetJoint = null;
    private ValleDor.CIIsmPipingFlangeComponent_OffsetAverage mOffsetAverage = null;
    private ValleDor.CIIsmPipingFlangeComponent_OffsetMaximum mOffsetMaximum = null;
    private ValleDor.CIIsmPipingFlangeComponent_IsRigid mIsRigid = null;
    private ValleDor.CIIsmPipingFlangeComponent_Diameter mDiameter = null;
    private ValleDor.CIIsmPipingFlangeComponent_NominalDiameter mNominalDiameter = null;
    private ValleDor.CIIsmPipingFlangeComponent_WallThickness mWallThickness = null;
    private ValleDor.CIIsmPipingFlangeComponent_LoadResistance mLoadResistance = null;

    /// <exclude/>
    public CIIsmPipingFlangeComponent(Bentley.Structural.Ism.Api_7_0.IIsmPipingFlangeComponent IIsmPipingFlangeComponent)
    {
        // The wrapped object is stored as given, with no null check; every member of this class
        // forwards to it, so a null here only surfaces on first use.
        mIIsmPipingFlangeComponent = IIsmPipingFlangeComponent;
        // Each nullable-value helper is built once from the same wrapped object and handed out by
        // its getter, so repeated reads of FlangeType, Weight and the rest return the same helper
        // instance rather than a snapshot.
        mFlangeType = new ValleDor.CIIsmPipingFlangeComponent_FlangeType(IIsmPipingFlangeComponent);
        mWeight = new ValleDor.CIIsmPipingFlangeComponent_Weight(IIsmPipingFlangeComponent);
        mBoltNutWeight = new ValleDor.CIIsmPipingFlangeComponent_BoltNutWeight(IIsmPipingFlangeComponent);
        mPlacement = new ValleDor.CIIsmPipingFlangeComponent_Placement(IIsmPipingFlangeComponent);
        mJointType = new ValleDor.CIIsmPipingFlangeComponent_JointType(IIsmPipingFlangeComponent);
        mJointStressIntensificationFactor = new ValleDor.CIIsmPipingFlangeComponent_JointStressIntensificationFactor(IIsmPipingFlangeComponent);
        mOffsetJoint = new ValleDor.CIIsmPipingFlangeComponent_OffsetJoint(IIsmPipingFlangeComponent);
        mOffsetAverage = new ValleDor.CIIsmPipingFlangeComponent_OffsetAverage(IIsmPipingFlangeComponent);
        mOffsetMaximum = new ValleDor.CIIsmPipingFlangeComponent_OffsetMaximum(IIsmPipingFlangeComponent);
        mIsRigid = new ValleDor.CIIsmPipingFlangeComponent_IsRigid(IIsmPipingFlangeComponent);
        mDiameter = new ValleDor.CIIsmPipingFlangeComponent_Diameter(IIsmPipingFlangeComponent);
        mNominalDiameter = new ValleDor.CIIsmPipingFlangeComponent_NominalDiameter(IIsmPipingFlangeComponent);
        mWallThickness = new ValleDor.CIIsmPipingFlangeComponent_WallThickness(IIsmPipingFlangeComponent);
        mLoadResistance = new ValleDor.CIIsmPipingFlangeComponent_LoadResistance(IIsmPipingFlangeComponent);
    }

    /// <summary>
    ///  GetInterface exposes the wrapped interface object.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public Bentley.Structural.Ism.Api_7_0.IIsmPipingFlangeComponent GetInterface()
    {
        return mIIsmPipingFlangeComponent;
    }

    /// <summary>Tag name for reporting and identification.</summary>
    public string Tag
    {
        get
        {
            return mIIsmPipingFlangeComponent.Tag;
        }

        set
        {
            mIIsmPipingFlangeComponent.Tag = value;
        }
    }

    /// <summary>Location of component referenced from the start of the PipingLine.
    /// World Position measured in World units mapped to ISM units.</summary>
    ValleDor.IIsmPoint3D ValleDor.IIsmPipingFlangeComponent.Location
    {
        get
        {
            // The underlying Location is read twice, once for the null test and once for wrapping;
            // if another caller changes it between the two reads, the wrapper is built from the
            // second value.
            if (mIIsmPipingFlangeComponent.Location == null)
            {
                return null;
            }

            // A new point wrapper is created on every read, so two reads of Location are never the
            // same wrapper instance even when they refer to the same underlying point; compare
            // values, not references.
            return new ValleDor.CIIsmPoint3D(mIIsmPipingFlangeComponent.Location);
        }

        set
        {
            // Assigning null dereferences value before reaching the model, so there is no way to
            // clear Location through this setter; the same holds for every setter below that calls
            // GetInterface on its argument.
            mIIsmPipingFlangeComponent.Location = value.GetInterface();
        }
    }

    /// <summary>The flange type, RaisedFace, RingJoint, FemaleMale etc.</summary>
    public ValleDor.INullableIsmPipingFlangeType FlangeType
    {
        get
        {
            return mFlangeType;
        }
    }

    /// <summary>Pressure rating of the flange.</summary>
    public string PressureRating
    {
        get
        {
            return mIIsmPipingFlangeComponent.PressureRating;
        }

        set
        {
            mIIsmPipingFlangeComponent.PressureRating = value;
        }
    }

    /// <summary>Weight of the component.</summary>
    public CalteRio.INullableDouble Weight
    {
        get
        {
            return mWeight;
        }
    }

    /// <summary>Weight of the bolts and nuts: pipe flange only.</summary>
    public CalteRio.INullableDouble BoltNutWeight
    {
        get
        {
            return mBoltNutWeight;
        }
    }

    /// <summary>Pipe flange series. The rating class of the flange.</summary>
    public string Series
    {
        get
        {
            return mIIsmPipingFlangeComponent.Series;
        }

        set
        {
            mIIsmPipingFlangeComponent.Series = value;
        }
    }

    /// <summary>The direction vector perpendicular to the face.</summary>
    ValleDor.IIsmPoint3D ValleDor.IIsmPipingFlangeComponent.Direction
    {
        get
        {
            if (mIIsmPipingFlangeComponent.Direction == null)
            {
                return null;
            }

            return new ValleDor.CIIsmPoint3D(mIIsmPipingFlangeComponent.Direction);
        }

        set
        {
            mIIsmPipingFlangeComponent.Direction = value.GetInterface();
        }
    }

    /// <summary>Flange location relative to its pipe - Butt - Slip-On - Screwed or Male Filled for example.</summary>
    public ValleDor.INullableIsmPipingFlangePlacement Placement
    {
        get
        {
            return mPlacement;
        }
    }

    /// <summary>The flange joint type for the stress intensification factor.</summary>
    public ValleDor.INullableIsmPipingJointType JointType
    {
        get
        {
            return mJointType;
        }
    }

    /// <summary>Optional input of stress-intensification factor for this joint type.</summary>
    public CalteRio.INullableDouble JointStressIntensificationFactor
    {
        get
        {
            return mJointStressIntensificationFactor;
        }
    }

    /// <summary>Upstream mismatch at joint.</summary>
    public CalteRio.INullableDouble OffsetJoint
    {
        get
        {
            return mOffsetJoint;
        }
    }

    /// <summary>Eccentricity with inner tolerance for calculation.</summary>
    public CalteRio.INullableDouble OffsetAverage
    {
        get
        {
            return mOffsetAverage;
        }
    }

    /// <summary>Outer eccentricity.</summary>
    public CalteRio.INullableDouble OffsetMaximum
    {
        get
        {
            return mOffsetMaximum;
        }
    }

    /// <summary>Indicates the flange component as rigid (no properties).</summary>
    public CalteRio.INullableBool IsRigid
    {
        get
        {
            return mIsRigid;
        }
    }

    /// <summary>Location of component referenced from the start of the PipingLine.
    /// World Position measured in World units mapped to ISM units.</summary>
    ValleDor.IIsmGeometric3D ValleDor.IIsmPipingComponent.Location
    {
        get
        {
            if (mIIsmPipingFlangeComponent.Location == null)
            {
                return null;
            }

            // The piping-component view reads Location through the base interface cast so the
            // wrapper receives the general geometric type, while the null test above uses the
            // flange-typed member; both read the same underlying property.
            return new ValleDor.CIIsmGeometric3D(((Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent)mIIsmPipingFlangeComponent).Location);
        }

        set
        {
            // The assigned geometric value is cast to a point before storing, so only a value
            // whose wrapped interface is a point can be assigned through this view; any other
            // geometric kind throws an invalid cast here and the model is left unchanged.
            mIIsmPipingFlangeComponent.Location = (Bentley.Structural.Ism.Api_7_0.IIsmPoint3D)value.GetInterface();
        }
    }

    /// <summary>Actual diameter of component.</summary>
    public CalteRio.INullableDouble Diameter
    {
        get
        {
            return mDiameter;
        }
    }

    /// <summary>Nominal diameter of component.</summary>
    public CalteRio.INullableDouble NominalDiameter
    {
        get
        {
            return mNominalDiameter;
        }
    }

    /// <summary>Actual thickness of wall of pipe.</summary>
    public CalteRio.INullableDouble WallThickness
    {
        get
        {
            return mWallThickness;
        }
    }

    /// <summary>The list of delimiting nodes in order.</summary>
    ValleDor.IList_IIsmNode_ ValleDor.IIsmPipingComponent.NodesInOrder
    {
        get
        {
            // A null list from the model is passed on as null rather than as an empty list, so
            // callers must test for null before iterating; the same convention applies to Nodes,
            // NodeConnectedMembers, Loads and AssignedToSubStructures.
            if (mIIsmPipingFlangeComponent.NodesInOrder != null)
                return new ValleDor.CIList_IIsmNode_(mIIsmPipingFlangeComponent.NodesInOrder);
            else
                return null;
        }
    }

    /// <summary>Orientation vector expressed in World units mapped to ISM units.</summary>
    ValleDor.IIsmPoint3D ValleDor.IIsmPipingComponent.Orientation
    {
        get
        {
            if (mIIsmPipingFlangeComponent.Orientation == null)
            {
                return null;
            }

            return new ValleDor.CIIsmPoint3D(mIIsmPipingFlangeComponent.Orientation);
        }

        set
        {
            mIIsmPipingFlangeComponent.Orientation = value.GetInterface();
        }
    }

    /// <summary>Object linking PipingMember to its PipingLine.
    /// Assign to link PipingLine to PipingMember.</summary>
    ValleDor.IIsmPipingLine ValleDor.IIsmPipingMember.PipingLine
    {
        get
        {
            if (mIIsmPipingFlangeComponent.PipingLine == null)
            {
                return null;
            }

            return new ValleDor.CIIsmPipingLine(mIIsmPipingFlangeComponent.PipingLine);
        }

        set
        {
            mIIsmPipingFlangeComponent.PipingLine = value.GetInterface();
        }
    }

    /// <summary>PipingMember material.
    /// Assign to link PipingMemberMaterial to PipingMember.</summary>
    ValleDor.IIsmPipingMemberMaterial ValleDor.IIsmPipingMember.Material
    {
        get
        {
            if (mIIsmPipingFlangeComponent.Material == null)
            {
                return null;
            }

            return new ValleDor.CIIsmPipingMemberMaterial(mIIsmPipingFlangeComponent.Material);
        }

        set
        {
            mIIsmPipingFlangeComponent.Material = value.GetInterface();
        }
    }

    /// <summary>Returns the IIsmNodes attached to the Member.</summary>
    ValleDor.IList_IIsmNode_ ValleDor.IIsmMember.Nodes
    {
        get
        {
            if (mIIsmPipingFlangeComponent.Nodes != null)
                return new ValleDor.CIList_IIsmNode_(mIIsmPipingFlangeComponent.Nodes);
            else
                return null;
        }
    }

    /// <summary>Tests whether the Member is connected to the supplied Member at this Member's ends.
    /// Returns true if the supplied Member directly shares a node with the Member; otherwise false.</summary>
    bool ValleDor.IIsmMember.IsNodeConnectedTo(ValleDor.IIsmMember member)
    {
        // The other member is unwrapped before forwarding; a null argument throws here rather than
        // returning false. TouchesStory and TouchesOrOnStory below behave the same for a null
        // story.
        return mIIsmPipingFlangeComponent.IsNodeConnectedTo(member.GetInterface());
    }

    /// <summary>Returns the IIsmMembers node-connected to this Member.</summary>
    ValleDor.IList_IIsmMember_ ValleDor.IIsmMember.NodeConnectedMembers
    {
        get
        {
            if (mIIsmPipingFlangeComponent.NodeConnectedMembers != null)
                return new ValleDor.CIList_IIsmMember_(mIIsmPipingFlangeComponent.NodeConnectedMembers);
            else
                return null;
        }
    }

    /// <summary>The collection of IIsmMemberLoads assigned to the Member.</summary>
    ValleDor.IList_IIsmMemberLoad_ ValleDor.IIsmMember.Loads
    {
        get
        {
            if (mIIsmPipingFlangeComponent.Loads != null)
                return new ValleDor.CIList_IIsmMemberLoad_(mIIsmPipingFlangeComponent.Loads);
            else
                return null;
        }
    }

    /// <summary>Load resistance of the Member.</summary>
    public ValleDor.INullableIsmLoadResistance LoadResistance
    {
        get
        {
            return mLoadResistance;
        }
    }

    /// <summary>True if the supplied story matches or is between the lower and upper nodes; otherwise false.
    /// Returns false if IStory.Elevation is not set.</summary>
    bool ValleDor.IIsmMember.TouchesStory(ValleDor.IIsmStory story)
    {
        return mIIsmPipingFlangeComponent.TouchesStory(story.GetInterface());
    }

    /// <summary>True if the supplied story matches the story assignment or is between, above or below the
    /// lower and upper nodes, inclusively; otherwise false.
    /// Returns false if no story has been assigned or if IStory.Elevation is not set.</summary>
    bool ValleDor.IIsmMember.TouchesOrOnStory(ValleDor.IIsmStory story)
    {
        return mIIsmPipingFlangeComponent.TouchesOrOnStory(story.GetInterface());
    }

    /// <summary>Returns the stories (not end data) touched by the Member's nodes arranged from lowest to highest.
    /// Duplicate stories will be removed from the list.</summary>
    ValleDor.IList_IIsmStory_ ValleDor.IIsmMember.StoriesTouched()
    {
        // Unlike the node and load lists, the story lists are wrapped without a null test, so a
        // null result from the model is handed straight to the list wrapper.
        return new ValleDor.CIList_IIsmStory_(mIIsmPipingFlangeComponent.StoriesTouched());
    }

    /// <summary>Returns the stories (not end data) touched or exactly on relative to the Member's nodes
    /// arranged from lowest to highest. Duplicate stories will be removed from the list.</summary>
    ValleDor.IList_IIsmStory_ ValleDor.IIsmMember.StoriesTouchedOrOn()
    {
        return new ValleDor.CIList_IIsmStory_(mIIsmPipingFlangeComponent.StoriesTouchedOrOn());
    }

    /// <summary>Story the Member is assigned to, through its IsmModel.Stories.
    /// Assign to link IIsmStory and IIsmMember.</summary>
    ValleDor.IIsmStory ValleDor.IIsmMember.Story
    {
        get
        {
            if (mIIsmPipingFlangeComponent.Story == null)
            {
                return null;
            }

            return new ValleDor.CIIsmStory(mIIsmPipingFlangeComponent.Story);
        }

        set
        {
            mIIsmPipingFlangeComponent.Story = value.GetInterface();
        }
    }

    /// <summary>Model-wide unique identifer for object. Includes type information.
    /// Read Only.</summary>
    public string Id
    {
        get
        {
            return mIIsmPipingFlangeComponent.Id;
        }
    }

    /// <summary>Type-specific unique identifier - usually enumerated.
    /// Read Only.</summary>
    public string ShortId
    {
        get
        {
            return mIIsmPipingFlangeComponent.ShortId;
        }
    }

    /// <summary>Tests whether the object is internally valid and active - object not deleted, for example.</summary>
    public bool IsValid
    {
        get
        {
            return mIIsmPipingFlangeComponent.IsValid;
        }
    }

    /// <summary>IsmModel to which this object belongs.
    /// Read Only.</summary>
    ValleDor.IIsmModel ValleDor.IIsmObject.Model
    {
        get
        {
            if (mIIsmPipingFlangeComponent.Model == null)
            {
                return null;
            }

            return new ValleDor.CIIsmModel(mIIsmPipingFlangeComponent.Model);
        }
    }

    /// <summary>Type designation for the Api object.
    /// Read Only.</summary>
    Bentley.Structural.Ism.Api_7_0.IsmObjectType ValleDor.IIsmObject.IsmType
    {
        get
        {
            // The model's type code is cast directly to this library's enumeration, which relies
            // on the two enumerations sharing the same numeric values; a code with no matching
            // member still casts and yields an unnamed value.
            return (Bentley.Structural.Ism.Api_7_0.IsmObjectType)mIIsmPipingFlangeComponent.IsmType;
        }
    }

    /// <summary>User-assigned name for object.</summary>
    public string Name
    {
        get
        {
            return mIIsmPipingFlangeComponent.Name;
        }

        set
        {
            mIIsmPipingFlangeComponent.Name = value;
        }
    }

    /// <summary>Is this IIsmObject a SubObject? SubObjects are always owned by another IIsmObject.
    /// Read Only.</summary>
    public bool IsSubObject
    {
        get
        {
            return mIIsmPipingFlangeComponent.IsSubObject;
        }
    }

    /// <summary>Shadow of the object in case this is a share object.
    /// Read Only.</summary>
    ValleDor.IIsmObject ValleDor.IIsmObject.ShadowObject
    {
        get
        {
            if (mIIsmPipingFlangeComponent.ShadowObject == null)
            {
                return null;
            }

            return new ValleDor.CIIsmObject(mIIsmPipingFlangeComponent.ShadowObject);
        }
    }

    /// <summary>The IIsmSubStructures this object is associated with.</summary>
    ValleDor.IList_IIsmSubStructure_ ValleDor.IIsmObject.AssignedToSubStructures
    {
        get
        {
            if (mIIsmPipingFlangeComponent.AssignedToSubStructures != null)
                return new ValleDor.CIList_IIsmSubStructure_(mIIsmPipingFlangeComponent.AssignedToSubStructures);
            else
                return null;
        }
    }

    /// <summary>Removes the object and its SubObjects from the IsmModel.
    /// Once removed they can no longer be used or interrogated in any way.</summary>
    void ValleDor.IIsmObject.RemoveFromModel()
    {
        // After removal the wrapper still holds its reference and helpers; later calls go to a
        // removed object, so check IsValid before further use.
        mIIsmPipingFlangeComponent.RemoveFromModel();
    }

    /// <summary>Constructs a full tag for error reporting with location context.</summary>
    string ValleDor.IIsmObject.ErrorReportingTag(bool longTag)
    {
        return mIIsmPipingFlangeComponent.ErrorReportingTag(longTag);
    }

    /// <summary>Copies the shadow's property value to this object's property.
    /// Returns: True if successful, false if failed</summary>
    /// <param name="propertyName"> Name of the property to copy</param>
    bool ValleDor.IIsmObject.CopyShadowProperty(string propertyName)
    {
        return mIIsmPipingFlangeComponent.CopyShadowProperty(propertyName);
    }

    /// <summary>Copies all compatible properties from the shadow object to this object.
    /// Returns: True if successful, false if failed</summary>
    bool ValleDor.IIsmObject.CopyAllShadowProperties()
    {
        return mIIsmPipingFlangeComponent.CopyAllShadowProperties();
    }

    /// <summary>Tests whether the command is supported by checking the class implemetations for special commands.
    /// Not all IIsmObjects support commands.
    /// Returns true if command is a supported special command; otherwise false.</summary>
    bool ValleDor.IIsmObject.SupportsCommand(string command)
    {
        return mIIsmPipingFlangeComponent.SupportsCommand(command);
    }

    /// <summary>Executes a special command specific for the IIsmObject, like standards checking.
    /// Not all IIsmObjects support commands.</summary>
    object ValleDor.IIsmObject.Command(string command, CalteRio.Object_Array parameters)
    {
        // Passing null for parameters throws before the command reaches the model, so callers with
        // no arguments must supply an empty array wrapper.
        return mIIsmPipingFlangeComponent.Command(command, parameters.GetInterface());
    }

    /// <summary>Tests whether the properties of the overriding object are the same as those of the supplied object.
    /// Returns true if the supplied object and this object's properties are equal; otherwise false.</summary>
    bool ValleDor.IIsmObject.EquivalentTo(ValleDor.IIsmObject otherObject)
    {
        return mIIsmPipingFlangeComponent.EquivalentTo(otherObject.GetInterface());
    }

    /// <summary>Generates a string listing the differences between the base
    /// IIsmObject and the supplied one.
    /// Returns a string with the differences between the two IIsmObjects.</summary>
    string ValleDor.IIsmObject.DifferencesFrom(ValleDor.IIsmObject otherObject)
    {
        return mIIsmPipingFlangeComponent.DifferencesFrom(otherObject.GetInterface());
    }

    /// <summary>Perform general standards checking.</summary>
    /// <param name="skipChecks"> Names of the checks/errors to skip</param>
    /// <returns> A collection of standards errors found</returns>
    ValleDor.IList_IIsmStandardsError_ ValleDor.IIsmObject.StandardsCheck(CalteRio.IEnumerable_string_ skipChecks)
    {
        // The skip list is cast to a generic string sequence after unwrapping; a null skipChecks
        // throws here, and the returned error list is wrapped without a null test.
        return new ValleDor.CIList_IIsmStandardsError_(mIIsmPipingFlangeComponent.StandardsCheck((System.Collections.Generic.IEnumerable<string>)skipChecks.GetInterface()));
    }

    /// <summary>Assigns the object to a substructure.</summary>
    /// <param name="subStructure"> The substructure to assign to</param>
    void ValleDor.IIsmObject.AssignToSubStructure(ValleDor.IIsmSubStructure subStructure)
    {
        mIIsmPipingFlangeComponent.AssignToSubStructure(subStructure.GetInterface());
    }

    /// <summary>Removes the object from a substructure.</summary>
    /// <param name="subStructure"> The substructure to remove from</param>
    void ValleDor.IIsmObject.RemoveFromSubStructure(ValleDor.IIsmSubStructure subStructure)
    {
        mIIsmPipingFlangeComponent.RemoveFromSubStructure(subStructure.GetInterface());
    }

    /// <summary>Gets the value of the specified ISM standard property.
    /// Returns: The property value or null if not defined</summary>
    /// <param name="propertyName"> Name of the ISM property</param>
    object ValleDor.IIsmPropertyHolder.GetProperty(string propertyName)
    {
        return mIIsmPipingFlangeComponent.GetProperty(propertyName);
    }

    /// <summary>Gets the value of the specified ISM standard property, evaluating it first if it is a formula.
    /// Returns: The property value - or the default value if the property not defined</summary>
    /// <param name="propertyName"> Name of the ISM property</param>
    /// <param name="defaultValue"> Default value to return</param>
    object ValleDor.IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
    {
        return mIIsmPipingFlangeComponent.GetPropertyOrDefault(propertyName, defaultValue);
    }

    /// <summary>Sets the value of the specified ISM standard property.
    /// Must be of correct type - no validation - throws exception if incorrect.</summary>
    /// <param name="propertyName"> Name of the ISM property</param>
    /// <param name="value"> Property value</param>
    void ValleDor.IIsmPropertyHolder.SetProperty(string propertyName, object value)
    {
        mIIsmPipingFlangeComponent.SetProperty(propertyName, value);
    }

    /// <summary>Tests whether IsmType is valid and supports the specific ISM property.</summary>
    /// <param name="propertyName"> Name of the ISM property</param>
    bool ValleDor.IIsmPropertyHolder.IsPropertySupported(string propertyName)
    {
        return mIIsmPipingFlangeComponent.IsPropertySupported(propertyName);
    }

    /// <summary>Tests whether the ISM property is defined using a physical value.
    /// Returns true if the ISM property is defined; otherwise false.</summary>
    /// <param name="propertyName"> Name of the ISM property</param>
    bool ValleDor.IIsmPropertyHolder.IsPropertyDefined(string propertyName)
    {
        return mIIsmPipingFlangeComponent.IsPropertyDefined(propertyName);
    }

    /// <summary>Removes the current value of the ISM property or nested properties properly
    /// so they are not passed to the next generation of ISM.</summary>
    /// <param name="propertyName"> Name of the ISM property</param>
    void ValleDor.IIsmPropertyHolder.ClearProperty(string propertyName)
    {
        mIIsmPipingFlangeComponent.ClearProperty(propertyName);
    }

    /// <summary>Returns information about the specified ISM property.</summary>
    /// <param name="propertyName"> Name of the ISM property</param>
    ValleDor.IIsmPropertyInfo ValleDor.IIsmPropertyHolder.GetPropertyInfo(string propertyName)
    {
        Bentley.Structural.Ism.Api_7_0.IIsmPropertyInfo propertyInfo = mIIsmPipingFlangeComponent.GetPropertyInfo(propertyName);
        // A null property info is mapped to null instead of being wrapped, so an unknown property
        // name yields null rather than a wrapper around nothing.
        if (null == propertyInfo)
            return null;
        else
            return new ValleDor.CIIsmPropertyInfo(propertyInfo);
    }

    /// <summary>Returns a collection of supported ISM standard property names.
    /// Returns an empty collection for unknown IsmTypes or non-ISM objects,
    /// e.g. PropertyHolder.SupportedProperties() on a IIsmModel returns an empty collection.</summary>
    CalteRio.IList_string_ ValleDor.IIsmPropertyHolder.SupportedProperties()
    {
        return new CalteRio.CIList_string_(mIIsmPipingFlangeComponent.SupportedProperties());
    }

    /// <summary>Returns a collection of only the defined ISM properties from the available supported properties.
    /// Undefined properties (with no physical value) are excluded.</summary>
    CalteRio.IList_string_ ValleDor.IIsmPropertyHolder.DefinedProperties()
    {
        return new CalteRio.CIList_string_(mIIsmPipingFlangeComponent.DefinedProperties());
    }

    /// <summary>Returns the current user assigned string for the ISM property, after substituting variables.
    /// Returns "" if no user value is assigned for the property.</summary>
    /// <param name="propertyName"> Name of the ISM property</param>
    string ValleDor.IIsmPropertyHolder.GetUserValueString(string propertyName)
    {
        return mIIsmPipingFlangeComponent.GetUserValueString(propertyName);
    }

    /// <summary>Sets the current user-assigned string without substitution.
    /// If null or empty string passed, then user value is cleared.
    /// Throws exception on invalid assignments.</summary>
    /// <param name="propertyName"> Name of the ISM property</param>
    /// <param name="userValue"> User assigned string</param>
    void ValleDor.IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
    {
        mIIsmPipingFlangeComponent.SetUserValueString(propertyName, userValue);
    }

    /// <summary>Gets the custom property (anything not defined by ISM).</summary>
    /// <param name="propertyName"> Name of the custom property</param>
    string ValleDor.IIsmPropertyHolder.GetCustomProperty(string propertyName)
    {
        return mIIsmPipingFlangeComponent.GetCustomProperty(propertyName);
    }

    /// <summary>Sets the custom property (anything not defined by ISM).</summary>
    /// <param name="propertyName"> Name of the custom property</param>
    /// <param name="value"> Property value as string</param>
    void ValleDor.IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
    {
        mIIsmPipingFlangeComponent.SetCustomProperty(propertyName, value);
    }

    /// <summary>Clears the custom property (anything not defined by ISM).</summary>
    /// <param name="propertyName"> Name of the custom property</param>
    void ValleDor.IIsmPropertyHolder.ClearCustomProperty(string propertyName)
    {
        mIIsmPipingFlangeComponent.ClearCustomProperty(propertyName);
    }

    /// <summary>Clears all custom properties (anything not defined by ISM).</summary>
    void ValleDor.IIsmPropertyHolder.ClearAllCustomProperties()
    {
        mIIsmPipingFlangeComponent.ClearAllCustomProperties();
    }

    /// <summary>Returns a list of currently defined custom properties.</summary>
    CalteRio.IList_string_ ValleDor.IIsmPropertyHolder.DefinedCustomProperties()
    {
        return new CalteRio.CIList_string_(mIIsmPipingFlangeComponent.DefinedCustomProperties());
    }

    /// <summary>Clears all custom properties except those passed.</summary>
    /// <param name="propertiesToKeep"> List of custom properties to keep</param>
    void ValleDor.IIsmPropertyHolder.ClearCustomPropertiesExcept(CalteRio.IList_string_ propertiesToKeep)
    {
        mIIsmPipingFlangeComponent.ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
    }

    /// <summary>GetInterface exposes the wrapped interface object.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent ValleDor.IIsmPipingComponent.GetInterface()
    {
        return mIIsmPipingFlangeComponent;
    }

    /// <summary>GetInterface exposes the wrapped interface object.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    Bentley.Structural.Ism.Api_7_0.IIsmPipingMember ValleDor.IIsmPipingMember.GetInterface()
    {
        return mIIsmPipingFlangeComponent;
    }

    /// <summary>GetInterface exposes the wrapped interface object.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    Bentley.Structural.Ism.Api_7_0.IIsmMember ValleDor.IIsmMember.GetInterface()
    {
        return mIIsmPipingFlangeComponent;
    }

    /// <summary>GetInterface exposes the wrapped interface object.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    Bentley.Structural.Ism.Api_7_0.IIsmObject ValleDor.IIsmObject.GetInterface()
    {
        return mIIsmPipingFlangeComponent;
    }

    /// <summary>GetInterface exposes the wrapped interface object.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder ValleDor.IIsmPropertyHolder.GetInterface()
    {
        return mIIsmPipingFlangeComponent;
    }

    /// <summary>GetOriginalObject returns the wrapped object.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public object GetOriginalObject()
    {
        // Returns the same wrapped object as every GetInterface overload, typed as object for
        // callers that do not reference the model assembly's interfaces.
        return mIIsmPipingFlangeComponent;
    }
}

}
