using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.EC.AbstractUI;
using Bentley.EC.Presentation;
using Bentley.EC.Presentation.Image;
using Bentley.Collections;
using Bentley.EC.Presentation.Navigation;
using Bentley.Exceptions;
using Bentley.ECObjects.Standards;

namespace Bentley.EC.Presentation.Navigation
    {
    /// <summary>
    /// Provides helpful methods to create virtual NavNode objects that describe standard types in the repository.
    /// </summary>
    public static class NavigationNodeCreationHelper
        {

        /// <summary>
        /// Shared builder for all four node kinds; schemaName, className and id may each be null
        /// depending on the kind, as schema nodes pass no class or id.
        /// </summary>
        private static NavNode CreateNavigationNode(string displayItemType, string schemaName, string className, string id, string description, string displayLabel, bool hasChildren, string expandedImageMoniker, string collapsedImageMoniker)
            {
            // The first argument is always the fixed string "StandardDisplayItemTypes"; the
            // displayItemType parameter is stored separately in extended data below, so readers
            // must look there for the kind of item.
            NavNode navNode = new NavNode("StandardDisplayItemTypes", schemaName, className, id);
            navNode.Description = description;
            navNode.Label = displayLabel;
            navNode.HasChildren = hasChildren;
            navNode.CollapsedImageID = collapsedImageMoniker;
            navNode.ExpandedImageID = expandedImageMoniker;
            
            // Every node built here carries its item kind (for example "ECSchema_Item") under the
            // StandardDisplayItemType key, which is how callers tell schema, class, relationship
            // and instance nodes apart.
            NamedValueAccessor<StandardDisplayItemType, string>.SetIn(navNode.ExtendedDataValueSetter, displayItemType);

            return navNode;
            }

        /// <summary>
        /// Creates a virtual NavNode object that represents an IECSchema object
        /// </summary>
        /// <param name="schema"></param>
        /// <param name="hasChildren">Boolean flag indicating whether or not the node will have children</param>
        /// <returns></returns>
        public static NavNode CreateSchemaNavigationNode(IECSchema schema, bool hasChildren)
            {
            if (null == schema)
                throw ThrowingPolicy.Apply(new ArgumentNullException("schema")); // guard against programmer error

            // The expanded and collapsed images differ only by the extra moniker part, so both
            // states resolve from the same schema.
            string expandedImageId = ImageKey.CreateECSchemaImageMoniker(schema, new string[] { "Expanded" });
            string collapsedImageId = ImageKey.CreateECSchemaImageMoniker(schema, new string[] { "Collapsed" });

            string schemaDescription = schema.Description;
            string schemaDisplayLabel = schema.DisplayLabel;
            // With no display label, the decoded full name is shown instead, so a name stored in
            // its encoded valid-name form appears readable in the tree.
            if (String.IsNullOrEmpty(schemaDisplayLabel))
                {
                string schemaName = schema.FullName;
                ECNameValidation.DecodeFromValidName(ref schemaName);
                schemaDisplayLabel = schemaName;
                }
            // An empty description falls back to the label chosen above, so the description is
            // never empty when a label exists.
            if (String.IsNullOrEmpty(schemaDescription))
                {
                schemaDescription = schemaDisplayLabel;
                }
            // Schema nodes carry only the schema name; class name and instance id are null.
            NavNode navNode = CreateNavigationNode("ECSchema_Item", schema.FullName, null, null,
                 schemaDescription, schemaDisplayLabel, hasChildren, expandedImageId, collapsedImageId);
            
            return navNode;
            }

        /// <summary>
        /// Creates a virtual NavNode object that represents an IECClass object
        /// </summary>
        /// <param name="ecClass"></param>
        /// <param name="hasChildren">Boolean flag indicating whether or not the node will have children</param>
        /// <returns></returns>
        public static NavNode CreateClassNavigationNode(IECClass ecClass, bool hasChildren)
            {
            if (null == ecClass)
                throw ThrowingPolicy.Apply(new ArgumentNullException("ecClass")); // guard against programmer error

            string expandedImageId = ImageKey.CreateECClassImageMoniker(ecClass, new string[] { "Expanded" });
            string collapsedImageId = ImageKey.CreateECClassImageMoniker(ecClass, new string[] { "Collapsed" });

            // Class nodes pass the class description and label through unchanged, with no fallback
            // as schema nodes have.
            NavNode navNode = CreateNavigationNode("ECClass_Item", ecClass.Schema.FullName, ecClass.Name, null,
                ecClass.Description, ecClass.DisplayLabel, hasChildren,                    expandedImageId, collapsedImageId);
                       
            // Priority is stored only when the class defines one; nodes without it have no
            // NodePriorityData entry at all rather than a default value.
            ClassPriority priority = ClassPriority.Get(ecClass);
            if (null != priority)
                NamedValueAccessor<NodePriorityData, int>.SetIn(navNode.ExtendedDataValueSetter, priority.Priority);

            return navNode;
            }

        /// <summary>
        /// Creates a virtual node that represents an IECRelationshipClass object
        /// </summary>
        /// <param name="relationshipClass"></param>
        /// <param name="direction">Direction of the relationship</param>
        /// <param name="parentSchemaFullName">Parent schema full name</param>
        /// <param name="parentClassName">Parent class name</param>
        /// <param name="parentInstanceId">InstanceId of the parent object</param>
        /// <param name="hasChildren">Boolean flag indicating whether or not the node will have children</param>
        /// <returns></returns>
        public static NavNode CreateRelationClassNavigationNode(IECRelationshipClass relationshipClass, RelatedInstanceDirection direction, string parentSchemaFullName, string parentClassName, String parentInstanceId, bool hasChildren)
            {
            if (null == relationshipClass)
                throw ThrowingPolicy.Apply(new ArgumentNullException("relationshipClass")); // guard against programmer error

            string expandedImageId = ImageKey.CreateECRelationshipClassImageMoniker(relationshipClass, new string[] { "Expanded" });
            string collapsedImageId = ImageKey.CreateECRelationshipClassImageMoniker(relationshipClass, new string[] { "Collapsed" });

            // The parent instance id goes in the node id slot, so one relationship class under
            // different parents yields distinct nodes.
            NavNode navNode = CreateNavigationNode("ECRelationshipClass_Item", relationshipClass.Schema.FullName, relationshipClass.Name, parentInstanceId,
                relationshipClass.Description, ECRelationshipClass.GetRoleLabel(relationshipClass, direction), hasChildren,
                expandedImageId, collapsedImageId);

            // Parent class and schema names are kept so the Get...FromRelationClassDisplayItem
            // methods below can read them back later.
            NamedValueAccessor<ParentClassNameValueAccessor, string>.SetIn(navNode.ExtendedDataValueSetter, parentClassName);
            NamedValueAccessor<ParentSchemaNameValueAccessor, string>.SetIn(navNode.ExtendedDataValueSetter, parentSchemaFullName);

            // Unlike the two lines above, the direction is set on the node itself rather than
            // through its ExtendedDataValueSetter.
            NamedValueAccessor<RelationshipDirectionValueAccessor, RelatedInstanceDirection>.SetIn(navNode, direction);

            return navNode;
        }

        /// <summary>
        /// Gets the parent schema name from virtual node that represents an IECRelationshipClass object
        /// created by CreateRelationClassNavigationNode
        /// </summary>
        /// <param name="relationClassDisplayItem"></param>
        /// <returns></returns>
        public static string GetParentSchemaNameFromRelationClassDisplayItem(AUIDisplayItem relationClassDisplayItem)
            {
            return RelationshipClassDisplayItemNamedValueGetter<ParentSchemaNameValueAccessor, string>.GetValueFromRelationClassDisplayItem(relationClassDisplayItem);
            }

        /// <summary>
        /// Gets the parent class name from virtual node that represents an IECRelationshipClass object
        /// created by CreateRelationClassNavigationNode
        /// </summary>
        /// <param name="relationClassDisplayItem"></param>
        /// <returns></returns>
        public static string GetParentClassNameFromRelationClassDisplayItem(AUIDisplayItem relationClassDisplayItem)
            {
            return RelationshipClassDisplayItemNamedValueGetter<ParentClassNameValueAccessor, string>.GetValueFromRelationClassDisplayItem(relationClassDisplayItem);
            }

        /// <summary>
        /// Gets the relationship direction from virtual node that represents an IECRelationshipClass object
        /// created by CreateRelationClassNavigationNode
        /// </summary>
        /// <param name="relationClassDisplayItem"></param>
        /// <returns></returns>
        public static RelatedInstanceDirection GetRelationshipDirectionFromRelationClassDisplayItem(AUIDisplayItem relationClassDisplayItem)
            {
            return RelationshipClassDisplayItemNamedValueGetter<RelationshipDirectionValueAccessor, RelatedInstanceDirection>.GetValueFromRelationClassDisplayItem(relationClassDisplayItem);
            }

        /// <summary>
        /// Creates a virtual node that represents an IECInstance object
        /// </summary>
        /// <param name="instance"></param>
        /// <param name="hasChildren">Boolean flag indicating whether or not the node will have children</param>
        /// <returns></returns>
        public static NavNode CreateInstanceNavigationNode(IECInstance instance, bool hasChildren)
            {
            // Defaults to computing the full instance label.
            return CreateInstanceNavigationNode(instance, hasChildren, true);
            }

        /// <summary>
        /// Creates a virtual node that represents an IECInstance object
        /// </summary>
        /// <param name="instance"></param>
        /// <param name="hasChildren">Boolean flag indicating whether or not the node will have children</param>
        /// <param name="setInstanceLabel">Boolean flag indicating whether or not to set the instance label or not</param>
        /// <returns></returns>
        public static NavNode CreateInstanceNavigationNode(IECInstance instance, bool hasChildren, bool setInstanceLabel)
            {
            if (null == instance)
                throw ThrowingPolicy.Apply(new ArgumentNullException("instance")); // guard against programmer error

            string expandedImageId = ImageKey.CreateECInstanceImageMoniker(instance, new string[] { "Expanded" });
            string collapsedImageId = ImageKey.CreateECInstanceImageMoniker(instance, new string[] { "Collapsed" });

            // When setInstanceLabel is false, the class display label is used, so all instances of
            // a class share one label.
            string instanceDisplayLabel = setInstanceLabel ? InstanceLabel.Get(instance) : instance.ClassDefinition.DisplayLabel;

            // Instance nodes pass a null description.
            NavNode navNode = CreateNavigationNode("ECInstance_Item", instance.ClassDefinition.Schema.FullName, instance.ClassDefinition.Name, instance.InstanceId,
                null, instanceDisplayLabel, hasChildren, expandedImageId, collapsedImageId);
            // Records the instance's read-only flag on the node as it stands at creation time.
            InstanceAttributesAccessor.SetInInstanceAttributes(navNode, instance);
            navNode.IECInstance = instance;

            return navNode;
            }
 
        }
    }
