// Members of Bentley.DgnPlatformNET that the DesignSync design-file connection (099, Bentley.DesignSync) calls and
// that this part lacked, over the CAD platform stand-in (stubs/DgnPlatform). The stand-in does not rebuild the CAD
// core's design history (its revision engine): a file has no history, starting one is refused, and the history
// lists no revisions. Its design files hold no complex children, so an element has no parent.
using System;
using System.Collections.Generic;
using Bentley.DgnPlatformNET.Elements;

namespace Bentley.DgnPlatformNET
    {
    public partial class DesignHistory
        {
        public static StatusInt InitializeHistory (DgnFile file, string description) { return StatusInt.Error; }
        public RevisionNumber GetTip () { return ParseRevisionNumber (""); }
        public RevisionNumber GetEarliest () { return ParseRevisionNumber (""); }
        public RevisionInformation[] GetRevisions (RevisionNumber first, RevisionNumber last) { return new RevisionInformation[0]; }
        public bool CheckUncommittedChanges (bool force) { return false; }
        public StatusInt CombineRevisions (RevisionNumber first, RevisionNumber last, CommitDescription description) { return StatusInt.Error; }
        public StatusInt Commit (RevisionInformation revision, CommitDescription description, bool isMajor) { return StatusInt.Error; }
        }

    public partial class RevisionNumber
        {
        public string Format () { return ""; }
        }

    public partial class RevisionInformation
        {
        public RevisionNumber GetRevisionNumber () { return null; }
        public string User { get { return ""; } }
        public string Description { get { return ""; } }
        }
    }

namespace Bentley.DgnPlatformNET.Elements
    {
    public abstract partial class Element
        {
        /// <summary>The stand-in's elements stand alone in their model.</summary>
        public Element ParentElement { get { return null; } }
        public bool IsGraphics { get { return true; } }
        }
    }

namespace Bentley.DgnPlatformNET.DgnEC
    {
    public partial class DgnECInstance
        {
        public Element GetElement () { return null; }
        }

    public partial class DgnECManager
        {
        /// <summary>The stand-in copies no XAttributes with an element, so there is nothing to skip.</summary>
        public static void SetCopyContextToSkipECXAInstancesFromSchemas (ElementCopyContext context, IList<string> schemaFullNames) { }
        }
    }
