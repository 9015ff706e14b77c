using System;
using System.Collections.Generic;
using System.Drawing;

namespace Bentley.UI.Controls.WinForms.GroupPanel
{
    /// <summary>
    /// Keeps every live GroupPanel under a Guid, and which GroupPanelContainer owns it, so a drag that carries
    /// only the Guid can find the panel and its container again.
    /// </summary>
    internal sealed class GroupPanelManager
    {
        private static readonly GroupPanelManager s_instance = new GroupPanelManager();
        private readonly Dictionary<Guid, GroupPanel> m_panels = new Dictionary<Guid, GroupPanel>();
        private readonly Dictionary<Guid, GroupPanelContainer> m_owners = new Dictionary<Guid, GroupPanelContainer>();

        public static GroupPanelManager Instance
        {
            get { return s_instance; }
        }

        /// <summary>Registers a panel and returns its new key.</summary>
        public Guid RegisterGroupPanel(GroupPanel groupPanel)
        {
            Guid id = Guid.NewGuid();
            lock (this)
                m_panels[id] = groupPanel;
            return id;
        }

        /// <summary>Forgets a panel and its owner.</summary>
        public void UnregisterGroupPanel(Guid id)
        {
            lock (this)
            {
                m_panels.Remove(id);
                m_owners.Remove(id);
            }
        }

        public void RegisterGroupPanelOwner(Guid id, GroupPanelContainer owner)
        {
            lock (this)
                m_owners[id] = owner;
        }

        public void UnregisterGroupPanelOwner(Guid id)
        {
            lock (this)
                m_owners.Remove(id);
        }

        /// <summary>The panel with the key, or null.</summary>
        public GroupPanel GetGroupPanel(Guid id)
        {
            GroupPanel panel;
            lock (this)
                return m_panels.TryGetValue(id, out panel) ? panel : null;
        }

        /// <summary>The container that owns the panel with the key, or null.</summary>
        public GroupPanelContainer GetGroupPanelOwner(Guid id)
        {
            GroupPanelContainer owner;
            lock (this)
                return m_owners.TryGetValue(id, out owner) ? owner : null;
        }
    }

    /// <summary>
    /// A parent that a GroupPanelContainer may ask to grow or shrink with its content.
    /// </summary>
    public interface IResizableParent
    {
        /// <summary>Gets whether the parent allows its child to resize it.</summary>
        bool AllowParentResize { get; }

        /// <summary>Gets the largest client size the parent can give.</summary>
        Size MaximumPossibleSize { get; }

        /// <summary>Asks the parent to take the given client size.</summary>
        void OnParentResizeRequested(Size requestedClientSize);
    }
}
