#region Using and Imports

using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

#endregion

namespace Bentley.UI.Mvvm
{
    /// <summary>
    /// ExtensionMethods class to provide helpful extension methods and a create point for future extension methods.
    /// </summary>
    /// <remarks>The name safety has not been considered but this class could encounter conflicts.</remarks>
    public static class ExtensionMethods
    {
        #region Static Methods
        #region Methods: Public

        /// <summary>
        /// Gets attributes from a memberInfo.
        /// </summary>
        /// <typeparam name="T">Attribute type to get.</typeparam>
        /// <param name="member">MemberInfo object to get the attribute from</param>
        /// <param name="inherit">Specifies whether to search this member's inheritance chain to find the attributes.</param>
        /// <returns>An enumerable of attributes retrieved from the member.</returns>
        public static IEnumerable<T> GetAttributes<T>(this MemberInfo member, bool inherit)
        {
            // Filters by type, so T may be an attribute base class or an interface. Inherited
            // attributes are included when inherit is true.
            return Attribute.GetCustomAttributes(member, inherit).OfType<T>();
        }

        /// <summary>
        /// Gets the property case insensitive from a type.
        /// </summary>
        /// <param name="type">The type to search, including its interfaces when it is an interface.</param>
        /// <param name="propertyName">The property name, matched case insensitively.</param>
        /// <returns>The first matching public instance property, or null.</returns>
        public static PropertyInfo GetPropertyCaseInsensitive(this Type type, string propertyName)
        {
            // The type itself comes first, so its own property wins over one from an inherited
            // interface.
            List<Type> interfaceTypes = new List<Type> { type };
            
            // GetProperty on an interface does not search the interfaces it extends, so those are
            // added explicitly.
            if (type.IsInterface)
                interfaceTypes.AddRange(type.GetInterfaces());

            // Two properties differing only by case make GetProperty throw
            // AmbiguousMatchException.
            return interfaceTypes.Select(interfaceType => interfaceType.GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase))
                .FirstOrDefault(property => property != null);
        }

        /// <summary>
        /// Provides a way to run an action although the enumerable.
        /// </summary>
        /// <typeparam name="T">The type on the generic-enumerable</typeparam>
        /// <param name="enumerable">A generic collection of T where action will be applied.</param>
        /// <param name="action">An action that is to be performed on each item in the generic list.</param>
        public static void Apply<T>(this IEnumerable<T> enumerable, Action<T> action)
        {
            // Runs eagerly and enumerates the sequence once.
            foreach (T item in enumerable)
                action(item);
        }

        /// <summary>
        /// Gets the name of a member as a member info.
        /// </summary>
        /// <param name="expression">Expression or lambda syntax that used to get the memberInfo $something = o => o.something.</param>
        /// <returns>The memberInfo of the given expression</returns>
        public static MemberInfo GetMemberInfo(this System.Linq.Expressions.Expression expression)
        {
            LambdaExpression lambda = (LambdaExpression)expression;
            // Expects a lambda whose body is a member access, optionally wrapped in a conversion
            // such as boxing a value-type property to object. Any other shape throws
            // InvalidCastException.
            MemberExpression memberExpression = lambda.Body is UnaryExpression ? (MemberExpression)((UnaryExpression)lambda.Body).Operand : (MemberExpression)lambda.Body;
            return memberExpression.Member;
        }

        /// <summary>
        /// Finds an element that has the name property set to the specified name.
        /// </summary>
        /// <param name="elementsToSearch">The FrameworkElements to search</param>
        /// <param name="name">The name of the element you wish to get.</param>
        /// <returns>The first element name is found (or null).</returns>
        public static FrameworkElement FindName(this IEnumerable<FrameworkElement> elementsToSearch, string name)
        {
            // Names are compared with the invariant culture, ignoring case; the first match wins.
            return elementsToSearch.FirstOrDefault(x => x.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase));
        }
        #endregion

        #region Delegates: Public
        /// <summary>
        /// Gets a collection of named elements from the provided scoped user control to the root of the tree. 
        /// </summary>
        public static Func<DependencyObject, IEnumerable<FrameworkElement>> GetNamedElementsInScope = elementInScope =>
        {                            
            // Climbs the visual tree to the nearest UserControl, which becomes the search root.
            var scopedRoot = elementInScope;
            var previousScopedRoot = elementInScope;
            while (scopedRoot != null)
            {
                if (scopedRoot is UserControl)
                    break;
                previousScopedRoot = scopedRoot;
                scopedRoot = VisualTreeHelper.GetParent(previousScopedRoot);
            }
            // With no UserControl ancestor, the climb ends at null and the top-most ancestor is
            // used instead.
            scopedRoot = scopedRoot ?? previousScopedRoot;

            var namedElements = new List<FrameworkElement>();
            var elements = new Queue<DependencyObject>();
            // Searches breadth first, so names nearer the root come first in the result.
            elements.Enqueue(scopedRoot);
            while (elements.Count > 0)
            {
                var element = elements.Dequeue();
                
                var namedElement = element as FrameworkElement;
                if (namedElement != null && !string.IsNullOrEmpty(namedElement.Name))
                    namedElements.Add(namedElement);

                // A nested UserControl is recorded if named but not entered, so its inner names
                // stay out of this scope. The root itself is always expanded.
                if (!(element is UserControl) || element == scopedRoot )
                {
                    var numOfChildren = VisualTreeHelper.GetChildrenCount(element);
                    if (numOfChildren > 0)
                    {
                        for (var i = 0; i < numOfChildren; i++)
                        {
                            var child = VisualTreeHelper.GetChild(element, i);
                            elements.Enqueue(child);
                        }
                    }
                    else
                    {
                        // Only an element with no visual children, for example one not yet
                        // templated, falls back to its logical content, header or items.
                        var contentControl = element as ContentControl;
                        if (contentControl != null)
                        {
                            if (contentControl.Content is DependencyObject)
                                elements.Enqueue(contentControl.Content as DependencyObject);
                            
                            var headeredContentControl = contentControl as HeaderedContentControl;
                            if (headeredContentControl != null && headeredContentControl.Header is DependencyObject)
                                elements.Enqueue(headeredContentControl.Header as DependencyObject);
                        }
                        else
                        {
                            var itemsControl = element as ItemsControl;
                            if (itemsControl != null)
                            {
                                // Only items that are themselves DependencyObjects are queued;
                                // plain data items are skipped.
                                itemsControl.Items.OfType<DependencyObject>().Apply(elements.Enqueue);

                                var headeredItemsControl = itemsControl as HeaderedItemsControl;
                                if (headeredItemsControl != null && headeredItemsControl.Header is DependencyObject)
                                    elements.Enqueue(headeredItemsControl.Header as DependencyObject);
                            
                            }
                        }
                    }
                }
            }
            // The list is rebuilt on every call; nothing is cached.
            return namedElements;
        };
        #endregion

        #endregion
    }
}
