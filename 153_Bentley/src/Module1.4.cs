/*
 * Tracks the module's startup and shutdown state in shared static flags and counters, guards
 * shared setup with a reference-counted lock object, and allocates exit lists in unmanaged memory.
 * InitializeNativeModule increments ActiveCount before it runs InitializeModuleCore. If that
 * fails, ReleaseAfterFailure decrements the count again and tears down the default domain only
 * when it reaches zero. OnAppExit performs the same decrement at most once. Calls to
 * EnsureLockObject must be paired with DecrementLockDepth, because the lock is created on the
 * first call and destroyed when the depth returns to zero.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Threading;
using NativeRuntime;

internal partial class Module1
{
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsNativeInitPending()
	{
		// Returns true when __native_dllmain_reason is still uint.MaxValue, when
		// __native_vcclrit_reason has been set, or when the dllmain reason is neither 0 nor 1; for
		// example, a reason of 1 with the vcclrit reason at uint.MaxValue gives false.
		return ((__native_dllmain_reason != uint.MaxValue ? 1 : 0) == 0) || __native_vcclrit_reason != uint.MaxValue || ((__native_dllmain_reason == 1u ? 1 : 0) == 0 && (__native_dllmain_reason == 0u ? 1 : 0) == 0);
	}

	internal static unsafe int KeepNativeAlive(void* cookie)
	{
		GC.KeepAlive(int.MaxValue);
		return 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsNativeStartupComplete()
	{
		return (HasPerProcess() && !ExitInProgress) || (HasNative() && !StartupInProgress && __native_startup_state == __enative_startup_state.__uninitialized);
	}

	internal static void ResetExitRegistered()
	{
		ProgressIndex = 0;
	}

	internal static void ResetExitCallbackRan()
	{
		SessionCounter = 0;
	}

	internal static void ClearFlagPending()
	{
		IsProgressActive = false;
	}

	internal static void ResetPrimaryProgress()
	{
		ProgressStateLast = Progress.State.Undefined;
	}

	internal static void ResetSecondaryProgress()
	{
		ProgressStatePending = Progress.State.Undefined;
	}

	internal static void ResetTertiaryProgress()
	{
		ProgressStateSnapshot = Progress.State.Undefined;
	}

	internal static void ResetQuaternaryProgress()
	{
		ProgressStateCurrent = Progress.State.Undefined;
	}

	internal static unsafe void ReportDefaultAppDomainFailure(LanguageSupport* languageSupport)
	{
		SetGcHandleTarget((NativeContext*)languageSupport, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		InitializeDefaultAppDomain();
	}

	[DebuggerStepThrough]
	internal static unsafe void RegisterUnloadHandlers(LanguageSupport* languageSupport)
	{
		SetGcHandleTarget((NativeContext*)languageSupport, "The C++ module failed to load during registration for the unload events.\n");
		RegisterEventHandler(new EventHandler(OnAppExit));
	}

	internal static void RunAppExitCallback()
	{
		_app_exit_callback();
	}

	internal static unsafe int RunNativeExit(void* cookie)
	{
		// Always runs the exit callback, but calls _cexit and resets the startup state only if
		// CrtInitialized was set, so a repeated call skips that teardown; StartupInProgress and
		// ExitInProgress are cleared either way.
		_exit_callback();
		ExitInProgress = false;
		if (CrtInitialized)
		{
			_cexit();
			__native_startup_state = __enative_startup_state.__uninitialized;
			CrtInitialized = false;
		}
		StartupInProgress = false;
		return 0;
	}

	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[PrePrepareMethod]
	internal static void OnAppExit(object source, EventArgs arguments)
	{
		// Interlocked.Exchange lets only the first caller that finds a nonzero ProgressIndex
		// continue; later callers see SessionCounter already at 1 and do nothing, so ActiveCount
		// is decremented once.
		if (ProgressIndex != 0 && Interlocked.Exchange(ref SessionCounter, 1) == 0)
		{
			bool flag = Interlocked.Decrement(ref ActiveCount) == 0;
			_app_exit_callback();
			if (flag)
			{
				UninitializeDefaultDomain();
			}
		}
	}

	[DebuggerStepThrough]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal static unsafe void ReleaseAfterFailure(LanguageSupport* languageSupport, Exception innerException)
	{
		try
		{
			// Undoes the increment made in InitializeNativeModule; an exception thrown during this
			// cleanup is chained onto the original failure rather than replacing it.
			bool flag = Interlocked.Decrement(ref ActiveCount) == 0;
			RunAppExitCallback();
			if (flag)
			{
				UninitializeDefaultDomain();
			}
		}
		catch (System.Exception value)
		{
			ExceptionChain(innerException, value);
		}
		catch
		{
			ExceptionChain(innerException, null);
		}
	}

	[DebuggerStepThrough]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal static unsafe void InitializeNativeModule(LanguageSupport* languageSupport)
	{
		bool flag = false;
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			SetGcHandleTarget((NativeContext*)languageSupport, "The C++ module failed to load.\n");
			RuntimeHelpers.PrepareConstrainedRegions();
			// The increment sits in the finally block of an empty try so it runs as a unit, and
			// flag records that it happened, so the catch blocks release only what was actually
			// taken.
			try
			{
			}
			finally
			{
				Interlocked.Increment(ref ActiveCount);
				flag = true;
			}
			InitializeModuleCore(languageSupport);
		}
		catch (System.Exception exception)
		{
			if (flag)
			{
				ReleaseAfterFailure(languageSupport, exception);
			}
			LogError(GetGcHandleTarget((NativeContext*)languageSupport), exception);
		}
		catch
		{
			if (flag)
			{
				ReleaseAfterFailure(languageSupport, null);
			}
			LogError(GetGcHandleTarget((NativeContext*)languageSupport), null);
		}
	}

	internal static unsafe LanguageSupport* PassThroughNativeHandle(LanguageSupport* languageSupport)
	{
		AllocGcHandle((NativeContext*)languageSupport);
		return languageSupport;
	}

	internal static unsafe void DisposeNativeModule(LanguageSupport* languageSupport)
	{
		FreeGcHandle((NativeContext*)languageSupport);
	}

	[DebuggerStepThrough]
	internal static unsafe ValueType GetNativeHandleTarget()
	{
		// Returns null when no key has been stored; otherwise turns the stored pointer back into
		// its GCHandle.
		if (EncodedPointerKey != null)
		{
			IntPtr value = new IntPtr(EncodedPointerKey);
			return (ValueType)GCHandle.FromIntPtr(value);
		}
		return null;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	[DebuggerStepThrough]
	internal static bool HasLockObject()
	{
		return GetLockObject() != null;
	}

	[DebuggerStepThrough]
	internal static unsafe void EnsureLockObject()
	{
		// The first call creates the lock object and clears the key and depth; every call then
		// raises EncodingFlag by one, so each nested call needs a matching DecrementLockDepth.
		if (!HasLockObject())
		{
			object lockObject = new object();
			EncodedPointerKey = null;
			SetLockObject(lockObject);
			EncodingFlag = 0;
		}
		EncodingFlag++;
	}

	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryEnterLock()
	{
		bool result = false;
		if (HasLockObject())
		{
			Monitor.Enter(GetLockObject());
			result = true;
		}
		return result;
	}

	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryExitLock()
	{
		bool result = false;
		if (HasLockObject())
		{
			Monitor.Exit(GetLockObject());
			result = true;
		}
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	[DebuggerStepThrough]
	internal static bool EnsureLockAndCheck()
	{
		EnsureLockObject();
		return HasLockObject();
	}

	[DebuggerStepThrough]
	internal static void DecrementLockDepth()
	{
		EncodingFlag--;
		// The lock object is destroyed only when the last nested user has released it.
		if (EncodingFlag == 0)
		{
			DestroyLockObject();
		}
	}

	[DebuggerStepThrough]
	internal static unsafe int _initatexit_m()
	{
		int result = 0;
		if (EnsureLockAndCheck())
		{
			// Allocates a 128-byte unmanaged block, stores its encoded start pointer, sets the end
			// equal to the start to mark the list empty and records a capacity of 32 entries;
			// without a lock object nothing is allocated and 0 is returned.
			IntPtr intPtr = Marshal.AllocHGlobal(128);
			AtExitBegin = (delegate*<void>*)_encode_pointer(intPtr.ToPointer());
			AtExitEnd = AtExitBegin;
			AtExitListSize = 32u;
			result = 1;
		}
		return result;
	}

	[DebuggerStepThrough]
	internal static unsafe int _initatexit_app_domain()
	{
		if (EnsureLockAndCheck())
		{
			IntPtr intPtr = Marshal.AllocHGlobal(128);
			__onexitbegin_app_domain = (delegate*<void>*)_encode_pointer(intPtr.ToPointer());
			__onexitend_app_domain = __onexitbegin_app_domain;
			__exit_list_size_app_domain = 32u;
		}
		// Unlike _initatexit_m, this returns 1 even when no list was allocated.
		return 1;
	}

	[DebuggerStepThrough]
	internal static ModuleHandle GetThisModuleHandle()
	{
		return typeof(ThisModule).Module.ModuleHandle;
	}

	[DebuggerStepThrough]
	internal static unsafe delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken)
	{
		// Treats the pointer's value as a method token in this module and resolves it to a
		// callable function pointer.
		IntPtr functionPointer = GetThisModuleHandle().ResolveMethodHandle((int)methodToken).GetFunctionPointer();
		return (delegate*<void*>)functionPointer.ToPointer();
	}
}
