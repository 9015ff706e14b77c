using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Bentley.Collections;
using Bentley.EC.AbstractUI;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Xunit;

namespace Bentley.EC.AbstractUI.Tests
{
    class Item : AUIDisplayItem { }

    // A plug-in's command extension: offers menu items and runs the commands it offers.
    class RenameCommands : IAUICommandManagerExtension, IAUICommandConnectionlessExecutorExtension
    {
        public readonly List<string> Ran = new List<string>();
        public AUICommandItemList GetCommandItems(ECSession session, AUIDisplayItem displayItem, IExtendedParameters context)
        {
            AUICommandItemList list = new AUICommandItemList("Rename", "");
            list.Add(new AUICommandItem("Low", "Low " + displayItem.Label, "") { Priority = 1 });
            list.Add(new AUICommandItem("Rename", "Rename " + displayItem.Label, "") { Priority = 10 });
            return list;
        }
        public bool ExecuteCommand(RepositoryConnection connection, string commandID, IExtendedParameters parameters)
        {
            return ExecuteCommand(commandID, parameters);
        }
        public bool ExecuteCommand(string commandId, IExtendedParameters parameters)
        {
            if (commandId != "Rename") return false;
            Ran.Add(commandId);
            return true;
        }
    }

    class OtherCommands : IAUICommandManagerExtension
    {
        public AUICommandItemList GetCommandItems(ECSession session, AUIDisplayItem displayItem, IExtendedParameters context)
        {
            AUICommandItemList list = new AUICommandItemList("Other", "");
            list.Add(new AUICommandItem("Delete", "Delete", "") { Priority = 5 });
            return list;
        }
    }

    // Copy keeps the instances of the selection given in the context map; paste selects them in the target.
    class InstanceClipboard : IAUIClipboardExtension
    {
        List<IECInstance> m_copied = new List<IECInstance>();
        public void OnCut(ClipboardEventArgs args) { OnCopy(args); }
        public void OnCopy(ClipboardEventArgs args)
        {
            IAUISelectionControl selection = (IAUISelectionControl)args.ContextMap["selection"];
            m_copied = selection.SelectedDisplayItems.Select(i => i.IECInstance).ToList();
        }
        public void OnPaste(ClipboardEventArgs args)
        {
            ((IAUISelectionControl)args.ContextMap["selection"]).SelectIECInstances(m_copied);
        }
    }

    public class AbstractUITests
    {
        [Fact]
        public void CommandExtensionGivesSortedMenuAndRunsItsCommand()
        {
            RenameCommands rename = new RenameCommands();
            OtherCommands other = new OtherCommands();
            AUICommandManager manager = AUICommandManager.GetInstance();
            Assert.True(manager.RegisterExtension(rename));
            Assert.True(manager.RegisterExtension(other));
            Assert.True(AUICommandExecutor.GetInstance().RegisterExtension(rename));
            try
            {
                AUICommandItemList menu = manager.GetCommandItems(null, new Item { Label = "Pump" }, null);
                // Highest priority first; a separator wherever the contributing extension changes.
                Assert.Equal(new[] { "Rename Pump", "", "Delete", "", "Low Pump" },
                             menu.Cast<AUICommandItem>().Select(i => i.Label).ToArray());
                Assert.True(menu[1].IsSeparator);

                Assert.True(AUICommandExecutor.GetInstance().ExecuteCommand("Rename", null));
                Assert.False(AUICommandExecutor.GetInstance().ExecuteCommand("Unknown", null));
                Assert.Equal(new[] { "Rename" }, rename.Ran);
            }
            finally
            {
                manager.UnregisterExtension((IAUICommandManagerExtension)rename);
                manager.UnregisterExtension(other);
                AUICommandExecutor.GetInstance().UnregisterExtension(rename);
            }
        }

        [Fact]
        public void CommandErrorPaths()
        {
            Assert.Throws<ArgumentNullException>(() => AUICommandExecutor.GetInstance().ExecuteCommand(null, null));
            Assert.Throws<ArgumentNullException>(() => AUICommandExecutor.GetInstance().ExecuteCommand((RepositoryConnection)null, "Rename", null));
            // With no extension registered there is no menu.
            Assert.Null(AUICommandManager.GetInstance().GetCommandItems(null, new Item(), null));
        }

        [Fact]
        public void GroupedCriteriaLeaveTheAvailableClassesAsTheyWere()
        {
            ECClass pump = new ECClass("Pump"), valve = new ECClass("Valve");
            ECSchema schema = new ECSchema("Plant", 1, 0, "pl");
            schema.AddClass(pump);
            schema.AddClass(valve);
            AUIQueryBuilder builder = new AUIQueryBuilder(new IECSchema[] { schema });
            builder.AvailableClasses = new List<IECClass> { pump, valve };
            ECProperty tag = new ECProperty("Tag", Bentley.ECObjects.ECObjects.StringType);
            pump.Add(tag);
            // A saved query whose criterion stands in a group.
            WhereCriteria group = new WhereCriteria();
            group.Add(new PropertyExpression(RelationalOperator.EQ, tag, "P-1"));
            ECQuery query = new ECQuery(pump);
            query.WhereClause.Add(group);
            builder.Query = query;

            List<IECClass> potential = builder.GetPotentialClasses();
            Assert.Equal(potential.Distinct().Count(), potential.Count);
            Assert.Equal(new IECClass[] { pump, valve }, builder.AvailableClasses);
        }

        [Fact]
        public void CopiedSelectionPastesIntoAnotherSelection()
        {
            ECClass pump = new ECClass("Pump");
            new ECSchema("Plant", 1, 0, "pl").AddClass(pump);
            List<Item> items = Enumerable.Range(0, 3).Select(n =>
            {
                IECInstance instance = pump.CreateInstance();
                instance.InstanceId = "p" + n;
                return new Item { Label = "Pump " + n, IECInstance = instance };
            }).ToList();

            InstanceClipboard clipboard = new InstanceClipboard();
            AUIClipboardManager manager = AUIClipboardManager.GetInstance();
            Assert.True(manager.RegisterExtension(clipboard));
            try
            {
                AUISelectionControlAdapter source = new AUISelectionControlAdapter(new[] { items[0], items[2] });
                manager.OnCopy(new ClipboardEventArgs(null, this, new Hashtable { { "selection", source } }));

                AUISelectionControlAdapter target = new AUISelectionControlAdapter(items);
                Assert.Equal(3, target.SelectedDisplayItemsCount);
                manager.OnPaste(new ClipboardEventArgs(null, this, new Hashtable { { "selection", target } }));

                Assert.Equal(2, target.SelectedDisplayItemsCount);
                Assert.Equal(new[] { "Pump 0", "Pump 2" }, target.SelectedDisplayItems.Select(i => i.Label).ToArray());
                Assert.Same(items[0], AUISelectionControlAdapter.GetFirstSelectedDisplayItem(target));
            }
            finally
            {
                manager.UnregisterExtension(clipboard);
            }
        }
    }
}
