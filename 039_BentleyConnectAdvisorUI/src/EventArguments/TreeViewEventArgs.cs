/*
 * Carries knowledge map JSON and a flag string to tree view handlers.
 */
using System;

namespace Bentley.Connect.Advisor.UI.EventArguments
{
    public class TreeViewEventArgs : EventArgs
    {
        public string KnowledgeMapJSON { get; set; }
        public string flag { get; set; }
    }
}
