using System.Collections.Generic;
using System.Linq;

using Bentley.DgnPlatformNET;
using Bentley.ECObjects.Instance;
using Bentley.DgnPlatformNET.FileIO;
using Bentley.EC.Persistence;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects;
using Bentley.Structural.Ism.DgnECPlugin;
using Bentley.GeometryNET;
using Bentley.Structural.Ism.ApiImp;
using Bentley.Geometry.Common;
using DgnModel = Bentley.DgnPlatformNET.DgnModel;
using DgnFile = Bentley.DgnPlatformNET.DgnFile;

namespace Bentley.Structural.Ism.DgnRepository.Support
{
    using CurveVector = Bentley.GeometryNET.CurveVector;
    using DPoint3d = Bentley.GeometryNET.DPoint3d;
    using DSegment3d = Bentley.GeometryNET.DSegment3d;
    using DMatrix4d = Bentley.GeometryNET.DMatrix4d;
   #region IsmSteelDeckPatternParameters

   /// <summary>
   /// The parameter type for IsmSteelDeckPatternCell.
   /// </summary>
   class SteelDeckPatternParameters
      {
      private IECInstance m_instance;

      public SteelDeckPatternParameters(IECInstance instance)
         {
         m_instance = instance;
         m_isForFill = false;
         }
      private bool m_isForFill;

      #region Properties

      public IECInstance Instance
         {
         get { return m_instance; }
         }

      public bool IsForFill
         {
         get
            {
            return m_isForFill;
            }
         set
            {
            m_isForFill = value;
            }
            }
         #endregion
      }
   #endregion

   #region IsmSteelDeckPatternCell

   /// <summary>
   /// Helper class for creating cells for steel deck patterns.
   /// </summary>
   partial class IsmSteelDeckPatternCell
      {
      /// <summary>
      /// Creates the steel deck pattern shared cell when it does not exist yet.
      /// </summary>
      public static bool Create(ref string cellName, DgnFile dgnFile, IECInstance instance)
         {
         // The name comes from the instance's SyncId; with no SyncId it is null.
         cellName = FormatSharedCellName(instance, false);

         var parameters = new SteelDeckPatternParameters(instance);

         // The outline and fill cells share the CreateComponents callback; only the IsForFill flag
         // tells them apart.
         return SharedCellDefinition.CreateIfNecessary(cellName, dgnFile, CreateComponents, parameters);
         }

      /// <summary>
      /// Creates the steel deck pattern fill shared cell when it does not exist yet.
      /// </summary>
      public static bool CreateForFill(ref string cellName, DgnFile dgnFile, IECInstance instance)
         {
         cellName = FormatSharedCellName(instance, true);

         var parameters = new SteelDeckPatternParameters(instance) {IsForFill = true};

         return SharedCellDefinition.CreateIfNecessary(cellName, dgnFile, CreateComponents, parameters);
         }

      /// <summary>
      /// Called by delayed handlers when one of the shared cell's graphic properties changes..
      /// </summary>
      public static void UpdateBoth(DgnFile dgnFile, IECInstance instance)
         {
         // One parameters object serves both updates, so the outline cell must be refreshed before
         // the flag is switched to fill.
         var parameters = new SteelDeckPatternParameters(instance);

         SharedCellDefinition.UpdateWhenExists(FormatSharedCellName(instance, false), dgnFile, CreateComponents, parameters);

         // Set only after the first update, so that update builds the non-fill cell.
         parameters.IsForFill = true;
         SharedCellDefinition.UpdateWhenExists(FormatSharedCellName(instance, true), dgnFile, CreateComponents, parameters);
         }

      /// <summary>
      /// Called by delayed handlers when the associated BD object is deleted.
      /// </summary>
      public static void DeleteBoth(DgnFile dgnFile, IECInstance instance)
         {
         SharedCellDefinition.DeleteWhenExists(FormatSharedCellName(instance, false), dgnFile);
         // Uses the " Fill" name, the same one CreateForFill gives the fill cell.
         SharedCellDefinition.DeleteWhenExists(FormatSharedCellName(instance, true), dgnFile);
         }

      private static string FormatSharedCellName(IECInstance instance, bool isForFill)
         {
         var syncIdValue = instance.GetPropertyValue(IsmSchemaConstants.SyncId);
         // A missing or null SyncId yields a null name; e.g. SyncId "S1" gives "S1" and, for fill,
         // "S1 Fill".
         if (null != syncIdValue && !syncIdValue.IsNull)
            return isForFill ? (syncIdValue.StringValue + " Fill") : syncIdValue.StringValue;
         return null;
         }

      /// <summary>
      /// Trims the profile curve at the given overlap distance from its end.
      /// </summary>
      private static CurveVector TrimProfileOverlap(CurveVector profileCurve, double overlap)
         {
         // Get the polyline startend.
         DPoint3d start, end;
         if (!profileCurve.GetStartEnd(out start, out end))
            return null;

         // Get the max allowable range of the plyline.
         DRange3d profileRange;
         if (!profileCurve.GetRange(out profileRange))
            return null;

         // Set up the trim line.
         DPoint3d lineStart = new DPoint3d(end.X - overlap, profileRange.Low.Y - 1.0, 0.0);
         DPoint3d lineEnd = new DPoint3d(end.X - overlap, profileRange.High.Y + 1.0, 0.0);

         var segment = new DSegment3d(lineStart, lineEnd);
         var curve = CurvePrimitive.CreateLine(ref segment);
         var vector = CurveVector.Create(CurveVector.BoundaryType.Open);
         vector.Add(curve);

         // Get the intersections which will ensure that the line crosses the polyline
         var aVector = CurveVector.Create(CurveVector.BoundaryType.None);
         var bVector = CurveVector.Create(CurveVector.BoundaryType.None);
         DMatrix4d aLocalToWorld = DMatrix4d.Identity;

         // aVector gets the intersection details on the profile and bVector those on the trim
         // line; zero hits means the trim line misses the profile.
         CurveCurve.IntersectionsXY(aVector, bVector, profileCurve, vector, ref aLocalToWorld);
         uint numIntersections = (uint)aVector.Count;
         if (numIntersections == 0)
            return null;

         // Qualify the intersections to locate the point pair with the greatest index and the greatest fraction.
         bool bFound = false;
         uint iPrimitiveOnB;
         double fractionOnB;
         uint iMinPrimitive = 0;
         double fMinFraction = 0;

         // Check for a single valid intersection (i.e. not a tangent)
         for (uint i = 0; i < numIntersections; ++i)
            {
            DPoint3d testPoint;
            DPoint3d derivOnA;
            double epsilonOnA;
            uint multiplicityOnA;
            // Only single-point crossings count, so tangent or multiple contacts cannot pick the
            // cut point.
            if (CurveCurve.IsSinglePointPair(profileCurve, vector, aVector, bVector, i, out iPrimitiveOnB, out fractionOnB, out testPoint,
               out multiplicityOnA, out epsilonOnA, out derivOnA))
               {
               if (!bFound)
                  {
                  //this is the first qualified intersection point found
                  iMinPrimitive = iPrimitiveOnB;
                  fMinFraction = fractionOnB;
                  bFound = true;
                  }
               else
                  {
                  // A crossing on a later primitive replaces the current pick, taking that
                  // primitive's fraction as well.
                  if (iPrimitiveOnB > iMinPrimitive)
                     {
                     //this intersection has a higher index than the current minimum
                     iMinPrimitive = iPrimitiveOnB;
                     fMinFraction = fractionOnB;
                     }
                  else if (fractionOnB > fMinFraction)
                     {
                     //this intersection has a higher fraction so replace the min
                     fMinFraction = fractionOnB;
                     }
                  }
               }
            }

         // If there's no valid intersection, then default to no change
         if (!bFound)
            return null;

         // Keeps the profile from the start of primitive 0 up to the chosen crossing, dropping the
         // part past the trim line.
         return profileCurve.CloneBetweenDirectedFractions(0, 0.0, (int)iMinPrimitive, fMinFraction, false);
         }
      }
   #endregion

   #region IsmSteelDeckMonitor

   /// <summary>
   /// This class monitors changes to ISM SteelDeck_2d instances that have graphic impacts on
   /// any associated IsmSurfaceMemberRegionShared as review by IsmSurfaceMemberRegionFilter.
   /// </summary>
   public class IsmSteelDeckMonitor : IsmGraphicsProducer, IIsmInstanceOperationMonitor
      {
      /// <summary>
      /// Shared by every monitor subclass; it is configured lazily on the first update, not in a
      /// constructor.
      /// </summary>
      private static readonly ChangeSetHelper.PropertiesToExamine s_graphicProperties = new ChangeSetHelper.PropertiesToExamine();

      #region IIsmGraphicBuilderProducer Members

      /// <summary>
      /// Gets the instance of this classes' IIsmInstanceOperationMonitor interface.
      /// </summary>
      public override IIsmInstanceOperationMonitor InstanceOperationMonitor
         {
         get { return this; }
         }

      /// <summary>
      /// We don't care about insertions.
      /// </summary>
      public virtual void OnInsertInstance(DgnModel dgnModel, IECInstance instance)
         {
         }

      /// <summary>
      /// Called when an ISM instance is updated.
      /// </summary>
      public virtual void OnUpdateInstance(DgnModel dgnModel, IECInstance instance, ChangeSet changeSet)
         {
         // Runs only on the first update, since it clears AllProperties; ObjectProperties is
         // therefore added to the ignore list just once.
         if (s_graphicProperties.AllProperties)
            {
            // Turn off the all properties flag since we have a specific set of 
            // properties to track and ignore the rest.  This set is a combination of 
            // graphic and non-graphic properties that affect the shared cell.
            //
            s_graphicProperties.AllProperties = false;

            s_graphicProperties.PropertyNamesToIgnore.AddRange(IsmSchemaConstants.ObjectProperties);
            }

         // Examine the change set to determine if the properties of interest were changed.
         //
         if (ChangeSetHelper.IsModifiedInstance(changeSet, instance.InstanceId, s_graphicProperties))
            IsmSteelDeckPatternCell.UpdateBoth(dgnModel.GetDgnFile(), instance);
         }

      /// <summary>
      /// Called when an ISM instance is deleted.  Deletes the shared cells created for it.
      /// </summary>
      public virtual void OnDeleteInstance(DgnModel dgnModel, IECInstance instance)
         {
         // Both the outline cell and the fill cell are removed, whichever of them exist.
         IsmSteelDeckPatternCell.DeleteBoth(dgnModel.GetDgnFile(), instance);
         }

      #endregion

      }
   #endregion

   #region IsmStandardSteelDeckMonitor
   /// <summary>
   /// This class monitors changes to standard steel deck.
   /// </summary>
    [Bentley.ECSystem.Extensibility.ECExtension] 
   public class IsmStandardSteelDeckMonitor : IsmSteelDeckMonitor
      {
      /// <summary>
      /// Each subclass binds the shared monitor behaviour to one steel deck EC class.
      /// </summary>
      public override string ECClassName
         {
         get { return IsmSchemaConstants.StandardSteelDeck; }
         }
      }
   #endregion

   #region IsmSineWaveSteelDeckMonitor
   /// <summary>
   /// This class monitors changes to sine wave steel deck.
   /// </summary>
    [Bentley.ECSystem.Extensibility.ECExtension] 
   public class IsmSineWaveSteelDeckMonitor : IsmSteelDeckMonitor
      {
      public override string ECClassName
         {
         get { return IsmSchemaConstants.SineWaveSteelDeck; }
         }
      }
   #endregion

   #region IsmTableSteelDeckMonitor
   /// <summary>
   /// This class monitors changes to table steel deck.
   /// </summary>
    [Bentley.ECSystem.Extensibility.ECExtension] 
   public class IsmTableSteelDeckMonitor : IsmSteelDeckMonitor
      {
      public override string ECClassName
         {
         get { return IsmSchemaConstants.TableSteelDeck; }
         }
      }
   #endregion

   #region IsmCustomSteelDeckMonitor
   /// <summary>
   /// This class monitors changes to custom steel deck.
   /// </summary>
    [Bentley.ECSystem.Extensibility.ECExtension] 
   public class IsmCustomSteelDeckMonitor : IsmSteelDeckMonitor
      {
      public override string ECClassName
         {
         get { return IsmSchemaConstants.CustomSteelDeck; }
         }
      }
   #endregion

}
