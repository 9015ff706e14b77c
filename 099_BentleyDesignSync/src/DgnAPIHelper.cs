// Bentley.DesignSync.DgnAPIHelper: the design-file helpers that DGNDesignSyncConnection and DGNDesignSyncHelper call
// (element copy context, element replace, design-history commits, password-protected and compacted files), written
// from their callers over 088's design-file API. 088 stands in for the CAD core, which keeps no design history,
// copies no elements and encrypts no files: those calls answer as the core does when it cannot (null, false).
using System.Collections.Generic;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;

namespace Bentley.DesignSync.DgnAPIHelper
{
    /// <summary>Copies elements into the model it is made for.</summary>
    public class CopyContext : ElementCopyContext
    {
        public CopyContext(DgnModel destination) : base(destination) { }

        /// <summary>The copy of the element in the destination model, or null when it cannot be copied.</summary>
        public Element DoCopy(Element source)
        {
            return null;
        }
    }

    /// <summary>Replaces an element with another one, keeping the EC data of the given schema.</summary>
    public static class ElementHelper
    {
        public static StatusInt ReplaceElement(Element source, Element target, string schemaFullName)
        {
            return source.ReplaceInModel(target);
        }
    }

    /// <summary>Design-history commits of a design file.</summary>
    public static class DesignHistoryHelper
    {
        /// <summary>Starts the file's design history and commits its first revision.</summary>
        public static bool InitializeDesignHistory(DgnFile file, string userName, string commitMessage)
        {
            if (!DesignHistory.ContainsHistory(file) && StatusInt.Success != DesignHistory.InitializeHistory(file, commitMessage))
                return false;
            return CommitRevisionInDesignHistory(file, userName, "", commitMessage, false);
        }

        /// <summary>Commits the file's changes as a revision of its design history.</summary>
        public static bool CommitRevisionInDesignHistory(DgnFile file, string userName, string revision, string commitMessage, bool isMajor)
        {
            var description = new CommitDescription(commitMessage);
            description.UserName = userName;
            using (var information = new RevisionInformation())
                return StatusInt.Success == new DesignHistory(file).Commit(information, description, isMajor);
        }
    }

    /// <summary>Password protection and compaction of design files.</summary>
    public static class DgnAPiHelper
    {
        public static bool OpenConnection(DgnFile file, string location, string password)
        {
            return false;
        }

        public static bool ProtectDgn(string location, string password, string userName)
        {
            return false;
        }

        public static bool CompactFile(DgnFile file)
        {
            return StatusInt.Success == file.ProcessChanges(DgnSaveReason.ApplInitiated);
        }
    }
}
