using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Bentley.Collections;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;
using Bentley.ECSchema.ECPlugin;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.EC.AbstractUI;
using Bentley.EC.Persistence;
using Bentley.EC.Plugin;
using Bentley.EC.Presentation.Navigation;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects;

namespace Bentley.EC.Controls
    {
    /// <summary>
    /// A set of helper methods for retrieving <see cref="IECClass"/> 
    /// instances.
    /// </summary>
    internal static class ClassHelper
        {
        /// <summary>
        /// Returns all the classes in the given list that have the specified 
        /// property by display label.
        /// </summary>
        /// <param name="displayLabel">The display label of the property to 
        /// search for.</param>
        /// <param name="type">The type of the property to search for. This must
        /// be one of PrimitiveType, StructType or ArrayType.</param>
        /// <param name="classes">The list of classes to search for a property.</param>
        /// <returns>A list of all the classes that have the given property. 
        /// If none do, an empty list is returned.</returns>
        public static List<IECClass> ContainsProperty(string displayLabel, IECType type, IList<IECClass> classes)
            {
            // Always returns a new list, so an empty input gives an empty result rather than null.
            List<IECClass> matchingClasses = new List<IECClass>();
            foreach (IECClass ecClass in classes)
                {
                // The second argument is passed as true on every call; a class matches only when
                // both the display label and the type agree.
                if (ECClassHelper.FindPropertyByDisplayLabel(ecClass, true, displayLabel, type) != null)
                    {
                    matchingClasses.Add(ecClass);
                    }
                }

            return matchingClasses;
            }

        /// <summary>
        /// A helper method to determine if a given list of properties contains a property.
        /// </summary>
        /// <param name="property">the property to find</param>
        /// <param name="properties">The list of properties to search through.</param>
        /// <param name="byDisplayLabel">If true, the new <see paramref="property"/> will be found based 
        /// on either <see cref="IECProperty.Name"/> or <see cref="IECProperty.DisplayLabel"/>  
        /// and will compare type.  Otherwise, it will be compared 
        /// using ECClassHelper.AreEqual().</param>
        public static bool ContainsProperty( IECProperty property, IList<IECProperty> properties, bool byDisplayLabel )
            {
            foreach (var prop in properties)
                {
                // A display-label match ignores the property name and only requires the same label
                // and an equal type, so two differently named properties can count as the same.
                if (byDisplayLabel)
                    {
                    if (prop.DisplayLabel == property.DisplayLabel &&
                        ECClassHelper.AreEqual(prop.Type, property.Type))
                        {
                        return true;
                        }
                    }
                else
                    {
                    if (ECClassHelper.AreEqual(property, prop))
                        {
                        return true;
                        }
                    }
                }

            return false;
            }

        /// <summary>
        /// Given a list of <see cref="IECClass"/> instances, return only 
        /// those classes that should be displayed. Those classes should 
        /// have the DisplayOptions custom attribute with Hidden = false, or
        /// should not have a DisplayOptions custom attribute.
        /// </summary>
        /// <param name="classes">The classes to check for hidden.</param>
        /// <returns>Those classes that should be displayed.</returns>
        public static List<IECClass> GetDisplayableClasses(List<IECClass> classes)
            {
            // A class is kept only when neither its own DisplayOptions nor its schema's
            // DisplayOptions has Hidden set. A missing attribute counts as visible.
            List<IECClass> displayableClasses = new List<IECClass>();
            foreach (IECClass ecClass in classes)
                {
                DisplayOptions options = EncapsulatedECCustomAttribute<IExtensibleMetadata, DisplayOptions>.Get(ecClass);
                DisplayOptions schemaOptions = null;

                // A class without a schema is judged by its own attribute alone.
                if (null != ecClass.Schema)
                    {
                    schemaOptions = EncapsulatedECCustomAttribute<IExtensibleMetadata, DisplayOptions>.Get(ecClass.Schema);
                    }

                if (null == options || false == options.Hidden)
                    {
                    if (null == schemaOptions || false == schemaOptions.Hidden)
                        {
                        displayableClasses.Add(ecClass);
                        }
                    }
                }

            return displayableClasses;
            }

        /// <summary>
        /// This method returns a list of classes from the given connection.
        /// </summary>
        /// <param name="connection">The connection from which the classes
        /// should be loaded.</param>
        /// <returns>A list of all classes from the given connection.</returns>
        public static List<IECClass> GetClasses(RepositoryConnection connection)
            {
            List<IECClass> classesFromServer = new List<IECClass>();
            if (null == connection)
                {
                // A null connection yields an empty list instead of an exception, so callers can
                // chain the filtering helpers without checking.
                return classesFromServer;
                }

            IECSchemaContext schemaContext =
                Persistence.PersistenceServiceFactory.GetService().GetSchemaContext(connection);
            List<NavigationProvider> providers = new List<NavigationProvider>();
            providers.Add(new SchemaBrowser());

            // SuppressRootNodes and GetAllSelectableClasses are meant to make the schema browser
            // return class nodes directly rather than a tree that has to be walked.
            IExtendedParameters options = ExtendedParameters.Create();
            options.Add( "SuppressRootNodes", true );
            options.Add( "GetAllSelectableClasses", true );
            NavigationService navService =
                NavigationServiceFactory.GetPrivateService(providers);
            // The pageable container is disposed after every page has been read through
            // ElementsInAllPages.
            using (PageableContainer<NavNode> myNodes = navService.GetChildren(connection, null, 0, options))
                {
                foreach (NavNode node in myNodes.ElementsInAllPages)
                    {
                    // Only schema-browser nodes that stand for classes are kept; other node kinds
                    // the navigation service returns are skipped.
                    if ("BENTLEY.SCHEMABROWSER" == node.Key.TypeSystem
                        && ((ECKey)node.Key).ClassName == "EC_CLASS")
                        {
                        string className;
                        string schemaName;
                        // InstanceId holds a qualified class name that is split into class and
                        // schema parts, and the schema is resolved against this connection's
                        // schema context.
                        ECObjects.ECObjects.ParseClassName(out className, out schemaName, ((ECKey)node.Key).InstanceId);
                        IECSchema schema = ECObjects.ECObjects.LocateSchema(schemaName, SchemaMatchType.LatestCompatible, null, schemaContext);
                        classesFromServer.Add(schema[className]);
                        }
                    }
                }

            return classesFromServer;
            }

        /// <summary>
        /// This method returns a list of IECClass elements for the given 
        /// connection. This list will only include classes that can be
        /// displayed and that have instances in the repository.
        /// </summary>
        /// <param name="connection">The connection from which to load 
        /// the list of classes.</param>
        /// <returns>A list of classes that can be displayed and are 
        /// used for storing instance in the database.</returns>
        public static List<IECClass> GetClassesWithInstances(RepositoryConnection connection)
            {
            // The order matters. The visibility filter runs before the instance-count query so
            // that hidden classes are never counted.
            List<IECClass> classes = GetClasses(connection);
            classes = GetDisplayableClasses(classes);
            classes = InstanceCountHelper.QueryClassesHavingInstances(connection, classes.ToArray());
            return classes;
            }
        }
    }
