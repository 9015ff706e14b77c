using System.Windows;
using System.Windows.Controls;
using Bentley.Connect.Client.Framework;
using Bentley.Connect.Client.Properties;

namespace Bentley.Connect.Client.Views
    {
    /// <summary>
    /// A user control that shows the signed-in user and product information.
    /// </summary>
    public partial class ViewOnWeb : UserControl
        {
        /// <summary>
        /// Initializes a new instance of the <see cref="ViewOnWeb"/> class.
        /// </summary>
        public ViewOnWeb ()
            {
            InitializeComponent ();
            }

        private void UserControl_Loaded (object sender, RoutedEventArgs e)
            {
            Focus ();
            }

        private void ViewOnWeb_OnIsVisibleChanged (object sender, DependencyPropertyChangedEventArgs e)
            {
            // Runs each time visibility flips, hiding included; without a successful login the
            // name and e-mail keep whatever text they held before.
            if (Manager.GetManager ().UserLoginSucceeded)
                {
                // The user is read again on every change, so the panel reflects whoever is signed
                // in now.
                m_userName.Text = Properties.Resources.ViewOnWeb_SignedIn + " " + Manager.GetManager ().UserManager.FullName;
                m_email.Text = Manager.GetManager ().UserManager.Email;
                }
            }
        }
    }
