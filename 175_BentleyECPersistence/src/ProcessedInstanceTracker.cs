using System;
using System.Runtime.Serialization;
using Bentley.Exceptions;
using Bentley.ECObjects.Instance;

namespace Bentley.EC.Persistence
  {
  public class ProcessedInstanceTracker
    {
    /// <summary>
    /// ObjectIDGenerator keys on object reference, not equality, so two equal but distinct
    /// instances count separately; it also holds strong references, keeping every marked instance
    /// alive for the tracker's lifetime.
    /// </summary>
    ObjectIDGenerator m_processedInstances = new ObjectIDGenerator();

    /// <summary>
    /// Marks the specified instance as having been processed
    /// </summary>
    /// <param name="instance">The instance to be marked as processed.</param>
    public void MarkProcessed(IECInstance instance)
      {
      if (null == instance)
        throw ThrowingPolicy.Apply(new ArgumentNullException("instance"));

      bool firstTime;
      // The returned id and the first-time flag are discarded; assigning an id is itself the mark.
      m_processedInstances.GetId (instance, out firstTime);
      }

    /// <summary>
    /// Determines if the specified instance has been marked as processed.
    /// </summary>
    /// <param name="instance">The instance to test.</param>
    public bool IsProcessed (IECInstance instance)
      {
      if (null == instance)
        throw ThrowingPolicy.Apply (new ArgumentNullException ("instance"));
      bool firstTime;
      // HasId only queries and never assigns an id, so testing an instance does not mark it.
      m_processedInstances.HasId (instance, out firstTime);
      if (firstTime)
        return false;
      return true;
      }
    }
  }
