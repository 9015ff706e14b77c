/*
 * Describes properties that refer to other model objects, held as EC relationships rather than
 * stored values. IsmReferencePropertyInfo reads and writes the related instance through
 * IsmRelationshipHelper, using a relationship name and direction. It writes references as user
 * strings of the form (Name)(TypeLabel)Id and resolves them back by id within the owning model.
 * Clearing sets the relationship to null, and a value from another model is rejected.
 * IsmAbstractReferenceListPropertyInfo only marks a property as a reference list and records its
 * requirement.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Structural.PropertyCatalog;

namespace Bentley.Structural.Ism.ApiImp {
    internal class IsmReferencePropertyInfo : IsmPropertyInfo {

        private readonly string m_ecRelationshipName;
        private readonly bool m_requiredRelationship;
        private readonly RelatedInstanceDirection m_ecRelationshipDirection;

        public override bool IsReferenceProperty {
            get {
                return true;
                }
            }

        /// <summary>
        /// Only a forward relationship direction makes the property controlling.
        /// </summary>
        public override bool IsControllingReferenceProperty {
            get {
                return (m_ecRelationshipDirection == RelatedInstanceDirection.Forward);
                }
            }

        public string EcRelationshipName {
            get {
                return m_ecRelationshipName;
                }
            }

        public RelatedInstanceDirection EcRelationshipDirection {
            get {
                return m_ecRelationshipDirection;
                }
            }

        public bool RequiredRelationship {
            get {
                return m_requiredRelationship;
                }
            }

        /// <summary>
        /// A required relationship or a backward direction makes the property non-editable under
        /// change management; only optional forward references qualify.
        /// </summary>
        public override bool IsChangeManagementEditable {
            get {
                if (RequiredRelationship) {
                    return false;
                }
                if (EcRelationshipDirection == RelatedInstanceDirection.Backward) {
                    return false;
                    }
                return true;
                }
            }

        public IsmReferencePropertyInfo (string propertyName,
                                         Api firstApiSupported, 
                                         Api lastApiSupported,
                                         Type valueType,
                                         PropertyEditability editability,
                                         ReferenceRequirement requirement,
                                         string ecRelationshipName,
                                         RelatedInstanceDirection ecRelationshipDirection)
            : base (propertyName,
                    firstApiSupported, 
                    lastApiSupported, 
                    valueType,
                    editability) {

            m_ecRelationshipName = ecRelationshipName;
            m_ecRelationshipDirection = ecRelationshipDirection;
            // Only ReferenceRequirement.Required marks the relationship as required; every other
            // value leaves it optional.
            m_requiredRelationship = requirement == ReferenceRequirement.Required;
        }

        /// <summary>
        /// Reference values are formatted from the owning instance by the overload below, so this
        /// property-value overload always raises an internal error.
        /// </summary>
        protected override string InternalGetUserValueString (IECPropertyValue ecValue, int significantFigures) {
            IsmExceptionHelper.ThrowInternalError ("This method should never be called for this class.");
            return null;
            }

        protected override string InternalGetUserValueString (IECInstance ecInstance, int significantFigures) {

            IECInstance value = GetRelatedInstance (ecInstance);

            string userString = GenerateUserString (value);

            return userString;
            }

        /// <summary>
        /// Looks up the related instance with null as the model argument, unlike
        /// InternalForceGetProperty, which passes the instance's model.
        /// </summary>
        public IECInstance GetRelatedInstance (IECInstance ecInstance) {
            IECInstance relatedInstance = IsmRelationshipHelper.GetRelationship (EcRelationshipName,
                                                                                 EcRelationshipDirection,
                                                                                 ecInstance,
                                                                                 null);
            return relatedInstance;
            }

        /// <summary>
        /// The user string is resolved by id within the model that owns ecInstance, so an object
        /// from another model cannot be found this way.
        /// </summary>
        protected override void InternalSetUserValueString (IECInstance ecInstance, string userValue) {

            IsmModel model = IsmPropertyHolder.RealModelFromInstance (ecInstance);

            IsmObject ismValue = ParseUserString (userValue, model);

            SetProperty (ecInstance, ismValue);
            }

        /// <summary>
        /// Builds (Name)(TypeLabel)Id and drops the name part when Name is null. An object named
        /// Beam A with label Beam and id 42 gives (Beam A)(Beam)42, and an unnamed one gives
        /// (Beam)42. A null instance gives the not-set string.
        /// </summary>
        public static string GenerateUserString (IECInstance internalValue) {

            if (internalValue == null) {
                return IsmTranslation.PropertyNotSetString;
                }

            string userString = "";

            IECPropertyValue namePropValue = internalValue ["Name"];
            if (! namePropValue.IsNull) {
                userString += "(" + namePropValue.StringValue + ")";
                }

			IECClass ecClass = internalValue.ClassDefinition;
            string meaningfulTypeName = IsmSchema.GetIsmTypeDisplayLabel (ecClass);
            userString += "(" + meaningfulTypeName + ")";

			string idAsString = internalValue ["Id"].StringValue;
            userString += idAsString;

            return userString;
            }

        /// <summary>
        /// An empty or not-set string means no reference and returns null. Otherwise up to two
        /// leading parenthesised groups are stripped and the remainder is looked up as an id, so
        /// (Beam A)(Beam)42, (Beam)42 and 42 all resolve to id 42.
        /// </summary>
        public static IsmObject ParseUserString (string userValue, IsmModel ismModel) {

            if (userValue.Equals ("") || userValue.Equals (IsmTranslation.PropertyNotSetString)) {
                return null;
                }

            string workingString = userValue;

            // Strip the NAME and TYPENAME and leave the id
            for (int i = 0; i < 2; i++) {
                if (workingString.StartsWith ("(")) {
                    int indexOfClosingParen = workingString.IndexOf (')');
                    if (indexOfClosingParen == -1) {
                        IsmExceptionHelper.ThrowArgumentInvalid ("userValue", "userValue ID \"" + userValue + "\" does not have balanced parentheses.");
                        }
                    // A closing parenthesis at the very end would leave an empty id, so that input
                    // is rejected.
                    if (indexOfClosingParen == workingString.Length - 1) {
                        IsmExceptionHelper.ThrowArgumentInvalid ("userValue", "userValue ID \"" + userValue + "\" does not have an ID after parentheses.");
                        }
                    workingString = workingString.Substring (indexOfClosingParen + 1);
                    }
                }

            string idStr = workingString;
            IsmObject ismValue = ismModel.FindObject (idStr);

            // An id that no object in the model carries raises an argument error rather than
            // returning null.
            if (ismValue == null) {
                IsmExceptionHelper.ThrowArgumentInvalid ("userValue", "UserValue ID \"" + idStr + "\" does not correspond to an IIsmObject.");
                }

            return ismValue;
            }

        /// <summary>
        /// Clearing sets the relationship target to null, using the model of the instance.
        /// </summary>
        protected override void InternalForceClearProperty (IECInstance ecInstance) {
                    
            IsmRelationshipHelper.SetRelationship (EcRelationshipName,
                                                   EcRelationshipDirection,
                                                   ecInstance,
                                                   null,
                                                   IsmPropertyHolder.RealModelFromInstance (ecInstance));
            }

        /// <summary>
        /// The property counts as defined exactly when a related object is found through
        /// ForceGetProperty.
        /// </summary>
        public override bool IsPropertyDefined (IECInstance ecInstance) {
            return (ForceGetProperty (ecInstance) != null);
            }

        protected override object InternalForceGetProperty (IECInstance ecInstance) {

            IECInstance relatedInstance = IsmRelationshipHelper.GetRelationship (EcRelationshipName,
                                                                                 EcRelationshipDirection,
                                                                                 ecInstance,
                                                                                 IsmPropertyHolder.RealModelFromInstance (ecInstance));
            if (relatedInstance == null) {
                return null;
                }

            // The related EC instance is wrapped back into its IsmObject for the API.
            return IsmWrapper.IsmObjectFromEcInstance (relatedInstance);
            }

        protected override void InternalForceSetProperty (IECInstance ecInstance, object newValue) {

            if (newValue == null) {
                InternalForceClearProperty (ecInstance);
                return;
                }

            CheckLegalType (newValue);

            IsmModel model = IsmPropertyHolder.RealModelFromInstance (ecInstance);

            // Make sure the valueToSet is legal.  Get its internal object
            IsmPropertyHolder objPropertyHolder = (IsmPropertyHolder) newValue;
            // The target must belong to the same model as ecInstance; otherwise an argument error
            // is raised before the relationship is touched.
            if (objPropertyHolder.Model != model) {
                IsmExceptionHelper.ThrowArgumentInvalid ("newValue", "Cannot set an IIsmObject from a different IIsmModel as a property value");
                }

            // The relationship points at the target's own EC instance, not at the holder object
            // passed in.
            IsmRelationshipHelper.SetRelationship (EcRelationshipName,
                                                   EcRelationshipDirection,
                                                   ecInstance,
                                                   objPropertyHolder.EcInstance,
                                                   model);			
            }

        public override void Debug_CheckConsistency (IECClass ecClass) {
			IECSchema ismSchema = IsmSchema.GetSchema ();

            IECClass thisClass = ismSchema[EcRelationshipName];

            var ecRelClass = thisClass as IECRelationshipClass;
            object relAttribValue = IsmEcAttributeFactory.Get (ecRelClass);

            RelatedInstanceDirection direction = EcRelationshipDirection;
            }
        }

    /// <summary>
    /// Unlike the single-reference class, this holds no relationship name or direction, only the
    /// requirement and the list flags.
    /// </summary>
    public abstract class IsmAbstractReferenceListPropertyInfo : IsmPropertyInfo {

        private readonly bool m_requiredRelationship;
        private readonly ReferenceRequirement m_referenceRequirement;

        public override bool IsReferenceListProperty {
            get {
                return true;
                }
            }

        public override bool IsListProperty {
            get {
                return true;
                }
            }

        public bool RequiredRelationship {
            get {
                return m_requiredRelationship;
                }
            }

        public ReferenceRequirement ReferenceRequirement {
            get {
                return m_referenceRequirement;
                }
            }

        protected IsmAbstractReferenceListPropertyInfo (string propertyName, 
                                                        Api firstApiSupported, 
                                                        Api lastApiSupported, 
                                                        Type valueType,
                                                        PropertyEditability editability,
                                                        ReferenceRequirement requirement)
            : base (propertyName, 
                    firstApiSupported, 
                    lastApiSupported, 
                    valueType,
                    editability) {

            // The raw requirement is kept alongside the derived flag, so values other than
            // Required stay distinguishable through ReferenceRequirement.
            m_requiredRelationship = requirement == ReferenceRequirement.Required;
            m_referenceRequirement = requirement;
        }
    }
}
