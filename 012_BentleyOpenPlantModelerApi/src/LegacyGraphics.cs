/*
 * Hands out increasing uint ids for ElementHolder objects, stores them as GraphicsEntry records in
 * a list, and finds or removes them by id with a binary search. Add only appends, and each new id
 * is one above the last, so the list stays in id order, which the searches need. Once the list has
 * held 500 entries, emptying it through Remove purges it and restarts numbering at 1. Dispose
 * releases every entry and drops the list.
 */
using System;
using System.Collections.Generic;
using Bentley.Building.Mechanical.Components;

namespace Bentley.OpenPlant.Modeler.Api
{
    public class LegacyGraphics : IDisposable
    {
        private uint _highestId;
        private List<GraphicsEntry> _graphics;
        /// <summary>
        /// Set when the count reaches exactly 500 and cleared after the automatic purge in Remove.
        /// </summary>
        private bool _selfPurge;

        public LegacyGraphics()
        {
            _highestId = 1;
            _graphics = new List<GraphicsEntry>();
            _selfPurge = false;
        }

        private void ReleaseGraphics()
        {
            foreach (var t in _graphics)
            {
                var d = t as IDisposable;
                if (d != null) d.Dispose();
            }

            _graphics.Clear();

            var disposable = _graphics as IDisposable;
            if (disposable != null) disposable.Dispose();

            // With the list gone, Remove returns without doing anything because it checks for a
            // null list.
            _graphics = null;
        }

        public uint Add(ElementHolder elmHolder)
        {
            GraphicsEntry g = new GraphicsEntry(_highestId, elmHolder);
            _graphics.Add(g);
            // Example: the 500th Add, with ids 1 to 500 in use, sets the flag.
            if (500 == _graphics.Count) _selfPurge = true;
            var idx = _highestId;
            _highestId += 1;
            return idx;
        }

        public void Remove(uint id)
        {
            if (null != this && null != _graphics)
            {
                try
                {
                    // Probe entry carrying only the id, used as the search key.
                    GraphicsEntry s = new GraphicsEntry(id, null);
                    int i = _graphics.BinarySearch(s);

                    var graphList = _graphics as List<GraphicsEntry>;
                    // A negative index means the id was not found, so nothing is removed.
                    if (null != graphList && graphList.Count > 0 && 0 <= i)
                    {
                        _graphics.RemoveAt(i);
                    }

                    var d= s as IDisposable;
                    if (d != null) d.Dispose();
                    // Example: after 500 adds and removal of all of them, Purge runs and the next
                    // Add returns 1 again.
                    if (0 == _graphics.Count && _selfPurge)
                    {
                        Purge();
                        _selfPurge = false;
                    }
                }
                catch (Exception e)
                {
                    string.Concat(e.Message, " ");
                }
            }
        }

        public ElementHolder GetById(uint id)
        {
            GraphicsEntry g = new GraphicsEntry(id, null);
            int i = _graphics.BinarySearch(g);

            var disposable = g as IDisposable;
            if (disposable != null) disposable.Dispose();

            // Returns null when the id is not present.
            return 0 <= i ? _graphics[i].Element : null;
        }

        public void Purge()
        {
            foreach (var t in _graphics)
            {
                var d = t as IDisposable;
                if (d != null) d.Dispose();
            }

            _graphics.Clear();
            _graphics.TrimExcess();
            // Numbering restarts, so ids handed out before the purge can be issued again.
            _highestId = 1;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                ReleaseGraphics();
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
