/*
 * Exposes ProductList and ContentType as dependency properties and uses reflection to push their
 * changes into one view model shared by all instances, matching the view-model property by the
 * dependency property's name. On Loaded the control picks its DataContext: the sample view model
 * when UseSampleData is true, otherwise the shared one. Its two-way bindings then link each
 * dependency property to the same-named property of that DataContext.
 */
using Bentley.Connect.Advisor.UI.Models;
using Bentley.Connect.Advisor.UI.ViewModels;
using Bentley.Connect.Advisor.UI.ViewModels.Onboarding;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Bentley.Connect.Advisor.UI
{
    public partial class CA_ContentPresenter : UserControl
    {
        /// <summary>
        /// This field is static, so every CA_ContentPresenter reads and writes the same view model,
        /// which the ViewModel getter creates on first access.
        /// </summary>
        private static CA_ContentPresenterViewModel viewModel = null;
        public static readonly DependencyProperty ProductListProperty = DependencyProperty.Register
            ("ProductList", typeof(List<CallingProductInformation>), typeof(CA_ContentPresenter)
            , new PropertyMetadata(null, OnViewModelPropertyChanged));

        public static readonly DependencyProperty ContentTypeProperty = DependencyProperty.Register
            ("ContentType", typeof(string), typeof(CA_ContentPresenter)
            , new PropertyMetadata(null, OnViewModelPropertyChanged));
        /// <summary>
        /// This property has no change callback, and its value is read only when the control loads,
        /// so changing it later does not switch the DataContext.
        /// </summary>
        public static readonly DependencyProperty UseSampleDataProperty = DependencyProperty.Register
            ("UseSampleData", typeof(bool), typeof(CA_ContentPresenter), new UIPropertyMetadata(false));

        public CA_ContentPresenter()
        {
            // Runs SetupViewModel once the control has loaded, when UseSampleData already holds
            // any value set in XAML.
            this.Loaded += (sender, args) => { SetupViewModel(this.UseSampleData); };
            InitializeComponent();

            // These bindings target the control's own properties, with paths resolved against its
            // DataContext. Values therefore flow both ways between the control and whichever view
            // model SetupViewModel assigned.
            this.SetBinding(CA_ContentPresenter.ContentTypeProperty
                   , new Binding("ContentType") { Mode = BindingMode.TwoWay });

            this.SetBinding(CA_ContentPresenter.ProductListProperty
                   , new Binding("ProductList") { Mode = BindingMode.TwoWay });
        }

        public static CA_ContentPresenterViewModel ViewModel
        {
            get
            {
                if (viewModel == null)
                {
                    viewModel = new CA_ContentPresenterViewModel();
                }
                return viewModel;
            }
        }

        public List<CallingProductInformation> ProductList
        {
            get
            {
                return (List<CallingProductInformation>)GetValue(ProductListProperty);
            }
            set
            {
                SetValue(ProductListProperty, value);
            }
        }
        public string ContentType
        {
            get { return (string)GetValue(ContentTypeProperty); }
            set
            {
                SetValue(ContentTypeProperty, value);
            }
        }
        public bool UseSampleData
        {
            get { return (bool)GetValue(UseSampleDataProperty); }
            set { SetValue(UseSampleDataProperty, value); }
        }

        private static void OnViewModelPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                CA_ContentPresenter atrib_Popup = d as CA_ContentPresenter;
                PropertyInfo info = ViewModel.GetType().GetProperty(e.Property.Name);

                // Null new values are skipped, so clearing a property from outside leaves the old
                // value in the shared view model. The != here compares object references, so an
                // equal but separate string still counts as a change. A view model without a
                // same-named property (info null) is ignored, and any exception from the
                // reflective set is swallowed.
                if (atrib_Popup != null && e.NewValue != null && e.OldValue != e.NewValue && info != null)
                {
                    info.SetValue(ViewModel, e.NewValue);
                }
            }
            catch (System.Exception) { }
        }

        private void SetupViewModel(bool demoData)
        {
            if (demoData)
            {
                this.DataContext = new SampleCA_ContentPresenterViewModel();
            }
            else
            {
                this.DataContext = ViewModel;
            }
        }
    }
}
