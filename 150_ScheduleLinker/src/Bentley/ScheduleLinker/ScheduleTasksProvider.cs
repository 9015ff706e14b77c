using System;

using Bentley.Ustn;

namespace Bentley.ScheduleLinker
{
    internal sealed unsafe partial class AnimationModelProvider : IDisposable
    {
        private bool                m_ownsModel;
        private IAnimationModel*    m_animation;
        private DgnModelRef*        GetRootModel() { return NativeMethods.mdlModelRef_getRootParent(NativeMethods.GetActiveModelRef()); }

        public AnimationModelProvider() { Initalize(); }

        private void DisposeManagedResources() { FreeResources(true); }
        private void DtorNoUnmanaged() { FreeResources(false); }

        public bool HasAnimation { get { return null != m_animation; } }
        public IAnimationModel* AnimationModel { get { return m_animation; } }

        /// <summary>
        /// True means a Dispose call; false means the finalizer path, where only the non-managed
        /// cleanup may run.
        /// </summary>
        protected void Dispose(bool properlyDisposed)
        {
            if (properlyDisposed)
            {
                FreeResources(true);
                return;
            }
            DtorNoUnmanaged();
        }

        #region IDisposable Members

        /// <summary>
        /// Disposable pattern.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);

            // This object will be cleaned up by the Dispose method.
            // Therefore, you should call GC.SupressFinalize to
            // take this object off the finalization queue
            // and prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }

        #endregion
    }

    internal sealed unsafe partial class ActiveScheduleProvider : IDisposable
    {
        private IAnimationScheduleData* m_schedule;
        private readonly AnimationModelProvider  m_animationProvider;

        /// <summary>
        /// Only drops the pointer and never frees the schedule, so the schedule must be owned
        /// elsewhere.
        /// </summary>
        private void FreeResources(bool properlyDisposed)
        {
            m_schedule = null;
        }

        private void DisposeManagedResources() { FreeResources(true); }
        private void DtorNoUnmanaged() { FreeResources(false); }

        public IAnimationScheduleData* Schedule { get { return m_schedule; } }

        protected void Dispose(bool properlyDisposed)
        {
            if (properlyDisposed)
            {
                // The finally ensures the animation provider is disposed even if releasing the
                // schedule throws.
                try
                {
                    DisposeManagedResources();
                }
                finally
                {
                    m_animationProvider.Dispose();
                }
                return;
            }
            DtorNoUnmanaged();
        }

        #region IDisposable Members

        /// <summary>
        /// Disposable pattern.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);

            // This object will be cleaned up by the Dispose method.
            // Therefore, you should call GC.SupressFinalize to
            // take this object off the finalization queue
            // and prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
