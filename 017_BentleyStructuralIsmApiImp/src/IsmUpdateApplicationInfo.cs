/*
 * Holds the state of a model update: the original and updated models plus lists of added, removed
 * and modified objects. It exposes that state through three versioned interfaces. The public
 * properties store and return references exactly as assigned, with no copying. Each interface view
 * returns the models directly and passes the current lists through SC.Cast3, SC.Cast4 or SC.Cast5
 * on every get.
 */
using System;
using System.Collections.Generic;
using Api3 = Bentley.Structural.Ism.Api_3_0;
using Api4 = Bentley.Structural.Ism.Api_4_0;
using Api5 = Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.ApiImp
{
/// <summary>
/// Deriving from MarshalByRefObject means callers in another application domain receive a proxy to
/// this instance rather than a serialized copy.
/// </summary>
public class IsmUpdateApplicationInfo : MarshalByRefObject, Api3.IIsmUpdateApplicationInfo, Api4.IIsmUpdateApplicationInfo, Api5.IIsmUpdateApplicationInfo
  {
    public IsmModel OriginalModel
      {
      get { return m_originalModel; }
      set { m_originalModel = value; }
      }
    public IsmModel UpdatedModel
      {
      get { return m_updatedModel; }
      set { m_updatedModel = value; }
      }
    public List<IsmObject> AddedObjects
      {
      get { return m_addedObjects; }
      set { m_addedObjects = value; }
      }
    public List<IsmObject> RemovedObjects
      {
      get { return m_removedObjects; }
      set { m_removedObjects = value; }
      }
    public List<IsmObject> ModifiedObjects
      {
      get { return m_modifiedObjects; }
      set { m_modifiedObjects = value; }
      }
    /// <summary>
    /// The versioned list views are get-only and read the backing list at call time, so assigning a
    /// new list to AddedObjects changes what later gets return.
    /// </summary>
    IList<Api3.IIsmObject> Api3.IIsmUpdateApplicationInfo.AddedObjects
      {
      get { return SC.Cast3 (AddedObjects); }
      }
    IList<Api3.IIsmObject> Api3.IIsmUpdateApplicationInfo.ModifiedObjects
      {
      get { return SC.Cast3 (ModifiedObjects); }
      }
    /// <summary>
    /// Returning IsmModel as the versioned model interface compiles only because IsmModel converts
    /// implicitly to it; no wrapper object is built.
    /// </summary>
    Api3.IIsmModel Api3.IIsmUpdateApplicationInfo.OriginalModel
      {
      get { return OriginalModel; }
      }
    IList<Api3.IIsmObject> Api3.IIsmUpdateApplicationInfo.RemovedObjects
      {
      get { return SC.Cast3 (RemovedObjects); }
      }
    Api3.IIsmModel Api3.IIsmUpdateApplicationInfo.UpdatedModel
      {
      get { return UpdatedModel; }
      }
    /// <summary>
    /// Same pattern as the version 3 views, with SC.Cast4 supplying the version 4 element type.
    /// </summary>
    IList<Api4.IIsmObject> Api4.IIsmUpdateApplicationInfo.AddedObjects
      {
      get { return SC.Cast4 (AddedObjects); }
      }
    IList<Api4.IIsmObject> Api4.IIsmUpdateApplicationInfo.ModifiedObjects
      {
      get { return SC.Cast4 (ModifiedObjects); }
      }
    Api4.IIsmModel Api4.IIsmUpdateApplicationInfo.OriginalModel
      {
      get { return OriginalModel; }
      }
    IList<Api4.IIsmObject> Api4.IIsmUpdateApplicationInfo.RemovedObjects
      {
      get { return SC.Cast4 (RemovedObjects); }
      }
    Api4.IIsmModel Api4.IIsmUpdateApplicationInfo.UpdatedModel
      {
      get { return UpdatedModel; }
      }
    /// <summary>
    /// Same pattern again, with SC.Cast5 for the version 5 interface.
    /// </summary>
    IList<Api5.IIsmObject> Api5.IIsmUpdateApplicationInfo.AddedObjects
      {
      get { return SC.Cast5 (AddedObjects); }
      }
    IList<Api5.IIsmObject> Api5.IIsmUpdateApplicationInfo.ModifiedObjects
      {
      get { return SC.Cast5 (ModifiedObjects); }
      }
    Api5.IIsmModel Api5.IIsmUpdateApplicationInfo.OriginalModel
      {
      get { return OriginalModel; }
      }
    IList<Api5.IIsmObject> Api5.IIsmUpdateApplicationInfo.RemovedObjects
      {
      get { return SC.Cast5 (RemovedObjects); }
      }
    Api5.IIsmModel Api5.IIsmUpdateApplicationInfo.UpdatedModel
      {
      get { return UpdatedModel; }
      }
/// <summary>
/// All five fields stay null until set, and the interface getters pass that null state on to SC and
/// to callers unchanged.
/// </summary>
private IsmModel m_originalModel;
private IsmModel m_updatedModel;
private List<IsmObject> m_addedObjects;
private List<IsmObject> m_removedObjects;
private List<IsmObject> m_modifiedObjects;
  }
}
