using Autofac;
using Bentley.FENLERIO.Licensing;
using Bentley.Cloud.ThickClient.Util;
using Bentley.Licensing.Common;
using Bentley.Licensing.LicenseManagement;
using Bentley.Licensing.ServiceInterface;
using Bentley.Licensing.ServiceInterface.V1;
using Common.Logging;
using ProcessPrivileges;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using Tasks = System.Threading.Tasks;
using Product = Bentley.Licensing.ServiceInterface.V1.Product;

namespace Bentley.Licensing.Service.License
{
	public partial class LicenseService : ILicenseService, IAPIServiceBaseContract
	{
		/// <summary>
		/// Removes inactive listeners
		/// </summary>
		private void RemoveInactiveListeners()
		{
			var inactiveListeners = m_callbackList.Select(i => i).Where(entry => entry.Value != null && !entry.Value.active);
			int inactiveListenerCount = inactiveListeners.Skip(0).Count();
			if (inactiveListenerCount > 0)
			{
				s_logger.Debug("Removing inactive {0} listeners from list", inactiveListeners.Count());
				foreach (KeyValuePair<IAPILicenseCallback, CallbackInfo> entry in inactiveListeners)
				{
					// remove the callback from the list
					CallbackInfo callbackInfo;
					m_callbackList.TryRemove(entry.Key, out callbackInfo);
					// remove the entry from the product list
					List<int> processIdList;
					m_productSessionList.TryRemove(callbackInfo.sessionId, out processIdList);
				}
			}
		}
		/// <summary>
		/// Register callback function for general event handling such as 
		/// LibraryProductStateChanged and LibraryProductStateError
		/// </summary>
		public void Subscribe()
		{
			MakeAPIServiceCall(() => true, () =>
			{
				var callback = OperationContext.Current.GetCallbackChannel<IAPILicenseCallback>();

				// Check to see if the client callback is already added to the list...

				// NOTE: In the code below we use the direct object instance reference to the callback wchich is what
				//		 LINQ will check by default. The jsoup issue was caused by the duplicate callback entries in the
				//		 list. If this fails to work properly we can simply the implementation to observe that the session
				//		 ID is usually unique among clients and that we can use the session ID as the key.
				var exists = m_callbackList.Select(i => i.Key).Contains(callback);
				if (!exists)
				{
					m_callbackList.TryAdd(callback, new CallbackInfo() { active = true, sessionId = GetCallingSessionId() });
					s_logger.Debug("{0}: listener subscribed to callbacks", MethodBase.GetCurrentMethod().Name);
				}
				return 0;
			});
		}
		/// <summary>
		/// De-register callback function for general event handling such as 
		/// LibraryProductStateChanged and LibraryProductStateError
		/// </summary>
		public void Unsubscribe()
		{
			MakeAPIServiceCall(() => true, () =>
			{
				var callback = OperationContext.Current.GetCallbackChannel<IAPILicenseCallback>();

				// Check to see if the client callback is in the list...
				var exists = m_callbackList.Select(i => i.Key).Contains(callback);
				if (exists)
				{
					// remove the callback from the list
					CallbackInfo callbackInfo;
					m_callbackList.TryRemove(callback, out callbackInfo);
					s_logger.Debug("{0}: listener unsubscribed to callbacks", MethodBase.GetCurrentMethod().Name);
				}
				return 0;
			});
		}

		private void RestoreLoggingLevel()
		{
			try
			{
				s_logger.Debug("Attempting to set log level...");
				int logLevel = MachineConfiguration.LoggingVerbosity;
				s_logger.Debug("Registry logLevel - {0}", logLevel);

				if (logLevel == -1)
				{
					s_logger.Debug("Unable to set logging level from registry");
				}
				else
				{
					SerilogLoggerFactory.LoggingLevel = logLevel;
					s_logger.Debug("Successfully set logging level to {0}", logLevel);
				}
			}
			catch (Exception e)
			{
				s_logger.Error("Unable to get logging level from registry");
				s_logger.Error("Exception: " + e.Format(true));
			}
		}

		private void SetupUserSessionBinding(ServiceHost serviceHost)
		{
			if (DesktopApiRunMode.IsNormalSessionOverHttpEnabled())
			{
				var wsDualHttpBinding = new WSDualHttpBinding()
				{
					MaxReceivedMessageSize = 50000000,
				};

				var readerQuotas = new XmlDictionaryReaderQuotas();
				readerQuotas.MaxStringContentLength = int.MaxValue;
				readerQuotas.MaxArrayLength = int.MaxValue;
				readerQuotas.MaxBytesPerRead = 4096;
				readerQuotas.MaxDepth = 32;
				readerQuotas.MaxNameTableCharCount = int.MaxValue;

				wsDualHttpBinding.ReaderQuotas = readerQuotas;
				wsDualHttpBinding.UseDefaultWebProxy = false;

				var targetLcHostAddress = String.Format("http://localhost:{0}/licenseservice/client/apiservice/{1}", DesktopApiRunMode.GetNormalSessionOverHttpLcPort(), Process.GetCurrentProcess().SessionId);
				s_logger.DebugFormat("http endpoint address '{0}'", targetLcHostAddress);
				serviceHost.AddServiceEndpoint(typeof(ILicenseService), wsDualHttpBinding, targetLcHostAddress);
			}
			string pipeName = NET_NAMEDPIPE_ADDR;

			if (IsBMAP())
			{
				s_logger.Trace("License Service running as system, using BMAP specific pipe");
				pipeName = NET_NAMEDPIPE_ADDR_BMAP;
			}
			else if (IsSystemContext())
			{
				s_logger.Trace("License Service running as system, using SYSTEM specific pipe");
				pipeName = NET_NAMEDPIPE_ADDR_SYSTEM;
			}

			s_logger.DebugFormat("named pipe address: {0}", pipeName);
			NetNamedPipeBinding binding = new NetNamedPipeBinding(NetNamedPipeSecurityMode.None);
			binding.MaxConnections = MaxConnections;
			s_logger.DebugFormat("APIService.MaximumConnections={0}", binding.MaxConnections);
			binding.SendTimeout = SendTimeout;
			s_logger.DebugFormat("APIService.SendTimeout={0}", binding.SendTimeout.TotalMinutes);
			binding.ReceiveTimeout = ReceiveTimeout;
			s_logger.DebugFormat("APIService.ReceiveTimeout={0}", binding.ReceiveTimeout.TotalMinutes);
			serviceHost.AddServiceEndpoint(typeof(ILicenseService), binding, pipeName);
		}

		private bool IsSystemContext()
		{
			// IsSystem compares the user with the LocalSystem SID (Mono lacks SIDs, and answers for root).
			return WindowsIdentity.GetCurrent().IsSystem;
		}

		private void DoWork()
		{
			using (var serviceHost = new ServiceHost(typeof(LicenseService)))
			{
				SetupUserSessionBinding(serviceHost);
				try
				{
					if (UserUtils.IsUserAdministrator())
					{
						s_logger.DebugFormat("IsUserAdministrator = true. Disabling SeCreateGlobalPrivilege before opening pipe...");
						using (new PrivilegeModifier(Process.GetCurrentProcess(), Privilege.CreateGlobal, false))
						{
							serviceHost.Open();
						}
					}
					else
					{
						serviceHost.Open();
					}
					s_logger.Debug("API service ready");
				}
				catch (Exception e)
				{
					s_logger.Error("Exception opening service host for APIService - {0}", e.PrintAllExceptions());
					if (LicenseServiceStartErrorOccurred != null)
					{
						LicenseServiceStartErrorOccurred.Invoke(this, new LicenseServiceErrorEventArgs(e));
					}
				}
				while (!m_shouldStop)
				{
					Thread.Sleep(250);
				}
				s_logger.Debug("Stopping the API service.");
				try
				{
					serviceHost.Close();
				}
				catch (Exception e)
				{
					s_logger.Error("Error encountered trying to close the LicenseService - {0}", e.Message);
					s_logger.Error("Error encountered trying to close the LicenseService - {0}", e.PrintAllExceptions());
				}
				s_logger.Debug("Service stopped.");
			}
		}

		public void Run()
		{
			ProcessCmdLineArgs();

			// Pre-construct instance.
			var lm = LicenseManager.GetManager();

			RestoreLoggingLevel();

			// We want to be able to shut down from the tray (from another thread).
			m_workerThread = new Thread(DoWork);
			m_workerThread.Start();

			// Open the named pipe used for checking for running processes for license revocation
			m_pipeThread = new Thread(OpenPipe);
			m_pipeThread.Start();

			SetupProxy();
			s_logger.Debug("Starting worker thread...");
			while (!m_workerThread.IsAlive) ;
		}

		private void OpenPipe()
		{
			while (!m_shouldStop)
			{
				try
				{
					PipeSecurity pipeSec = new PipeSecurity();
					SecurityIdentifier everyoneSid = new SecurityIdentifier(
							WellKnownSidType.WorldSid, null);
					pipeSec.AddAccessRule(new PipeAccessRule(everyoneSid, PipeAccessRights.ReadWrite, AccessControlType.Allow));

					using (NamedPipeServerStream pipeServer =
					new NamedPipeServerStream(SessionEventNames.RunningApps, PipeDirection.InOut, 1,
					PipeTransmissionMode.Byte, PipeOptions.None, 2048, 2048, pipeSec, HandleInheritability.None))
					{
						s_logger.InfoFormat(" OpenPipe() - Happy Path Started and waiting for : ");

						// Wait for a client to connect
						pipeServer.WaitForConnection();

						// Read the request from the client. Once the client has
						// written to the pipe its security token will be available.

						UnicodeEncoding streamEncoding = new UnicodeEncoding();

						string proddata = Task.Run(LicenseManager.GetManager().GetRunningProductInfo).Result;

						s_logger.InfoFormat(" OpenPipe() Current running applications : " + proddata);

						// Write the response to the pipe.
						byte[] outBuffer = streamEncoding.GetBytes(proddata);
						int len = outBuffer.Length;
						if (len > UInt16.MaxValue)
						{
							len = UInt16.MaxValue;
						}
						pipeServer.WriteByte((byte)(len / 256));
						pipeServer.WriteByte((byte)(len & 255));
						pipeServer.Write(outBuffer, 0, len);
						pipeServer.Flush();
						s_logger.InfoFormat(" OpenPipe() - Completed Happy Path Successfully)");
					}

				}
				catch (UnauthorizedAccessException ex)
				{
					s_logger.ErrorFormat("OpenPipe() - {0}", ex.PrintAllExceptions());
					s_logger.ErrorFormat(" Pipe already exists ... likely created by other user on same server/citrix");
					break;  // Must be a server issue soo do not try to run application
				}
				catch (Exception ex)
				{
					s_logger.ErrorFormat("OpenPipe() - {0}", ex.PrintAllExceptions());
					m_openPipeRetryCount += 1;

					s_logger.ErrorFormat("OpenPipe() tried - {0} - time(s) will retry up to 10 times", m_openPipeRetryCount);
					Thread.Sleep(750 * m_openPipeRetryCount);

					if (m_openPipeRetryCount > 10)
					{
						m_openPipeRetryCount = 0;
						s_logger.InfoFormat(" OpenPipe() - Aborted after 10 tries)");
						break;
					}
					// Continue While loop
				}
			}
		}

		public void RequestStop()
		{
			m_shouldStop = true;

			using (NamedPipeClientStream pipeClient =
			new NamedPipeClientStream(".",
			SessionEventNames.RunningApps, PipeDirection.In))
			{
				try
				{
					// Connect to the pipe, waiting up to 5 s for it (the pipe thread may have given
					// up on its pipe, or, under Mono, never had one: an endless wait kept the
					// process alive).
					pipeClient.Connect(5000);
				}
				catch
				{
					m_pipeThread.Abort();
				}
			}

			LicenseManager.RequestStop();
		}
		/// <summary>
		/// Process the command line arguments.
		/// </summary>
		private static void ProcessCmdLineArgs()
		{
			s_logger.Trace("Entering ProcessCmdLineArgs");
			if (argParser.Exists("culture"))
			{
				// Small debug window flashes up as true culture is installed I suspect
				SetUICulture(argParser["culture"].Value, Thread.CurrentThread);
			}
			s_logger.Trace("Leaving ProcessCmdLineArgs");
		}
		/// <summary>
		/// Set the UI Culture for the application.
		/// </summary>
		/// <param name="culture"></param>
		/// <param name="thread"></param>
		private static void SetUICulture(string culture, Thread thread)
		{
			try
			{
				// determine desired UI culture...
				s_logger.DebugFormat("Setting Culture = \"{0}\"...", culture);
				var c = System.Globalization.CultureInfo.CreateSpecificCulture(culture);

				// Set the culture...
				thread.CurrentUICulture = thread.CurrentCulture = c;
				CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.DefaultThreadCurrentCulture = c;
			}
			catch (CultureNotFoundException)
			{
				s_logger.ErrorFormat("Invalid culture {0}. Defaulting to {1}", culture, Thread.CurrentThread.CurrentUICulture.ToString());
			}
			catch (Exception ex)
			{
				s_logger.ErrorFormat("An error occurred setting culture in application - {0}", ex.Message);
			}
		}
		private void MakeAPIServiceCall(Action action)
		{
			MakeAPIServiceCall(() =>
			{
				action();
				return 0;
			});
		}

		/// <summary>
		/// This doesn't provide the full context for CallContext or initialization. As such, you should
		/// use the CallHandler if you wish to have this information.
		/// </summary>
		private T MakeAPIServiceCallAsync<T>(Func<Tasks.Task<T>> callDelegate)
		{
			return MakeAPIServiceCall(null, () => Task.Run(callDelegate).Result);
		}

		private T MakeAPIServiceCall<T>(Func<T> callDelegate)
		{
			return MakeAPIServiceCall(() => IsRunning(), callDelegate);
		}

		private T MakeAPIServiceCall<T>(Func<bool> verificationRoutine, Func<T> callDelegate, bool rethrowExceptions = true)
		{
			CallInitialization();
			if (verificationRoutine != null && !verificationRoutine())
			{
				return default;
			}

			try
			{
				return callDelegate();
			}
			catch (FaultException<LicensingFault> lf)
			{
				throw lf;
			}
			catch (Exception e)
			{
				s_logger.Error("{0} - Unhandled exception:  {1}", new StackFrame(1).GetMethod().Name, e.ToString());
				if (!rethrowExceptions)
				{
					return default;
				}
				throw new FaultException<LicensingFault>(new LicensingFault(e.Message));
			}
		}

		private T CallHandlerAsync<T>(Func<ILifetimeScope, Task<T>> callDelegate, bool rethrowExceptions = false)
		{
			return CallHandler<T>((i) => Task.Run(async () => await callDelegate(i).ConfigureAwait(false)).Result, rethrowExceptions);
		}

		private T CallHandler<T>(Func<ILifetimeScope, T> callDelegate, bool rethrowExceptions = false)
		{
			CallInitialization();
			try
			{
				var rootScope = LicenseManager.GetManager().ServiceContainer;
				using (var scope = rootScope.BeginLifetimeScope())
				{
					return callDelegate(scope);
				}
			}
			catch (FaultException<LicensingFault>)
			{
				throw;
			}
			catch (Exception e)
			{
				s_logger.Error("{0} - Unhandled exception:  {1}", new StackFrame(1).GetMethod().Name, e.ToString());
				if (!rethrowExceptions)
				{
					return default;
				}
				throw new FaultException<LicensingFault>(new LicensingFault(e.Message));
			}
		}

		private string GetCallingSessionId()
		{
			return GetHeaderValue("ClientSessionId");
		}

		int GetCallingProcessId()
		{
			var id = GetHeaderValue("ClientIdentification");

			if (id != null)
			{
				var subid = id.Split('_');

				if (subid.Length > 0)
				{
					if (!String.IsNullOrWhiteSpace(subid[0]))
					{
						try
						{
							return Int32.Parse(subid[0]);
						}
						catch (Exception ex)
						{
							s_logger.ErrorFormat("GetCallingProcessId -{0}", ex.PrintAllExceptions());
						}
					}
				}
			}

			return 0;
		}

		private bool IsOverLocalSessionChannel()
		{
			return OperationContext.Current?.EndpointDispatcher.EndpointAddress.Uri.ToString().IndexOf("net.pipe://localhost", StringComparison.OrdinalIgnoreCase) >= 0;
		}

		private void CallInitialization()
		{
			// Still won't work for local calls since the address is the local host\user.
			// One ugly way could be to check the headers to see if session jives.
			var remoteHostAddress = OperationContext.Current?.Channel?.RemoteAddress?.Uri?.Host ?? "null";
			s_logger.DebugFormat("Client Machine: {0}", remoteHostAddress);

			if (DesktopApiRunMode.IsNormalSessionOverHttpEnabled())
			{
				// Note: We do not have any meaningful way to return an error value so we're going to 
				//       throw an exception. We can't throw the native exceptions here because they
				//       will not be properly marshalled across the RPC boundary. 
				if (!DesktopApiRunMode.IsNormalSessionOverHttpIdentityValid(GetHeaderValue("ClientNormalSessionOverHttpIdentity", false))
					&& !IsOverLocalSessionChannel())
				{
					s_logger.WarnFormat("Invalid client detected for NormalSessionOverHttp mode. Possible attack coming from host: {0}!", OperationContext.Current.Channel.RemoteAddress.Uri.Host);
					throw new FaultException<LicensingFault>(new LicensingFault("Invalid client detected for NormalSessionOverHttp mode."));
				}
			}

			GetHeaderValue("ClientIdentification");
			GetHeaderValue("ClientApiAssemblyPath");
			GetHeaderValue("ClientApiAssemblyVersion");
			GetHeaderValue("ClientCallingAssemblyPath");
			GetHeaderValue("ClientCallingAssemblyVersion");
			GetHeaderValue("ClientSessionId");
		}
		private string GetHeaderValue(string headername, bool log = true)
		{
			string value = null;
			try
			{
				if (OperationContext.Current == null || OperationContext.Current.RequestContext == null)
				{
					return string.Empty;
				}
				var opContext = OperationContext.Current;

				var reqContext = opContext.RequestContext;
				MessageHeaders headers = reqContext.RequestMessage.Headers;
				int index = headers.FindHeader(headername, string.Empty);
				value = (index != -1) ? headers.GetHeader<string>(index) : null;

			}
			catch (Exception e)
			{
				s_logger.Error("{0}(): Error encountered  - {1}", MethodBase.GetCurrentMethod().Name, e.Message);
				s_logger.Trace("{0}(): Error encountered  - {1}", MethodBase.GetCurrentMethod().Name, e.PrintAllExceptions());
			}

			var outdata = !String.IsNullOrEmpty(value) ? value : null;
			if (log)
			{
				LogStagger(string.Format("{0}: {1}={2}", MethodBase.GetCurrentMethod().Name, headername, outdata));
			}
			return outdata;
		}

		private void LogStagger(string logContents, int secondsToWait = 1)
		{
			DateTime lastWriteTime;

			if (LastLogged.TryGetValue(logContents, out lastWriteTime))
			{
				if ((DateTime.Now - lastWriteTime).TotalSeconds < secondsToWait)
				{
					return; // Do not log these the same thing.
				}
			}
			LastLogged[logContents] = DateTime.Now;

			s_logger.Trace(logContents);
		}
		/// <summary>
		/// Sets the runtime verbosity of the service. (Serilog log level)
		/// </summary>
		/// <param name="level">The new level should be in the interval [0;5]</param>
		public void SetLoggingLevel(ServiceLogLevel level)
		{
			using (new MethodTimeLogger("SetLoggingLevel"))
			{
				MakeAPIServiceCall(null, () =>
				{
					SerilogLoggerFactory.LoggingLevel = (int)level;
					MachineConfiguration.LoggingVerbosity = (int)level;
					return 0;
				});
			}
		}

		public void LogComment(string comment)
		{
			s_logger.Trace("********************************************");
			s_logger.Trace("********** " + comment);
			s_logger.Trace("********************************************");
		}

		public List<Product> GetAvailableProducts()
		{
			using (new MethodTimeLogger("GetAvailableProducts"))
			{
				Func<List<Product>> productList = () =>
				{
					List<Product> retVal = new List<Product>();
					List<LicenseManagement.Product> prodList = LicenseManager.GetManager().GetProductListCache();
					if (prodList != null)
					{
						foreach (var e in prodList)
						{
							retVal.Add(new Product() { FeatureString = "", Version = "9.99.99.99", Id = e.Id, Name = e.Name });
						}

						return retVal;
					}

					// Read from the ProductList local file if cache is null ...
					Assembly asm = Assembly.GetExecutingAssembly();
					Stream s = asm.GetManifestResourceStream("Bentley.Licensing.Service.Resources.products.xml");
					if (s != null)
					{
						XmlReader rdr = new XmlTextReader(s);
						while (rdr.Read())
						{
							if (rdr.Name.Equals("product"))
							{
								var p = new Product()
								{
									FeatureString = "",
									Id = int.Parse(rdr.GetAttribute("id")),
									Version = "9.99.99.99",
									Name = rdr.GetAttribute("displayname")
								};
								retVal.Add(p);
							}
						}
					}

					return retVal;
				};
				
				return MakeAPIServiceCall(null, productList);
			}
		}

		public string GetProductName(int productId)
		{
			using (new MethodTimeLogger("GetProductName"))
			{
				Func<Task<string>> callback = async () => {
					string retVal = await LicenseManager.GetManager().GetProductNameById(productId);
					return retVal;
				};

				return MakeAPIServiceCallAsync(callback);
			}
		}

		public Guid GetUserId(int processId = 0)
		{
			using (new MethodTimeLogger("GetUserId"))
			{
				return MakeAPIServiceCall(null, () => LicenseManager.GetManager().GetCurrentUserId(processId));
			}
		}

		// **
		//   ULAS related API's
		// **

		public int MaxLogFileDurationInMinutes()
		{
			using (new MethodTimeLogger("MaxLogFileDurationInMinutes"))
			{
				var sessionId = GetCallingSessionId();

				if (IsLastProductStartedInSession(sessionId, LicenseManager.CONNECTION_CLIENT_PID))
				{
					return LicenseManager.GetManager().DefaultMaxLogFileDurationInMinutes();
				}
				else
				{
					return MakeAPIServiceCall(null, () => LicenseManager.GetManager().MaxLogFileDurationInMinutes());
				}
			}
		}

		public IEnumerable<Guid> GetActiveUsageIds(int goBackInMinutes)
		{
			using (new MethodTimeLogger("GetActiveUsageIds"))
			{
				return MakeAPIServiceCall(null, () => LicenseManager.GetManager().GetActiveUsageIds(goBackInMinutes));
			}
		}

		// **
		//   Entitlement/ PWW license related API's
		// **
		public List<ProductInfo> GetEntitlements(int processId = 0)
		{
			// Note: 'processId' == '0' means it retrieves the current process id; otherwise given process id

			using (new MethodTimeLogger("GetEntitlements"))
			{
				Func<Task<List<ProductInfo>>> callback = async () =>
				{
					List<ProductInfo> retVal = await LicenseManager.GetManager().GetProductInfoListFromSessionCache(processId);
					if (retVal != null)
					{
						s_logger.TraceFormat("GetEntitlements returning {0} product(s)", retVal.Count);
						return retVal;
					}

					s_logger.TraceFormat("GetEntitlements returning 0 products");
					return new List<ProductInfo>();
				};

				return MakeAPIServiceCallAsync(callback);
			}
		}
	}
}
