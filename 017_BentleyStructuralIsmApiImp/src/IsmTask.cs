/*
 * Runs a unit of work through a fixed chain of hooks, either on a thread pool thread or inline on
 * the caller when threading is off. Start runs PreProcessInMainThread on the caller and then
 * TaskThreadStart, which runs PreProcessInTaskThread, Process and PostProcessInTaskThread, keeps
 * the first exception and signals a manual-reset wait handle. Finished and Finish poll or block on
 * that handle and run PostProcessInMainThread once on the calling thread. A lock shared by Abandon
 * and TaskThreadStart lets whichever of abandoning or completing comes second dispose the task.
 */
using System;
using System.Threading;
using System.Diagnostics;

namespace Bentley.Structural.Ism.ApiImp
{
    public abstract class IsmTask : IDisposable
    {
        #region statics
        /// <summary>
        /// Set once in the static constructor: true only with more than one processor and
        /// ISM_NO_THREADS unset; when false, Start runs the task-thread phase inline.
        /// </summary>
        private static bool s_useThreads;
        /// <summary>
        /// Forced to 1 when ISM_NO_THREADS is set, whatever the machine reports.
        /// </summary>
        private static int s_processorCount;
        #endregion statics

        #region members
        /// <summary>
        /// Lets repeated Finished calls run PostProcessInMainThread at most once.
        /// </summary>
        private bool m_postProcessInMainThreadHasBeenRun;
        /// <summary>
        /// Keeps the first exception from any hook; later exceptions are logged but do not replace
        /// it.
        /// </summary>
        private Exception m_taskException;

        /// <summary>
        /// Manual-reset, so once set it stays signalled and every later WaitOne(0) returns true;
        /// signalled means the task-thread phase is done or main-thread preprocessing failed.
        /// </summary>
        private System.Threading.EventWaitHandle m_taskThreadWaitHandle;

        /// <summary>
        /// Keeps Abandon from interleaving with the signal-and-check step at the end of
        /// TaskThreadStart.
        /// </summary>
        private object m_threadLock;

        /// <summary>
        /// Read under the lock by TaskThreadStart to dispose a task whose owner has already given
        /// it up.
        /// </summary>
        private bool m_abandoned;

        private bool m_disposed;
        #endregion members

        #region ctors
        static IsmTask()
        {
            s_processorCount = Environment.ProcessorCount;
            s_useThreads = s_processorCount > 1;
            // Only presence is tested, so any value turns threading off.
            if (Environment.GetEnvironmentVariable("ISM_NO_THREADS") != null)
            {
                s_useThreads = false;
                s_processorCount = 1;
            }

            if (s_processorCount > 1)
            {
                // Raises the pool's worker minimum to twice the processor count, e.g. 8 on 4
                // cores; a higher existing minimum is kept, and the second value, which
                // GetMinThreads fills with the completion port minimum, is passed back unchanged.
                int desiredMinThreads = 2 * s_processorCount;
                int currentMaxThreads, currentMinThreads;
                ThreadPool.GetMinThreads(out currentMinThreads, out currentMaxThreads);
                currentMinThreads = Math.Max(currentMinThreads, desiredMinThreads);
                ThreadPool.SetMinThreads(currentMinThreads, currentMaxThreads);
            }
        }
        protected IsmTask()
        {
            this.m_taskException = null;
            this.m_postProcessInMainThreadHasBeenRun = false;
            // Created unsignalled; Start, Finished, Finish and TaskThreadStart all depend on it.
            this.m_taskThreadWaitHandle = new System.Threading.EventWaitHandle(false, EventResetMode.ManualReset);
            this.m_threadLock = new object();
            this.m_disposed = false;
            this.m_abandoned = false;
        }

        ~IsmTask()
        {
        }
        #endregion ctors .c

        #region Dispose methods .dm

        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Acts only on the first call: the wait handle is closed when disposing is true, and
        /// m_disposed is set either way, after which Start, Finished, Finish and the exception
        /// accessors throw.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.m_disposed)
            {
                if (disposing)
                {
                    if (this.m_taskThreadWaitHandle != null)
                    {
                        this.m_taskThreadWaitHandle.Close();
                    }
                }
                this.m_disposed = true;
            }
        }
        #endregion Dispose methods

        #region static members and methods
        public static bool UseThreads
        {
            get { return s_useThreads; }
        }

        public static int ProcessorCount
        {
            get { return s_processorCount; }
        }

        /// <summary>
        /// Only raises the worker minimum: asking for 4 when it is 8 leaves 8.
        /// </summary>
        public static void EnsureThreadPoolThreads(int minThreadCount)
        {
            int currentMaxThreads, currentMinThreads;
            ThreadPool.GetMinThreads(out currentMinThreads, out currentMaxThreads);
            currentMinThreads = Math.Max(currentMinThreads, minThreadCount);
            ThreadPool.SetMinThreads(currentMinThreads, currentMaxThreads);
        }

        /// <summary>
        /// Null arrays and null entries are skipped.
        /// </summary>
        public static void AbandonTasks<T>(T[] tasks) where T : IsmTask
        {
            if (tasks != null)
            {
                for (int i = 0; i < tasks.Length; ++i)
                {
                    AbandonTask(tasks[i]);
                }
            }
        }

        public static void AbandonTask(IsmTask task)
        {
            if (task != null)
            {
                task.Abandon();
            }
        }

        public static void DisposeTasks<T>(T[] tasks) where T : IsmTask
        {
            if (tasks != null)
            {
                for (int i = 0; i < tasks.Length; ++i)
                {
                    DisposeTask(tasks[i]);
                }
            }
        }

        public static void DisposeTask(IsmTask task)
        {
            if (task != null)
            {
                task.Dispose();
            }
        }

        /// <summary>
        /// For each non-null task in array order: waits without timeout, rethrows its stored
        /// exception, then disposes. A rethrow ends the loop, so that task and all later ones are
        /// left undisposed.
        /// </summary>
        public static void FinishDisposeTasksThrowIfException(IsmTask[] tasks)
        {
            for (int i = 0; i < tasks.Length; ++i)
            {
                IsmTask task = tasks[i];
                if (task != null)
                {
                    tasks[i].Finish();
                    tasks[i].ThrowIfHadTaskException();
                    tasks[i].Dispose();
                }
            }
        }
        #endregion core member methods

        #region members .m

        public void Start()
        {
            ThrowIfDisposed();

            // A signalled handle means the task already ran, so a second Start is refused.
            if (this.m_taskThreadWaitHandle.WaitOne(0))
            {
                IsmExceptionHelper.ThrowInternalError("IsmTask.Run() can only be called once.");
            }

            try
            {
                this.PreProcessInMainThread();
            }
            catch (Exception e)
            {
                // A failure here skips the task-thread phase entirely; setting the handle lets
                // Finish return at once and Finished still run PostProcessInMainThread with
                // exceptionOccurred true.
                this.m_taskException = e;
                this.m_taskThreadWaitHandle.Set();
                return;
            }

            if (IsmTask.UseThreads)
            {
                // The task itself is the work item state; the static TaskThreadStart casts it
                // back.
                ThreadPool.QueueUserWorkItem(TaskThreadStart, this);
            }
            else
            {
                // Inline run: Start returns only after the task-thread phase has completed and the
                // handle is set.
                IsmTask.TaskThreadStart(this);
            }
        }

        public bool Finished()
        {
            ThrowIfDisposed();

            if (this.m_taskThreadWaitHandle.WaitOne(0))
            {
                if (!m_postProcessInMainThreadHasBeenRun)
                {
                    try
                    {
                        // Runs on whichever thread first sees completion through Finished, and
                        // tells the hook whether any earlier step failed.
                        bool exceptionOccurred = (this.m_taskException != null);
                        this.PostProcessInMainThread(exceptionOccurred);
                    }
                    catch (Exception e)
                    {
                        IsmLogger.error(e, null, null);
                        if (this.m_taskException == null)
                        {
                            this.m_taskException = e;
                        }
                    }
                    finally
                    {
                        // Set in finally so a throwing PostProcessInMainThread is not retried.
                        this.m_postProcessInMainThreadHasBeenRun = true;
                    }
                }

                return true;
            }
            else
            {
                return false;
            }
        }

        public void Finish()
        {
            Finish(-1);
        }

        public bool Finish(int millisecondsTimeout)
        {
            ThrowIfDisposed();

            // Finished is tried before waiting so the main-thread post step runs on this thread;
            // once the wait succeeds the next Finished returns true, so the loop body runs at most
            // once. A timeout of -1 waits without limit; on timeout false is returned and the task
            // keeps running.
            while (!this.Finished())
            {
                if (!m_taskThreadWaitHandle.WaitOne(millisecondsTimeout))
                {
                    return false;
                }
            }
            return true;
        }

        public bool HadTaskException()
        {
            ThrowIfDisposed();
            return (this.m_taskException != null);
        }

        public void ThrowIfHadTaskException()
        {
            ThrowIfDisposed();
            if (this.m_taskException != null)
            {
                Bentley.Structural.Ism.ApiImp.IsmExceptionHelper.Throw("Exception occurred in task thread.", m_taskException);
            }
        }

        public System.Exception TaskException()
        {
            ThrowIfDisposed();
            return this.m_taskException;
        }

        /// <summary>
        /// If the task-thread phase has already completed, Finished runs the main-thread post step
        /// and the task is disposed here; otherwise TaskThreadStart disposes it when it completes,
        /// since both paths hold m_threadLock.
        /// </summary>
        public void Abandon()
        {
            lock (this.m_threadLock)
            {
                this.m_abandoned = true;

                // Don't do any work if the task is disposed
                if (m_disposed)
                {
                    return;
                }

                //If the abandon happens after the thread has finished running Finision the dispose method.
                if (this.Finished())
                {
                    this.Dispose();
                }
            }
        }

        public bool IsAbandoned()
        {
            return m_abandoned;
        }

        #endregion members.

        #region private members

        private void ThrowIfDisposed()
        {
            if (this.m_disposed)
            {
                IsmExceptionHelper.ThrowInvalidOperation("Method cannot be called after object is disposed.");
            }
        }

        /// <summary>
        /// An exception from PreProcessInTaskThread skips Process, but PostProcessInTaskThread
        /// still runs with exceptionOccurred true.
        /// </summary>
        static private void TaskThreadStart(Object state)
        {
            IsmTask task = (IsmTask)state;
            try
            {
                task.PreProcessInTaskThread();
                task.Process();
            }
            catch (Exception e)
            {
                IsmLogger.error(e, null, null);
                task.m_taskException = e;
            }

            try
            {
                bool exceptionOccurred = (task.m_taskException != null);
                task.PostProcessInTaskThread(exceptionOccurred);
            }
            catch (Exception e)
            {
                IsmLogger.error(e, null, null);
                if (task.m_taskException == null)
                {
                    task.m_taskException = e;
                }
            }

            // In case during this section another thread would call the Abandon method.
            lock (task.m_threadLock)
            {
                // Signalling inside the lock means an Abandon that found the task unfinished is
                // always followed by the dispose below, and one that found it finished disposes it
                // itself.
                task.m_taskThreadWaitHandle.Set();

                //If the dispose happens before the thread has finished running disposee after Finishing has run.
                if (task.IsAbandoned())
                {
                    // PostProcessInMainThread is not run for a task disposed here.
                    task.Dispose();
                }
            }
        }
        #endregion private members.

        #region protected virtual methods
        /// <summary>
        /// The required work, run on the task thread between the two task-thread hooks.
        /// </summary>
        protected abstract void Process();

        protected virtual void PreProcessInMainThread()
        {
        }

        protected virtual void PreProcessInTaskThread()
        {
        }

        protected virtual void PostProcessInTaskThread(bool exceptionOccurred)
        {
        }

        protected virtual void PostProcessInMainThread(bool exceptionOccurred)
        {
        }
        #endregion protected virtual methods

        #region static methods
        /// <summary>
        /// Chunks are ceiling(listSize / taskCount) long with the last one clamped: 10 items over 3
        /// tasks gives chunks of 4, so starting at 8 returns 2. A startingIndex at listSize returns
        /// 0 and one past it a negative count.
        /// </summary>
        public static int ListCountToProcess(int startingIndex, int listSize, int taskCount)
        {
            int avgLoad = (int)System.Math.Ceiling((double)listSize / (double)taskCount);
            int stopIndex = startingIndex + avgLoad;
            stopIndex = Math.Min(stopIndex, listSize);
            int countToProcess = stopIndex - startingIndex;

            return countToProcess;
        }

        /// <summary>
        /// Counts the indices startingIndex, startingIndex + stride, and so on below listSize: with
        /// listSize 10, start 1 and stride 3, ceiling(9 / 3) gives 3, namely 1, 4 and 7.
        /// </summary>
        internal static int StrideListCountToProcess(int startingIndex, int listSize, int stride)
        {
            int count = listSize - startingIndex;
            double stridedCount = (double)count / (double)stride;
            int retVal = (int)Math.Ceiling(stridedCount);

            return retVal;
        }
        #endregion static methods
    }
}
