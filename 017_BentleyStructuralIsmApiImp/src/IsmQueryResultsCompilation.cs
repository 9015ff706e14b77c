/*
 * Collects the instances from several query results, each handed in as the state of a callback,
 * into one shared list, and lets a caller block until the expected number of callbacks has run.
 * The constructor sets that count. Each completed operation calls WaitCallback, which drains its
 * results and counts down. WaitUntilDone then polls until the count reaches zero, after which
 * InstanceList holds every instance gathered.
 */
using Bentley.ECObjects.Instance;
using Bentley.ECSystem;
using Bentley.EC.Persistence;
using System.Collections.Generic;
using System.Threading;
using System;
using Bentley.Structural.Ism;

namespace Bentley.Structural.Ism.ApiImp
{
/// <summary>
/// Used to manage multiple asynchronous, threaded query results.
/// </summary>
internal class IsmQueryResultsCompilation
  {
  /// <summary>
  /// Decremented once per callback, whether it succeeded or failed; WaitUntilDone spins until it
  /// reaches zero.
  /// </summary>
  private int m_remainingCallbackCount;
  public List<IECInstance> InstanceList
    {
    get
      {
      return m_instanceList; 
      }
    }

  public IsmQueryResultsCompilation(int expectedCallbackCount)
    {
    m_remainingCallbackCount = expectedCallbackCount;
    m_instanceList = new List<IECInstance>();
    m_instanceListLock = new object();
    }
  /// <summary>
  /// Called by each asynchronous operation when it completes, with its query results as state.
  /// </summary>
  public void WaitCallback(Object state)
    {
    try
      {
      using (QueryResults results = (QueryResults)state)
        {
        // Pages are read into a local list first, so the lock is held only for the short AddRange
        // and not while the results are enumerated.
        List<IECInstance> tempInstanceList = new List<IECInstance>();
        foreach (IECInstance instance in results.ElementsInAllPages)
          {
          tempInstanceList.Add(instance);
          }
        lock (m_instanceListLock)
          {
          m_instanceList.AddRange(tempInstanceList);
          }
        }
      }
    catch (Exception e)
      {
      IsmLogger.error(e);
      m_exceptionInCallback = e;
      }
    // Placed after the catch so that a failing callback still counts down, and the waiter does not
    // spin forever.
    Interlocked.Decrement(ref m_remainingCallbackCount);
    }
  private List<IECInstance> m_instanceList;
  private object m_instanceListLock;
  private Exception m_exceptionInCallback;
  public void WaitUntilDone()
    {
    // Only an exception already recorded when this is called is rethrown; the loop below then
    // polls every millisecond.
    if (m_exceptionInCallback != null)
      {
      IsmExceptionHelper.Throw(new Exception("Detected exception in background thread callback", m_exceptionInCallback));
      }
    while (m_remainingCallbackCount > 0)
      {
      Thread.Sleep(1);
      }
    }
  }
}
