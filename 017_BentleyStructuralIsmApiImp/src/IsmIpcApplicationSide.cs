/*
 * Starts, checks and stops a separate engine process, and forwards each API request to it over a
 * WCF channel. Each forwarding method first calls EnsureEngineUpAndResponsive, which pings the
 * current proxy; if there is no answer, it ends the old process, launches a new one, waits for a
 * ready signal, builds the proxy and sends the cached UI units again. The pipe name, event name,
 * version and caller details reach the engine as environment variables set on this process before
 * launch. All state sits in static fields: the process, the proxy, the cached units, the request
 * counter and the two timeouts, which the static constructor reads once. Each request takes a
 * fresh id and runs inside an IsmIpcServiceLogger scope keyed by it; calls that show engine UI
 * also open an IsmIpcServiceWindowManager scope over the engine process.
 */
using System;
using System.Configuration;
using System.ServiceModel;
using System.ServiceModel.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using System.Collections.Generic;
using System.Collections;
using System.IO;

using Bentley.Structural.Ism.Api_5_0;
using Bentley.Structural.Ism.IpcServiceContract;

namespace Bentley.Structural.Ism.ApiImp
{/// <summary>
 /// 
 /// </summary>
	internal static class IsmIpcApplicationSide
	{
		#region Private Member Variables
		/// <summary>
		/// 
		/// </summary>
		private static int s_lastServiceRequestId = 0;
		/// <summary>
		/// 
		/// </summary>
		private static int NextServiceRequestId
		{
			// Every read advances the counter, so the first id handed out is 1, then 2 and so on;
			// callers read it once into requestId so the logger scope and the request carry the
			// same id.
			get
			{
				s_lastServiceRequestId++;
				return s_lastServiceRequestId;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		private static int s_engineResponsiveTimeinSeconds = 15;

		/// <summary>
		/// 
		/// </summary>
		private static int s_engineStartupTimeInSeconds = 120;

		/// <summary>
      /// 
      /// </summary>
		private static Process s_engineProcess = null;
		/// <summary>
		/// 
		/// </summary>
		private static IsmUserUnits s_cachedUiUnits = IsmUserUnits.IsmUserUnits_Standard;
		/// <summary>
		/// 
		/// </summary>
		private static IIsmIpcServiceContract s_serviceProxy = null;
		/// <summary>
		/// 
		/// </summary>
		private static Random s_randomGenerator = new Random();
		#endregion

		#region Constructors
		/// <summary>
		/// 
		/// </summary>
		static IsmIpcApplicationSide()
		{
			// Runs once, before the class is first used, so the two timeouts keep their defaults
			// of 120 and 15 seconds unless these variables hold a valid override.
			const string engineStartupTimeoutEnvironmentVariable = "ISM_IPC_ENGINE_STARTUP_TIMEOUT";
			const string engineResponsiveTimeoutEnvironmentVariable = "ISM_IPC_ENGINE_RESPONSIVE_TIMEOUT";

			// Passed by ref, so the field keeps its default when the variable is absent or
			// invalid.
			ReadEnvironmentVariableTimeInSeconds(engineStartupTimeoutEnvironmentVariable, ref s_engineStartupTimeInSeconds);
			ReadEnvironmentVariableTimeInSeconds(engineResponsiveTimeoutEnvironmentVariable, ref s_engineResponsiveTimeinSeconds);

			//Microstation specific environment variables... that cause the Engine to pop "open from file dialog"
			//when the Engine is called to Open a file.
			//We need to stop Microstation from setting these so the Engine behaves properly.
			Environment.SetEnvironmentVariable("MS_SEEDFILES", null);
			// Passing null removes the variable from this process's environment; the engine is
			// later started with UseShellExecute false and inherits this environment, so the
			// removal keeps these values from reaching it.
			Environment.SetEnvironmentVariable("_USTN_WORKSPACEROOT", null);
			Environment.SetEnvironmentVariable("_USTN_SYSTEMROOT", null);
		}

		/// <summary>
		/// 
		/// </summary>
        private static void ReadEnvironmentVariableTimeInSeconds(string variableName, ref int value)
		{
			// GetEnvironmentVariable returns null when the variable is unset; that case leaves the
			// value untouched and logs nothing.
			string variableValue = Environment.GetEnvironmentVariable(variableName);
			if (variableValue != null)
			{
				int parsedValue;

				// Non-numeric, overflowing, zero and negative values all fail this test; for
				// example "0" or "abc" is logged as ignored and the default stays.
				if (Int32.TryParse(variableValue, out parsedValue) && parsedValue > 0)
				{
					value = parsedValue;
					IsmLogger.info(string.Format("Using custom {0} value of {1} seconds", variableName, parsedValue.ToString()));
				}
				else
				{
					IsmLogger.error(string.Format("Ignoring invalid custom {0} value of \"{1}\"", variableName, variableValue));
				}
			}
		}

		/// <summary>
		/// 
		/// </summary>
		private static void EnsureProcessDies(object state)
		{
         // Runs on a thread-pool thread queued by EndEngineProcess; the Process comes in as state,
         // so this still works after s_engineProcess has been cleared.
         Process processToKill = (Process)state;

			if (processToKill == null)
				return;

         // Gives the engine up to 5000 ms to exit on its own after the Exit request; the wait ends
         // early if it exits sooner.
         processToKill.WaitForExit(1000 * 5	/* 5 seconds */);
         if (!processToKill.HasExited)
         {
            IsmLogger.warning("Engine did not shut down in 5 seconds. Killing Engine process.");
				processToKill.Kill();
         }
      }

		/// <summary>
		/// 
		/// </summary>
		private static bool IsEngineResponsive()
		{
			// Responsive means three things: a live process, an existing proxy, and a ping
			// answered within the short responsive timeout.
			if (s_engineProcess == null || s_engineProcess.HasExited)
				return false;

			if (s_serviceProxy == null)
				return false;

			// Channels made by ChannelFactory.CreateChannel implement IContextChannel, so the cast
			// exposes the per-call OperationTimeout.
			var currentProxyAsContextChannel = (IContextChannel)s_serviceProxy;
			// Saved so that the proxy's timeout after the ping is the same as before it.
			TimeSpan curOperationTimeout = currentProxyAsContextChannel.OperationTimeout;
			try
			{
				// The default OperationTimeout for a IContextChannel is 1 minute. Thus, we need to use a timeoutToUse shorter than that.
				currentProxyAsContextChannel.OperationTimeout = TimeSpan.FromSeconds(s_engineResponsiveTimeinSeconds);

				// Any failure of the ping, such as a timeout, a faulted channel or a closed pipe,
				// lands in the catch and yields false; with the default of 15, the ping waits at
				// most 15 seconds.
				s_serviceProxy.StillAliveAndKicking(NextServiceRequestId);
				//Reset it to the original value just in case we don't hit the finally block below.
				currentProxyAsContextChannel.OperationTimeout = curOperationTimeout;
				return true;
			}
			catch (Exception anyException)
			{
				IsmLogger.error("Engine process exists, but is not responsive.");
				Trace.WriteLine("StillAliveAndKicking triggered exception:");
				Trace.WriteLine(anyException.ToString());
			}
			finally
			{
				// Restores the saved timeout on both the success and the failure path.
				currentProxyAsContextChannel.OperationTimeout = curOperationTimeout;
			}
			return false;
		}

		/// <summary>
		/// 
		/// </summary>
		private static void EndEngineProcess()
		{
			// The finally block clears both fields whatever happens here, so the next
			// EnsureEngineUpAndResponsive starts from an empty state.
			try
			{
				if (s_engineProcess == null)
					return;

				// Exit is sent only while the process is alive and a proxy exists; an exception
				// from it is only logged, so shutdown goes on.
				if (!s_engineProcess.HasExited && s_serviceProxy != null)
				{
					// Make sure that Engine shuts down properly...
					try
					{
						IsmLogger.info("Asking Engine process to exit.");
						s_serviceProxy.Exit(NextServiceRequestId);
					}
					catch (Exception anyException)
					{
						IsmLogger.warning("Sending Exit message to Engine generates exception (" + anyException.ToString() + ")");
					}
				}

				// HasExited is checked again because Exit may already have ended the process; if
				// it has not, the forced kill moves to a background thread so the caller does not
				// block for up to 5 seconds.
				if (!s_engineProcess.HasExited)
				{
					IsmLogger.info("Queing to force Engine shutdown in background thread (if necessary).");
					ThreadPool.QueueUserWorkItem(EnsureProcessDies, s_engineProcess);
				}
			}
			finally
			{
				//  Even if we fail to end the process, pretend we did...
				s_engineProcess = null;
				s_serviceProxy = null;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		private static void FindAndStartEngine()
		{
			// The engine location comes only from this variable; when it is unset, the error goes
			// to IsmExceptionHelper.Throw.
			string engineToRun = Environment.GetEnvironmentVariable("ISM_ENGINE_PATH");

			if (engineToRun == null)
				IsmExceptionHelper.Throw(new Exception("\"ISM_ENGINE_PATH\" environment variable needs to be set in ISM configuration file"));

			// Mono takes the program's folder (its application base) from the path as written, so it
			// needs this system's separators.
			engineToRun = engineToRun.Replace('\\', Path.DirectorySeparatorChar);

			// Optional; when unset or empty, no -WC argument is added.
			string engineMsConfig = Environment.GetEnvironmentVariable("ISM_MSCONFIG_PATH");

			s_engineProcess = new Process();
			s_engineProcess.StartInfo.FileName = engineToRun;
			// The arguments start with a leading space, and each later piece is appended with its
			// own leading space.
			s_engineProcess.StartInfo.Arguments = " -WAismexchangemdl -icalledfromism";

			if (!string.IsNullOrEmpty(engineMsConfig))
			{
				// The value is wrapped in double quotes so a path with spaces stays one argument.
				s_engineProcess.StartInfo.Arguments += " -WC\"" + engineMsConfig + "\"";
			}

			// Only whether the variable is set is checked, not what it holds.
			string debugArg = Environment.GetEnvironmentVariable("_ISM_ENGINE_DEBUG_CONFIG");
			if (debugArg != null)
			{
				//Engine is a Microstation application...
				s_engineProcess.StartInfo.Arguments += " -debug";
			}

			string debuggerExeName = Environment.GetEnvironmentVariable("_ISM_ENGINE_DEBUGGER");

			// With a debugger set, the debugger becomes the executable, and the engine path plus
			// the arguments built so far become the debugger's argument text.
			if (debuggerExeName != null)
			{
				s_engineProcess.StartInfo.FileName = debuggerExeName;

				string engineCommand = engineToRun + " " + s_engineProcess.StartInfo.Arguments;

				string debuggerExeArgumentFormat =
					Environment.GetEnvironmentVariable("_ISM_ENGINE_DEBUGGER_ARGFORMAT");

				if (debuggerExeArgumentFormat != null)
				{
					// The whole engine command fills the {0} placeholder; a format without {0}
					// drops the command, and one that refers to {1} or higher makes string.Format
					// throw a FormatException.
					s_engineProcess.StartInfo.Arguments = string.Format(debuggerExeArgumentFormat, engineCommand);
				}
				else
				{
					s_engineProcess.StartInfo.Arguments = engineCommand;
				}
			}

			string machinePathEnvironmentVariable = Environment.GetEnvironmentVariable("PATH",
																											  EnvironmentVariableTarget.Machine);

			string userPathEnvironmentVariable = Environment.GetEnvironmentVariable("PATH",
																										 EnvironmentVariableTarget.
																											 User);

			// The child's PATH is the machine PATH and the user PATH joined by ';', replacing the
			// PATH this process holds; for example "A" and "B" give "A;B", and an unset scope adds
			// nothing but the separator.
			s_engineProcess.StartInfo.EnvironmentVariables["PATH"] = machinePathEnvironmentVariable + ";" + userPathEnvironmentVariable;
			// The working directory is the engine's folder, even when a debugger is the
			// executable.
			s_engineProcess.StartInfo.WorkingDirectory = Path.GetDirectoryName(engineToRun);
			// UseShellExecute must be false for StartInfo.EnvironmentVariables, and the inherited
			// ISM_* values, to apply.
			s_engineProcess.StartInfo.UseShellExecute = false;
			IsmLogger.info("Starting Engine process.");
			s_engineProcess.Start();
		}

		/// <summary>
		/// 
		/// </summary>
		private static void StartEngineProcess()
		{
			//Randomize the PipeName suffix and the Event name to avoid
			//collisions with another instance of the Api on our machine
			Process currentProcess = Process.GetCurrentProcess();
			int currentProcessId = currentProcess.Id;
			// The name is "ISM_PIPE", then this process id, then a non-negative random number,
			// with no separator; for example, id 4312 and random 98765 give "ISM_PIPE431298765".
			// The invariant culture keeps the digits plain.
			string pipeName = "ISM_PIPE" + currentProcessId.ToString(CultureInfo.InvariantCulture) + s_randomGenerator.Next().ToString(CultureInfo.InvariantCulture);

			// Set on this process before FindAndStartEngine, so the child started there inherits
			// it.
			Environment.SetEnvironmentVariable("ISM_IPC_PIPE_NAME", pipeName);

			const string ipcVersion = "2.0";

			// Exported, like the pipe name, into the environment the engine inherits.
			Environment.SetEnvironmentVariable("ISM_IPC_VERSION", ipcVersion);

			string apiVersionString = IsmApiImplementation.ApiVersion.ToString(CultureInfo.InvariantCulture);

			Environment.SetEnvironmentVariable("ISM_API_VERSION", apiVersionString);

			//Variables used by the Engine in Branding
			Environment.SetEnvironmentVariable("ISM_APPLICATION_PID", currentProcessId.ToString(CultureInfo.InvariantCulture));
			Environment.SetEnvironmentVariable("ISM_APPLICATION_NAME", IsmApiImplementation.ApplicationName);

			// The event name gets its own random suffix, separate from the one in the pipe name.
			string eventName = "ISM_EVENT" + s_randomGenerator.Next().ToString(CultureInfo.InvariantCulture);
			Environment.SetEnvironmentVariable("ISM_IPC_SERVER_EVENT_NAME", eventName);

			bool serverEventCreated;

			// Manual-reset and initially unsignalled; serverEventCreated is false when a named
			// event with this name already exists on the system.
			var serverWaitEvent = new EventWaitHandle(false, EventResetMode.ManualReset, eventName
																, out serverEventCreated);

			//The "event already exists" logic is for an unlikely scenario... we don't worry about
			//a situation where the new Engine Process gets killed before the next instance of the Api wants to start a session...
			if (!serverEventCreated)
			{
				IsmLogger.error("IsmIpcApplicationSide.StartEngineProcess - EventWaitHandle already exists?!? (retrying...)");
				// The retry draws new random names and sets the environment variables again before
				// any engine is started.
				StartEngineProcess();
				return;
			}

			// The event must exist before the engine starts, so a signal from an engine that
			// starts quickly is not lost.
			FindAndStartEngine();

			// The startup timeout is in seconds, so 120 means a wait of 120000 ms for the engine's
			// ready signal.
			// Mono shares no named events between processes and has no named-pipe client: there the
			// engine is reached over the net.tcp endpoint of its own configuration, and it is ready
			// once it answers.
			bool onMono = Type.GetType("Mono.Runtime") != null;
			// On Windows this blocks until the engine sets the named event or the startup time
			// runs out, counted in milliseconds; on Mono the TCP ping loop decides.
			bool eventReceived = onMono ? WaitForEngineOverTcp() : serverWaitEvent.WaitOne(s_engineStartupTimeInSeconds * 1000, false);
			// Closed before the result is checked, so this side's handle is released on both the
			// success and the timeout path.
			serverWaitEvent.Close();

			if (!eventReceived)
			{
				string throwMessage = string.Format("Could not start Structural Synchronizer Process in {0} seconds.", s_engineStartupTimeInSeconds.ToString());
				string logMessage = throwMessage + " Server wait event was not signalled before timeout.";

				// Each failed start doubles the next attempt's timeout, with a floor of 30: 120
				// becomes 240, and a custom 10 becomes max(30, 20) = 30. The message above still
				// reports the old value.
				s_engineStartupTimeInSeconds = Math.Max(30, s_engineStartupTimeInSeconds * 2);

				IsmLogger.error(logMessage);
				IsmExceptionHelper.Throw(throwMessage);
			}
			// On Mono, WaitForEngineOverTcp has already stored an answering TCP proxy, so no pipe
			// channel is built.
			if (onMono)
				return;

			// No transport security; opening and closing are each limited to one minute, while
			// send and receive timeouts are unbounded on the binding.
			var namedPipeBinding = new NetNamedPipeBinding(NetNamedPipeSecurityMode.None);
			namedPipeBinding.CloseTimeout = TimeSpan.FromMinutes(1);
			namedPipeBinding.OpenTimeout = TimeSpan.FromMinutes(1);
			namedPipeBinding.ReceiveTimeout = TimeSpan.MaxValue;
			namedPipeBinding.SendTimeout = TimeSpan.MaxValue;

			string contractIpcService = "net.pipe://localhost/" + pipeName + "/IIsmIpcServiceContract";
			var endpoint = new EndpointAddress(contractIpcService);

			var pipeFactory = new ChannelFactory<IIsmIpcServiceContract>(namedPipeBinding, endpoint);
			// CreateChannel does not contact the engine; the channel opens on its first call,
			// which is the ping in EnsureEngineUpAndResponsive.
			s_serviceProxy = pipeFactory.CreateChannel();
		}

		/// <summary>
		/// Pings the started engine over the net.tcp endpoint of the engine's configuration until it
		/// answers, it exits or the startup time has passed; an answering channel becomes the service proxy.
		/// </summary>
		private static bool WaitForEngineOverTcp()
		{
			// OpenExeConfiguration with a path reads that executable's own .config file;
			// ISM_ENGINE_PATH is read again with the same separator change as in
			// FindAndStartEngine.
			var engineConfiguration = ServiceModelSectionGroup.GetSectionGroup(
				ConfigurationManager.OpenExeConfiguration(Environment.GetEnvironmentVariable("ISM_ENGINE_PATH").Replace('\\', Path.DirectorySeparatorChar)));
			// Uses the first endpoint of the first service in that file, and copies the binding
			// settings by the endpoint's binding configuration name.
			ServiceEndpointElement tcpEndpoint = engineConfiguration.Services.Services[0].Endpoints[0];
			var tcpBinding = new NetTcpBinding();
			engineConfiguration.Bindings.NetTcpBinding.Bindings[tcpEndpoint.BindingConfiguration].ApplyConfiguration(tcpBinding);
			var tcpFactory = new ChannelFactory<IIsmIpcServiceContract>(tcpBinding, new EndpointAddress(tcpEndpoint.Address));
			// The deadline uses the same startup seconds as the Windows event wait; the loop also
			// stops as soon as the engine process exits.
			DateTime giveUpAt = DateTime.Now.AddSeconds(s_engineStartupTimeInSeconds);
			while (DateTime.Now < giveUpAt && !s_engineProcess.HasExited)
			{
				try
				{
					// Each try builds a new channel and pings it, with pauses of 500 ms, so one
					// failed attempt is not reused.
					s_serviceProxy = tcpFactory.CreateChannel();
					s_serviceProxy.StillAliveAndKicking(NextServiceRequestId);
					// On success the answering channel stays in s_serviceProxy for all later
					// requests.
					return true;
				}
				catch (Exception)
				{
					// not listening yet: Mono's channel fails with a socket error when it is created
					Thread.Sleep(500);
				}
			}
			// False makes StartEngineProcess raise its startup-timeout error.
			return false;
		}

		/// <summary>
		/// 
		/// </summary>
		private static void EnsureEngineUpAndResponsive()
		{
			// Fast path: a running engine that answers the ping is reused without restart.
			if (IsEngineResponsive())
				return;

			// Clears any stale process and proxy and queues a kill of a hung engine before a new
			// one is launched.
			EndEngineProcess();

			StartEngineProcess();

			// Confirms that the new proxy answers within the responsive timeout; on Windows this
			// is the first call over the new pipe channel.
			if (IsEngineResponsive())
			{
				// A freshly started engine gets the last units stored by SetUiUnits, or the
				// standard units if none were set.
				s_serviceProxy.SetUiUnits(NextServiceRequestId, s_cachedUiUnits);
				return;
			}

			//Shut down non-responsive Engine process
			EndEngineProcess();
			IsmLogger.error("Could not start responsive Engine.");
			IsmExceptionHelper.ThrowInternalError("Could not start responsive Engine.");
		}
		#endregion

		#region Public methods
		/// <summary>
		/// 
		/// </summary>
		public static void StartUpEngine()
		{
			// Starts an engine ahead of any request, or only pings when a responsive one is
			// already running.
			EnsureEngineUpAndResponsive();
		}

		/// <summary>
		/// 
		/// </summary>
		public static void ShutDownEngine()
		{
			// Returns at once when no engine process is recorded; otherwise asks it to exit and
			// clears the process and proxy.
			EndEngineProcess();
		}

		/// <summary>
		/// 
		/// </summary>
		public static void SetUiUnits(IsmUserUnits userUnits)
		{
			// Cached before EnsureEngineUpAndResponsive, so a restart there already sends the new
			// units; in that case they are then sent a second time below.
			s_cachedUiUnits = userUnits;

			EnsureEngineUpAndResponsive();

			// The id is read once so the logger scope and the request share it.
			int requestId = NextServiceRequestId;
			using (new IsmIpcServiceLogger(requestId))
				s_serviceProxy.SetUiUnits(requestId, userUnits);
		}

		/// <summary>
		/// 
		/// </summary>
		public static string GetDesignHistory(string ismRepositoryPath, out int[] majorRevisions, out int[] minorRevisions,
														  out string[] authors, out string[] descriptions)
		{
			EnsureEngineUpAndResponsive();

			// The out arrays are filled by the proxy call; the logger scope is disposed after the
			// return value is produced.
			int requestId = NextServiceRequestId;
			using (new IsmIpcServiceLogger(requestId))
				return s_serviceProxy.GetDesignHistory(requestId, ismRepositoryPath, out majorRevisions,
																		out minorRevisions, out authors, out descriptions);
      }

		/// <summary>
		/// Forwards the revision range and description unchanged; the returned string comes
		/// straight from the engine.
		/// </summary>
		public static string MergeDesignHistoryRevisions(string ismRepositoryPath, int startMajorVersion,
                                                       int startMinorVersion, int endMajorVersion, int endMinorVersion, string description)
		{
			EnsureEngineUpAndResponsive();

			int requestId = NextServiceRequestId;
			using (new IsmIpcServiceLogger(requestId))
				return s_serviceProxy.MergeDesignHistoryRevisions(requestId, ismRepositoryPath, startMajorVersion,
                                                       startMinorVersion, endMajorVersion, endMinorVersion, description);
      }

		/// <summary>
		/// Forwards one revision's major and minor number with a description, after the usual
		/// engine check.
		/// </summary>
		public static string RecoverDesignHistoryRevision(string ismRepositoryPath, int majorVersion, int minorVersion, string description)
		{
			EnsureEngineUpAndResponsive();

			int requestId = NextServiceRequestId;
			using (new IsmIpcServiceLogger(requestId))
				return s_serviceProxy.RecoverDesignHistoryRevision(requestId, ismRepositoryPath, majorVersion,
                                                         minorVersion, description);
		}

		/// <summary>
		/// Forwards the target revision; the engine decides which later revisions the call affects.
		/// </summary>
		public static string UndoDesignHistoryRevisionsBackTo(string ismRepositoryPath, int majorVersion, int minorVersion)
		{
			EnsureEngineUpAndResponsive();

			int requestId = NextServiceRequestId;
			using (new IsmIpcServiceLogger(requestId))
				return s_serviceProxy.UndoDesignHistoryRevisionsBackTo(requestId, ismRepositoryPath, majorVersion,
                                                         minorVersion);
		}
		/// <summary>
		/// The data dictionary goes to the proxy as given, alongside the application and data
		/// identifiers.
		/// </summary>
		public static string SetCustomData(string repositoryPath,
											  Guid applicationId,
											  string applicationName,
											  string dataId,
											  string dataName,
								   Dictionary<string, string> data)
		{
			EnsureEngineUpAndResponsive();

			int requestId = NextServiceRequestId;
			using (new IsmIpcServiceLogger(requestId))
				return s_serviceProxy.SetCustomData(requestId, repositoryPath, applicationId, applicationName, dataId, dataName, data);
		}

		/// <summary>
		/// Looks up by repository, application id and data id; application name, data name and the
		/// dictionary come back as out values from the engine.
		/// </summary>
		public static string GetCustomData(string repositoryPath,
											  Guid applicationId,
											  out string applicationName,
											  string dataId,
											  out string dataName,
											  out Dictionary<string, string> data)
		{
			EnsureEngineUpAndResponsive();

			int requestId = NextServiceRequestId;
			using (new IsmIpcServiceLogger(requestId))
				return s_serviceProxy.GetCustomData(requestId, repositoryPath, applicationId, out applicationName, dataId, out dataName, out data);
		}

		/// <summary>
		/// Fills four parallel arrays of identifiers and names from the engine's reply.
		/// </summary>
		public static string GetCustomDataIds(string repositoryPath,
                              out Guid[] applicationId,
                              out string[] applicationName,
				              out string[] dataId,
							  out string[] dataName)
		{
			EnsureEngineUpAndResponsive();

			int requestId = NextServiceRequestId;
			using (new IsmIpcServiceLogger(requestId))
				return s_serviceProxy.GetCustomDataIds(requestId, repositoryPath, out applicationId, out applicationName, out dataId, out dataName);
		}
		#region Repository methods
		/// <summary>
		/// 
		/// </summary>
		public static string CreateRepositoryWithoutUi(string dgnRepositoryPath, string sourceTxrPath, string historyLogMessage)
		{
			// Runs without engine UI, so only the logger scope wraps the call.
			EnsureEngineUpAndResponsive();

			int requestId = NextServiceRequestId;
			using (new IsmIpcServiceLogger(requestId))
				return s_serviceProxy.CreateRepositoryWithoutUi(requestId, dgnRepositoryPath, sourceTxrPath, historyLogMessage);
		}

		/// <summary>
		/// 
		/// </summary>
		public static string CreateRepositoryWithUi(string dgnRepositoryPath, string sourceTxrPath, string applicationModelId, out bool operationCompleted)
		{
			EnsureEngineUpAndResponsive();

			int requestId = NextServiceRequestId;
			// The window manager scope sits inside the logger scope, so it is disposed first when
			// the call returns or throws, and the logger second.
			using (new IsmIpcServiceLogger(requestId))
			using (new IsmIpcServiceWindowManager(s_engineProcess))
				return s_serviceProxy.CreateRepositoryWithUi(requestId, dgnRepositoryPath, sourceTxrPath, applicationModelId, out operationCompleted);
		}

		/// <summary>
		/// 
		/// </summary>
		public static string ReadFilteredRepositoryWithoutUi(string dgnRepositoryPath, int majorVersion, int minorVersion,
															  string filterDllPath,
															  string filterClassName,
															  string filterInitializer,
															  out string targetFilteredTxrPath)
		{
			// Version numbers and filter settings pass through unchanged; the path of the filtered
			// output comes back as an out value.
			EnsureEngineUpAndResponsive();

			int requestId = NextServiceRequestId;
			using (new IsmIpcServiceLogger(requestId))
				return s_serviceProxy.ReadFilteredRepositoryWithoutUi(requestId, dgnRepositoryPath, majorVersion,
                                                        minorVersion, filterDllPath, filterClassName, filterInitializer, out targetFilteredTxrPath);
		}

		/// <summary>
		/// 
		/// </summary>
		public static string ReadFilteredRepositoryWithUi(string dgnRepositoryPath, int majorVersion, int minorVersion,
															  string filterDllPath,
															  string filterClassName,
															  string filterInitializer,
															  string applicationModelId,
															  out string targetFilteredTxrPath)
		{
			// Same request as the variant without UI, plus an application model id and a window
			// manager scope over the engine process.
			EnsureEngineUpAndResponsive();

			int requestId = NextServiceRequestId;
			using (new IsmIpcServiceLogger(requestId))
			using (new IsmIpcServiceWindowManager(s_engineProcess))
				return s_serviceProxy.ReadFilteredRepositoryWithUi(requestId, dgnRepositoryPath, majorVersion,
																	  minorVersion, filterDllPath, filterClassName,
															  filterInitializer,
															  applicationModelId,
															  out targetFilteredTxrPath);
		}

		/// <summary>
		/// Note: is in fact a combination of Update (from App) and Add TXRs.
		/// </summary>
		public static string UpdateRepositoryWithUi(string dgnRepositoryPath, string filterDllPath,
																  string filterClassName,
																  string filterInitializer,
																  string appTxrPath,
																  string applicationModelId,
																  out bool operationCompleted)
		{
			// The operationCompleted flag is set by the engine's reply, not here.
			EnsureEngineUpAndResponsive();

			int requestId = NextServiceRequestId;
			using (new IsmIpcServiceLogger(requestId))
			using (new IsmIpcServiceWindowManager(s_engineProcess))
				return s_serviceProxy.UpdateRepositoryWithUi(requestId, dgnRepositoryPath, filterDllPath,
																	  filterClassName, filterInitializer, appTxrPath,
																	  applicationModelId, out operationCompleted);
		}

		/// <summary>
		/// Note: is in fact a combination of Update (from App) and Add TXRs.
		/// </summary>
		public static string UpdateRepositoryWithoutUi(string dgnRepositoryPath, string filterDllPath,
																	  string filterClassName,
																	  string filterInitializer,
																	  string appTxrPath, bool majorChange, string historyLogMessage)
		{
			// Takes majorChange and a history message instead of an application model id.
			EnsureEngineUpAndResponsive();

			int requestId = NextServiceRequestId;
			using (new IsmIpcServiceLogger(requestId))
				return s_serviceProxy.UpdateRepositoryWithoutUi(requestId, dgnRepositoryPath, filterDllPath,
																		  filterClassName, filterInitializer, appTxrPath,
                                                          majorChange, historyLogMessage);
		}
		/// <summary>
		/// Unlike UpdateRepositoryWithoutUi, it takes no filter arguments; only the repository, the
		/// input path, majorChange and the message go to the engine.
		/// </summary>
		public static string LiteralUpdateRepository(string dgnRepositoryPath,
											 string appTxrPath, bool majorChange, string historyLogMessage)
		{
			EnsureEngineUpAndResponsive();

			int requestId = NextServiceRequestId;
			using (new IsmIpcServiceLogger(requestId))
				return s_serviceProxy.LiteralUpdateRepository(requestId, dgnRepositoryPath, appTxrPath, majorChange, historyLogMessage);
		}
		/// <summary>
		/// 
		/// </summary>
		public static string UpdateApplicationWithUi(string dgnRepositoryPath, string filterDllPath,
																	   string filterClassName, string filterInitializer,
																	   string appTxrPath,
																	   string applicationModelId,
																	   out string updatedAppTxrPath,
																	   out string addedObjectsTxrPath,
																	   out string deletedObjectsTxrPath,
																	   out string modifiedObjectsTxrPath)
		{
			// Four output paths come back as out values, all filled by the single proxy call.
			EnsureEngineUpAndResponsive();

			int requestId = NextServiceRequestId;
			using (new IsmIpcServiceLogger(requestId))
			using (new IsmIpcServiceWindowManager(s_engineProcess))
				return s_serviceProxy.UpdateApplicationWithUi(requestId, dgnRepositoryPath,
																		filterDllPath, filterClassName,
																		filterInitializer, appTxrPath,
																		applicationModelId, out updatedAppTxrPath,
																		out addedObjectsTxrPath,
																		out deletedObjectsTxrPath,
																		out modifiedObjectsTxrPath);
		}

		/// <summary>
		/// 
		/// </summary>
		public static string UpdateApplicationWithoutUi(string dgnRepositoryPath, string filterDllPath,
																	   string filterClassName, string filterInitializer,
																	   string appTxrPath,
																	   out string updatedAppTxrPath,
																	   out string addedObjectsTxrPath,
																	   out string deletedObjectsTxrPath,
																	   out string modifiedObjectsTxrPath)
		{
			// Same outputs as the variant with UI, without the model id or a window manager scope.
			EnsureEngineUpAndResponsive();

			int requestId = NextServiceRequestId;
			using (new IsmIpcServiceLogger(requestId))
				return s_serviceProxy.UpdateApplicationWithoutUi(requestId, dgnRepositoryPath, filterDllPath,
																		   filterClassName, filterInitializer,
																		   appTxrPath, out updatedAppTxrPath,
																		   out addedObjectsTxrPath, out deletedObjectsTxrPath,
																		   out modifiedObjectsTxrPath);
		}

		/// <summary>
		/// 
		/// </summary>
		public static string FsrToTxr(string fsrPath, string txrPath)
		{
			// Each conversion forwards its source and target paths in the order given.
			EnsureEngineUpAndResponsive();

			int requestId = NextServiceRequestId;
			using (new IsmIpcServiceLogger(requestId))
				return s_serviceProxy.FsrToTxr(requestId, fsrPath, txrPath);
		}

		/// <summary>
		/// 
		/// </summary>
		public static string TxrToFsr(string txrPath, string fsrPath)
		{
			EnsureEngineUpAndResponsive();

			int requestId = NextServiceRequestId;
			using (new IsmIpcServiceLogger(requestId))
				return s_serviceProxy.TxrToFsr(requestId, txrPath, fsrPath);
		}
		/// <summary>
		/// Same pattern as the other conversions: engine check, fresh id, logger scope, one proxy
		/// call.
		/// </summary>
		public static string DgnToTxr(string dgnPath, string txrPath)
		{
			EnsureEngineUpAndResponsive();

			int requestId = NextServiceRequestId;
			using (new IsmIpcServiceLogger(requestId))
				return s_serviceProxy.DgnToTxr(requestId, dgnPath, txrPath);
		}
		/// <summary>
		/// Passes the history log text along with both paths.
		/// </summary>
		public static string TxrToDgn(string txrPath, string dgnPath, string historyLog)
		{
			EnsureEngineUpAndResponsive();

			int requestId = NextServiceRequestId;
			using (new IsmIpcServiceLogger(requestId))
				return s_serviceProxy.TxrToDgn(requestId, txrPath, dgnPath, historyLog);
		}
		public static string DgnToFsr(string dgnPath, string fsrPath)
		{
			EnsureEngineUpAndResponsive();

			int requestId = NextServiceRequestId;
			using (new IsmIpcServiceLogger(requestId))
				return s_serviceProxy.DgnToFsr(requestId, dgnPath, fsrPath);
		}
		public static string FsrToDgn(string fsrPath, string dgnPath, string historyLog)
		{
			EnsureEngineUpAndResponsive();

			int requestId = NextServiceRequestId;
			using (new IsmIpcServiceLogger(requestId))
				return s_serviceProxy.FsrToDgn(requestId, fsrPath, dgnPath, historyLog);
		}
		/// <summary>
		/// 
		/// </summary>
		public static string CompareTxrs(string baseTxrPath, string revisedTxrPath, string caption)
		{
			// Shows engine UI, so the call runs inside a window manager scope over the engine
			// process.
			EnsureEngineUpAndResponsive();

			int requestId = NextServiceRequestId;
			using (new IsmIpcServiceLogger(requestId))
			using (new IsmIpcServiceWindowManager(s_engineProcess))
				return s_serviceProxy.CompareTxrs(requestId, baseTxrPath, revisedTxrPath, caption);
		}

		/// <summary>
		/// Passes the path and caption unchanged inside the logger and window manager scopes.
		/// </summary>
		public static string DisplayTxr(string txrPath, string caption)
		{
			EnsureEngineUpAndResponsive();

			int requestId = NextServiceRequestId;
			using (new IsmIpcServiceLogger(requestId))
			using (new IsmIpcServiceWindowManager(s_engineProcess))
				return s_serviceProxy.DisplayTxr(requestId, txrPath, caption);
		}

		public static string DisplayDgn(string dgnPath, string caption)
		{
			EnsureEngineUpAndResponsive();

			int requestId = NextServiceRequestId;
			using (new IsmIpcServiceLogger(requestId))
			using (new IsmIpcServiceWindowManager(s_engineProcess))
				return s_serviceProxy.DisplayDgn(requestId, dgnPath, caption);
		}
		/// <summary>
		/// latestVersionChanged comes back from the engine after its revision history UI closes the
		/// call.
		/// </summary>
		public static string ShowRevisionHistory(string dgnPath, out bool latestVersionChanged)
		{
			EnsureEngineUpAndResponsive();

			int requestId = NextServiceRequestId;
			using (new IsmIpcServiceLogger(requestId))
			using (new IsmIpcServiceWindowManager(s_engineProcess))
				return s_serviceProxy.ShowRevisionHistory(requestId, dgnPath, out latestVersionChanged);
		}
		#endregion
		#region Import/Export functions
		/// <summary>
		/// 
		/// </summary>
		internal static string WriteIfc(string txrOrDgnPath,
			bool isDgn,
			string ifcPath)
		{
			// Internal; isDgn tells the engine which kind of input path txrOrDgnPath is.
			EnsureEngineUpAndResponsive();

			int requestId = NextServiceRequestId;
			using (new IsmIpcServiceLogger(requestId))
				return s_serviceProxy.WriteIfc(requestId, txrOrDgnPath, isDgn, ifcPath);
		}

		/// <summary>
		/// 
		/// </summary>
		public static string ImportIfc(string ifcPath, IList<string> tableSectionStandards, out string txrPath)
		{
			// The list of section standards is forwarded as given, and the produced path comes
			// back as an out value.
			EnsureEngineUpAndResponsive();

			int requestId = NextServiceRequestId;
			using (new IsmIpcServiceLogger(requestId))
				return s_serviceProxy.ImportIfc(requestId, ifcPath, tableSectionStandards, out txrPath);
		}

		/// <summary>
		/// 
		/// </summary>
		public static string ImportIfcWithUI(string ifcPath, out string txrPath)
		{
			// The UI variant takes no standards list and opens a window manager scope.
			EnsureEngineUpAndResponsive();

			int requestId = NextServiceRequestId;
			using (new IsmIpcServiceLogger(requestId))
			using (new IsmIpcServiceWindowManager(s_engineProcess))
				return s_serviceProxy.ImportIfcWithUI(requestId, ifcPath, out txrPath);
		}

		/// <summary>
		/// 
		/// </summary>
		internal static string WriteIModelWithUI(string txrOrDgnPath, bool isDgn)
		{
			EnsureEngineUpAndResponsive();

			int requestId = NextServiceRequestId;
			using (new IsmIpcServiceLogger(requestId))
			using (new IsmIpcServiceWindowManager(s_engineProcess))
				return s_serviceProxy.WriteIModelWithUI(requestId, txrOrDgnPath, isDgn);
		}

		/// <summary>
		/// 
		/// </summary>
		internal static string WriteIModel(string iModelPath, string txrOrDgnPath, bool isDgn, bool allowPrinting, bool allowExport, string password, DateTime? expiry)
		{
			// The password and nullable expiry pass through unchanged; a null expiry goes to the
			// engine as null.
			EnsureEngineUpAndResponsive();

			int requestId = NextServiceRequestId;
			using (new IsmIpcServiceLogger(requestId))
				return s_serviceProxy.WriteIModel(requestId, iModelPath, txrOrDgnPath, isDgn, allowPrinting, allowExport, password, expiry);
		}

		/// <summary>
		/// The list of documents to embed is forwarded as given.
		/// </summary>
		internal static string WriteDgnDbIModel(string iModelPath, string txrOrDgnPath, bool isDgn, IList<string> documentsToEmbed)
		{
			EnsureEngineUpAndResponsive();

			int requestId = NextServiceRequestId;
			using (new IsmIpcServiceLogger(requestId))
				return s_serviceProxy.WriteDgnDbIModel(requestId, iModelPath, txrOrDgnPath, isDgn, documentsToEmbed);
		}
		#endregion
		#region ProjectWise functions
		/// <summary>
		/// 
		/// </summary>
		public static bool PwIsIntegrationAvailable()
		{
			// A simple query, yet it still starts an engine when none answers.
			EnsureEngineUpAndResponsive();

			int requestId = NextServiceRequestId;
			using (new IsmIpcServiceLogger(requestId))
				return s_serviceProxy.PwIsIntegrationAvailable(requestId);
		}

		/// <summary>
		/// 
		/// </summary>
		public static bool PwOpenRepositoryDialog(out string localFilePath, out string documentTitle, ref bool readOnly)
		{
			// readOnly is passed by ref: the caller's value goes in, and the engine's value comes
			// back.
			EnsureEngineUpAndResponsive();

			int requestId = NextServiceRequestId;
			using (new IsmIpcServiceLogger(requestId))
			using (new IsmIpcServiceWindowManager(s_engineProcess))
				return s_serviceProxy.PwOpenRepositoryDialog(requestId, out localFilePath, out documentTitle,
																		ref readOnly);
		}

		/// <summary>
		/// 
		/// </summary>
		public static bool PwSaveRepositoryDialog(string fileName, ref string localFilePath)
		{
			// localFilePath is passed by ref and may come back changed by the engine.
			EnsureEngineUpAndResponsive();

			int requestId = NextServiceRequestId;
			using (new IsmIpcServiceLogger(requestId))
			using (new IsmIpcServiceWindowManager(s_engineProcess))
				return s_serviceProxy.PwSaveRepositoryDialog(requestId, fileName, ref localFilePath);
		}

		/// <summary>
		/// 
		/// </summary>
		public static bool PwIsProjectWiseDocument(string localFilePath, out bool isOpen, out bool isOutToMe)
		{
			// Both flags come back as out values from the engine's reply.
			EnsureEngineUpAndResponsive();

			int requestId = NextServiceRequestId;
			using (new IsmIpcServiceLogger(requestId))
				return s_serviceProxy.PwIsProjectWiseDocument(requestId, localFilePath, out isOpen, out isOutToMe);
		}

		/// <summary>
		/// 
		/// </summary>
		public static bool PwGetDocumentProperties(string localFilePath, out string documentTitle, out string documentMoniker)
		{
			EnsureEngineUpAndResponsive();

			int requestId = NextServiceRequestId;
			using (new IsmIpcServiceLogger(requestId))
				return s_serviceProxy.PwGetDocumentProperties(requestId, localFilePath, out documentTitle,
																		 out documentMoniker);
		}

		/// <summary>
		/// 
		/// </summary>
		public static bool PwGetAllOpenDocuments(out string[] localFilePaths)
		{
			// The array of open document paths is filled by the proxy call.
			EnsureEngineUpAndResponsive();

			int requestId = NextServiceRequestId;
			using (new IsmIpcServiceLogger(requestId))
				return s_serviceProxy.PwGetAllOpenDocuments(requestId, out localFilePaths);
		}

		/// <summary>
		/// 
		/// </summary>
		public static bool PwOpenDocument(ref string localFilePath, bool readOnly)
		{
			// Opens engine UI scope and passes the path by ref, so the engine can return a
			// different local path.
			EnsureEngineUpAndResponsive();

			int requestId = NextServiceRequestId;
			using (new IsmIpcServiceLogger(requestId))
			using (new IsmIpcServiceWindowManager(s_engineProcess))
				return s_serviceProxy.PwOpenDocument(requestId, ref localFilePath, readOnly);
		}

		/// <summary>
		/// 
		/// </summary>
		public static bool PwCloseDocument(string localFilePath, bool freeDocument)
		{
			// freeDocument is forwarded unchanged, inside the window manager scope like the other
			// Pw calls with UI.
			EnsureEngineUpAndResponsive();

			int requestId = NextServiceRequestId;
			using (new IsmIpcServiceLogger(requestId))
			using (new IsmIpcServiceWindowManager(s_engineProcess))
				return s_serviceProxy.PwCloseDocument(requestId, localFilePath, freeDocument);
		}
		#endregion
		#endregion
	}
}
