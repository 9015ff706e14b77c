/*
 * Holds the element names used in link tree XML records, so the code that writes them and the code
 * that reads them share one spelling. Serializer looks up the tree key, file path, model name and
 * tree name of a spec by these names.
 */
using System;

namespace Bentley.DesignLinks
{
    internal static class XmlTag
    {
        /// <summary>
        /// The value differs from the field name: the XML contains DgnLinkNode, not
        /// DesignLinksRoot.
        /// </summary>
        public static readonly String DesignLinksRoot = "DgnLinkNode";
        public static readonly String NodeData = "NodeData";
        public static readonly String ChildList = "ChildList";
        public static readonly String Name = "Name";
        public static readonly String NodeType = "NodeType";
        public static readonly String Handler = "Handler";
        public static readonly String AttrID = "AttrID";
        public static readonly String ParentAttrID = "ParentAttrID";
        public static readonly String LinkData = "LinkData";
        public static readonly String LinkSetData = "LinkSetData";
        public static readonly String HandlerData = "HandlerData";
        public static readonly String UserDataList = "UserDataList";
        public static readonly String UserData = "UserData";
        public static readonly String AppID = "AppID";
        public static readonly String SubID = "SubID";
        public static readonly String ValidFlag = "ValidFlag";
        public static readonly String LinkTreeRoot = "LinkTreeRoot";
        public static readonly String LinkTreeSpec = "LinkTreeSpec";
        public static readonly String LinkTreeNodes = "LinkTreeNodes";
        public static readonly String LinkTreeNode = "LinkTreeNode";
        /// <summary>
        /// Serializer reads this element and the three after it as text, and this element's text
        /// must parse as an integer.
        /// </summary>
        public static readonly String LinkTreeKey = "LinkTreeKey";
        public static readonly String LinkTreeName = "LinkTreeName";
        public static readonly String LinkTreeFilePath = "LinkTreeFilePath";
        public static readonly String LinkTreeModelName = "LinkTreeModelName";

    }
}
