/*
 * Native-callable bridge functions let unmanaged code read and update the distributed processing
 * application's current job and worker through InteropInstance.m_app, and reach other jobs by id
 * string. Incoming sbyte* strings are converted with new string(sbyte*). Most members do nothing
 * when m_app or the current job or worker is null. GetAnsiHandle creates an unmanaged ANSI copy of
 * a string held through a GCHandle inside a ScopedString on first use, and GetRootedString
 * resolves that handle.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;
using Bentley.DistributedProcessing;

internal class InteropFunctions
{
	/// <summary>
	/// Converts the managed string behind t into an unmanaged ANSI buffer on first use and caches
	/// the pointer in the int at offset 12, so repeated calls return the same buffer; returns zero
	/// when the byte at offset 4 is nonzero.
	/// </summary>
	internal static unsafe IntPtr GetAnsiHandle(Bentley.Interop.ScopedString* t)
	{
		if (*((byte*)t + 4) != 0)
		{
			return (IntPtr)0;
		}
		// Zero at offset 12 means no buffer exists yet; the int at offset 8 holds the GCHandle
		// value that GetRootedString resolves.
		if (0 == *(int*)((byte*)t + 12))
		{
			IntPtr ansiHandle = Marshal.StringToHGlobalAnsi(InteropFunctions.GetRootedString((byte*)t + 8));
			*(int*)((byte*)t + 12) = (int)ansiHandle;
		}
		return (IntPtr)(*(int*)((byte*)t + 12));
	}

	/// <summary>
	/// Uses the same offset 4 check as GetAnsiHandle, but returns null instead of a zero pointer.
	/// </summary>
	internal static unsafe sbyte* GetAnsiString(Bentley.Interop.ScopedString* t)
	{
		if (*((byte*)t + 4) != 0)
		{
			return null;
		}
		IntPtr ansiHandle = InteropFunctions.GetAnsiHandle(t);
		return (sbyte*)ansiHandle.ToPointer();
	}

	internal static void SetWorkerStatus(int workerStatus)
	{
		if (null != InteropInstance.m_app && null != InteropInstance.m_app.CurrentWorker)
		{
			Worker currentWorker = InteropInstance.m_app.CurrentWorker;
			currentWorker.Status = (WorkerStatus)workerStatus;
		}
	}

	internal static unsafe void SetWorkerStatusMessage(sbyte* statusMessage)
	{
		if (null != InteropInstance.m_app && null != InteropInstance.m_app.CurrentWorker)
		{
			Worker currentWorker = InteropInstance.m_app.CurrentWorker;
			currentWorker.StatusMessage = new string(statusMessage);
		}
	}

	/// <summary>
	/// Returns 4 when there is no application or current job, otherwise the job's status as its
	/// enum integer.
	/// </summary>
	internal static int GetJobStatus()
	{
		if (null != InteropInstance.m_app && null != InteropInstance.m_app.CurrentJob)
		{
			Job currentJob = InteropInstance.m_app.CurrentJob;
			return (int)currentJob.Status;
		}
		return 4;
	}

	internal static void SetJobStatus(int jobStatus)
	{
		if (null != InteropInstance.m_app && null != InteropInstance.m_app.CurrentJob)
		{
			Job currentJob = InteropInstance.m_app.CurrentJob;
			currentJob.Status = (JobStatus)jobStatus;
		}
	}

	internal static void SetJobLimit(int newLimit)
	{
		if (null != InteropInstance.m_app && null != InteropInstance.m_app.CurrentJob)
		{
			Job currentJob = InteropInstance.m_app.CurrentJob;
			currentJob.Limit = newLimit;
		}
	}

	/// <summary>
	/// Appends value only to a string array already stored under key; a key with no array leaves
	/// the data unchanged. The array is rebuilt through ArrayList because arrays have a fixed size.
	/// </summary>
	internal static unsafe void AddJobData(sbyte* key, sbyte* value)
	{
		if (null != InteropInstance.m_app && null != InteropInstance.m_app.CurrentJob)
		{
			JobData jobData = InteropInstance.m_app.CurrentJob.Data;
			if (null != jobData)
			{
				string dataKey = new string(key);
				string[] array = jobData[dataKey];
				if (null != array)
				{
					ArrayList arrayList = new ArrayList(array);
					arrayList.Add(new string(value));
					jobData[dataKey] = (string[])arrayList.ToArray(typeof(string));
					// Data is assigned back so the job receives the modified collection.
					InteropInstance.m_app.CurrentJob.Data = jobData;
				}
			}
		}
	}

	internal static void SetJobEndTime()
	{
		if (null != InteropInstance.m_app && null != InteropInstance.m_app.CurrentJob)
		{
			DateTime now = DateTime.Now;
			InteropInstance.m_app.CurrentJob.EndTime = now;
		}
	}

	/// <summary>
	/// Unlike the single-argument overload, this updates any job found by id rather than only the
	/// current one; an unknown id is ignored.
	/// </summary>
	internal static unsafe void SetJobStatus(sbyte* jobId, int jobStatus)
	{
		string jobIdString = new string(jobId);
		Job job = Job.GetJob(jobIdString);
		if (null != job)
		{
			job.Status = (JobStatus)jobStatus;
		}
	}

	internal static unsafe void UpdateJobProgress(int percentComplete, sbyte* msg)
	{
		if (null != InteropInstance.m_app && null != InteropInstance.m_app.CurrentJob)
		{
			JobProgress jobProgress = new JobProgress(percentComplete, new string(msg));
			InteropInstance.m_app.CurrentJob.UpdateProgress(jobProgress);
		}
	}

	/// <summary>
	/// Requires a current job as well as a worker, although only the worker records the message;
	/// severity is cast directly to LoggingSeverity.
	/// </summary>
	internal static unsafe void LogWorkerMessage(sbyte* message, int severity)
	{
		if (null != InteropInstance.m_app && null != InteropInstance.m_app.CurrentWorker && null != InteropInstance.m_app.CurrentJob)
		{
			DateTime now = DateTime.Now;
			LoggingSeverity loggingSeverity = (LoggingSeverity)severity;
			LogMessage logMessage = new LogMessage(loggingSeverity, new string(message), now);
			InteropInstance.m_app.CurrentWorker.LogMessage(logMessage);
		}
	}

	internal static unsafe void CancelJob(sbyte* jobId)
	{
		string jobIdString = new string(jobId);
		Job job = Job.GetJob(jobIdString);
		if (null != job)
		{
			job.Cancel();
		}
	}

	internal static unsafe void AddJobCustomInformation(sbyte* jobId, sbyte* name, sbyte* value)
	{
		Job job = Job.GetJob(new string(jobId));
		if (null != job)
		{
			job.AddCustomInformation(new string(name), new string(value));
		}
	}

	/// <summary>
	/// U1 marshals the bool as a single byte for native callers.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool SharedDirectoryExists()
	{
		return Directory.Exists(Settings.Instance.SharedDirectory);
	}

	internal static unsafe void SetJobId(sbyte* jobId)
	{
		if (null != InteropInstance.m_app)
		{
			string jobIdString = new string(jobId);
			InteropInstance.m_app.JobId = jobIdString;
		}
	}

	internal static unsafe void SetPreviewJobId(sbyte* jobId)
	{
		if (null != InteropInstance.m_app)
		{
			string jobIdString = new string(jobId);
			InteropInstance.m_app.SetPreviewJobId(jobIdString);
		}
	}

	internal static void RemoveJobOutputDirectory()
	{
		if (null != InteropInstance.m_app)
		{
			InteropInstance.m_app.RemoveJobOutputDirectory();
		}
	}

	/// <summary>
	/// Unlike the parameterless overload, this does not depend on m_app.
	/// </summary>
	internal static unsafe void RemoveJobOutputDirectory(sbyte* jobId)
	{
		string jobIdString = new string(jobId);
		MicroStationKeyinJob.RemoveOutputDirectory(jobIdString);
	}

	/// <summary>
	/// Counts the current job's workers whose status is Processed; returns 0 with no app or job, or
	/// when reading the workers throws DirectoryNotFoundException.
	/// </summary>
	internal static int GetProcessedWorkerCount()
	{
		if (null != InteropInstance.m_app)
		{
			Job currentJob = InteropInstance.m_app.CurrentJob;
			if (null != currentJob)
			{
				try
				{
					int processedCount = 0;
					int i = 0;
					int workerCount = currentJob.Workers.Length;
					while (i < workerCount)
					{
						if (WorkerStatus.Processed == currentJob.Workers[i].Status)
						{
							processedCount++;
						}
						i++;
					}
					return processedCount;
				}
				catch (DirectoryNotFoundException)
				{
					return 0;
				}
			}
		}
		return 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool ValidateSharedDirectory()
	{
		return Util.ValidateSharedDirectory();
	}

	/// <summary>
	/// t points to an int holding a GCHandle value; the handle's target is cast to string, so the
	/// handle must be allocated and must refer to a string.
	/// </summary>
	internal static unsafe string GetRootedString(void* t)
	{
		IntPtr value = new IntPtr(*(int*)t);
		GCHandle gchandle = (GCHandle)value;
		return (string)gchandle.Target;
	}
}
