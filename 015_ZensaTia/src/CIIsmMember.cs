/*
 * Adapts one Bentley ISM API member object to the IIsmMember interface that the rest of the
 * program uses, by holding it in a single field and forwarding each property, query and command to
 * it. Values that are themselves ISM objects or lists go outward wrapped in new adapter instances
 * such as CIIsmStory or CIList_IIsmNode_. Adapter arguments go inward after being unwrapped
 * through their GetInterface methods. The wrapped reference is the only state, so reads and writes
 * reach the underlying model object directly, and no call order is needed beyond construction.
 */
using System.Runtime.InteropServices;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    /// <summary>
    /// ComVisible(false) keeps this class out of COM type exposure, so only managed callers see it.
    /// </summary>
    [ComVisible(false)]
    public class CIIsmMember: ITypeCast, IIsmMember
    {
        /// <summary>
        /// Assigned only by the constructor, and returned unchanged by all three GetInterface
        /// accessors and by GetOriginalObject, so every unwrap yields the exact instance this
        /// adapter was built around.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmMember mIIsmMember;

        /// <summary>
        /// The argument is not checked for null, so a null member only shows up later, when a
        /// member first reads through the field.
        /// </summary>
        public CIIsmMember( Bentley.Structural.Ism.Api_5_0.IIsmMember IIsmMember )
        {
          mIIsmMember = IIsmMember;
        }

        /// <summary>
        /// A null list on the underlying member maps to null. Otherwise a new CIList_IIsmNode_ is
        /// built on every read, so two reads give distinct wrapper objects over the same list and
        /// should not be compared by reference. NodeConnectedMembers, Reactions, PointReactions,
        /// Model, ShadowObject and AssignedToSubStructures follow the same null-to-null,
        /// new-wrapper-per-read pattern.
        /// </summary>
        IList_IIsmNode_ IIsmMember.Nodes
        {
            get
            {
                return mIIsmMember.Nodes == null ? null : new CIList_IIsmNode_( mIIsmMember.Nodes );
            }
        }

        IList_IIsmMember_ IIsmMember.NodeConnectedMembers
        {
            get
            {
                return mIIsmMember.NodeConnectedMembers == null ? null : new CIList_IIsmMember_( mIIsmMember.NodeConnectedMembers );
            }
        }

        IList_IIsmReaction_ IIsmMember.Reactions
        {
            get
            {
                return mIIsmMember.Reactions == null ? null : new CIList_IIsmReaction_( mIIsmMember.Reactions );
            }
        }

        IList_IIsmPointReaction_ IIsmMember.PointReactions
        {
            get
            {
                return mIIsmMember.PointReactions == null ? null : new CIList_IIsmPointReaction_( mIIsmMember.PointReactions );
            }
        }

        /// <summary>
        /// The getter wraps the story in a new CIIsmStory, or returns null. The setter unwraps the
        /// incoming adapter with GetInterface, so value must be non-null and must carry an API
        /// story.
        /// </summary>
        IIsmStory IIsmMember.Story
        {
            get
            {
                return mIIsmMember.Story == null ? null : new CIIsmStory( mIIsmMember.Story );
            }
            set
            {
                mIIsmMember.Story = value.GetInterface();
            }
        }

        /// <summary>
        /// Id, ShortId, IsValid, Name and IsSubObject hold strings and bools, so they pass through
        /// in both directions with no conversion or wrapping.
        /// </summary>
        public string Id
        {
            get
            {
                return mIIsmMember.Id;
            }
        }

        public string ShortId
        {
            get
            {
                return mIIsmMember.ShortId;
            }
        }

        public bool IsValid
        {
            get
            {
                return mIIsmMember.IsValid;
            }
        }

        /// <summary>
        /// This is implemented explicitly, so it is reachable only through an IIsmObject reference
        /// and not through a CIIsmMember variable.
        /// </summary>
        IIsmModel IIsmObject.Model
        {
            get
            {
                return mIIsmMember.Model == null ? null : new CIIsmModel( mIIsmMember.Model );
            }
        }

        /// <summary>
        /// The enum value from the API is returned as is, without any adapter.
        /// </summary>
        IsmObjectType IIsmObject.IsmType
        {
            get
            {
                return mIIsmMember.IsmType;
            }
        }

        public string Name
        {
            get
            {
                return mIIsmMember.Name;
            }
            set
            {
                mIIsmMember.Name = value;
            }
        }

        public bool IsSubObject
        {
            get
            {
                return mIIsmMember.IsSubObject;
            }
        }

        /// <summary>
        /// The shadow is wrapped in the general CIIsmObject and not in a member-specific adapter,
        /// so callers see only the IIsmObject surface.
        /// </summary>
        IIsmObject IIsmObject.ShadowObject
        {
            get
            {
                return mIIsmMember.ShadowObject == null ? null : new CIIsmObject( mIIsmMember.ShadowObject );
            }
        }

        IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
        {
            get
            {
                return mIIsmMember.AssignedToSubStructures == null ? null : new CIList_IIsmSubStructure_( mIIsmMember.AssignedToSubStructures );
            }
        }

        /// <summary>
        /// This is the typed unwrap accessor. Other adapters call it when they pass this member
        /// back into the API, as IsNodeConnectedTo does with its own argument.
        /// </summary>
        [ComVisible(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmMember GetInterface()
        {
          return mIIsmMember;
        }

        /// <summary>
        /// The argument is unwrapped via GetInterface, so it must be non-null. The connection test
        /// itself runs in the API on the two underlying objects.
        /// </summary>
        bool IIsmMember.IsNodeConnectedTo( IIsmMember member )
        {
            return mIIsmMember.IsNodeConnectedTo( member.GetInterface() );
        }

        bool IIsmMember.TouchesStory( IIsmStory story )
        {
            return mIIsmMember.TouchesStory( story.GetInterface() );
        }

        bool IIsmMember.TouchesOrOnStory( IIsmStory story )
        {
            return mIIsmMember.TouchesOrOnStory( story.GetInterface() );
        }

        /// <summary>
        /// The API result goes straight into a new CIList_IIsmStory_ on each call.
        /// StoriesTouchedOrOn below works the same way.
        /// </summary>
        IList_IIsmStory_ IIsmMember.StoriesTouched()
        {
            return new CIList_IIsmStory_( mIIsmMember.StoriesTouched() );
        }

        IList_IIsmStory_ IIsmMember.StoriesTouchedOrOn()
        {
            return new CIList_IIsmStory_( mIIsmMember.StoriesTouchedOrOn() );
        }

        bool IIsmMember.IsSpanningMember()
        {
            return mIIsmMember.IsSpanningMember();
        }

        bool IIsmMember.IsSupportMember()
        {
            return mIIsmMember.IsSupportMember();
        }

        void IIsmObject.RemoveFromModel()
        {
            mIIsmMember.RemoveFromModel();
        }

        string IIsmObject.ErrorReportingTag( bool longTag )
        {
            return mIIsmMember.ErrorReportingTag( longTag );
        }

        bool IIsmObject.CopyShadowProperty( string propertyName )
        {
            return mIIsmMember.CopyShadowProperty( propertyName );
        }

        bool IIsmObject.CopyAllShadowProperties()
        {
            return mIIsmMember.CopyAllShadowProperties();
        }

        bool IIsmObject.SupportsCommand( string command )
        {
            return mIIsmMember.SupportsCommand( command );
        }

        /// <summary>
        /// The parameters adapter is unwrapped to the API array. The returned object passes back
        /// without wrapping, so any ISM object inside it is the raw API type.
        /// </summary>
        object IIsmObject.Command( string command, Object_Array parameters )
        {
            return mIIsmMember.Command( command, parameters.GetInterface() );
        }

        bool IIsmObject.EquivalentTo( IIsmObject otherObject )
        {
            return mIIsmMember.EquivalentTo( otherObject.GetInterface() );
        }

        string IIsmObject.DifferencesFrom( IIsmObject otherObject )
        {
            return mIIsmMember.DifferencesFrom( otherObject.GetInterface() );
        }

        /// <summary>
        /// The unwrapped skipChecks is cast to IEnumerable&lt;string&gt;. If its GetInterface
        /// yields an object that does not implement that interface, the cast throws
        /// InvalidCastException.
        /// </summary>
        IList_IIsmStandardsError_ IIsmObject.StandardsCheck( IEnumerable_string_ skipChecks )
        {
            return new CIList_IIsmStandardsError_( mIIsmMember.StandardsCheck( (System.Collections.Generic.IEnumerable<string>)skipChecks.GetInterface() ) );
        }

        void IIsmObject.AssignToSubStructure( IIsmSubStructure subStructure )
        {
            mIIsmMember.AssignToSubStructure( subStructure.GetInterface() );
        }

        void IIsmObject.RemoveFromSubStructure( IIsmSubStructure subStructure )
        {
            mIIsmMember.RemoveFromSubStructure( subStructure.GetInterface() );
        }

        /// <summary>
        /// Property values cross as plain object in both directions here and in SetProperty, with
        /// no adapter wrapping or unwrapping.
        /// </summary>
        object IIsmPropertyHolder.GetProperty( string propertyName )
        {
            return mIIsmMember.GetProperty( propertyName );
        }

        object IIsmPropertyHolder.GetPropertyOrDefault( string propertyName, object defaultValue )
        {
            return mIIsmMember.GetPropertyOrDefault( propertyName, defaultValue );
        }

        void IIsmPropertyHolder.SetProperty( string propertyName, object value )
        {
            mIIsmMember.SetProperty( propertyName, value );
        }

        bool IIsmPropertyHolder.IsPropertySupported( string propertyName )
        {
            return mIIsmMember.IsPropertySupported( propertyName );
        }

        bool IIsmPropertyHolder.IsPropertyDefined( string propertyName )
        {
            return mIIsmMember.IsPropertyDefined( propertyName );
        }

        void IIsmPropertyHolder.ClearProperty( string propertyName )
        {
            mIIsmMember.ClearProperty( propertyName );
        }

        /// <summary>
        /// The result is held in a local, so the API is queried once and then tested for null
        /// before wrapping.
        /// </summary>
        IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo( string propertyName )
        {
            var result = mIIsmMember.GetPropertyInfo( propertyName );
            return result == null ? null : new CIIsmPropertyInfo( result );
        }

        IList_string_ IIsmPropertyHolder.SupportedProperties()
        {
            return new CIList_string_( mIIsmMember.SupportedProperties() );
        }

        IList_string_ IIsmPropertyHolder.DefinedProperties()
        {
            return new CIList_string_( mIIsmMember.DefinedProperties() );
        }

        string IIsmPropertyHolder.GetUserValueString( string propertyName )
        {
            return mIIsmMember.GetUserValueString( propertyName );
        }

        void IIsmPropertyHolder.SetUserValueString( string propertyName, string userValue )
        {
            mIIsmMember.SetUserValueString( propertyName, userValue );
        }

        string IIsmPropertyHolder.GetCustomProperty( string propertyName )
        {
            return mIIsmMember.GetCustomProperty( propertyName );
        }

        void IIsmPropertyHolder.SetCustomProperty( string propertyName, string value )
        {
            mIIsmMember.SetCustomProperty( propertyName, value );
        }

        void IIsmPropertyHolder.ClearCustomProperty( string propertyName )
        {
            mIIsmMember.ClearCustomProperty( propertyName );
        }

        void IIsmPropertyHolder.ClearAllCustomProperties()
        {
            mIIsmMember.ClearAllCustomProperties();
        }

        IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
        {
            return new CIList_string_( mIIsmMember.DefinedCustomProperties() );
        }

        /// <summary>
        /// The keep-list adapter is unwrapped to the API list before forwarding, so it must be
        /// non-null.
        /// </summary>
        void IIsmPropertyHolder.ClearCustomPropertiesExcept( IList_string_ propertiesToKeep )
        {
            mIIsmMember.ClearCustomPropertiesExcept( propertiesToKeep.GetInterface() );
        }

        /// <summary>
        /// The IIsmObject and IIsmPropertyHolder views return the same field. This compiles only
        /// because the API member interface converts implicitly to those base interfaces.
        /// </summary>
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface()
        {
          return mIIsmMember;
        }

        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
        {
          return mIIsmMember;
        }

        /// <summary>
        /// This is the untyped ITypeCast accessor. It returns the same reference as the typed
        /// GetInterface.
        /// </summary>
        [ComVisible(false)]
        public object GetOriginalObject()
        {
          return mIIsmMember;
        }
    }
}
