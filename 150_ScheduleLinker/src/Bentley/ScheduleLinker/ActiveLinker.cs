/*
 * Keeps one schedule-linker editing session in the static s_instance, so the linker settings are
 * read from the animation model once and then served from memory until the session ends.
 * BeginEditing creates the session and EndEditing disposes it. While a session exists, GetLinker
 * returns the cached m_linker, and NotifyOfChange writes that cached linker back to the model.
 * Native callbacks for model, element and undo/redo changes queue a refresh. ExecuteUpdateLinker
 * then cancels any pending timer, reloads the linker and raises Changed. Import and Export move
 * linker settings between files and the model, and report the outcome to the user through
 * localized messages.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Linq;
using System.Text;

using Bentley.MicroStation;
using Bentley.Interop.MicroStationDGN;
using Bentley.DGNECPlugin;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.EC.Persistence.Query;
using BU = Bentley.Ustn;

namespace Bentley.ScheduleLinker
{
    /// <summary>
    /// Active Linker caches settings while user is in the app to prevent reading and writing to disk all the time.
    /// </summary>
    sealed internal partial class ActiveLinker : IDisposable
    {
        /// <summary>
        /// A null value means no editing session is active, and every static member checks it
        /// before touching the session's cache or events.
        /// </summary>
        static ActiveLinker s_instance = null;
        ScheduleLinker m_linker;

        event EventHandler m_changedEvent;
        event EventHandler m_linkedEvent;

        /// <summary>
        /// A delegate handed to native code has to stay referenced from managed code for as long as
        /// native code may call it; these fields are typed to hold such references.
        /// </summary>
        AnimationModelChangedDelegate m_animationModelChangedDelegate;
        TimerDelegate m_timerDelegate;
        /// <summary>
        /// Zero means no timer is pending, and CancelTimer relies on this.
        /// </summary>
        int m_timerHandle = 0;

        /// <summary>
        /// The finalizer passes false, so the cleanup path can tell it is running without a
        /// deterministic Dispose call.
        /// </summary>
        ~ActiveLinker()
        {
            Dispose(false);
        }

        protected void Dispose(bool disposing)
        {
            if (disposing)
                FreeResources(true);
            else
                FreeResources(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Inside a session this returns the cached linker without reading the model. Outside one
        /// it reads the model each call, passing false, while ExecuteUpdateLinker passes true. The
        /// result can be null, and callers such as Export and TryGetLinker handle that case.
        /// </summary>
        public static ScheduleLinker GetLinker()
        {
            if (null != s_instance)
            {
                ScheduleLinkerAddIn.Log.trace("ActiveLinker::GetLinker returning linker from edit session");
                return s_instance.m_linker;
            }
            else
            {
                ScheduleLinker linker = Module1.getLinkerFromAnimationModel(false);

                ScheduleLinkerAddIn.Log.trace("ActiveLinker::GetLinker returning {0}", new object[] { linker == null ? "nullptr" : "linker in schedule" });
                return linker;
            }
        }

        /// <summary>
        /// Cdecl lets native code call this delegate with the calling convention it expects. The
        /// signature must match the native callback exactly.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        unsafe delegate void AnimationModelChangedDelegate(BU.DgnModelRef* newModel, BU.DgnModelRef* oldModel);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void TimerDelegate();

        unsafe void OnAnimationModelChanged(BU.DgnModelRef* newModel, BU.DgnModelRef* oldModel)
        {
            ScheduleLinkerAddIn.Log.trace("ActiveLinker::OnAnimationModelChanged");
            QueueUpdateLinker();
        }

        /// <summary>
        /// Only element changes that Module1.isScheduleCreatedOrDeleted accepts trigger a refresh,
        /// so ordinary edits do not reload the linker.
        /// </summary>
        void OnElementChanged(AddIn sender, AddIn.ElementChangedEventArgs eventArgs)
        {
            IntPtr oldEd = eventArgs.OldElemDescr;
            IntPtr newEd = eventArgs.NewElemDescr;

            if (Module1.isScheduleCreatedOrDeleted(eventArgs.Change, newEd, oldEd))
            {
                ScheduleLinkerAddIn.Log.trace("ActiveLinker::OnElementChanged");
                QueueUpdateLinker();
            }
        }

        void OnElementUndoRedo(AddIn sender, AddIn.ElementUndoRedoEventArgs eventArgs)
        {
            IntPtr oldEd = eventArgs.OldElemDescr;
            IntPtr newEd = eventArgs.NewElemDescr;

            if (Module1.isScheduleCreatedOrDeleted(eventArgs.Change, newEd, oldEd))
            {
                ScheduleLinkerAddIn.Log.trace("ActiveLinker::OnElementUndoRedo");
                QueueUpdateLinker();
            }
        }

        /// <summary>
        /// Cancelling first stops a pending timer from running the same reload a second time. The
        /// reloaded linker replaces the cache before Changed is raised, so handlers read the new
        /// settings.
        /// </summary>
        void ExecuteUpdateLinker()
        {
            ScheduleLinkerAddIn.Log.trace("ActiveLinker::ExecuteUpdateLinker");

            CancelTimer();

            m_linker = Module1.getLinkerFromAnimationModel(true);
            SendChangedEvent(this);
        }

        void CancelTimer()
        {
            if (0 != m_timerHandle)
            {
                // Resetting the handle after cancelling makes a repeated call do nothing.
                Module1.mdlSystem_cancelTimer(m_timerHandle);
                m_timerHandle = 0;
            }
        }

        void SendChangedEvent(object updater)
        {
            EventHandler handler = s_instance.m_changedEvent;
            if (null != handler)
                handler(updater, new EventArgs());
        }

        public static ScheduleLinker BeginEditing()
        {
            ScheduleLinkerAddIn.Log.debug("Begining editing session");

            // Any earlier session object is replaced without being disposed here, so callers pair
            // this with EndEditing.
            s_instance = new ActiveLinker();

            return GetLinker();
        }

        public static void EndEditing()
        {
            ScheduleLinkerAddIn.Log.trace("ActiveLinker::EndEditing");

            if (null != s_instance)
            {
                s_instance.Dispose();
                s_instance = null;
            }
        }

        public static bool IsEditing { get { return (null != s_instance); } }

        /// <summary>
        /// The cached linker is persisted before handlers run, and handlers receive changer as the
        /// sender. Outside a session the call does nothing.
        /// </summary>
        public static void NotifyOfChange(object changer)
        {
            ScheduleLinkerAddIn.Log.trace("ActiveLinker::NotifyOfChange");

            if (null != s_instance)
            {
                Module1.writeLinkerToAnimationModel(s_instance.m_linker, "Text_EditLinkerSettings");
                s_instance.SendChangedEvent(changer);
            }
        }

        /// <summary>
        /// Handlers added while no session exists are dropped silently. Each new session starts
        /// with no handlers, so subscribers must attach after BeginEditing.
        /// </summary>
        public static event EventHandler Changed
        {
            add
            {
                if (null != s_instance)
                {
                    s_instance.m_changedEvent += value;
                }
            }
            remove
            {
                if (null != s_instance)
                {
                    s_instance.m_changedEvent -= value;
                }
            }
        }

        public static event EventHandler Linked
        {
            add
            {
                if (null != s_instance)
                {
                    s_instance.m_linkedEvent += value;
                }
            }
            remove
            {
                if (null != s_instance)
                {
                    s_instance.m_linkedEvent -= value;
                }
            }
        }

        public static void Import(string file)
        {
            ScheduleLinkerAddIn.Log.trace("ActiveLinker::Import ({0})", new object[] { file });

            using (AnimationModelProvider provider = new AnimationModelProvider())
            {
                // Without an animation in the model there is nothing to write the settings into,
                // so the import stops before opening the file.
                if (!provider.HasAnimation)
                {
                    Utility.LocalizeAndShowMessage("Message_InvalidSchedule", true, OutputMessagePriority.Error);
                    return;
                }

                ScheduleLinker importedLinker = new ScheduleLinker();
                bool succeeded = false;
                try
                {
                    // FileMode.Open throws if the file is missing. The catch logs the error and
                    // leaves succeeded false, so the user then sees the failure message.
                    using (FileStream stream = new FileStream(file, FileMode.Open, FileAccess.Read))
                    {
                        succeeded = importedLinker.ReadFromStream(stream);
                    }
                }
                catch (Exception e)
                {
                    ScheduleLinkerAddIn.Log.error(Localization.GetString("Log_ImportingLinkerfromFile", new object[] { file }));
                    ScheduleLinkerAddIn.Log.error(e.Message);
                    ScheduleLinkerAddIn.Log.debug(e.StackTrace);
                }

                if (!succeeded)
                {
                    Utility.LocalizeAndShowMessage("Message_ImportFailed", OutputMessagePriority.Error, new object[] { file });
                    return;
                }

                // The imported settings are written to the model even when no session is active.
                // The in-memory cache is replaced, and Changed raised, only during a session.
                Module1.writeLinkerToAnimationModel(importedLinker, "Text_ImportLinkerSettings");
                if (null != s_instance)
                {
                    s_instance.m_linker = importedLinker;

                    s_instance.SendChangedEvent(s_instance);
                }
                Utility.LocalizeAndShowMessage("Message_ImportSucceded", OutputMessagePriority.Success, new object[] { file });
            }
        }

        public static void Export(string file)
        {
            ScheduleLinkerAddIn.Log.trace("ActiveLinker::Export ({0})", new object[] { file });

            ScheduleLinker linker = GetLinker();
            if (null == linker)
            {
                Utility.LocalizeAndShowMessage("Message_NoLinkerSettings", OutputMessagePriority.Error);
                return;
            }

            bool succeeded = false;
            try
            {
                // FileMode.Create overwrites an existing file, so a failed write can leave a
                // truncated file behind.
                using (FileStream stream = new FileStream(file, FileMode.Create, FileAccess.Write))
                {
                    succeeded = linker.WriteToStream(stream);
                }
            }
            catch (Exception e)
            {
                ScheduleLinkerAddIn.Log.error(Localization.GetString("Log_ExportingLinkertoFiles", new object[] { file }));
                ScheduleLinkerAddIn.Log.error(e.Message);
                ScheduleLinkerAddIn.Log.debug(e.StackTrace);
            }

            if (!succeeded)
            {
                Utility.LocalizeAndShowMessage("Message_ExportFailed", OutputMessagePriority.Error, new object[] { file });
                return;
            }

            Utility.LocalizeAndShowMessage("Message_ExportSucceded", OutputMessagePriority.Success, new object[] { file });
        }


        /// <summary>
        /// The bool is marshalled as one byte. The ref argument is set to the retrieved linker even
        /// when it is null, and in that case the user is shown an error.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        static bool TryGetLinker(ref ScheduleLinker linker)
        {
            ScheduleLinker retrieved = GetLinker();
            linker = retrieved;
            if (null != retrieved)
                return true;

            Utility.LocalizeAndShowMessage("Message_NoLinkerSettings", OutputMessagePriority.Error);
            return false;
        }
    }
}
