using System;
using System.Collections.Generic;
using Bentley.ECObjects.Instance;
using System.Linq;
using Bentley.ECExchange.Differencing;

namespace Bentley.DesignSync.Interfaces
   {
   /// <summary>
   /// Event class for the InstancesSelected event of the IComponentViewHandler interface.
   /// </summary>
   public class InstancesSelectedEventArgs : EventArgs
      {
      private readonly IList<IECInstance> m_instances;

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="instances">The collection of ECInstances on which to base the event arguments.</param>
      /// <returns>An InstancesSelectedEventArgs object.</returns>
      public InstancesSelectedEventArgs(IEnumerable<IECInstance> instances)
         {
         // Starting with an empty list means a null argument gives an empty, non-null Instances
         // list.
         m_instances = new List<IECInstance>();
         if (instances != null)
            {
            // ToList takes a snapshot, so later changes to the caller's sequence do not reach the
            // event.
            m_instances = instances.ToList();
            }
         }


      /// <summary>
      /// Gets a copy of the instances to use for the event.
      /// </summary>
      public IList<IECInstance> Instances
         {
         get
            {
            return m_instances;
            }
         }

      /// <summary>
      /// Gets a list of the ECKeys for the instances included with the event, using the sync id.
      /// </summary>
      ///<returns>List of ECKeys for the instances included with the event.</returns>
      public virtual IList<IECKey> SyncKeys()
         {
         // m_instances is always set by the constructor, so this branch is never reached from this
         // class alone.
         if (m_instances == null)
            {
            return null;
            }

         // Gives one key per instance in the same order, using each instance's sync key rather
         // than its instance id.
         var keys = m_instances.Select<IECInstance, IECKey>(inst => inst.GetSyncKey()).ToList();
         return keys;
         }
      }
   }
