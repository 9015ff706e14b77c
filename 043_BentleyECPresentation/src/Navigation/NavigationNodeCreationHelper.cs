using System;
using Bentley.Collections;
using Bentley.EC.AbstractUI;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Standards;
using Bentley.EC.Presentation.Image;

namespace Bentley.EC.Presentation.Navigation
    {
    /// <summary>
    /// Defines all standard navigation helper methods used to create navigation nodes
    /// </summary>
    public static class NavigationNodeCreationHelper
        {
        #region Constructors

        /// <summary>
        /// All four node kinds are built here so they share one tagging scheme; the display item
        /// type is stored in extended data, not in the node's own type argument.
        /// </summary>
        private static NavNode CreateNavigationNode (string displayItemType, string schemaName, string className, string id, string description, string displayLabel, bool hasChildren, string expandedImageMoniker, string collapsedImageMoniker)
            {
            // The first argument is always the fixed "StandardDisplayItemTypes" literal, never the
            // displayItemType parameter, so consumers that need to tell a schema, class,
            // relationship or instance node apart must read the value set through
            // StandardDisplayItemType below.
            NavNode node        = new NavNode ("StandardDisplayItemTypes", schemaName, className, id);
            node.Description    = description;
            node.Label          = displayLabel;
            node.HasChildren    = hasChildren;
            node.CollapsedImageID = collapsedImageMoniker;
            node.ExpandedImageID = expandedImageMoniker;

            // This extended data value is what separates the node kinds, so it must be set on
            // every node this helper returns.
            NamedValueAccessor<StandardDisplayItemType, string>.SetIn (node.ExtendedDataValueSetter, displayItemType);
            return node;
            }
        #endregion

        #region Schema Helpers
        /// <summary>
        /// Creates a schema navigation node for the specified ECSchema. 
        /// </summary>
        /// <param name="schema">The schema that the node represents</param>
        /// <param name="hasChildren">Whether the node has children</param>
        /// <returns>Navigation node</returns>
        public static NavNode CreateSchemaNavigationNode (IECSchema schema, bool hasChildren)
            {
            if (null == schema)
                throw Exceptions.ThrowingPolicy.Apply(new ArgumentNullException ("schema"));

            // Expanded and collapsed monikers are built separately so a tree can show a different
            // icon for each state of the same schema.
            string expandedImageMoniker     = ImageKey.CreateECSchemaImageMoniker(schema, "Expanded");
            string collapsedImageMoniker    = ImageKey.CreateECSchemaImageMoniker(schema, "Collapsed");

            string description              = schema.Description;
            string label                    = schema.DisplayLabel;
            // The label falls back to the full name when there is no display label, and that name
            // is decoded from its valid-name form so escaped characters read normally.
            if (string.IsNullOrEmpty (label))
                {
                label = schema.FullName;
                ECNameValidation.DecodeFromValidName(ref label);
                }

            // An empty description reuses the label, so a schema node never has an empty
            // description.
            if (string.IsNullOrEmpty (description))
                description = label;

            // Schema nodes carry no class name and no id; the schema full name alone identifies
            // them.
            return CreateNavigationNode ("ECSchema_Item", schema.FullName, null, null, description, label, hasChildren, expandedImageMoniker, collapsedImageMoniker);
            }
        #endregion

        #region ECClass Helpers
        /// <summary>
        /// Creates a navigation node for the specified ecClass.
        /// </summary>
        /// <param name="ecClass">The EC Class that the node represebts</param>
        /// <param name="hasChildren">Whether the node has children</param>
        /// <returns>Navigation node</returns>
        public static NavNode CreateClassNavigationNode (IECClass ecClass, bool hasChildren)
            {
            if (null == ecClass)
                throw Exceptions.ThrowingPolicy.Apply(new ArgumentNullException ("ecClass"));

            string expandedImageMoniker     = ImageKey.CreateECClassImageMoniker(ecClass, "Expanded");
            string collapsedImageMoniker    = ImageKey.CreateECClassImageMoniker(ecClass, "Collapsed");

            // Unlike schema nodes, class nodes pass the description and display label through
            // unchanged, with no fallback for empty values.
            NavNode returnNode              = CreateNavigationNode ("ECClass_Item", ecClass.Schema.FullName, ecClass.Name, null, ecClass.Description, ecClass.DisplayLabel, hasChildren, expandedImageMoniker, collapsedImageMoniker);

            // apply class priority if it was specified 
            var classPriority = ClassPriority.Get(ecClass);
            // The priority is stored only when the class declares one; without it no
            // NodePriorityData value is present on the node at all, which is not the same as a
            // priority of zero.
            if (null != classPriority)
                NamedValueAccessor<NodePriorityData, int>.SetIn (returnNode.ExtendedDataValueSetter, classPriority.Priority);

            return returnNode;
            }
        #endregion

        #region ECRelationshipClass Helpers
        /// <summary>
        /// Creates a navigation node for the specified relationship class.
        /// </summary>
        /// <param name="relationshipClass">The EC RelationshipClass that the node represebts</param>
        /// <param name="direction">The direction the RelationshipClass is found relative to the parent being expanded. If the direction is Backward, the RelationshipClass is accessed from the Target Constraint</param>
        /// <param name="parentSchemaFullName">The schem of the parent being expanded</param>
        /// <param name="parentClassName">The class name of the parent being expanded</param>
        /// <param name="parentInstanceId">The InstanceID of the parent being expanded</param>
        /// <param name="hasChildren">Whether the node has children</param>
        /// <returns>Navigation node</returns>
        public static NavNode CreateRelationClassNavigationNode (IECRelationshipClass relationshipClass, RelatedInstanceDirection direction, string parentSchemaFullName, string parentClassName, string parentInstanceId, bool hasChildren)
            {
            if (null == relationshipClass)
                throw Exceptions.ThrowingPolicy.Apply(new ArgumentNullException ("relationshipClass"));

            string expandedImageMoniker = ImageKey.CreateECRelationshipClassImageMoniker(relationshipClass, "Expanded");
            string collapsedImageMoniker = ImageKey.CreateECRelationshipClassImageMoniker(relationshipClass, "Collapsed");

            // The id slot holds the parent's instance id rather than an id of the relationship,
            // and the label comes from the role label for the given direction, so the same
            // relationship class shows different text when it is reached forward or backward.
            NavNode node = CreateNavigationNode ("ECRelationshipClass_Item", relationshipClass.Schema.FullName,
            relationshipClass.Name, parentInstanceId, relationshipClass.Description, relationshipClass.GetRoleLabel (direction), hasChildren, expandedImageMoniker, collapsedImageMoniker);

            // The parent's class and schema names are stored so the
            // Get...FromRelationClassDisplayItem methods below can recover them later.
            NamedValueAccessor<ParentClassNameValueAccessor, string>.SetIn (node.ExtendedDataValueSetter, parentClassName);
            NamedValueAccessor<ParentSchemaNameValueAccessor, string>.SetIn (node.ExtendedDataValueSetter, parentSchemaFullName);
            // The direction is set on the node itself, not through ExtendedDataValueSetter like
            // the two values above.
            NamedValueAccessor<RelationshipDirectionValueAccessor, RelatedInstanceDirection>.SetIn (node, direction);

            return node;
            }

        /// <summary>
        /// Gets the schema name from a Relationship Class Display Item
        /// </summary>
        /// <param name="relationClassDisplayItem">the Relationship Class Display Item from which the value</param>
        /// <returns>The schema name of the parent node that created the node</returns>
        public static string GetParentSchemaNameFromRelationClassDisplayItem (AUIDisplayItem relationClassDisplayItem)
            {
            return RelationshipClassDisplayItemNamedValueGetter<ParentSchemaNameValueAccessor,string>.GetValueFromRelationClassDisplayItem(relationClassDisplayItem);
            }

        /// <summary>
        /// Gets the class name from a Relationship Class Display Item
        /// </summary>
        /// <param name="relationClassDisplayItem">the Relationship Class Display Item from which the value is retrieved</param>
        /// <returns>The class name of the parent node that created the node</returns>
        public static string GetParentClassNameFromRelationClassDisplayItem (AUIDisplayItem relationClassDisplayItem)
            {
            return RelationshipClassDisplayItemNamedValueGetter<ParentClassNameValueAccessor, string>.GetValueFromRelationClassDisplayItem(relationClassDisplayItem);
            }

        /// <summary>
        /// Gets the direction from a Relationship Class Display Item
        /// </summary>
        /// <param name="relationClassDisplayItem">the Relationship Class Display Item from which the value</param>
        /// <returns>The direction of the parent node that created the node</returns>
        public static RelatedInstanceDirection GetRelationshipDirectionFromRelationClassDisplayItem (AUIDisplayItem relationClassDisplayItem)
            {
            return RelationshipClassDisplayItemNamedValueGetter<RelationshipDirectionValueAccessor, RelatedInstanceDirection>.GetValueFromRelationClassDisplayItem (relationClassDisplayItem);
            }
        #endregion

        #region ECInstance Helpers
        /// <summary>
        /// Creates a navigation node for the specified ECInstance. 
        /// </summary>
        /// <remarks>
        /// Please note that IECInstance is not serializable or transferrable between server / clients, so it's not safe to user IECInstances in the extended data,
        /// as is they won't be sent over a webservice/web caching layer. Please use the InstanceID to reference instances and (if need to) load them from the provider.
        /// </remarks>
        /// <param name="instance">The instance that the node represents</param>
        /// <param name="hasChildren">Whether the node has children</param>
        /// <returns>The navigation node.</returns>
        public static NavNode CreateInstanceNavigationNode (IECInstance instance, bool hasChildren)
            {
            if (null == instance)
                throw Exceptions.ThrowingPolicy.Apply(new ArgumentNullException ("instance"));

            // The image monikers use the schema's short Name, while the node below is keyed by the
            // schema's FullName.
            string schemaName = instance.ClassDefinition.Schema.Name;
            string className = instance.ClassDefinition.Name;
            string expandedImageMoniker     = ImageKey.CreateECInstanceImageMoniker(schemaName, className, "Expanded");
            string collapsedImageMoniker    = ImageKey.CreateECInstanceImageMoniker(schemaName, className, "Collapsed");

            string displayLabel = InstanceLabel.Get (instance);
            NavNode node = CreateNavigationNode ("ECInstance_Item", instance.ClassDefinition.Schema.FullName, className,
                                                instance.InstanceId, null, displayLabel, hasChildren, expandedImageMoniker, collapsedImageMoniker);

            // The read-only flag is stored as a plain value, so it is kept even though the
            // IECInstance reference set next is not carried across a service boundary.
            InstanceAttributesAccessor.SetInInstanceAttributes (node, instance); 

            node.IECInstance = instance;

            return node;
            }
        #endregion
        }
    }
