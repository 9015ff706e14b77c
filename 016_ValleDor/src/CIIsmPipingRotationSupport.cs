/*
 * Adapts a Bentley ISM piping rotation support object to this program's own
 * IIsmPipingRotationSupport interface family by holding the raw object and forwarding every member
 * to it. Members are grouped by the interface they satisfy (rotation support, piping support,
 * piping member, member, object, property holder), and each group casts the one stored reference
 * to the matching Bentley base interface before calling through. Results that are themselves ISM
 * objects, points or lists are wrapped again in this program's C-prefixed adapters on the way out,
 * and arguments of those kinds are unwrapped through GetInterface on the way in. The
 * nullable-value properties are served by small companion objects built once in the constructor
 * around the same raw reference. No data is cached here apart from that one reference and those
 * companion objects.
 */
using System.Collections.Generic;
using Bentley.Structural.Ism.Api_7_0;

#pragma warning disable


namespace ValleDor
{
    /// <summary>
    /// Hidden from COM, so COM clients cannot see this adapter; they would have to reach the raw
    /// Bentley object, which every GetInterface overload hands out.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CIIsmPipingRotationSupport : ITypeCast, IIsmPipingRotationSupport
    {
        /// <summary>
        /// The single wrapped Bentley object; every member of the class reads or writes through it,
        /// and it is never reassigned after construction.
        /// </summary>
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingRotationSupport mIIsmPipingRotationSupport;
        /// <summary>
        /// The constructor takes the raw object and builds the companion adapters straight away, so
        /// all later reads of the nullable properties reuse the same instances rather than
        /// allocating new ones.
        /// </summary>
        public CIIsmPipingRotationSupport(Bentley.Structural.Ism.Api_7_0.IIsmPipingRotationSupport IIsmPipingRotationSupport)
        {
            mIIsmPipingRotationSupport = IIsmPipingRotationSupport;
            // Each companion receives the same raw reference as this adapter, so the nullable
            // values it exposes belong to the same underlying support as the rest of this class.
            mStiffness = new CIIsmPipingRotationSupport_Stiffness(IIsmPipingRotationSupport);
            mComponentWeight = new CIIsmPipingRotationSupport_ComponentWeight(IIsmPipingRotationSupport);
            mIsConnectedToGround = new CIIsmPipingRotationSupport_IsConnectedToGround(IIsmPipingRotationSupport);
            mPipeDiameter = new CIIsmPipingRotationSupport_PipeDiameter(IIsmPipingRotationSupport);
            mLoadResistance = new CIIsmPipingRotationSupport_LoadResistance(IIsmPipingRotationSupport);
        }

        //==========================================================================================
        // IIsmPipingRotationSupport
        //==========================================================================================
        CIIsmPipingRotationSupport_Stiffness mStiffness;
        /// <summary>
        /// Returns the same companion instance on every read, unlike the point and list getters
        /// below, which build a fresh wrapper each time.
        /// </summary>
        public CalteRio.INullableDouble Stiffness { get { return mStiffness; } }
        /// <summary>
        /// Explicit implementation, so Direction is reachable only through an
        /// IIsmPipingRotationSupport reference, not through a variable typed as this class.
        /// </summary>
        IIsmPoint3D IIsmPipingRotationSupport.Direction
        {
            // A null raw direction comes back as null; otherwise a new CIIsmPoint3D is made on
            // each read, so two reads give different wrapper objects around the same point.
            get { return (mIIsmPipingRotationSupport.Direction == null) ? null : new CIIsmPoint3D(mIIsmPipingRotationSupport.Direction); }
            // The incoming point is unwrapped through its GetInterface method before it is stored,
            // so the value must be a non-null adapter.
            set { mIIsmPipingRotationSupport.Direction = value.GetInterface(); }
        }


        //==========================================================================================
        // IIsmPipingSupport
        //==========================================================================================
        public string Tag { get { return ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)mIIsmPipingRotationSupport).Tag; } set { ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)mIIsmPipingRotationSupport).Tag = value; } }
        /// <summary>
        /// Plain string pass-through via an upcast to the Bentley piping support interface; the
        /// cast cannot fail because the raw type converts implicitly to that interface, as the
        /// GetInterface overloads below show.
        /// </summary>
        public string AttachmentId { get { return ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)mIIsmPipingRotationSupport).AttachmentId; } set { ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)mIIsmPipingRotationSupport).AttachmentId = value; } }

        /// <summary>
        /// Created in the constructor and never replaced, so ComponentWeight always yields this one
        /// instance.
        /// </summary>
        CIIsmPipingRotationSupport_ComponentWeight mComponentWeight;
        public CalteRio.INullableDouble ComponentWeight { get { return mComponentWeight; } }
        /// <summary>
        /// Same pattern as the double-valued companions, but exposed as INullableBool.
        /// </summary>
        CIIsmPipingRotationSupport_IsConnectedToGround mIsConnectedToGround;
        public CalteRio.INullableBool IsConnectedToGround { get { return mIsConnectedToGround; } }
        /// <summary>
        /// StartPoint and EndPoint follow the Direction pattern: null passes through as null, other
        /// values are wrapped on read and unwrapped on write.
        /// </summary>
        IIsmPoint3D IIsmPipingSupport.StartPoint
        {
            // The raw StartPoint getter is called twice, once for the null test and once to wrap,
            // so a value that changed between the two calls would not be seen consistently.
            get { return (((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)mIIsmPipingRotationSupport).StartPoint == null) ? null : new CIIsmPoint3D(((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)mIIsmPipingRotationSupport).StartPoint); }
            set { ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)mIIsmPipingRotationSupport).StartPoint = value.GetInterface(); }
        }

        /// <summary>
        /// Write path mirrors StartPoint and likewise requires a non-null point.
        /// </summary>
        IIsmPoint3D IIsmPipingSupport.EndPoint
        {
            get { return (((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)mIIsmPipingRotationSupport).EndPoint == null) ? null : new CIIsmPoint3D(((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)mIIsmPipingRotationSupport).EndPoint); }
            set { ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)mIIsmPipingRotationSupport).EndPoint = value.GetInterface(); }
        }

        /// <summary>
        /// Read-only: a null raw node list gives null, otherwise a new CIList_IIsmNode_ wrapper is
        /// returned on each read.
        /// </summary>
        IList_IIsmNode_ IIsmPipingSupport.NodesInOrder { get { return (((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)mIIsmPipingRotationSupport).NodesInOrder == null) ? null : new CIList_IIsmNode_(((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)mIIsmPipingRotationSupport).NodesInOrder); }
        }

        /// <summary>
        /// Built once in the constructor around the raw object, like the other nullable companions.
        /// </summary>
        CIIsmPipingRotationSupport_PipeDiameter mPipeDiameter;
        public CalteRio.INullableDouble PipeDiameter { get { return mPipeDiameter; } }
        /// <summary>
        /// RAxis, SAxis and TAxis are read-only here; the first two can be changed only together
        /// through SetRAxisSAxis.
        /// </summary>
        IIsmPoint3D IIsmPipingSupport.RAxis
        {
            // Null check then wrap, as for the other point getters.
            get { return (((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)mIIsmPipingRotationSupport).RAxis == null) ? null : new CIIsmPoint3D(((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)mIIsmPipingRotationSupport).RAxis); }
        }

        IIsmPoint3D IIsmPipingSupport.SAxis
        {
            get { return (((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)mIIsmPipingRotationSupport).SAxis == null) ? null : new CIIsmPoint3D(((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)mIIsmPipingRotationSupport).SAxis); }
        }

        IIsmPoint3D IIsmPipingSupport.TAxis
        {
            get { return (((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)mIIsmPipingRotationSupport).TAxis == null) ? null : new CIIsmPoint3D(((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)mIIsmPipingRotationSupport).TAxis); }
        }

        /// <summary>
        /// Public and typed as the rotation support interface; the explicit overloads below return
        /// this same reference typed as each base interface.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        public Bentley.Structural.Ism.Api_7_0.IIsmPipingRotationSupport GetInterface()
        {
            return mIIsmPipingRotationSupport;
        }

        /// <summary>
        /// Returns the stored reference unchanged; no conversion or copy takes place, only an
        /// implicit upcast.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport IIsmPipingSupport.GetInterface()
        {
            return mIIsmPipingRotationSupport;
        }

        /// <summary>
        /// Both axes are unwrapped before the call, so neither argument may be null here.
        /// </summary>
        void IIsmPipingSupport.SetRAxisSAxis(IIsmPoint3D rAxis, IIsmPoint3D sAxis)
        {
            ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)mIIsmPipingRotationSupport).SetRAxisSAxis(rAxis.GetInterface(), sAxis.GetInterface());
        }

        /// <summary>
        /// The tolerance goes to the raw object unchanged, and its boolean result is returned as
        /// is.
        /// </summary>
        bool IIsmPipingSupport.CopyShadowId(double tolerance)
        {
            return ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)mIIsmPipingRotationSupport).CopyShadowId(tolerance);
        }


        //==========================================================================================
        // IIsmPipingMember
        //==========================================================================================
        IIsmPipingLine IIsmPipingMember.PipingLine
        {
            // A null raw piping line maps to null; otherwise a new CIIsmPipingLine wrapper is
            // created on every read.
            get { return (((Bentley.Structural.Ism.Api_7_0.IIsmPipingMember)mIIsmPipingRotationSupport).PipingLine == null) ? null : new CIIsmPipingLine(((Bentley.Structural.Ism.Api_7_0.IIsmPipingMember)mIIsmPipingRotationSupport).PipingLine); }
            // The new piping line is unwrapped with GetInterface, so it must be a non-null
            // adapter.
            set { ((Bentley.Structural.Ism.Api_7_0.IIsmPipingMember)mIIsmPipingRotationSupport).PipingLine = value.GetInterface(); }
        }

        /// <summary>
        /// Material follows the same null-or-wrap on read, unwrap on write pattern as PipingLine.
        /// </summary>
        IIsmPipingMemberMaterial IIsmPipingMember.Material
        {
            get { return (((Bentley.Structural.Ism.Api_7_0.IIsmPipingMember)mIIsmPipingRotationSupport).Material == null) ? null : new CIIsmPipingMemberMaterial(((Bentley.Structural.Ism.Api_7_0.IIsmPipingMember)mIIsmPipingRotationSupport).Material); }
            set { ((Bentley.Structural.Ism.Api_7_0.IIsmPipingMember)mIIsmPipingRotationSupport).Material = value.GetInterface(); }
        }

        /// <summary>
        /// Third overload returning the same single stored reference, here typed as the piping
        /// member interface.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmPipingMember IIsmPipingMember.GetInterface()
        {
            return mIIsmPipingRotationSupport;
        }


        //==========================================================================================
        // IIsmMember
        //==========================================================================================
        IList_IIsmNode_ IIsmMember.Nodes { get { return (((Bentley.Structural.Ism.Api_7_0.IIsmMember)mIIsmPipingRotationSupport).Nodes == null) ? null : new CIList_IIsmNode_(((Bentley.Structural.Ism.Api_7_0.IIsmMember)mIIsmPipingRotationSupport).Nodes); }
        }

        /// <summary>
        /// Null stays null; otherwise the raw member list is wrapped in a fresh CIList_IIsmMember_
        /// on each read.
        /// </summary>
        IList_IIsmMember_ IIsmMember.NodeConnectedMembers { get { return (((Bentley.Structural.Ism.Api_7_0.IIsmMember)mIIsmPipingRotationSupport).NodeConnectedMembers == null) ? null : new CIList_IIsmMember_(((Bentley.Structural.Ism.Api_7_0.IIsmMember)mIIsmPipingRotationSupport).NodeConnectedMembers); }
        }

        /// <summary>
        /// Loads is exposed only for reading; the wrapper list is rebuilt on every access.
        /// </summary>
        IList_IIsmMemberLoad_ IIsmMember.Loads { get { return (((Bentley.Structural.Ism.Api_7_0.IIsmMember)mIIsmPipingRotationSupport).Loads == null) ? null : new CIList_IIsmMemberLoad_(((Bentley.Structural.Ism.Api_7_0.IIsmMember)mIIsmPipingRotationSupport).Loads); }
        }

        /// <summary>
        /// The load resistance companion is typed INullableIsmLoadResistance rather than a nullable
        /// double or bool, but it is created and held the same way as the others.
        /// </summary>
        CIIsmPipingRotationSupport_LoadResistance mLoadResistance;
        public INullableIsmLoadResistance LoadResistance { get { return mLoadResistance; } }
        /// <summary>
        /// Story read and write mirror the Direction pattern; a story being set must be a non-null
        /// adapter.
        /// </summary>
        IIsmStory IIsmMember.Story
        {
            get { return (((Bentley.Structural.Ism.Api_7_0.IIsmMember)mIIsmPipingRotationSupport).Story == null) ? null : new CIIsmStory(((Bentley.Structural.Ism.Api_7_0.IIsmMember)mIIsmPipingRotationSupport).Story); }
            set { ((Bentley.Structural.Ism.Api_7_0.IIsmMember)mIIsmPipingRotationSupport).Story = value.GetInterface(); }
        }

        /// <summary>
        /// Member-level GetInterface, again the same reference.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmMember IIsmMember.GetInterface()
        {
            return mIIsmPipingRotationSupport;
        }

        /// <summary>
        /// The other member is unwrapped before the raw check runs, so only the Bentley-side
        /// objects are compared, never the adapters.
        /// </summary>
        bool IIsmMember.IsNodeConnectedTo(IIsmMember member)
        {
            return ((Bentley.Structural.Ism.Api_7_0.IIsmMember)mIIsmPipingRotationSupport).IsNodeConnectedTo(member.GetInterface());
        }

        bool IIsmMember.TouchesStory(IIsmStory story)
        {
            return ((Bentley.Structural.Ism.Api_7_0.IIsmMember)mIIsmPipingRotationSupport).TouchesStory(story.GetInterface());
        }

        bool IIsmMember.TouchesOrOnStory(IIsmStory story)
        {
            return ((Bentley.Structural.Ism.Api_7_0.IIsmMember)mIIsmPipingRotationSupport).TouchesOrOnStory(story.GetInterface());
        }

        /// <summary>
        /// Unlike the property getters, the result is wrapped with no null test, so a new list
        /// adapter is always returned whatever the raw call yields.
        /// </summary>
        IList_IIsmStory_ IIsmMember.StoriesTouched()
        {
            // Each call builds a fresh CIList_IIsmStory_ around the raw result.
            return new CIList_IIsmStory_(((Bentley.Structural.Ism.Api_7_0.IIsmMember)mIIsmPipingRotationSupport).StoriesTouched());
        }

        IList_IIsmStory_ IIsmMember.StoriesTouchedOrOn()
        {
            return new CIList_IIsmStory_(((Bentley.Structural.Ism.Api_7_0.IIsmMember)mIIsmPipingRotationSupport).StoriesTouchedOrOn());
        }


        //==========================================================================================
        // IIsmObject
        //==========================================================================================
        public string Id { get { return ((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingRotationSupport).Id; } }
        /// <summary>
        /// Id, ShortId, IsValid, Name and IsSubObject are public pass-throughs on the object
        /// interface, so they can be used without casting this adapter.
        /// </summary>
        public string ShortId { get { return ((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingRotationSupport).ShortId; } }
        /// <summary>
        /// Read live from the raw object on every access; nothing is cached.
        /// </summary>
        public bool IsValid { get { return ((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingRotationSupport).IsValid; } }
        /// <summary>
        /// The model is wrapped in a new CIIsmModel per read, with null passed through.
        /// </summary>
        IIsmModel IIsmObject.Model { get { return (((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingRotationSupport).Model == null) ? null : new CIIsmModel(((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingRotationSupport).Model); }
        }

        /// <summary>
        /// The enum value is returned directly because IsmObjectType is shared with the Bentley API
        /// and needs no wrapping.
        /// </summary>
        IsmObjectType IIsmObject.IsmType { get { return ((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingRotationSupport).IsmType; } }
        public string Name { get { return ((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingRotationSupport).Name; } set { ((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingRotationSupport).Name = value; } }
        public bool IsSubObject { get { return ((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingRotationSupport).IsSubObject; } }
        /// <summary>
        /// The shadow object is wrapped as the general CIIsmObject, not as a rotation support
        /// adapter, whatever its actual kind.
        /// </summary>
        IIsmObject IIsmObject.ShadowObject { get { return (((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingRotationSupport).ShadowObject == null) ? null : new CIIsmObject(((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingRotationSupport).ShadowObject); }
        }

        /// <summary>
        /// Null check then wrap into a fresh sub-structure list on each read.
        /// </summary>
        IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures { get { return (((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingRotationSupport).AssignedToSubStructures == null) ? null : new CIList_IIsmSubStructure_(((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingRotationSupport).AssignedToSubStructures); }
        }

        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmObject IIsmObject.GetInterface()
        {
            return mIIsmPipingRotationSupport;
        }

        /// <summary>
        /// Delegates removal to the raw object; this adapter keeps its reference afterward, so
        /// later calls still reach the removed object.
        /// </summary>
        void IIsmObject.RemoveFromModel()
        {
            ((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingRotationSupport).RemoveFromModel();
        }

        /// <summary>
        /// The flag is passed on unchanged; the tag text comes entirely from the raw object.
        /// </summary>
        string IIsmObject.ErrorReportingTag(bool longTag)
        {
            return ((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingRotationSupport).ErrorReportingTag(longTag);
        }

        bool IIsmObject.CopyShadowProperty(string propertyName)
        {
            return ((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingRotationSupport).CopyShadowProperty(propertyName);
        }

        bool IIsmObject.CopyAllShadowProperties()
        {
            return ((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingRotationSupport).CopyAllShadowProperties();
        }

        bool IIsmObject.SupportsCommand(string command)
        {
            return ((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingRotationSupport).SupportsCommand(command);
        }

        /// <summary>
        /// The parameter array is unwrapped before the call and the raw result is returned without
        /// any wrapping.
        /// </summary>
        object IIsmObject.Command(string command, CalteRio.Object_Array parameters)
        {
            // Because parameters is dereferenced for GetInterface, it must be non-null.
            return ((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingRotationSupport).Command(command, parameters.GetInterface());
        }

        bool IIsmObject.EquivalentTo(IIsmObject otherObject)
        {
            return ((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingRotationSupport).EquivalentTo(otherObject.GetInterface());
        }

        string IIsmObject.DifferencesFrom(IIsmObject otherObject)
        {
            return ((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingRotationSupport).DifferencesFrom(otherObject.GetInterface());
        }

        /// <summary>
        /// The skip list is unwrapped and then cast to IEnumerable&lt;string&gt;; if the unwrapped
        /// object does not implement that type, the cast throws InvalidCastException.
        /// </summary>
        IList_IIsmStandardsError_ IIsmObject.StandardsCheck(CalteRio.IEnumerable_string_ skipChecks)
        {
            // The returned error list is wrapped unconditionally in a new
            // CIList_IIsmStandardsError_.
            return new CIList_IIsmStandardsError_(((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingRotationSupport).StandardsCheck((System.Collections.Generic.IEnumerable<string>)skipChecks.GetInterface()));
        }

        /// <summary>
        /// AssignToSubStructure and RemoveFromSubStructure both unwrap their argument, so each
        /// requires a non-null sub-structure adapter.
        /// </summary>
        void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure)
        {
            ((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingRotationSupport).AssignToSubStructure(subStructure.GetInterface());
        }

        void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure)
        {
            ((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingRotationSupport).RemoveFromSubStructure(subStructure.GetInterface());
        }


        //==========================================================================================
        // IIsmPropertyHolder
        //==========================================================================================
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
        {
            return mIIsmPipingRotationSupport;
        }

        /// <summary>
        /// Public, untyped access to the same raw reference that every GetInterface overload
        /// returns.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        public object GetOriginalObject()
        {
            return mIIsmPipingRotationSupport;
        }

        /// <summary>
        /// Property values cross the boundary as plain objects with no wrapping either way, so ISM
        /// objects returned here are raw Bentley types, not adapters.
        /// </summary>
        object IIsmPropertyHolder.GetProperty(string propertyName)
        {
            return ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)mIIsmPipingRotationSupport).GetProperty(propertyName);
        }

        /// <summary>
        /// The default value is passed straight to the raw object and may be returned as given.
        /// </summary>
        object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
        {
            return ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)mIIsmPipingRotationSupport).GetPropertyOrDefault(propertyName, defaultValue);
        }

        void IIsmPropertyHolder.SetProperty(string propertyName, object value)
        {
            ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)mIIsmPipingRotationSupport).SetProperty(propertyName, value);
        }

        bool IIsmPropertyHolder.IsPropertySupported(string propertyName)
        {
            return ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)mIIsmPipingRotationSupport).IsPropertySupported(propertyName);
        }

        bool IIsmPropertyHolder.IsPropertyDefined(string propertyName)
        {
            return ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)mIIsmPipingRotationSupport).IsPropertyDefined(propertyName);
        }

        void IIsmPropertyHolder.ClearProperty(string propertyName)
        {
            ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)mIIsmPipingRotationSupport).ClearProperty(propertyName);
        }

        /// <summary>
        /// Here the raw result is stored in a local, so the raw method is called only once for both
        /// the null test and the wrap.
        /// </summary>
        IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName)
        {
            // One raw call whose result serves both branches below.
            Bentley.Structural.Ism.Api_7_0.IIsmPropertyInfo tmp = ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)mIIsmPipingRotationSupport).GetPropertyInfo(propertyName);
            // Null raw info gives null; otherwise it is wrapped in a new CIIsmPropertyInfo.
            return (tmp == null) ? null : new CIIsmPropertyInfo(tmp);
        }

        /// <summary>
        /// The supported, defined and custom name lists are each wrapped without a null test, so
        /// the caller always receives a CIList_string_ adapter.
        /// </summary>
        CalteRio.IList_string_ IIsmPropertyHolder.SupportedProperties()
        {
            return new CalteRio.CIList_string_(((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)mIIsmPipingRotationSupport).SupportedProperties());
        }

        CalteRio.IList_string_ IIsmPropertyHolder.DefinedProperties()
        {
            return new CalteRio.CIList_string_(((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)mIIsmPipingRotationSupport).DefinedProperties());
        }

        string IIsmPropertyHolder.GetUserValueString(string propertyName)
        {
            return ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)mIIsmPipingRotationSupport).GetUserValueString(propertyName);
        }

        /// <summary>
        /// Both strings pass through unchanged; any parsing of the user value happens on the raw
        /// side.
        /// </summary>
        void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
        {
            ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)mIIsmPipingRotationSupport).SetUserValueString(propertyName, userValue);
        }

        string IIsmPropertyHolder.GetCustomProperty(string propertyName)
        {
            return ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)mIIsmPipingRotationSupport).GetCustomProperty(propertyName);
        }

        void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
        {
            ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)mIIsmPipingRotationSupport).SetCustomProperty(propertyName, value);
        }

        void IIsmPropertyHolder.ClearCustomProperty(string propertyName)
        {
            ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)mIIsmPipingRotationSupport).ClearCustomProperty(propertyName);
        }

        void IIsmPropertyHolder.ClearAllCustomProperties()
        {
            ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)mIIsmPipingRotationSupport).ClearAllCustomProperties();
        }

        CalteRio.IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
        {
            return new CalteRio.CIList_string_(((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)mIIsmPipingRotationSupport).DefinedCustomProperties());
        }

        /// <summary>
        /// The keep list is unwrapped first, so it must be a non-null adapter even when nothing is
        /// to be kept.
        /// </summary>
        void IIsmPropertyHolder.ClearCustomPropertiesExcept(CalteRio.IList_string_ propertiesToKeep)
        {
            ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)mIIsmPipingRotationSupport).ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
        }
    }
}
