using System;
using System.Runtime.InteropServices;

using Bentley.GeometryNET;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;
using Bentley.ECObjects.Instance;
using Bentley.ECSystem.Extensibility;
using Bentley.EC.Persistence;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects;
using Bentley.EC.Persistence.Query;

using DgnModel = Bentley.DgnPlatformNET.DgnModel;

namespace Bentley.Structural.Ism.DgnRepository.Support
{
    /// <summary>
    /// Ism graphics producer for FeatureAddition instances.
    /// </summary>
    [ECExtension]
    public partial class IsmFeatureAdditionGraphics : IsmGraphicsProducer, IIsmDependentInstanceGraphicsProducer
    {
        #region IsmFeatureAdditionGraphics Overrides
        /// <summary>
        /// Gets the name of the ECClass corresponding to this instance.
        /// This allows reduction of the switch scope in calls to methods in this class.
        /// </summary>
        public override string ECClassName { get { return IsmSchemaConstants.FeatureAddition; } }

        /// <summary>
        /// Gets this instance as an IIsmInstanceGraphicsProducer.
        /// </summary>
        public override IIsmInstanceGraphicsProducer InstanceGraphicsProducer { get { return this; } }
        #endregion
        #region IIsmDependentInstanceGraphicsProducer Implementations
        /// <summary>
        /// When the ECInstance has changed, an update request is triggered.
        /// </summary>
        /// <param name="eeh">The resulting edit element.</param>
        /// <param name="existingEh">The current element.</param>
        /// <param name="dgnModel">The model containing the element referenced by existingEh, needed only for geometry scaling.</param>
        /// <param name="instance">The corresponding ECInstance.</param>
        /// <param name="changeSet">Not needed for graphic producers.</param>
        /// <returns>True if successful, false otherwise.</returns>
        [return: MarshalAs (UnmanagedType.U1)]
        unsafe public virtual bool UpdateGraphicRepresentation (DgnPlatform.EditElementHandle* eeh, DgnPlatform.ElementHandle* existingEh, DgnModel dgnModel, IECInstance instance, ChangeSet changeSet)
        {
            // Any change rebuilds the whole graphic; the change set is not examined.
            return CreateGraphicRepresentation (eeh, dgnModel, instance);
        }
        #endregion
        #region IsmFeatureAdditionGraphics Private Members
        private void GetSolidPresentation (ref string presentationName, ref string levelNameArg, IECInstance instance, IECInstance member)
        {
            // A null member gives neither kind, and the plain "Feature" presentation with an empty
            // level argument follows.
            bool isCurveMember = (null != member) ? member.ClassDefinition.Name.Equals (IsmSchemaConstants.CurveMember) : false;
            bool isSurfaceMember = (null != member) ? member.ClassDefinition.Name.Equals (IsmSchemaConstants.SurfaceMember) : false;

            // A material on the feature itself takes precedence over the member's material.
            IECInstance material = RelationshipHelper.FindRelatedInstance (instance, IsmSchemaConstants.FeatureAddition_Material);
            // material might come from related Member or one of its children
            if (null == material) {
                if (isCurveMember) {
                    material = RelationshipHelper.FindRelatedInstance (member, IsmSchemaConstants.CurveMember_Material);
                } else if (isSurfaceMember) {
                    material = RelationshipHelper.FindRelatedInstance (member, IsmSchemaConstants.SurfaceMember_Material);
                }
            }

            int materialType = MaterialHelper.GetType (material);
            // Both kinds stay 0 when the member or its property is missing, or when the value is
            // not an integer.
            int systemKind = 0;
            int useKind = 0;

            if (null != member) {
                IECPropertyValue value = member.GetPropertyValue (IsmSchemaConstants.SystemKind);
                if (null != value) {
                    value.TryGetIntValue (out (systemKind));
                }

                value = member.GetPropertyValue (IsmSchemaConstants.Use);
                if (null != value) {
                    value.TryGetIntValue (out (useKind));
                }
            }

            if (isCurveMember) {
                // For example, material type name "Steel" becomes presentation "SteelFeature".
                presentationName = IsmPresentationManager.GetInstance ().GetCurveMemberMaterialTypeName (materialType, systemKind) + "Feature";
                levelNameArg = IsmPresentationManager.GetInstance ().GetCurveMemberUseLevelArg (useKind);
            } else if (isSurfaceMember) {
                presentationName = IsmPresentationManager.GetInstance ().GetSurfaceMemberMaterialTypeName (materialType, systemKind) + "Feature";
                levelNameArg = IsmPresentationManager.GetInstance ().GetSurfaceMemberUseLevelArg (useKind);
            } else {
                presentationName = "Feature";
                levelNameArg = "";
            }
        }
        #endregion
    }
}
