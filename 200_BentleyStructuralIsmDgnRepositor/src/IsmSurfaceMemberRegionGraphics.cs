using System;
using System.Collections.Generic;
using System.Linq;

using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.FileIO;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.GeometryNET;
using Bentley.Geometry.Common;
using Bentley.Structural.Ism.ApiImp;
using Bentley.Structural.Ism.DgnECPlugin;
using DgnModel = Bentley.DgnPlatformNET.DgnModel;

namespace Bentley.Structural.Ism.DgnRepository.Support
{
    using CurveVector = Bentley.GeometryNET.CurveVector;
    using DEllipse3d = Bentley.GeometryNET.DEllipse3d;
    using DPoint3d = Bentley.GeometryNET.DPoint3d;
   /// <summary>
   /// Collection of graphics creation used by IsmSurfaceMemberRegionShared.
   /// </summary>
   class IsmSurfaceMemberRegionGraphics
      {
      /// <summary>
      /// Retrieves the presentation name and level name appropriate for a surface member.
      /// 
      /// The material of the surface member dictates its type.
      /// </summary>
      /// <param name="presentationName">The presentation name retrieved.</param>
      /// <param name="levelNameArg">The level name argument to pass on to elements created for the
      /// associated level.</param>
      /// <param name="surfaceMember">The surface member the presentation name and level is to be
      /// retrieved for.</param>
      /// <param name="material">The material of the surface member.</param>
      public static void GetPresentation(ref string presentationName, ref string levelNameArg, IECInstance surfaceMember,
         IECInstance material)
         {
         // The material type and system kind pick the presentation, with "Member" appended to the
         // returned type name.
         int structuralMaterialType = MaterialHelper.GetType(material);

         // SystemKind and Use stay 0 when absent or not readable as integers.
         int systemKind = 0;
         var systemKindValue = surfaceMember.GetPropertyValue(IsmSchemaConstants.SystemKind);
         if (null != systemKindValue)
            {
            systemKindValue.TryGetIntValue(out systemKind);
            }

         presentationName = IsmPresentationManager.GetInstance().GetSurfaceMemberMaterialTypeName(structuralMaterialType, systemKind) +
            "Member";

         int use = 0;
         IECPropertyValue useValue = surfaceMember.GetPropertyValue(IsmSchemaConstants.Use);
         if (null != useValue)
            {
            useValue.TryGetIntValue(out use);
            }

         levelNameArg = IsmPresentationManager.GetInstance().GetSurfaceMemberUseLevelArg(use);
         }

      /// <summary>
      /// Calculate the boundaries for the surface.
      /// </summary>
      /// <param name="dgnModel">In.  DGN Model.</param>
      /// <param name="instance">In.  ISM Instance.</param>
      /// <param name="surfaceMember">In.  The surface uses the boundaries.</param>
      /// <param name="isSurface">In.  TRUE if input is a surface instance. FALSE if input is a steel deck pattern.</param>
      /// <param name="surfacePlane">Ref.  The plane for the surface planar.</param>
      /// <returns>The boundary vector.</returns>
      private static CurveVector GetPlanarSurfaceBoundaries(DgnModel dgnModel, IECInstance instance, IECInstance surfaceMember,
         bool isSurface, ref DPlane3d surfacePlane)
         {
         CurveVector surfaceBoundary = GetSurfaceBoundary(dgnModel, instance);
         if (null == surfaceBoundary)
            return null;

         // The instance's own R axis wins; a deck pattern then falls back to its surface member's
         // axis.
         System.ValueType unitVector = GeometryPropertyHelper.GetUnitVector(instance, IsmSchemaConstants.RAxisOrientation);
         if (null == unitVector && !isSurface)
            unitVector = GeometryPropertyHelper.GetUnitVector(surfaceMember, IsmSchemaConstants.RAxisOrientation);

         DVector3d zVector = surfacePlane.Normal;
         DVector3d xVector = new DVector3d();
         if (null == unitVector)
            {
            // Default the xVector if the RAxisOrientation is not found.
            DPoint3d start, end;
            DVector3d eVector;
            // With no R axis, the boundary's start tangent serves as the X direction.
            if (!surfaceBoundary.GetStartEnd(out start, out end, out xVector, out eVector))
               return null;
            }
         else
            {
            xVector = (DVector3d)unitVector;
            }

         DVector3d xNormal = new DVector3d();
         // Two cross products make X perpendicular to the plane normal, giving an orthonormal
         // frame X, xNormal, Z.
         zVector.TryNormalizedCrossProduct(xVector, out xNormal);
         xNormal.TryNormalizedCrossProduct(zVector, out xVector);

         // These columns map plane coordinates to world; its pseudo-inverse, ecsToWcs, maps world
         // points into the plane frame.
         DTransform3d ecsToWcsInverse = DTransform3d.FromOriginAndColumnPoints(surfacePlane.Origin, xVector, xNormal, zVector);
         DTransform3d ecsToWcs = DTransform3d.FromPseudoInverse(ecsToWcsInverse);
         // Dropping Z lets boundaries be compared and combined as 2D regions.
         DTransform3d wcsToPlane = DTransform3d.Scale(1.0, 1.0, 0.0);

         // Order matters: map into the plane frame first, then flatten; flattening world
         // coordinates would distort tilted surfaces.
         surfaceBoundary.Transform(ref ecsToWcs);
         surfaceBoundary.Transform(ref wcsToPlane);

         DRange3d surfaceRange = new DRange3d();
         if (!surfaceBoundary.GetRange(out surfaceRange))
            return null;

         // Since we're only interested in the XY dimension of the boundaries, we only need
         // to examine their plane coordinates. Each boundary is checked to make sure it at
         // least intersects the surface boundary. Any boundary that doesn't intersect the
         // range of the surface boundary is ignored.
         //
         CurveVector modifierBoundaries = CurveVector.Create(CurveVector.BoundaryType.None);
         // A surface subtracts all its modifiers; a deck pattern excludes itself and keeps only
         // higher-priority modifiers.
         if (isSurface)
             AppendModifiersBoundaries(modifierBoundaries, surfaceMember, null);
         else
             AppendModifiersBoundaries(modifierBoundaries, surfaceMember, instance);

         AppendOpeningsBoundaries(modifierBoundaries, surfaceMember);
         // With no modifiers or openings, the flattened boundary is mapped back onto the plane
         // unchanged.
         if (0 == modifierBoundaries.Count)
            {
            surfaceBoundary.Transform(ref ecsToWcsInverse);
            return surfaceBoundary;
            }

         // Transform includes scale factor.
         DTransform3d toPlaneTransform = MSElementHelper.GetIsmToDgnTransform(dgnModel, true);
         modifierBoundaries.Transform(ref toPlaneTransform);
         modifierBoundaries.Transform(ref ecsToWcs);
         modifierBoundaries.Transform(ref wcsToPlane);

         CurveVector combinedModifierBoundaries = null;
         foreach (CurvePrimitive boundary in modifierBoundaries)
            {
            DRange3d boundaryRange = new DRange3d();
            if (!boundary.GetRange(out boundaryRange))
               continue;

            // Range rejection with a 1.0 margin: a boundary whose box misses the surface box by
            // more than that is skipped.
            if (boundaryRange.High.X < surfaceRange.Low.X - 1.0)
               continue;

            if (boundaryRange.Low.X > surfaceRange.High.X + 1.0)
               continue;

            if (boundaryRange.High.Y < surfaceRange.Low.Y - 1.0)
               continue;

            if (boundaryRange.Low.Y > surfaceRange.High.Y + 1.0)
               continue;

            if (null == combinedModifierBoundaries)
               {
               combinedModifierBoundaries = CurveVector.Create(CurveVector.BoundaryType.Outer);
               combinedModifierBoundaries.Add(boundary.Clone());
               }
            else
               {
               CurveVector boundaryVector = CurveVector.Create(CurveVector.BoundaryType.Outer);
               boundaryVector.Add(boundary.Clone());
               // Overlapping modifiers are merged so the difference below takes a single region.
               combinedModifierBoundaries = CurveVector.AreaUnion(combinedModifierBoundaries, boundaryVector);
               }
            }

         // If nothing in the modifier, we create the pattern directly.
         if (null == combinedModifierBoundaries || 0 == combinedModifierBoundaries.Count)
            {
            surfaceBoundary.Transform(ref ecsToWcsInverse);
            return surfaceBoundary;
            }

         // Removes openings and overlapping modifiers from the surface outline.
         CurveVector finalSurfaceRegion = CurveVector.AreaDifference(surfaceBoundary, combinedModifierBoundaries);
         if (null == finalSurfaceRegion)
            return null;

         // Union results are repaired in place within spatial tolerance.
         if (finalSurfaceRegion.IsUnionRegion)
            {
            // Spatial tolerant.
            var pVector = CurveVector.DereferenceToNative(finalSurfaceRegion, false);
            NativeCurveVectorHelper.FixupRegion(pVector, CurveVector.BoundaryType.None);
            }

         // Returns the region to world coordinates on the surface plane.
         finalSurfaceRegion.Transform(ref ecsToWcsInverse);

         return finalSurfaceRegion;
         }

      /// <summary>
      /// Get the boundary for deck surface.  It also update depth information.
      /// </summary>
      /// <param name="dgnModel">The dgn model.</param>
      /// <param name="instance">The steel deck pattern instance.</param>
      /// <param name="surfaceMember">The surface member instance.</param>
      /// <param name="isSurface">True if input steel deck pattern is surface.</param>
      /// <param name="deckParams">The information of the deck depths.</param>
      /// <param name="deckmaterial">The deck material.</param>
      /// <returns>The boundary curve vector.</returns>
      private static CurveVector GetDeckSurfaceBoundaries(ref DeckParameters deckParams, DgnModel dgnModel, IECInstance instance, IECInstance surfaceMember,
         bool isSurface, IECInstance deckmaterial)
         {
         // Get boundaries.
         var boundaries = GetPlanarSurfaceBoundaries(dgnModel, instance, surfaceMember, isSurface, ref deckParams.basePlane);
         if (null == boundaries)
            {
            return null;
            }

         // The ISM-to-DGN scale factor is applied to the profile depth, fill thickness and offset
         // alike.
         double scaleFactor = MSElementHelper.GetIsmToDgnScaleFactor(dgnModel);

         var placementPropertyValue = instance.GetPropertyValue(IsmSchemaConstants.PlacementSurface);
         int placement;
         if (null != placementPropertyValue && placementPropertyValue.TryGetIntValue(out placement))
         {
             // Get profile to compute depth.
             IGeometry steelDeckProfile = null;

             try
             {
                 steelDeckProfile = IsmGraphicsUtilities.SteelDeckProfile(deckmaterial);
             }
             catch (System.Exception)
             {
                 return null;
             }

             CurveVector steelProfile = GeometryPropertyHelper.GetCurveVector(steelDeckProfile);
             if (null == steelProfile)
             {
                 return null;
             }

             DRange3d steelRange = new DRange3d();
             if (!steelProfile.GetRange(out steelRange))
             {
                 return null;
             }

             // Depth is the profile's Y extent; e.g. 0.05 at scale 1000 gives 50.
             deckParams.profileDepth = steelRange.YSize * scaleFactor;
             deckParams.fillDepth = 0.0;
             // Only a composite deck has a fill depth, taken from Thickness.
             if (deckParams.isCompositeDeck)
             {
                 var fillAreaPropertyValue = instance.GetPropertyValue(IsmSchemaConstants.Thickness);
                 if (null != fillAreaPropertyValue)
                 {
                     double fillAreaScaleModel;
                     if (fillAreaPropertyValue.TryGetDoubleValue(out fillAreaScaleModel))
                     {
                         deckParams.fillDepth = fillAreaScaleModel * scaleFactor;
                     }
                 }
             }

             // Use larger depth from profile and fill.
             double d1 = deckParams.fillDepth;
             double d2 = deckParams.profileDepth;
             double maxDepth = d1 > d2 ? d1 : d2;

             // Get offset from pattern.
             var offsetValue = instance.GetPropertyValue(IsmSchemaConstants.Offset);
             double offset = 0.0;
             if (null != offsetValue)
             {
                 if (offsetValue.TryGetDoubleValue(out offset))
                 {
                     offset = offset * scaleFactor;
                 }
             }

             // Use placement to compute offset shift, similar as the graph result.
             double shift = offset;
             // Placement 20 shifts by half the larger depth and 30 by the full depth; any other
             // value uses the offset alone. E.g. offset 0, depth 150, placement 20 gives -75.
             switch (placement)
             {
                 case 20:
                     shift = offset - maxDepth * .5;
                     break;
                 case 30:
                     shift = offset - maxDepth;
                     break;
             }

             // Transform by using shift, to make sure the graphic is correct.
             DVector3d offsetVector = DVector3d.Multiply(deckParams.basePlane.Normal, shift);
             // The base plane moves with the boundaries so later pattern origins lie on the
             // shifted plane.
             deckParams.basePlane.Origin = deckParams.basePlane.Origin + offsetVector;
             DTransform3d offsetTransform = DTransform3d.FromTranslation(offsetVector);
             boundaries.Transform(ref offsetTransform);

             return boundaries;
         }

         // Without a readable integer placement no boundary is produced.
         return null;
         }

      /// <summary>
      /// Get the origin point of the material pattern.
      /// </summary>
      private static DPoint3d GetDeckPatternOrigin(DgnModel dgnModel, IECInstance instance, ref DPlane3d basePlane)
         {
         CurveVector surfaceBoundary = GetSurfaceBoundary(dgnModel, instance);
         if (null == surfaceBoundary)
            return basePlane.Origin;

         DPoint3d patternStart, patternEnd;
         if (!surfaceBoundary.GetStartEnd(out patternStart, out patternEnd))
            return basePlane.Origin;

         DPoint3d planeStart;
         // The first boundary point is projected onto the base plane so the pattern starts on the
         // plane.
         basePlane.ClosestPoint(patternStart, out planeStart);

         DPoint3d start = new DPoint3d(planeStart.X, planeStart.Y, planeStart.Z);
         return start;
         }


      /// <summary>
      /// Indicates whether a given IECInstance uses the same steel deck material as the surface member.
      /// </summary>
      private static bool UsesSameSteelDeckMaterial(IECInstance surfaceMember, IECInstance testMaterial)
         {
         if (null == testMaterial)
            return false;

         IECPropertyValue testIdPropertyValue = testMaterial.GetPropertyValue(IsmSchemaConstants.Id);
         if (null != testIdPropertyValue && !testIdPropertyValue.IsNull)
            {
            IECInstance surfaceMemberMaterial = RelationshipHelper.FindRelatedInstance(surfaceMember, IsmSchemaConstants.SurfaceMember_Material);
            if ((null != surfaceMemberMaterial) && MaterialHelper.IsDeckMaterial(surfaceMemberMaterial))
               {
               IECInstance deckMaterial = surfaceMemberMaterial;
               // For a composite deck, the comparison uses its related steel deck material.
               if (((IECNamed)surfaceMemberMaterial.ClassDefinition).Name.Equals(IsmSchemaConstants.CompositeDeck))
                  deckMaterial = RelationshipHelper.FindRelatedInstance(surfaceMemberMaterial, IsmSchemaConstants.CompositeDeck_SteelDeck);

               if (null == deckMaterial)
                  return false;   // shouldn't happen, but let's be defensive.

               IECPropertyValue deckMaterialIdPropertyValue = deckMaterial.GetPropertyValue(IsmSchemaConstants.Id);
               if (null != deckMaterialIdPropertyValue && !deckMaterialIdPropertyValue.IsNull)
                  {
                  // Ids are compared as exact strings.
                  return deckMaterialIdPropertyValue.StringValue.Equals(testIdPropertyValue.StringValue);
                  }
               }
            }

         return false;
         }


      /// <summary>
      /// Appends the boundaries of the modifiers of the surface member.
      /// </summary>
      /// <param name="boundaries">In/Out.  The existed boundaries.</param>
      /// <param name="surfaceMember">In.  The surface member instance.</param>
      /// <param name="currentModifier">In.  The optional modifier to exclude from the result.</param>
      private static void AppendModifiersBoundaries(CurveVector boundaries, IECInstance surfaceMember,
         IECInstance currentModifier)
         {
         var modifiers = GetModifiers(surfaceMember, currentModifier);
         if (null != modifiers)
            {
            foreach (IECInstance modifier in modifiers)
               {
               CurveVector boundary = GeometryPropertyHelper.GetTrimmedSurfaceBoundary(modifier, IsmSchemaConstants.Location, true);
               if (null != boundary && boundary.IsClosedPath)
                  {
                  boundaries.Add(CurvePrimitive.CreateChildCurveVectorSwapFromSource(boundary));
                  }
               }
            }
         }

      /// <summary>
      /// Appends the boundaries of the openings of the surface member.
      /// </summary>
      /// <param name="boundaries">In/Out.  The existed boundaries.</param>
      /// <param name="surfaceMember">In.  The surface member instance.</param>
      private static void AppendOpeningsBoundaries(CurveVector boundaries, IECInstance surfaceMember)
         {
         var openings = GetOpenings(surfaceMember);
         if (null != openings)
            {
            foreach (IECInstance opening in openings)
               {
               CurveVector boundary = GeometryPropertyHelper.GetTrimmedSurfaceBoundary(opening, IsmSchemaConstants.Location, true);
               if (null != boundary && boundary.IsClosedPath)
                  {
                  boundaries.Add(CurvePrimitive.CreateChildCurveVectorSwapFromSource(boundary));
                  }
               }
            }
         }

      /// <summary>
      /// Gets the modifiers of a given surface member.
      /// </summary>
      /// <param name="surfaceMember"></param>
      /// <param name="currentModifier">The optional modifier to exclude from the result.</param>
      private static IList<IECInstance> GetModifiers(IECInstance surfaceMember, IECInstance currentModifier)
         {
         var modifiers = RelationshipHelper.FindRelatedInstances(surfaceMember, IsmSchemaConstants.SurfaceMemberModifier_SurfaceMember);
         if (null == modifiers)
            return null;

         IList<IECInstance> selectedModifiers = new List<IECInstance>();
         bool qualifyAll = false;
         int ownerModificationPriority = 0;
         // Priority filtering applies only when the current modifier has an integer priority.
         if (null != currentModifier)
            {
            IECPropertyValue priorityPropertyValue = currentModifier.GetPropertyValue(IsmSchemaConstants.ModificationPriority);
            if (null != priorityPropertyValue)
               {
               qualifyAll = priorityPropertyValue.TryGetIntValue(out ownerModificationPriority);
               }
            }

         foreach (var modifier in modifiers)
            {
            if (null != currentModifier)
               {
               if (currentModifier.InstanceId == modifier.InstanceId)
                  {
                  // Skip this modifier since it's the current one.
                  continue;
                  }
               }

            if (qualifyAll)
               {
               int modifierPriority;
               var priorityPropertyValue = modifier.GetPropertyValue(IsmSchemaConstants.ModificationPriority);
               if (null != priorityPropertyValue && priorityPropertyValue.TryGetIntValue(out modifierPriority))
                  {
                  // Only modifiers with a strictly greater priority number than the current one
                  // are kept.
                  if (ownerModificationPriority >= modifierPriority)
                     {
                     // Current owner is at same or higher priority than this modifier.
                     continue;
                     }
                  }
               else
                  {
                  // Treat the modifier without the possibility of competition.
                  continue;
                  }
               }

            selectedModifiers.Add(modifier);
            }

         // An empty selection returns null, which callers treat as no modifiers.
         if (0 < selectedModifiers.Count)
            return selectedModifiers;

         return null;
         }

      /// <summary>
      /// Gets the openings of a given surface member.
      /// </summary>
      private static IList<IECInstance> GetOpenings(IECInstance surfaceMember)
         {
         return RelationshipHelper.FindRelatedInstances(surfaceMember, IsmSchemaConstants.SurfaceMemberOpening_SurfaceMember);
         }


      /// <summary>
      /// Get the IECInstances defining the surface boundaries in Dgn model space coordinates.
      /// </summary>
      private static CurveVector GetSurfaceBoundary(DgnModel dgnModel, IECInstance instance)
         {
         // The boundary is returned in DGN units, with the scale factor applied.
         CurveVector instanceBoundary = GeometryPropertyHelper.GetTrimmedSurfaceBoundary(instance, IsmSchemaConstants.Location, true);
         if (null == instanceBoundary)
            return null;

         // Transform includes scale factor.
         DTransform3d toPlaneTransform = MSElementHelper.GetIsmToDgnTransform(dgnModel, true);
         instanceBoundary.Transform(ref toPlaneTransform);
         return instanceBoundary;
         }

      /// <summary>
      /// Gets the cylindrical surface ellipse.
      /// </summary>
      /// <param name="surfaceEllipse">[Out] The ellipse.</param>
      private static bool GetCylindricalSurfaceEllipse(ref DEllipse3d surfaceEllipse, DgnModel dgnModel, IECInstance instance)
         {
         var trimProperties = GeometryPropertyHelper.GetTrimmedSurfaceSurfaceEllipse(instance, IsmSchemaConstants.Location);
         if (null == trimProperties)
            return false;

         // Transform includes scale factor.
         DTransform3d toPlaneTransform = MSElementHelper.GetIsmToDgnTransform(dgnModel, true);
         // Applies the same ISM-to-DGN transform, including scale, to the ellipse.
         DEllipse3d graphicEllipse = toPlaneTransform * (DEllipse3d)trimProperties;

         surfaceEllipse = graphicEllipse;
         return true;
         }
      }
}
