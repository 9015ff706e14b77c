/*
 * Keeps a set of AutoFastener objects with no null or repeated entries, answers whether any held
 * fastener fastens a given instance id, and disposes the fasteners when it is disposed itself.
 * Dispose sets the list to null, so Add and IsFastened work only until then.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Bentley.Building.Mechanical.Components;
using Bentley.GeometryNET;

namespace Bentley.OpenPlant.Modeler.Api
{
    class AutoFasteners : IDisposable
    {
        // status: auto disposed
        List<AutoFastener> _fasteners;

        public AutoFasteners()
        {
            _fasteners = new List<AutoFastener>();
        }

        #region IDisposable Members
        protected virtual void Dispose(bool disposing)
        {
            if (disposing == true)
            {
                // Only fasteners that implement IDisposable are disposed here; the rest are simply
                // dropped by the Clear that follows.
                foreach (AutoFastener fastener in _fasteners)
                {
                    IDisposable disposable = fastener as IDisposable;
                    if (disposable != null)
                        disposable.Dispose();
                }
                _fasteners.Clear();
                {
                    IDisposable disposable = _fasteners as IDisposable;
                    if (disposable != null)
                        disposable.Dispose();
                    _fasteners = null;
                }
            }
            else
            {
                GC.SuppressFinalize(this);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        public void Add(AutoFastener fastener)
        {
            // Contains uses the element type's equality, so a fastener that is already held is not
            // added a second time.
            if ((null != fastener) && (false == _fasteners.Contains(fastener)))
            {
                _fasteners.Add(fastener);
            }
        }

        public Boolean IsFastened(string instanceId)
        {
            // Linear scan that stops at the first fastener whose Fastens returns true; an empty
            // set always gives false.
            foreach (AutoFastener fastener in _fasteners)
            {
                if (true == fastener.Fastens(instanceId))
                    return true;
            }
            return false;
        }
    } // end of class
} // end of namespace
