/*
 * Gives indexed access to a list of port element handles and exposes a raw pointer to a port cell
 * element descriptor; Dispose releases both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.DgnPlatform;
using Bentley.OpenPlant.Modeler.Api;

namespace Bentley.OpenPlant.Modeler.Api
{
    public class PortElementHandleAccessor : IDisposable
    {
        #region private data
        private List<ElementHandleHolder> _portElementHandles;
        private unsafe MSElementDescr* _pPortsEd = null;
        #endregion

        unsafe private void cleanup()
        {
            // Clearing the pointer frees nothing; it only stops PortCellEd from returning it after
            // disposal.
            _pPortsEd = null;

            foreach (var element in _portElementHandles)
            {
                if (null != element)
                    element.Dispose();
            }
            _portElementHandles.Clear();
            IDisposable disposableList = _portElementHandles as IDisposable;
            if (null != disposableList)
                disposableList.Dispose();
            // Once the list is null, Count and GetNthPort throw NullReferenceException if called
            // after Dispose.
            _portElementHandles = null;
        }
        unsafe public EditElementHandle* GetNthPort(int nthPort)
        {
            // An empty list or an index at or beyond Count returns null; a negative index reaches
            // the list indexer, which throws ArgumentOutOfRangeException.
            if (0 != _portElementHandles.Count && nthPort < _portElementHandles.Count)
            {
                return (_portElementHandles[nthPort].ElementHandle);
            }
            return null;
        }
        unsafe public MSElementDescr* PortCellEd
        {
            get { return _pPortsEd; }
        }
        public int Count
        {
            get { return _portElementHandles.Count; }
        }

        #region IDisposable implementation
        protected virtual void Dispose(bool fromDisposeMethod)
        {
            if (fromDisposeMethod == true)
            {
                cleanup();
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
