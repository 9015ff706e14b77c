// The parts of the Bentley.ClashDetection assembly that the shipped files use and don't hold (its C++/CLI half and
// helper namespaces), written from their callers.
using System;

namespace Bentley.ClashDetection.Utilities
    {
    }

namespace Bentley.ClashDetection.Internal
    {
    }

namespace Bentley.ClashDetection
    {
    /// <summary>The base of objects that hold native resources: freed once, by Dispose or at finalization.</summary>
    public abstract class DisposableObject : IDisposable
        {
        bool m_disposed;

        /// <summary>Frees the native resources of the object.</summary>
        protected abstract void _FreeResources ();

        protected virtual void Dispose (bool disposing)
            {
            if (m_disposed)
                return;
            m_disposed = true;
            _FreeResources ();
            }

        public void Dispose ()
            {
            Dispose (true);
            GC.SuppressFinalize (this);
            }

        ~DisposableObject () { Dispose (false); }
        }

    public partial class CommonElementGroupProvider
        {
        /// <summary>Groups each result of the parent group by the elements it has in common with the others.</summary>
        public override bool GroupAllResults (InterferenceResultGroup parentGroup)
            {
            bool grouped = false;
            foreach (InterferenceResult result in new System.Collections.Generic.List<InterferenceResult> (parentGroup.GetChildResults ()))
                {
                InterferenceResultGroup childGroup = null;
                grouped |= GroupResult (ref childGroup, parentGroup, result);
                }
            return grouped;
            }
        }
    }

namespace Bentley.ClashDetection
    {
    public sealed partial class InterferenceResult
        {
        /// <summary>Writes the clash and its EC instance, each line after the prefix.</summary>
        public override void Dump (System.IO.TextWriter output, string linePrefix)
            {
            if (null == linePrefix)
                linePrefix = "";
            output.WriteLine ("{0}Clash: {1} {2}", linePrefix, Type, GetStatus ());
            output.WriteLine ("{0}    ECInstance:", linePrefix);
            GetECInstance ().Dump (output, linePrefix + "    ");
            }
        }
    }

/// <summary>The assembly's native functions: the host's (stand-in) native module.</summary>
internal partial class Module1 : Bentley.Ustn.ClashNativeModule
    {
    }
