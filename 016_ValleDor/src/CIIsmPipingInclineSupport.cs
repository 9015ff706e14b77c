/*
 * Adapts an incline piping support from the Bentley ISM API 7.0 to the ValleDor interfaces by
 * holding one underlying API object and forwarding each property and method to it. The constructor
 * stores that object and builds the nullable-value helper objects once, and their property getters
 * hand back those same helper instances on every read. Object-valued results such as points,
 * piping lines, materials, stories, models and lists are wrapped in new ValleDor wrapper objects
 * on each read, with a null result passed through as null. Arguments going the other way are
 * unwrapped through their GetInterface methods, while strings, booleans, enum values and property
 * values pass through unchanged.
 */
using System.Collections.Generic;
using Bentley.Structural.Ism.Api_7_0;

namespace ValleDor
{
    /// <summary>
    /// The attribute keeps this class out of COM type export.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CIIsmPipingInclineSupport : ITypeCast, IIsmPipingInclineSupport, IIsmPipingSupport, IIsmPipingMember, IIsmMember, IIsmObject, IIsmPropertyHolder
    {
        /// <summary>
        /// The single underlying API object that every member below reads, writes or calls; the
        /// constructor sets it, and nothing else in the class reassigns it.
        /// </summary>
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingInclineSupport mIIsmPipingInclineSupport;
        /// <summary>
        /// Stores the API object and creates the nine nullable helper objects, each handed the same
        /// API object rather than this wrapper. Nothing here checks the argument for null.
        /// </summary>
        public CIIsmPipingInclineSupport(Bentley.Structural.Ism.Api_7_0.IIsmPipingInclineSupport IIsmPipingInclineSupport)
        {
            mIIsmPipingInclineSupport = IIsmPipingInclineSupport;
            // Built once here, so each nullable property returns the same helper object on every
            // read instead of a new one per access.
            mStiffness = new CIIsmPipingInclineSupport_Stiffness(IIsmPipingInclineSupport);
            mGapForward = new CIIsmPipingInclineSupport_GapForward(IIsmPipingInclineSupport);
            mGapBackward = new CIIsmPipingInclineSupport_GapBackward(IIsmPipingInclineSupport);
            mGapType = new CIIsmPipingInclineSupport_GapType(IIsmPipingInclineSupport);
            mFrictionCoefficient = new CIIsmPipingInclineSupport_FrictionCoefficient(IIsmPipingInclineSupport);
            mComponentWeight = new CIIsmPipingInclineSupport_ComponentWeight(IIsmPipingInclineSupport);
            mIsConnectedToGround = new CIIsmPipingInclineSupport_IsConnectedToGround(IIsmPipingInclineSupport);
            mPipeDiameter = new CIIsmPipingInclineSupport_PipeDiameter(IIsmPipingInclineSupport);
            mLoadResistance = new CIIsmPipingInclineSupport_LoadResistance(IIsmPipingInclineSupport);
        }

        /// <summary>
        /// Typed as CalteRio.INullableDouble, so callers see only the interface while the concrete
        /// helper type stays private to this class.
        /// </summary>
        public CalteRio.INullableDouble Stiffness
        {
            get { return mStiffness; }
        }
        private CIIsmPipingInclineSupport_Stiffness mStiffness;

        public CalteRio.INullableDouble GapForward
        {
            get { return mGapForward; }
        }
        private CIIsmPipingInclineSupport_GapForward mGapForward;

        public CalteRio.INullableDouble GapBackward
        {
            get { return mGapBackward; }
        }
        private CIIsmPipingInclineSupport_GapBackward mGapBackward;

        /// <summary>
        /// Exposed through its own nullable gap-type interface rather than a CalteRio one, but
        /// created and cached in the constructor like the numeric helpers.
        /// </summary>
        public INullableIsmPipingSupportGapType GapType
        {
            get { return mGapType; }
        }
        private CIIsmPipingInclineSupport_GapType mGapType;

        public CalteRio.INullableDouble FrictionCoefficient
        {
            get { return mFrictionCoefficient; }
        }
        private CIIsmPipingInclineSupport_FrictionCoefficient mFrictionCoefficient;

        /// <summary>
        /// Explicit implementation, reachable only through an IIsmPipingInclineSupport reference.
        /// The getter reads the API Direction twice, once for the null test and once to wrap it,
        /// and builds a new CIIsmPoint3D each time, so two reads never return the same wrapper
        /// reference.
        /// </summary>
        IIsmPoint3D IIsmPipingInclineSupport.Direction
        {
            get
            {
                if (mIIsmPipingInclineSupport.Direction == null)
                    return null;

                return new CIIsmPoint3D(mIIsmPipingInclineSupport.Direction);
            }
            set
            {
                // The given point is unwrapped with GetInterface before it reaches the API, so the
                // caller must pass a non-null point wrapper; there is no null branch here as there
                // is in the getter.
                mIIsmPipingInclineSupport.Direction = value.GetInterface();
            }
        }

        /// <summary>
        /// Public, and read and written through an IIsmPipingSupport cast of the API object, which
        /// selects that interface's Tag member on the underlying object.
        /// </summary>
        public string Tag
        {
            get
            {
                return ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)mIIsmPipingInclineSupport).Tag;
            }
            set
            {
                ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)mIIsmPipingInclineSupport).Tag = value;
            }
        }

        public string AttachmentId
        {
            get
            {
                return ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)mIIsmPipingInclineSupport).AttachmentId;
            }
            set
            {
                ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)mIIsmPipingInclineSupport).AttachmentId = value;
            }
        }

        /// <summary>
        /// Cached from the constructor like the other nullable members; IsConnectedToGround below
        /// follows the same pattern with a bool helper.
        /// </summary>
        public CalteRio.INullableDouble ComponentWeight
        {
            get { return mComponentWeight; }
        }
        private CIIsmPipingInclineSupport_ComponentWeight mComponentWeight;

        public CalteRio.INullableBool IsConnectedToGround
        {
            get { return mIsConnectedToGround; }
        }
        private CIIsmPipingInclineSupport_IsConnectedToGround mIsConnectedToGround;

        /// <summary>
        /// Same null pass-through and fresh-wrapper pattern as Direction, applied to the support's
        /// start point through IIsmPipingSupport; EndPoint below mirrors it, and both setters
        /// unwrap the given point with GetInterface.
        /// </summary>
        IIsmPoint3D IIsmPipingSupport.StartPoint
        {
            get
            {
                if (((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)mIIsmPipingInclineSupport).StartPoint == null)
                    return null;

                return new CIIsmPoint3D(((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)mIIsmPipingInclineSupport).StartPoint);
            }
            set
            {
                ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)mIIsmPipingInclineSupport).StartPoint = value.GetInterface();
            }
        }

        IIsmPoint3D IIsmPipingSupport.EndPoint
        {
            get
            {
                if (((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)mIIsmPipingInclineSupport).EndPoint == null)
                    return null;

                return new CIIsmPoint3D(((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)mIIsmPipingInclineSupport).EndPoint);
            }
            set
            {
                ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)mIIsmPipingInclineSupport).EndPoint = value.GetInterface();
            }
        }

        /// <summary>
        /// Read-only; a non-null API list is wrapped in a new CIList_IIsmNode_ on each access, and
        /// a null list yields null rather than an empty list.
        /// </summary>
        IList_IIsmNode_ IIsmPipingSupport.NodesInOrder
        {
            get
            {
                if (((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)mIIsmPipingInclineSupport).NodesInOrder != null)
                    return new CIList_IIsmNode_(((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)mIIsmPipingInclineSupport).NodesInOrder);
                return null;
            }
        }

        public CalteRio.INullableDouble PipeDiameter
        {
            get { return mPipeDiameter; }
        }
        private CIIsmPipingInclineSupport_PipeDiameter mPipeDiameter;

        /// <summary>
        /// The three axis properties have getters only; to change the R and S axes, callers use
        /// SetRAxisSAxis further down, which passes both together.
        /// </summary>
        IIsmPoint3D IIsmPipingSupport.RAxis
        {
            get
            {
                if (((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)mIIsmPipingInclineSupport).RAxis == null)
                    return null;

                return new CIIsmPoint3D(((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)mIIsmPipingInclineSupport).RAxis);
            }
        }

        IIsmPoint3D IIsmPipingSupport.SAxis
        {
            get
            {
                if (((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)mIIsmPipingInclineSupport).SAxis == null)
                    return null;

                return new CIIsmPoint3D(((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)mIIsmPipingInclineSupport).SAxis);
            }
        }

        IIsmPoint3D IIsmPipingSupport.TAxis
        {
            get
            {
                if (((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)mIIsmPipingInclineSupport).TAxis == null)
                    return null;

                return new CIIsmPoint3D(((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)mIIsmPipingInclineSupport).TAxis);
            }
        }

        /// <summary>
        /// The cast to IIsmPipingMember picks that interface's member on the API object. The getter
        /// wraps a non-null line in a new CIIsmPipingLine, and the setter unwraps the given line
        /// with GetInterface.
        /// </summary>
        IIsmPipingLine IIsmPipingMember.PipingLine
        {
            get
            {
                if (((Bentley.Structural.Ism.Api_7_0.IIsmPipingMember)mIIsmPipingInclineSupport).PipingLine == null)
                    return null;

                return new CIIsmPipingLine(((Bentley.Structural.Ism.Api_7_0.IIsmPipingMember)mIIsmPipingInclineSupport).PipingLine);
            }
            set
            {
                ((Bentley.Structural.Ism.Api_7_0.IIsmPipingMember)mIIsmPipingInclineSupport).PipingLine = value.GetInterface();
            }
        }

        /// <summary>
        /// Same get and set pattern as PipingLine, wrapping the material in a new
        /// CIIsmPipingMemberMaterial on each read.
        /// </summary>
        IIsmPipingMemberMaterial IIsmPipingMember.Material
        {
            get
            {
                if (((Bentley.Structural.Ism.Api_7_0.IIsmPipingMember)mIIsmPipingInclineSupport).Material == null)
                    return null;

                return new CIIsmPipingMemberMaterial(((Bentley.Structural.Ism.Api_7_0.IIsmPipingMember)mIIsmPipingInclineSupport).Material);
            }
            set
            {
                ((Bentley.Structural.Ism.Api_7_0.IIsmPipingMember)mIIsmPipingInclineSupport).Material = value.GetInterface();
            }
        }

        /// <summary>
        /// Reached through IIsmMember, whereas NodesInOrder reads its list through
        /// IIsmPipingSupport; both wrap into a new CIList_IIsmNode_ and turn a null list into null.
        /// </summary>
        IList_IIsmNode_ IIsmMember.Nodes
        {
            get
            {
                if (((Bentley.Structural.Ism.Api_7_0.IIsmMember)mIIsmPipingInclineSupport).Nodes != null)
                    return new CIList_IIsmNode_(((Bentley.Structural.Ism.Api_7_0.IIsmMember)mIIsmPipingInclineSupport).Nodes);
                return null;
            }
        }

        /// <summary>
        /// Wraps the API's list of node-connected members in a new CIList_IIsmMember_, or returns
        /// null when the API gives null.
        /// </summary>
        IList_IIsmMember_ IIsmMember.NodeConnectedMembers
        {
            get
            {
                if (((Bentley.Structural.Ism.Api_7_0.IIsmMember)mIIsmPipingInclineSupport).NodeConnectedMembers != null)
                    return new CIList_IIsmMember_(((Bentley.Structural.Ism.Api_7_0.IIsmMember)mIIsmPipingInclineSupport).NodeConnectedMembers);
                return null;
            }
        }

        IList_IIsmMemberLoad_ IIsmMember.Loads
        {
            get
            {
                if (((Bentley.Structural.Ism.Api_7_0.IIsmMember)mIIsmPipingInclineSupport).Loads != null)
                    return new CIList_IIsmMemberLoad_(((Bentley.Structural.Ism.Api_7_0.IIsmMember)mIIsmPipingInclineSupport).Loads);
                return null;
            }
        }

        /// <summary>
        /// Cached in the constructor like the other nullable helpers and exposed through
        /// INullableIsmLoadResistance.
        /// </summary>
        public INullableIsmLoadResistance LoadResistance
        {
            get { return mLoadResistance; }
        }
        private CIIsmPipingInclineSupport_LoadResistance mLoadResistance;

        /// <summary>
        /// The getter builds a new CIIsmStory per read and returns null for a null story; the
        /// setter unwraps the given story with GetInterface.
        /// </summary>
        IIsmStory IIsmMember.Story
        {
            get
            {
                if (((Bentley.Structural.Ism.Api_7_0.IIsmMember)mIIsmPipingInclineSupport).Story == null)
                    return null;

                return new CIIsmStory(((Bentley.Structural.Ism.Api_7_0.IIsmMember)mIIsmPipingInclineSupport).Story);
            }
            set
            {
                ((Bentley.Structural.Ism.Api_7_0.IIsmMember)mIIsmPipingInclineSupport).Story = value.GetInterface();
            }
        }

        /// <summary>
        /// Identity members are passed straight through from IIsmObject without any wrapping; Id,
        /// ShortId and IsValid have getters only.
        /// </summary>
        public string Id
        {
            get
            {
                return ((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingInclineSupport).Id;
            }
        }

        public string ShortId
        {
            get
            {
                return ((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingInclineSupport).ShortId;
            }
        }

        public bool IsValid
        {
            get
            {
                return ((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingInclineSupport).IsValid;
            }
        }

        /// <summary>
        /// A new CIIsmModel is built on each read, so two reads return different wrapper references
        /// even when the API returns the same model.
        /// </summary>
        IIsmModel IIsmObject.Model
        {
            get
            {
                if (((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingInclineSupport).Model == null)
                    return null;

                return new CIIsmModel(((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingInclineSupport).Model);
            }
        }

        /// <summary>
        /// The enum value from the API is returned as is, with no conversion.
        /// </summary>
        IsmObjectType IIsmObject.IsmType
        {
            get
            {
                return ((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingInclineSupport).IsmType;
            }
        }

        /// <summary>
        /// Name is the only IIsmObject member in this class that has a setter; the string goes to
        /// the API unchanged.
        /// </summary>
        public string Name
        {
            get
            {
                return ((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingInclineSupport).Name;
            }
            set
            {
                ((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingInclineSupport).Name = value;
            }
        }

        public bool IsSubObject
        {
            get
            {
                return ((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingInclineSupport).IsSubObject;
            }
        }

        /// <summary>
        /// Wrapped as a general CIIsmObject whatever the shadow object's own type is; null stays
        /// null.
        /// </summary>
        IIsmObject IIsmObject.ShadowObject
        {
            get
            {
                if (((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingInclineSupport).ShadowObject == null)
                    return null;

                return new CIIsmObject(((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingInclineSupport).ShadowObject);
            }
        }

        /// <summary>
        /// Read-only view of the sub-structure assignments; AssignToSubStructure and
        /// RemoveFromSubStructure below change them.
        /// </summary>
        IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
        {
            get
            {
                if (((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingInclineSupport).AssignedToSubStructures != null)
                    return new CIList_IIsmSubStructure_(((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingInclineSupport).AssignedToSubStructures);
                return null;
            }
        }

        /// <summary>
        /// Public accessor for the stored API object. The forwarding code calls GetInterface on
        /// incoming wrappers in the same way to get from a ValleDor object back to its API object.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        public Bentley.Structural.Ism.Api_7_0.IIsmPipingInclineSupport GetInterface()
        { return mIIsmPipingInclineSupport; }

        /// <summary>
        /// Both axes are unwrapped with GetInterface before the single API call, so both must be
        /// non-null point wrappers.
        /// </summary>
        void IIsmPipingSupport.SetRAxisSAxis(IIsmPoint3D rAxis, IIsmPoint3D sAxis)
        {
            ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)mIIsmPipingInclineSupport).SetRAxisSAxis(rAxis.GetInterface(), sAxis.GetInterface());
        }

        /// <summary>
        /// The tolerance goes to the API unchanged and the API's bool result is returned as is.
        /// </summary>
        bool IIsmPipingSupport.CopyShadowId(double tolerance)
        {
            return ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)mIIsmPipingInclineSupport).CopyShadowId(tolerance);
        }

        /// <summary>
        /// The other member is unwrapped through its IIsmMember GetInterface, so any ValleDor
        /// member wrapper can be passed in.
        /// </summary>
        bool IIsmMember.IsNodeConnectedTo(IIsmMember member)
        {
            return ((Bentley.Structural.Ism.Api_7_0.IIsmMember)mIIsmPipingInclineSupport).IsNodeConnectedTo(member.GetInterface());
        }

        /// <summary>
        /// The story is unwrapped before the call; TouchesOrOnStory below passes its story the same
        /// way.
        /// </summary>
        bool IIsmMember.TouchesStory(IIsmStory story)
        {
            return ((Bentley.Structural.Ism.Api_7_0.IIsmMember)mIIsmPipingInclineSupport).TouchesStory(story.GetInterface());
        }

        bool IIsmMember.TouchesOrOnStory(IIsmStory story)
        {
            return ((Bentley.Structural.Ism.Api_7_0.IIsmMember)mIIsmPipingInclineSupport).TouchesOrOnStory(story.GetInterface());
        }

        /// <summary>
        /// Unlike the list properties, this wraps whatever the API returns in a new
        /// CIList_IIsmStory_ without a null branch; StoriesTouchedOrOn does the same.
        /// </summary>
        IList_IIsmStory_ IIsmMember.StoriesTouched()
        {
            return new CIList_IIsmStory_(((Bentley.Structural.Ism.Api_7_0.IIsmMember)mIIsmPipingInclineSupport).StoriesTouched());
        }

        IList_IIsmStory_ IIsmMember.StoriesTouchedOrOn()
        {
            return new CIList_IIsmStory_(((Bentley.Structural.Ism.Api_7_0.IIsmMember)mIIsmPipingInclineSupport).StoriesTouchedOrOn());
        }

        /// <summary>
        /// Forwarded to the API; this wrapper's field still holds the API object afterwards.
        /// </summary>
        void IIsmObject.RemoveFromModel()
        {
            ((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingInclineSupport).RemoveFromModel();
        }

        /// <summary>
        /// longTag goes to the API unchanged, and the resulting string is returned without change.
        /// </summary>
        string IIsmObject.ErrorReportingTag(bool longTag)
        {
            return ((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingInclineSupport).ErrorReportingTag(longTag);
        }

        bool IIsmObject.CopyShadowProperty(string propertyName)
        {
            return ((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingInclineSupport).CopyShadowProperty(propertyName);
        }

        bool IIsmObject.CopyAllShadowProperties()
        {
            return ((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingInclineSupport).CopyAllShadowProperties();
        }

        bool IIsmObject.SupportsCommand(string command)
        {
            return ((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingInclineSupport).SupportsCommand(command);
        }

        /// <summary>
        /// The parameters wrapper is unwrapped with GetInterface, and the API's result comes back
        /// as a bare object, not wrapped as the typed getters do.
        /// </summary>
        object IIsmObject.Command(string command, CalteRio.Object_Array parameters)
        {
            return ((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingInclineSupport).Command(command, parameters.GetInterface());
        }

        /// <summary>
        /// The other object is unwrapped through IIsmObject.GetInterface, so any ValleDor wrapper
        /// implementing IIsmObject can be compared; DifferencesFrom below takes its argument the
        /// same way.
        /// </summary>
        bool IIsmObject.EquivalentTo(IIsmObject otherObject)
        {
            return ((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingInclineSupport).EquivalentTo(otherObject.GetInterface());
        }

        string IIsmObject.DifferencesFrom(IIsmObject otherObject)
        {
            return ((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingInclineSupport).DifferencesFrom(otherObject.GetInterface());
        }

        /// <summary>
        /// skipChecks.GetInterface() is cast to IEnumerable&lt;string&gt;, so an object that is not
        /// such a sequence makes the cast throw InvalidCastException. The resulting error list is
        /// wrapped in a new CIList_IIsmStandardsError_.
        /// </summary>
        IList_IIsmStandardsError_ IIsmObject.StandardsCheck(CalteRio.IEnumerable_string_ skipChecks)
        {
            return new CIList_IIsmStandardsError_(((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingInclineSupport).StandardsCheck((System.Collections.Generic.IEnumerable<string>)skipChecks.GetInterface()));
        }

        /// <summary>
        /// The sub-structure is unwrapped before the call; RemoveFromSubStructure below takes its
        /// argument the same way.
        /// </summary>
        void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure)
        {
            ((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingInclineSupport).AssignToSubStructure(subStructure.GetInterface());
        }

        void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure)
        {
            ((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingInclineSupport).RemoveFromSubStructure(subStructure.GetInterface());
        }

        /// <summary>
        /// Property values pass through as plain objects in both directions, so an API object
        /// returned here is not converted to a ValleDor wrapper.
        /// </summary>
        object IIsmPropertyHolder.GetProperty(string propertyName)
        {
            return ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)mIIsmPipingInclineSupport).GetProperty(propertyName);
        }

        /// <summary>
        /// defaultValue is handed to the API as is, and the API's result is returned without
        /// wrapping.
        /// </summary>
        object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
        {
            return ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)mIIsmPipingInclineSupport).GetPropertyOrDefault(propertyName, defaultValue);
        }

        /// <summary>
        /// The value goes to the API unchanged, with no unwrapping even if it is a ValleDor
        /// wrapper.
        /// </summary>
        void IIsmPropertyHolder.SetProperty(string propertyName, object value)
        {
            ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)mIIsmPipingInclineSupport).SetProperty(propertyName, value);
        }

        bool IIsmPropertyHolder.IsPropertySupported(string propertyName)
        {
            return ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)mIIsmPipingInclineSupport).IsPropertySupported(propertyName);
        }

        bool IIsmPropertyHolder.IsPropertyDefined(string propertyName)
        {
            return ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)mIIsmPipingInclineSupport).IsPropertyDefined(propertyName);
        }

        void IIsmPropertyHolder.ClearProperty(string propertyName)
        {
            ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)mIIsmPipingInclineSupport).ClearProperty(propertyName);
        }

        /// <summary>
        /// Stores the result in a local so the API is called once, then maps null to null and wraps
        /// anything else in a new CIIsmPropertyInfo; the property getters above instead read the
        /// API member twice.
        /// </summary>
        IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName)
        {
            Bentley.Structural.Ism.Api_7_0.IIsmPropertyInfo lastRet = ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)mIIsmPipingInclineSupport).GetPropertyInfo(propertyName);
            if (lastRet == null) return null;
            return new CIIsmPropertyInfo(lastRet);
        }

        /// <summary>
        /// The API's string list is wrapped in a new CalteRio.CIList_string_ without a null branch;
        /// DefinedProperties and DefinedCustomProperties do the same.
        /// </summary>
        CalteRio.IList_string_ IIsmPropertyHolder.SupportedProperties()
        {
            return new CalteRio.CIList_string_(((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)mIIsmPipingInclineSupport).SupportedProperties());
        }

        CalteRio.IList_string_ IIsmPropertyHolder.DefinedProperties()
        {
            return new CalteRio.CIList_string_(((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)mIIsmPipingInclineSupport).DefinedProperties());
        }

        /// <summary>
        /// The user value string is read from the API by property name and returned without change.
        /// </summary>
        string IIsmPropertyHolder.GetUserValueString(string propertyName)
        {
            return ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)mIIsmPipingInclineSupport).GetUserValueString(propertyName);
        }

        void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
        {
            ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)mIIsmPipingInclineSupport).SetUserValueString(propertyName, userValue);
        }

        /// <summary>
        /// Custom properties carry string values, unlike GetProperty and SetProperty, which carry
        /// plain objects.
        /// </summary>
        string IIsmPropertyHolder.GetCustomProperty(string propertyName)
        {
            return ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)mIIsmPipingInclineSupport).GetCustomProperty(propertyName);
        }

        void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
        {
            ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)mIIsmPipingInclineSupport).SetCustomProperty(propertyName, value);
        }

        void IIsmPropertyHolder.ClearCustomProperty(string propertyName)
        {
            ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)mIIsmPipingInclineSupport).ClearCustomProperty(propertyName);
        }

        void IIsmPropertyHolder.ClearAllCustomProperties()
        {
            ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)mIIsmPipingInclineSupport).ClearAllCustomProperties();
        }

        CalteRio.IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
        {
            return new CalteRio.CIList_string_(((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)mIIsmPipingInclineSupport).DefinedCustomProperties());
        }

        /// <summary>
        /// The list of names to keep is unwrapped with GetInterface before the call.
        /// </summary>
        void IIsmPropertyHolder.ClearCustomPropertiesExcept(CalteRio.IList_string_ propertiesToKeep)
        {
            ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)mIIsmPipingInclineSupport).ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
        }


        /// <summary>
        /// Each base interface declares its own GetInterface, and each of these returns the one
        /// stored field converted to that base type, so every interface view of this wrapper
        /// unwraps to the same API object.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport IIsmPipingSupport.GetInterface()
        { return mIIsmPipingInclineSupport; }

        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmPipingMember IIsmPipingMember.GetInterface()
        { return mIIsmPipingInclineSupport; }

        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmMember IIsmMember.GetInterface()
        { return mIIsmPipingInclineSupport; }

        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmObject IIsmObject.GetInterface()
        { return mIIsmPipingInclineSupport; }

        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
        { return mIIsmPipingInclineSupport; }

        /// <summary>
        /// Returns the same stored API object, typed as object.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        public object GetOriginalObject()
        { return mIIsmPipingInclineSupport; }
    }
}
