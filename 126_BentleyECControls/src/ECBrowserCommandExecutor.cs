using System;
using System.Collections.Generic;
using Bentley.Collections;
using Bentley.ECSystem;
using Bentley.ECSystem.Plugin;
using Bentley.ECSystem.Repository;
using Bentley.EC.AbstractUI;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using System.Windows.Forms;
using Bentley.UI.Controls.WinForms;
using System.Globalization;

namespace Bentley.EC.Controls {
  class ECBrowserCommandExecutor : IAUICommandExecutorExtension {
    #region IAUICommandExecutorExtension Members

    /// <summary>
    /// Execute the command and return true if we handle it.
    /// </summary>
    /// <param name="connection">Current RepositoryConnection</param>
    /// <param name="commandID">Command ID from an item in the Context Menu.</param>
    /// <param name="parameters">List of parameters that were passed to the Command Manager</param>
    /// <returns>True if we handle it, false otherwise</returns>
    public bool ExecuteCommand(RepositoryConnection connection, string commandID, IExtendedParameters parameters) {
      if ((null == connection) || (null == parameters))
        return false;

      // We expect to see the AUIDisplayItem List inside the parameters asociated with the key ECBCommandSelectedItems in this example.
      // This may vary depending in the implementation of the Command Manager.
      IList<AUIDisplayItem>  items;
      // Without the selected items under this key no command can run, so the command is reported
      // as not handled.
      if (!parameters.TryGetValueAs<IList<AUIDisplayItem>>("ECBCommandSelectedItems", out items) || null == items)
        return false;
      bool result = false;

      // Each command catches its own exceptions, then logs them and shows them to the user; the
      // result stays false in that case, so a failure reads as not handled.
      switch (commandID) {
        case "ECBDeleteCommand":
          try {
            result = ExecuteDelete(connection, items);
          } catch (Exception exc) {
            Logger.Instance.error(string.Format(CultureInfo.InvariantCulture, "ECBrowser: error deleting items {0}\n\n{1}", exc.Message, exc.StackTrace));
            RightToLeftAwareMessageBox.Show(string.Format(CultureInfo.CurrentCulture, LocalizedStrings.DeleteMenuDeleteError, exc.Message), LocalizedStrings.ErrorBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error); 
          }
          break;
        case "SetAsRootCommand":
          try {
            result = ExecuteSetAsRootCommand(connection, items);
          } catch (Exception exc) {
            Logger.Instance.error(string.Format(CultureInfo.InvariantCulture, "ECBrowser: error occurred while setting root filter: {0}\n\n{1}", exc.Message, exc.StackTrace));
            RightToLeftAwareMessageBox.Show(string.Format(CultureInfo.CurrentCulture, LocalizedStrings.SetAsRootMenuError, exc.Message), LocalizedStrings.ErrorBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error); 
          }
          break;
        case "ClearRootFilterCommand":
          try {
            result = ExecuteClearRootFilterCommand(connection);
          } catch (Exception exc) {
            Logger.Instance.error(string.Format(CultureInfo.InvariantCulture, "ECBrowser: error occurred while clearing root filter: {0}\n\n{1}", exc.Message, exc.StackTrace));
            RightToLeftAwareMessageBox.Show(string.Format(CultureInfo.CurrentCulture, LocalizedStrings.ClearRootFilterMenuError, exc.Message), LocalizedStrings.ErrorBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error); 
          }
          break;
        default:
          // Unknown command IDs return false, so another executor can take them.
          return false;
      }

      return result;
    }
    #endregion

    private static bool ExecuteSetAsRootCommand(RepositoryConnection connection, IList<AUIDisplayItem> items) {
      //check if we can save
      PersistenceServicePolicy connectionPolicy = PersistenceServiceFactory.GetService().GetRepositoryConnectionPolicy(connection, null);
      if (!connectionPolicy.Insertable.Supported) {
        //no insert support
        return false;
      }

      // This maps a schema name without its version to the class names chosen as roots in that
      // schema.
      IDictionary<string, IList<string>> rootClasses = new Dictionary<string, IList<string>>();
      foreach (AUIDisplayItem item in items) {
        // A single selected item that is not a class cancels the whole command, and nothing is
        // saved.
        if (!ECBrowserCommandManagerExtension.IsClass(item))
          return false;

        string schemaName;
        int major, minor;
        // Items whose full schema name does not parse are skipped without notice.
        if (ECObjects.ECObjects.ParseFullSchemaName(out schemaName, out major, out minor, item.Key.SchemaName)) {
          IList<string> classNames = null;
          if (!rootClasses.TryGetValue(schemaName, out classNames)) {
            classNames = new List<string>();
            rootClasses[schemaName] = classNames;
          }

          classNames.Add(item.Key.ClassName);
        }
      }

      //find all other schemas and add them as 'none'
      IList<IECSchema> schemas = PersistenceServiceFactory.GetService().GetConnectionSchemas(connection);
      foreach (IECSchema schema in schemas) {
        // Every schema with no chosen root gets the single entry "none", so the filter hides all
        // of its top-level classes.
        if (!rootClasses.ContainsKey(schema.Name))
          rootClasses.Add(schema.Name, new List<string>(new string[]{"none"}));
      }

      //format the string
      string newRootString = ECBSettings.TopLevelItemFilterHelper.FormatTopLevelClassFilterString(rootClasses);

      //write it to the db
      if (!ECBSettings.TopLevelItemFilterHelper.SaveTopLevelClassFilterToRepository(connection, newRootString, null))
        return false;

      //read it back and make sure it is still the same (check for race condition)
      string curStr; int lastISN;
      if (!ECBSettings.TopLevelItemFilterHelper.ReadTopLevelClassFilterFromRepository(connection, out curStr, out lastISN, null))
        return false;

      // If another writer changed the value between our save and our read, we write again with the
      // next sequence number so that our value becomes the latest.
      if (curStr != newRootString) {
        //there was a race condition and we need to rewrite our value
        if (!ECBSettings.TopLevelItemFilterHelper.SaveTopLevelClassFilterToRepository( connection, newRootString, lastISN + 1, null))
          return false;
      }

      return true;
    }

    private static bool ExecuteClearRootFilterCommand(RepositoryConnection connection) {
      //check if we can delete
      PersistenceServicePolicy connectionPolicy = PersistenceServiceFactory.GetService().GetRepositoryConnectionPolicy(connection, null);
      if (!connectionPolicy.Deleteable.Supported) {
        //no delete support
        return false;
      }

      //delete all top level item filters
      ECBSettings.ECSettingsManager.Instance.RemoveSettings( connection, "TopLevelItemsFilter", null);

      //read back last repository set to see if we need to write back so
      //that other plugin instances can see this value
      string curStr; int lastISN;
      // The settings are already removed at this point, so a failed read still counts as success.
      if (!ECBSettings.TopLevelItemFilterHelper.ReadTopLevelClassFilterFromRepository(connection, out curStr, out lastISN, null))
        return true; //there was an error, but our stuff <is> deleted.
      
      // Writing an empty string is only needed when a non-empty filter is still stored, so that
      // other plugin instances see it cleared.
      if (string.IsNullOrEmpty(curStr))
        return true;

      if (!ECBSettings.TopLevelItemFilterHelper.SaveTopLevelClassFilterToRepository(connection, string.Empty, lastISN + 1, null))
        return false;

      return true;
    }

    private static bool ExecuteDelete(RepositoryConnection connection, ICollection<AUIDisplayItem> items) {
      if (null == items || null == connection)
        return false;

      ECQuery query = FillQueryClassesAndIDs(connection, items);
      if (null == query)
        return false;

      // Only identity is needed to delete, so no properties are loaded.
      query.SelectClause.SelectAllProperties = false;
      using (QueryResults results = PersistenceServiceFactory.GetService().ExecuteQuery(connection, query, 1000)) {
        // create a changeset and fill it with the constructed instances to delete
        using (ChangeSet changeset = new ChangeSet()) {
          foreach (IECInstance instance in results.ElementsInAllPages) {
            // One instance that cannot be deleted stops the whole operation before anything is
            // committed.
            if (PersistenceServiceFactory.GetService().GetInstancePolicy(connection, instance, null).Deleteable.Supported
                && !instance.IsReadOnly)
              changeset.Add(instance, ChangeSetElementState.Deleted);
            else {
              RightToLeftAwareMessageBox.Show(LocalizedStrings.DeleteMenuInstancesReadOnly, LocalizedStrings.ErrorBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
              return false;
            }
          }
          try {
            // execute the changeset to perform the deletes
            PersistenceServiceFactory.GetService().CommitChangeSet(connection, changeset);
          } catch (ApplicationException ex) {
            Logger.Instance.error(string.Format(CultureInfo.InvariantCulture, "ECBrowser: error deleting items {0}n\n{1}", ex.Message, ex.StackTrace));
            // verify which, if any, instances were actually deleted and refresh accordingly
            using (QueryResults verify = PersistenceServiceFactory.GetService().ExecuteQuery(connection, query, 1000)) {
              // A commit failure may still have removed rows, so the query runs again and the
              // counts are compared. Example: results 5, verify 5 means none were deleted; verify
              // 0 means all were; verify 2 means 3 were.
              if (verify.Count >= results.Count && verify.Count != 0) { // if counts are equal or query returns more rows than the delete query, none were deleted
                RightToLeftAwareMessageBox.Show(string.Format(CultureInfo.CurrentCulture, LocalizedStrings.DeleteMenuNoneDeleted, ex.Message), LocalizedStrings.ErrorBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
              } else if (verify.Count == 0 && results.Count != 0) // if verify query returns none but delete query returns some, they were all deleted - the delete actually worked in this case
                RightToLeftAwareMessageBox.Show(string.Format(CultureInfo.CurrentCulture, LocalizedStrings.DeleteMenuAllDeleted, ex.Message), LocalizedStrings.ErrorBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
              else if (verify.Count < results.Count && verify.Count != 0) { // if verify returns some, but less than the amount from the delete query, some items were deleted - need to refresh these
                RightToLeftAwareMessageBox.Show(string.Format(CultureInfo.CurrentCulture, LocalizedStrings.DeleteMenuSomeDeleted, ex.Message, verify.Count, results.Count), LocalizedStrings.ErrorBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // remove the ones that were deleted and setup for a shallow refresh
                foreach (IECInstance instance in verify.ElementsInAllPages) {
                  RemoveItemByInstance(items, instance);
                }
              }
            }
          }
        }
      }

      // Fire events for each of the items that were deleted
      foreach (AUIDisplayItem item in items) {
        TreeNodeDeleteEvent deleteEvent = new TreeNodeDeleteEvent(item, connection);
        deleteEvent.Trigger(false);
      }

      return true;
    }

    private static void RemoveItemByInstance(ICollection<AUIDisplayItem> items, IECInstance instance) {
      if ((items == null) || (instance == null))
        return;

      // Iterating over a copy allows removal from items during the loop. Every item with a
      // matching instance id is removed.
      foreach (AUIDisplayItem item in new List<AUIDisplayItem>(items)) {
        if (item.Key.InstanceId == instance.InstanceId)
          items.Remove(item);
      }
    }

    /// <summary>
    /// Helper method to fill the query with the classes and instanceIds of the items in the query
    /// </summary>
    /// <param name="connection">Repository connection to query with</param>
    /// <param name="items">The items which will be converted into the ECInstances in the query</param>
    /// <returns>The query to get data for all the items</returns>
    internal static ECQuery FillQueryClassesAndIDs(RepositoryConnection connection, ICollection<AUIDisplayItem> items) {
      // construct a query using the classes in items
      if (null == items || items.Count <= 0) {
        return null;
      }

      List<string> instanceIds = new List<string>();
      IDictionary<string, IECSchema> retrievedSchemas = new Dictionary<string, IECSchema>(); // so we don't look up the same Schemas multiple times
      IECSchema schema;
      ECQuery query = new ECQuery();
      query.SelectClause.SelectAllProperties = false;
      foreach (AUIDisplayItem item in items) {
        // The whole selection is refused when any item is not an instance.
        if (!ECBrowserCommandManagerExtension.IsInstance(item)) {
          RightToLeftAwareMessageBox.Show(String.Format(CultureInfo.CurrentCulture, LocalizedStrings.DeleteMenuNotInstances, item.Label), LocalizedStrings.ErrorBoxTitle);
          return null;
        }

        string schemaName = item.Key.SchemaName;
        if (!retrievedSchemas.TryGetValue(schemaName, out schema)) {
          schema = PersistenceServiceFactory.GetService().LocateSchema(connection, schemaName, SchemaMatchType.Exact);
          // The cache key is FullName while lookups use item.Key.SchemaName, so the cache only
          // hits when those two strings are the same.
          retrievedSchemas.Add(schema.FullName, schema); // we need to add the schema in the format given
        }

        IECClass ecClass = schema[item.Key.ClassName];
        // Each class is added as a search class only once, even when many items share it.
        if (!IsClassInEnum(ecClass, query.Classes)) {
          query.SearchClasses.Add(new SearchClass(ecClass));
        }
        if (!instanceIds.Contains(item.Key.InstanceId))
          instanceIds.Add(item.Key.InstanceId);
      }
      // Duplicate ids are dropped, and the single id expression covers all the search classes.
      ECInstanceIdExpression idExp = new ECInstanceIdExpression(instanceIds.ToArray());
      query.WhereClause.Add(idExp);

      return query;
    }

    private static bool IsClassInEnum(IECClass ecClass, IEnumerable<IECClass> classes) {
      foreach (IECClass iecClass in classes) {
        // This compares references, so two equal classes held as separate objects would not match.
        if (iecClass == ecClass) { return true; }
      }
      return false;
    }
  }
}
