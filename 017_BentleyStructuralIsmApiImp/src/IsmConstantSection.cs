/*
 * Abstract base for sections whose cross-section is one constant 2D shape. It builds an SpcSection
 * from the Shape property on first use, caches it under a per-instance lock, and derives the
 * bounding box, corner distances, section properties and placement points from that cached object.
 * When no error-free SpcSection exists, the bounding box and maximum distance fall back to the
 * Shape's own bounding box. A change to Shape clears the cache and passes the change on to
 * built-up section components that use this section. The versioned interface members at the end
 * forward to the public members.
 */
using System;
using System.Data;
using Bentley.Structural.PropertyCatalog.Client;
using Bentley.Structural.PropertyCatalog.Client.Sections;
// ReSharper disable RedundantNameQualifier

namespace Bentley.Structural.Ism.ApiImp
{
	public abstract class IsmConstantSection : IsmSection, Api_3_0.IIsmConstantSection, Api_4_0.IIsmConstantSection, Api_5_0.IIsmConstantSection
	{
	    /// <summary>
	    /// Guards m_cachedSpcSection so that reading, generating and clearing it never overlap
	    /// between threads. C# locks are re-entrant on the same thread, so members that hold this
	    /// lock can still call GetSpcSection and PlacementPointLocation, which take it again.
	    /// </summary>
	    private readonly object m_spcSectionLock = new object();

	    protected object SpcSectionLock { get { return m_spcSectionLock; } }

	    /// <summary>
	    /// When false, SectionGeometryChanged returns at once: the cached SpcSection is kept,
	    /// CheckMutable is not called and built-up components are not notified.
	    /// </summary>
	    private bool m_automatedSpcSectionCacheClearing = true;
		/// <summary>
		/// Null means not yet built or cleared. It also stays null when GenerateSpcSection returns
		/// null, for example when Shape is null, so generation is tried again on every access until
		/// a section is produced.
		/// </summary>
		private SpcSection m_cachedSpcSection;

        /// <summary>
        /// Calls the base registration first so inherited properties exist, then registers Shape as
        /// a read-only 2D geometry property and the three optional, read-only reverse-reference
        /// lists, all for API versions V1 through V5.
        /// </summary>
        protected static new void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
        {
            IsmSection.InitializePropertyHolderInfo(info);
            info.AddEcGeometryProperty("Shape", Api.V1, Api.V5, typeof(IsmShape2D), PropertyGeometryType.Shape2D, PropertyCoordinateSystem.None, PropertyEditability.Readable, "L");
            info.AddReverseReferenceListPropertyWithEcClass("UsedByVaryingSectionSegmentsAtStart", Api.V1, Api.V5, "IsmVaryingSectionSegment_StartSection", PropertyEditability.Readable, ReferenceRequirement.Optional, typeof(IsmVaryingSectionSegment));
            info.AddReverseReferenceListPropertyWithEcClass("UsedByVaryingSectionSegmentsAtEnd", Api.V1, Api.V5, "IsmVaryingSectionSegment_EndSection", PropertyEditability.Readable, ReferenceRequirement.Optional, typeof(IsmVaryingSectionSegment));
            info.AddReverseReferenceListPropertyWithEcClass("UsedByBuiltUpSectionComponents", Api.V1, Api.V5, "IsmBuiltUpSectionComponent_Section", PropertyEditability.Readable, ReferenceRequirement.Optional, typeof(IsmBuiltUpSectionComponent));
        }

		public IsmConstantSection(Bentley.ECObjects.Instance.IECInstance ecInstance, IsmModel ismModel) : base(ecInstance, ismModel) {}

		protected bool AutomatedSpcSectionCacheClearing
		{
			get
			{
				return m_automatedSpcSectionCacheClearing;
			}
			set
			{
				m_automatedSpcSectionCacheClearing = value;
			}
		}

		/// <summary>
		/// Takes the TopRight placement point as the maximum corner and BottomLeft as the minimum.
		/// With no usable SpcSection it returns the Shape's bounding box, and with no Shape it logs
		/// an error and returns an all-zero box.
		/// </summary>
		public IsmBoundingBox2D BoundingBox
		{
			get
			{
				lock (SpcSectionLock)
				{
					var spcSection = GetSpcSection();
					if (spcSection != null && !IsmSpcSections.HasSectionError(spcSection))
					{
						var maxPoint = PlacementPointLocation(Api_5_0.IsmSectionPlacementPoint.TopRight);

						var minPoint = PlacementPointLocation(Api_5_0.IsmSectionPlacementPoint.BottomLeft);

						return new IsmBoundingBox2D(minPoint, maxPoint);
					}

					var ismShape2D = Shape;
					if (ismShape2D == null)
					{
						IsmLogger.error("IsmConstantSectionShape " + ShortId + " cannot get an SpcSection and does not have a Shape");
						return new IsmBoundingBox2D(0, 0, 0, 0);
					}
					return ismShape2D.BoundingBox;
				}
			}
		}

		/// <summary>
		/// Returns the largest magnitude among the four corner placement points. For example,
		/// corners at (±0.1, ±0.2) each have magnitude √(0.01 + 0.04) ≈ 0.2236, so that is the
		/// result. With no usable SpcSection and no Shape, it logs an error and returns 0.
		/// </summary>
		public double MaxDistanceFromCentroid
		{
			get
			{
				lock (SpcSectionLock)
				{
				    var spcSection = GetSpcSection();
					if (spcSection != null && !IsmSpcSections.HasSectionError(spcSection))
					{
						var topLeftPoint = PlacementPointLocation(Api_5_0.IsmSectionPlacementPoint.TopLeft);
						var bottomLeftPoint = PlacementPointLocation(Api_5_0.IsmSectionPlacementPoint.BottomLeft);
						var topRightPoint = PlacementPointLocation(Api_5_0.IsmSectionPlacementPoint.TopRight);
						var bottomRightPoint = PlacementPointLocation(Api_5_0.IsmSectionPlacementPoint.BottomRight);

						return Math.Max(Math.Max(topLeftPoint.Magnitude(), bottomLeftPoint.Magnitude()),
										Math.Max(topRightPoint.Magnitude(), bottomRightPoint.Magnitude()));
					}

					var ismShape2D = Shape;
					if (ismShape2D == null)
					{
						IsmLogger.error("IsmConstantSectionShape " + ShortId + " cannot get an SpcSection and does not have a Shape");
						return 0;
					}

					// Falls back to half the bounding-box diagonal. A box from (0, 0) to (0.3,
					// 0.4) has a diagonal of 0.5, giving 0.25.
					var boundingBox = ismShape2D.BoundingBox;
					// This is not exactly the same as how the spc section is calculated, but a close approximation.
					return (boundingBox.MaxPoint.Minus(boundingBox.MinPoint)).Magnitude()/2;
				}
			}
		}



		/// <summary>
		/// Lazily builds the SpcSection and copies the reference out while the lock is held, so
		/// callers get one consistent instance even if another thread clears the cache right after.
		/// </summary>
		protected SpcSection GetSpcSection()
		{
			SpcSection spcSection;
			lock (SpcSectionLock)
			{
				if (m_cachedSpcSection == null)
				{
					m_cachedSpcSection = GenerateSpcSection();
				}
				spcSection = m_cachedSpcSection;
			}
			return spcSection;
		}


		/// <summary>
		/// Invalidates this section's cached SpcSection and then notifies every built-up section
		/// component that references it, so their derived geometry is rebuilt too.
		/// </summary>
		protected void SectionGeometryChanged()
		{
			if (!AutomatedSpcSectionCacheClearing) return;

			// Runs before the cache is touched, so nothing is cleared or propagated on an object
			// that fails this check.
			CheckMutable();
			lock (SpcSectionLock)
			{
				m_cachedSpcSection = null;
			}
			// Propagation happens after this instance's lock is released, so the lock is not held
			// while other objects invalidate their own caches.
			var builtUpSections = UsedByBuiltUpSectionComponents;
			if (builtUpSections != null)
			{
				foreach (var builtUp in builtUpSections)
				{
					builtUp.SectionGeometryChanged();
				}
			}
		}

		/// <summary>
		/// The default builds the section from Shape and returns null when there is no Shape.
		/// Subclasses can override this to build the section differently, and GetSpcSection caches
		/// whatever is returned.
		/// </summary>
		protected virtual SpcSection GenerateSpcSection()
		{
			var ringsShape = Shape;
			if (ringsShape == null)
			{
				return null;
			}

			return IsmSpcSections.CreateTemporarySectionFromApiUnits(ringsShape);
		}

		/// <summary>
		/// Builds a temporary section from the shape, computes its drawing centroid, and offsets
		/// the shape by the negated centroid. For example, a centroid of (0.05, -0.02) moves the
		/// shape by (-0.05, 0.02) so the centroid lands at the origin.
		/// </summary>
		protected static new IsmShape2D CenterShapeOnCentroid(IsmShape2D shapeToCenter)
		{
			var spcSectionForOffsetCalc = IsmSpcSections.CreateTemporarySectionFromApiUnits(shapeToCenter);

			var drawingCentroid = IsmSpcSections.CalcDrawingCentroidInApiUnits(spcSectionForOffsetCalc);

			var centeredShape = shapeToCenter.Offset(drawingCentroid.Times(-1));
			// This next call is just to see if the spcSections thinks the centroid is in the middle or not, which it should be
			var spcSectionForLogging = IsmSpcSections.CreateTemporarySectionFromApiUnits(centeredShape);
			IsmSpcSections.CalcDrawingCentroidInApiUnits(spcSectionForLogging);

			return centeredShape;
		}

        /// <summary>
        /// Forces the SpcSection to be generated and cached before the base class refreshes its own
        /// caches.
        /// </summary>
        public override void EnsureCachesUpdated()
        {
            lock (SpcSectionLock)
            {
                GetSpcSection();
            }
            base.EnsureCachesUpdated();
        }

        /// <summary>
        /// The base handler runs first. Only a change to Shape invalidates the cached SpcSection,
        /// and that invalidation is still subject to AutomatedSpcSectionCacheClearing.
        /// </summary>
        public override void PropertyChanged(IsmPropertyInfo info, Object oldValue, Object newValue, Int32 changeIndex)
        {
            base.PropertyChanged(info, oldValue, newValue, changeIndex);
            if (info.Name == "Shape")
            {
                SectionGeometryChanged();
            }
        }

		/// <summary>
		/// Besides the base usage check, a section counts as used while any built-up component or
		/// any varying segment, at either its start or its end, references it.
		/// </summary>
		public override bool IsUsed()
		{
			return base.IsUsed() || UsedByBuiltUpSectionComponents.Count > 0 || UsedByVaryingSectionSegmentsAtStart.Count > 0 || UsedByVaryingSectionSegmentsAtEnd.Count > 0;
		}

		/// <summary>
		/// Recomputed on every access by mirroring SectionProperties about the Y axis, so each call
		/// regenerates the properties from the cached SpcSection.
		/// </summary>
		public IsmSectionProperties MirroredSectionProperties
		{
			get
			{
				return SectionProperties.MirroredAboutYAxis();
			}
		}

		/// <summary>
		/// Mirrors the current Shape about the Y axis on each access, and returns null when Shape
		/// is null.
		/// </summary>
		public IsmShape2D MirroredShape
		{
			get
			{
                var origShape = Shape;
			    return origShape != null ? origShape.MirroredAboutYAxis() : null;
			}
		}

		/// <summary>
		/// Computed from the cached SpcSection on every access rather than stored. The lock keeps
		/// the cache from being cleared between fetching the section and reading its properties.
		/// </summary>
		public IsmSectionProperties SectionProperties
		{
			get
			{
				IsmSectionProperties sectionProperties;
				lock (SpcSectionLock)
				{
					sectionProperties = IsmSpcSections.CalcSectionPropertiesInApiUnits(GetSpcSection());
				}
				return sectionProperties;
			}
		}

		/// <summary>
		/// Read straight from the stored "Shape" property. Subclasses can override it, and both
		/// GenerateSpcSection and the fallback paths read the section's shape through this
		/// property.
		/// </summary>
		public virtual IsmShape2D Shape
		{
			get
			{
				return (IsmShape2D) GetProperty("Shape");
			}
		}

		/// <summary>
		/// Fetching the cached section and computing the point happen under one lock, so the point
		/// always comes from a single SpcSection instance.
		/// </summary>
		public IsmPoint2D PlacementPointLocation(Api_5_0.IsmSectionPlacementPoint placementPoint)
		{
			IsmPoint2D ptInMeters;
			lock (SpcSectionLock)
			{
				var spcSection = GetSpcSection();
				ptInMeters = IsmSpcSections.PlacementPointInApiUnits(spcSection, placementPoint);
			}
			return ptInMeters;
		}

		/// <summary>
		/// Same locking as PlacementPointLocation, but the point is taken from the section mirrored
		/// about its Y axis, matching MirroredShape and MirroredSectionProperties.
		/// </summary>
		public IsmPoint2D MirroredPlacementPointLocation(Api_5_0.IsmSectionPlacementPoint placementPoint)
		{
			IsmPoint2D ptInMeters;
			lock (SpcSectionLock)
			{
				var spcSection = GetSpcSection();
				ptInMeters = IsmSpcSections.MirroredSectionPlacementPointInApiUnits(spcSection, placementPoint);
			}
			return ptInMeters;
		}

		/// <summary>
		/// Varying section segments that reference this section as their start section. They are
		/// read through the reverse reference registered in InitializePropertyHolderInfo.
		/// </summary>
		public System.Collections.Generic.List<IsmVaryingSectionSegment> UsedByVaryingSectionSegmentsAtStart
		{
			get
			{
				return GetNeverNullListProperty<IsmVaryingSectionSegment>("UsedByVaryingSectionSegmentsAtStart");
			}
		}

		public System.Collections.Generic.List<IsmVaryingSectionSegment> UsedByVaryingSectionSegmentsAtEnd
		{
			get
			{
				return GetNeverNullListProperty<IsmVaryingSectionSegment>("UsedByVaryingSectionSegmentsAtEnd");
			}
		}

		/// <summary>
		/// Built-up section components that reference this section. SectionGeometryChanged walks
		/// this list to pass geometry changes on.
		/// </summary>
		public System.Collections.Generic.List<IsmBuiltUpSectionComponent> UsedByBuiltUpSectionComponents
		{
			get
			{
                return GetNeverNullListProperty<IsmBuiltUpSectionComponent>("UsedByBuiltUpSectionComponents");
			}
		}

        #region For Interfaces

        /// <summary>
        /// Each explicit member for API 3.0, 4.0 and 5.0 forwards to the public member of the same
        /// name. Placement-point arguments pass through SC.Cast, and list results through SC.Cast3,
        /// SC.Cast4 or SC.Cast5 for the matching version.
        /// </summary>
        Api_3_0.IIsmPoint2D Api_3_0.IIsmConstantSection.MirroredPlacementPointLocation(Api_3_0.IsmSectionPlacementPoint placementPoint)
        {
            return MirroredPlacementPointLocation(SC.Cast(placementPoint));
        }

        Api_3_0.IIsmSectionProperties Api_3_0.IIsmConstantSection.MirroredSectionProperties
        {
            get { return MirroredSectionProperties; }
        }

        Api_3_0.IIsmShape2D Api_3_0.IIsmConstantSection.MirroredShape
        {
            get { return MirroredShape; }
        }

        Api_3_0.IIsmPoint2D Api_3_0.IIsmConstantSection.PlacementPointLocation(Api_3_0.IsmSectionPlacementPoint placementPoint)
        {
            return PlacementPointLocation(SC.Cast(placementPoint));
        }

        Api_3_0.IIsmSectionProperties Api_3_0.IIsmConstantSection.SectionProperties
        {
            get { return SectionProperties; }
        }

        Api_3_0.IIsmShape2D Api_3_0.IIsmConstantSection.Shape
        {
            get { return Shape; }
        }

        System.Collections.Generic.IList<Api_3_0.IIsmBuiltUpSectionComponent> Api_3_0.IIsmConstantSection.UsedByBuiltUpSectionComponents
        {
            get { return SC.Cast3(UsedByBuiltUpSectionComponents); }
        }

        System.Collections.Generic.IList<Api_3_0.IIsmVaryingSectionSegment> Api_3_0.IIsmConstantSection.UsedByVaryingSectionSegmentsAtEnd
        {
            get { return SC.Cast3(UsedByVaryingSectionSegmentsAtEnd); }
        }

        System.Collections.Generic.IList<Api_3_0.IIsmVaryingSectionSegment> Api_3_0.IIsmConstantSection.UsedByVaryingSectionSegmentsAtStart
        {
            get { return SC.Cast3(UsedByVaryingSectionSegmentsAtStart); }
        }

        Api_4_0.IIsmPoint2D Api_4_0.IIsmConstantSection.MirroredPlacementPointLocation(Api_4_0.IsmSectionPlacementPoint placementPoint)
        {
            return MirroredPlacementPointLocation(SC.Cast(placementPoint));
        }

        Api_4_0.IIsmSectionProperties Api_4_0.IIsmConstantSection.MirroredSectionProperties
        {
            get { return MirroredSectionProperties; }
        }

        Api_4_0.IIsmShape2D Api_4_0.IIsmConstantSection.MirroredShape
        {
            get { return MirroredShape; }
        }

        Api_4_0.IIsmPoint2D Api_4_0.IIsmConstantSection.PlacementPointLocation(Api_4_0.IsmSectionPlacementPoint placementPoint)
        {
            return PlacementPointLocation(SC.Cast(placementPoint));
        }

        Api_4_0.IIsmSectionProperties Api_4_0.IIsmConstantSection.SectionProperties
        {
            get { return SectionProperties; }
        }

        Api_4_0.IIsmShape2D Api_4_0.IIsmConstantSection.Shape
        {
            get { return Shape; }
        }

        System.Collections.Generic.IList<Api_4_0.IIsmBuiltUpSectionComponent> Api_4_0.IIsmConstantSection.UsedByBuiltUpSectionComponents
        {
            get { return SC.Cast4(UsedByBuiltUpSectionComponents); }
        }

        System.Collections.Generic.IList<Api_4_0.IIsmVaryingSectionSegment> Api_4_0.IIsmConstantSection.UsedByVaryingSectionSegmentsAtEnd
        {
            get { return SC.Cast4(UsedByVaryingSectionSegmentsAtEnd); }
        }

        System.Collections.Generic.IList<Api_4_0.IIsmVaryingSectionSegment> Api_4_0.IIsmConstantSection.UsedByVaryingSectionSegmentsAtStart
        {
            get { return SC.Cast4(UsedByVaryingSectionSegmentsAtStart); }
        }

        Api_5_0.IIsmPoint2D Api_5_0.IIsmConstantSection.MirroredPlacementPointLocation(Api_5_0.IsmSectionPlacementPoint placementPoint)
        {
            return MirroredPlacementPointLocation(SC.Cast(placementPoint));
        }

        Api_5_0.IIsmSectionProperties Api_5_0.IIsmConstantSection.MirroredSectionProperties
        {
            get { return MirroredSectionProperties; }
        }

        Api_5_0.IIsmShape2D Api_5_0.IIsmConstantSection.MirroredShape
        {
            get { return MirroredShape; }
        }

        Api_5_0.IIsmPoint2D Api_5_0.IIsmConstantSection.PlacementPointLocation(Api_5_0.IsmSectionPlacementPoint placementPoint)
        {
            return PlacementPointLocation(SC.Cast(placementPoint));
        }

        Api_5_0.IIsmSectionProperties Api_5_0.IIsmConstantSection.SectionProperties
        {
            get { return SectionProperties; }
        }

        Api_5_0.IIsmShape2D Api_5_0.IIsmConstantSection.Shape
        {
            get { return Shape; }
        }

        System.Collections.Generic.IList<Api_5_0.IIsmBuiltUpSectionComponent> Api_5_0.IIsmConstantSection.UsedByBuiltUpSectionComponents
        {
            get { return SC.Cast5(UsedByBuiltUpSectionComponents); }
        }

        System.Collections.Generic.IList<Api_5_0.IIsmVaryingSectionSegment> Api_5_0.IIsmConstantSection.UsedByVaryingSectionSegmentsAtEnd
        {
            get { return SC.Cast5(UsedByVaryingSectionSegmentsAtEnd); }
        }

        System.Collections.Generic.IList<Api_5_0.IIsmVaryingSectionSegment> Api_5_0.IIsmConstantSection.UsedByVaryingSectionSegmentsAtStart
        {
            get { return SC.Cast5(UsedByVaryingSectionSegmentsAtStart); }
        }

        #endregion
    }
}
