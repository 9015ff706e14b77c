using System;
using System.Diagnostics;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Threading;

namespace Bentley.DistributedProcessing
{
    /// <summary>
    /// Provides methods, constants, and enumerations used in accessing xml files.
    /// </summary>
    static class FileUtility
    {
        // job tags

        /// <summary>
        /// The property to use in the JOB_INFO_FILENAME file for the type property.
        /// </summary>
        public const string   JOB_TYPE                  = "Type";

        /// <summary>
        /// The property to use in the JOB_INFO_FILENAME file for the name of the job.
        /// </summary>
        public const string   JOB_TITLE                 = "Title";

        /// <summary>
        /// The property to use in the JOB_INFO_FILENAME file for the group name.
        /// </summary>
        public const string   JOB_GROUP                 = "Group";

        /// <summary>
        /// The property to use in the JOB_INFO_FILENAME file for the priority property.
        /// </summary>
        public const string   JOB_PRIORITY              = "Priority";

        /// <summary>
        /// The property to use in the JOB_INFO_FILENAME file for the status property.
        /// </summary>
        public const string   JOB_STATUS                = "Status";

        public const string   JOB_PROGRESS_MESSAGE      = "Message";

        public const string   JOB_PROGRESS_PERCENTCOMPLETE = "PercentComplete";
        public const string   JOB_INFO_STARTTIME           = "StartTime";
        public const string   JOB_INFO_ENDTIME             = "EndTime";
        public const string   JOB_INFO_CREATEDTIME         = "CreatedTime";
        public const string   JOB_INFO_WINDOWSUSER         = "WindowsUser";
        public const string   JOB_INFO_LIMIT               = "Limit";

        public const string   JOB_INTERRUPT_TYPE            = "Type";
        public const string   JOB_INTERRUPT_COMPUTER        = "Computer";
        public const string   JOB_INTERRUPT_PID             = "PID";
        public const string   JOB_INTERRUPT_JOBID           = "JobId";

        // worker tags
        public const string   WORKER_STATUS                 = "Status";
        public const string   WORKER_STATUS_MESSAGE         = "StatusMessage";

        // machine tags
        public const string   MACHINE_STATUS                = "Status";

        // message tags
        public const string   MESSAGE_TYPE                  = "Type";
        public const string   MESSAGE_JOBID                 = "JobId";
        public const string   MESSAGE_COMPUTERNAME          = "ComputerName";
        public const string   MESSAGE_PID                   = "PID";
        public const string   MESSAGE_STARTTIME             = "StartTime";
        public const string   MESSAGE_ENDTIME               = "EndTime";
        public const string   MESSAGE_INTERRUPTPATH         = "InterruptPath";

        const string          LOCKFILE_NAME                 = "lockfile";
        

        /// <summary>
        /// Gets the shared directory path.
        /// </summary>
        public static string   SharedDirectory 
        {
            // An unset directory throws. A setting that Path rejects is returned unchanged rather
            // than as a full path.
            get 
            {
                if (null == Settings.Instance.SharedDirectory || Settings.Instance.SharedDirectory == string.Empty)
                {
                    throw new SharedDirectoryNotDefinedException("Shared directory undefined.");
                }

                try
                {
                    return Path.GetFullPath(Settings.Instance.SharedDirectory);
                }
                catch //better to return the value that was actually set than to return null
                {
                    return Settings.Instance.SharedDirectory;
                }
            }
        }

        /// <summary>
        /// Gets the jobs directory path.
        /// </summary>
        public static string   JobsDirectory
        {
            get { return Path.Combine(SharedDirectory, "jobs"); }
        }

        /// <summary>
        /// Gets the active jobs directory path.
        /// </summary>
        public static string   ActiveJobsDirectory
        {
            get { return Path.Combine(JobsDirectory, "active"); }
        }

        /// <summary>
        /// Gets the jobs output directory path.
        /// </summary>
        public static string   JobsOutputDirectory
        {
            get { return   Path.Combine(SharedDirectory, "output"); }
        }

        /// <summary>
        /// Gets the system directory path.  If the default shared directory is used (null or empty string), then this
        /// method will get the system directory for the shared directory.  If the client just set to a different 
        /// shared directory (since
        /// right now communication happens between the user and distributor applications), this method can be passed that
        /// shared directory to get the system directory for that instead of using the default.
        /// </summary>
        /// <param name="altSharedDirectory">An alternative shared directory to use for generating the system directory.</param>
        /// <returns></returns>
        public static string GetSystemDirectory( string altSharedDirectory )
        {
            // A null or empty value falls back to the configured shared directory.
            if( altSharedDirectory == null || altSharedDirectory == string.Empty )
            {
                return Path.Combine(SharedDirectory, "system");
            }
            else
            {
                return Path.Combine( altSharedDirectory, "system" );
            }
        }

        /// <summary>
        /// Gets the output directory path of the specified job.
        /// </summary>
        /// <param name="jobId">Job id whose output to get the directory path to.</param>
        /// <returns>The directory path to the specified job's output output.</returns>
        public static string GetJobOutputDirectory(string jobId)
        {
            return Path.Combine(JobsOutputDirectory, jobId);
        }

        public static void RemoveJobOutputDirectory(string jobId)
        {
            // Failures, including a folder that does not exist, are logged and not thrown, so
            // callers that only clean up do not fail.
            try
            {
                Directory.Delete( GetJobOutputDirectory(jobId), true );
            }
            catch ( Exception exc )
            {
                Log.Ref.Error(DPLog.Namespaces.Core, "Failed to remove job output directory.", exc );
            }
        }

        /// <summary>
        /// Gets the directory path of the specified job.
        /// </summary>
        /// <param name="jobId">The job id that the directory path is requested.</param>
        /// <returns>The directory path to the specified job.</returns>
        public static string   GetJobDirectory(string jobId)
        {
            return Path.Combine(JobsDirectory, jobId);
        }

        /// <summary>
        /// Gets the workers directory path of the specified job.
        /// </summary>
        /// <param name="jobId">Job id that you will get the directory path to its workers.</param>
        /// <returns>The directory path to the specified job's workers.</returns>
        public static string   GetJobWorkersDirectory(string jobId)
        {
            return Path.Combine(GetJobDirectory(jobId), "workers");
        }

        /// <summary>
        /// Gets the logs directory path of the specified job.
        /// </summary>
        /// <param name="jobId">Job id that you will get the directory path to its logs.</param>
        /// <returns>The directory path to the specified job's logs.</returns>
        public static string   GetJobLogsDirectory(string jobId)
        {
            return Path.Combine(GetJobDirectory(jobId), "logs");
        }

        /// <summary>
        /// Gets the cancel messages directory path that contains messages about jobs that are cancelled.
        /// </summary>
        public static string   CancelMessagesDirectory
        {
            get { return Path.Combine(MessagesDirectory, "cancel"); }
        }

        /// <summary>
        /// Gets the messages directory path.
        /// </summary>
        public static string   MessagesDirectory
        {
            get { return Path.Combine(SharedDirectory, "messages"); }
        }

        /// <summary>
        /// Gets the groups file path.
        /// </summary>
		public static string   GetGroupsFilePath()
		{
			return GetGroupsFilePath( null );
		}

        /// <summary>
        /// Gets the groups file path; this method will use an alternative shared directory path if passed
        /// in.
        /// </summary>
        /// <param name="altSharedDirectory">An alternative shared directory.</param>
        public static string GetGroupsFilePath( string altSharedDirectory )
        {
            return Path.Combine(GetSystemDirectory( altSharedDirectory ), "groups.xml");
        }

        /// <summary>
        /// Gets the job data file path of the specified job.
        /// </summary>
        /// <param name="jobId">The job id that to get the data file path to.</param>
        public static string   GetJobDataFilePath(string jobId)
        {
            return Path.Combine(GetJobDirectory(jobId), "data.xml");
        }

        /// <summary>
        /// Gets the job type file path.
        /// </summary>
        /// <param name="jobId">The job id to get the type file path of.</param>
        public static string   GetJobTypeFilePath(string jobId)
        {
            return Path.Combine(GetJobDirectory(jobId), "type.xml");
        }

        /// <summary>
        /// Gets the job status file path of the specified job.
        /// </summary>
        /// <param name="jobId">The job id to get the status file path to.</param>
        public static string   GetJobStatusFilePath(string jobId)
        {
            return Path.Combine(GetJobDirectory(jobId), "status.xml");
        }

        /// <summary>
        /// Gets the job progress file path.
        /// </summary>
        /// <param name="jobId">The job id to get the progress file path of.</param>
        public static string   GetJobProgressFilePath(string jobId)
        {
            return Path.Combine(GetJobDirectory(jobId), "progress.xml");
        }

        /// <summary>
        /// Gets the job information file path of the specified job.
        /// </summary>
        /// <param name="jobId">The job id to get the information file path to.</param>
        /// <returns>The information file path of a job.</returns>
        public static string   GetJobInfoFilePath(string jobId)
        {
            return Path.Combine(GetJobDirectory(jobId), "info.xml");
        }

        /// <summary>
        /// Gets the job start file path.
        /// </summary>
        /// <param name="jobId">The job id to get the start file path.</param>
        public static string   GetJobStartFilePath(string jobId)
        {
            return Path.Combine(GetJobDirectory(jobId), "start.xml");
        }

        /// <summary>
        /// Gets the worker status file path.
        /// </summary>
        /// <param name="jobId">The job id to get the path of the worker in.</param>
        /// <param name="computerName">The name of the workers computer.</param>
        /// <param name="pid">The process id of the worker.</param>
        public static string   GetWorkerStatusFilePath(string jobId, string computerName, int pid)
        {
            return Path.Combine(GetJobWorkersDirectory(jobId), computerName + "-" + pid.ToString() + ".xml");
        }

        /// <summary>
        /// Gets the machine status file path of the specified machine in the specified job as denoted by path.
        /// </summary>
        /// <param name="jobId">The job id of the machine to get the file path of.</param>
        /// <param name="computerName">The name of the computer to get the file path of.</param>
        public static string   GetMachineStatusFilePath(string jobId, string computerName)
        {
            return Path.Combine(GetJobWorkersDirectory(jobId), computerName + ".xml");
        }

		public static string GetJobCustomInformationFilePath( string jobId )
		{
			return Path.Combine( GetJobDirectory( jobId ), "custom.xml" );
		}

        /// <summary>
        /// Gets the worker log file path.
        /// </summary>
        /// <param name="jobId">The job id to get the path to a worker's log.</param>
        /// <param name="computerName">The name of the computer the worker is on.</param>
        /// <param name="pid">The process id of the worker.</param>
        /// <returns>The log file path of the specified worker in the specified job.</returns>
        public static string   GetWorkerLogFilePath(string jobId, string computerName, int pid)
        {
            return Path.Combine(GetJobLogsDirectory(jobId), computerName + "-" + pid.ToString() + ".xml");
        }

        /// <summary>
        /// Gets the machine log file path.
        /// </summary>
        /// <param name="jobId">The job id of the machine to get the log from.</param>
        /// <param name="computerName">The computer name of the machine to get the log from.</param>
        public static string   GetMachineLogFilePath(string jobId, string computerName)
        {
            return Path.Combine(GetJobLogsDirectory(jobId), computerName + ".xml");
        }

        /// <summary>
        /// Gets the job id from the specified path.
        /// </summary>
        /// <param name="path">Path to get the job id from.</param>
        public static string   GetJobIdFromPath(string path)
        {
            return GetJobIdFromPath(path, false);
        }

        /// <summary>
        /// Returns the first path segment below the jobs folder, or below the output folder when
        /// isOutputPath is set. Example: "&lt;jobs&gt;\J1\logs\x.xml" gives "J1". Paths outside
        /// that folder, and the folder itself, give "". The prefix match ignores case.
        /// </summary>
        public static string   GetJobIdFromPath(string path, bool isOutputPath)
        {
            int index = (isOutputPath ? JobsOutputDirectory : JobsDirectory).Length + 1;

            if (index >= path.Length || !path.StartsWith((isOutputPath ? JobsOutputDirectory : JobsDirectory), StringComparison.CurrentCultureIgnoreCase))
            {
                return string.Empty;
            }

            int separatorIndex = path.IndexOf(Path.DirectorySeparatorChar, index);

            // A separator at index 0 cannot occur after index, so this only tests whether one was
            // found at all.
            if (0 < separatorIndex)
            {
                return path.Substring(index, separatorIndex - index);
            }
            else
            {
                return path.Substring(index);
            }
        }

        /// <summary>
        /// Gets the JobInterrupt associated with the string or JobInterrupt.None if does not correspond to any JobInterrupt.
        /// </summary>
        /// <param name="interrupt">The string to convert to a JobInterrupt.</param>
        public static JobInterruptType StringToJobInterruptType(string interrupt)
        {
            if( interrupt == null )
            {
                return JobInterruptType.None;
            }

            try
            {
                return (JobInterruptType)Enum.Parse(typeof(JobInterruptType), interrupt);
            }
            catch
            {
                return JobInterruptType.None;
            }
        }
          
        /// <summary>
        /// Gets the JobStatus associated with the string or JobStatus.None if the string does not correspond to any JobStatus.
        /// </summary>
        /// <param name="status">The string to convert to a JobStatus.</param>
        public static JobStatus StringToJobStatus(string status)
        {
            if( status == null )
            {
                return JobStatus.None;
            }

            try
            {
                return (JobStatus)Enum.Parse(typeof(JobStatus), status);
            }
            catch
            {
                return JobStatus.None;
            }
        }

        /// <summary>
        /// Returns the WorkerStatus associated with the string or WorkerStatus.None if the string does not correspond to any WorkerStatus.
        /// </summary>
        /// <param name="status">The string to convert to a WorkerStatus.</param>
        public static WorkerStatus StringToWorkerStatus(string status)
        {
            if( status == null )
            {
                return WorkerStatus.None;
            }

            try
            {
                return (WorkerStatus)Enum.Parse(typeof(WorkerStatus), status);
            }
            catch
            {
                return WorkerStatus.None;
            }
        }

        /// <summary>
        /// Gets the MachineStatus associated with the string or MachineStatus.None if the string does not correspond to any MachineStatus.
        /// </summary>
        /// <param name="status">The string to convert to a MachineStatus.</param>
        public static MachineStatus StringToMachineStatus(string status)
        {
            if( status == null )
            {
                return MachineStatus.None;
            }

            try
            {
                return (MachineStatus)Enum.Parse(typeof(MachineStatus), status);
            }
            catch
            {
                return MachineStatus.None;
            }
        }

        /// <summary>
        /// Returns the LoggingSeverity associated with the string data or LoggingSeverity.None if the string does not correspond to any LoggingSeverity.
        /// </summary>
        /// <param name="severity">The string to convert to a LoggingSeverity.</param>
        public static LoggingSeverity StringToLoggingSeverity(string severity)
        {
            if( severity == null )
            {
                return LoggingSeverity.None;
            }

            try
            {
                return (LoggingSeverity)Enum.Parse(typeof(LoggingSeverity), severity);
            }
            catch {}
            return LoggingSeverity.None;
        }

        /// <summary>
        /// Gets the last modified time of the specified file path.
        /// </summary>
        /// <param name="path">Path to the file to get the time of.</param>
        public static DateTime GetFileModifiedTime(string path)
        {
            // Returns DateTime.MinValue instead of throwing when the path is rejected.
            try
            {
                return File.GetLastWriteTime(path);
            }
            catch (Exception)
            {
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Create a directory for a new job.
        /// </summary>
        /// <param name="jobId">The id of the new job.</param>
        public static void CreateJobDirectory(string jobId)
        {
            // Makes the jobs tree if it is missing, then the job folder with its logs and workers
            // subfolders. Folders that already exist are left as they are.
            try
            {
                // create the top level directory if it doesn't exist
                string dir = JobsDirectory;
                if (!Directory.Exists(dir))
                {
                    CreateDirectoryStructure();
                }

                // create the job directory
                dir = GetJobDirectory(jobId);
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }

                // create the log directory
                dir = GetJobLogsDirectory(jobId);
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }

                // create the workers directory
                dir = GetJobWorkersDirectory(jobId);
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
            }
            catch ( Exception exc )
            {
                Log.Ref.Error(DPLog.Namespaces.Core, "Failed to create job directory.", exc );
                throw new DistributedProcessingException("Failed to create job directory.", exc);
            }
        }

        /// <summary>
        /// Remove a job directory.
        /// </summary>
        /// <param name="jobId">The job id.</param>
        /// <param name="lockFiles">True is the files should lock while deleting.</param>
        public static void RemoveJobDirectory( string jobId, bool lockFiles )
        {
            bool jobLocked = false;
            try
            {

                if( !LockJob( jobId, FileUtility.JobLockCode.Deleting ) )
                {
                    return;
                }
                jobLocked = true;

                // remove the job directory
                if( lockFiles )
                {
                    // With lockFiles, deletion goes through the marker protocol so that writers in
                    // progress are waited for. Without it, the tree is removed at once.
                    RemoveDirectory( FileUtility.GetJobDirectory( jobId ) );
                }
                else
                {
                    System.IO.Directory.Delete( FileUtility.GetJobDirectory( jobId ), true );
                }
                RemoveJobOutputDirectory(jobId);
            }
            catch( System.Exception exc )
            {
                Log.Ref.Error(DPLog.Namespaces.Core, "Failed to remove job directory.", exc );
                throw new DistributedProcessingException("Failed to remove job directory.", exc);
            }
            finally
            {
                if( jobLocked )
                {
                    UnlockJob( jobId );
                    JobMessage.GenerateJobIdMessage( JobMessage.JobMessageType.JobDeleted, jobId );
                }
            }
        }

        /// <summary>
        /// Deletes a job tree under the marker protocol. Each ordinary file is deleted only after
        /// taking its marker and lock, so a writer in progress can finish first. Marker folders
        /// ("-bc") are handled last, once their files are gone.
        /// </summary>
        static void RemoveDirectory( string dir )
        {
            if( Directory.Exists( dir ) )
            {
                // cleanup subdirectories...
                foreach( string subDirectory in Directory.GetDirectories( dir ) )
                {
                    if( !subDirectory.EndsWith( "-bc" ) )
                    {
                        RemoveDirectory( subDirectory );
                    }
                }

                // cleanup the files
                foreach( string file in Directory.GetFiles( dir ) )
                {
                    if( !file.EndsWith( "-bc" ) && !file.EndsWith( LOCKFILE_NAME ) )
                    {
                        // If a marker for this file is already held by this thread, or cannot be
                        // made, the file is left in place for now.
                        if( !CreateBreadCrumbForFile( file, true ) )
                        {
                            continue; // don't delete this one
                        }
						Stream stm = WaitForLock( file );
						if( stm != null )
						{
							stm.Close();
						}
                    }

                    // Marker files and lockfiles are deleted directly, without locking.
                    DeleteFile( file );
                }

                // This second pass removes the "-bc" folders the first pass skipped, along with
                // anything that remains.
                foreach( string breadcrumbDirectory in Directory.GetDirectories( dir ) )
                {
                    RemoveDirectory( breadcrumbDirectory );
                }

                DeleteDirectory( dir );
            }
        }

        /// <summary>
        /// Create the directory structure.
        /// </summary>
        public static void CreateDirectoryStructure()
        {
            try
            {
                // Shared directory
                string dir = JobsDirectory;
                if( !Directory.Exists( dir ) )
                {
                    Directory.CreateDirectory( dir );
                }
                // Jobs directory
                dir = ActiveJobsDirectory;
                if( !Directory.Exists( dir ) )
                {
                    Directory.CreateDirectory( dir );
                }

                dir = JobsOutputDirectory;
                if( !Directory.Exists( dir ) )
                {
                    Directory.CreateDirectory( dir ); 
                }
            }
            catch ( Exception exc )
            {
                Log.Ref.Error(DPLog.Namespaces.Core, "Failed to create directory structure.", exc );
                throw new DistributedProcessingException("Failed to create directory structure.", exc);
            }
        }

        /// <summary>
        /// Returns true if there is an active job with the specified id, false otherwise.
        /// </summary>
        /// <param name="jobId">The job id to check.</param>
        public static bool       IsJobActive(string jobId)
        {
            return File.Exists(Path.Combine(ActiveJobsDirectory, jobId));
        }

        /// <summary>
        /// Adds the specified job id to the active jobs list.
        /// </summary>
        /// <param name="jobId">The job id to add to the active job list.</param>
        public static void       AddJobToActiveList(string jobId)
        {
            if( jobId == null || string.Empty == jobId )
            {
                return;
            }

            // An empty marker file named after the id means the job is active. Errors are logged
            // and not thrown.
            try
            {
                Stream stm = File.Create(Path.Combine(ActiveJobsDirectory, jobId));
                stm.Close();
            }
            catch ( Exception exc )
            {
                Log.Ref.Error(DPLog.Namespaces.Core, "Failed to add active job with id " + jobId + ": " + exc.ToString() );
            }
        }

        /// <summary>
        /// Removes the specified job id from the active jobs list.
        /// </summary>
        /// <param name="jobId">The job id to remove from the active job list.</param>
        public static void       RemoveJobFromActiveList(string jobId)
        {
            if( jobId == null || string.Empty == jobId )
            {
                return;
            }

            try
            {
                File.Delete(Path.Combine(ActiveJobsDirectory, jobId));
            }
            catch (Exception exc)
            {
                Log.Ref.Error(DPLog.Namespaces.Core, "Failed to remove active job with id " + jobId + ": " + exc.ToString());
            }
        }

        /// <summary>
        /// Cleanup jobs in the job directory that are not marked active and active directories.
        /// </summary>
        public static void       CleanupStaleJobs ()
        {
            try
            {
                // cleanup job directories...
                DirectoryInfo jobsDirInfo = new DirectoryInfo(JobsDirectory);

                // The "active" folder also sits under jobs, so it is excluded by name. Folders
                // whose id is not in the active list are removed.
                foreach( DirectoryInfo jobDirInfo in jobsDirInfo.GetDirectories() )
                {
                    string jobId = GetJobIdFromPath(jobDirInfo.FullName);

                    if (!IsJobActive(jobId) && 
                        !jobDirInfo.FullName.Equals(ActiveJobsDirectory, StringComparison.CurrentCultureIgnoreCase))
                    {
                        RemoveJobDirectory(jobId, true);
                    }
                }

                // cleanup output directories...
                jobsDirInfo = new DirectoryInfo(JobsOutputDirectory);

                foreach( DirectoryInfo jobOutputDirInfo in jobsDirInfo.GetDirectories() )
                {
                    string jobId = GetJobIdFromPath(jobOutputDirInfo.FullName, true);

                    if (!IsJobActive(jobId) )
                    {
                        RemoveJobOutputDirectory(jobId);
                    }
                }
            }
            catch ( Exception exc )
            {
                Log.Ref.Error(DPLog.Namespaces.Core, "Couldn't cleanup stale jobs: " + exc.ToString() );
            }
        }

        /// <summary>
        /// Returns the job ids of active jobs.
        /// </summary>
        public static string[]   GetAllJobIds()
        {
			try
			{
                if( !Directory.Exists( FileUtility.ActiveJobsDirectory ) )
                {
                    Directory.CreateDirectory( FileUtility.ActiveJobsDirectory );
                }
                ArrayList  jobIds   = new ArrayList();

                foreach (string file in Directory.GetFiles(FileUtility.ActiveJobsDirectory))
                {
                    string jobId = file.Substring(file.LastIndexOf(Path.DirectorySeparatorChar) + 1);

                    if (Directory.Exists(Path.Combine(FileUtility.JobsDirectory, jobId)))
                    {
                        jobIds.Add(jobId);
                    }
                }

                return (string[])jobIds.ToArray( typeof( string ) );
			}
			catch ( Exception exc )
			{
                Log.Ref.Error(DPLog.Namespaces.Core, "Failed to get list of job ids: " + exc.ToString());
				return new string[0];
			}
		}

        /// <summary>
        /// Gets a worker object given the full path to the status file in the workers directory.
        /// </summary>
        /// <param name="path">Full path to a status file in a job's worker directory.</param>
        public static Worker   GetWorkerFromPath(string path)
        {
            return GetWorkerFromPath(GetJobIdFromPath(path), path);
        }

        /// <summary>
        /// Worker status files are named "&lt;computer&gt;-&lt;pid&gt;.xml". Any other shape,
        /// including a computer name with "-" in it or a pid that is not numeric, gives null.
        /// </summary>
        static Worker   GetWorkerFromPath(string jobId, string path)
        {
            if (!File.Exists(path))
            {
                return null;
            }

            string file = Path.GetFileNameWithoutExtension(path);
            string[] parts = file.Split('-');

            if (parts == null || parts.Length != 2)
            {
                return null;
            }
            
            Worker worker;

            try
            {
                worker = new Worker(jobId, parts[0], Convert.ToInt32(parts[1]));
            }
            catch (Exception)
            {
                return null;
            }

            return worker;
        }

        /// <summary>
        /// Returs an array of workers associated with a job given the job id.
        /// </summary>
        /// <param name="jobId">The job id to get the list of workers for.</param>
        public static Worker[]   GetWorkers(string jobId)
        {
             try
            {
                ArrayList workers = new ArrayList();

                string[] files = Directory.GetFiles(GetJobWorkersDirectory(jobId));

                foreach (string file in files)
                {
                    Worker worker = GetWorkerFromPath(file);

                    if (worker != null)
                    {
                        workers.Add(worker);
                    }
                }

                return workers.ToArray( typeof( Worker ) ) as Worker[];
            }
            catch (Exception exc)
            {
                Log.Ref.Error(DPLog.Namespaces.Core, "Failed to get list of workers.", exc);
                throw new DistributedProcessingException("Failed to get list of workers.", exc);
            }
        }

        /// <summary>
        /// Returns an array of machines associated with a job given the job id.
        /// </summary>
        /// <param name="jobId">The job id to get the list of machines for.</param>
        public static Machine[]  GetMachines(string jobId)
        {
            try
            {
                ArrayList machines = new ArrayList();

                string[] files = Directory.GetFiles(GetJobWorkersDirectory(jobId));
                foreach (string file in files)
                {
                    string[] parts = Path.GetFileNameWithoutExtension(file).Split('-');

                    // Machine files are named "<computer>.xml" with no "-". Worker files split
                    // into two parts and are skipped here.
                    if (parts == null || parts.Length != 1)
                    {
                        continue;
                    }

                    try
                    {
                        machines.Add(new Machine(jobId, parts[0]));
                    }
                    catch (Exception) { }
                }

                return machines.ToArray( typeof( Machine ) ) as Machine[];
            }
            catch (Exception exc)
            {
                Log.Ref.Error(DPLog.Namespaces.Core, "Failed to get list of machines.", exc);
                throw new DistributedProcessingException("Failed to get list of machines.", exc);
            }
        }

        /// <summary>
        /// Writes an XML declaration with a single empty "root" element, the layout the property
        /// and log readers expect. The lock is released only if it was taken here.
        /// </summary>
        static XmlDocument   CreateNewXmlDocument(string filename, bool alreadyLocked)
        {
            Stream lockStream = null;

            try
            {
                if (!alreadyLocked)
                {
                    if( ( lockStream = LockFile(filename) ) == null )
                    {
                        // LockFile returns null when this thread already holds a marker. Flipping
                        // the flag then keeps the finally block from releasing someone else's
                        // lock.
                        alreadyLocked = true;
                    }
                }

                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.PrependChild(xmlDoc.CreateXmlDeclaration("1.0", null, "yes"));
                xmlDoc.AppendChild(xmlDoc.CreateElement("root"));
                xmlDoc.Save(filename);

                return xmlDoc;
            }
            catch (Exception exc)
            {
                Log.Ref.Error(DPLog.Namespaces.Core, "Failed to create default xml file: " + filename, exc);
                throw new DistributedProcessingException("Failed to create default xml file: " + filename, exc);
            }
            finally 
            {
                if( !alreadyLocked )
                {
                    UnlockFile( filename, lockStream ); 
                }
            }
        }     
        
        /// <summary>
        /// Loads an xml file if one exists else creates one if specified to do so.
        /// </summary>
        /// <param name="filename">The file to load.</param>
        /// <param name="createIfNotFound">A bool to indicate whether the file should be created if it does not exist.</param>
        static XmlDocument LoadXmlDocument(string filename, bool createIfNotFound)
        {
            return LoadXmlDocument( filename, createIfNotFound, false );
        }

        /// <summary>
        /// Loads an xml file if one exists else creates one if specified to do so.
        /// </summary>
        /// <param name="filename">The file to load.</param>
        /// <param name="createIfNotFound">A bool to indicate whether the file should be created if it does not exist.</param>
        /// <param name="alreadyLocked">Indicates to the function that the file is already locked.</param>
        static XmlDocument   LoadXmlDocument(string filename, bool createIfNotFound, bool alreadyLocked)
        {
            if( FileUtility.GetJobLock(FileUtility.GetJobIdFromPath(filename)) == FileUtility.JobLockCode.Deleting )
            {
                return null;
            }

            if (!File.Exists(filename))
            {
                if (createIfNotFound)
                {
                    return CreateNewXmlDocument(filename, alreadyLocked);
                }
                else
                {
                    return null;
                }
            }

            XmlDocument xmlDoc = new XmlDocument();
            // No resolver is set, so external entities and DTDs in the shared files are not
            // fetched.
            xmlDoc.XmlResolver = null;

            bool success = false;

            DateTime start  = DateTime.Now;
            TimeSpan length = TimeSpan.FromSeconds(10);

            while (!success && ((DateTime.Now - start) < length))
            {
                try
                {
                    xmlDoc.Load(filename);
                    success = true;
                }
                catch (System.IO.IOException) { }
                // Mono does not keep readers out of a file that a save has just truncated.
                catch (XmlException) when (new FileInfo(filename).Length == 0) { }
                catch (Exception exc)
                {
                    Log.Ref.Error(DPLog.Namespaces.Core, "Error loading xml file: " + filename, exc);
                    throw new DistributedProcessingException("Error loading xml file: " + filename, exc);
                }
            }

            if (!success)
            {
                Log.Ref.Error(DPLog.Namespaces.Core, "Timeout while attempting to load xml file: " + filename);
                throw new DistributedProcessingException("Timeout while attempting to load xml file: " + filename);
            }

            return xmlDoc;
        }

        /// <summary>
        /// Saves an xml document to a file.
        /// </summary>
        /// <param name="xmlDoc">The xml document to save.</param>
        /// <param name="filename">The path of the file.</param>
        static void SaveXmlDocument(XmlDocument xmlDoc, string filename)
        {
            SaveXmlDocument( xmlDoc, filename, false );
        }

        /// <summary>
        /// Saves an xml document to a file.
        /// </summary>
        /// <param name="xmlDoc">The xml document to save.</param>
        /// <param name="filename">The path of the file.</param>
        /// <param name="alreadyLocked">Indicates the the file is already locked.</param>
        static void SaveXmlDocument(XmlDocument xmlDoc, string filename, bool alreadyLocked)
        {
            FileStream fs = null;
            Stream lockStream = null;
            try
            {
                if (!alreadyLocked)
                {
                    // Same rule as in CreateNewXmlDocument: a null lock means the lock is already
                    // held, so this call must not release it.
                    if( ( lockStream = LockFile(filename) ) == null )
                    {
                        alreadyLocked = true;
                    }
                }

                fs = OpenFileForWrite(filename);
                if (fs != null)
                {
                    xmlDoc.Save(fs);
                }
            }
            catch (Exception exc)
            {
                Log.Ref.Error(DPLog.Namespaces.Core, "Error saving xml file: " + filename, exc);
                throw new DistributedProcessingException("Error saving xml file: " + filename, exc);
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                }

                if (!alreadyLocked)
                {
                    UnlockFile( filename, lockStream ); 
                }
            }
        }

        /// <summary>
        /// Updates a property in an xml document by setting its value.  Updating a property that does
        /// not exist will automatically create a property with the name and value specified.
        /// </summary>
        /// <param name="xmlDoc">The document to modify.</param>
        /// <param name="name">The name of the property to modify.</param>
        /// <param name="value">The new value of the property.</param>
        static void UpdateProperty(XmlDocument xmlDoc, string name, string value)
        {
            // Matches the first Property element whose name is equal (ordinal, case-sensitive). If
            // no element matches, a new one is appended to the root, so each name keeps a single
            // entry.
            try
            {
                XmlNodeList children = xmlDoc.DocumentElement.GetElementsByTagName("Property");

                if (children != null && children.Count > 0)
                {
                    foreach (XmlElement child in children)
                    {
                        if (child.GetAttribute("name").Equals(name))
                        {
                            child.SetAttribute("value", value);
                            return;
                        }
                    }
                }

                // need to create a new property element
                XmlElement elPropertyNode = xmlDoc.CreateElement("Property");

                // create the attributes for the property tag
                XmlAttribute attrName = xmlDoc.CreateAttribute("name");
                attrName.Value = name;

                XmlAttribute attrValue = xmlDoc.CreateAttribute("value");
                attrValue.Value = value;

                // attach everything
                elPropertyNode.Attributes.Append(attrName);
                elPropertyNode.Attributes.Append(attrValue);
                xmlDoc.DocumentElement.AppendChild((XmlNode)elPropertyNode);
            }
            catch (Exception exc)
            {
                Log.Ref.Error(DPLog.Namespaces.Core, "Error updating xml attribute.", exc);
                throw new DistributedProcessingException("Error updating xml attribute.", exc);
            }
        }

        /// <summary>
        /// Deletes a property from an xml document.
        /// </summary>
        /// <param name="xmlDoc">The document to modify.</param>
        /// <param name="name">The name of the property to delete.</param>
        static void DeleteProperty( XmlDocument xmlDoc, string name )
        {
            try
            {
                XmlNodeList children = xmlDoc.DocumentElement.GetElementsByTagName("Property");

                if (children != null && children.Count > 0)
                {
                    foreach (XmlElement child in children)
                    {
                        if (child.GetAttribute("name").Equals(name))
                        {
                            xmlDoc.DocumentElement.RemoveChild((XmlNode)child);
                            return;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Log.Ref.Error(DPLog.Namespaces.Core, "Error deleting xml attribute.", exc);
                throw new DistributedProcessingException("Error deleting xml attribute.", exc);
            }
        }

        /// <summary>
        /// Gets a property named from an xml document.
        /// </summary>
        /// <param name="xmlDoc">The document to modify.</param>
        /// <param name="name">The name of the property to get.</param>
        static string GetProperty(XmlDocument xmlDoc, string name)
        {
          
            try
            {
                    XmlNodeList children = xmlDoc.DocumentElement.GetElementsByTagName("Property");

                    if (children != null && children.Count > 0)
                    {
                        foreach (XmlElement child in children)
                        {
                            if (child.GetAttribute("name").Equals(name))
                            {
                                return child.GetAttribute("value");
                            }
                        }
                    }
            }
            catch (Exception exc)
            {
                Log.Ref.Error(DPLog.Namespaces.Core, "Error getting xml property.", exc);
                throw new DistributedProcessingException("Error getting xml property.", exc);
            }
           
            return null;
        }

        /// <summary>
        /// Gets all the properties of an xml document placing them in a Hashtable with their name
        /// as the key to the Hashtable and the value being a string[] of their values in the order that they're
        /// written to the xml document.
        /// </summary>
        /// <param name="xmlDoc">The document containing the properties.</param>
        static Hashtable GetProperties(XmlDocument xmlDoc)
        {
            Hashtable propertyHash = new Hashtable();

            try
            {
                XmlNodeList children = xmlDoc.DocumentElement.GetElementsByTagName("Property");

                if (children != null && children.Count > 0)
                {
                    foreach (XmlElement child in children)
                    {
                        // Later duplicates of the same name overwrite earlier ones in the table.
                        // An element with no value attribute yields a one-element array holding
                        // "".
                        propertyHash[child.GetAttribute("name")] = child.GetAttribute("value").Split(new char[] { '|' });
                    }
                }
            }
            catch (Exception exc)
            {
                Log.Ref.Error(DPLog.Namespaces.Core, "Error getting xml propertys.", exc);
                throw new DistributedProcessingException("Error getting xml propertys.", exc);
            }

            return propertyHash;
        }

        /// <summary>
        /// Gets a value in an xml file.
        /// </summary>
        /// <param name="filename">The xml file containing value.</param>
        /// <param name="name">The name of the value to get.</param>
        public static string       GetValueFromXmlFile(string filename, string name)
        {
            XmlDocument xmlDoc = LoadXmlDocument(filename, false);

            if( xmlDoc != null )
            {
                return GetProperty(xmlDoc, name);
            }

            return null;
        }


        /// <summary>
        /// Gets the values within an xml file.
        /// </summary>
        /// <param name="filename">The xml file containing the values.</param>
        /// <returns>The Hashtable keys are the value names with the Hashtables value being
        ///          a string[] of the values.</returns>
        static public Hashtable GetValuesFromXmlFile(string filename)
        {
			XmlDocument xmlDoc = LoadXmlDocument(filename, false);

            if( xmlDoc != null )
            {
                return GetProperties(xmlDoc);
            }

            return null;
        }

        /// <summary>
        /// Writes a value to an xml file.
        /// </summary>
        /// <param name="filename">The xml file to write the value to.</param>
        /// <param name="name">The name of the value to.</param>
        /// <param name="value">The value itself.</param>
        static public void WriteValueToXmlFile(string filename, string name, string value)
        {
            // The lock is taken here so that load, update and save happen as one turn. The inner
            // Load and Save calls then find this thread's marker and do not lock again.
            Stream file = null;
            try
            {
                file = LockFile(filename);
                XmlDocument xmlDoc = LoadXmlDocument(filename, true);

                // Null means the job is marked for deletion, so the write is skipped quietly.
                if( xmlDoc == null ) // if delete pending
                {
                    return;
                }

                UpdateProperty(xmlDoc, name, value);
                SaveXmlDocument(xmlDoc, filename);
            }
            catch (Exception exc)
            {
                Log.Ref.Error(DPLog.Namespaces.Core, "Error writing value to xml file: " + exc.ToString() );
                return;
            }
            finally
            {
                UnlockFile( filename, file ); 
            }
        }

        /// <summary>
        /// Deletes a value from an xml file.
        /// </summary>
        /// <param name="filename">The xml file containing the value.</param>
        /// <param name="name">The name of the value to delete.</param>
        static public void DeleteValueFromXmlFile(string filename, string name)
        {
            Stream file = null;
            try
            {
                file = LockFile(filename);
                XmlDocument xmlDoc = LoadXmlDocument(filename, true);
                
                if( xmlDoc == null ) // if delete pending
                {
                    return;
                }

                DeleteProperty(xmlDoc, name);
                SaveXmlDocument(xmlDoc, filename);
            }
            catch (Exception exc)
            {
                Log.Ref.Error(DPLog.Namespaces.Core, "Error deleting value from xml file: " + exc.ToString() );
                return;
            }
            finally
            {
                UnlockFile( filename, file ); 
            }
        }

        /// <summary>
        /// Writes a Hashtable of values to an xml file with the Hashtale keys being the value names, and the the Hashtable
        /// values being a string[] of value values.
        /// </summary>
        /// <param name="filename">The xml file to write the values to.</param>
        /// <param name="table">The Hashtable of values to write.</param>
        static public void WriteTableToXmlFile(string filename, Hashtable table)
        {
            WriteTableToXmlFile( filename, table, false );
        }

        /// <summary>
        /// LockFile is always called here, even when alreadyLocked is set. If this thread already
        /// holds a marker, it returns null and the later UnlockFile does nothing, so an outer lock
        /// is not released early.
        /// </summary>
        static public void WriteTableToXmlFile(string filename, Hashtable table, bool alreadyLocked)
        {
			if (table == null)
            {
                return;
            }

            Stream file = null;
            try
            {
                file  = LockFile(filename);
                XmlDocument xmlDoc = LoadXmlDocument(filename, true, alreadyLocked );

                if( xmlDoc == null ) // if delete pending
                {
                    return;
                }

				foreach (string name in table.Keys)
				{
                    bool first = true;
					string val = string.Empty;
					
					// Values are joined with '|', matching the split in GetProperties. Example:
					// {"a","b"} is stored as "a|b". A value that itself contains '|' comes back as
					// more than one element.
					foreach (string s in (string[])table[name])
					{
						if (!first)
							val += '|';
						val += s;
						first = false;
					}
					
					UpdateProperty(xmlDoc, name, val);
				}

                SaveXmlDocument(xmlDoc, filename, alreadyLocked );
            }
            catch (Exception exc)
            {
                Log.Ref.Error(DPLog.Namespaces.Core, "Error writing table to xml file: " + exc.ToString() );
                return;
            }
            finally
            {
                UnlockFile( filename, file ); 
            }
        }

        /// <summary>
        /// Appends a logging message to the file thats formatted in xml.
        /// </summary>
        /// <param name="filename">The file to append the message to.</param>
        /// <param name="message">The message to append.</param>
        /// <param name="severity">The severity of the logging message.</param>
        /// <param name="time">The time of the logging message.</param>
        static public void AppendLoggingMessageToXmlFile(string filename, string message, string severity, DateTime time)
        {
            Stream file = null;
            try
            {
                file = LockFile(filename);
                XmlDocument xmlDoc = LoadXmlDocument(filename, true);
                if( xmlDoc == null ) // if delete pending
                {
                    return;
                }

                XmlElement messageElement = xmlDoc.CreateElement("MESSAGE");
                messageElement.SetAttribute("SEVERITY", severity);
                messageElement.SetAttribute("TIME", time.ToString());
                messageElement.AppendChild( xmlDoc.CreateTextNode(message) );
                xmlDoc.DocumentElement.AppendChild((XmlNode)messageElement);
                SaveXmlDocument(xmlDoc, filename);
            }
            catch( Exception exc)
            {
                Log.Ref.Error(DPLog.Namespaces.Core, "Error updating xml for file: " + filename, exc );
            }
            finally
            {
                UnlockFile( filename, file ); 
            }
        }
        
        /// <summary>
        /// Gets the logging messages within the specified xml formatted file.
        /// </summary>
        /// <param name="filename">The file to get the logging messages from.</param>
        static public LogMessage[] GetLoggingMessagesFromXmlFile(string filename)
        {
            List<LogMessage> messageList = new List<LogMessage>();

            XmlDocument xmlDoc = null;

            // Load errors, including a load timeout, are logged, and an empty array is returned.
            try
            {
                xmlDoc = LoadXmlDocument(filename, false);
            }
            catch( Exception exc )
            {
                Log.Ref.Error(DPLog.Namespaces.Core, "Failed to get logging messages from xml file " + filename + ": " + exc.ToString() );
                xmlDoc = null;
            }

            if( xmlDoc == null ) // if delete pending
            {
                return messageList.ToArray();
            }

            try
            {
                // The cast assumes every child of the root is an element. A non-element child,
                // such as a comment, ends the loop, and the messages read so far are returned.
                foreach (XmlElement child in xmlDoc.DocumentElement.ChildNodes)
                {
                    try
                    {
                        messageList.Add(new LogMessage( StringToLoggingSeverity(child.GetAttribute("SEVERITY")), child.InnerText, Convert.ToDateTime(child.GetAttribute("TIME"))));
                    }
                    catch (Exception) 
                    {
                        messageList.Add(new LogMessage(StringToLoggingSeverity(child.GetAttribute("SEVERITY")), child.InnerText, DateTime.MinValue));
                    }
                }
            }
            catch (Exception exc)
            {
                Log.Ref.Error(DPLog.Namespaces.Core, "Error getting xml data from file: " + filename, exc );
            }
            return messageList.ToArray();
        }

        static string GetJobLockFileName( string jobId, JobLockCode code )
        {
            return Path.Combine( JobsDirectory, jobId + "-lock" + code.ToString() );
        }

        /// <summary>
        /// Removes the last "-" and everything after it. Example: "abc-lockDeleting" gives "abc".
        /// Throws when the name contains no "-".
        /// </summary>
        public static string  GetJobIdFromLockFileName( string lockFile )
        {
            string name = Path.GetFileNameWithoutExtension(lockFile);

            return name.Remove( name.LastIndexOf( "-" ) );
        }

        /// <summary>
        /// Reads the job's lock state from a "&lt;jobId&gt;-lock&lt;Code&gt;" file in the jobs
        /// folder. Only the first match is checked. An empty id or any error counts as None.
        /// </summary>
        static JobLockCode GetJobLock( string jobId )
        {
            if( jobId == null || jobId == string.Empty )
            {
                return JobLockCode.None;
            }

            try
            {
                string [] files = Directory.GetFiles( FileUtility.JobsDirectory,  jobId + "-lock*" );

                if (files != null && files.Length > 0)
                {
                    string lockFile = Path.GetFileNameWithoutExtension( files[ 0 ] );
                    if( lockFile.EndsWith( FileUtility.JobLockCode.Deleting.ToString() ) )
                    {
                        return FileUtility.JobLockCode.Deleting;
                    }
                    if( lockFile.EndsWith( FileUtility.JobLockCode.Creating.ToString() ) )
                    {
                        return FileUtility.JobLockCode.Creating;
                    }
                }
            }
            catch( Exception exc )
            {
                Log.Ref.Error(DPLog.Namespaces.Core, "Couldn't get files in job directory: " + exc.ToString() );
            }

            return JobLockCode.None;
        }

        /// <summary>
        /// The check and the create are separate steps, so two processes can both pass the check.
        /// The lock file is hidden so it is left out of ordinary listings.
        /// </summary>
        public static bool LockJob( string jobId, JobLockCode code )
        {            
            if( GetJobLock( jobId ) != FileUtility.JobLockCode.None )
            {
                return false;
            }

            FileStream fstm = null;

            try
            {
                string lockFile = GetJobLockFileName( jobId, code );
                fstm = File.Create( lockFile );
                File.SetAttributes(lockFile, File.GetAttributes(lockFile) | FileAttributes.Hidden);
            }
            catch ( System.Exception exc )
            {
                Log.Ref.Error(DPLog.Namespaces.Core, "Error creating lock for job: " + jobId, exc );
                throw new DistributedProcessingException("Error creating lock for job: " + jobId, exc);
            }
            finally
            {
                if( fstm != null )
                {
                    fstm.Close();
                }
            }

            return true;
        }

        /// <summary>
        /// Only the first matching lock file is removed. DeleteFile throws if it cannot delete the
        /// file within 10 seconds.
        /// </summary>
        public static void UnlockJob( string jobId )
        {
            string [] lockFiles = Directory.GetFiles( FileUtility.JobsDirectory, jobId + "-lock*" );

            if (lockFiles != null && lockFiles.Length > 0)
            {
                DeleteFile( lockFiles[ 0 ] );
            }
        }

        static int         s_offset      = -1;
        static Hashtable   s_offsetTable = new Hashtable();

        /// <summary>
        /// Takes this caller's place in the queue for a file by creating a hidden, uniquely named
        /// marker in the file's "-bc" folder. Returns false when this thread already has a current
        /// marker or the new one could not be created, and callers treat false as "no lock taken".
        /// Throws while the job is being deleted unless allowDuringDelete is set.
        /// </summary>
        static bool CreateBreadCrumbForFile(string filename, bool allowDuringDelete)
        {
            if( !allowDuringDelete && FileUtility.GetJobLock( FileUtility.GetJobIdFromPath( filename ) ) == FileUtility.JobLockCode.Deleting )
            {
                throw new DistributedProcessingException( "Could not create breadcrumb because job is being removed." );
            }

            // The current name comes from the offset last recorded for this thread. If that marker
            // still exists, this thread is already queued for the file, so a second marker is not
            // created.
            string breadCrumbFile = GetCurrentBreadCrumbFileName( filename );

            if( File.Exists( breadCrumbFile ) )
            {
                return false;
            }

            breadCrumbFile = GetNewBreadCrumbFileName( filename );

            // create the breadcrumb folder for our file if it isnt there...

            string bcDirectory = GetBreadCrumbFolderName( filename );

            if( !Directory.Exists( bcDirectory ) )
            {
                try
                {
                    Directory.CreateDirectory( bcDirectory );
                    File.SetAttributes(bcDirectory, File.GetAttributes(bcDirectory) | FileAttributes.Hidden);
                }
                catch( Exception exc )
                {
                    Log.Ref.Error(DPLog.Namespaces.Core, "Failed to create breadcrumb directory: " + bcDirectory, exc );
                    throw new DistributedProcessingException("Failed to create breadcrumb directory: " + bcDirectory, exc);
                }
            }

            // create breadcrumb for our file...

            FileStream bc = null;

            try
            {
                if (!File.Exists(breadCrumbFile))
                {
                    bc = File.Create(breadCrumbFile);
                    File.SetAttributes(breadCrumbFile, File.GetAttributes(breadCrumbFile) | FileAttributes.Hidden);
                    return true;
                }
            }
            catch (IOException)
            {
                return false;
            }
            finally
            {
                if (bc != null)
                {
                    bc.Close();
                }
            }

            return false;
        }

        /// <summary>
        /// Retries IO failures for up to 10 seconds. It throws both when time runs out and when the
        /// file is already gone before the first try, so callers check existence first.
        /// </summary>
        static void DeleteFile(string filename)
        {
            DateTime start = DateTime.Now;
            TimeSpan maxWait    = new TimeSpan(0, 0, 10);

            while (File.Exists(filename) && ((DateTime.Now - start) < maxWait))
            {
                try
                {
                    File.Delete(filename);
                }
                catch (IOException)
                {
                    continue;
                }
                return;
            }

            if( !File.Exists( filename ) )
            {
                Log.Ref.Error(DPLog.Namespaces.Core, "Unable to delete file because the file does not exist: " + filename );
                throw new DistributedProcessingException("Unable to delete file because the file does not exist: " + filename);
            }
            else
            {
                Log.Ref.Error(DPLog.Namespaces.Core, "Unable to delete file: " + filename );
                throw new DistributedProcessingException("Unable to delete file: " + filename);
            }
        }

        /// <summary>
        /// Non-recursive delete: it keeps failing until the directory is empty, then throws after
        /// 10 seconds. It also throws if the directory was already gone.
        /// </summary>
        static void DeleteDirectory(string filename)
        {
            DateTime start = DateTime.Now;
            TimeSpan maxWait = new TimeSpan(0, 0, 10);

            while (Directory.Exists(filename) && ((DateTime.Now - start) < maxWait))
            {
                try
                {
                    Directory.Delete(filename);
                }
                catch (IOException)
                {
                    continue;
                }
                return;
            }

            if (!Directory.Exists(filename))
            {
                Log.Ref.Error(DPLog.Namespaces.Core, "Unable to delete Directory because the Directory does not exist: " + filename);
                throw new DistributedProcessingException("Unable to delete Directory because the Directory does not exist: " + filename);
            }
            else
            {
                Log.Ref.Error(DPLog.Namespaces.Core, "Unable to delete Directory: " + filename);
                throw new DistributedProcessingException("Unable to delete Directory: " + filename);
            }
        }
        
        
        static void RemoveBreadCrumbForFile(string filename)
        {
            // remove breadcrumb for our file...
            string breadCrumbFile = GetCurrentBreadCrumbFileName(filename);

            if (File.Exists(breadCrumbFile))
            {
                DeleteFile(breadCrumbFile);
            }

            // empty breadcrumb folder will be erased when lock is taken...
        }

        public static string GetBreadCrumbFolderName(string filename)
        {
            return filename + "-bc";
        }

        /// <summary>
        /// The name joins the machine name, process id and this thread's offset with "-", followed by "-bc".
        /// Example: machine "PC1", pid 412, offset 7 gives "PC1-412-7-bc". Before any marker has been
        /// made on this thread, the table entry is null and adds nothing to the name.
        /// </summary>
        static string GetCurrentBreadCrumbFileName(string filename)
        {
            string bcDirectory = FileUtility.GetBreadCrumbFolderName(filename);

            // breadcrumb name is the machine name, the process id and the counter of the current thread
            return Path.Combine( bcDirectory, string.Concat( System.Environment.MachineName, "-", System.Diagnostics.Process.GetCurrentProcess().Id, "-",
                                                             s_offsetTable[ Thread.CurrentThread.ManagedThreadId ], "-bc" ) );
        }

        /// <summary>
        /// The offset cycles through 0..99 and is stored per managed thread id, so the current
        /// marker name can be rebuilt later. Example: after offset 99 the next call stores 0. The
        /// counter is shared by all threads and is synchronized.
        /// </summary>
        static string GetNewBreadCrumbFileName(string filename)
        {
            lock( s_offsetTable )
            {
                s_offset++;
                if (s_offset > 99)
                {
                    s_offset = 0;
                }

                s_offsetTable[ Thread.CurrentThread.ManagedThreadId ] = s_offset;
            }

            return GetCurrentBreadCrumbFileName(filename);
        }

        /// <summary>
        /// A null stream means no lock was taken. That happens when the marker already existed or
        /// could not be made, and in that case nothing is released. This keeps a nested caller from
        /// freeing an outer caller's lock.
        /// </summary>
        public static void UnlockFile(string filename, Stream lockStream)
        {
            if (lockStream == null)
            {
                return;
            }

            // The marker is removed before the lockfile is freed, so the next waiter, which
            // watches our marker, proceeds only once our whole turn has ended.
            RemoveBreadCrumbForFile(filename);
            ReleaseWriteLock(filename, lockStream);
        }

        static string[] GetSortedBreadCrumbs(string filename)
        {
            string bcDirectory = FileUtility.GetBreadCrumbFolderName(filename);
            if (!Directory.Exists(bcDirectory))
            {
                return null; // nobody holding file file...
            }

            string[] bcs;

            try
            {
                bcs = Directory.GetFiles(bcDirectory);
            }
            catch (Exception exc)
            {
                Log.Ref.Error(DPLog.Namespaces.Core, "Unable to get file list for breadcrumb directory " + bcDirectory, exc);
                throw new DistributedProcessingException("Unable to get file list for breadcrumb directory " + bcDirectory, exc);
            }

            if (bcs != null)
            {
                Array.Sort(bcs);
            }

            return bcs;
        }

        /// <summary>
        /// Finds the marker created most recently before ours, which is our immediate predecessor.
        /// Any marker created more than 45 seconds before ours is deleted as abandoned. The
        /// lockfile itself is skipped. Returns null when nothing is ahead.
        /// </summary>
        static string GetBlockingBreadCrumb(string fileName, string[] bcs)
        {
            DateTime left = DateTime.MinValue;
            string leftBreadweed = null;
            DateTime ourTime = File.GetCreationTime(fileName);

            TimeSpan fileLockTimeSpan = TimeSpan.FromSeconds(45);

            foreach (string breadcrumb in bcs)
            {
                if (breadcrumb.EndsWith(FileUtility.LOCKFILE_NAME))
                {
                    continue;
                }

                DateTime bcTime = File.GetCreationTime(breadcrumb);

                // If long time gap, either we are unbelievably slow or something is wrong.  Clean up...
                if ((ourTime - bcTime) > fileLockTimeSpan)
                {
                    try
                    {
                        File.Delete(breadcrumb);
                    }
                    catch { }
                }
                else if ((bcTime.Ticks < ourTime.Ticks) && (bcTime.Ticks > left.Ticks))
                {
                    leftBreadweed = breadcrumb;
                    left  = bcTime;
                }
            }

            return leftBreadweed;
        }

        /// <summary>
        /// Waits for this caller's turn and then takes the exclusive lock file. If there is at most
        /// one marker in the folder, or no older marker is found, the lock is taken at once.
        /// Otherwise the method polls once a second for up to 30 seconds until the nearest older
        /// marker disappears.
        /// </summary>
        static Stream WaitForLock(string filename)
        {
            string[] sortedBreadweed = GetSortedBreadCrumbs(filename);

            if (sortedBreadweed == null || sortedBreadweed.Length <= 1)
            {
                return AcquireWriteLockOrRemoveBreadCrumb(filename);
            }

            string myBreadweed = GetCurrentBreadCrumbFileName(filename);

            // find the left neighboor...
            string left = GetBlockingBreadCrumb(myBreadweed, sortedBreadweed);

            if (left == null || left == string.Empty)
            {
                return AcquireWriteLockOrRemoveBreadCrumb(filename);
            }

            DateTime start      = DateTime.UtcNow;
            TimeSpan maxTimeout = TimeSpan.FromSeconds(30);

            bool gotLock = false;

            while (File.Exists(left))
            {
                if ((DateTime.UtcNow - start) > maxTimeout)
                {
                    gotLock = true;
                    break;
                }

                Thread.Sleep(1000);
            }

            // On timeout the caller's own marker is removed before throwing, so it does not block
            // later callers.
            if (gotLock)
            {
                RemoveBreadCrumbForFile(filename);
                throw new Exception("Timeout waiting for breadcrumb file to be released: " + left);
            }

            // An older waiter can delete a marker it judges stale, which is more than 45 seconds
            // older than its own. Going on after that would leave this caller outside the queue
            // order, so it fails instead.
            if( !File.Exists( myBreadweed ) )
            {
                throw new Exception( "Our breadcrumb was deleted from out from underneath us.  This wait for lock must fail. " + myBreadweed );
            }

            return AcquireWriteLockOrRemoveBreadCrumb(filename);
        }

        private static Stream AcquireWriteLockOrRemoveBreadCrumb(string filename)
        {
            try
            {
                return AcquireWriteLock(filename);
            }
            catch
            {
                RemoveBreadCrumbForFile(filename);
                throw;
            }
        }

        /// <summary>
        /// Locks an already existing file.
        /// </summary>
        /// <param name="filename">The file to lock.</param>
        public static Stream LockFile(string filename)
        {
            if (!CreateBreadCrumbForFile(filename, false))
            {
                return null;
            }

            return WaitForLock(filename);
        }

        static string GetWriteLockFileName(string filename)
        {
            return Path.Combine(FileUtility.GetBreadCrumbFolderName(filename), FileUtility.LOCKFILE_NAME);
        }

        /// <summary>
        /// The lock is a lockfile created with FileShare.None in the marker folder, so only one
        /// open handle can exist at a time. Any failure other than a missing directory is treated
        /// as contention and retried every 100 ms for up to 30 seconds.
        /// </summary>
        static Stream AcquireWriteLock(string filename)
        {
            string lockFilename = GetWriteLockFileName(filename);

            bool success = false;

            DateTime start = DateTime.UtcNow;
            TimeSpan length = TimeSpan.FromSeconds(30);

            Stream lockStream = null;

            while (!success && ((DateTime.UtcNow - start) < length))
            {
                try
                {
                    lockStream = new FileStream(lockFilename, FileMode.Create, FileAccess.Write, FileShare.None);
                }
                catch (DirectoryNotFoundException)
                {
                    throw new DistributedProcessingException("Part of path to " + filename + " not found.  Couldn't acquire write lock.");
                }
                catch // an error occurrection means another process already has it locked
                {
                    Thread.Sleep( 100 );
                    continue;
                }

                success = true;
            }

            if (!success)
            {
                throw new DistributedProcessingException("Couldn't acquire write lock for " + filename);
            }

            return lockStream;
        }

        /// <summary>
        /// The stream is closed first, because deleting a file that is still held open with
        /// FileShare.None would fail. A delete failure is ignored; the next acquirer recreates the
        /// file with FileMode.Create.
        /// </summary>
        static void ReleaseWriteLock(string filename, Stream lockStream)
        {
            string lockFilename = GetWriteLockFileName(filename);

            if (lockStream != null)
            {
                lockStream.Close();
            }

            try
            {
                File.Delete(lockFilename);
            }
            catch { }
        }

        /// <summary>
        /// FileMode.Create truncates the file, and FileShare.None keeps readers out while the save
        /// is running. Sharing violations are retried without delay for up to 10 seconds, and then
        /// this throws.
        /// </summary>
        public static FileStream OpenFileForWrite(string filename)
        {
            FileStream fs = null;

            DateTime start = DateTime.UtcNow;
            TimeSpan length = TimeSpan.FromSeconds(10);

            while (fs == null && ((DateTime.UtcNow - start) < length))
            {
                try
                {
                    fs = new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.None);
                }
                catch (IOException) { }
            }

            if (fs == null)
            {
                Log.Ref.Error(DPLog.Namespaces.Core, "Timeout attempting to open file for write: " + filename);
                throw new DistributedProcessingException("Timeout attempting to open file for write: " + filename);
            }

            return fs;
        }

        /// <summary>
        /// Indicates the kind of lock held on a job.
        /// </summary>
        public enum JobLockCode: int
        {
            None     = 0,
            Deleting = 1,
            Creating = 2
        }
    }
}
