using System;
using System.Collections;
using Bentley.Logging;
using System.IO;

namespace Bentley.DistributedProcessing
{
    /// <summary>
    /// This object is used by the JobListener to read job messages from the job listener Directory.  Job messages are 
    /// used to notify other machines when the status of a job changes.  This includes when a new job is added, job information
    /// is updated, or a job is deleted.  
    /// </summary>
    internal class JobMessage 
    {
        #region Public enumerations
        public enum JobMessageType
        {
            /// <summary>
            /// These numbers are sent between machines as names through ToString and Enum.Parse.
            /// Renaming a member breaks peers running the other naming; renumbering alone does not.
            /// </summary>
            InvalidMessage = -1,
            JobCanceled_Unused = 0,
            JobCreated = 1,
            JobDeleted = 2,
            InfoUpdated = 3,
            ProgressUpdated = 4,
            StatusUpdated = 5,
            WorkerUpdated = 6,
            WorkerAdded = 7,
            JobCacheInvalidated = 8,
        }
        #endregion

        #region Protected properties
        private JobMessageType m_type;
        private String m_filePath;
        private String m_jobId;
        private Worker m_worker;
        private JobProgress m_progress;
        private DateTime m_startTime;
        private DateTime m_endTime;
        #endregion

        #region Private Constructors
        private JobMessage()
	    {
            this.m_type = JobMessageType.InvalidMessage;
	    }
        #endregion

        #region Public Properties
        public JobMessageType Type
        {
            get { return m_type; }
        }
        public String JobId
        {
            get { return m_jobId; }
        }
        public String FilePath
        {
            get { return m_filePath; }
        }
        public Worker Worker
        {
            get { return m_worker; }
        }
        public JobProgress Progress
        {
            get
            {
                return m_progress;
            }
        }
        public DateTime StartTime
        {
            get { return m_startTime; }
        }
        public DateTime EndTime
        {
            get { return m_endTime; }
        }
        #endregion

        #region Message handling (public)

        /// <summary>
        /// Make sure the messages directory exists.
        /// </summary>
        public static void EnsureDirectoryExists()
        {
            // Sometimes there may be a glitch if another thread is currently created and/or removing the messages 
            // directory.  Don't worry about that case ... just ignore.

            if (!Directory.Exists(FileUtility.MessagesDirectory))
            {
                try
                {
                    Directory.CreateDirectory(FileUtility.MessagesDirectory);
                }
                catch {}
            }
            if (!Directory.Exists(FileUtility.CancelMessagesDirectory))
            {
                try
                {
                    Directory.CreateDirectory(FileUtility.CancelMessagesDirectory);
                }
                catch { }
            }
        }

        /// <summary>
        /// Get string element from hashtable.
        /// </summary>
        /// <param name="hashEntry"></param>
        /// <returns></returns>
        private static string StringVal(object hashEntry)
        {
            // Every table value is a one-element string array, matching how GenerateMessage writes
            // them.
            return ((string[])hashEntry)[0];
        }
        
        /// <summary>
        /// Returns an object description of the message, or null if the message should be ignored
        /// or cannot be read.
        /// 
        /// This function uses only job message files that were not created by the current listener machine,
        /// according to the machineId parameter.
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="machineId"></param>
        /// <returns></returns>
        public static JobMessage ReadMessage(String filePath, String machineId)
        {
            Hashtable ht;

            Stream lockStream = null;
            try
            {
                lockStream = FileUtility.LockFile(filePath);

                ht = FileUtility.GetValuesFromXmlFile(filePath);
                // A file missing Type or JobId is treated as half-written and left unmarked, so a
                // later scan within the pad window can still read it.
                if (ht == null || (ht[machineId] != null) || (ht["Type"]==null) || (ht["JobId"]==null))
                {
                    // Ignore messages that have already been processed by this machine or that we
                    // inadvertently end up parsing when another process is in the process of creating them.
                    return null;
                }

                // Mark the message as having been processed by this machine.
                FileUtility.WriteValueToXmlFile(filePath, machineId, "1");
            }
            catch (Exception ex)
            {
                Log.Ref.Error(DPLog.Namespaces.Core, "Failed to read message: " + ex.ToString());
                return null;
            }
            finally
            {
                FileUtility.UnlockFile(filePath, lockStream);
            }

            JobMessage jm = new JobMessage();

            jm.m_jobId = StringVal(ht["JobId"]);
            // An unknown type name makes Enum.Parse throw here; the message is logged and ignored.
            try
            {
                jm.m_type = (JobMessageType) System.Enum.Parse(typeof(JobMessage.JobMessageType), StringVal(ht["Type"]));
            }
            catch (ArgumentException ex)
            {
                Log.Ref.Error(DPLog.Namespaces.Core, "Failed to read message: " + ex.ToString());
                return null;
            }
            jm.m_filePath = filePath;

            // Both ComputerName and PID must be present for a worker. A PID that is not numeric
            // throws here.
            if(ht["ComputerName"]!=null && ht["PID"]!=null)
                jm.m_worker = new Worker(jm.m_jobId, StringVal(ht["ComputerName"]),int.Parse(StringVal(ht["PID"])));

            if (JobMessageType.ProgressUpdated == jm.m_type)
            {
                // Progress comes from the job's separate progress file, not the message. A missing
                // file drops the whole message.
                if ((jm.m_progress = JobProgress.FromPath(FileUtility.GetJobProgressFilePath(jm.m_jobId))) == null)
                {
                    return null;
                }
            }

            if(ht["StartTime"]!=null && ht["EndTime"]!=null)
            {
                // DateTime.Parse uses the current culture, as does ToString in
                // GenerateJobTimeMessage. Machines with different cultures may fail to parse each
                // other's times.
                jm.m_startTime = DateTime.Parse(StringVal(ht["StartTime"]));
                jm.m_endTime = DateTime.Parse(StringVal(ht["EndTime"]));
            }
            return jm;
        }


        /// <summary>
        /// Generates XML message for a job id based on message type.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="jobId"></param>
        public static void GenerateJobIdMessage(JobMessageType type, String jobId)
        {
            Hashtable values = new Hashtable();
            GenerateMessage(type, jobId, values);
        }

        /// <summary>
        /// Generates XML message for a worker based on the message type.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="worker"></param>
        public static void GenerateWorkerMessage(JobMessageType type, Worker worker)
        {
            Hashtable values = new Hashtable();

            values.Add("ComputerName", new string[] {worker.ComputerName});
            values.Add("PID",new string[] {worker.Pid.ToString()});

            GenerateMessage(type, worker.JobId, values);
        }

        /// <summary>
        /// Generates XML message when the start & end time changes.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="jobId"></param>
        public static void GenerateJobTimeMessage(JobMessageType type, String jobId, DateTime start, DateTime end)
        {
            Hashtable values = new Hashtable();

            values.Add("StartTime", new string[] {start.ToString()});
            values.Add("EndTime", new string[] {end.ToString()});

            GenerateMessage(type, jobId, values);
        }

        /// <summary>
        /// Generates the XML msg and writes it into a msg folder.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="jobId"></param>
        /// <param name="values"></param>
        private static void GenerateMessage(JobMessageType type, String jobId, Hashtable values)
        {
            JobMessage.EnsureDirectoryExists();

            // Type and JobId are added last. A caller table that already holds either key makes
            // Add throw before any file is written.
            values.Add("Type",new string[] {type.ToString()});
            values.Add("JobId", new string[] {jobId});

            // A new GUID per file means writers never collide on names. Order comes only from
            // creation time.
            String filePath = Path.Combine(FileUtility.MessagesDirectory, Guid.NewGuid().ToString() + ".xml");

            Stream lockStream = null;
            try
            {
                lockStream = FileUtility.LockFile(filePath);
                // The file is written while locked, so readers taking the same lock see either no
                // content or the whole content.
                FileUtility.WriteTableToXmlFile(filePath, values,true);
            }
            catch (Exception ex)
            {
                Log.Ref.Error(DPLog.Namespaces.Core, "Failed to generate message: " + ex.ToString());
            }
            finally
            {
                FileUtility.UnlockFile(filePath, lockStream);
            }
        }

        /// <summary>
        /// Remove message reference from directory.
        /// </summary>
        /// <param name="filePath"></param>
        public static void RemoveMessage(String filePath)
		{
            if(!File.Exists(filePath))
            {
                return;
            }
            try
            {
                File.Delete(filePath);
                // The breadcrumb folder is removed only if deleting the file succeeded. Any
                // failure is ignored so cleanup never stops a scan.
                Directory.Delete(FileUtility.GetBreadCrumbFolderName(filePath), true);
            }
            catch {}
		}
        #endregion
    }
}
