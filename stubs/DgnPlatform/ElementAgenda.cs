// Stands in for the CAD platform's element agenda as the plant modeller API (012) fills it: the elements (and their
// models) inserted into an agenda, kept beside the agenda's native block.
using System;
using System.Collections.Generic;

namespace Bentley.DgnPlatform
    {
    public unsafe partial struct ElementAgenda
        {
        static readonly Dictionary<IntPtr, List<KeyValuePair<IntPtr, IntPtr>>> s_entries = new Dictionary<IntPtr, List<KeyValuePair<IntPtr, IntPtr>>> ();

        /// <summary>Adds the element of that model to the agenda (at its head when asked).</summary>
        public void Insert (ElementRefBase* element, DgnModelRef* modelRef, bool atHead)
            {
            fixed (ElementAgenda* self = &this)
                {
                List<KeyValuePair<IntPtr, IntPtr>> entries;
                if (!s_entries.TryGetValue ((IntPtr)self, out entries))
                    s_entries[(IntPtr)self] = entries = new List<KeyValuePair<IntPtr, IntPtr>> ();
                KeyValuePair<IntPtr, IntPtr> entry = new KeyValuePair<IntPtr, IntPtr> ((IntPtr)element, (IntPtr)modelRef);
                if (atHead)
                    entries.Insert (0, entry);
                else
                    entries.Add (entry);
                }
            }
        }
    }
