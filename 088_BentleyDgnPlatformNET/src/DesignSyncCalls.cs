// Members of Bentley.DgnPlatformNET that the DesignSync design-file connection (099, Bentley.DesignSync) calls,
// over the CAD platform stand-in (stubs/DgnPlatform). The design history is the stand-in's
// (DesignHistoryStore): revisions with their numbers, users and descriptions, but no element changes. Its design
// files hold no complex children, so an element has no parent.
using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.DgnPlatform.DgnHistory;
using Bentley.DgnPlatformNET.Elements;

namespace Bentley.DgnPlatformNET
    {
    public partial class DesignHistory
        {
        static unsafe Bentley.DgnPlatform.DgnFile* Native (DgnFile file) { return DgnFile.GetNativeDgnFileP (file, false); }

        static StatusInt Status (bool ok) { return ok ? StatusInt.Success : StatusInt.Error; }

        public static unsafe StatusInt InitializeHistory (DgnFile file, string description) { return Status (DesignHistoryStore.Initialize (Native (file))); }

        unsafe IList<string[]> Revisions { get { return DesignHistoryStore.List (Native (m_dgnFile)); } }

        /// <summary>The newest revision's number ("" without revisions).</summary>
        public RevisionNumber GetTip () { return new RevisionNumber (0 == Revisions.Count ? "" : Revisions[Revisions.Count - 1][0]); }
        public RevisionNumber GetEarliest () { return new RevisionNumber (0 == Revisions.Count ? "" : Revisions[0][0]); }

        /// <summary>The revisions from first to last, oldest first.</summary>
        public RevisionInformation[] GetRevisions (RevisionNumber first, RevisionNumber last)
            {
            IList<string[]> all = Revisions;
            int from = all.ToList ().FindIndex (r => r[0] == first.Format ()), to = all.ToList ().FindIndex (r => r[0] == last.Format ());
            return from < 0 || to < from ? new RevisionInformation[0] : all.Skip (from).Take (to - from + 1).Select (r => new RevisionInformation (r[0], r[1], r[2])).ToArray ();
            }

        /// <summary>The stand-in records no element changes, so a file has none uncommitted.</summary>
        public bool CheckUncommittedChanges (bool force) { return false; }

        public unsafe StatusInt CombineRevisions (RevisionNumber first, RevisionNumber last, CommitDescription description) { return Status (DesignHistoryStore.Combine (Native (m_dgnFile), first.Format (), last.Format (), description?.Description)); }

        public unsafe StatusInt Commit (RevisionInformation revision, CommitDescription description, bool isMajor)
            {
            return Status (null != DesignHistoryStore.Commit (Native (m_dgnFile), string.IsNullOrEmpty (revision?.User) ? Environment.UserName : revision.User, description?.Description, isMajor));
            }
        }

    public partial class RevisionNumber
        {
        private string m_text;

        internal RevisionNumber (string text) { m_text = text; }

        public string Format () { return m_text ?? ""; }
        }

    public partial class RevisionInformation
        {
        private RevisionNumber m_number;
        private string m_user, m_description;

        internal RevisionInformation (string number, string user, string description)
            {
            m_number = new RevisionNumber (number);
            m_user = user;
            m_description = description;
            }

        public RevisionNumber GetRevisionNumber () { return m_number; }
        public string User { get { return m_user ?? ""; } }
        public string Description { get { return m_description ?? ""; } }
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
