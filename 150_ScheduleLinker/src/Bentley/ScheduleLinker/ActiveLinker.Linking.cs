// The rest of ActiveLinker (its C++ half, not shipped): the edit session's construction and clean-up, the queued
// reload of the linker, and linking the active schedule's tasks.
using System;
using Bentley.MicroStation;

namespace Bentley.ScheduleLinker
{
    sealed internal partial class ActiveLinker
    {
        ActiveLinker()
        {
            // Kept for the host's animation-model notifications (the stand-in host has no animator, so none come).
            unsafe { m_animationModelChangedDelegate = new AnimationModelChangedDelegate(OnAnimationModelChanged); }
            m_timerDelegate = new TimerDelegate(ExecuteUpdateLinker);
            m_linker = Module1.getLinkerFromAnimationModel(false);

            AddIn addIn = ScheduleLinkerAddIn.Instance;
            if (null != addIn)
            {
                addIn.ElementChangedEvent += OnElementChanged;
                addIn.ElementUndoRedoEvent += OnElementUndoRedo;
            }
        }

        /// <summary>Stops a pending reload and stops listening to the host.</summary>
        void FreeResources(bool disposing)
        {
            CancelTimer();
            AddIn addIn = ScheduleLinkerAddIn.Instance;
            if (disposing && null != addIn)
            {
                addIn.ElementChangedEvent -= OnElementChanged;
                addIn.ElementUndoRedoEvent -= OnElementUndoRedo;
            }
        }

        /// <summary>Queues a reload of the linker; the stand-in host has no timer queue, so it runs at once.</summary>
        void QueueUpdateLinker()
        {
            if (0 != m_timerHandle)
                return;
            m_timerDelegate();
        }

        /// <summary>Runs the active linker's rules on the tasks of the active schedule, with a progress dialog.</summary>
        public static unsafe void Link()
        {
            ScheduleLinker linker = null;
            if (!TryGetLinker(ref linker))
                return;

            using (ActiveScheduleProvider schedule = new ActiveScheduleProvider())
            {
                if (!schedule.HasSchedule)
                {
                    Utility.LocalizeAndShowMessage("Message_NoSchedule", OutputMessagePriority.Error);
                    return;
                }

                using (ProgressMonitor monitor = new ProgressMonitor(Localization.GetString("Button_Process")))
                {
                    Bentley.Ustn.DgnModelRef* root = NativeMethods.mdlModelRef_getRootParent(NativeMethods.GetActiveModelRef());
                    if (!linker.Link(schedule.Schedule, root, monitor.UpdateProgress))
                        return;
                }
            }

            // Listeners (the dialog's result listener) hear of the finished link only during an edit session.
            EventHandler handler = null == s_instance ? null : s_instance.m_linkedEvent;
            if (null != handler)
                handler(null, EventArgs.Empty);
        }
    }
}
