/*
 * Holds a raw pointer to a native EditElementHandle and, on Dispose, releases its native resources
 * through FreeNativeResources, passing true for explicit disposal and false otherwise.
 */
using System;
using System.Runtime.ExceptionServices;
using Bentley.DgnPlatform;

namespace Bentley.OpenPlant.Modeler.Api
{
    internal partial class ElementHandleHolder : IDisposable
    {
        #region Properties

        public unsafe EditElementHandle* ElementHandle
        {
            get { return _elementHandle; }
        }

        #endregion

        #region Fields

        private unsafe EditElementHandle* _elementHandle;

        #endregion

        #region Public Methods

        /// <summary>
        /// The pointer is stored exactly as given, and the ElementHandle property returns that same
        /// pointer.
        /// </summary>
        public unsafe ElementHandleHolder(EditElementHandle* elementHandle)
        {
            _elementHandle = elementHandle;
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// The attribute lets corrupted-state exceptions raised while freeing native resources be
        /// handled within this method.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                FreeNativeResources(true);
            }
            else
            {
                FreeNativeResources(false);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
