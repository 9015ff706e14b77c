/*
 * Wraps native DgnEC data in managed collections that .NET code can enumerate.
 * DgnECRelationshipInstanceCollection holds a native data pointer and frees it through the
 * standard Dispose pattern. DgnInstanceChangeRecords turns a native instance iterable into a list
 * of InstanceChangeRecord values, using the change state and related-instance flag stored in its
 * fields, and caches the list size for Count. Both collections send non-generic enumeration
 * through a virtual RawGetEnumerator to their generic GetEnumerator.
 * DgnSelectAllRelationshipsAccessor is a named Boolean option key with no members of its own.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Bentley.Exceptions;

namespace Bentley.DgnPlatformNET.DgnEC
    {
    using System.Collections.Generic;


public partial class DgnECRelationshipInstanceCollection:
System.Collections.Generic.IEnumerable<IDgnECRelationshipInstance>,
System.IDisposable
{            public virtual System.Collections.IEnumerator RawGetEnumerator()
        {
            // The non-generic IEnumerable.GetEnumerator below calls this virtual method, so an
            // override here changes what non-generic callers get.
            return GetEnumerator();
        }


        
        
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.RawGetEnumerator();
        }
  /// <summary>
  /// Native collection data released by DisposeNativeResources; it is not touched again after
  /// disposal here.
  /// </summary>
  private unsafe 
IDgnECRelationshipInstanceCollectionData*
m_data;
 private void ReleaseOnFinalize()
{
DisposeNativeResources(true);
}
private void ReleaseOnDispose()
{
DisposeNativeResources(false);
}
/// <summary>
/// Explicit disposal (disposing true) goes through ReleaseOnDispose, which passes false to
/// DisposeNativeResources; the finalizer path goes through ReleaseOnFinalize, which passes true.
/// </summary>
[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
protected virtual void Dispose(
[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
bool disposing)
{
if (disposing)
{
ReleaseOnDispose();
}
else
{
// On the finalizer path, SuppressFinalize runs in finally so it still runs if releasing the native
// resources throws.
try
{ReleaseOnFinalize();}
finally
{System.GC.SuppressFinalize(this);}}
}
public void Dispose()
{
Dispose(true);
System.GC.SuppressFinalize(this);
}
    }


internal partial class DgnInstanceChangeRecords:
System.Collections.Generic.IReadOnlyCollection<Bentley.EC.Persistence.InstanceChangeRecord>
{    private int m_count;
    private bool m_selectRelatedInstances;
    private Bentley.EC.Persistence.ChangeSetElementState m_changeState;
    private DgnRepositoryConnection m_connection;
    private System.Collections.Generic.List<System.String> m_ids;
    private System.Collections.Generic.List<Bentley.EC.Persistence.InstanceChangeRecord> m_changes;
  /// <summary>
  /// Builds m_changes from scratch on each call, so a second call replaces the earlier records
  /// rather than appending to them.
  /// </summary>
  private unsafe void LoadAll(
Bentley.DgnPlatform.DgnECInstanceIterable* iterable)
{
    m_changes
=
    new System.Collections.Generic.List<Bentley.EC.Persistence.InstanceChangeRecord>();

System.Collections.Generic.IEnumerator<IDgnECInstance>
enumerator;
// The wrapping collection applies m_selectRelatedInstances, so that flag decides which instances
// the enumerator yields.
var collection
=
new DgnECInstanceCollection(iterable, m_selectRelatedInstances);
enumerator
=
collection.GetEnumerator();
// Walks the enumerator and adds one InstanceChangeRecord per instance, each tagged with
// m_changeState, into m_changes.
Module1.CollectInstanceChangeRecords(enumerator, m_changeState, m_changes);
if (enumerator != null)
{
    // The enumerator is disposed before the collection it came from, in the reverse of the order
    // they were created.
    enumerator.Dispose();
}

if (collection != null)
{
    ((System.IDisposable)(collection)).Dispose();
}

    // Count is cached here, so it shows the list size as of the last LoadAll.
    m_count
=
    m_changes.Count;
}
  public virtual System.Collections.IEnumerator RawGetEnumerator()
{
    return
    GetEnumerator();
}System.Collections.IEnumerator
    System.Collections.IEnumerable.GetEnumerator()
{
    return
    this.RawGetEnumerator();
}public virtual int
    Count
{
    // Returns the cached m_count without reading m_changes.
    get
    {
        return
        this.m_count;
    }
}
}


/// <summary>
/// Passing its own type as the first generic argument gives this accessor a distinct key type for a
/// Boolean value.
/// </summary>
public class DgnSelectAllRelationshipsAccessor:
Bentley.Collections.NamedValueAccessor<
Bentley.DgnPlatformNET.DgnEC.DgnSelectAllRelationshipsAccessor,
System.Boolean>
{}
}
