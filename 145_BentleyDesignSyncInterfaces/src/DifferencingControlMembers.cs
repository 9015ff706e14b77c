// Members of the DesignSync contracts that the differencing controls (006, Bentley.DesignSync.Controls) call and that
// no other member here holds under another name. Each default is what the control does when the host has no say.
using System.Collections.Generic;
using Bentley.DesignSync.Support;
using Bentley.ECExchange.Differencing;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.EC.Persistence;

namespace Bentley.DesignSync.Interfaces
   {
   public partial class IHostAppDifferencingControl
      {
      /// <summary>Whether the Undecided state is offered; without it an undecided object starts as accepted.</summary>
      virtual public bool UndecideOptionEnabled()
         {
         return true;
         }

      /// <summary>The host's own status collection, or null to let the control build one.</summary>
      virtual public IObjectStatusCollection GetObjectStatusCollection()
         {
         return null;
         }

      /// <summary>The host's text for a control text id (see DifferencingControlStringId), or null for the built-in text.</summary>
      virtual public string GetControlTextString(string id)
         {
         return null;
         }

      /// <summary>The order of the object grid's columns, or null to keep the grid's order.</summary>
      virtual public IList<string> GetObjectGridColumnOrder(IList<string> columnNames, bool hierarchicalGridMode)
         {
         return null;
         }

      /// <summary>Columns the host adds to the object grid, or null for none.</summary>
      virtual public IList<IUserGridColumn> GetObjectGridUserColumns()
         {
         return null;
         }

      /// <summary>The value of a host column for an instance, or null for none.</summary>
      virtual public object GetObjectGridUserValue(IECInstance ecInstance, string columnName)
         {
         return null;
         }

      /// <summary>Whether every row of a newly listed set of objects starts ticked.</summary>
      virtual public bool SelectObjectGridInstances(ICollection<IECKey> keys, ObjectGridListSource gridListSource)
         {
         return false;
         }

      /// <summary>A hierarchy builder bound to the object set, or null for the control's generic one.</summary>
      virtual public IHierarchyBuilder GetHierarchyBuilder(ISourceObjectSet sourceObjectSet)
         {
         return null;
         }

      /// <summary>The children of an object in the hierarchical view; none unless the host has a hierarchy.</summary>
      virtual public ICollection<IECKey> GetChildKeys(IECKey parentKey, ISourceObjectSet sourceObjectSet)
         {
         return null;
         }

      /// <summary>The parents of an object in the hierarchical view; none unless the host has a hierarchy.</summary>
      virtual public ICollection<IECKey> GetParentKeys(IECKey childKey, ISourceObjectSet sourceObjectSet)
         {
         return null;
         }

      /// <summary>The change set of the given decisions, as the object set builds it.</summary>
      virtual public ChangeSet GetChangeSet(ISourceObjectSet sourceObjectSet, IEnumerable<IObjectStatus> objectStatusItems)
         {
         return sourceObjectSet.CreateChangeSet(false, objectStatusItems);
         }

      /// <summary>Whether a property group of the properties grid opens expanded; the category's own default unless the host says otherwise.</summary>
      virtual public bool ExpandPropertyGroup(bool expandByDefault, string groupDisplayLabel)
         {
         return expandByDefault;
         }

      /// <summary>Whether the tree of a struct, array or complex value opens with all its nodes expanded.</summary>
      virtual public bool ExpandPropertyObjectTreeViewNodes(IECPropertyValue propValue)
         {
         return false;
         }

      /// <summary>The category a related object shown as a property goes into: the category named after its relationship class.</summary>
      virtual public CategoryTypeAdapter GetRelatedObjectAsPropertyCategory(IECRelationshipClass relationshipClass, Support.IReadOnlyDictionary<string, CategoryTypeAdapter> categories)
         {
         CategoryTypeAdapter category;
         if (categories.TryGetValue(relationshipClass.Name, out category))
            return category;
         return new CategoryTypeAdapter(relationshipClass.Name, relationshipClass.DisplayLabel ?? relationshipClass.Name, relationshipClass.Description, 0, false);
         }

      /// <summary>Whether the accepted state of a related object shown as a property is read-only from the selected object's end.</summary>
      virtual public bool GetRelatedObjectAsPropertyReadOnlyState(IECKey selectedInstanceSyncKey, IECRelationshipInstance relationshipInstance)
         {
         return false;
         }
      }

   public partial interface ISourceObjectSet
      {
      /// <summary>The accepted state an object takes when nothing has been decided for it.</summary>
      AcceptState DefaultAcceptedState { get; }
      }

   public partial interface IObjectStatus
      {
      /// <summary>True when the object is kept out of the object grid unless the grid shows a given list of objects.</summary>
      bool FilterDisplay { get; set; }
      }

   /// <summary>The policy of a view handler.</summary>
   public static class ComponentViewHandlerExtensions
      {
      /// <summary>What the view handler supports; view handlers follow the default policy.</summary>
      public static ComponentViewHandlerPolicy GetPolicy(this IComponentViewHandler viewHandler)
         {
         return ComponentViewHandlerPolicy.DefaultPolicy;
         }
      }
   }
