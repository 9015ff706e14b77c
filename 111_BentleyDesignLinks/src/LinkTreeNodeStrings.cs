/*
 * Shared name strings for the two kinds of link tree node.
 */
using System;

namespace Bentley.DesignLinks
{
    internal static class LinkTreeNodeStrings
    {
        public static readonly String Branch = "Branch";
        public static readonly String Leaf = "Leaf";
    }
}
