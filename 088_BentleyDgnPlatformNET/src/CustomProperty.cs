using System;
using System.Collections.Generic;
using System.Linq;

namespace Bentley.DgnPlatformNET
{
    //=======================================================================================
    //! A named, typed property that may be applied to an element or other items in the element
    //! model. This defines the name and type of the property.
    //! @ingroup CISIGroup
    //=======================================================================================
    public partial class CustomProperty : ItemTypeLibraryComponent
        {
        /// <summary>
        /// The id and style are read from the native property once, at construction; later getters
        /// go back through the native object each time.
        /// </summary>
        internal unsafe CustomProperty (ItemTypeLibrary lib, Bentley.DgnPlatform.CustomProperty* native) : base (lib, Bentley.DgnPlatform.CustomProperty.GetId(native), native->_GetIStyle()) {}
        /// <summary>
        /// The name of the item preceded by the namespace. 
        /// </summary>
        public override unsafe string InternalName {get {return new string (GetNative()->_GetInternalName());}}
        /// <summary>
        /// The name of the item 
        /// </summary>
        public override unsafe string Name {get {return new string (GetNative()->_GetName());} set {fixed (char* n = value) GetNative()->_SetName (n);}}
        /// <summary>
        /// Returns or sets the data type of the property. 
        /// </summary>
        public unsafe CustomProperty.TypeKind Type 
            {
            // The cast relies on TypeKind keeping the same numeric values as the native type enum,
            // so the enum values below must not be renumbered.
            get {return (CustomProperty.TypeKind)GetNative()->_GetType();}
            set {GetNative()->_SetType ((Bentley.DgnPlatform.CustomProperty.Type)value);}
            }
        /// <summary>
        /// Sets the custom type of the property. 
        /// </summary>
        public unsafe CustomPropertyType CustomType {set {GetNative()->_SetCustomType ((Bentley.DgnPlatform.CustomPropertyType*)value.GetNative());}}
        /// <summary>
        /// Returns true if the Type is Custom, false otherwise.
        /// </summary>
        public unsafe bool SupportsCustomType {get {return GetNative()->_SupportsCustomType();}}
        /// <summary>
        /// Returns or sets the type id of the property. 
        /// </summary>
        public unsafe uint TypeId {get {return GetNative()->_GetTypeId();} set {GetNative()->_SetTypeId (value);}}
        /// <summary>
        /// Returns true if supports units.
        /// </summary>
        public unsafe bool SupportsUnits {get {return GetNative()->_SupportsUnits();}}
        /// <summary>
        /// Returns or sets the priority of the property. 
        /// </summary>
        public unsafe int Priority {get {return GetNative()->_GetPriority();} set {GetNative()->_SetPriority (value);}}
        /// <summary>
        /// Returns or sets whether values of this property is an array or a scalar. 
        /// </summary>
        public unsafe bool IsArray {get {return GetNative()->_IsArray();} set {GetNative()->_SetIsArray (value);}}
        /// <summary>
        /// Returns true if the two objects are equivalent. 
        /// </summary>
        public unsafe bool CompareTo (CustomProperty other) { return GetNative()->_CompareTo (other.GetNative()); }
        /// <summary>
        /// Increment the priority of the property 
        /// </summary>
        public unsafe bool IncrementPriority() { return GetNative()->_IncrementPriority(); }
        /// <summary>
        /// Decrement the priority of the property 
        /// </summary>
        public unsafe bool DecrementPriority() { return GetNative()->_DecrementPriority(); }

        //----------------------------------------------------------------------------------------
        //! Type of user-defined properties exposed by CustomPropertyTypes and ItemTypeS.
        //----------------------------------------------------------------------------------------
        public enum TypeKind
            {
            /// <summary>
            /// These values are cast directly to and from the native property type, so each number
            /// must match its native counterpart.
            /// </summary>
            Boolean  = 0,
            DateTime = 1,
            Double   = 2,
            Integer  = 3,
            Point    = 4,
            String   = 5,
            Custom   = 6  //!< A custom type.
            } ;

        };//end CustomProperty

    //=======================================================================================
    //! Base type for collection of properties that may be applied to an element or other object.
    //! Ordinarily an application will never use this type; instead it will use the derived types CustomPropertyType and ItemType
    //! @ingroup CISIGroup
    //=======================================================================================
    public abstract partial class CustomPropertyContainer : ItemTypeLibraryComponent, IEnumerable<CustomProperty>
        {
        /// <summary>
        /// The native container is looked up by id in the library every time rather than cached, so
        /// it follows whatever the library currently holds for this id.
        /// </summary>
        private protected unsafe Bentley.DgnPlatform.CustomPropertyContainer* NativeContainer
            {
            get
                {
                Bentley.DgnPlatform.ItemTypeLibrary* nativelib = Library.GetNative();
                // If the library no longer holds a container with this id, the result may be null
                // and every member that dereferences it depends on that not happening.
                Bentley.DgnPlatform.CustomPropertyContainer* nativeContainer = Bentley.DgnPlatform.ItemTypeLibrary.GetPropertyContainerById ((uint) Id, nativelib); 
                return nativeContainer;
                }
            }//end NativeContainer

        /// <summary>
        /// Id and style are taken from the native container here; NativeContainer later resolves
        /// the pointer again from the library using that id.
        /// </summary>
        private protected unsafe CustomPropertyContainer (ItemTypeLibrary lib, Bentley.DgnPlatform.CustomPropertyContainer* native) :
                        base (lib, Bentley.DgnPlatform.CustomPropertyContainer.GetId(native), native->_GetStyle()) { }
        /// <summary>
        /// Returns true if the container is of type CustomPropertyType
        /// </summary>
        public abstract bool IsCustomType { get; }
        /// <summary>
        /// Returns the number of properties in this container. 
        /// </summary>
        public unsafe uint PropertyCount {get {return NativeContainer->_GetPropertyCount();}}

        /// <summary>
        /// The name of the container.
        /// </summary>
        public override unsafe string Name {get {return new string (NativeContainer->_GetName());} set {fixed (char* n = value) NativeContainer->_SetName (n);}}
        /// <summary>
        /// The name of the container preceded by the namespace. 
        /// </summary>
        public override unsafe string InternalName {get {return new string (NativeContainer->_GetInternalName());}}

        /// <summary>
        /// Returns the ECClass for this container. This provides an easy way for applications to inspect the ECClass.
        /// </summary>
        public unsafe Bentley.ECObjects.Schema.IECClass ECClass { get { return Bentley.DgnPlatformNET.DgnEC.DgnECManager.Manager.LocateManagedClass (NativeContainer->_GetECClass (), this.Library.File); } }

        /// <summary>
        /// Adds a new CustomProperty with a given name to this container.
        /// </summary>
        public CustomProperty AddProperty (string name) { return AddProperty (name, false); }
        /// <summary>
        /// Removes a CustomProperty from this container.
        /// </summary>
        public unsafe bool RemoveProperty (CustomProperty prop) { return NativeContainer->_RemoveProperty (prop.Id); }
        /// <summary>
        /// Returns true if there is already a CustomProperty of the same name in this container.
        /// </summary>
        public bool IsPropertyNameUsed (String name) { return null != GetPropertyByName (name); }

        /// <summary>
        /// Returns a non-generic enumerator over the properties of this container.
        /// </summary>
        public virtual System.Collections.IEnumerator RawGetEnumerator() { return GetEnumerator (); }

        /// <summary>
        /// The non-generic enumerator routes through the virtual RawGetEnumerator so that a derived
        /// class overriding it changes both enumeration paths.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return RawGetEnumerator(); }
        };

    //=======================================================================================
    //! A custom data type container that can be associated with a CustomItem, or a CustomProperty within an ItemType.
    //! @ingroup CISIGroup
    //=======================================================================================
    public partial class CustomPropertyType : CustomPropertyContainer
        {
        //! @private
        internal unsafe Bentley.DgnPlatform.CustomPropertyType* GetNative() { return (Bentley.DgnPlatform.CustomPropertyType*)NativeContainer; }

        /// <summary>
        /// A CustomPropertyType always reports true here; ItemType reports false, which is how
        /// callers tell the two container kinds apart.
        /// </summary>
        public override bool IsCustomType { get { return true; } }
        /// <summary>
        /// Returns true if the two objects are equivalent. 
        /// </summary>
        public unsafe bool CompareTo (CustomPropertyType other) { Bentley.DgnPlatform.CustomPropertyType* x = (Bentley.DgnPlatform.CustomPropertyType*)other.NativeContainer; return GetNative()->_CompareTo (x); }
        //! Returns true if this CustomPropertyType is currently referenced by an ECClass
        //! @private
        public unsafe bool IsReferenced { get { return GetNative()->_IsReferenced(); } }
        };

    //=======================================================================================
    //! A collection of CustomProperties that together define an item type.
    //! 
    //! @ingroup CISIGroup
    //=======================================================================================
    public partial class ItemType : CustomPropertyContainer
        {
        /// <summary>
        /// This cast is only valid because an ItemType's id always resolves to a native ItemType
        /// container in the library.
        /// </summary>
        internal unsafe Bentley.DgnPlatform.ItemType* GetNative() { return (Bentley.DgnPlatform.ItemType*)NativeContainer; }

        /// <summary>
        /// An ItemType is never a custom type container.
        /// </summary>
        public override bool IsCustomType {get {return false;}}

        /// <summary>
        /// Returns true if the two objects are equivalent.
        /// </summary>
        public unsafe bool CompareTo (ItemType other) { Bentley.DgnPlatform.ItemType* x = (Bentley.DgnPlatform.ItemType*)other.NativeContainer; return (GetNative()->_CompareTo (x)); }

        /// <summary>
        /// Reads and writes go straight to the native item type; there is no managed copy of this
        /// flag.
        /// </summary>
        public unsafe bool IsIdentifyingItem
            { get {return GetNative()->_IsIdentifyingItem();} set {GetNative()->_SetIsIdentifyingItem (value);} }

        /// <summary>
        /// Setting null clears the label property by passing a null native pointer; there is no
        /// getter.
        /// </summary>
        public unsafe CustomProperty LabelProperty
            { set {Bentley.DgnPlatform.CustomProperty* labelProperty;
                   // A non-null value is unwrapped to its native property before being handed to
                   // the item type.
                   if (null != value) labelProperty = value.GetNative();
                   else labelProperty = (Bentley.DgnPlatform.CustomProperty*)0;
                   GetNative()->_SetLabelProperty (labelProperty);}
            }

        };//end ItemType

    //=======================================================================================
    //! Argument structure passed to ChangeHandler for item type libraries.
    //----=======================================================================================
    public class ItemTypeLibraryChangedEventArgs
        {
        /// <summary>
        /// The fields are plain storage filled by the constructor; the properties can overwrite
        /// them afterwards.
        /// </summary>
        private ItemTypeLibrary m_before;
        private ItemTypeLibrary m_after;
        private StyleEventType m_type;
        private bool m_isUndoRedo;

        /// <summary>
        /// The status of the ItemTypeLibrary before the change 
        /// </summary>
        public ItemTypeLibrary Before { get { return m_before; } set { m_before = value; } } //! The status of the ItemTypeLibrary before the change
        /// <summary>
        /// The status of the ItemTypeLibrary after the change 
        /// </summary>
        public ItemTypeLibrary After { get { return m_after; } set { m_after = value; } } //!< The status of the item type library after the change
        /// <summary>
        /// Type of the event 
        /// </summary>
        public StyleEventType Type { get { return m_type; } set { m_type = value; } } //!< Type of the event
        //! IsUndoRedo == true if the change was undone or redone by the user.
        //!< Whether this change is the result of an undo or redo operation
        /// <summary>
        /// true if it was an undo or redo operation 
        /// </summary>
        public bool IsUndoRedo { get { return m_isUndoRedo; } set { m_isUndoRedo = value; } }

        //! Constructor for an event argument object.
            public ItemTypeLibraryChangedEventArgs (ItemTypeLibrary before, ItemTypeLibrary after, StyleEventType type, bool isUndoRedo)
            {
            m_before = before;
            m_after = after;
            m_type = type;
            m_isUndoRedo = isUndoRedo;
            }
        };//end ItemTypeLibraryChangedEventArgs
    } //end namespace
