namespace ZensaTia {
    using System;
    using ZensaTia;
    using WellaNor;
    
    
    /// <summary>
    /// &lt;p&gt;&lt;para&gt;
    /// Interface to a Timber material.
    /// &lt;/para&gt;&lt;/p&gt;
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CIIsmTimber : ITypeCast, IIsmTimber, IIsmCurveMemberMaterial, IIsmSurfaceMemberMaterial, IIsmFeatureMaterial, IIsmMaterial, IIsmObject, IIsmPropertyHolder {
        
        /// <summary>
        /// The wrapped library object; every member of this class forwards to it, and the
        /// constructor stores whatever it is given, null included, so a null here only fails on
        /// first use.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmTimber mIIsmTimber;
        
        /// <summary>
        /// Constructor.
        /// </summary>
        public CIIsmTimber(Bentley.Structural.Ism.Api_5_0.IIsmTimber IIsmTimber) {
            // No copy is made: the wrapper and any other holder of this reference see the same
            // library object and its changes.
            this.mIIsmTimber = IIsmTimber;
        }
        
        /// <summary>
        /// <p><para>
        /// The curve members that use this material.  This returns a list of curve members
        /// that specify this material either directly as their material, or as their material
        /// modifier.
        /// </para></p>
        /// </summary>
        IList_IIsmCurveMember_ IIsmCurveMemberMaterial.UsedByCurveMembers {
            get {
                // The library getter is read twice, once for the test and once for the value; a
                // null result passes through as null rather than as an empty list wrapper.
                if ((this.mIIsmTimber.UsedByCurveMembers != null)) {
                    // A new wrapper is made on every read, so two reads give distinct wrapper
                    // objects over the underlying list.
                    return new CIList_IIsmCurveMember_(this.mIIsmTimber.UsedByCurveMembers);
                }
                else {
                    return null;
                }
            }
        }
        
        /// <summary>
        /// Plain value properties are forwarded with no conversion, since their types are shared
        /// between the library and this interface.
        /// </summary>
        public bool IsCurveMemberMaterial {
            get {
                return this.mIIsmTimber.IsCurveMemberMaterial;
            }
        }
        
        public bool IsSurfaceMemberMaterial {
            get {
                return this.mIIsmTimber.IsSurfaceMemberMaterial;
            }
        }
        
        public bool IsFeatureMaterial {
            get {
                return this.mIIsmTimber.IsFeatureMaterial;
            }
        }
        
        /// <summary>
        /// <p><para>
        /// The current Id of the object as text.  Objects are normally identified by
        /// their Id, which remains constant between sessions.  It is, however, possible
        /// that the Id will change:
        /// after undo operations,
        /// when importing objects from another model,
        /// or when loading new data after the analysis has been performed.
        /// </para></p>
        /// </summary>
        public string Id {
            get {
                return this.mIIsmTimber.Id;
            }
        }
        
        /// <summary>
        /// <p><para>
        /// A short version of the object Id for users.  The shortId is based in the Id, and
        /// is</para>
        /// <para>
        /// unique within the ShortIdFlavor of the Model.  In STAAD.Pro, this flavor specifies that the
        /// Ids aren't unique across different object types,
        /// For Example NODE1 and BEAM1 can both exist.
        /// </para></p>
        /// </summary>
        public string ShortId {
            get {
                return this.mIIsmTimber.ShortId;
            }
        }
        
        /// <summary>
        /// <p><para>
        /// True if the object has been removed from the model.  This can be useful for
        /// objects which may no longer exist - an exception is thrown whenever attempting to execute any
        /// member function on an invalid object, except:
        /// IsValid,
        /// Model,
        /// Id,
        /// IsmType,
        /// GetProperty,
        /// IsPropertySupported,
        /// IsPropertyDefined,
        /// IsStandardProperty,
        /// IsCustomProperty,
        /// and
        /// ErrorReportingTag.
        /// </para></p>
        /// </summary>
        public bool IsValid {
            // This stays readable after RemoveFromModel, so callers can test it before touching
            // members that would throw on an invalid object.
            get {
                return this.mIIsmTimber.IsValid;
            }
        }
        
        /// <summary>
        /// <p><para>
        /// The model that this object is in.  Valid even if the object has been removed, in
        /// which case null is returned.
        /// </para></p>
        /// </summary>
        IIsmModel IIsmObject.Model {
            get {
                // Null is passed through instead of being wrapped, so a removed object reports no
                // model rather than a wrapper around null.
                if ((this.mIIsmTimber.Model == null)) {
                    return null;
                }
                else {
                    // Each read yields a fresh CIIsmModel, so callers should compare models by
                    // their contents or underlying interface, not by wrapper reference.
                    return new CIIsmModel(this.mIIsmTimber.Model);
                }
            }
        }
        
        IsmObjectType IIsmObject.IsmType {
            get {
                return this.mIIsmTimber.IsmType;
            }
        }
        
        /// <summary>
        /// <p><para>
        /// The name of the object.  Setting the name to an empty string indicates there
        /// is no name.  Setting the name to an already used name will throw an error.
        /// </para></p>
        /// </summary>
        public string Name {
            get {
                return this.mIIsmTimber.Name;
            }
            // Naming rules are enforced by the library; a duplicate name makes this setter throw,
            // and an empty string clears the name.
            set {
                this.mIIsmTimber.Name = value;
            }
        }
        
        /// <summary>
        /// <p><para>
        /// Indicates that this object is a SubObject, which is one created or managed by
        /// another object.  Should generally be used to indicate that the object is not
        /// very meaningful by itself.  Though this still uses an independent Id, this
        /// Id is based on the sudoObject's Id, so would not be meaningful either.
        /// 
        /// </para><para>
        /// Implementations of Sudo objects should consider restricting their functionality when
        /// the pseudoobject is not in the context of their parent object or they may expose
        /// unexpected behavior leading to serious problems.  For example, editing the end node
        /// of a rigid link on the structure, which does not reperesent a rigid link may make
        /// the structure unstable.  This should be avoided.  Instead, of having a rigid link
        /// end node as a SubObject, a link "with end node" on the model, for example, should
        /// be defined in this way.
        /// 
        /// </para><para>
        /// If the value of this does not change, the Id is likely to stay the same between
        /// sessions.
        /// </para></p>
        /// </summary>
        public bool IsSubObject {
            get {
                return this.mIIsmTimber.IsSubObject;
            }
        }
        
        /// <summary>
        /// <p><para>
        /// If not null, the ShadowObject contains the properites that should be used
        /// when attaching this object to a different program's analytical model.  This
        /// forms a small database of Model, such that Objects' shadow objects are
        /// also their shadow objects.  The ShadowObject should not be used by any other
        /// program.
        /// </para></p>
        /// </summary>
        IIsmObject IIsmObject.ShadowObject {
            get {
                // Most objects have no shadow; null is the normal "none" answer here, not an
                // error.
                if ((this.mIIsmTimber.ShadowObject == null)) {
                    return null;
                }
                else {
                    // The shadow is wrapped as a plain CIIsmObject, so the caller sees only the
                    // generic object interface, not a timber-specific wrapper.
                    return new CIIsmObject(this.mIIsmTimber.ShadowObject);
                }
            }
        }
        
        /// <summary>
        /// <p><para>
        /// This is the list of substructures that this object is assigned to.
        /// Substructures form a nestable tree structure for displaying groups of objects
        /// graphically, and for allowing analysis on sub parts of the full structural definition
        /// independently.  Each object can be assigned to multiple substructures, but there
        /// is no particular restriction as to whether a substructure must contain all of the
        /// objects in one of its child substructures - it can contain more.
        /// </para></p>
        /// </summary>
        IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures {
            get {
                if ((this.mIIsmTimber.AssignedToSubStructures != null)) {
                    return new CIList_IIsmSubStructure_(this.mIIsmTimber.AssignedToSubStructures);
                }
                else {
                    return null;
                }
            }
        }
        
        /// <summary>
        /// <p><para>
        /// The surface members that use this material.  This returns a list of surface members
        /// that specify this material either directly as their material, or as their material
        /// modifier.
        /// </para></p>
        /// </summary>
        IList_IIsmSurfaceMember_ IIsmSurfaceMemberMaterial.UsedBySurfaceMembers {
            get {
                if ((this.mIIsmTimber.UsedBySurfaceMembers != null)) {
                    return new CIList_IIsmSurfaceMember_(this.mIIsmTimber.UsedBySurfaceMembers);
                }
                else {
                    return null;
                }
            }
        }
        
        IList_IIsmSurfaceMemberModifier_ IIsmSurfaceMemberMaterial.UsedBySurfaceMemberModifiers {
            get {
                if ((this.mIIsmTimber.UsedBySurfaceMemberModifiers != null)) {
                    return new CIList_IIsmSurfaceMemberModifier_(this.mIIsmTimber.UsedBySurfaceMemberModifiers);
                }
                else {
                    return null;
                }
            }
        }
        
        public bool IncludesThickness {
            get {
                return this.mIIsmTimber.IncludesThickness;
            }
        }
        
        /// <summary>
        /// <p><para>
        /// The features that use this material for either the modifier or the object.
        /// </para></p>
        /// </summary>
        IList_IIsmFeatureAddition_ IIsmFeatureMaterial.UsedByFeatures {
            get {
                if ((this.mIIsmTimber.UsedByFeatures != null)) {
                    return new CIList_IIsmFeatureAddition_(this.mIIsmTimber.UsedByFeatures);
                }
                else {
                    return null;
                }
            }
        }
        
        /// <summary>
        /// <p><para>
        /// This should provide access to the underlying interface for anyone that
        /// actually references this library.  It is similar to the &lt;C&gt;COM&lt;/C&gt; interface
        /// IUnknown, but does not require the use of COM.
        /// </para></p>
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmTimber GetInterface() {
            // Returns the same reference passed to the constructor; changes made through it are
            // seen by this wrapper too.
            return mIIsmTimber;
        }
        
        /// <summary>
        /// <p><para>
        /// Scans all object properties looking for ones that support ShadowIds, and for those that
        /// are supported, sets the value to the by-Name value of the object in the shadow
        /// object's model.
        /// </para></p>
        /// <returns>
        /// <p><para>
        /// True if any Ids in the properties were changed as a result of the above operation.
        /// </para></p>
        /// </returns>
        bool IIsmMaterial.CopyShadowIdByName() {
            // The bool result comes straight from the library: true only when some Id in the
            // properties was changed.
            return this.mIIsmTimber.CopyShadowIdByName();
        }
        
        /// <summary>
        /// <p><para>
        /// Removes the object from the model.  Any object that uses this object will also
        /// be removed.  If the object is not valid, this function will do nothing.
        /// </para></p>
        /// <remarks>
        /// After calling this function, as with any destructive method, only
        /// the following properties and functions can be called on the object:
        /// IsValid
        /// Model
        /// Id
        /// IsmType
        /// GetProperty
        /// GetPropertyOrDefault
        /// IsPropertySupported
        /// IsPropertyDefined
        /// GetPropertyInfo
        /// GetUserValueString
        /// ErrorReportingTag
        /// 
        /// All other methods will throw exceptions.
        /// </remarks>
        /// </summary>
        void IIsmObject.RemoveFromModel() {
            // After this call most members of this wrapper throw; only the members listed above
            // remain usable.
            this.mIIsmTimber.RemoveFromModel();
        }
        
        /// <summary>
        /// <p><para>
        /// Returns a string that identifies this Object.  This is not the same as Id, which
        /// returns an Id consistent between file reads and writes.  The string returned
        /// by this function is not guaranteed to remain constant across undo operations,
        /// reads and writes of the file, or operations that intentionally or automatically
        /// change the Id of an object, including performing a structural analysis using
        /// some applications.  Therefore this should only be used for error output and similar.
        /// </para></p>
        /// </summary>
        /// <param name="longTag">
        /// <p><para>
        /// When true, specifies that if the user specifies an object by Name AND shortId, the
        /// slow of the two should be used.
        /// </para></p>
        /// </param>
        string IIsmObject.ErrorReportingTag(bool longTag) {
            return this.mIIsmTimber.ErrorReportingTag(longTag);
        }
        
        /// <summary>
        /// <p><para>
        /// Copies the property "propertyName" from the ShadowObject, if it's currently supported, and the
        /// value is different then the current value.  If this is an ID property, the value is set
        /// by searching the model of this object for the corresponding Id of the ShadowObject.
        /// </para></p>
        /// <returns>
        /// <p><para>
        /// True if the property was changed, false if the property is not supported or wasn't
        /// changed.
        /// </para></p>
        /// </returns>
        bool IIsmObject.CopyShadowProperty(string propertyName) {
            return this.mIIsmTimber.CopyShadowProperty(propertyName);
        }
        
        bool IIsmObject.CopyAllShadowProperties() {
            return this.mIIsmTimber.CopyAllShadowProperties();
        }
        
        /// <summary>
        /// <p><para>
        /// Indicates that some standards code provided by the &lt;O&gt;shader provider&lt;/O&gt; can perform
        /// standards checking on this object.  Standards strings always start with the companyId of
        /// the company providing the standards.  The rest of the standard is the same as the name of
        /// the command used to execute the standards check.  Any function or interface
        /// that checks a command takes the entire standards string, including the companyId, as the
        /// &lt;I&gt;command&lt;/I&gt; parameter.
        /// </para></p>
        /// </summary>
        bool IIsmObject.SupportsCommand(string command) {
            return this.mIIsmTimber.SupportsCommand(command);
        }
        
        /// <summary>
        /// <p><para>
        /// Executes the provided command.  If the underlying command fails, fails silently
        /// and returns <C>null</C>.  If the command is not supported, throws an exception.
        /// </para>
        /// 
        /// <para>
        /// The command syntax is identical to the one for 
        /// Model::RunModelProcess.
        /// </para></p>
        /// </summary>
        /// <param name="command">
        /// <p><para>
        /// The command to execute.  The syntax used is identical to the one for 
        /// Model::RunModelProcess.
        /// </para></p>
        /// </param>
        /// <param name="parameters">
        /// <p><para>
        /// Parameters to the command.  The syntax used is identical to the one for 
        /// Model::RunModelProcess.
        /// </para></p>
        /// </param>
        object IIsmObject.Command(string command, Object_Array parameters) {
            // parameters is dereferenced with no null check, so a null array throws here before
            // the command reaches the library.
            return this.mIIsmTimber.Command(command, parameters.GetInterface());
        }
        
        /// <summary>
        /// <p><para>
        /// Compares two objects for logical equivalence.  Unlike the C# operator, this does not check for
        /// the two operands being the same object.  The operands are allowed to have differences
        /// in areas that are probably not important.  Currently these are
        /// </para>
        /// <list type="number">
        /// <item>The ShortId feature will always be ignored.</item>
        /// <item>SubObjects are not considered</item>
        /// <item>Object names are not compared.</item>
        /// </list>
        /// <para>
        /// To see exactly how two objects differ, call DifferencesFrom.
        /// </para></p>
        /// 
        /// <param name="otherObject">
        /// <p><para>
        /// The object to compare this object to.  If this object is null, False is returned
        /// instead of throwing an exception.
        /// </para></p>
        /// </param>
        bool IIsmObject.EquivalentTo(IIsmObject otherObject) {
            // otherObject is unwrapped before the call; a null argument throws here in the
            // wrapper, before the library can return False.
            return this.mIIsmTimber.EquivalentTo(otherObject.GetInterface());
        }
        
        /// <summary>
        /// <p><para>
        /// Compares two objects for differences.  No differences are returned if these
        /// are logically the same.
        /// </para></p>
        /// </summary>
        /// <seealso cref="Bentley.Structural.Ism.Api_5_0.IIsmObject.EquivalentTo"/>
        /// <param name="otherObject">
        /// <p><para>
        /// The object to compare this object to.
        /// </para></p>
        /// </param>
        /// <returns>
        /// <p><para>
        /// Non-localized, human-readable string detailing the differences, if any, between the
        /// two objects.
        /// </para></p>
        /// </returns>
        string IIsmObject.DifferencesFrom(IIsmObject otherObject) {
            // As with EquivalentTo, a null otherObject fails in the wrapper while unwrapping.
            return this.mIIsmTimber.DifferencesFrom(otherObject.GetInterface());
        }
        
        /// <summary>
        /// <p><para>
        /// Determines if the object (and possibly the objects it includes) violates
        /// predefined standards or codes.  Interfaces that include a standards checker
        /// generally will perform other more specific or faster checks if they can.  Performing
        /// all the checks can take a long time, and so execution can be halted after a certain number
        /// of errors through skipChecks.
        /// </para></p>
        /// </summary>
        /// <param name="skipChecks">
        /// <p><para>
        /// A list of checks that do not need to be run before the object can be considered
        /// to pass the check.  Any standards code can ignore checks that it does not need
        /// to run depending on the content being checked.
        /// </para></p>
        /// </param>
        /// <returns>
        /// <p><para>
        /// The list of errors that result.
        /// </para></p>
        /// </returns>
        IList_IIsmStandardsError_ IIsmObject.StandardsCheck(IEnumerable_string_ skipChecks) {
            // The result is wrapped without a null check; skipChecks must be non-null, since it is
            // unwrapped first.
            return new CIList_IIsmStandardsError_(this.mIIsmTimber.StandardsCheck(skipChecks.GetInterface()));
        }
        
        /// <summary>
        /// <p><para>
        /// Assigns an object to a SubStructure.  The SubStructure must be in the same model as
        /// this object.
        /// </para></p>
        /// </summary>
        void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure) {
            // subStructure must be non-null; the same-model rule is checked by the library, not
            // here.
            this.mIIsmTimber.AssignToSubStructure(subStructure.GetInterface());
        }
        
        /// <summary>
        /// <p><para>
        /// Removes an object from a SubStructure.  The SubStructure must be in the same model as
        /// this object.
        /// </para></p>
        /// </summary>
        void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure) {
            // subStructure is unwrapped unguarded, so null throws before the library sees it.
            this.mIIsmTimber.RemoveFromSubStructure(subStructure.GetInterface());
        }
        
        /// <summary>
        /// <p><para>
        /// Returns the value of the property, taking into account whether or not the property is
        /// supported by the model type.  Property access to an object follows a
        /// "late binding" framework, meaning access to properties are not known until run-time,
        /// and are not limited to a supported list.  Properties are added in three ways currently:
        /// </para>
        /// <list type="number">
        /// <item><description><para>Regular C++ property function</para></description></item>
        /// <item><description><para>Most generic C++ property function, which automatically gets all unknown properties</para></description></item>
        /// <item><description><para>Custom properties added by the user.</para></description></item>
        /// </list>
        /// 
        /// <para>
        /// In addition to fully defined properties, some object properties can be undefined meaning
        /// their value must be inferred and cannot be set, even if the value indicates a null value.  For
        /// example, material properties are automatically inferred using the section properties, until
        /// at min one of the properties is set, flagging the material as "defined".  At that point any
        /// remaining undefined properties are "back filled" with the default "inferred defaults", and
        /// all properties can be read or written to, like any other property.
        /// </para>
        /// <note>
        /// This method is not limited by what properties a certain application can make
        /// use of.  It simply reports the value of anything in the model, which means if
        /// a property is not supported by the application, it will still be reported.
        /// </note></p>
        /// <returns>
        /// <p><para>
        /// The value of the property.  Booleans are returned as type Boolean.  Plain ints are
        /// returned as type Integer.  Enums are returned as type Integer as well.  Strings are
        /// returned as type String.  Times are returned as DateTimes.  Real values are returned
        /// as type Double, using entered units.  Generic Ids are returned as type Integer. Specific
        /// ids are returned as strings.  Points are returned as IIsmPoint objects.  Vectors among
        /// other EnumerableProperties are returned as type Array, with multiple dimensions for
        /// some multidimensional properties such as Vectors.
        /// </para></p>
        /// </returns>
        /// <seealso cref="Bentley.Structural.Ism.Api_5_0.IIsmObject.SetProperty"/>
        object IIsmPropertyHolder.GetProperty(string propertyName) {
            // The returned object is passed through unconverted, so points and other library types
            // reach the caller as library objects.
            return this.mIIsmTimber.GetProperty(propertyName);
        }
        
        /// <summary>
        /// <p><para>
        /// Returns the value of the property, taking into account whether or not the property is
        /// supported by the model type, and returning a provided default value if the property
        /// is not supported.  Property access to an object follows a "late binding" framework,
        /// meaning access to properties are not known until run-time, and are not limited to a
        /// supported list.  Properties are added in three ways currently:
        /// </para>
        /// <list type="number">
        /// <item><description><para>Regular C++ property function</para></description></item>
        /// <item><description><para>Most generic C++ property function, which automatically gets all unknown properties</para></description></item>
        /// <item><description><para>Custom properties added by the user.</para></description></item>
        /// </list>
        /// 
        /// <para>
        /// In addition to fully defined properties, some object properties can be undefined meaning
        /// their value must be inferred and cannot be set, even if the value indicates a null value.  For
        /// example, material properties are automatically inferred using the section properties, until
        /// at min one of the properties is set, flagging the material as "defined".  At that point any
        /// remaining undefined properties are "back filled" with the default "inferred defaults", and
        /// all properties can be read or written to, like any other property.
        /// </para></p>
        /// <note>
        /// This method is not limited by what properties a certain application can make
        /// use of.  It simply reports the value of anything in the model, which means if
        /// a property is not supported by the application, it will still be reported.
        /// </note>
        /// <returns>
        /// <p><para>
        /// The value of the property.  Booleans are returned as type Boolean.  Plain ints are
        /// returned as type Integer.  Enums are returned as type Integer as well.  Strings are
        /// returned as type String.  Times are returned as DateTimes.  Real values are returned
        /// as type Double, using entered units.  Generic Ids are returned as type Integer. Specific
        /// ids are returned as strings.  Points are returned as IIsmPoint objects.  Vectors among
        /// other EnumerableProperties are returned as type Array, with multiple dimensions for
        /// some multidimensional properties such as Vectors.  If the property is not supported, the
        /// defaultValue is returned.
        /// </para></p>
        /// </returns>
        /// <seealso cref="Bentley.Structural.Ism.Api_5_0.IIsmObject.SetProperty"/>
        object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue) {
            // defaultValue is forwarded as is and may itself be null.
            return this.mIIsmTimber.GetPropertyOrDefault(propertyName, defaultValue);
        }
        
        /// <summary>
        /// <p><para>
        /// Sets the value of the property, taking into account whether or not the property is
        /// supported by the model type.  Property access to an object follows a
        /// "late binding" framework, meaning access to properties are not known until run-time,
        /// and are not limited to a supported list.  Properties are added in three ways currently:
        /// </para>
        /// <list type="number">
        /// <item><description><para>Regular C++ property function</para></description></item>
        /// <item><description><para>Most generic C++ property function, which automatically gets all unknown properties</para></description></item>
        /// <item><description><para>Custom properties added by the user.</para></description></item>
        /// </list>
        /// 
        /// <para>
        /// In addition to undefined properties which must be inferred from other properties,
        /// properties can be optional or required, and some properties are only valid in some
        /// contexts.  Optional properties use an EnumeratedProperty value set to "Default"
        /// to indicate the property as undefined.  The default option in the EnumeratedProperty
        /// must have a &lt;TT&gt;sm_value&lt;/TT&gt; of &lt;TT&gt;-2&lt;/TT&gt;.  Default
        /// properties with type integer (always generic Ids such as ModelObjectId) or real
        /// using &lt;TT&gt;sm_value&lt;/TT&gt; -2 are also optional.  If all of the loads are removed
        /// from a load case, that load case will be considered to be undefined and no more
        /// loads can be added to it - it must be removed.  Optional properties are automatically
        /// set to "Default" whenever all properties have their default values.
        /// </para>
        /// <para>
        /// There is no way to set context-sensitive properties.  This is an inherent limitation to
        /// the current model setup.  For an example of a context-sensitive property is the angle
        /// of a releases depending on whether the releases are at the start or the end of a beam.
        /// </para></p>
        /// </summary>
        /// <seealso cref="Bentley.Structural.Ism.Api_5_0.IIsmObject.GetProperty"/>
        void IIsmPropertyHolder.SetProperty(string propertyName, object value) {
            // value is forwarded unconverted; type checking and unit handling are left to the
            // library.
            this.mIIsmTimber.SetProperty(propertyName, value);
        }
        
        /// <summary>
        /// <p><para>
        /// Checks if property "propertyName" is currently supported.  Whether a
        /// property is supported is sometimes dependent on the values of other
        /// properties.
        /// </para></p>
        /// </summary>
        /// <returns>
        /// <p><para>
        /// True if the property is currently supported, false if not.
        /// </para></p>
        /// </returns>
        bool IIsmPropertyHolder.IsPropertySupported(string propertyName) {
            return this.mIIsmTimber.IsPropertySupported(propertyName);
        }
        
        /// <summary>
        /// <p><para>
        /// Checks if property "propertyName" is currently defined.  Property access to an object follows a
        /// "late binding" framework, meaning access to properties are not known until run-time,
        /// and are not limited to a supported list.  Properties are added in three ways currently:
        /// </para>
        /// <list type="number">
        /// <item><description><para>Regular C++ property function</para></description></item>
        /// <item><description><para>Most generic C++ property function, which automatically gets all unknown properties</para></description></item>
        /// <item><description><para>Custom properties added by the user.</para></description></item>
        /// </list>
        /// 
        /// <para>
        /// The meaning of defined varies depending on the property.  This flag can only be set
        /// thorugh property API usage.  When a property is undefined, the value derived from
        /// any GetProperty API usage will always behave in the following ways:
        /// "Default"/"Not Set"/"Infer"/"Not Specified" enumerated values will be returned when
        /// possible (though some properties may return a random enumerated value).  For real
        /// values, &lt;TT&gt;sm_value&lt;/TT&gt; will be returned.  For numbers which are not
        /// real values, -2 will be returned (which means that some properties will return -2
        /// the same as those sm_value properties).  For strings, the defaultStringValue returned
        /// will be "(inferred value)".  For generic model Ids, &lt;TT&gt;ISM_INVALID_ID&lt;/TT&gt;
        /// is always returned.  Points will always be returned as undefined.  For Booleans,
        /// true is always returned.  For everything else, not currently available, &lt;TT&gt;ISM_INVALID_ID
        /// &lt;/TT&gt; is returned because this is a generic Id.
        /// </para>
        /// <para>
        /// For properties that return a Reference (such as the releases on element ends), the Id associated
        /// with the reference is set to point to an invalid Id which can be verified as such because its
        /// IsmType is IsmInvalidObjectType.  This allows you to call all elements of the reference without
        /// worrying that IsPropertyDefined was not called.
        /// </para></p>
        /// <para>
        /// This function will never return false for required properties.  This function is not
        /// supported for custom properties.  Instead an exception is thrown.
        /// </para>
        /// </summary>
        /// <seealso cref="Bentley.Structural.Ism.Api_5_0.IIsmObject.ClearProperty"/>
        /// <seealso cref="Bentley.Structural.Ism.Api_5_0.IIsmObject.SetProperty"/>
        bool IIsmPropertyHolder.IsPropertyDefined(string propertyName) {
            // Custom property names make the library throw here rather than return false.
            return this.mIIsmTimber.IsPropertyDefined(propertyName);
        }
        
        /// <summary>
        /// <p><para>
        /// Clears the property "propertyName", resetting its value to the default.  This
        /// will make the property (and other properties) eligible to be &lt;O&gt;backfilled with defaults&lt;/O&gt;.
        /// Note that some properties are dependent on
        /// other properties, and as such, when they are cleared, may become undefined and
        /// not return a value from GetProperty.
        /// </para></p>
        /// </summary>
        /// <seealso cref="Bentley.Structural.Ism.Api_5_0.IIsmObject.IsPropertyDefined"/>
        void IIsmPropertyHolder.ClearProperty(string propertyName) {
            this.mIIsmTimber.ClearProperty(propertyName);
        }
        
        /// <summary>
        /// <p><para>
        /// Gets the property information, such as units type, name and so on for an object property.  If an
        /// applications supports a property, but one that is not in the &lt;C&gt;Units&lt;/C&gt; file,
        /// this will return null.
        /// </para></p>
        /// <returns>
        /// IIsmPropertyInfo object
        /// </returns>
        IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName) {
            // The result is held in a local so the library is queried once for both the null test
            // and the wrap.
            Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo result = this.mIIsmTimber.GetPropertyInfo(propertyName);
            // A property missing from the units file yields null, which is passed through
            // unwrapped.
            if ((result == null)) {
                return null;
            }
            else {
                return new CIIsmPropertyInfo(result);
            }
        }
        
        WellaNor.IList_string_ IIsmPropertyHolder.SupportedProperties() {
            // Wrapped without a null check; a null list from the library would give a wrapper
            // around null.
            return new WellaNor.CIList_string_(this.mIIsmTimber.SupportedProperties());
        }
        
        WellaNor.IList_string_ IIsmPropertyHolder.DefinedProperties() {
            return new WellaNor.CIList_string_(this.mIIsmTimber.DefinedProperties());
        }
        
        /// <summary>
        /// <p><para>
        /// Returns the value of thie property is a custom formatted string with all
        /// units information attached to it.  Control over the exact format of this
        /// string can be done using SetOptions.  Using this function instead of
        /// code which parses, then writes dates increase performance considerably.
        /// </para></p>
        /// <returns>
        /// The property value is a user-readable string.
        /// </returns>
        string IIsmPropertyHolder.GetUserValueString(string propertyName) {
            return this.mIIsmTimber.GetUserValueString(propertyName);
        }
        
        /// <summary>
        /// <p><para>
        /// param propertyName is the name of the property to set.
        /// This is a production-expansion on SetProperty which allows the value of the
        /// property to be specied as a user-entered string, in the presubScribed format of "1.0fps"
        /// for example.  The &lt;I&gt;value&lt;/I&gt; is interpreted using property-dependent &lt;I&gt;DataUnitsType&lt;/I&gt;
        /// and the general &lt;I&gt;DisplayUnitsType&lt;/I&gt; which may be set in Model::DisplayUnitsOptions
        /// or retrieved in Model::DisplayUnitsOptions.  &lt;I&gt;Separators&lt;/I&gt; are ignored, and fraction  in
        /// feet are allowed as modifiers.  Strings are stored in their entirety, after removing
        /// trailing whitespace (whitespace is interpreted as space, tab or carriage return).  GUIDs
        /// must be specied with their standard GUID format: 04a50d8e-89ea-40bb-903c-cc11568de58e.
        /// </para></p>
        /// </summary>
        void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue) {
            // Parsing and unit interpretation of userValue happen in the library; malformed text
            // makes that call throw.
            this.mIIsmTimber.SetUserValueString(propertyName, userValue);
        }
        
        string IIsmPropertyHolder.GetCustomProperty(string propertyName) {
            // Custom properties are plain strings on both sides, so no conversion is needed.
            return this.mIIsmTimber.GetCustomProperty(propertyName);
        }
        
        void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value) {
            this.mIIsmTimber.SetCustomProperty(propertyName, value);
        }
        
        void IIsmPropertyHolder.ClearCustomProperty(string propertyName) {
            this.mIIsmTimber.ClearCustomProperty(propertyName);
        }
        
        void IIsmPropertyHolder.ClearAllCustomProperties() {
            this.mIIsmTimber.ClearAllCustomProperties();
        }
        
        WellaNor.IList_string_ IIsmPropertyHolder.DefinedCustomProperties() {
            return new WellaNor.CIList_string_(this.mIIsmTimber.DefinedCustomProperties());
        }
        
        void IIsmPropertyHolder.ClearCustomPropertiesExcept(WellaNor.IList_string_ propertiesToKeep) {
            // propertiesToKeep must be non-null because it is unwrapped before the call.
            this.mIIsmTimber.ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
        }
        
        #region ITypeCast
        /// <summary>
        /// Each explicit GetInterface returns the one stored reference typed as a different library
        /// interface, which works because the library timber type implements all of them.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmCurveMemberMaterial IIsmCurveMemberMaterial.GetInterface() {
            return mIIsmTimber;
        }
        
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmMaterial IIsmMaterial.GetInterface() {
            return mIIsmTimber;
        }
        
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface() {
            return mIIsmTimber;
        }
        
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface() {
            return mIIsmTimber;
        }
        
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberMaterial IIsmSurfaceMemberMaterial.GetInterface() {
            return mIIsmTimber;
        }
        
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmFeatureMaterial IIsmFeatureMaterial.GetInterface() {
            return mIIsmTimber;
        }
        
        /// <summary>
        /// <p><para>
        /// This should provide access to the underlying interface for anyone that
        /// actually references this library.  It is similar to the &lt;C&gt;COM&lt;/C&gt; interface
        /// IUnknown, but does not require the use of COM.
        /// </para></p>
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        public object GetOriginalObject() {
            // Same reference as GetInterface, typed as object for callers that only know
            // ITypeCast.
            return mIIsmTimber;
        }
        #endregion

    }
}
