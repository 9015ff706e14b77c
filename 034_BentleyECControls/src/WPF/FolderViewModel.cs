/*
 * Folder node of the navigation tree, shown by its Name, which lazily supplies a NavNode
 * describing it as a search folder that has children.
 */
using Bentley.Collections;
using Bentley.EC.Presentation.Navigation;

namespace Bentley.EC.Controls.WPF
{
    internal class FolderViewModel : BaseViewModel
    {
        private const string SearchFolderNodeType = "SearchFolderNodeType";

        private NavNode m_node;
        public FolderViewModel(string folderName)
        {
            Name = folderName;
        }

        public string Name { get; set; }
        public string ImagePath { get; set; }

        public override string ToString()
        {
            return Name;
        }

        public NavNode NavNode
        {
            get
            {
                // The node is built once on first access, so later changes to Name or ImagePath do
                // not reach it. Its id joins SearchFolderNodeType and Name, and the same constant
                // is stored as its display item type.
                if (m_node == null)
                {
                    m_node = new NavNode("StandardDisplayItemTypes", "na.01.00", "na", SearchFolderNodeType + Name);
                    m_node.Label = Name;
                    m_node.CollapsedImageID = ImagePath;
                    m_node.ExpandedImageID = ImagePath;
                    m_node.HasChildren = true;
                    NamedValueAccessor<StandardDisplayItemType, string>.SetIn(m_node.ExtendedDataValueSetter, SearchFolderNodeType);
                }

                return m_node;

            }
        }
    }     
}
