using System;
using System.Runtime.InteropServices;

using Bentley.ECObjects.Instance;

using Bentley.GeometryNET;

namespace Bentley.Structural.Ism.DgnRepository.Support
{
    using CurveVector = Bentley.GeometryNET.CurveVector;
    using DPoint3d = Bentley.GeometryNET.DPoint3d;
    /// <summary>
    /// Encapsulates an addition or subtraction member feature instance.
    /// </summary>
    class MemberFeature
    {
        #region Constructors/Initializers
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="instance">The corresponding ECInstance.</param>
        public MemberFeature (IECInstance instance)
        {
            m_instance = instance;
            // Addition and subtraction are told apart only by the exact ECClass name; any other
            // class name is treated as an addition.
            m_isSubtraction = instance.ClassDefinition.Name.Equals (IsmSchemaConstants.FeatureSubtraction);
            IECPropertyValue priority = instance.GetPropertyValue (IsmSchemaConstants.Priority);
            int value;
            // A missing Priority property or one that is not an integer both leave HasPriority
            // false, so Priority 0 cannot be confused with an explicit priority of zero.
            if ((null != priority) && priority.TryGetIntValue (out (value))) {
                m_hasPriority = true;
                m_priority = value;
            } else {
                m_hasPriority = false;
                m_priority = 0;
            }
        }
        #endregion
        #region Property Accessors
        /// <summary>
        /// Gets the corresponding ECInstance.
        /// </summary>
        public IECInstance Instance { get { return m_instance; } }

        /// <summary>
        /// Gets the instance ID of the underlying instance.
        /// </summary>
        public string InstanceId { get { return m_instance.InstanceId; } }

        /// <summary>
        /// Gets a value indicating whether this is a subtraction (true) or addition (false).
        /// </summary>
        public bool IsSubtraction { [return: MarshalAs (UnmanagedType.U1)] get { return m_isSubtraction; } }

        /// <summary>
        /// Gets a value indicating whether the underlying instance has the ECProperty Priority set.
        /// </summary>
        public bool HasPriority { [return: MarshalAs (UnmanagedType.U1)] get { return m_hasPriority; } }

        /// <summary>
        /// Gets the value of the ECProperty Priority of the underlying instance. Meaningful only if HasPriority is true.
        /// </summary>
        public int Priority { get { return m_priority; } }
        #endregion
        #region MemberFeature Methods
        /// <summary>
        /// Destroys all native objects held this member feature instance.
        /// </summary>
        public virtual void Clear ()
        {
        }
        #endregion
        #region Private Members
        private IECInstance m_instance;
        private bool m_isSubtraction;

        private bool m_hasPriority;
        private int m_priority;
        #endregion
    }

    /// <summary>
    /// Encapsulates a bounded member feature instance.
    /// </summary>
    partial class BoundedMemberFeature : MemberFeature
    {
        #region Constructors/Initializers
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="instance">The corresponding ECInstance.</param>
        /// <param name="extrusionBase">The extrusion base used to create the BSolid.</param>
        /// <param name="extrusionVector">The extrusion vector used to create the BSolid.</param>
        private BoundedMemberFeature (IECInstance instance, CurveVector extrusionBase, ref DVector3d extrusionVector)
            : base (instance)
        {
            // The extrusion base and vector are kept so the addition solid can later be rebuilt as
            // a projection with a top cap.
            m_extrusionBase = extrusionBase;
            m_extrusionVector = extrusionVector;
            m_isModified = false;

            AllocateSolidEntities ();
        }
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="instance">The corresponding ECInstance.</param>
        private BoundedMemberFeature (IECInstance instance) : base (instance)
        {
            // A null base and zero vector mark a feature that is not an extrusion;
            // CreateFeatureAdditionSolid then draws the stored solids instead.
            m_extrusionBase = null;
            m_extrusionVector = DVector3d.Zero;
            m_isModified = false;

            AllocateSolidEntities ();
        }

        /// <summary>
        /// Allocates the native collections of solids and results.
        /// </summary>
        private unsafe void AllocateSolidEntities ()
        {
            // The placement size of 24 bytes must match the native list layout, since the
            // constructor runs in this raw block.
            bentley_containers.DVectorList* solidsMemory = (bentley_containers.DVectorList*)Module1.@new (24ul);
            bentley_containers.DVectorList* solids = null;
            // The flag is set only after construction returns, so the finally block frees the raw
            // memory only when construction threw.
            bool solidsConstructed = false;
            try {
                // If allocation returned null, the list stays null and m_solids holds a zero
                // pointer, which Clear skips.
                if (null != solidsMemory) {
                    solids = Module1.ConstructSolidEntityList (solidsMemory);
                }
                solidsConstructed = true;
            } finally {
                if (!solidsConstructed) {
                    Module1.delete (solidsMemory);
                }
            }

            // The native pointer is held as an IntPtr; it is released only through Clear, never by
            // the garbage collector.
            m_solids = new IntPtr (solids);

            // The results list is built the same way as the solids list and has the same ownership
            // rules.
            bentley_containers.DVectorList* resultsMemory = (bentley_containers.DVectorList*)Module1.@new (24ul);
            bentley_containers.DVectorList* results = null;
            bool resultsConstructed = false;
            try {
                if (null != resultsMemory) {
                    results = Module1.ConstructSolidEntityList (resultsMemory);
                }
                resultsConstructed = true;
            } finally {
                if (!resultsConstructed) {
                    Module1.delete (resultsMemory);
                }
            }

            m_results = new IntPtr (results);
        }
        #endregion
        #region Property Accessors
        /// <summary>
        /// Gets the extrusion base.
        /// Will be null if this is not an extrusion feature.
        /// </summary>
        public CurveVector ExtrusionBase { get { return m_extrusionBase; } }

        /// <summary>
        /// Gets the extrusion vector.
        /// Will be zero if this is not an extrusion feature.
        /// </summary>
        public DVector3d ExtrusionVector { get { return m_extrusionVector; } }

        /// <summary>
        /// Gets the maintained collection of solids for this member feature.
        /// </summary>
        unsafe public bentley_containers.DVectorList* Solids { get { return (bentley_containers.DVectorList*)m_solids.ToPointer (); } }

        /// <summary>
        /// Gets or set a value indicating whether this instance has been modified.
        /// </summary>
        public bool IsModified { [return: MarshalAs (UnmanagedType.U1)] get { return m_isModified; } [param: MarshalAs (UnmanagedType.U1)] set { m_isModified = value; } }

        /// <summary>
        /// Gets the maintained collection of solid entities for the results of using this member feature.
        /// </summary>
        unsafe public bentley_containers.DVectorList* Results { get { return (bentley_containers.DVectorList*)m_results.ToPointer (); } }
        #endregion
        #region BoundedMemberFeature Methods
        /// <summary>
        /// Destroys all native objects held this member feature instance.
        /// </summary>
        public override unsafe void Clear ()
        {
            // Each pointer is reset to zero after destruction so a second Clear call does nothing.
            bentley_containers.DVectorList* solids = (bentley_containers.DVectorList*)m_solids.ToPointer ();
            if (null != solids) {
                // The second argument asks the native destructor to also free the memory block.
                Module1.DestroySolidEntityList (solids, 1u);
            }

            m_solids = new IntPtr (0);

            bentley_containers.DVectorList* results = (bentley_containers.DVectorList*)m_results.ToPointer ();
            if (null != results) {
                Module1.DestroySolidEntityList (results, 1u);
            }

            m_results = new IntPtr (0);
        }
        /// <summary>
        /// Creates a new instance of BoundedMemberFeature using the given geometry as a boundary.
        /// </summary>
        /// <param name="dgnModel">The DgnModel containing the Bentley.Structural.Ism element (or element's copy), needed only for geometry scaling.</param>
        /// <param name="instance">The corresponding ECInstance.</param>
        /// <param name="geometry">The bounding geometry.</param>
        /// <param name="toWorld">Transformation of decompressed coordinates to UORs.</param>
        /// <returns>The instance or null if it cannot be created.</returns>
        unsafe public static BoundedMemberFeature CreateFromBoolean (DgnPlatformNET.DgnModel dgnModel, IECInstance instance, Geometry.Common.IGeometry geometry, ref DTransform3d toWorld)
        {
            // Any null argument gives null instead of throwing, so callers must check the result.
            if ((null != dgnModel) && (null != instance) && (null != geometry)) {
                BoundedMemberFeature result = new BoundedMemberFeature (instance);
                // The solids are filled in place in the list this feature owns.
                bool succeeded = SolidGeometryHelper.CreateBooleanSolid (result.Solids, dgnModel, geometry, ref toWorld);
                if (!succeeded) {
                    // Native lists are released before dropping a failed feature, since nothing
                    // else would free them.
                    result.Clear ();
                    return null;
                }
                return result;
            }

            return null;
        }
        #endregion
        #region Private Members
        private IntPtr m_solids;

        private CurveVector m_extrusionBase;
        private DVector3d m_extrusionVector;

        private bool m_isModified;

        private IntPtr m_results;
        #endregion
    }

    /// <summary>
    /// Encapsulates a half plane member feature instance.
    /// This is used only for unbounded subtractions.
    /// </summary>
    partial class HalfPlaneMemberFeature : MemberFeature
    {
        #region Constructors/Initializers
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="instance">The corresponding ECInstance.</param>
        /// <param name="plane">The corresponding plane.</param>
        private unsafe HalfPlaneMemberFeature (IECInstance instance, ref DPlane3d plane) : base (instance)
        {
            m_plane = plane;

            // The 8-byte block must match the size of the native plane face, since it is
            // constructed in place.
            Dt3dface* planeMemory = (Dt3dface*)Module1.@new (8ul);
            Dt3dface* planeEntity = null;
            // The flag is set only once construction returns, so the raw block is freed only when
            // construction threw.
            bool constructed = false;
            try {
                if (null != planeMemory) {
                    planeEntity = Module1.ConstructPlaneFace (planeMemory);
                }
                constructed = true;
            } finally {
                if (!constructed) {
                    Module1.delete (planeMemory);
                }
            }
            // A failed allocation leaves a zero pointer here, which Clear treats as nothing to
            // destroy.
            m_planeEntity = new IntPtr (planeEntity);
        }
        #endregion
        #region Property Accessors
        /// <summary>
        /// Gets the plane.
        /// </summary>
        public DPlane3d Plane { get { return m_plane; } }

        /// <summary>
        /// Gets the maintained pointer to a planar face representation.
        /// </summary>
        unsafe public Dt3dface* PlaneEntity { get { return (Dt3dface*)m_planeEntity.ToPointer (); } }
        #endregion
        #region HalfPlaneMemberFeature Methods
        /// <summary>
        /// Destroys all native objects held this member feature instance.
        /// </summary>
        public override unsafe void Clear ()
        {
            Dt3dface* planeEntity = (Dt3dface*)m_planeEntity.ToPointer ();
            if (null != planeEntity) {
                // The second argument asks the native destructor to also free the block; the
                // pointer is zeroed afterwards so Clear may be repeated.
                Module1.DestroyPlaneFace (planeEntity, 1u);
            }

            m_planeEntity = new IntPtr (0);
        }
        #endregion
        #region Private Members
        private DPlane3d m_plane;
        private IntPtr m_planeEntity;
        #endregion
    }

    /// <summary>
    /// Maintains a collection of features involving the member with which it is associated.
    /// </summary>
    partial class MemberFeaturesManager
    {
        #region Constructors/Initializers
        /// <summary>
        /// Constructor.
        /// </summary>
        protected MemberFeaturesManager ()
        {
            // The list holds only the features of the member loaded last; LoadFeatures replaces it
            // completely.
            m_features = new System.Collections.Generic.List<MemberFeature> ();
        }
        #endregion
        #region Singleton Constructor
        /// <summary>
        /// Gets the manager singleton.
        /// </summary>
        /// <returns>The member features manager singleton.</returns>
        public static MemberFeaturesManager GetInstance ()
        {
            // Lazy creation has no locking, so the first call must not race with another thread.
            if (null == s_manager) {
                s_manager = new MemberFeaturesManager ();
            }

            return s_manager;
        }
        #endregion
        #region Property Accessors
        /// <summary>
        /// Gets a value indicating whether there are any features involving a member.
        /// </summary>
        public bool IsActive { [return: MarshalAs (UnmanagedType.U1)] get { return (0 != m_features.Count) ? true : false; } }

        /// <summary>
        /// Gets the feature instances of all member features.
        /// </summary>
        public System.Collections.Generic.List<IECInstance> FeatureInstances { get { return GetFeatureInstancesList (); } }
        #endregion
        #region MemberFeaturesManager Methods
        /// <summary>
        /// Loads all the features of a member.
        /// </summary>
        /// <param name="dgnModel">The model containing the Bentley.Structural.Ism element (or copy), needed only for geometry scaling.</param>
        /// <param name="features">The features to load.</param>
        /// <param name="toWorld">Transformation of decompressed coordinates to UORs.</param>
        unsafe public void LoadFeatures (DgnPlatformNET.DgnModel dgnModel, System.Collections.Generic.IList<IECInstance> features, ref DTransform3d toWorld)
        {
            // Unload features that have previously been loaded.
            ClearFeatures ();

            // A null list leaves the manager empty after the clear above, and IsActive then
            // returns false.
            if (null != features) {
                // To avoid exceptions, we provide proper types for the geometry candidates below.
                // We leave the casting on demand/when known to be valid to the geometry utilities.
                Geometry.Common.IGeometry geometry;
                foreach (IECInstance instance in features) {
                    geometry = GeometryPropertyHelper.GetGeometry (instance, IsmSchemaConstants.Geometry);

                    // Geometry of any type not listed here is skipped silently, so that feature
                    // never appears in the list.
                    switch (GeometryPropertyHelper.GetGeometryType (geometry)) {
                        case GeometryPropertyHelper.GeometryType.HalfPlaneSpace:
                            // subtraction
                            HalfPlaneMemberFeature halfPlane = HalfPlaneMemberFeature.Create (dgnModel, instance, geometry, ref toWorld);
                            if (null != halfPlane) {
                                m_features.Add (halfPlane);
                            }
                            break;
                        case GeometryPropertyHelper.GeometryType.SolidExtrusion:
                            // addition or subtraction
                            BoundedMemberFeature extrusion = BoundedMemberFeature.CreateFromExtrusion (dgnModel, instance, geometry, ref toWorld);
                            if (null != extrusion) {
                                m_features.Add (extrusion);
                            }
                            break;
                        case GeometryPropertyHelper.GeometryType.SolidUnion:
                        case GeometryPropertyHelper.GeometryType.SolidIntersection:
                        case GeometryPropertyHelper.GeometryType.SolidDifference:
                            // addition or subtraction
                            BoundedMemberFeature addOrDel = BoundedMemberFeature.CreateFromBoolean (dgnModel, instance, geometry, ref toWorld);
                            if (null != addOrDel) {
                                m_features.Add (addOrDel);
                            }
                            break;
                    }
                }

                // Priorities are applied once, after every feature has been loaded, so that all
                // features can be ordered against one another.
                ApplyPriorities ();
            }
        }

        /// <summary>
        /// Adds the representation of a BoundedMemberFeature.
        /// </summary>
        /// <param name="components">Component container for representation.</param>
        /// <param name="dgnModel">The model containing the Bentley.Structural.Ism element (or copy), needed only for geometry scaling.</param>
        /// <param name="instance">The corresponding ECInstance.</param>
        /// <returns>True when this method succeeds.</returns>
        [return: MarshalAs (UnmanagedType.U1)]
        unsafe public bool CreateFeatureAdditionSolid (DgnPlatform.ElementAgenda* components, DgnPlatformNET.DgnModel dgnModel, IECInstance instance)
        {
            BoundedMemberFeature bounded = FindBoundedFeature (instance);
            // Subtractions never produce an addition solid, even when bounded.
            if ((null != bounded) && !bounded.IsSubtraction) {
                // When modified, the results of applying the feature are drawn in place of its raw
                // solids.
                if (bounded.IsModified) {
                    return MSElementHelper.ConstructSolidSurfaces (components, dgnModel, bounded.Results);
                } else if (null == bounded.ExtrusionBase) {
                    return MSElementHelper.ConstructSolidSurfaces (components, dgnModel, bounded.Solids);
                } else {
                    // Need to construct a cap by determining the position of the result
                    // When creating solid by projection, the base will be treated as
                    // the bottom end and the base translated by extrusion vector will
                    // become the top end.

                    // Extrusion base, bottom end
                    DPoint3d baseStart = DPoint3d.Zero;
                    // For example, with base start (0,0,0) and vector (0,0,5), the top end starts
                    // at (0,0,5).
                    if (!bounded.ExtrusionBase.GetStartPoint (out baseStart)) {
                        return false;
                    }

                    // Translation vector
                    DVector3d vector = bounded.ExtrusionVector;

                    // Extrusion base, top end
                    DPoint3d topStart = DPoint3d.Add (baseStart, vector);

                    return MSElementHelper.ConstructSolidOfProjection (components, dgnModel, bounded.ExtrusionBase, ref (baseStart), ref (topStart));
                }
            }

            return false;
        }

        /// <summary>
        /// Gets the subtraction feature plane.
        /// </summary>
        /// <param name="plane">The resulting plane.</param>
        /// <param name="instance">The instance for which to retrieve a plane.</param>
        /// <returns>True if successful, false otherwise.</returns>
        [return: MarshalAs (UnmanagedType.U1)]
        public bool GetFeatureSubtractionPlane (ref DPlane3d plane, IECInstance instance)
        {
            HalfPlaneMemberFeature halfPlane = FindHalfPlaneFeature (instance);
            // Only subtractions have a plane here; a half-plane addition returns false.
            if ((null != halfPlane) && halfPlane.IsSubtraction) {
                plane = halfPlane.Plane;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Removes and destroys all data related to features with which this member is associated.
        /// </summary>
        public void UnloadFeatures ()
        {
            ClearFeatures ();
        }
        #endregion
        #region Private Members
        /// <summary>
        /// The one shared instance means features from different members cannot be loaded at the
        /// same time.
        /// </summary>
        private static MemberFeaturesManager s_manager = null;

        System.Collections.Generic.List<MemberFeature> m_features;
        #endregion
        #region Private Helper Methods
        private System.Collections.Generic.List<IECInstance> GetFeatureInstancesList ()
        {
            System.Collections.Generic.List<IECInstance> instances = new System.Collections.Generic.List<IECInstance> (m_features.Count);

            foreach (MemberFeature feature in m_features) {
                instances.Add (feature.Instance);
            }

            return instances;
        }

        private BoundedMemberFeature FindBoundedFeature (IECInstance instance)
        {
            foreach (MemberFeature feature in m_features) {
                // Lookup is by instance ID, not by reference, so a fresh copy of the same instance
                // still matches.
                if (feature.InstanceId.Equals (instance.InstanceId)) {
                    // The first match is returned even when its type differs, giving null rather
                    // than looking further.
                    return (feature as BoundedMemberFeature);
                }
            }

            return null;
        }

        private HalfPlaneMemberFeature FindHalfPlaneFeature (IECInstance instance)
        {
            foreach (MemberFeature feature in m_features) {
                if (feature.InstanceId.Equals (instance.InstanceId)) {
                    return (feature as HalfPlaneMemberFeature);
                }
            }

            return null;
        }

        private void ClearFeatures ()
        {
            // Native memory is released before the list entries are dropped, since the list does
            // not own that memory.
            foreach (MemberFeature feature in m_features) {
                feature.Clear ();
            }

            m_features.Clear ();
        }
        #endregion
    }
}
