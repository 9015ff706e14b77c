using System.Collections.Generic;
using System.Collections.ObjectModel;
using Bentley.DesignSync.Interfaces;

namespace Bentley.DesignSync.Controls.Differencing
{
   using ECObjects = Bentley.ECObjects.Instance;
   /// <summary>
   /// Helper class to get relationships from a list of connected objects
   /// </summary>
   public static class DifferencingControlHelper
      {
      /// <summary>
      /// Gets all of the relations involving ECKey passed in.
      /// </summary>
      /// <param name="ecKey">The ECKey.</param>
      /// <param name="sourceObjectSet">The source object set.</param>
      /// <returns>
      /// Collection of IECRelationshipInstances involving the ECKey of an object
      /// </returns>
      public static Collection<ECObjects.IECRelationshipInstance> GetRelationshipsInvolvingObject(ECObjects.IECKey ecKey, ISourceObjectSet sourceObjectSet)
         {
         // A null set yields null, not an empty collection, so callers must tell the two cases
         // apart.
         if(null == sourceObjectSet)
            return null;

         Collection<ECObjects.IECRelationshipInstance> Relationships = new Collection<ECObjects.IECRelationshipInstance>();

         // A null key yields an empty collection, unlike a null set.
         if (null == ecKey)
            return Relationships;

         ECObjects.IECInstance Instance = sourceObjectSet.GetInstance((ECObjects.ECKey)ecKey);

         IList<ECObjects.ECKey> interestedKeys = null;
         // Candidate keys come from a cached map keyed by the object's sync key; with no cached
         // entry nothing is returned, and nothing is computed here.
         interestedKeys = sourceObjectSet.TryGetCachedMapForInstanceKey(GetSyncKey(Instance));
         if (null == interestedKeys)
            return Relationships;

         foreach (ECObjects.ECKey key in interestedKeys)
            {
            // Keys in the map that do not resolve to a relationship are skipped.
            ECObjects.IECRelationshipInstance Relationship = Utilities.GetRelationshipInstance(key, sourceObjectSet);
            if(null != Relationship)
               {
               // A relationship is kept only when its source or target shares this object's sync
               // key, compared as ordinal strings after ToString.
               if (string.Compare(GetSyncKey(Relationship.Source).ToString(), GetSyncKey(Instance).ToString()) == 0
                  || string.Compare(GetSyncKey(Relationship.Target).ToString(), GetSyncKey(Instance).ToString()) == 0)
                  Relationships.Add(Relationship);
               }
            }

         // Duplicate keys in the cached map would add the same relationship more than once.
         return Relationships;
         }

      /// <summary>
      /// Gets opposite instance connected to an instance using a relationship
      /// </summary>
      /// <param name="relationshipInst">The connecting relationship instance</param>
      /// <param name="instance">The one of the instance connected through the relationship.</param>
      /// <returns>The opposite instance whose state we need.</returns>
      public static ECObjects.IECInstance GetRelatedInstance(ECObjects.IECRelationshipInstance relationshipInst, ECObjects.IECInstance instance)
         {
         return Utilities.GetRelatedInstance(relationshipInst, instance);
         }

      /// <summary>
      /// Gets ECKey of the instance, which is the ECKey that connects all instances
      /// </summary>
      /// <param name="instance">The ECInstance</param>
      /// <returns>The ECKey that uniquely identifies an object</returns>
      public static ECObjects.ECKey GetSyncKey(ECObjects.IECInstance instance)
         {
         return Utilities.GetSyncKey(instance);
         }
      }
   }
