using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Bentley.DesignSync.Interfaces;

namespace Bentley.DesignSync.Controls
    {
    /// <summary>
    /// Keeps the tab page plugins of a differencing control and passes the control's selection and decisions to each.
    /// </summary>
    public class PluginManager
        {
        private readonly List<ITabPagePlugin> m_plugins = new List<ITabPagePlugin>();

        public IList<ITabPagePlugin> TabPagePlugins { get { return m_plugins; } }

        public void RegisterTabPagePlugin(ITabPagePlugin plugin)
            {
            if (null != plugin && !m_plugins.Contains(plugin))
                m_plugins.Add(plugin);
            }

        /// <summary>Creates the plugin of the named type from the named assembly and registers it.</summary>
        public void RegisterTabPagePlugin(string assemblyName, string typeName)
            {
            Type type = Assembly.Load(assemblyName).GetType(typeName, true);
            RegisterTabPagePlugin((ITabPagePlugin)Activator.CreateInstance(type));
            }

        /// <summary>Initializes each plugin with the control and puts its pages on the tab control.</summary>
        public void AddTabPages(IDifferencingControlBase differencingControl, TabControl tabControl)
            {
            tabControl.TabPages.Clear();
            foreach (ITabPagePlugin plugin in m_plugins)
                {
                plugin.Initialize(differencingControl);
                if (null == plugin.TabPages)
                    continue;
                foreach (TabPage page in plugin.TabPages)
                    tabControl.TabPages.Add(page);
                }
            }

        public void SelectionChanged(IList<IObjectStatus> diffItems) { foreach (ITabPagePlugin p in m_plugins) p.SelectionChanged(diffItems); }
        public void SelectionCleared() { foreach (ITabPagePlugin p in m_plugins) p.SelectionCleared(); }
        public void AcceptChanges() { foreach (ITabPagePlugin p in m_plugins) p.AcceptChanges(); }
        public void RejectChanges() { foreach (ITabPagePlugin p in m_plugins) p.RejectChanges(); }
        }
    }
