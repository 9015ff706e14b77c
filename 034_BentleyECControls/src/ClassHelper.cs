using System.Windows.Forms;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;
using Bentley.ECObjects.UI;
using Bentley.ECObjects.XML;
using Bentley.EC.Persistence;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.Collections;
using Bentley.GeometryNET.Common;

using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.EC.Presentation.Navigation;
using NavNode = Bentley.EC.Presentation.Navigation.NavNode;

namespace Bentley.EC.Controls
    {
    /// <summary>
    /// Provides helper methods for dealing with IECClasses
    /// </summary>
    public static class ClassHelper
        {
        /// <summary>
        /// Returns a list of classes that have properties matching the given display label and type
        /// </summary>
        /// <param name="displayLabel">Search display label for property</param>
        /// <param name="type">Property type</param>
        /// <param name="classes">List of classes to search</param>
        /// <returns>List of classes that contain matching properties</returns>
        public static IList<IECClass> ContainsProperty(string displayLabel, IECType type, IList<IECClass> classes)
            {
            return ContainsProperty(displayLabel, type, classes, null);
            }

        /// <summary>
        /// Returns a list of classes that have properties matching the given display label and type
        /// </summary>
        /// <param name="displayLabel">Search display label for property</param>
        /// <param name="type">Property type</param>
        /// <param name="classes">List of classes to search</param>
        /// <param name="filters">Properties are iterated for matching. Each property is filtered against one or many IECPropertyFilters. If one of those property filters filters out ECProperty, it will not be added and used in the remaining check to identify matching classes.</param>
        /// <returns>List of classes that contain matching properties</returns>
        public static IList<IECClass> ContainsProperty(string displayLabel, IECType type, IList<IECClass> classes, IEnumerable<IECPropertyFilter> filters)
            {
            IList<IECClass> results = new List<IECClass>();
            foreach (IECClass ecClass in classes)
                {
                // The true argument is passed through unchanged; only the first property matching
                // both label and type is checked against the filters, so a class is dropped if any
                // filter rejects that property.
                IECProperty classProp = ecClass.FindPropertyByDisplayLabel(true, displayLabel, type);
                if (null != classProp)
                    {
                    // A null filter list keeps every class with a matching property; an empty list
                    // does the same, since Any over no filters is false.
                    if (filters == null || !filters.Any(x => x.FilterProperty(classProp, ecClass)))
                        {
                        results.Add(ecClass);
                        continue;
                        }
                   
                    }
                }
            return results;
            }

        /// <summary>
        /// Returns true if the given property is in the list of properties.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <param name="properties">The list of properties.</param>
        /// <param name="byDisplayLabel">Compares with display label if true, otherwise compares name.</param>
        /// <returns>true if the property is in the list, false otherwise.</returns>
        public static bool ContainsProperty(IECProperty property, IList<IECProperty> properties, bool byDisplayLabel)
            {
            foreach (IECProperty prop in properties)
                {
                if (byDisplayLabel)
                    {
                    // Display-label mode needs both the label and the type to match, so two
                    // properties sharing a label but differing in type are not counted as the
                    // same.
                    if (prop.DisplayLabel == property.DisplayLabel && prop.Type.AreEqual(property.Type))
                        {
                        return true;
                        }
                    }
                else
                    {
                    // Name mode leaves the comparison entirely to AreEqual on the given property.
                    if (property.AreEqual(prop))
                        {
                        return true;
                        }
                    }
                }
            return false;
            }

        /// <summary>
        /// Filters a collection of ECClasses to ones that are displayable.
        /// </summary>
        /// <param name="classes">ECClasses to filter</param>
        /// <returns>Filtered list</returns>
        public static IList<IECClass> GetDisplayableClasses(IEnumerable<IECClass> classes)
            {
            IList<IECClass> results = new List<IECClass>();
            foreach (IECClass ecClass in classes)
                {
                // A class is kept only when neither its own DisplayOptions nor its schema's marks
                // it Hidden; a missing attribute counts as visible.
                DisplayOptions opts1 = EncapsulatedECCustomAttribute<IExtensibleMetadata, DisplayOptions>.Get(ecClass);
                DisplayOptions opts2 = null;
                if (ecClass.Schema != null)
                    opts2 = EncapsulatedECCustomAttribute<IExtensibleMetadata, DisplayOptions>.Get(ecClass.Schema);
                if (opts1 == null || !opts1.Hidden)
                    {
                    if (opts2 == null || !opts2.Hidden)
                        results.Add(ecClass);
                    }
                }
            return results;
            }

        /// <summary>
        /// Lists every class the schema browser reports as selectable for the repository, using one
        /// navigation call without root nodes. A null connection returns an empty list.
        /// </summary>
        public static IList<IECClass> GetClasses(RepositoryConnection connection)
            {
            IList<IECClass> results = new List<IECClass>();

            if (connection == null)
                return results;

            var ppService = PersistenceServiceFactory.GetService();
            object schemaContext = ppService.GetSchemaContext(connection);

            IList<Bentley.EC.Plugin.NavigationProvider> navigationProviders = new List<Bentley.EC.Plugin.NavigationProvider>();
            navigationProviders.Add(new Bentley.ECSchema.ECPlugin.SchemaBrowser());

            var navigationService = NavigationServiceFactory.GetPrivateService(navigationProviders);

            IExtendedParameters extendedParams = ExtendedParameters.Create();
            extendedParams.Add("SuppressRootNodes", true);
            extendedParams.Add("GetAllSelectableClasses", true);

            using (PageableContainer<NavNode> nodes = navigationService.GetChildren(connection, null, 0, extendedParams))
                {
                foreach (NavNode node in nodes.ElementsInAllPages)
                    {
                    // Only schema browser nodes whose key names EC_CLASS describe a class; every
                    // other node returned by the navigation call is skipped.
                    if (node.Key.TypeSystem == "BENTLEY.SCHEMABROWSER" && ((ECKey)node.Key).ClassName == "EC_CLASS")
                        {
                        string className;
                        string schemaName;
                        // The instance id holds a full class name, which is split into class and
                        // schema parts before the schema is looked up in the connection's schema
                        // context.
                        ECObjects.ECObjects.ParseClassName(out className, out schemaName, ((ECKey)node.Key).InstanceId);
                        // The latest compatible version of the schema is used, so the class
                        // returned may come from a newer schema than the one the id was written
                        // against.
                        IECSchema schema = ECObjects.ECObjects.LocateSchema(schemaName, SchemaMatchType.LatestCompatible, null, schemaContext);
                        results.Add(schema[className]);

                        }
                    
                    }
                }

            return results;
            }

        /// <summary>
        /// Order matters: hidden classes are removed before the instance query, so that query only
        /// runs against displayable classes.
        /// </summary>
        public static IList<IECClass> GetClassesWithInstances(RepositoryConnection connection)
            {
            IList<IECClass> results = GetClasses(connection);
            results = GetDisplayableClasses(results);
            results = InstanceCountHelper.QueryClassesHavingInstances(connection, results.ToArray());
            return results;
            }

        /// <summary>
        /// Same as the overload above, but starts from the caller's classes rather than reading
        /// them from the repository.
        /// </summary>
        public static IList<IECClass> GetClassesWithInstances(RepositoryConnection connection, IEnumerable<IECClass> classes)
            {
            IList<IECClass> results = GetDisplayableClasses(classes);
            return InstanceCountHelper.QueryClassesHavingInstances(connection, results.ToArray());
            }

        /// <summary>
        /// Recursive method to collect all base classes
        /// </summary>
        /// <param name="baseClasses">The out parameter of collected base classes</param>
        /// <param name="ecClass">IECClasses to search</param>
        public static void CollectBaseClassesRecursively(IDictionary<IECClass, IECClass> baseClasses, IECClass ecClass)
            {
            // Stops at null or at a class with no bases. The dictionary is keyed by the class
            // itself, so a base reached along several inheritance paths is stored once.
            if ((null == ecClass) || (!ecClass.HasBaseClasses))
                return;

            foreach (IECClass baseClass in ecClass.BaseClasses)
                {
                baseClasses[baseClass] = baseClass;
                CollectBaseClassesRecursively(baseClasses, baseClass);
                }
            }

        public static bool IsGeometryPropertyType(IECPrimitiveType propertyType)
            {
            return IsGeometryPropertyType(propertyType, false);
            }

        /// <summary>
        /// When allowPoints is true, DPoint3d and DPoint2d are reported as not being geometry; when
        /// it is false they fall through to the namespace test.
        /// </summary>
        public static bool IsGeometryPropertyType(IECPrimitiveType primType, bool allowPoints)
            {
            Type type = primType.NativeCLRType;

            if (allowPoints)
                {
                if (type == typeof(GeometryNET.DPoint3d) || type == typeof(GeometryNET.DPoint2d))
                    {
                    return false;
                    }
                }

            // Anything declared in the Bentley.GeometryNET namespace counts as geometry, even when
            // it does not implement IGeometry.
            return type.Equals(typeof(IGeometry)) || ECGeometryType.TypeInheritsFromIGeometry(type) || type.Namespace == "Bentley.GeometryNET";
            }
        }
    }
