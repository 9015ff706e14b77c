// Written from its callers (MainWindow, MainAppWindow): collects the IMenu exports of this program through MEF
// and hands them out per tray section, each in its "Order".
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using Bentley.Connect.Client.Menus.Interface;

namespace Bentley.Connect.Client.Menus
{
    internal class MenuManager
    {
#pragma warning disable 0649
        [ImportMany(typeof(IMenu))]
        IEnumerable<System.Lazy<IMenu, IMenuMetadata>> m_menus;
#pragma warning restore 0649

        /// <summary>Composes the menu entries; called once, right after the manager is made.</summary>
        internal void Load()
        {
            using (var catalog = new AssemblyCatalog(typeof(MenuManager).Assembly))
            using (var container = new CompositionContainer(catalog))
                container.ComposeParts(this);
        }

        List<IMenu> OfType(string type)
        {
            return m_menus.Where(m => m.Metadata.Type == type).OrderBy(m => m.Metadata.Order).Select(m => m.Value).ToList();
        }

        internal List<IMenu> UserTrayMenuEntries { get { return OfType("User"); } }
        internal List<IMenu> UserToolTrayMenuItems { get { return OfType("UserTool"); } }
        internal List<IMenu> HelpInfoTrayMenuItems { get { return OfType("HelpInfo"); } }
        internal List<IMenu> LicensingTrayMenuItems { get { return OfType("Licensing"); } }
        internal List<IMenu> ApplicationTrayMenuEntries { get { return OfType("Application"); } }
    }
}
