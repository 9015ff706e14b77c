/*
 * Plain data holders: a node pairing a payload with a type string, an ID and value pair, and a
 * tree configuration entry with name, visibility, priority and parent.
 */
namespace Bentley.Structural.PropertyCatalog.UI
{
    /// <summary>
    /// Summary description for DBTreeNode.
    /// </summary>
    public class DBTreeNode
    {
        /// <summary>
        /// Held as object, so readers must cast it back to its runtime type before use.
        /// </summary>
        public object Data;
        public string TypeofNode;

        public DBTreeNode(string typeOfNode,object dataTag)
        {
            TypeofNode = typeOfNode;
            Data = dataTag;
        }
    }

    public class PropCondition
    {
        public string ID;
        public string Value;
        public PropCondition(string id, string value)
        {
            ID = id;
            Value = value;
        }
    }

    class SCORETreeConfigElement
    {
        public string ID;
        public string Parent = "Root"; // default value
        public string Name;
        public bool Visible;
        public int Priority;
        public SCORETreeConfigElement(string strID, string nm, bool bVisible, int priority, string parent)
        {
            ID = strID;
            Name = nm;
            Visible = bVisible;
            Priority = priority;
            // A null or empty parent leaves Parent at its initializer value "Root".
            if (!string.IsNullOrEmpty(parent))
            {
                Parent = parent;
            }
        }
    }
}
