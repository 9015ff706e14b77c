/*
 * Models a cross-section whose shape is assembled from its component sub-objects, each of which
 * places the shape of another constant section. RebuildShape takes the components in index order
 * and moves each selected shape so the chosen placement point sits at the origin, rotates it, then
 * offsets it. It merges every resulting surface into one multi-surface centred on its centroid and
 * stores that as the Shape property. The Shape getter rebuilds lazily when the stored shape is
 * null, EnsureCachesUpdated rebuilds eagerly, and ComponentGeometryChanged clears the shape. The
 * version 3, 4 and 5 interface members forward to the public members.
 */
namespace Bentley.Structural.Ism.ApiImp
{
    using System;
    using System.Collections.Generic;
    using Api3 = Bentley.Structural.Ism.Api_3_0;
    using Api4 = Bentley.Structural.Ism.Api_4_0;
    using Api5 = Bentley.Structural.Ism.Api_5_0;

    public class IsmBuiltUpSection : IsmConstantSection, Api3.IIsmBuiltUpSection, Api4.IIsmBuiltUpSection, Api5.IIsmBuiltUpSection
    {
        // ================================ Static Functions ================================
        #region Static Functions

        protected static IsmPropertyHolderInfo s_propertyHolderInfo;

        /// <summary>
        /// Runs once before the type is first used, registering the inherited section properties
        /// first and then the Components list.
        /// </summary>
        static IsmBuiltUpSection()
        {
            s_propertyHolderInfo = new IsmPropertyHolderInfo(Api5.IsmObjectType.BuiltUpSection, "IsmBuiltUpSection");
            InitializePropertyHolderInfo(s_propertyHolderInfo);
        }

        /// <summary>
        /// Calling this empty static method causes the static constructor to run, so the property
        /// metadata is registered beforehand.
        /// </summary>
        public static void InitializeClass()
        {
        }

        protected static void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
        {
            IsmConstantSection.InitializePropertyHolderInfo(info);
            // Components is a readable reverse reference list for versions V1 through V5, filled
            // from components that point back to this section through the named relationship.
            info.AddReverseReferenceListPropertyWithEcClass
                ("Components", Api.V1, Api.V5,
                 "IsmBuiltUpSectionComponent_BuiltUpSection",
                 PropertyEditability.Readable, ReferenceRequirement.Optional, typeof(IsmBuiltUpSectionComponent));
        }
        #endregion


        // ================================ Constructors ================================
        #region Constructors

        public IsmBuiltUpSection(Bentley.ECObjects.Instance.IECInstance ecInstance, IsmModel ismModel)
            : base(ecInstance, ismModel)
        {
        }

        protected override IsmPropertyHolderInfo PropertyHolderInfo()
        {
            return s_propertyHolderInfo;
        }
        #endregion


        // ================================ Base Class Overrides ================================
        #region Base Class Overrides

        public override void StandardsCheck(IsmStandardsCheckResults checkResults)
        {
            base.StandardsCheck(checkResults);
            // Records a standards-check entry under "Components.Required" when the section has no
            // components.
            checkResults.CheckNonEmpty("Components.Required", this, Components, "At least one component is required.");
        }

        /// <summary>
        /// The tag is the section name followed by the short tag of each component in index order,
        /// or a translated placeholder when there are none.
        /// </summary>
        public override string ChangeManagementUiTag(UiTagLength tagLength)
        {
            List<string> tagList = new List<string>();
            tagList.Add(Name);

            IList<IsmBuiltUpSectionComponent> components = ComponentsInIndexOrder;
            if (components.Count == 0)
                tagList.Add(IsmTranslation.Translate("(no components)"));
            else
            {
                foreach (IsmBuiltUpSectionComponent component in components)
                    tagList.Add(component.ChangeManagementUiTag(UiTagLength.Short));
            }

            return BuildUiTagFromTagList(tagList, tagLength);
        }

        public override void AssignToSubStructure(IsmSubStructure ismSubStructure)
        {
            base.AssignToSubStructure(ismSubStructure);

            // Components are assigned to the same substructure as the section so they move with
            // it.
            AssignToSubStructure<IsmBuiltUpSectionComponent>(ismSubStructure, Components);
        }

        /// <summary>
        /// Reads Shape through the overriding getter, so this may trigger a rebuild; returns null
        /// when no shape results.
        /// </summary>
        protected override Bentley.Structural.PropertyCatalog.Client.SpcSection GenerateSpcSection()
        {
            IsmShape2D shape = Shape;
            if (shape == null)
                return null;

            return Bentley.Structural.Ism.ApiImp.IsmSpcSections.CreateTemporarySectionFromApiUnits(shape);
        }
        #endregion


        // ================================ Public Properties ================================
        #region Public Properties

        public override IsmShape2D Shape
        {
            get
            {
                // A null stored shape means it was never built or was cleared by
                // ComponentGeometryChanged, so it is rebuilt and re-read; it can still be null if
                // no component contributes a surface.
                IsmShape2D result = base.Shape;
                if (result != null)
                    return result;

                RebuildShape();
                return base.Shape;
            }
        }
        #endregion


        // ================================ IsmBuiltUpSectionComponent Functions ================================
        #region IsmBuiltUpSectionComponent Functions

        public IsmBuiltUpSectionComponent AddComponent()
        {
            // The new index is one more than the largest existing index, so gaps are not filled:
            // indexes 0, 2 and 5 give 6, and no components give 0.
            int maxIndex = -1;
            IList<IsmBuiltUpSectionComponent> components = Components;
            if (components != null)
            {
                foreach (IsmBuiltUpSectionComponent component in components)
                    maxIndex = Math.Max(maxIndex, component.Index);
            }

            int componentIndex = maxIndex + 1;
            return (IsmBuiltUpSectionComponent)Model.AddSubObject(Api5.IsmObjectType.BuiltUpSectionComponent, this, componentIndex);
        }

        public List<IsmBuiltUpSectionComponent> Components
        {
            get
            {
                return GetNeverNullListProperty<IsmBuiltUpSectionComponent>("Components");
            }
        }

        public List<IsmBuiltUpSectionComponent> ComponentsInIndexOrder
        {
            get
            {
                List<IsmBuiltUpSectionComponent> result = Components;
                if (result == null)
                    return new List<IsmBuiltUpSectionComponent>();

                // Orders ascending by Index; List.Sort is unstable, so components that share an
                // index keep no guaranteed relative order.
                Comparison<IsmBuiltUpSectionComponent> compareFunction = delegate(IsmBuiltUpSectionComponent component1, IsmBuiltUpSectionComponent component2)
                {
                    return component1.Index < component2.Index ? -1 : (component1.Index > component2.Index ? 1 : 0);
                };

                // Sorts the list returned by Components in place before returning it.
                result.Sort(compareFunction);
                return result;
            }
        }

        /// <summary>
        /// Set for the duration of RebuildShape so that a section reached again through nested
        /// built-up components is detected instead of recursing forever.
        /// </summary>
        private bool m_currentlyInRebuild = false;

        public void RebuildShape()
        {
            // On re-entry, logs the cycle and returns without touching the stored shape, which
            // ends the recursion.
            if (m_currentlyInRebuild)
            {
                IsmLogger.error("Circular recursion of section shapes detected in IsmBuiltUpSection.RebuildShape for " + (Name ?? ""));
                return;
            }

            try
            {
                m_currentlyInRebuild = true;

                List<IsmSurface2D> surfaceList = new List<IsmSurface2D>();

                IList<IsmBuiltUpSectionComponent> components = ComponentsInIndexOrder;
                foreach (IsmBuiltUpSectionComponent component in components)
                {
                    // Nested built-up sections are rebuilt first so that the shape read from them
                    // below is current.
                    if (component.Section is IsmBuiltUpSection)
                        ((IsmBuiltUpSection)component.Section).RebuildShape();

                    // Missing component values default to no mirroring, a zero offset, the
                    // lower-left placement point and no rotation.
                    bool mirrorShape = component.MirrorShapeAboutYAxis ?? false;
                    IsmPoint2D offset = component.Offset ?? new IsmPoint2D(0, 0);
                    Api5.IsmSectionPlacementPoint placementPoint = component.PlacementPoint ?? Api5.IsmSectionPlacementPoint.LowerLeft;
                    double rotation = component.Rotation.HasValue ? (double)component.Rotation : 0.0;
                    IsmConstantSection section = component.Section;
                    // Rotation is held in API angle units, and dividing by one radian expressed in
                    // those units gives radians. For example, with degrees 90 / 57.2958 ≈ 1.5708.
                    double oneRadian = Bentley.Structural.Ism.ApiImp.IsmUnits.OneRadianInApiUnits();
                    rotation /= oneRadian;

                    if (section != null)
                    {
                        IsmShape2D shape = mirrorShape ? section.MirroredShape : section.Shape;
                        if (shape != null)
                        {
                            // The mirrored placement point location matches the mirrored shape.
                            // Negating it moves the placement point to the origin, so the rotation
                            // below turns the shape about that point. For example, a point at (2,
                            // 3) with offset (10, 0) goes to (0, 0) and ends at (10, 0).
                            IsmPoint2D shiftShape = mirrorShape ? section.MirroredPlacementPointLocation(placementPoint) : section.PlacementPointLocation(placementPoint);
                            shape = shape.Offset(shiftShape.Times(-1));
                            if (rotation != 0)
                                shape = shape.Rotated(rotation);
                            shape = shape.Offset(offset);
                            // A component may contribute several surfaces, and all of them are
                            // flattened into one list in component index order.
                            int surfaceCount = shape.SurfaceCount;
                            for (int surfaceIndex = 0; surfaceIndex < surfaceCount; ++surfaceIndex)
                                surfaceList.Add(shape.Surface(surfaceIndex));
                        }
                    }
                }

                if (surfaceList.Count > 0)
                {
                    IsmMultiSurface2D newShape = new IsmMultiSurface2D(surfaceList.ToArray());
                    // Centring puts the section's origin at the centroid of the combined shape,
                    // whatever the component offsets were.
                    IsmShape2D centeredShape = CenterShapeOnCentroid(newShape);

                    // Stores the result directly as the Shape property, which the Shape getter
                    // then returns without rebuilding.
                    ForceSetProperty("Shape", centeredShape);
                }
                else
                {
                    // Just send null for the shape
                    ForceSetProperty("Shape", null);
                }
            }
            finally
            {
                // Clearing the flag in finally means an exception during one rebuild does not make
                // later rebuilds look circular.
                m_currentlyInRebuild = false;
            }
        }

        public override void EnsureCachesUpdated()
        {
            // Rebuilds unconditionally before the base refresh, even when a shape is already
            // stored.
            RebuildShape();
            base.EnsureCachesUpdated();
        }


        public void ComponentGeometryChanged()
        {
            // Clearing the stored shape invalidates it, and the next read of Shape rebuilds it
            // from the components.
            ForceSetProperty("Shape", null);
        }

        #endregion


         // ================================ Api_3_0 ================================
        #region Api_3_0

        Api3.IIsmBuiltUpSectionComponent Api3.IIsmBuiltUpSection.AddComponent()
        {
            // Each explicit interface member in these version regions forwards to the matching
            // public member of this class.
            return AddComponent();
        }

        IList<Api3.IIsmBuiltUpSectionComponent> Api3.IIsmBuiltUpSection.Components
        {
            get { return SC.Cast3(Components); }
        }

        IList<Api3.IIsmBuiltUpSectionComponent> Api3.IIsmBuiltUpSection.ComponentsInIndexOrder
        {
            get { return SC.Cast3(ComponentsInIndexOrder); }
        }

        void Api3.IIsmBuiltUpSection.RebuildShape()
        {
            RebuildShape();
        }

        #endregion

        // ================================ Api_4_0 ================================
        #region Api_4_0

        Api4.IIsmBuiltUpSectionComponent Api4.IIsmBuiltUpSection.AddComponent()
        {
            return AddComponent();
        }

        IList<Api4.IIsmBuiltUpSectionComponent> Api4.IIsmBuiltUpSection.Components
        {
            get { return SC.Cast4(Components); }
        }

        IList<Api4.IIsmBuiltUpSectionComponent> Api4.IIsmBuiltUpSection.ComponentsInIndexOrder
        {
            get { return SC.Cast4(ComponentsInIndexOrder); }
        }

        void Api4.IIsmBuiltUpSection.RebuildShape()
        {
            RebuildShape();
        }

        #endregion

        // ================================ Api_5_0 ================================
        #region Api_5_0

        Api5.IIsmBuiltUpSectionComponent Api5.IIsmBuiltUpSection.AddComponent()
        {
            return AddComponent();
        }

        IList<Api5.IIsmBuiltUpSectionComponent> Api5.IIsmBuiltUpSection.Components
        {
            get { return SC.Cast5(Components); }
        }

        IList<Api5.IIsmBuiltUpSectionComponent> Api5.IIsmBuiltUpSection.ComponentsInIndexOrder
        {
            get { return SC.Cast5(ComponentsInIndexOrder); }
        }

        void Api5.IIsmBuiltUpSection.RebuildShape()
        {
            RebuildShape();
        }

        #endregion
    }
}
