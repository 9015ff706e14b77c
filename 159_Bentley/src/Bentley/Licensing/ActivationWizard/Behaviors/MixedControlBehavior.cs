/*
 * Behavior for a ContentControl that registers two attached properties, SelectedContent holding a
 * ShowcaseNavItem and SelectedErrorContent holding an ObservableCollection of objects. Each
 * property has a static change callback, which forwards to an instance handler only when the
 * object whose value changed is the behavior itself.
 */
using System.Collections.ObjectModel;
using Bentley.Licensing.ActivationWizard.Utils;

namespace Bentley.Licensing.ActivationWizard.Behaviors
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Interactivity;

    public class MixedControlBehavior : Behavior<ContentControl>
    {

        #region Dependency Properties

        /// <summary>
        /// Registered under the name SelectedContent, not under the field's name; its values are
        /// ShowcaseNavItem.
        /// </summary>
        public static readonly DependencyProperty ObservableObjectProperty =
            DependencyProperty.RegisterAttached(
                "SelectedContent",
                typeof(ShowcaseNavItem),
                typeof(MixedControlBehavior),
                new PropertyMetadata(OnSelectedContentChanged));

        /// <summary>
        /// Registered under the name SelectedErrorContent, holding an ObservableCollection of
        /// objects.
        /// </summary>
        public static readonly DependencyProperty ObservableErrorObjectProperty =
            DependencyProperty.RegisterAttached(
                "SelectedErrorContent",
                typeof(ObservableCollection<object>),
                typeof(MixedControlBehavior),
                new PropertyMetadata(OnSelectedErrorContentChanged));

        #endregion

        #region Handlers

        /// <summary>
        /// The 'as' cast gives null for any other DependencyObject, so setting the property on an
        /// ordinary control runs no handler.
        /// </summary>
        private static void OnSelectedContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var behavior = d as MixedControlBehavior;
            behavior?.ObservableObjectPropertyChanged(e);
        }

        private static void OnSelectedErrorContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var behavior = d as MixedControlBehavior;
            behavior?.ObservableErrorObjectPropertyChanged(e);
        }

        #endregion

        #region ObjectPropertyChanged

        private void ObservableObjectPropertyChanged(DependencyPropertyChangedEventArgs e)
        {

        }
        private void ObservableErrorObjectPropertyChanged(DependencyPropertyChangedEventArgs e)
        {

        }

        #endregion

        #region Overrides

        protected override void OnAttached()
        {
            base.OnAttached();
        }

        #endregion

    }

}
