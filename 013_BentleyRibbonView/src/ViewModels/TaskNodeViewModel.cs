/*
 * Builds a tree of view models over XDataTreeNode task containers, with each node holding its
 * parent and a fixed list of children. The constructor recurses through child nodes, resolving
 * each one to its effective task container node and keeping only those that pass its container,
 * UIType and visibility checks. Setting IsExpanded to true walks up the parent chain, so expanding
 * a node opens all its ancestors. Menu images come from a depth-first search over ToolContainer
 * icon properties, with a blank image as the fallback.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using Bentley.DgnPlatformNET.XDataTree;
using Bentley.ECObjects.Instance;
using Bentley.MstnPlatformNET.GUI;
using Bentley.MstnPlatformNET.Ribbon;
using Bentley.MstnPlatformNET.Ribbon.Models;
using Bentley.MstnPlatformNET.Ribbon.ViewModels;
using Bentley.MstnPlatformNET.XDataTree;
using DgnlibUserInterfaceManager = Bentley.DgnPlatformNET.XDataTree.DgnlibUserInterfaceManager;

namespace Bentley.RibbonView.ViewModels
{
	public class TaskNodeViewModel : Bentley.UI.Mvvm.ObservableObject, ISupportUniqueOccurrence, ISupportsRibbonItemType
	{
		/// <summary>
		/// Set once in the constructor. It stays null when the constructor receives a null node,
		/// because the constructor returns before assigning it.
		/// </summary>
		private readonly ReadOnlyCollection<TaskNodeViewModel> m_tvmChildren;
		private readonly TaskNodeViewModel m_parentTaskViewModel;
		private readonly XDataTreeNode m_taskNode;
		private readonly string m_Name;
		private bool m_IsExpanded;
		private bool m_IsSelected;

		/// <summary>
		/// The setter ignores writes. The label is always the node name captured at construction.
		/// </summary>
		public string UniqueOccurrenceLabel
		{
			get
			{
				return this.m_Name;
			}
			set
			{
			}
		}

        /// <summary>
        /// Computed from the wrapped node on every read, and the setter discards any assigned
        /// value.
        /// </summary>
        public string UniqueOccurrenceName
        {
            get
            {
                return UserInterfaceMgr.GetToolPathString(this.m_taskNode);
            }
            set
            {
                
            }
        }

		/// <summary>
		/// Null for a root node, which is how IsRootNode decides.
		/// </summary>
		public ISupportUniqueOccurrence ParentOccurence
		{
			get
			{
				return this.m_parentTaskViewModel;
			}
            set
            {
                
            }
		}

		public RibbonItemType ItemType
		{
			get
			{
				return RibbonItemType.Task;
			}
		}

		public TaskNodeViewModel(XDataTreeNode dataNode)
		:this(dataNode, null, false, false)
		{
		}

		/// <summary>
		/// Returns true when there are no children. A child whose effective container cannot be
		/// resolved (null) is skipped rather than failing the check. For example, [container,
		/// unresolved] gives true, while [container, non-container] gives false.
		/// </summary>
		public static bool AllChildNodesAreContainers(XDataTreeNode parentDataNode)
		{
		    foreach (XDataTreeNode node in parentDataNode.ChildNodes)
			{
                XDataTreeNode effectiveNode = UserInterfaceMgr.GetEffectiveTaskContainerNode(node);
                if (null != effectiveNode && !effectiveNode.AllowChildren)
                    return false;
            }
            return true;
        }

		/// <summary>
		/// Returns null only when the node has no base-class instance. Every other path ends with
		/// an icon or the blank image.
		/// </summary>
		private static Image GetMenuImageForTaskNode(XDataTreeNode dtNode)
		{
			string FonString = null;
			Int32 Fontno = 0;
			Int32 Ch = 0;
			string BitMapName = null;
			Bentley.ECObjects.Instance.IECInstance taskContainerInst = dtNode.GetECInstanceByClassName(DgnlibUserInterfaceManager.BaseClassName);
			if (taskContainerInst == null)
				return null;

			string uiType = taskContainerInst["UIType"].StringValue;
			string iconType;
			Bentley.ECObjects.Instance.IECPropertyValue iECPropertyValue;
			IconSpecification iconSpec;
			Image retImg, retObj_28, retObj_727, retObj_782;
			Bentley.ECObjects.Instance.IECValueContainer ec1;
			RscIconSpec rscIconSpec_1;
			// Nodes that are not ToolContainers, and ToolContainers with ShowIcon false, skip
			// straight to the blank image. The UIType match ignores case.
			if (string.Equals(uiType, "ToolContainer", StringComparison.InvariantCultureIgnoreCase))
			{
				bool boo;
				boo = Bentley.ECObjects.Instance.ECInstanceHelper.GetInstanceBoolValue(taskContainerInst, "ToolContainer.ShowIcon", defaultValue: true);
				if (boo == true)
				{
						iconType = Bentley.ECObjects.Instance.ECInstanceHelper.GetInstanceStringValue(taskContainerInst, "ToolContainer.Icon.NamedToolType", defaultValue: "BitMapIcon");
					// Unlike the UIType match, this comparison is case-sensitive. Any other value,
					// including a differently cased "BitMapIcon", takes the resource-icon branch.
					if (iconType.Equals("BitMapIcon"))
					{
						BitMapName = "Blank";
						iECPropertyValue = taskContainerInst.GetPropertyValue("ToolContainer.Icon.BitMapIcon.BitMapName");
						if (iECPropertyValue != null && !iECPropertyValue.IsNull)
						{
							BitMapName = iECPropertyValue.StringValue;
							iconSpec = new IconSpecification(BitMapName);
							retImg = ImageHelper.GetImageFromImageSource(iconSpec.SmallImage);
							if (retImg != null)
								return retImg;
						}
					}
					else
					{
						ec1 = taskContainerInst.GetPropertyValue("ToolContainer.Icon.RscIcon") as Bentley.ECObjects.Instance.IECValueContainer;
						if (ec1!=null &&RibbonHelper.GetResourceBasedIconData(ec1, ref FonString, ref Fontno, ref Ch))
						{
							rscIconSpec_1 = new RscIconSpec(IconType.Rsc, Ch, FonString);
							retObj_28 = ImageHelper.GetImageFromImageSource(ImageHelper.GetIconImageSource(rscIconSpec_1, IconSize.Small));
							if (retObj_28 != null)
								return retObj_28;
						}
                    }
					// Reached only when the node's own icon produced no image. The search stops at
					// the first child that has a base-class instance, even if that child only
					// yields the blank image.
					if (dtNode.ChildNodes.Count > 0)
					{
						// search the child nodes
						foreach (XDataTreeNode child in dtNode.ChildNodes)
						{
							retObj_727 = GetMenuImageForTaskNode(child);
							if (retObj_727 != null)
							{
								return retObj_727;
							}
						}
					}
				}
			}
			retObj_782 = ImageHelper.GetBlankMenuImage(IconSize.Small);
			return retObj_782;
		}

        internal Image GetMenuImageForTask()
        {
            return GetMenuImageForTaskNode(TaskDataTreeNode);
        }

		/// <summary>
		/// loadChildTools decides whether non-container nodes become children.
		/// allChildNodesMustBeContainers is applied only to this node's direct children and is
		/// passed as false to all deeper levels.
		/// </summary>
		public TaskNodeViewModel(XDataTreeNode parentDataNode, TaskNodeViewModel parent, bool loadChildTools = false, bool allChildNodesMustBeContainers = false)
		{
			this.m_taskNode = parentDataNode;
			this.m_parentTaskViewModel = parent;
			this.m_Name = parentDataNode != null ? parentDataNode.Name : null;
			List<TaskNodeViewModel> list = new List<TaskNodeViewModel>();
			// With a null node, Name and Children both stay null.
			if (parentDataNode == null)
			{
				return;
			}
			foreach (XDataTreeNode current in parentDataNode.ChildNodes)
			{
				// Children wrap the effective container node rather than the raw child node, so a
				// child's TaskDataTreeNode may differ from the entry in ChildNodes.
				XDataTreeNode effectiveTaskContainerNode = UserInterfaceMgr.GetEffectiveTaskContainerNode(current);
				if (effectiveTaskContainerNode != null)
				{
					if (effectiveTaskContainerNode.AllowChildren)
					{
						if (!allChildNodesMustBeContainers || TaskNodeViewModel.AllChildNodesAreContainers(effectiveTaskContainerNode))
						{
							ECObjects.Instance.IECInstance eCInstanceByClassName = effectiveTaskContainerNode.GetECInstanceByClassName(DgnlibUserInterfaceManager.BaseClassName);
							if (eCInstanceByClassName != null)
							{
								string stringValue = eCInstanceByClassName["UIType"].StringValue;
								if (!string.IsNullOrWhiteSpace(stringValue))
								{
									ItemVisibilitySpec itemVisibilitySpec = RibbonViewModelHelper.CreateItemVisibilitySpec(eCInstanceByClassName, stringValue);
									// A missing visibility spec counts as visible.
									if (itemVisibilitySpec == null || itemVisibilitySpec.IsVisible())
									{
										list.Add(new TaskNodeViewModel(effectiveTaskContainerNode, this, loadChildTools, false));
									}
								}
							}
						}
					}
					else
					{
						// Leaf tools are included only on request. They are built with
						// loadChildTools false, so any nodes below them contribute containers
						// only.
						if (loadChildTools)
						{
							list.Add(new TaskNodeViewModel(effectiveTaskContainerNode, this, false, false));
						}
					}
				}
			}
			this.m_tvmChildren = new ReadOnlyCollection<TaskNodeViewModel>(list);
		}

		public ReadOnlyCollection<TaskNodeViewModel> Children
		{
			get
			{
				return this.m_tvmChildren;
			}
		}

		public string Name
		{
			get
			{
				return this.m_Name;
			}
		}

		public XDataTreeNode TaskDataTreeNode
		{
			get
			{
				return this.m_taskNode;
			}
		}

		public bool IsExpanded
		{
			get
			{
				return this.m_IsExpanded;
			}
			set
			{
				// Notification fires only on an actual change.
				if (value != this.m_IsExpanded)
				{
					this.m_IsExpanded = value;
					base.NotifyOfPropertyChange<bool>(() => IsExpanded);
				}
				// This runs even when the value did not change, and it recurses through each
				// ancestor's setter up to the root. Setting false never collapses ancestors.
				if (this.m_IsExpanded && this.m_parentTaskViewModel != null)
				{
					this.m_parentTaskViewModel.IsExpanded = true;
				}
			}
		}

		public bool IsSelected
		{
			get
			{
				return this.m_IsSelected;
			}
			set
			{
				if (value != this.m_IsSelected)
				{
					this.m_IsSelected = value;
					base.NotifyOfPropertyChange<bool>(() => IsSelected);
				}
			}
		}

		/// <summary>
		/// True only for a root node that allows children and whose base-class instance has
		/// VerboseTask set. A missing property defaults to false.
		/// </summary>
		public bool IsWorkflowTask
		{
			get
			{
				if (!this.IsRootNode)
				{
					return false;
				}
				if (!this.m_taskNode.AllowChildren)
				{
					return false;
				}
				ECObjects.Instance.IECInstance eCInstanceByClassName = this.m_taskNode.GetECInstanceByClassName(DgnlibUserInterfaceManager.BaseClassName);
				if (null == eCInstanceByClassName)
				{
					return false;
				}
				return Bentley.ECObjects.Instance.ECInstanceHelper.GetInstanceBoolValue(eCInstanceByClassName, "ToolContainer.VerboseTask", false);
			}
		}

		public bool IsRootNode
		{
            get { return null == this.m_parentTaskViewModel; }
		}

		public TaskNodeViewModel Parent
		{
            get { return this.m_parentTaskViewModel; } 
		}

		/// <summary>
		/// This sets only the immediate parent, but the IsExpanded setter then expands every
		/// ancestor above it.
		/// </summary>
		public static void EnsureParentIsExpanded(TaskNodeViewModel node)
		{
			if (node == null || node.Parent == null)
			{
				return;
			}
			node.Parent.IsExpanded = true;
		}
	}
}
