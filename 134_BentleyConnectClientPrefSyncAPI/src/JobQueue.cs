/*
 * Runs preference sync jobs one at a time from a queue kept by SyncAPI, using a single background
 * task. Enqueue stores a message under s_queueLock, turns an UPTODATE status into OUTOFSYNC, then
 * releases s_workerThreadSemaphore to wake the worker. The worker peeks the head, runs the
 * plugin's Pull, Push or Sync, and only then dequeues, waiting on the semaphore when the queue is
 * empty. All state is static, so every instance shares one queue lock, task and semaphore; Dispose
 * stops the loop and clears the shared instance.
 */
using Bentley.Connect.Client.PrefSyncAPI.Models;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Bentley.Connect.Client.PrefSyncAPI
{
    public class JobQueue
    {
        static JobQueue s_jobQueue;

        static SyncAPI s_syncAPI;
        static Task<bool> s_workerThread;
        static Semaphore s_workerThreadSemaphore;
        static bool s_workerThreadEnabled;
        static object s_queueLock;

        /// <summary>
        /// Each construction resets the shared flag and replaces s_queueLock before starting the
        /// worker.
        /// </summary>
        public JobQueue(SyncAPI syncAPI)
        {
            s_workerThreadEnabled = false;
            s_syncAPI = syncAPI;
            s_queueLock = new object();
            StartWorkerThread();
        }

        public void Dispose()
        {
            StopWorkerThreads();
            s_jobQueue = null;
        }

        public static JobQueue GetJobQueue(SyncAPI syncAPI)
        {
            if (s_jobQueue == null)
                s_jobQueue = new JobQueue(syncAPI);
            return s_jobQueue;
        }

        public bool Enqueue(JobQueueMessage msg)
        {
            try
            {
                if (msg == null)
                  return false;

                lock (s_queueLock)
                {
                    // A failed store returns false without waking the worker; a stored job marks
                    // an up-to-date product as OUTOFSYNC inside the same lock.
                    if (!s_syncAPI.JobEnqueue(msg))
                        return false;

                    if (ProductStatus.UPTODATE.Equals(s_syncAPI.GetStatus(msg.GetProductId(),
                        msg.GetProductVersion(), msg.GetProjectId())))
                    {
                        s_syncAPI.SetStatus(msg.GetProductId(), msg.GetProductVersion(),
                            msg.GetProjectId(), ProductStatus.OUTOFSYNC);
                    }
                }
            }
            catch (Exception e)
            {
                LoggerManager.GetLogger().Error(String.Format("PrefSync-Enqueue: {0}, {1}", msg.ToString(), e.ToString()));
                return false;
            }
            try
            {
                // Wakes the worker only after the lock has been left.
                s_workerThreadSemaphore.Release(1);
            }
            catch (Exception)
            {
                // System might hang if release is called twice
            }
            return true;
        }

        public JobQueueMessage Dequeue()
        {
            JobQueueMessage msg = null;
            
            lock (s_queueLock)
            {
               msg = s_syncAPI.JobDequeue();
            }

            return msg;
        }

        public JobQueueMessage Peek()
        {
            JobQueueMessage msg = null;
            
            lock (s_queueLock)
            {
                msg = s_syncAPI.JobPeek();
            }

            return msg;
        }

        public void StartWorkerThread()
        {
            s_workerThreadEnabled = true;
            if (s_workerThreadSemaphore == null)
                s_workerThreadSemaphore = new Semaphore(0, 2);
            // A new task starts only when none exists or the previous one has finished, so calling
            // this while the worker runs does not start a second one.
            if (s_workerThread == null || s_workerThread.IsCompleted)
                s_workerThread = Task<bool>.Factory.StartNew(() =>
                {
                    return WorkerThreadCallback();
                });
        }

        public void StopWorkerThreads()
        {
            // Clearing the flag and then signalling wakes a waiting worker so it re-checks the
            // flag and exits; a worker busy with a job finishes and dequeues it first.
            s_workerThreadEnabled = false;

            try
            {
                s_workerThreadSemaphore.Release(1);
            }
            catch (Exception)
            {
                // System might hang if release is called twice
            }
            
        }

        private bool WorkerThreadCallback()
        {
            JobQueueMessage msg = null;
            while (s_workerThreadEnabled)
            {
                try
                {
                    // A failed Peek is logged and treated as an empty queue, so the worker then
                    // waits for the next signal.
                    msg = Peek();
                }
                catch (Exception e)
                {
                    LoggerManager.GetLogger().Error(String.Format("PrefSync-JobWorkerThread error: at Peek, {0}", e.ToString()));
                    msg = null;
                }
                if (null != msg)
                {
                    try
                    {
                        // Return values of the plugin calls are ignored; unknown actions are
                        // skipped but still dequeued.
                        switch (msg.GetAction())
                        {
                            case SyncJobAction.PULL:
                                {
                                    msg.GetPlugin().Pull(msg.GetProjectId());
                                    break;
                                }
                            case SyncJobAction.PUSH:
                                {
                                    msg.GetPlugin().Push(msg.GetProjectId(), msg.GetFilePaths());
                                    break;
                                }
                            case SyncJobAction.SYNC:
                                {
                                    msg.GetPlugin().Sync(msg.GetProjectId());
                                    break;
                                }
                            default:
                                break;
                        }
                    }
                    catch (Exception e)
                    {
                        LoggerManager.GetLogger().Error(String.Format("PrefSync-JobWorkerThread error: {0}, {1}", msg.ToString(), e.ToString()));
                    }

                    try
                    {
                        // The job is removed only after it ran, even if it threw, so a failing job
                        // cannot block the queue, and Peek keeps seeing it at the head until then.
                        Dequeue();
                    }
                    catch (Exception e)
                    {
                        LoggerManager.GetLogger().Error(String.Format("PrefSync-JobWorkerThread error: at Dequeue, {0}", e.ToString()));
                    }
                }
                else 
                {
                    s_workerThreadSemaphore.WaitOne();
                }
            }
            return true;
        }
    }
}
