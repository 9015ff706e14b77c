/*
 * Checks how a ChangeSet records instance states: one instance added as new, one that becomes
 * modified after being added, and one marked deleted. It also checks the per-instance queries, the
 * enumerators and the rule that an instance is added only once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Xunit;

namespace Bentley.EC.Persistence.Tests
{
    public class ChangeSetTests
    {
        [Fact]
        public void ChangeSetCollectsInsertedModifiedAndDeletedInstances()
        {
            ECSchema schema;
            ECClass widget = TestSchema.CreateWidgetClass(out schema);
            IECInstance inserted = TestSchema.Widget(widget, "n", "new", 1);
            IECInstance modified = TestSchema.Widget(widget, "m", "gear", 7);
            IECInstance deleted = TestSchema.Widget(widget, "d", "cog", 3);

            ChangeSet changeSet = new ChangeSet();
            changeSet.Add(inserted, ChangeSetElementState.New);
            // Added with no state given, the instance is not reported modified until one of its
            // values changes.
            changeSet.Add(modified);
            changeSet.Add(deleted);
            Assert.False(changeSet.IsModified(modified));

            // Setting a value of an instance in the set marks it modified, with that property changed.
            modified["Size"].IntValue = 9;
            changeSet.MarkDeleted(deleted);

            // Count still includes the deleted instance, since marking it keeps it in the set.
            Assert.Equal(3, changeSet.Count);
            Assert.True(changeSet.HasChanges);
            Assert.True(changeSet.IsMarkedNew(inserted));
            Assert.Equal(ChangeSetElementState.Modified, changeSet.GetState(modified));
            Assert.True(changeSet.IsMarkedForDeletion(deleted));
            List<string> changed = new List<string>();
            IEnumerator<IECPropertyValue> properties = changeSet.GetChangedPropertiesEnumerator(modified);
            while (properties.MoveNext())
                changed.Add(properties.Current.AccessString);
            Assert.Equal(new[] { "Size" }, changed);
            // The exclude-non-deleted flag keeps only instances marked for deletion, here "d".
            Assert.Equal(new[] { "d" }, changeSet.GetEnumerable(ChangeSetEnumeratorFlags.ExcludeNonDeletedElements).Select(i => i.InstanceId));

            // An instance is in a change set once.
            Assert.Throws<ArgumentException>(() => changeSet.Add(modified));
        }
    }
}
