using System;
using System.Collections.Generic;
using Bentley.ECExchange;
using Bentley.ECExchange.Differencing;
using Bentley.ECObjects.Instance;

namespace Bentley.DesignSync.Interfaces
   {

   /// <summary>
   /// Uses the current accept states to find relationship changes that would leave an endpoint
   /// missing in the target.
   /// </summary>
   internal class SelectionSetValidator
      {
      private enum RelationshipSide
         {
         Source = 1,
         Target = 2
         }

      ISourceObjectSet m_sourceObjectSet;
      IObjectStatusCollection m_objectStatusCollection;

      public SelectionSetValidator(ISourceObjectSet sourceObjectSet, IObjectStatusCollection objectStatusCollection)
         {
         m_sourceObjectSet = sourceObjectSet;
         m_objectStatusCollection = objectStatusCollection;
         }

      /// <summary>
      /// Returns added relationships for which at least one endpoint does not exist
      /// in target (and is also not selected to be added).
      /// </summary>
      public List<IECInstance> GetMissingRelationshipEndPoints()
         {
         var missingEndPoints = new List<IECInstance>();

         var addedRelationships = GetInvalidAddedRelationships();
         foreach (var relationship in addedRelationships)
            {
            // The relationship is reported through its missing endpoint instances, so one
            // relationship can add zero, one or two entries.
            if (relationship.Source != null && !EndPointExistsInTarget(relationship, RelationshipSide.Source))
               {
               missingEndPoints.Add(relationship.Source);
               }
            if (relationship.Target != null && !EndPointExistsInTarget(relationship, RelationshipSide.Target))
               {
               missingEndPoints.Add(relationship.Target);
               }
            }

         return missingEndPoints;
         }

      /// <summary>
      /// Returns added relationships included in the change set for which at least one endpoint does not exist in target
      /// </summary>
      /// <returns>Relationships which are not valid</returns>
      private List<IECRelationshipInstance> GetInvalidAddedRelationships()
         {
         var invalidRelationships = new List<IECRelationshipInstance>();

         var list = m_sourceObjectSet.GetRelationshipKeysWithStatus(DiffStatus.New);
         foreach (ECKey key in list)
            {
            // Only added relationships that are accepted or partial are checked, since only those
            // would be applied.
            if (KeyIncludedInChangeSet(key))
               {
               // The key comes from the relationship list, so the instance is taken to be a
               // relationship; a null result would throw in EndPointsExistInTarget.
               var relInstance = m_sourceObjectSet.GetInstance(key) as IECRelationshipInstance;
               if (!EndPointsExistInTarget(relInstance))
                  {
                  invalidRelationships.Add(relInstance);
                  }
               }
            }
         return invalidRelationships;
         }

      /// <summary>
      /// Returns deleted Relationships wthin this sourceObjectSet.SourceObjectset for which atleast one endpoint is not deleted
      /// </summary>
      public List<IECRelationshipInstance> GetMissingDeletedRelationships()
         {
         var missingDeletedRelationshipInstances = new List<IECRelationshipInstance>();

         var list = m_sourceObjectSet.GetRelationshipKeysWithStatus(DiffStatus.Deleted);
         foreach (ECKey key in list)
            {
            // Deleted relationships that are kept, because they are not accepted, fail if an
            // endpoint would be deleted from under them.
            if (!KeyIncludedInChangeSet(key))
               {
               var relInstance = m_sourceObjectSet.GetInstance(key) as IECRelationshipInstance;
               if (!EndPointsExistInTarget(relInstance))
                  {
                  missingDeletedRelationshipInstances.Add(relInstance);
                  }
               }
            }
         return missingDeletedRelationshipInstances;
         }

      private bool KeyIncludedInChangeSet(ECKey key)
         {
         IObjectStatus objStatus = null;
         if (!m_objectStatusCollection.TryGetValue(key, out objStatus))
            {
            return false;
            }
         // Partial counts as included so that a partly accepted relationship is still validated.
         if (objStatus.AcceptedState == AcceptState.Accepted || objStatus.AcceptedState == AcceptState.Partial)
            {
            return true;
            }
         return false;
         }

      /// <summary>
      /// Checks whether the provided relationship instance exists in the Target
      /// Note: If Source/Target endpoint of a Deleted relationship is null then it returns true
      /// Example: Relationship "User BelongsToGroup Department" which was deleted
      ///          In this case "User" exists in Source but is null in Target
      /// </summary>
      /// <param name="relInstance"></param>
      /// <returns>True if valid else false</returns>
      private bool EndPointsExistInTarget(IECRelationshipInstance relInstance)
         {
         if (relInstance.Source != null && !EndPointExistsInTarget(relInstance, RelationshipSide.Source))
            {
            return false;
            }
         if (relInstance.Target != null && !EndPointExistsInTarget(relInstance, RelationshipSide.Target))
            {
            return false;
            }

         return true;
         }

      private bool EndPointExistsInTarget(IECRelationshipInstance relInstance, RelationshipSide side)
         {
         ECKey key;

         if (side == RelationshipSide.Source)
            {
            // A null endpoint counts as present, so a relationship with one missing side is not
            // reported for that side.
            if (relInstance.Source == null)
               {
               return true;
               }
            key = GetSyncID(relInstance.Source);
            }
         else
            {
            if (relInstance.Target == null)
               {
               return true;
               }
            key = GetSyncID(relInstance.Target);
            }

         return KeyExistsInTarget(key);
         }

      private static ECKey GetSyncID(IECInstance instance)
         {
         if (instance == null)
            {
            return null;
            }
         return instance.GetSyncKey();
         }

      private bool KeyExistsInTarget(ECKey key)
         {
         // An endpoint is in the target unless its deletion is accepted or its addition is not;
         // for example, an added endpoint that is still undecided counts as absent.
         DiffStatus status = m_sourceObjectSet.GetStatus(key);
         var includeInSet = KeyIncludedInChangeSet(key);

         //Deleted Object exists in target if it is NOT waiting to be deleted 
         if (status == DiffStatus.Deleted && includeInSet)
            {
            return false;
            }
         //Added Object exists in target if it is already added
         if (status == DiffStatus.New && !includeInSet)
            {
            return false;
            }
         return true;
         }

      }
   }
